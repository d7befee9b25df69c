/*
 * Keeps the Layer objects of one Page and stores that page with the collection, so a collection
 * read back from an archive gets its owner again. OnValidate accepts only Layer items, and Clone
 * gives a new collection with the same owner and the same layers.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The layers of a page that are active, that is, that receive new elements.
	/// </summary>
	[Editor(typeof(IxdaLio.DrariRix.Design.ActiveLayerCollectionEditor), typeof(UITypeEditor))]
	public sealed class ActiveLayerCollection : ExtendedCollectionBase, ICloneable, IInlineSerialization
	{
		/// <summary>
		/// Set by the public constructor, or by DeserializeExtraData for a collection built from an
		/// archive; BaseObjectOwner returns it.
		/// </summary>
		private Page owner;

		public ActiveLayerCollection(Page owner) : base(false)
		{
			this.owner = owner;
		}

		/// <summary>
		/// Leaves owner null until DeserializeExtraData reads it from the archive.
		/// </summary>
		[Description("Constructor.")]
		private ActiveLayerCollection(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		public int Add(Layer layer)
		{
			return this.List.Add(layer);
		}

		public object Clone()
		{
			ActiveLayerCollection clone = new ActiveLayerCollection(this.owner);
			// The new list gets the same Layer references, so the clone shares the layers and does
			// not copy them.
			clone.InnerList.AddRange(this.InnerList);
			return clone;
		}

		public bool Contains(Layer layer)
		{
			return this.List.Contains(layer);
		}

		public int IndexOf(Layer layer)
		{
			return this.List.IndexOf(layer);
		}

		public void Remove(Layer layer)
		{
			// Checking Contains first means removing a layer that is not in the collection does
			// nothing.
			if (this.List.Contains(layer))
			{
				this.List.Remove(layer);
			}
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// A null value also fails this test and is rejected.
			if (!(value is Layer))
			{
				throw new ArgumentException("This collection only handles items of Layer type");
			}
		}

		[Description("Serializes extra data for the collection.")]
		protected override void DeserializeExtraData(StructuredDeserializationArchive archive)
		{
			base.DeserializeExtraData(archive);
			// Reads in the order SerializeExtraData writes: base data, then version, then owner.
			archive.ReadVersion(1, 0, 0, 0);
			this.owner = archive.ReadObject() as Page;
		}

		[Description("Serializes extra data for the collection.")]
		protected override void SerializeExtraData(StructuredSerializationArchive archive)
		{
			base.SerializeExtraData(archive);
			archive.WriteVersion(1, 0, 0, 0);
			archive.WriteObject(this.owner);
		}

		protected override BaseObject BaseObjectOwner
		{
			get { return this.owner; }
		}

		public Layer this[int index]
		{
			get { return (Layer)this.List[index]; }
		}

		/// <summary>
		/// The page whose layers these are.
		/// </summary>
		[Browsable(false), Recordable(false), Hookable(false)]
		public Page Owner
		{
			get { return this.owner; }
		}
	}
}
