/*
 * Gives the property grid one integer property per SnappingOptions value of a SnappingStrength,
 * named after the option. Values go through the SnappingStrength indexer. Reset and serialization
 * both follow IsDefault, so only changed strengths are written out and offered for reset.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// The snapping strength of one snapping option of a SnappingStrength value.
	/// </summary>
	public class SnappingStrengthPropertyDescriptor : PropertyDescriptor
	{
		private SnappingOptions snappingOption;

		public SnappingStrengthPropertyDescriptor(SnappingOptions snappingOption) : base(snappingOption.ToString(), null)
		{
			this.snappingOption = snappingOption;
		}

		public override Type ComponentType
		{
			get { return typeof(SnappingStrength); }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		public override Type PropertyType
		{
			get { return typeof(int); }
		}

		public override bool CanResetValue(object component)
		{
			// Reset is offered only while the strength differs from its default; ResetValue then
			// restores it through ResetDefault.
			return !((SnappingStrength)component).IsDefault(snappingOption);
		}

		public override object GetValue(object component)
		{
			return ((SnappingStrength)component)[snappingOption];
		}

		public override void ResetValue(object component)
		{
			((SnappingStrength)component).ResetDefault(snappingOption);
		}

		public override void SetValue(object component, object value)
		{
			((SnappingStrength)component)[snappingOption] = (int)value;
			OnValueChanged(component, EventArgs.Empty);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return !((SnappingStrength)component).IsDefault(snappingOption);
		}
	}
}
