/*
 * Holds its own copy of a layer so the layer can travel on the clipboard and be pasted into pages.
 * The layer is cloned when it is stored and again on every paste, so pasting twice gives two
 * separate layer objects. Serialize writes a version, the object ID and the layer, and Deserialize
 * reads them back in that same order.
 */
using System;
using System.ComponentModel;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The layer clipping data class that is used on the clipboard to transfer layers between pages.
	/// </summary>
	[Description("Layer Clipping Data class.")]
	public class LayerClippingData : ICloneable, IReferenceSerialization
	{
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing;

		[Description("The unique object ID for this object.")]
		private Guid objectId;

		[Description("The layer for this clipping.")]
		private Layer layer;

		[Description("Constructor.")]
		public LayerClippingData()
		{
			// Every instance made this way gets a new ID, and that includes each clone.
			this.objectId = Guid.NewGuid();
		}

		/// <summary>
		/// Keeps a copy of the layer.
		/// </summary>
		[Description("Constructor.")]
		public LayerClippingData(Layer layer)
		{
			this.objectId = Guid.NewGuid();
			// Clone is called on the argument, so a null layer throws here.
			this.layer = layer.Clone() as Layer;
		}

		[Description("Constructor.")]
		public LayerClippingData(StructuredDeserializationArchive archive)
		{
			// The ID stays empty until Deserialize reads the stored one.
			this.objectId = Guid.Empty;
		}

		[Description("Implements ICloneable.Clone to allow cloning of this object.")]
		public object Clone()
		{
			LayerClippingData clone = new LayerClippingData();
			// The clone gets its own copy of the layer and, through the parameterless constructor,
			// a new ID instead of this one.
			clone.layer = this.layer.Clone() as Layer;
			return clone;
		}

		[Description("Deserializes the object using the given archive.")]
		public void Deserialize(StructuredDeserializationArchive archive)
		{
			// Reads in the order Serialize writes: version, then ID, then layer.
			archive.ReadVersion(1, 0, 0, 0);
			this.objectId = archive.ReadGuid();
			this.layer = archive.ReadObject() as Layer;
		}

		/// <summary>
		/// Inserts a copy of the layer into the page at the index and moves the index past it.
		/// </summary>
		[Description("Pastes the layer clipping to the given page.")]
		public virtual Layer Paste(Page page, ref int index)
		{
			Layer insertLayer = this.layer.Clone() as Layer;
			// Post-increment puts the layer at index and then moves index one past it. With index
			// 2, the layer lands at 2 and index becomes 3, so repeated pastes keep their order.
			page.Layers.Insert(index++, insertLayer);
			return insertLayer;
		}

		[Description("Serializes the object using the given archive.")]
		public void Serialize(StructuredSerializationArchive archive)
		{
			archive.WriteVersion(1, 0, 0, 0);
			archive.Write(this.objectId);
			archive.WriteObject(this.layer);
		}

		[Description("The deserializing flag for the object.")]
		[Browsable(false)]
		public bool Deserializing
		{
			get { return this.deserializing; }
			set { this.deserializing = value; }
		}

		[Description("The unique object ID for the object.")]
		[Browsable(false)]
		public Guid ObjectId
		{
			get { return this.objectId; }
		}

		[Description("The Layer for this layer data.")]
		[Hookable(false)]
		public Layer Layer
		{
			get { return this.layer; }
		}
	}
}
