using System;
using System.ComponentModel;

namespace IxdaLio.Utility
{
	/// <summary>
	/// Wraps a property descriptor so the property grid shows the property read-only. Converters
	/// test for it to make the child properties of a read-only property read-only too.
	/// </summary>
	public class ReadOnlyPropertyDescriptor : PropertyDescriptor
	{
		private PropertyDescriptor inner;

		public ReadOnlyPropertyDescriptor(PropertyDescriptor inner) : base(inner)
		{
			this.inner = inner;
		}

		/// <summary>
		/// Wraps every descriptor of the collection as read-only.
		/// </summary>
		public static PropertyDescriptorCollection ConvertToReadOnly(PropertyDescriptorCollection properties)
		{
			if (properties == null)
				return null;
			PropertyDescriptor[] readOnly = new PropertyDescriptor[properties.Count];
			for (int i = 0; i < properties.Count; i++)
				readOnly[i] = properties[i] is ReadOnlyPropertyDescriptor ? properties[i] : new ReadOnlyPropertyDescriptor(properties[i]);
			return new PropertyDescriptorCollection(readOnly, true);
		}

		/// <summary>
		/// Wraps every descriptor of the array as read-only.
		/// </summary>
		public static PropertyDescriptorCollection ConvertToReadOnly(PropertyDescriptor[] properties)
		{
			return ConvertToReadOnly(new PropertyDescriptorCollection(properties));
		}

		public override bool IsReadOnly
		{
			get { return true; }
		}

		public override Type ComponentType
		{
			get { return inner.ComponentType; }
		}

		public override Type PropertyType
		{
			get { return inner.PropertyType; }
		}

		public override TypeConverter Converter
		{
			get { return inner.Converter; }
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override object GetValue(object component)
		{
			return inner.GetValue(component);
		}

		public override void ResetValue(object component)
		{
		}

		public override void SetValue(object component, object value)
		{
			throw new NotSupportedException("The property " + Name + " is read-only");
		}

		public override bool ShouldSerializeValue(object component)
		{
			return inner.ShouldSerializeValue(component);
		}
	}
}
