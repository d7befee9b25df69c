/*
 * Exposes the Value of one PropertyBagEntryDescriptor to the property grid as a property named
 * "Value". Its type is the entry's type, so the grid picks the editor and converter of that type.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// The value of a property bag entry, edited as a value of the entry's own type.
	/// </summary>
	public class PropertyBagEntryValuePropertyDescriptor : PropertyDescriptor
	{
		private PropertyBagEntryDescriptor entry;

		public PropertyBagEntryValuePropertyDescriptor(PropertyBagEntryDescriptor entry) : base("Value", null)
		{
			this.entry = entry;
		}

		public override Type ComponentType
		{
			get { return typeof(PropertyBagEntryDescriptor); }
		}

		public override bool IsReadOnly
		{
			// Read-only exactly when the entry is not editable.
			get { return !entry.IsEditable; }
		}

		public override Type PropertyType
		{
			get { return entry.Type; }
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override object GetValue(object component)
		{
			// The component argument is ignored: reads and writes always go to the entry given to
			// the constructor.
			return entry.Value;
		}

		public override void ResetValue(object component)
		{
		}

		public override void SetValue(object component, object value)
		{
			entry.Value = value;
			OnValueChanged(component, EventArgs.Empty);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}
	}
}
