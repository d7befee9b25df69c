/*
 * Keeps references to the elements of a layer, together with the layer that owns them. The
 * validation hook accepts only Element items. Clone shares both the owner and the element
 * references instead of copying the elements. The owner is saved as extra data after the base
 * collection's own data.
 */
using System;
using System.ComponentModel;

using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The elements a layer refers to.
	/// </summary>
	public sealed class LayerElementCollection : ExtendedCollectionBase, ICloneable, IInlineSerialization
	{
		private Layer owner;

		public LayerElementCollection(Layer owner) : base(false)
		{
			this.owner = owner;
		}

		[Description("Constructor.")]
		private LayerElementCollection(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		public int Add(Element element)
		{
			return this.List.Add(element);
		}

		public object Clone()
		{
			LayerElementCollection clone = new LayerElementCollection(this.owner);
			// Shallow copy: the clone lists the very same element objects.
			clone.InnerList.AddRange(this.InnerList);
			return clone;
		}

		public bool Contains(Element element)
		{
			return this.List.Contains(element);
		}

		public int IndexOf(Element element)
		{
			return this.List.IndexOf(element);
		}

		public void Remove(Element element)
		{
			// Removing an element that is not in the collection does nothing and raises no error.
			if (this.List.Contains(element))
			{
				this.List.Remove(element);
			}
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			// Any value that is not an Element throws, and that includes null, because null is
			// never an Element.
			if (!(value is Element))
			{
				throw new ArgumentException("This collection only handles items of Element type");
			}
		}

		[Description("Serializes extra data for the collection.")]
		protected override void DeserializeExtraData(StructuredDeserializationArchive archive)
		{
			// Reads the base data first, then the version and the owner, matching the order
			// SerializeExtraData writes.
			base.DeserializeExtraData(archive);
			archive.ReadVersion(1, 0, 0, 0);
			this.owner = archive.ReadObject() as Layer;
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

		public Element this[int index]
		{
			get { return (Element)this.List[index]; }
		}

		/// <summary>
		/// The layer that refers to these elements.
		/// </summary>
		[Browsable(false), Recordable(false), Hookable(false)]
		public Layer Owner
		{
			get { return this.owner; }
		}
	}
}
