/*
 * Lists the kinds of value the serialization code tells apart, from primitives and arrays through
 * drawing structures, fonts and images to the measurement, geometry and angle types. The enum is
 * stored in a Byte, and each member takes an implicit value counting up from zero in declaration
 * order, so the 35 members run from 0 to 34.
 */
namespace IxdaLio.Serialization
{
	using System;
	using System.ComponentModel;

	/// <summary>
	/// Dom Last Chance Value Type enumeration.
	/// </summary>
	[DescriptionAttribute("Dom Last Chance Value Type enumeration.")]
	public enum DomLastChanceValueType: Byte
	{
		/// <summary>
		/// ValueBoolean is 0, and inserting, removing or reordering any member shifts the numeric
		/// value of every member after it.
		/// </summary>
		[DescriptionAttribute("Boolean value.")]
		ValueBoolean,
		[DescriptionAttribute("Byte value.")]
		ValueByte,
		[DescriptionAttribute("Byte array value.")]
		ValueByteArray,
		[DescriptionAttribute("Char value.")]
		ValueChar,
		[DescriptionAttribute("Char array value.")]
		ValueCharArray,
		[DescriptionAttribute("Double value.")]
		ValueDouble,
		[DescriptionAttribute("Int16 value.")]
		ValueInt16,
		[DescriptionAttribute("Int32 value.")]
		ValueInt32,
		[DescriptionAttribute("Int64 value.")]
		ValueInt64,
		[DescriptionAttribute("Single value.")]
		ValueSingle,
		[DescriptionAttribute("String value.")]
		ValueString,
		[DescriptionAttribute("GUID value.")]
		ValueGuid,
		[DescriptionAttribute("Type value.")]
		ValueType,
		[DescriptionAttribute("Point value.")]
		ValuePoint,
		[DescriptionAttribute("PointF value.")]
		ValuePointF,
		[DescriptionAttribute("Size value.")]
		ValueSize,
		[DescriptionAttribute("SizeF value.")]
		ValueSizeF,
		[DescriptionAttribute("Rectangle value.")]
		ValueRectangle,
		[DescriptionAttribute("RectangleF value.")]
		ValueRectangleF,
		[DescriptionAttribute("Color value.")]
		ValueColor,
		[DescriptionAttribute("Font value.")]
		ValueFont,
		[DescriptionAttribute("Image value.")]
		ValueImage,
		/// <summary>
		/// ValueMeasurementUnit is 22, and ValueUnitPercentage through ValueUnitPixel below are 27
		/// to 30.
		/// </summary>
		[DescriptionAttribute("MeasurementUnit value.")]
		ValueMeasurementUnit,
		[DescriptionAttribute("Point2D value.")]
		ValuePoint2D,
		[DescriptionAttribute("Size2D value.")]
		ValueSize2D,
		[DescriptionAttribute("Rectangle2D value.")]
		ValueRectangle2D,
		[DescriptionAttribute("Margins2D value.")]
		ValueMargins2D,
		[DescriptionAttribute("UnitPercentage value.")]
		ValueUnitPercentage,
		[DescriptionAttribute("UnitInch value.")]
		ValueUnitInch,
		[DescriptionAttribute("UnitMillimeter value.")]
		ValueUnitMillimeter,
		[DescriptionAttribute("UnitPixel value.")]
		ValueUnitPixel,
		[DescriptionAttribute("MeasurementUnitExtended value.")]
		ValueMeasurementUnitExtended,
		[DescriptionAttribute("Point2DExtended value.")]
		ValuePoint2DExtended,
		[DescriptionAttribute("Margins2DExtended value.")]
		ValueMargins2DExtended,
		/// <summary>
		/// ValueAngle is 34, the last value, well inside the 0 to 255 range a Byte allows.
		/// </summary>
		[DescriptionAttribute("Angle value.")]
		ValueAngle
	}
}
