/*
 * Offers a static helper that turns a rectangle with negative width or height into one with
 * positive size covering the same area.
 */
#region Using directives

using System.Drawing;
using System.ComponentModel;

#endregion

namespace IxdaLio.DesktopHost.Tools
{
    [Description("Desktop Tool Helper class.")]
    public class DesktopToolHelper
    {
        [Description("Hidden constructor")]
        private DesktopToolHelper()
        {
        }

        [Description("Normalizes a rectangle.")]
        public static Rectangle NormalizeRectangle(Rectangle original)
        {
            Rectangle rect = original;

            // For X 10 and Width -4, Right is 6, so X becomes 6 and Width 4; the height case below
            // works the same way.
            if (rect.Width < 0)
            {
                int tmpWidth = -rect.Width;
                rect.X = rect.Right;
                rect.Width = tmpWidth;
            }

            if (rect.Height < 0)
            {
                int tmpHeight = -rect.Height;
                rect.Y = rect.Bottom;
                rect.Height = tmpHeight;
            }

            return (rect);
        }
    }
}
