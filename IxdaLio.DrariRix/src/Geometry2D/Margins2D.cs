using System;
using System.ComponentModel;

using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// Represents the margins of the four sides of a rectangle in measurement units.
	/// </summary>
	[TypeConverter(typeof(ExpandableMargins2DConverter))]
	public struct Margins2D : ICloneable
	{
		/// <summary>
		/// Margins whose four sides are empty.
		/// </summary>
		public static readonly Margins2D Empty = new Margins2D (MeasurementUnit.Empty, MeasurementUnit.Empty, MeasurementUnit.Empty, MeasurementUnit.Empty);

		private MeasurementUnit left;
		private MeasurementUnit top;
		private MeasurementUnit right;
		private MeasurementUnit bottom;

		/// <summary>
		/// Constructor.
		/// </summary>
		public Margins2D(IMeasurementUnit left, IMeasurementUnit top, IMeasurementUnit right, IMeasurementUnit bottom)
		{
			this.left = new MeasurementUnit (left);
			this.top = new MeasurementUnit (top);
			this.right = new MeasurementUnit (right);
			this.bottom = new MeasurementUnit (bottom);
		}

		/// <summary>
		/// Constructor from printing margins, which are in hundredths of an inch.
		/// </summary>
		public Margins2D(System.Drawing.Printing.Margins margins)
		{
			this.left = new MeasurementUnit (margins.Left / 100.0, MeasurementUnitType.Inch);
			this.top = new MeasurementUnit (margins.Top / 100.0, MeasurementUnitType.Inch);
			this.right = new MeasurementUnit (margins.Right / 100.0, MeasurementUnitType.Inch);
			this.bottom = new MeasurementUnit (margins.Bottom / 100.0, MeasurementUnitType.Inch);
		}

		/// <summary>
		/// Indicates if all four margins are empty.
		/// </summary>
		[Browsable(false)]
		public bool IsEmpty
		{
			get { return this.left.IsEmpty && this.top.IsEmpty && this.right.IsEmpty && this.bottom.IsEmpty; }
		}

		/// <summary>
		/// The left margin.
		/// </summary>
		[Description ("Left margin")]
		public MeasurementUnit Left
		{
			get { return this.left; }
			set { this.left = value; }
		}

		/// <summary>
		/// The top margin.
		/// </summary>
		[Description ("Top margin")]
		public MeasurementUnit Top
		{
			get { return this.top; }
			set { this.top = value; }
		}

		/// <summary>
		/// The right margin.
		/// </summary>
		[Description ("Right margin")]
		public MeasurementUnit Right
		{
			get { return this.right; }
			set { this.right = value; }
		}

		/// <summary>
		/// The bottom margin.
		/// </summary>
		[Description ("Bottom margin")]
		public MeasurementUnit Bottom
		{
			get { return this.bottom; }
			set { this.bottom = value; }
		}

		/// <summary>
		/// Converts the four margins to the unit type.
		/// </summary>
		public void SetUnitType (MeasurementUnitType unitType)
		{
			this.left = new MeasurementUnit (MeasurementUnit.ConvertValue (this.left, unitType), unitType);
			this.top = new MeasurementUnit (MeasurementUnit.ConvertValue (this.top, unitType), unitType);
			this.right = new MeasurementUnit (MeasurementUnit.ConvertValue (this.right, unitType), unitType);
			this.bottom = new MeasurementUnit (MeasurementUnit.ConvertValue (this.bottom, unitType), unitType);
		}

		/// <summary>
		/// Returns a copy of the margins.
		/// </summary>
		public object Clone()
		{
			return new Margins2D (this.left, this.top, this.right, this.bottom);
		}

		/// <summary>
		/// Indicates if the given object has same value as this object.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is Margins2D))
				return false;

			Margins2D other = (Margins2D) obj;
			return this.left.Equals (other.left) && this.top.Equals (other.top)
				&& this.right.Equals (other.right) && this.bottom.Equals (other.bottom);
		}

		/// <summary>
		/// Returns the hash code value for these margins.
		/// </summary>
		public override int GetHashCode()
		{
			return this.left.GetHashCode () ^ this.top.GetHashCode () ^ this.right.GetHashCode () ^ this.bottom.GetHashCode ();
		}

		/// <summary>
		/// Returns a string that represents the margins.
		/// </summary>
		public override string ToString()
		{
			return TypeDescriptor.GetConverter (typeof (Margins2D)).ConvertToString (this);
		}

		/// <summary>
		/// Indicates if the given margins have same value.
		/// </summary>
		public static bool operator == (Margins2D margins1, Margins2D margins2)
		{
			return margins1.Equals (margins2);
		}

		/// <summary>
		/// Indicates if the given margins do not have same value.
		/// </summary>
		public static bool operator != (Margins2D margins1, Margins2D margins2)
		{
			return !margins1.Equals (margins2);
		}
	}
}
