// Stand-in for FarPoint Spread cell types (not the real library): only the members the callers use.
using System;
using System.Globalization;

namespace FarPoint.Win.Spread.CellType
{
    /// <summary>How a cell shows its value as text and reads typed text back.</summary>
    public abstract class BaseCellType
    {
        public virtual string Format(object value)
        {
            return value == null ? "" : Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        public virtual object Parse(string text)
        {
            return string.IsNullOrEmpty(text) ? null : text;
        }
    }

    /// <summary>A cell that holds text.</summary>
    public class TextCellType : BaseCellType
    {
        public bool WordWrap;
        public bool Multiline;
    }

    /// <summary>A cell that holds a number, shown with DecimalPlaces decimals.</summary>
    public class NumberCellType : BaseCellType
    {
        public int DecimalPlaces = 2;

        public override string Format(object value)
        {
            if (value == null)
                return "";
            double d;
            if (!double.TryParse(Convert.ToString(value, CultureInfo.CurrentCulture), NumberStyles.Float, CultureInfo.CurrentCulture, out d))
                return Convert.ToString(value, CultureInfo.CurrentCulture);
            return d.ToString("F" + DecimalPlaces, CultureInfo.CurrentCulture);
        }

        public override object Parse(string text)
        {
            double d;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out d))
                return d;
            return null;
        }
    }
}
