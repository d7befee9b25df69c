/*
 * Keeps an ordered list of references to Layer objects for one owning Element, and OnValidate
 * rejects any other item type. Serialize writes a version, the count, each layer and then extra
 * data holding the owner. Deserialize must read these back in that same order. The archive
 * constructor leaves the owner unset until DeserializeExtraData restores it.
 */
using System;
using System.ComponentModel;

using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The layers an element is assigned to. The collection references the layers, which
	/// belong to the page.
	/// </summary>
	public sealed class ElementLayerCollection : ExtendedCollectionBase, ICloneable, IInlineSerialization
	{
		private Element owner;

		/// <summary>
		/// A null owner is refused here, so a collection built this way starts with an owner.
		/// </summary>
		public ElementLayerCollection(Element owner) : base(false)
		{
			if (null == owner)
				throw new ArgumentNullException("owner");
			this.owner = owner;
		}

		[Description("Constructor.")]
		private ElementLayerCollection(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		public int Add(Layer layer)
		{
			return List.Add(layer);
		}

		/// <summary>
		/// Returns a collection with the same owner and layers.
		/// </summary>
		public object Clone()
		{
			// The copy shares the owner and holds the same Layer references, so the layers
			// themselves are not duplicated.
			ElementLayerCollection clonedCollection = new ElementLayerCollection(this.owner);
			foreach (Layer layer in this)
				clonedCollection.Add(layer);
			return clonedCollection;
		}

		public bool Contains(Layer layer)
		{
			return List.Contains(layer);
		}

		public int IndexOf(Layer layer)
		{
			return List.IndexOf(layer);
		}

		public void Insert(int index, Layer layer)
		{
			List.Insert(index, layer);
		}

		public void Remove(Layer layer)
		{
			// Checking first makes removing a layer that is not in the list a no-op.
			if (this.Contains(layer))
				List.Remove(layer);
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			if (!(value is Layer))
				throw new Exception("This collection only handles items of Layer type");
		}

		public override void Dispose()
		{
			try
			{
				// The owner reference is dropped only on the first call; base.Dispose runs in the
				// finally block even if this step throws.
				if (!this.Disposed)
					owner = null;
			}
			finally
			{
				base.Dispose();
			}
		}

		[Description("Serializes the object using the given archive.")]
		public override void Serialize(StructuredSerializationArchive archive)
		{
			archive.WriteVersion(1, 0, 0, 0);
			archive.Write(Count);
			// Layers are written in list order after the count, so Deserialize can rebuild the
			// same order.
			foreach (Layer layer in InnerList)
				archive.WriteObject(layer);
			SerializeExtraData(archive);
		}

		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1, 0, 0, 0);
			int count = archive.ReadInt32();
			// Existing entries are discarded before the count read above decides how many objects
			// to take.
			InnerList.Clear();
			for (int i = 0; i < count; i++)
				InnerList.Add(MapDeserializedObject(archive.ReadObject()));
			DeserializeExtraData(archive);
		}

		[Description("Serializes extra data for the collection.")]
		protected override void SerializeExtraData(StructuredSerializationArchive archive)
		{
			base.SerializeExtraData(archive);
			archive.WriteVersion(1, 0, 0, 0);
			archive.WriteObject(owner);
		}

		[Description("Deserializes extra data for the collection.")]
		protected override void DeserializeExtraData(StructuredDeserializationArchive archive)
		{
			base.DeserializeExtraData(archive);
			archive.ReadVersion(1, 0, 0, 0);
			// A stored object that is not an Element leaves the owner null.
			owner = archive.ReadObject() as Element;
		}

		protected override BaseObject BaseObjectOwner
		{
			get { return this.owner; }
		}

		public Layer this[int index]
		{
			get { return List[index] as Layer; }
			set { List[index] = value; }
		}

		[Hookable(false), Recordable(false), Browsable(false)]
		public Element Owner
		{
			get { return this.owner; }
		}
	}
}
