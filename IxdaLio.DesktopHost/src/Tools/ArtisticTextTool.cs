using System.ComponentModel;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DesktopHost.Tools
{
    /// <summary>
    /// Artistic Text Tool class: drawn like paragraph text, it inserts artistic text that
    /// stretches to fill the dragged box.
    /// </summary>
    [Description("Artistic Text Tool class")]
    public class ArtisticTextTool : ParagraphTextTool
    {
        /// <summary>
        /// Creates the artistic text element in the given rectangle.
        /// </summary>
        [Description("Creates the artistic text element in the given rectangle.")]
        protected override Element CreateElement(string text, Rectangle2D rct)
        {
            return new ElementArtisticText(text, rct);
        }
    }
}
