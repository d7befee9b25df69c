/*
 * Shows a list of PropertySpec items in a property grid as if they were properties of the table.
 * Through ICustomTypeDescriptor, GetProperties wraps each spec in a PropertySpecDescriptor, whose
 * GetValue and SetValue call back into OnGetValue and OnSetValue. Those two read and write one
 * shared values table keyed by spec name and raise the GetValue and SetValue events. Serialize and
 * Deserialize store the specs in order, each followed by its value.
 */
using System;
using System.Collections;
using System.ComponentModel;

using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// A table of custom properties described by PropertySpec items, with their values. A property
	/// grid shows each spec as a property of the table.
	/// </summary>
	public class PropertyTable : ICustomTypeDescriptor, IInlineSerialization
	{
		private bool deserializing;
		private PropertySpecCollection properties = new PropertySpecCollection();
		/// <summary>
		/// Values are keyed by the spec's Name, so two specs with the same name share one value.
		/// </summary>
		private Hashtable values = new Hashtable();

		public event PropertySpecEventHandler GetValue;

		public event PropertySpecEventHandler SetValue;

		public PropertyTable()
		{
		}

		[Description("Constructor.")]
		private PropertyTable(StructuredDeserializationArchive archive)
		{
		}

		/// <summary>
		/// The properties of the table.
		/// </summary>
		public PropertySpecCollection Properties
		{
			get { return this.properties; }
		}

		/// <summary>
		/// The value of the property of the given name.
		/// </summary>
		public object this[string name]
		{
			// The indexer touches the values table directly and raises no events. A value stored
			// under a name with no spec is neither shown nor serialized.
			get { return this.values[name]; }
			set { this.values[name] = value; }
		}

		private object OnGetValue(PropertySpec spec)
		{
			// Handlers start from the stored value, or null if none. A replacement they put in e
			// is returned to the grid but not written back into the table.
			PropertySpecEventArgs e = new PropertySpecEventArgs(spec, this.values[spec.Name]);
			if (this.GetValue != null)
			{
				this.GetValue(this, e);
			}
			return e.Value;
		}

		private void OnSetValue(PropertySpec spec, object value)
		{
			// The value is stored before the event is raised, so SetValue handlers already see it
			// in the table.
			this.values[spec.Name] = value;
			if (this.SetValue != null)
			{
				this.SetValue(this, new PropertySpecEventArgs(spec, value));
			}
		}

		#region IInlineSerialization
		[Browsable(false)]
		public bool Deserializing
		{
			get { return this.deserializing; }
			set { this.deserializing = value; }
		}

		[Description("Deserializes the object using the given archive.")]
		public void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1, 0, 0, 0);
			// Reading replaces the specs and values rather than adding to them. A null value read
			// back leaves no entry, which reads as null just as before.
			this.properties = new PropertySpecCollection();
			this.values = new Hashtable();
			int count = archive.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				PropertySpec spec = DomSerializationHelper.ReadPropertySpec(archive);
				this.properties.Add(spec);
				object value = archive.ReadObject();
				if (value != null)
				{
					this.values[spec.Name] = value;
				}
			}
		}

		[Description("Serializes the object using the given archive.")]
		public void Serialize(StructuredSerializationArchive archive)
		{
			archive.WriteVersion(1, 0, 0, 0);
			// Layout: the count, then for each spec the spec followed by its value; Deserialize
			// reads them in the same order.
			archive.Write(this.properties.Count);
			foreach (PropertySpec spec in this.properties)
			{
				DomSerializationHelper.WritePropertySpec(archive, spec);
				// A spec without a stored value writes null, which Deserialize skips.
				archive.WriteObject(this.values[spec.Name], true);
			}
		}
		#endregion

		#region ICustomTypeDescriptor
		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return null;
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			// Builds one descriptor for each spec, in collection order. A null category or
			// description is skipped, as is an empty or null editor or converter name; the spec's
			// own attributes are appended last.
			ArrayList descriptors = new ArrayList();
			foreach (PropertySpec spec in this.properties)
			{
				ArrayList attrs = new ArrayList();
				if (spec.Category != null)
				{
					attrs.Add(new CategoryAttribute(spec.Category));
				}
				if (spec.Description != null)
				{
					attrs.Add(new DescriptionAttribute(spec.Description));
				}
				if (spec.EditorTypeName != null && spec.EditorTypeName.Length > 0)
				{
					// The editor is given by type name, and the grid resolves it later against the
					// UITypeEditor base type.
					attrs.Add(new EditorAttribute(spec.EditorTypeName, typeof(System.Drawing.Design.UITypeEditor)));
				}
				if (spec.ConverterTypeName != null && spec.ConverterTypeName.Length > 0)
				{
					attrs.Add(new TypeConverterAttribute(spec.ConverterTypeName));
				}
				if (spec.Attributes != null)
				{
					attrs.AddRange(spec.Attributes);
				}
				descriptors.Add(new PropertySpecDescriptor(spec, this, (Attribute[])attrs.ToArray(typeof(Attribute))));
			}
			return new PropertyDescriptorCollection((PropertyDescriptor[])descriptors.ToArray(typeof(PropertyDescriptor)));
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			// Every descriptor reads and writes through this table.
			return this;
		}
		#endregion

		/// <summary>
		/// Shows one PropertySpec as a property of its table.
		/// </summary>
		private class PropertySpecDescriptor : PropertyDescriptor
		{
			private PropertyTable table;
			private PropertySpec spec;

			public PropertySpecDescriptor(PropertySpec spec, PropertyTable table, Attribute[] attributes) : base(spec.Name, attributes)
			{
				this.spec = spec;
				this.table = table;
			}

			public override Type ComponentType
			{
				get { return typeof(PropertyTable); }
			}

			public override bool IsReadOnly
			{
				// A spec is read-only only when its attributes, for example those from
				// spec.Attributes, include ReadOnlyAttribute.Yes.
				get { return this.Attributes.Contains(ReadOnlyAttribute.Yes); }
			}

			public override Type PropertyType
			{
				get
				{
					// When the type name does not resolve to a type, the property is treated as a
					// string.
					Type type = Type.GetType(this.spec.TypeName);
					return type == null ? typeof(string) : type;
				}
			}

			/// <summary>
			/// Returning false here and in ShouldSerializeValue means the grid offers no reset and
			/// never marks a value as changed from its default.
			/// </summary>
			public override bool CanResetValue(object component)
			{
				return false;
			}

			public override object GetValue(object component)
			{
				// The component argument is ignored; the value always comes from the table this
				// descriptor was built for.
				return this.table.OnGetValue(this.spec);
			}

			public override void ResetValue(object component)
			{
			}

			public override void SetValue(object component, object value)
			{
				this.table.OnSetValue(this.spec, value);
			}

			public override bool ShouldSerializeValue(object component)
			{
				return false;
			}
		}
	}
}
