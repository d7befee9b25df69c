/*
 * Wraps one Color as a list box entry; the color is fixed by the constructor and read back through
 * a get-only property.
 */
using System.Drawing;

namespace IxdaLio.ToolBox.ColorPicker
{
    public class ColorListItem
    {
        #region Public Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public ColorListItem( Color color )
        {
            this.color = color;
        }
        #endregion Public Constructors

        #region Private Constraints
        /// <summary>
        /// This initializer is always overwritten by the constructor, which is the only place the
        /// color is set.
        /// </summary>
        private Color color = System.Drawing.Color.Empty;
         #endregion Private Constraints

        #region Public Properties
        public Color Color
        {
            get{ return color; }
        }
        #endregion Public Properties
    }
}
