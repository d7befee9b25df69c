/*
 * Describes a page size either as a named preset or as an arbitrary fixed Size2D. Building from a
 * Size2D classifies it with PredefinedType, which compares it against each preset in
 * PredefinedSize and falls back to Fixed. Building from a preset type leaves the stored size
 * empty, and the Size getter fills it from the table the first time it is read. Equality and
 * hashing combine the type with the stored size field. Parsing and formatting use the registered
 * PageDisplaySizeConverter, or a fresh instance of it when a default unit is given.
 */
namespace IxdaLio.DrariRix
{
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using IxdaLio.DrariRix;
	using IxdaLio.DrariRix.Geometry2D;
	using IxdaLio.DrariRix.Design;
	using IxdaLio.DrariRix.Measurement;

	[TypeConverter(typeof(PageDisplaySizeConverter))]
	public class PageDisplaySize : ICloneable
	{
		// Displayed size
		private Size2D size;
		// Display type of the size
		private PageDisplaySizeType type;

		/// <summary>
		/// Private, so only code inside this class can build a Fixed instance with an empty size
		/// this way.
		/// </summary>
		private PageDisplaySize()
		{
			size = Size2D.Empty;
			type = PageDisplaySizeType.Fixed;
		}

		public static PageDisplaySize Empty
		{
			get
			{
				// A new instance on every read, built through the size constructor, so its type is
				// whatever PredefinedType reports for an empty size.
				return new PageDisplaySize(Size2D.Empty);
			}
		}

		public PageDisplaySize(Size2D size)
		{
			// The type is derived from the size: 8.5 by 11 inches gives Letter, 11 by 8.5 gives
			// LetterRotated, and a size that matches no preset gives Fixed.
			type = PredefinedType(size);
			this.size = size;
		}

		public PageDisplaySize(PageDisplaySizeType type)
		{
			
			// Fixed is refused because this constructor takes no size, and CalculateSize could
			// never fill one in for it.
			if(type == PageDisplaySizeType.Fixed)
			{
				throw new NotSupportedException("PageDisplaySizeType.Fixed cannot be specified in this constructor!");
			}
			this.type = type;
			this.size = Size2D.Empty;
		}

		[Browsable(false)]
		public PageDisplaySizeType DisplaySizeType
		{
			get
			{
				return type;
			}
		}

		[Description("Page display size")]
		[Hookable(false)]
		public Size2D Size
		{
			get
			{
				// The getter writes the field. A preset instance caches its table size here, while
				// a Fixed instance with an empty size stays empty and recalculates on every read.
				if(size.IsEmpty)
				{
					size = this.CalculateSize();
				}
				return size;
			}
		}

		[Browsable(false)]
		public bool IsEmpty
		{
			get
			{
				// Goes through Size rather than the field, so a preset instance is filled from the
				// table before it is tested.
				return Size.IsEmpty;
			}
		}

		private Size2D CalculateSize()
		{
			Size2D calculatedSize = size;
			// Fixed has no table entry and PredefinedSize throws for it, so the current field is
			// returned unchanged.
			if(type != PageDisplaySizeType.Fixed)
			{
				calculatedSize = PredefinedSize(type);
			}
			return calculatedSize;
		}

		public object Clone()
		{
			// A Fixed clone copies the size, which the size constructor classifies as Fixed again.
			// A preset clone is rebuilt from its type and fills in its size lazily.
			if(this.DisplaySizeType == PageDisplaySizeType.Fixed)
			{
				return new PageDisplaySize(this.Size);
			}
			else
			{
				return new PageDisplaySize(this.DisplaySizeType);
			}
		}

		public override bool Equals(object obj)
		{
			// Compares the stored field, not the Size property, together with the type.
			return (obj != null && obj is PageDisplaySize && this.type == ((PageDisplaySize)obj).type && this.size == ((PageDisplaySize)obj).size);
		}

		public static implicit operator Size2D(PageDisplaySize size)
		{
			return size.Size;
		}

		public override int GetHashCode()
		{
			return this.type.GetHashCode() ^ this.size.GetHashCode();
		}

		public static bool operator ==(PageDisplaySize size1, PageDisplaySize size2)
		{
			if((object)size1 == null && (object)size2 == null)
			{
				return true;
			}
			else if((object)size1 != null && (object)size2 != null)
			{
				return size1.Equals(size2);
			}
			return false;
		}

		public static bool operator !=(PageDisplaySize size1, PageDisplaySize size2)
		{
			if((object)size1 == null && (object)size2 == null)
			{
				return false;
			}
			else if((object)size1 == null || (object)size2 == null)
			{
				return true;
			} 
			else
			{
				return !size1.Equals(size2);
			}
		}

		public static PageDisplaySize Parse(String valueToParse)
		{
			TypeConverter con = TypeDescriptor.GetConverter(typeof(PageDisplaySize));
			return (PageDisplaySize)con.ConvertFromString(valueToParse);
		}

		/// <summary>
		/// Sets DefaultUnitType on a converter of this call's own, so it does not stay set for
		/// later calls.
		/// </summary>
		public static PageDisplaySize Parse(String valueToParse, MeasurementUnitType defaultUnitType)
		{
			TypeConverter con = new PageDisplaySizeConverter();
			PageDisplaySizeConverter pageDisplaySizeConverter = con as PageDisplaySizeConverter;
			if(pageDisplaySizeConverter != null)
			{
				pageDisplaySizeConverter.DefaultUnitType = defaultUnitType;
			}
			return (PageDisplaySize)con.ConvertFromString(valueToParse);
		}

