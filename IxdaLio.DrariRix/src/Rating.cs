/*
 * Holds a numeric rating confined to 0..10. Text parsing and formatting go through the
 * RatingConverter named in the TypeConverter attribute, and ordering and equality all derive from
 * CompareTo. The constructor and the Value setter both reject values outside the range, and
 * default(Rating) holds 0, so every instance stays within range.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using IxdaLio.DrariRix.Design;

#endregion

namespace IxdaLio.DrariRix
{
   /// <summary>
   /// A rating value within the range 0 to 10.
   /// </summary>
	[TypeConverter(typeof(RatingConverter))]
	public struct Rating : IComparable
	{
		#region Public static fields

		public static readonly Rating Lowest = new Rating(0);

		public static readonly Rating Highest = new Rating(10);

		public static readonly Rating Average = new Rating(5);

		#endregion

		#region Constructors

		/// <summary>
		/// Both ends are inclusive: 0 and 10 are accepted, while -0.1 or 10.5 throw
		/// ArgumentOutOfRangeException.
		/// </summary>
		public Rating(double ratingValue)
		{
			if(ratingValue < 0 || ratingValue > 10)
				throw new ArgumentOutOfRangeException("ratingValue", ratingValue, "Rating value must be within 0 .. 10 range");
			this.ratingValue = ratingValue;
		}

		#endregion

		#region Public properties

		[Browsable(false)]
		public double Value
		{
			get
			{
				return ratingValue;
			}
			set
			{
				if(value < 0 || value > 10)
					throw new ArgumentOutOfRangeException("RatingValue", value, "Rating value must be within 0 .. 10 range");
				ratingValue = value;
			}
		}

		#endregion

		#region Public methods

		public static Rating Parse(string valueToParse)
		{
			// TypeDescriptor resolves the converter named in the TypeConverter attribute, so the
			// parsing rules live there; the cast throws if the converter returns anything other
			// than a Rating.
			return (Rating)TypeDescriptor.GetConverter(typeof(Rating)).ConvertFromString(valueToParse);
		}

		public static Rating Parse(string valueToParse, CultureInfo culture)
		{
			return (Rating)TypeDescriptor.GetConverter(typeof(Rating)).ConvertFromString(null, culture, valueToParse);
		}

		public int CompareTo(object obj)
		{
			// if types aren't compatible...
			if(!(obj is Rating))
				throw new NotSupportedException("Comparing to specified object type is not supported");

			Rating rating = (Rating)obj;
			// double.Epsilon is the smallest positive double, so two ratings count as equal only
			// when their values are identical or adjacent doubles; 5.0 against 5.0000001 takes the
			// next branch and gives -1.
			if(Math.Abs(this.Value - rating.Value) <= double.Epsilon)
				return 0;
			else if(this.Value <= rating.Value)
				return -1;
			else
				return 1;
		}

		public override bool Equals(object obj)
		{
			// Checking the type first keeps CompareTo from throwing NotSupportedException when it
			// is handed a non-Rating.
			return (obj != null && obj is Rating && CompareTo(obj) == 0);
		}

		public override int GetHashCode()
		{
			// Hashing the raw value matches CompareTo, which treats only identical values as
			// equal.
			return this.Value.GetHashCode();
		}

		public override string ToString()
		{
			// Formatting goes through the same converter that Parse uses, so ToString and Parse
			// share one set of rules.
			return TypeDescriptor.GetConverter(typeof(Rating)).ConvertToString(this);
		}

		public string ToString(CultureInfo culture)
		{
			return TypeDescriptor.GetConverter(typeof(Rating)).ConvertToString(null, culture, this);
		}

		#endregion

		#region Operators

		public static bool operator ==(Rating rating1, Rating rating2)
		{
			// Two ratings are equal exactly when Equals, and so CompareTo, returns 0.
			return ((rating1 == null && rating2 == null) || (rating1 != null && rating2 != null && rating1.Equals(rating2)));
		}

		public static bool operator !=(Rating rating1, Rating rating2)
		{
			return ((rating1 != null || rating2 != null) && (rating1 == null || rating2 == null || !rating1.Equals(rating2)));
		}

		public static bool operator <(Rating rating1, Rating rating2)
		{
			// The relational operators test CompareTo's exact -1/0/1 results; for example, 3 < 7
			// holds because CompareTo returns -1.
			return rating1.CompareTo(rating2) == -1;
		}

		public static bool operator >(Rating rating1, Rating rating2)
		{
			return rating1.CompareTo(rating2) == 1;
		}

		public static bool operator <=(Rating rating1, Rating rating2)
		{
			return rating1.CompareTo(rating2) <= 0;
		}

		public static bool operator >=(Rating rating1, Rating rating2)
		{
			return rating1.CompareTo(rating2) >= 0;
		}

		#endregion

		#region Private data members

		private double ratingValue;

		#endregion
	}
}
