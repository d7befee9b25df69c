// Stand-in for the FarPoint Chart model (not the real library): only the members the callers use.
using System.Collections.Generic;
using System.Drawing;

namespace FarPoint.Win.Chart
{
    public enum LegendPos { Left, Top, Right, Bottom, NorthWest, NorthEast, SouthWest, SouthEast }

    public enum TextDirection { Default, Rotate270Degree, Upward, UTD, SouthEast }

    public enum MarkerShape { Circle, Square, Diamond, TriangleOne, Pentagon, Cross, Plus }

    public struct PaddingF
    {
        public float Left, Top, Right, Bottom;

        public PaddingF(float left, float top, float right, float bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }
    }

    /// <summary>A line style.</summary>
    public abstract class Line
    {
        internal abstract Pen CreatePen();
        internal abstract Color LineColor { get; }
    }

    public class SolidLine : Line
    {
        public Color Color;
        public float Width;

        public SolidLine(Color color, float width)
        {
            Color = color;
            Width = width;
        }

        internal override Pen CreatePen() { return new Pen(Color, Width); }
        internal override Color LineColor { get { return Color; } }
    }

    /// <summary>A fill style.</summary>
    public abstract class Fill
    {
        internal abstract Color FillColor { get; }
    }

    public class SolidFill : Fill
    {
        public Color Color;

        public SolidFill(Color color) { Color = color; }

        internal override Color FillColor { get { return Color; } }
    }

    /// <summary>A point marker; Size is its width in pixels.</summary>
    public abstract class Marker
    {
        internal abstract void Draw(Graphics g, PointF p, Pen border, Brush fill);
    }

    public class BuiltinMarker : Marker
    {
        public MarkerShape Shape;
        public float Size;

        public BuiltinMarker(MarkerShape shape, float size)
        {
            Shape = shape;
            Size = size;
        }

        internal override void Draw(Graphics g, PointF p, Pen border, Brush fill)
        {
            float h = Size / 2;
            if (Size < 1)
                return;
            RectangleF r = new RectangleF(p.X - h, p.Y - h, Size, Size);
            switch (Shape)
            {
                case MarkerShape.Circle:
                    g.FillEllipse(fill, r);
                    g.DrawEllipse(border, r.X, r.Y, r.Width, r.Height);
                    break;
                case MarkerShape.Square:
                    g.FillRectangle(fill, r);
                    g.DrawRectangle(border, r.X, r.Y, r.Width, r.Height);
                    break;
                case MarkerShape.Cross:
                    g.DrawLine(border, r.Left, r.Top, r.Right, r.Bottom);
                    g.DrawLine(border, r.Left, r.Bottom, r.Right, r.Top);
                    break;
                case MarkerShape.Plus:
                    g.DrawLine(border, p.X, r.Top, p.X, r.Bottom);
                    g.DrawLine(border, r.Left, p.Y, r.Right, p.Y);
                    break;
                default:
                    int n = Shape == MarkerShape.Diamond ? 4 : Shape == MarkerShape.Pentagon ? 5 : 3;
                    PointF[] pts = new PointF[n];
                    for (int i = 0; i < n; i++)
                    {
                        double a = -System.Math.PI / 2 + 2 * System.Math.PI * i / n;
                        pts[i] = new PointF(p.X + h * (float)System.Math.Cos(a), p.Y + h * (float)System.Math.Sin(a));
                    }
                    g.FillPolygon(fill, pts);
                    g.DrawPolygon(border, pts);
                    break;
            }
        }
    }

    /// <summary>Numbers of one series coordinate.</summary>
    public class DoubleCollection : List<double>
    {
    }

    public abstract class Series
    {
        public string SeriesName;
    }

    public class SeriesCollection : List<Series>
    {
    }

    /// <summary>Points at (XValues[i], YValues[i]) drawn with PointMarker.</summary>
    public class XYPointSeries : Series
    {
        private readonly DoubleCollection xValues = new DoubleCollection();
        private readonly DoubleCollection yValues = new DoubleCollection();
        public Marker PointMarker;
        public Line PointBorder;
        public Fill PointFill;

        public DoubleCollection XValues { get { return xValues; } }
        public DoubleCollection YValues { get { return yValues; } }
    }

    /// <summary>Points joined by LineBorder, straight or smoothed.</summary>
    public class XYLineSeries : XYPointSeries
    {
        public Line LineBorder;
        public bool SmoothedLine;
    }

