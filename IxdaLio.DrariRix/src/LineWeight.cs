/*
 * A line weight is either one of the predefined types, whose width is looked up in points from a
 * fixed table, or a custom type carrying its own measurement. Equality compares the type and, for
 * custom weights only, the stored measurement. Parsing and formatting go through the registered
 * type converter; some overloads swap in a fresh LineWeightConverter carrying a default unit type.
 * Empty is a custom weight holding MeasurementUnit.Empty.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.ComponentModel;
using System.Resources;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Defines various predefined line weights used by the diagram to design
	/// wires connecting shapes.
	/// </summary>
	[TypeConverter(typeof(LineWeightConverter))]
	public struct LineWeight
	{
		#region Constructors
		
		public LineWeight(IMeasurementUnit weight)
		{			
			this.type = LineWeightType.Custom;
			// Always makes a custom weight, copying value and unit into a new MeasurementUnit
			// rather than keeping the passed object; a null weight throws here.
			this.customWeight = new MeasurementUnit(weight.Value, weight.UnitType);
		}
		
		public LineWeight(LineWeightType type)
		{
			// Custom is refused because this constructor has no measurement to store; predefined
			// weights keep MeasurementUnit.Empty in customWeight.
			if (type == LineWeightType.Custom)
				throw new NotSupportedException("LineWeightType.Custom cannot be specified in this constructor!");
				
			this.type = type;
			this.customWeight = MeasurementUnit.Empty;
		}
		
		#endregion
		
		#region Fields
		
		public static readonly LineWeight Empty = new LineWeight(MeasurementUnit.Empty);
		public static readonly LineWeight Normal = new LineWeight(LineWeightType.Normal);
		public static readonly LineWeight Thick = new LineWeight(LineWeightType.Thick);
		public static readonly LineWeight Thin = new LineWeight(LineWeightType.Thin);
		
		private MeasurementUnit customWeight;
		private LineWeightType type;
		
		#endregion
		
		#region Public Properties
		
		[Browsable(false)]
		public bool IsEmpty
		{
			// Tests the resolved weight, so any custom weight with a value of zero counts as
			// empty, not only the Empty field.
			get { return Weight.Value == 0; }
		}
		
		[Description("Line weight in measurement units")]
		[Browsable(false)]
		public MeasurementUnit Weight
		{
			get { return CalculateWeight(); }
		}
		
		[Description("Line weight type. This can be either a pre-defined or custom weight.")]
		[Browsable(false)]
		public LineWeightType Type
		{
			get { return this.type; }
		}
		
		#endregion
		
		#region Public Methods

		public static MeasurementUnit PredefinedLineWeight(LineWeightType type)
		{
			switch (type)
			{
				case LineWeightType.Custom : throw new NotSupportedException("LineWeightType.Custom cannot be used as a parameter for this method");
				
				// Predefined widths are given in pixels and converted to points: Thin 0.5, Normal
				// 1, Thick 5.
				case LineWeightType.Normal : return UnitPixel.FromPixel(1.0f, MeasurementUnitType.Point);
				case LineWeightType.Thin : return UnitPixel.FromPixel(0.5f, MeasurementUnitType.Point);
				case LineWeightType.Thick : return UnitPixel.FromPixel(5.0f, MeasurementUnitType.Point);

				default: throw new NotImplementedException(string.Format("Support for LineWeightType.{0} is not implemented", type.ToString()));
			}
		}
		
		/// <summary>
		/// Weight calls this on every read, so predefined widths are recomputed each time rather
		/// than stored.
		/// </summary>
		private MeasurementUnit CalculateWeight()
		{
			if (this.type == LineWeightType.Custom)
				return this.customWeight;
				
			return PredefinedLineWeight(type);
		}
		
		public static LineWeight Parse(string valueToParse)
		{
			return (LineWeight)TypeDescriptor.GetConverter(typeof(LineWeight)).ConvertFromString(valueToParse);
		}
		
		public static LineWeight Parse(string valueToParse, MeasurementUnitType defaultUnitType)
		{
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(LineWeight));

			// A new converter is built instead of setting DefaultUnitType on the shared one from
			// TypeDescriptor. If some other converter is registered, defaultUnitType is not used
			// at all.
			if (converter is LineWeightConverter)
			{
				LineWeightConverter ownConverter = new LineWeightConverter();
				ownConverter.DefaultUnitType = defaultUnitType;
				converter = ownConverter;
			}
			
			return (LineWeight)converter.ConvertFromString(valueToParse);
		}
				
		public static LineWeight Parse(string valueToParse, CultureInfo culture)
		{
			return (LineWeight)TypeDescriptor.GetConverter(typeof(LineWeight)).ConvertFromString(null, culture, valueToParse);
		}
		
		public static LineWeight Parse(string valueToParse, MeasurementUnitType defaultUnitType, CultureInfo culture)
		{
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(LineWeight));
			if (converter is LineWeightConverter)
			{
				LineWeightConverter ownConverter = new LineWeightConverter();
				ownConverter.DefaultUnitType = defaultUnitType;
				converter = ownConverter;
			}

			return (LineWeight)converter.ConvertFromString(null, culture, valueToParse);
		}
		
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (!(obj is LineWeight))
				return false;

			LineWeight value = (LineWeight)obj;
			
			if (this.type != value.type)
				return false;
				
			// Predefined weights are equal by type alone, since their width comes from the table.
			if (this.type.Equals(LineWeightType.Custom))
				return this.customWeight == value.customWeight;
				
			return true;
		}

		public override int GetHashCode()
		{
			// Predefined weights all hold MeasurementUnit.Empty, so two equal predefined weights
			// give the same hash.
			return customWeight.GetHashCode() ^ type.GetHashCode();
		}

		public override string ToString()
		{
			return TypeDescriptor.GetConverter(typeof(LineWeight)).ConvertToString(this);
		}
		
		public string ToString(CultureInfo culture)
		{
			return TypeDescriptor.GetConverter(typeof(LineWeight)).ConvertToString(null, culture, this);
		}
		#endregion
		
		#region Operator Overloads

		public static bool operator==(LineWeight lineWeight1, LineWeight lineWeight2)
		{
			// Given two weights, the result comes from Equals.
			return ((lineWeight1 == null) && (lineWeight2 == null)) ||
				(lineWeight1 != null && lineWeight2 != null && lineWeight1.Equals(lineWeight2));
		}

		public static bool operator!=(LineWeight lineWeight1, LineWeight lineWeight2)
		{
			if ((lineWeight1 == null) && (lineWeight2 == null)) return false;
			return (lineWeight1 == null) || (lineWeight2 == null) || !lineWeight1.Equals(lineWeight2);
		}
		
		#endregion
	}    
}