		public static PageDisplaySize Parse(String valueToParse, CultureInfo culture)
		{
			TypeConverter con = TypeDescriptor.GetConverter(typeof(PageDisplaySize));
			return (PageDisplaySize)con.ConvertFromString(null, culture, valueToParse);
		}

		public static PageDisplaySize Parse(String valueToParse, MeasurementUnitType defaultUnitType, CultureInfo culture)
		{
			// Works like the two-argument overload with its own converter, then converts using a
			// null context and the given culture.
			TypeConverter con = new PageDisplaySizeConverter();
			PageDisplaySizeConverter pageDisplaySizeConverter = con as PageDisplaySizeConverter;
			if(pageDisplaySizeConverter != null)
			{
				pageDisplaySizeConverter.DefaultUnitType = defaultUnitType;
			}
			return (PageDisplaySize)con.ConvertFromString(null, culture, valueToParse);
		}

		public static Size2D PredefinedSize(PageDisplaySizeType type)
		{
			// Each entry is given in inches or in millimeters as listed. Each Rotated entry swaps
			// width and height, for example A4 is 210 by 297 mm and A4Rotated is 297 by 210 mm.
			switch (type)
			{
				case PageDisplaySizeType.Letter:
					return new Size2D(new UnitInch(8.5), new UnitInch(11));
				case PageDisplaySizeType.Ledger:
					return new Size2D(new UnitInch(17), new UnitInch(11));
				case PageDisplaySizeType.Legal:
					return new Size2D(new UnitInch(8.5), new UnitInch(14));
				case PageDisplaySizeType.Executive:
					return new Size2D(new UnitInch(7.25), new UnitInch(10.5));
				case PageDisplaySizeType.A3:
					return new Size2D(new UnitMillimeter(297), new UnitMillimeter(420));
				case PageDisplaySizeType.A4:
					return new Size2D(new UnitMillimeter(210), new UnitMillimeter(297));
				case PageDisplaySizeType.A5:
					return new Size2D(new UnitMillimeter(148), new UnitMillimeter(210));
				case PageDisplaySizeType.A6:
					return new Size2D(new UnitMillimeter(105), new UnitMillimeter(148));
				case PageDisplaySizeType.B4:
					return new Size2D(new UnitMillimeter(250), new UnitMillimeter(353));
				case PageDisplaySizeType.B5:
					return new Size2D(new UnitMillimeter(176), new UnitMillimeter(250));
				case PageDisplaySizeType.Folio:
					return new Size2D(new UnitInch(8.5), new UnitInch(13));
				case PageDisplaySizeType.APlus:
					return new Size2D(new UnitMillimeter(227), new UnitMillimeter(356));
				case PageDisplaySizeType.BPlus:
					return new Size2D(new UnitMillimeter(305), new UnitMillimeter(487));
				case PageDisplaySizeType.A4Plus:
					return new Size2D(new UnitMillimeter(210), new UnitMillimeter(330));
				case PageDisplaySizeType.A3Extra:
					return new Size2D(new UnitMillimeter(322), new UnitMillimeter(445));
				case PageDisplaySizeType.A5Extra:
					return new Size2D(new UnitMillimeter(174), new UnitMillimeter(235));
				case PageDisplaySizeType.A2:
					return new Size2D(new UnitMillimeter(420), new UnitMillimeter(594));
				case PageDisplaySizeType.LetterRotated:
					return new Size2D(new UnitInch(11), new UnitInch(8.5));
				case PageDisplaySizeType.A3Rotated:
					return new Size2D(new UnitMillimeter(420), new UnitMillimeter(297));
				case PageDisplaySizeType.A4Rotated:
					return new Size2D(new UnitMillimeter(297), new UnitMillimeter(210));
				case PageDisplaySizeType.A5Rotated:
					return new Size2D(new UnitMillimeter(210), new UnitMillimeter(148));
				case PageDisplaySizeType.A6Rotated:
					return new Size2D(new UnitMillimeter(148), new UnitMillimeter(105));
				case PageDisplaySizeType.Fixed:
					// Fixed has no predefined size, and PredefinedType skips it so this exception
					// is not raised.
					throw new NotSupportedException("PageDisplaySizeType.Fixed cannot be used as a parameter for this method");
			}
			// Any enum member without a case ends up here. Because PredefinedType tries every
			// member except Fixed, adding a member without a case makes classification throw once
			// the loop reaches that member.
			throw new NotImplementedException("There is no implementation for retrieval of size value for '" + type.ToString() + "'");
		}

		public static PageDisplaySizeType PredefinedType(Size2D size)
		{
			// Enum.GetValues returns members in order of their underlying values, and the first
			// preset whose size equals the input wins.
			Array sizes = Enum.GetValues(typeof(PageDisplaySizeType));
			for(int sizeIdx = 0; sizeIdx < sizes.Length; sizeIdx++)
			{
				PageDisplaySizeType sizeType = (PageDisplaySizeType)sizes.GetValue(sizeIdx);
				if(sizeType != PageDisplaySizeType.Fixed && PredefinedSize(sizeType) == size)
				{
					return sizeType;
				}
			}
			return PageDisplaySizeType.Fixed;
		}

		public override string ToString()
		{
			TypeConverter con = TypeDescriptor.GetConverter(typeof(PageDisplaySize));
			// The text form comes from the converter named in the TypeConverter attribute on this
			// class.
			return con.ConvertToString(this);
		}

		public string ToString(CultureInfo culture)
		{
			TypeConverter con = TypeDescriptor.GetConverter(typeof(PageDisplaySize));
			return con.ConvertToString(null, culture, this);
		}
	}
}
