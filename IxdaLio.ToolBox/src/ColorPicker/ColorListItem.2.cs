using System.Drawing;
using System.ComponentModel;

namespace IxdaLio.ToolBox.ColorPicker
{
    /// <summary>
    /// Color List Item class.
    /// </summary>
    [Description("Color List Item class.")]
    public class ColorListItem
    {
        /// <summary>
        /// The color for this color list item.
        /// </summary>
        [Description("The color for this color list item.")]
        private Color color = Color.Empty;

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public ColorListItem(Color color)
        {
            // Color is a value type, so the item keeps its own copy, and with no setter it stays
            // fixed once built.
            this.color = color;
        }

        /// <summary>
        /// The color for this color list item.
        /// </summary>
        [Description("The color for this color list item.")]
        public Color Color
        {
            get
            {
                return this.color;
            }
        }
    }
}
