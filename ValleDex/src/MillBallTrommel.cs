/*
 * Describes a ball mill with a trommel screen as a flowsheet element and draws its symbol from
 * simple shapes. On top of the base mill it adds an "Oversize" outlet and stamps a serialization
 * version after the base data. It also supplies display names and the equipment code. When drawn
 * in standard mode, DrawSymbol maps the bounding rectangle onto a 146 by 55 grid and paints the
 * feed bin, feed, body, discharge, flange, gear and trommel in that order, so later parts cover
 * earlier ones. When the element joins a diagram it adds the oversize point, then
 * PositionConnectionPoints places each named point by a fraction of the element's size.
 */
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;
using System;
using System.ComponentModel;
using System.Drawing;

namespace ValleDex
{
    ///
    //PFD Ball Mill Trommel Element
    ///
    [CustomElementTypeAttribute("MillBallTrommel", "Tobin", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class MillBallTrommel : MillBase, IGradationCurves
    {
        #region Connection Points

        /// <summary>
        /// Each instance owns its own "Oversize" outlet, placed from the right edge. It is added to
        /// ConnectionPoints only in OnAddToDiagram, not here.
        /// </summary>
        public ConnectionPoint outputA = new ConnectionPoint(ConnectionPointType.Out, ElementPointPositionType.FromRight, "Oversize");

        #endregion Connection Points

        #region Constructors

        /// <summary>
        /// Creates an instance of this type.
        /// </summary>
        public MillBallTrommel()
        {
            //Default Size
            Size = new Size2D(new MeasurementUnit(3.7, MeasurementUnitType.Meter), new MeasurementUnit(1.5, MeasurementUnitType.Meter));
            // The default size of 3.7 m by 1.5 m gives the drawing grid cells of about 0.0253 m by
            // 0.0273 m once DrawSymbol divides by 146 and 55.
            Behavior.Protection = Protection.None;
        }

        /// <summary>
        /// Standard serialization constructor.
        /// </summary>
        /// <param name="archive"></param>
        [Description("Constructor.")]
        protected MillBallTrommel(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        #endregion Constructors

        #region Serialization Overrides

        ///
        //Serializes the object info part for the element.
        ///
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The base data is written before this element's version stamp, and
            // DeserializeObjectInfo reads them back in the same order.
            base.SerializeObjectInfo(archive);
            // Version Info
            // Version 1 Base on MillBase 1
            // Version 2 Base on MillBase 2 >2.6.7754.30334 (23/1/2020)
            archive.WriteVersion(2, 0, 0, 8);
        }

        ///
        //Deserializes the object info part for the element.
        ///
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // The version read here must line up with the one SerializeObjectInfo writes, so
            // change both together.
            archive.ReadVersion(2, 0, 0, 8);
        }

        #endregion Serialization Overrides

        #region Clone Overrides

        ///
        //Overridden CloneInternals.
        ///
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // Cloning adds nothing beyond the base; the outputA field is not copied or reset here.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        #endregion Clone Overrides

        #region Drawing Overrides

        ///
        //Draws the shape of the element.
        ///
        protected override void DrawShape(IRenderEngine engine)
        {
            // The mill picture is drawn only for the standard drawing selection; other selections
            // get just what the base draws.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }

            // The base drawing runs after the symbol, so anything it paints lies on top of the
            // mill picture.
            base.DrawShape(engine);
        }

        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D TopLeft = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            Point2D TopRight = new Point2D(BoundingRectangle.Right, BoundingRectangle.Top);
            MeasurementUnit Width = BoundingRectangle.Width;
            MeasurementUnit Height = BoundingRectangle.Height;
            // Every part is placed on a 146 by 55 grid of W by H cells measured from the top-left
            // corner. Row 25 is the shared centre line, so a part h cells tall starts at row 25 -
            // h/2.
            MeasurementUnit W = Width / 146;
            MeasurementUnit H = Height / 55;

            // The order is a painter's order: the body covers the inner end of the feed, and the
            // gear and trommel are painted last over the parts behind them.
            DrawFeedbin(engine, TopLeft, W, H);
            DrawFeed(engine, TopLeft, W, H);
            DrawBody(engine, TopLeft, W, H);
            DrawDischarge(engine, TopLeft, W, H);
            DrawFlange(engine, TopLeft, W, H);
            DrawGear(engine, TopLeft, W, H);
            DrawTrommel(engine, TopLeft, W, H);

            return;
        }

        private void DrawTrommel(IRenderEngine engine, Point2D TL, MeasurementUnit W, MeasurementUnit H)
        {
            MeasurementUnit Width = BoundingRectangle.Width;

            Point2D Point1 = new Point2D(), Point2 = new Point2D();

            Line A;
            Polyspline polyspline = new Polyspline();

            // The screen outline starts at (126, 17.5) and steps up and right to (129, 14.5). It
            // runs right to (144, 14.5), down 21 rows to (144, 35.5), left to (129, 35.5),
            // diagonally back to (126, 32.5), and up 15 rows to the start.
            Point1.X = TL.X + 126 * W;
            Point1.Y = TL.Y + 25 * H - H * 15 / 2;
            Point2.X = Point1.X + 3 * W;
            Point2.Y = Point1.Y - 3 * H;
            A = new Line(Point1, Point2);
            polyspline.AddToTail(A);
            Point1 = Point2;

            Point2.X = Point1.X + 15 * W;
            Point2.Y = Point1.Y;
            A = new Line(Point1, Point2);
            polyspline.AddToTail(A);
            Point1 = Point2;

            Point2.X = Point1.X;
            Point2.Y = Point1.Y + 3 * H + 18 * H;
            A = new Line(Point1, Point2);
            polyspline.AddToTail(A);
            Point1 = Point2;

            Point2.X = Point1.X - 15 * W;
            Point2.Y = Point1.Y;
            A = new Line(Point1, Point2);
            polyspline.AddToTail(A);
            Point1 = Point2;

            Point2.X = Point1.X - 3 * W;
            Point2.Y = Point1.Y - 3 * H;
            A = new Line(Point1, Point2);
            polyspline.AddToTail(A);
            Point1 = Point2;

            Point2.X = Point1.X;
            Point2.Y = Point1.Y - 15 * H;
            A = new Line(Point1, Point2);
            // This last segment ends where the first one began, so the outline is shut without
            // calling CloseFigure.
            polyspline.AddToTail(A);

            Rendering.FillGeometryPrimitive(engine, polyspline);
            Rendering.DrawGeometryPrimitive(engine, polyspline);

            // A vertical rim line at column 129 runs from row 25 - 10.5 - 1.5 = 13 to row 25 +
            // 10.5 + 1.5 = 37, reaching 1.5 rows past the screen outline at each end.
            Point1.X = TL.X + 129 * W;
            Point1.Y = TL.Y + 25 * H - H * 21 / 2 - 1.5 * H;
            Point2.X = Point1.X;
            Point2.Y = TL.Y + 25 * H + H * 21 / 2 + 1.5 * H;
            A = new Line(Point1, Point2);

            Rendering.DrawGeometryPrimitive(engine, A);

            Point1.X = TL.X + 144 * W;
            Point1.Y = TL.Y + 25 * H - H * 21 / 2 - 1.5 * H;
            Point2.X = Point1.X;
            Point2.Y = TL.Y + 25 * H + H * 21 / 2 + 1.5 * H;
            // The end plate is 2 columns wide and 24 rows tall from row 13, so it spans rows 13 to
            // 37, the same as the rim line at column 129.
            Rectangle2D rec = new Rectangle2D(Point1.X, Point1.Y, 2 * W, H * 24);

            Rendering.FillGeometryPrimitive(engine, rec);
            Rendering.DrawGeometryPrimitive(engine, rec);

            A = new Line();
            int n = 24;
            // Delta is pi/24, so the 24 rows of mesh sweep half a turn of the cosine below.
            double Delta = 1.0 / n * System.Math.PI;
            double a = 2.1;
            double b = 0.9;
            double delta = -0.9;
            double zigzag = 0;

            for (int i = 0; i < n; i++)
            {
                Point1.X = TL.X + 131 * W;
                Point2.X = TL.X + 142 * W;
                // The value is -cos(i*pi/24). It is -1 at i = 0, which puts the row at 25 + 10.5 =
                // 35.5, and 0 at i = 12, which puts it on row 25. At i = 23 it is about 0.991,
                // which puts the row near 14.6. The rows bunch near the top and bottom edges, as
                // on a cylinder seen from the side.
                double sine = System.Math.Cos(i * Delta + System.Math.PI);
                Point1.Y = TL.Y + 25 * H - sine * (H * 21) / 2;
                Point2.Y = Point1.Y;
                // Even rows are shifted by delta (-0.9 columns) and odd rows are not, which
                // staggers the dashes like a mesh.
                if (i % 2 == 0)
                {
                    zigzag = 1;
                }
                else
                {
                    zigzag = 0;
                }

                for (int j = 0; j < 4; j++)
                {
                    // Each row has four dashes of a = 2.1 columns each, repeating every a + b = 3
                    // columns from column 131.5. On an even row the last dash runs from 131.5 -
                    // 0.9 + 9 = 139.6 to 141.7, and on an odd row from 140.5 to 142.6.
                    Point1.X = TL.X + 131.5 * W + zigzag * W * delta + j * (a + b) * W;
                    Point2.X = TL.X + 131.5 * W + zigzag * W * delta + j * (a + b) * W + a * W;
                    A = new Line(Point1, Point2);
                    Rendering.DrawGeometryPrimitive(engine, A);
                }
            }
        }

        private void DrawGear(IRenderEngine engine, Point2D TL, MeasurementUnit W, MeasurementUnit H)
        {
            MeasurementUnit Width = BoundingRectangle.Width;

            // The gear is a 4-column strip at columns 105 to 109, running the full grid height
            // from row 0 to row 50.
            Rectangle2D rectangle = new Rectangle2D(TL.X + 105 * W, TL.Y + 25 * H - H * 50 / 2, 4 * W, H * 50);
            Rendering.FillGeometryPrimitive(engine, rectangle);
            Rendering.DrawGeometryPrimitive(engine, rectangle);

            Point2D Point1 = new Point2D();
            Point2D Point2 = new Point2D();
            Point1.X = TL.X + 105 * W;
            Point2.X = TL.X + 109 * W;
            Line A = new Line();
            int n = 24;
            double Delta = 1.0 / n * System.Math.PI;
            // These are 24 horizontal lines across the gear at rows 25 + 25 * cos(i*pi/24). They
            // run from row 50 at i = 0 to about row 0.2 at i = 23, and bunch toward the ends like
            // teeth on a turning wheel.
            for (int i = 0; i < n; i++)
            {
                double sine = System.Math.Cos(i * Delta + System.Math.PI);
                Point1.Y = TL.Y + 25 * H - sine * 25 * H;
                Point2.Y = Point1.Y;
                A = new Line(Point1, Point2);
                Rendering.DrawGeometryPrimitive(engine, A);
            }
        }

        private void DrawFlange(IRenderEngine engine, Point2D TL, MeasurementUnit W, MeasurementUnit H)
        {
            MeasurementUnit Width = BoundingRectangle.Width;

            // The flange is two touching plates, each 1.5 columns wide, at columns 39 to 40.5 and
            // 40.5 to 42, spanning rows 5 to 45.
            Rectangle2D rectangle = new Rectangle2D(TL.X + 39 * W, TL.Y + 25 * H - H * 40 / 2, 1.5 * W, H * 40);
            Rendering.FillGeometryPrimitive(engine, rectangle);
            Rendering.DrawGeometryPrimitive(engine, rectangle);

            Rectangle2D rectangle2 = new Rectangle2D(TL.X + 40.5 * W, TL.Y + 25 * H - H * 40 / 2, 1.5 * W, H * 40);
            Rendering.FillGeometryPrimitive(engine, rectangle2);
            Rendering.DrawGeometryPrimitive(engine, rectangle2);
        }

        private void DrawDischarge(IRenderEngine engine, Point2D TL, MeasurementUnit W, MeasurementUnit H)
        {
            MeasurementUnit Width = BoundingRectangle.Width;

            Line A = new Line();

            // The discharge neck spans columns 114 to 126 and rows 17.5 to 32.5. A 3-column collar
            // at columns 123 to 126 stands 1.5 rows proud above and below it.
            Rectangle2D rectangle = new Rectangle2D(TL.X + 114 * W, TL.Y + 25 * H - H * 15 / 2, 12 * W, H * 15);
            Rendering.FillGeometryPrimitive(engine, rectangle);
            Rendering.DrawGeometryPrimitive(engine, rectangle);

            Rectangle2D rectangle2 = new Rectangle2D(TL.X + 123 * W, TL.Y + 25 * H - H * 18 / 2, 3 * W, H * 18);
            Rendering.FillGeometryPrimitive(engine, rectangle2);
            Rendering.DrawGeometryPrimitive(engine, rectangle2);

            Rectangle2D rectangle3 = new Rectangle2D(TL.X + 116 * W, TL.Y + 25 * H - H * 25 / 2, 8 * W, H * 22);
            using (Style Style2 = new Style())
            {
                Style.CopyValue(Style2);
                Style2.FillProperties.Type = FillType.Gradient;
                Style2.FillProperties.GradientType = GradientType.Horizontal;
                Style2.OutlineProperties.Color = Color.Transparent;
                Style2.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.01, MeasurementUnitType.Millimeter));
                Style2.FillProperties.Color = Color.White;
                Style2.FillProperties.EndColor = Color.LightGray;
                engine.Graphics.SetStyle(Style2);
                engine.Graphics.SetStyle(Style);
            }

