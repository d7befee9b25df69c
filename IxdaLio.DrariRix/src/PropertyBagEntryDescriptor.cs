using System;
using System.ComponentModel;

using IxdaLio.DrariRix.Design;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix {

	/// <summary>
	/// Represents a description of a property entry stored in the property bag.
	/// </summary>
	[TypeConverter(typeof(PropertyBagEntryDescriptorConverter))]
	public sealed class PropertyBagEntryDescriptor : ICloneable, IComparable, IInlineSerialization {
		private Type containerType = null;
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing = false;
		private bool isEditable = false;
		private bool isRemovable = false;
		private string name = null;
		private Type type = null;
		private object value = null;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public PropertyBagEntryDescriptor() {}

		#region IInlineSerialization Construction
		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		private PropertyBagEntryDescriptor(
			StructuredDeserializationArchive archive
		) {}
		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="containerType"></param>
		/// <param name="name"></param>
		/// <param name="type"></param>
		/// <param name="isRemovable"></param>
		/// <param name="isEditable"></param>
		/// <param name="value"></param>
		public PropertyBagEntryDescriptor(Type containerType, string name, Type type, bool isRemovable, bool isEditable, object value) {
			if (null == containerType) {
				throw new ArgumentNullException("containerType");
			}
			// The type must be PropertyBag itself or derive from it; the same rule is repeated in
			// the ContainerType setter.
			if (!containerType.Equals(typeof(PropertyBag))
				&& !containerType.IsSubclassOf(typeof(PropertyBag))) {
				throw new ArgumentException("Specified container type must inherit from PropertyBag", "containerType");
			}
			if (null == type) {
				throw new ArgumentNullException("type");
			}
			// An empty name is reported as ArgumentNullException, the same as null.
			if (null == name || name.Length == 0) {
				throw new ArgumentNullException("name");
			}
			this.containerType = containerType;
			this.name = name;
			this.type = type;
			this.isRemovable = isRemovable;
			this.isEditable = isEditable;
			this.value = value;
		}

		/// <summary>
		/// Creates and returns a shallow copy of the object.
		/// </summary>
		/// <returns></returns>
		public object Clone() {
			// Shallow copy: the clone shares the Type objects and the value object with this
			// descriptor.
			return this.MemberwiseClone();
		}

		/// <summary>
		/// The IComparable interface-member.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public int CompareTo(object obj) {
			// Reference check first so a descriptor is equal to itself without reading Name.
			if (this == obj) {
				return 0;
			}
			if (obj is PropertyBagEntryDescriptor) {
				// Ordering is by name only, using the culture-sensitive string comparison;
				// descriptors with the same name compare as 0.
				return this.Name.CompareTo((obj as PropertyBagEntryDescriptor).Name);
			}
			// Any other object, including null, sorts after this descriptor.
			return -1;
		}

		/// <summary>
		/// Deserializes the object using the given archive.
		/// </summary>
		/// <param name="archive"></param>
		[Description("Deserializes the object using the given archive.")]
		public void Deserialize(StructuredDeserializationArchive archive) {
			int version = archive.ReadVersion(1, 0, 0, 1);
			this.containerType = archive.ReadType();
			if (version >= DottedVersion.BuildVersion(1, 0, 0, 1)) {
				this.name = archive.ReadHashedString();
			} else {
				this.name = archive.ReadString();
			}
			this.type = archive.ReadType();
			this.isRemovable = archive.ReadBoolean();
			this.isEditable = archive.ReadBoolean();
			this.value = archive.ReadObject();
		}

		/// <summary>
		/// Serializes the object using the given archive.
		/// </summary>
		/// <param name="archive"></param>
		[Description("Serializes the object using the given archive.")]
		public void Serialize(StructuredSerializationArchive archive) {
			// Always writes the newest version, so the name is always hashed; field order must
			// match Deserialize.
			archive.WriteVersion(1, 0, 0, 1);
			archive.Write(this.containerType);
			archive.WriteHashedString(this.name);
			archive.Write(this.type);
			archive.Write(this.isRemovable);
			archive.Write(this.isEditable);
			// Unlike the Value setter, the stored value may be null here when the descriptor was
			// built with the default constructor or given null.
			archive.WriteObject(this.value, true);
		}


		#region public properties

		/// <summary>
		/// Gets or sets the container type.  When the pair will be attached to a property bag this value will be ignored.
		/// </summary>
		[Description("The type of property bag that will contain the property represented by this descriptor.")]
		[Browsable(false)]
		[ReadOnly(true)]
		public Type ContainerType {
			get {
				return containerType;
			}
			set {
				if (null == value) {
					throw new ArgumentNullException("value");
				}
				if (!value.Equals(typeof(PropertyBag))
					&& !value.IsSubclassOf(typeof(PropertyBag))) {
					throw new ArgumentException("Specified container type must inherit from PropertyBag", "value");
				}
				this.containerType = value;
			}
		}

        #region IInlineSerialization Instance Properties
        /// <summary>
		/// Provides access to deserializing.
		/// </summary>
		[Browsable(false)]
        [Description("The deserializing flag for the object.")]
        public bool Deserializing
        {
            get { return deserializing; }
            set { deserializing = value; }
        }
        #endregion


		/// <summary>
		/// Flag that specifies whether the property entry can be displayed and edited when a property bag instance is displayed in PropertyGrid.
		/// </summary>
		[Browsable(false)]
		[Description("Flag that specifies whether the property entry can be displayed and edited when a property bag instance is displayed in PropertyGrid.")]
		public bool IsEditable {
			get {
				return this.isEditable;
			}
			set {
				this.isEditable = value;
			}
		}

		/// <summary>
		/// Flag that specifies whether the property entry can be removed from the property bag.
		/// </summary>
		[Browsable(false)]
		[Description("Flag that specifies whether the property entry can be removed from the property bag.")]
		public bool IsRemovable {
			get {
				return this.isRemovable;
			}
			set {
				this.isRemovable = value;
			}
		}

		/// <summary>
		/// Gets or sets the property name.
		/// </summary>
		[Description("Property name")]
		[ReadOnly(true)]
		public string Name {
			get {
				return name;
			}
			set {
				if (null == value || value.Length == 0) {
					throw new ArgumentNullException("value");
				}
				this.name = value;
			}
		}
		/// <summary>
		/// Gets or sets the property value type.
		/// </summary>
		[Description("Property type")]
		[ReadOnly(true)]
		public Type Type {
			get {
				return type;
			}
			set {
				if (null == value) {
					throw new ArgumentNullException("value");
				}
				this.type = value;
			}
		}
		/// <summary>
		/// Gets or sets the property value.
		/// </summary>
		[Description("Property value")]
		public object Value {
			get {
				return value;
			}
			set {
				// A null value is rejected here, though the full constructor accepts null.
				if (null == value) {
					throw new ArgumentNullException("value");
				}
				this.value = value;
			}
		}

		#endregion
	} // end of PropertyBagEntryDescriptor class
} // end of IxdaLio.DrariRix namespace
