// Stand-in for FarPoint.Win cell borders (not the real library): only the members the callers use.
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FarPoint.Win
{
    /// <summary>One side of a cell border.</summary>
    public class ComplexBorderSide
    {
        public bool Visible;
        public Color Color;
        public int Width;
        public DashStyle DashStyle;
        public float[] DashPattern;
        public float[] CompoundArray;

        public ComplexBorderSide(bool visible, Color color, int width, DashStyle dashStyle, float[] dashPattern, float[] compoundArray)
        {
            Visible = visible;
            Color = color;
            Width = width;
            DashStyle = dashStyle;
            DashPattern = dashPattern;
            CompoundArray = compoundArray;
        }

        /// <summary>
        /// DashPattern and CompoundArray are stored but never set on the pen, so a custom dash or a
        /// compound line draws as one plain line in this stub, unlike FarPoint, which applies them.
        /// </summary>
        internal void Draw(Graphics g, float x1, float y1, float x2, float y2)
        {
            if (!Visible || Width <= 0)
                return;
            using (Pen pen = new Pen(Color, Width))
            {
                pen.DashStyle = DashStyle;
                g.DrawLine(pen, x1, y1, x2, y2);
            }
        }
    }

    /// <summary>The four sides of a cell border; a null side is not drawn.</summary>
    public class ComplexBorder
    {
        public ComplexBorderSide Left;
        public ComplexBorderSide Top;
        public ComplexBorderSide Right;
        public ComplexBorderSide Bottom;

        public ComplexBorder(ComplexBorderSide left, ComplexBorderSide top, ComplexBorderSide right, ComplexBorderSide bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        internal void Draw(Graphics g, RectangleF r)
        {
            if (Left != null) Left.Draw(g, r.Left, r.Top, r.Left, r.Bottom);
            if (Top != null) Top.Draw(g, r.Left, r.Top, r.Right, r.Top);
            if (Right != null) Right.Draw(g, r.Right, r.Top, r.Right, r.Bottom);
            if (Bottom != null) Bottom.Draw(g, r.Left, r.Bottom, r.Right, r.Bottom);
        }
    }
}