            Rectangle2D rectangle4 = new Rectangle2D(TL.X + 116 * W, TL.Y + 25 * H - H * 25 / 2 + H * 22, 8 * W, H * 20);
            using (Style Style1 = new Style())
            {
                Style.CopyValue(Style1);
                Style1.FillProperties.Type = FillType.Solid;
                Style1.OutlineProperties.Color = Color.Transparent;
                Style1.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.01, MeasurementUnitType.Millimeter));
                Style1.FillProperties.Color = Color.LightGray;
                Style1.FillProperties.EndColor = Color.LightGray;
                engine.Graphics.SetStyle(Style1);
                engine.Graphics.SetStyle(Style);
            }

            // The shaded band spans columns 116 to 121 and rows 14 to 36, shaded from white to
            // light gray in a horizontal gradient.
            Rectangle2D rectangle5 = new Rectangle2D(TL.X + 116 * W, TL.Y + 25 * H - H * 22 / 2, 5 * W, H * 22);

            using (Style Style3 = new Style())
            {
                Style.CopyValue(Style3);
                Style3.FillProperties.Type = FillType.Gradient;
                Style3.FillProperties.GradientType = GradientType.Horizontal;
                Style3.FillProperties.Color = Color.White;
                Style3.FillProperties.EndColor = Color.LightGray;
                engine.Graphics.SetStyle(Style3);
                Rendering.FillGeometryPrimitive(engine, rectangle5);
                Rendering.DrawGeometryPrimitive(engine, rectangle5);
                // The element's own Style is set again before the temporary style is disposed, so
                // the parts drawn after this one do not inherit the gradient.
                engine.Graphics.SetStyle(Style);
            }
        }

        private void DrawBody(IRenderEngine engine, Point2D TL, MeasurementUnit W, MeasurementUnit H)
        {
            MeasurementUnit Width = BoundingRectangle.Width;

            Point2D Point1 = new Point2D(), Point2 = new Point2D();

            Line A;
            Polyspline polyspline = new Polyspline();

            // The body is an eight-sided shell. It runs from (34, 17.5) up to (39, 7.5), along to
            // (109, 7.5), and down to (114, 17.5) and (114, 32.5). It continues to (109, 42.5),
            // back to (39, 42.5), and on to (34, 32.5) before returning to the start.
            Point1.X = TL.X + 34 * W;
            Point1.Y = TL.Y + 25 * H - H * 15 / 2;
            Point2.X = Point1.X + 5 * W;
            Point2.Y = Point1.Y - 10 * H;
            A = new Line(Point1, Point2);
            polyspline.AddToTail(A);
            Point1 = Point2;

            Point2.X = Point1.X + 70 * W;
            Point2.Y = Point1.Y;
            A = new Line(Point1, Point2);
            polyspline.AddToTail(A);
            Point1 = Point2;

            Point2.X = Point1.X + 5 * W;
            Point2.Y = Point1.Y + 10 * H;
            A = new Line(Point1, Point2);
            polyspline.AddToTail(A);
            Point1 = Point2;

            Point2.X = Point1.X;
            Point2.Y = Point1.Y + 15 * H;
            A = new Line(Point1, Point2);
            polyspline.AddToTail(A);
            Point1 = Point2;

            Point2.X = Point1.X - 5 * W;
            Point2.Y = Point1.Y + 10 * H;
            A = new Line(Point1, Point2);
            polyspline.AddToTail(A);
            Point1 = Point2;

            Point2.X = Point1.X - 70 * W;
            Point2.Y = Point1.Y;
            A = new Line(Point1, Point2);
            polyspline.AddToTail(A);
            Point1 = Point2;

            Point2.X = Point1.X - 5 * W;
            Point2.Y = Point1.Y - 10 * H;
            A = new Line(Point1, Point2);
            polyspline.AddToTail(A);
            Point1 = Point2;

            Point2.X = Point1.X;
            Point2.Y = Point1.Y - 15 * H;
            A = new Line(Point1, Point2);
            polyspline.AddToTail(A);

            // The figure is closed explicitly so that the fill covers the whole shell.
            polyspline.CloseFigure();
            Rendering.FillGeometryPrimitive(engine, polyspline);
            Rendering.DrawGeometryPrimitive(engine, polyspline);
        }

        private void DrawFeed(IRenderEngine engine, Point2D TL, MeasurementUnit W, MeasurementUnit H)
        {
            MeasurementUnit Width = BoundingRectangle.Width;

            Line A = new Line();

            // The feed neck spans columns 22 to 34 and rows 17.5 to 32.5, and ends at column 34,
            // where the body outline starts. A 3-column collar at columns 22 to 25 stands 1.5 rows
            // proud.
            Rectangle2D rectangle = new Rectangle2D(TL.X + 22 * W, TL.Y + 25 * H - H * 15 / 2, 12 * W, H * 15);
            Rendering.FillGeometryPrimitive(engine, rectangle);
            Rendering.DrawGeometryPrimitive(engine, rectangle);

            Rectangle2D rectangle2 = new Rectangle2D(TL.X + 22 * W, TL.Y + 25 * H - H * 18 / 2, 3 * W, H * 18);
            Rendering.FillGeometryPrimitive(engine, rectangle2);
            Rendering.DrawGeometryPrimitive(engine, rectangle2);

            // The shaded band spans columns 27 to 32 and rows 14 to 36. It mirrors the one on the
            // discharge, and the element Style is set again before the temporary style is
            // disposed.
            Rectangle2D rectangle3 = new Rectangle2D(TL.X + 27 * W, TL.Y + 25 * H - H * 22 / 2, 5 * W, H * 22);
            using (Style Style2 = new Style())
            {
                Style.CopyValue(Style2);
                Style2.FillProperties.Type = FillType.Gradient;
                Style2.FillProperties.GradientType = GradientType.Horizontal;
                Style2.FillProperties.Color = Color.White;
                Style2.FillProperties.EndColor = Color.LightGray;
                engine.Graphics.SetStyle(Style2);
                Rendering.FillGeometryPrimitive(engine, rectangle3);
                Rendering.DrawGeometryPrimitive(engine, rectangle3);
                engine.Graphics.SetStyle(Style);
            }
        }

        private void DrawFeedbin(IRenderEngine engine, Point2D TL, MeasurementUnit W, MeasurementUnit H)
        {
            MeasurementUnit Width = BoundingRectangle.Width;

            Point2D Point1, Point2 = new Point2D();
            Line A = new Line();

            // The chute is a 17 by 9 cell rectangle with its corner at (10, 20).
            Point1 = new Point2D(TL.X + 10 * W, TL.Y + 20 * H);
            TransformOperationQueue Q = new TransformOperationQueue();
            Rectangle2D rectangle = new Rectangle2D(Point1.X, Point1.Y, 17 * W, H * 9);
            // The rotation turns 15 degrees about the rectangle's own centre, so the chute tilts
            // in place without moving.
            Q.Enqueue(new TransformRotate(new Angle(15, AngleUnitType.Degree), rectangle.Center));
            Rendering.FillGeometryPrimitive(engine, rectangle.Transform(Q));
            // The transform is applied once for the fill and again for the outline, so both passes
            // draw the same rotated shape.
            Rendering.DrawGeometryPrimitive(engine, rectangle.Transform(Q));

            Polyspline polyspline = new Polyspline();
            // The hopper outline runs from (0, 5) right to (20, 5) and down to (20, 20). It goes
            // diagonally to (12, 28), left to (3, 28), up-left to (0, 25), and then straight up to
            // the start.
            Point1.X = TL.X;
            Point1.Y = TL.Y + 5 * H;
            Point2.X = Point1.X + 20 * W;
            Point2.Y = TL.Y + 5 * H;
            A = new Line(Point1, Point2);
            polyspline.AddToTail(A);

            Point1.X = Point2.X;
            Point1.Y = Point2.Y;
            Point2.X = Point1.X;
            Point2.Y = Point1.Y + 15 * H;
            A = new Line(Point1, Point2);
            polyspline.AddToTail(A);

            Point1.X = Point2.X;
            Point1.Y = Point2.Y;
            Point2.X = Point1.X - 8 * W;
            Point2.Y = Point1.Y + 8 * H;
            A = new Line(Point1, Point2);
            polyspline.AddToTail(A);

            Point1.X = Point2.X;
            Point1.Y = Point2.Y;
            Point2.X = Point1.X - 9 * W;
            Point2.Y = Point1.Y;
            A = new Line(Point1, Point2);
            polyspline.AddToTail(A);

            Point1.X = Point2.X;
            Point1.Y = Point2.Y;
            Point2.X = TL.X;
            Point2.Y = Point1.Y - 3 * H;
            A = new Line(Point1, Point2);
            polyspline.AddToTail(A);

            Point1.X = Point2.X;
            Point1.Y = Point2.Y;
            Point2.X = TL.X;
            Point2.Y = TL.Y + 5 * H;
            A = new Line(Point1, Point2);
            polyspline.AddToTail(A);

            // The figure is closed so that the hopper fills as one solid shape.
            polyspline.CloseFigure();
            Rendering.FillGeometryPrimitive(engine, polyspline);
            Rendering.DrawGeometryPrimitive(engine, polyspline);
        }

        private void DrawSymbol1(IRenderEngine engine)
        {
            Point2D T = new Point2D();
            T.Y = BoundingRectangle.Top;
            T.X = BoundingRectangle.Left;

            Point2D R = new Point2D();
            R.Y = BoundingRectangle.Top;
            R.X = BoundingRectangle.Right;

            Point2D l = new Point2D();
            l.Y = BoundingRectangle.Bottom;
            l.X = BoundingRectangle.Left;

            Point2D J = new Point2D();
            J.Y = BoundingRectangle.Bottom;
            J.X = BoundingRectangle.Right;

            Point2D N = new Point2D();
            N.Y = BoundingRectangle.Center.Y;
            N.X = BoundingRectangle.Right;

            Point2D K = new Point2D();
            K.Y = BoundingRectangle.Center.Y;
            K.X = BoundingRectangle.Left;

            // These sizes come from the bounding rectangle, not from the grid. Height is 20% of
            // the width, W is 20% of the height and w is 5% of the width. For a 3.7 by 1.5 m
            // element this gives 0.74 m, 0.3 m and 0.185 m.
            MeasurementUnit Height = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.2;
            MeasurementUnit W = (BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.2;
            MeasurementUnit w = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.05;

            // The end caps are w wide and Height tall, centred on the mid-height line against the
            // left and right edges.
            Rectangle2D r = new Rectangle2D(K.X, K.Y - Height / 2, w, Height);
            Rendering.FillRectangle(engine, r);
            Rendering.DrawRectangle(engine, r);

            Rectangle2D t = new Rectangle2D(N.X - w, N.Y - Height / 2, w, Height);
            Rendering.FillRectangle(engine, t);
            Rendering.DrawRectangle(engine, t);

            Point2D T1 = new Point2D();
            Point2D T2 = new Point2D();
            T1.Y = N.Y - Height / 2;
            T1.X = N.X - w;
            T2.Y = R.Y;
            T2.X = R.X - 2 * w;
            // The outline starts at the top-left corner of the right cap. It goes up to Right - 2w
            // on the top edge, across to Left + 2w, and down to the top of the left cap.
            Line t21 = new Line(T1, T2);

            T1.Y = R.Y;
            T1.X = R.X - 2 * w;
            T2.Y = T.Y;
            T2.X = T.X + 2 * w;
            Line t22 = new Line(T1, T2);

            T1.Y = T.Y;
            T1.X = T.X + 2 * w;
            T2.Y = K.Y - Height / 2;
            T2.X = K.X + w;
            Line t23 = new Line(T1, T2);

            // From the bottom of the left cap the outline runs down to Left + 2w on the bottom
            // edge, across to Right - 2w, and up to the bottom of the right cap. The last segment
            // climbs the cap's inner edge back to the start.
            T1.Y = K.Y + Height / 2;
            T1.X = K.X + w;
            T2.Y = l.Y;
            T2.X = l.X + 2 * w;
            Line t24 = new Line(T1, T2);

            T1.Y = l.Y;
            T1.X = l.X + 2 * w;
            T2.Y = l.Y;
            T2.X = J.X - 2 * w;
            Line t25 = new Line(T1, T2);

            T1.Y = l.Y;
            T1.X = J.X - 2 * w;
            T2.Y = N.Y + Height / 2;
            T2.X = J.X - w;
            Line t26 = new Line(T1, T2);

            T1.Y = N.Y + Height / 2;
            T1.X = J.X - w;
            T2.Y = N.Y - Height / 2;
            T2.X = J.X - w;
            Line t27 = new Line(T1, T2);

            Polyspline a = new Polyspline();
            a.AddToTail(t21);
            a.AddToTail(t22);
            a.AddToTail(t23);
            a.AddToTail(t24);
            a.AddToTail(t25);
            a.AddToTail(t26);
            a.AddToTail(t27);
            // Closing the figure joins the last point back to the first so that the shape fills.
            // The gap at the left cap is covered by a straight closing segment.
            a.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, a);
            Rendering.DrawGeometryPrimitive(engine, a);

            // The bar's height is W * 5 + 2w, which is the full element height plus w above and
            // below. For the 1.5 m default that is 1.5 + 0.37 = 1.87 m, starting w above the top
            // edge at Right - 3w.
            Rectangle2D rectangle = new Rectangle2D(N.X - 3 * w, R.Y - w, w, W * 5 + 2 * w);

            Rendering.FillRectangle(engine, rectangle);
            Rendering.DrawRectangle(engine, rectangle);
        }

        #endregion Drawing Overrides

        #region Drawing

        protected override void OnAddToDiagram(Document document)
        {
            // The base runs first so that its own connection points are in the collection before
            // the oversize point is checked for and positioned.
            base.OnAddToDiagram(document);

            // The check is made both by reference and by name. An element that already carries a
            // point called "Oversize", such as one read from an archive, does not get a second
            // one.
            if (!ConnectionPoints.Contains(outputA) && !ConnectionPoints.Contains("Oversize"))
            {
                ConnectionPoints.Add(outputA);
            }

            // Postion the connection points.
            this.PositionConnectionPoints();

            // Color all connections points.
            this.ColorAllConnectionPoints();

            //Default position for the equipment tag
            this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
        }

        

        #region Element Description Overrides

        ///
        //String that gives a unique name to each element of this type.
        ///
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            // The same text is returned for both the short and the full process name.
            get { return "Ball Mill Trommel"; }
        }

        ///
        //String that gives a unique name to each element of this type.
        ///
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Ball Mill Trommel"; }
        }

        ///
        //Equipment Codes
        ///
        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                // "MBT" is the fixed equipment code for every element of this type.
                return "MBT";
            }
        }

        #endregion Element Description Overrides

        #endregion
        #region Connection Point Positioning

        //Positions the connection points in a specific way.
        protected override void PositionConnectionPoints()
        {
            // No point is placed unless an "Inlet" point exists. Without one, offsets keep
            // whatever values they already had.
            if (this.ConnectionPoints.Contains("Inlet"))
            {
                // Block drawing uses the shared block layout instead of the mill-specific offsets
                // below.
                if (this.DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    Point2D aPosition = new Point2D();

                    if (ConnectionPoints.Contains("Inlet"))
                    {
                        // These offsets use a width divisor of 125, not the drawing's 146. For the
                        // 3.7 by 1.5 m default the inlet sits at about 0.148 m across and 0.136 m
                        // down, with a Regulated position type.
                        aPosition.X = (this.BoundingRectangle.Width / 125d) * 5;
                        aPosition.Y = (this.BoundingRectangle.Height / 55d) * 5;

                        ((ElementPoint)this.ConnectionPoints["Inlet"]).PositionType = ElementPointPositionType.Regulated;
                        ((ElementPoint)this.ConnectionPoints["Inlet"]).Offset = (Point2DExtended)(aPosition);
                    }

                    //Recirculating Load Connection Point.
                    if (ConnectionPoints.Contains("Recirculating Load"))
                    {
                        // The recirculating load point sits 15/125 of the width across, about
                        // 0.444 m by default, at the same height as the inlet. aPosition is fully
                        // reassigned in each branch before it is used.
                        aPosition.X = (this.BoundingRectangle.Width / 125d) * 15;
                        aPosition.Y = (this.BoundingRectangle.Height / 55d) * 5;

                        ((ElementPoint)this.ConnectionPoints["Recirculating Load"]).PositionType = ElementPointPositionType.Regulated;
                        ((ElementPoint)this.ConnectionPoints["Recirculating Load"]).Offset = (Point2DExtended)(aPosition);
                    }

                    //Connection point Outlet
                    if (ConnectionPoints.Contains("Outlet"))
                    {
                        // Measured from the right edge, the outlet is pulled in by 6% of the width
                        // (0.222 m by default) and sits 36/55 of the height down, about 0.982 m.
                        aPosition.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.06;
                        aPosition.Y = ((this.BoundingRectangle.Height) / 55d) * 36;

                        ((ElementPoint)this.ConnectionPoints["Outlet"]).PositionType = ElementPointPositionType.FromRight;
                        ((ElementPoint)this.ConnectionPoints["Outlet"]).Offset = (Point2DExtended)(aPosition);
                        // The outlet is labelled "Mill Product" each time the points are
                        // positioned, replacing any earlier product text.
                        ConnectionPoints["Outlet"].Product = "Mill Product";
                    }

                    //Connection point Oversize
                    if (ConnectionPoints.Contains("Oversize"))
                    {
                        // The oversize point sits flush on the right edge at 25/55 of the height,
                        // which is the grid's row 25, the centre line every drawn part is built
                        // around. For a 1.5 m element that is about 0.682 m down.
                        aPosition.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0;
                        aPosition.Y = this.BoundingRectangle.Height / 55d * 25;
                        ConnectionPoints["Oversize"].Product = "Mill Trommel Pebbles";

                        ((ElementPoint)this.ConnectionPoints["Oversize"]).PositionType = ElementPointPositionType.FromRight;
                        ((ElementPoint)this.ConnectionPoints["Oversize"]).Offset = (Point2DExtended)(aPosition);
                    }
                }
            }
        }

        #endregion
    }
}
