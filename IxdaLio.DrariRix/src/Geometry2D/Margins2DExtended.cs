using System;
using System.ComponentModel;

using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// Represents the margins of the four sides of a rectangle in absolute or relative (percentage) values.
	/// </summary>
	[TypeConverter(typeof(ExpandableMargins2DConverter))]
	public struct Margins2DExtended : ICloneable
	{
		/// <summary>
		/// Margins whose four sides are empty.
		/// </summary>
		public static readonly Margins2DExtended Empty = new Margins2DExtended (MeasurementUnitExtended.Empty, MeasurementUnitExtended.Empty, MeasurementUnitExtended.Empty, MeasurementUnitExtended.Empty);

		private MeasurementUnitExtended left;
		private MeasurementUnitExtended top;
		private MeasurementUnitExtended right;
		private MeasurementUnitExtended bottom;

		/// <summary>
		/// Constructor.
		/// </summary>
		public Margins2DExtended(MeasurementUnitExtended left, MeasurementUnitExtended top, MeasurementUnitExtended right, MeasurementUnitExtended bottom)
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}

		/// <summary>
		/// Constructor; all four margins are absolute.
		/// </summary>
		public Margins2DExtended(Margins2D margins)
		{
			this.left = new MeasurementUnitExtended (margins.Left);
			this.top = new MeasurementUnitExtended (margins.Top);
			this.right = new MeasurementUnitExtended (margins.Right);
			this.bottom = new MeasurementUnitExtended (margins.Bottom);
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
		public MeasurementUnitExtended Left
		{
			get { return this.left; }
			set { this.left = value; }
		}

		/// <summary>
		/// The top margin.
		/// </summary>
		[Description ("Top margin")]
		public MeasurementUnitExtended Top
		{
			get { return this.top; }
			set { this.top = value; }
		}

		/// <summary>
		/// The right margin.
		/// </summary>
		[Description ("Right margin")]
		public MeasurementUnitExtended Right
		{
			get { return this.right; }
			set { this.right = value; }
		}

		/// <summary>
		/// The bottom margin.
		/// </summary>
		[Description ("Bottom margin")]
		public MeasurementUnitExtended Bottom
		{
			get { return this.bottom; }
			set { this.bottom = value; }
		}

		/// <summary>
		/// Returns a copy of the margins.
		/// </summary>
		public object Clone()
		{
			return new Margins2DExtended (this.left, this.top, this.right, this.bottom);
		}

		/// <summary>
		/// Indicates if the given object has same value as this object.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!(obj is Margins2DExtended))
				return false;

			Margins2DExtended other = (Margins2DExtended) obj;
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
			return TypeDescriptor.GetConverter (typeof (Margins2DExtended)).ConvertToString (this);
		}

		/// <summary>
		/// Indicates if the given margins have same value.
		/// </summary>
		public static bool operator == (Margins2DExtended margins1, Margins2DExtended margins2)
		{
			return margins1.Equals (margins2);
		}

		/// <summary>
		/// Indicates if the given margins do not have same value.
		/// </summary>
		public static bool operator != (Margins2DExtended margins1, Margins2DExtended margins2)
		{
			return !margins1.Equals (margins2);
		}
	}
}
