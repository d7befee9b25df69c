namespace IxdaLio.ToolboxCore
{
    using System.ComponentModel;
    using System.Drawing;

    /// <summary>
    /// Font Helper class.
    /// </summary>
    [Description("Font Helper class.")]
    public sealed class FontHelper
    {
        private FontHelper()
        {
        }

        /// <summary>
        /// Returns the given style if the family has it, else the nearest style the family has,
        /// keeping underline and strikeout and as much of bold and italic as it can.
        /// </summary>
        [Description("Finds the best available style of a font family for the given style.")]
        public static FontStyle FindBestStyle(FontFamily fontFamily, FontStyle fontStyle)
        {
            if (fontFamily.IsStyleAvailable(fontStyle))
            {
                return fontStyle;
            }

            FontStyle decorations = fontStyle & (FontStyle.Underline | FontStyle.Strikeout);
            FontStyle[] candidates = new FontStyle[] {
                fontStyle & ~FontStyle.Italic,
                fontStyle & ~FontStyle.Bold,
                decorations,
                decorations | FontStyle.Bold,
                decorations | FontStyle.Italic,
                decorations | FontStyle.Bold | FontStyle.Italic
            };
            foreach (FontStyle candidate in candidates)
            {
                if (fontFamily.IsStyleAvailable(candidate))
                {
                    return candidate;
                }
            }
            return fontStyle;
        }
    }
}
