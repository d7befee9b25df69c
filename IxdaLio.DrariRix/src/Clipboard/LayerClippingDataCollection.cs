using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxdaLio.DrariRix.Clipboard
{
	/// <summary>
	/// Provides a class for layer clipping data collections.
	/// </summary>
	[Description("Layer Clipping Data Collection class")]
	public class LayerClippingDataCollection : CollectionBase
	{
		#region --Public Methods--

		/// <summary>
		/// Inserts a layer clipping data into the collection.
		/// </summary>
		[Description("Add a layer clipping data")]
		public int Add(LayerClippingData layerClippingData)
		{
			// Returns the index at which the item was stored, as List.Add reports it; duplicates
			// and null are not rejected here.
			return List.Add(layerClippingData);
		}
		
		/// <summary>
		/// Determines if the collection contains the given layer clipping data.
		/// </summary>
		[Description("Check for a layer clipping data")]
		public bool Contains(LayerClippingData layerClippingData)
		{
			return List.Contains(layerClippingData);
		}

		/// <summary>
		/// Gets the index of the given item.
		/// </summary>
		[Description("Return index of a layer clipping data")]
		public int IndexOf(LayerClippingData layerClippingData)
		{
			// Equality is whatever LayerClippingData defines; returns -1 when the item is absent.
			return List.IndexOf(layerClippingData);
		}

		/// <summary>
		/// Inserts an item at a specific index.
		/// </summary>
		[Description("Insert a layer clipping data")]
		public void Insert(int index, LayerClippingData layerClippingData)
		{
			List.Insert(index, layerClippingData);
		}

		/// <summary>
		/// Converts a simple layer collection into a layer clipping data collection.
		/// </summary>
		[Description("Converts a simple layer collection into a layer clipping data collection.")]
		public static explicit operator LayerClippingDataCollection(SimpleLayerCollection layers)
		{
			// The cast is explicit because it builds a new collection, one entry per layer, in
			// enumeration order; an empty layer collection gives an empty result.
			LayerClippingDataCollection lcd = new LayerClippingDataCollection();
			foreach (Layer layer in layers)
			{
				lcd.Add(new LayerClippingData(layer));
			}
			return lcd;
		}

		/// <summary>
		/// Removes a layer clipping data from the collection.
		/// </summary>
		[Description("Remove a layer clipping data")]
		public void Remove(LayerClippingData layerClippingData)
		{
			List.Remove(layerClippingData);
		}

		#endregion

		#region --Public Properties--

		/// <summary>
		/// Gets the layer clipping data at a specified index.
		/// </summary>
		[Description("The LayerClippingData at a specified index")]
		public LayerClippingData this[int index]
		{
			// A stored item of another type reads back as null here instead of throwing; the
			// setter does no type check.
			get { return List[index] as LayerClippingData; }
			set { List[index] = value; }
		}

		#endregion

	} // End of LayerClippingDataCollection
}