    public class Wall
    {
        public bool Visible = true;
        public Line Border;
    }

    public abstract class Light
    {
    }

    public class DirectionalLight : Light
    {
        public Color AmbientColor;
        public Color DiffuseColor;
        public Color SpecularColor;
        public float DirectionX;
        public float DirectionY;
        public float DirectionZ;
    }

    public abstract class Projection
    {
    }

    public class OrthogonalProjection : Projection
    {
    }

    public abstract class Axis
    {
        public string Title;
        public float TitleOffset;
        public TextDirection TitleTextDirection;
        public Font LabelTextFont;
        public Line RulerLine;
    }

    /// <summary>A numeric axis; Minimum and Maximum hold only where AutoMinimum and AutoMaximum are off.</summary>
    public class ValueAxis : Axis
    {
        public bool AutoMaximum = true;
        public bool AutoMinimum = true;
        public double Maximum = 10;
        public double Minimum;
        public bool Logarithmic;
        public double MajorUnit;
        public bool MajorGridVisible = true;
        public bool MinorGridVisible;
    }

    public class IndexAxis : Axis
    {
    }

    public class ValueAxisCollection : List<ValueAxis>
    {
    }

    public class LightCollection : List<Light>
    {
    }

    /// <summary>A plot area at Location with Size, both as fractions of the chart.</summary>
    public abstract class PlotArea
    {
        private readonly SeriesCollection series = new SeriesCollection();
        public PointF Location = new PointF(0.12f, 0.08f);
        public SizeF Size = new SizeF(0.8f, 0.7f);

        public SeriesCollection Series { get { return series; } }
    }

    public class XYPlotArea : PlotArea
    {
        private readonly ValueAxisCollection xAxes = new ValueAxisCollection();
        private readonly ValueAxisCollection yAxes = new ValueAxisCollection();
        private readonly LightCollection lights = new LightCollection();
        public IndexAxis ZAxis = new IndexAxis();
        public Wall BackWall = new Wall();
        public Wall BottomWall = new Wall();
        public Wall SideWall = new Wall();
        /// <summary>
        /// In this stub, Elevation, Rotation, GlobalAmbientLight, Projection, Lights, ZAxis,
        /// BottomWall and SideWall are only stored. The stub's FpChart draws a flat 2D plot and
        /// never reads them, whereas FarPoint's chart uses them to render 3D views.
        /// </summary>
        public float Elevation;
        public float Rotation;
        public Color GlobalAmbientLight;
        public Projection Projection = new OrthogonalProjection();

        public XYPlotArea()
        {
            xAxes.Add(new ValueAxis());
            yAxes.Add(new ValueAxis());
        }

        public ValueAxisCollection XAxes { get { return xAxes; } }
        public ValueAxisCollection YAxes { get { return yAxes; } }
        public LightCollection Lights { get { return lights; } }
    }

    /// <summary>The legend: one entry a named series, placed by AlignmentX and AlignmentY (fractions of the free space).</summary>
    public class LegendArea
    {
        public float AlignmentX = 1f;
        public float AlignmentY = 0.5f;
        public LegendPos LegendPos = LegendPos.Right;
        public PaddingF Padding = new PaddingF(3, 3, 3, 3);
        public bool Vertical = true;
        public PointF Location;
    }

    /// <summary>A text label at Location (fraction of the chart), AlignmentX of its width left of it.</summary>
    public class LabelArea
    {
        public float AlignmentX = 0.5f;
        public PointF Location = new PointF(0.5f, 0.02f);
        public bool ManualLayout;
        public PaddingF Padding;
        public string Text;
        public Font TextFont;
    }

    public class PlotAreaCollection : List<PlotArea>
    {
    }

    public class LegendAreaCollection : List<LegendArea>
    {
    }

    public class LabelAreaCollection : List<LabelArea>
    {
    }

    public class ChartModel
    {
        private readonly PlotAreaCollection plotAreas = new PlotAreaCollection();
        private readonly LegendAreaCollection legendAreas = new LegendAreaCollection();
        private readonly LabelAreaCollection labelAreas = new LabelAreaCollection();

        public PlotAreaCollection PlotAreas { get { return plotAreas; } }
        public LegendAreaCollection LegendAreas { get { return legendAreas; } }
        public LabelAreaCollection LabelAreas { get { return labelAreas; } }
    }
}
