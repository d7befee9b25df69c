/*
 * Gives the property grid one editable property per SnappingPointType of a SnappingPoints value,
 * named after the enum member. The property's value is the SnappingOptions stored for that type.
 * Reads and writes go through the SnappingPoints indexer of the component passed in.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// The snapping options of one snapping point type of a SnappingPoints value.
	/// </summary>
	public class SnappingPointsPropertyDescriptor : PropertyDescriptor
	{
		private SnappingPointType snappingPointType;

		public SnappingPointsPropertyDescriptor(SnappingPointType snappingPointType) : base(snappingPointType.ToString(), null)
		{
			this.snappingPointType = snappingPointType;
		}

		public override Type ComponentType
		{
			get { return typeof(SnappingPoints); }
		}

		public override bool IsReadOnly
		{
			get { return false; }
		}

		public override Type PropertyType
		{
			get { return typeof(SnappingOptions); }
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override object GetValue(object component)
		{
			// The component must be a SnappingPoints; any other object makes the cast throw
			// InvalidCastException.
			return ((SnappingPoints)component)[snappingPointType];
		}

		public override void ResetValue(object component)
		{
		}

		public override void SetValue(object component, object value)
		{
			((SnappingPoints)component)[snappingPointType] = (SnappingOptions)value;
			// Handlers registered with AddValueChanged for this component are notified after the
			// indexer is written.
			OnValueChanged(component, EventArgs.Empty);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}
	}
}
