using System;
using System.ComponentModel;

using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The primitives of a shape, reachable by index or by name. A change to a primitive's
	/// properties refreshes the collection.
	/// </summary>
	public sealed class ShapePrimitiveCollection : ExtendedCollectionBase, ICloneable, IInlineSerialization
	{
		private Shape owner;

		public ShapePrimitiveCollection(Shape owner) : base(true)
		{
			this.owner = owner;
		}

		[Description("Constructor.")]
		private ShapePrimitiveCollection(StructuredDeserializationArchive archive) : base(archive)
		{
			this.RaiseRefreshOnItemPropertyChanged = true;
		}

		public int Add(ShapePrimitive primitive)
		{
			return this.List.Add(primitive);
		}

		/// <summary>
		/// Adds the primitive under the given name.
		/// </summary>
		public int Add(ShapePrimitive primitive, string name)
		{
			primitive.Name = name;
			return this.List.Add(primitive);
		}

		/// <summary>
		/// A collection holding copies of the primitives.
		/// </summary>
		public object Clone()
		{
			ShapePrimitiveCollection clone = new ShapePrimitiveCollection(this.owner);
			foreach (ShapePrimitive primitive in this.InnerList)
			{
				clone.Add((ShapePrimitive)primitive.Clone());
			}
			return clone;
		}

		public bool Contains(ShapePrimitive primitive)
		{
			return this.List.Contains(primitive);
		}

		/// <summary>
		/// True if a primitive has the given name.
		/// </summary>
		public bool Contains(string name)
		{
			return this[name] != null;
		}

		public int IndexOf(ShapePrimitive primitive)
		{
			return this.List.IndexOf(primitive);
		}

		public void Insert(int index, ShapePrimitive primitive)
		{
			this.List.Insert(index, primitive);
		}

		public void Remove(ShapePrimitive primitive)
		{
			if (this.List.Contains(primitive))
			{
				this.List.Remove(primitive);
			}
		}

		protected override void OnValidate(object value)
		{
			base.OnValidate(value);
			if (!(value is ShapePrimitive))
			{
				throw new ArgumentException("This collection only handles items of ShapePrimitive type");
			}
		}

		[Description("Serializes extra data for the collection.")]
		protected override void DeserializeExtraData(StructuredDeserializationArchive archive)
		{
			base.DeserializeExtraData(archive);
			archive.ReadVersion(1, 0, 0, 0);
			this.owner = archive.ReadObject() as Shape;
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

		public ShapePrimitive this[int index]
		{
			get { return (ShapePrimitive)this.List[index]; }
		}

		/// <summary>
		/// The primitive of the given name, or null.
		/// </summary>
		public ShapePrimitive this[string name]
		{
			get
			{
				foreach (ShapePrimitive primitive in this.InnerList)
				{
					if (primitive.Name == name)
					{
						return primitive;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// The shape that owns the primitives.
		/// </summary>
		[Browsable(false), Recordable(false), Hookable(false)]
		public Shape Owner
		{
			get { return this.owner; }
			set { this.owner = value; }
		}
	}
}
