/*
 * Supplies the property grid with every ElementPointPositionType value except PinPoint, in the
 * order Enum.GetValues returns them. Marking the list exclusive makes the grid offer only a
 * drop-down of these values, not a free text field.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Offers the position types a pin point can take: all but PinPoint itself.
	/// </summary>
	public class ElementPinPointPositionTypeConverter : EnumConverter
	{
		/// <summary>
		/// Text conversion of every member, PinPoint included, is left to the base EnumConverter;
		/// only the offered list is narrowed here.
		/// </summary>
		public ElementPinPointPositionTypeConverter() : base(typeof(ElementPointPositionType))
		{
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			ArrayList values = new ArrayList();
			foreach (ElementPointPositionType positionType in Enum.GetValues(typeof(ElementPointPositionType)))
			{
				if (positionType != ElementPointPositionType.PinPoint)
					values.Add(positionType);
			}
			return new StandardValuesCollection(values);
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}
	}
}
