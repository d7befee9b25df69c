/*
 * Defines a diagram element for a SAG mill fitted with a trommel screen. It draws its own symbol,
 * scaled to the element's bounding rectangle, and adds a second outlet named "Oversize" next to
 * the base mill's points. Drawing works on a grid 140 units wide and 75 tall: DrawSymbol turns
 * that grid into one unit per axis and calls the part painters in a fixed order, so later parts
 * paint over earlier ones. When the element joins a diagram, OnAddToDiagram adds the extra outlet
 * before positioning and colouring the connection points, so the new outlet is placed along with
 * the rest.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Geometry2D;
using DorvoTec;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

namespace ValleDex
{
    /// <summary>
    /// Steady-state SAG mill element with a trommel screen. It extends the base mill with an extra
    /// oversize outlet and its own drawn symbol, and it writes its own version stamp when
    /// serialized.
    /// </summary>
    [CustomElementType("MillSAGTrommel", "Syterix", "Steady State"), TypeConverter(typeof(CycadElementTypeConverter))]
    class MillSAGTrommel : MillBase, IGradationCurves, ISagMill        
    {
        /// <summary>
        /// Extra outlet on the right side, named "Oversize". OnAddToDiagram adds it only when
        /// neither this instance nor any point with that name is already in the collection.
        /// </summary>
        public ConnectionPoint outputA = new ConnectionPoint(ConnectionPointType.Outlet, ElementPointPositionType.Right, "Oversize");

        /// <summary>
        /// Default size is 3.5 m by 2.0 m. On the drawing grid that gives one horizontal unit d =
        /// 3.5/140 = 0.025 m and one vertical unit s = 2.0/75 ≈ 0.0267 m.
        /// </summary>
        public MillSAGTrommel()
        {
            this.Size = new Size2D(new MeasurementUnit(3.5, MeasurementUnitType.Meter), new MeasurementUnit(2.0, MeasurementUnitType.Meter));
            this.Behavior.Protection = Protection.None | Protection.None;
        }

        #region Construction from XML

        /// <summary>Constructor.</summary>
        protected MillSAGTrommel(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        /// <summary>Serializes the object info part for the element.</summary>
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The base data is written first and this class's version stamp after it.
            // DeserializeObjectInfo has to read in the same order.
            base.SerializeObjectInfo(archive);

            archive.WriteVersion(2, 0, 0, 8);
        }

        /// <summary>Deserializes the object info part for the element.</summary>
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            // Mirrors SerializeObjectInfo: the base data is read first, then the same version
            // numbers that were written.
            archive.ReadVersion(2, 0, 0, 8);
        }

        #endregion

        #region Base Object Implementation

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

        }

        #endregion

        #region Graphical Representation

        /// <summary>
        /// The symbol is painted only when the drawing selection is Standard. The base drawing runs
        /// afterwards in every mode, so anything it renders lands on top of the symbol.
        /// </summary>
        protected override void DrawShape(IRenderEngine engine)
        {
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }

            base.DrawShape(engine);
        }

        /// <summary>
        /// Works on a 140 × 75 grid: d is one grid unit across and s is one grid unit down. Each
        /// part is placed as tl plus grid coordinates times d or s, so the symbol stretches with
        /// the element. The parts are painted in order from left to right, and the trommel is last
        /// so it sits over the discharge end.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            // topleft
            Point2D tl = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
            MeasurementUnit w = this.BoundingRectangle.Width;
            MeasurementUnit h = this.BoundingRectangle.Height;
            MeasurementUnit d = w / 140.0;
            MeasurementUnit s = h / 75.0;
            DrawFeedbin(engine, tl, d, s);
            DrawFeed(engine, tl, d, s);
            DrawBody(engine, tl, d, s);
            DrawDischarge(engine, tl, d, s);
            DrawFlange(engine, tl, d, s);
            DrawGear(engine, tl, d, s);
              

            DrawTrommel(engine, tl, d, s);
        }

        /// <summary>
        /// Draws the trommel at the right end. All of its coordinates are relative to the grid
        /// point (120, 13), and its centre line lies at grid y 38, level with the mill body.
        /// </summary>
        private void DrawTrommel(IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s)
        {
            MeasurementUnit width = this.BoundingRectangle.Width;

            Point2D p0 = new Point2D();
            Point2D p1 = new Point2D();

            Line line = new Line();

            Polyspline polySpline = new Polyspline();

            Point2D offset = new Point2D();
            offset.X = tl.X + 120.0 * d;
            offset.Y = tl.Y + 13.0 * s;

            // Connecting spigot from grid x 112 to 120, spanning y 30.5 to 45.5. These are the
            // same heights as the discharge trunnion it joins.
            p0.X = offset.X - 8.0 * d;
            p0.Y = offset.Y + 25.0 * s - s * 15.0 / 2.0;
            p1.X = p0.X;
            p1.Y = offset.Y + 25.0 * s + s * 15.0 / 2.0;
            Rectangle2D rex = new Rectangle2D(p0.X, p0.Y, 8.0 * d, s * 15.0);
            Rendering.FillGeometryPrimitive(engine, rex);
            Rendering.DrawGeometryPrimitive(engine, rex);

            // Outline of the drum, traced clockwise. It starts at (120, 27.5), runs up a chamfer
            // to (123, 24.5), across to (138, 24.5), down to (138, 51.5), back to (123, 51.5),
            // down the lower chamfer to (120, 48.5) and up to the start.
            p0.X = offset.X;
            p0.Y = offset.Y + 25.0 * s - s * 21.0 / 2.0;
            p1.X = p0.X + 3.0 * d;
            p1.Y = p0.Y - 3.0 * s;
            line = new Line(p0, p1);
            polySpline.AddToTail(line);

            p0 = p1;
            p1.X = p0.X + 15.0 * d;
            p1.Y = p0.Y;
            line = new Line(p0, p1);
            polySpline.AddToTail(line);

            p0 = p1;
            p1.X = p0.X;
            // The drop is 3 + 24 = 27 units, so the right edge runs from y 24.5 to 51.5. That is
            // 13.5 units either side of the centre line at 38.
            p1.Y = p0.Y + 3.0 * s + 24.0 * s;
            line = new Line(p0, p1);
            polySpline.AddToTail(line);

            p0 = p1;
            p1.X = p0.X - 15.0 * d;
            p1.Y = p0.Y;
            line = new Line(p0, p1);
            polySpline.AddToTail(line);

            p0 = p1;
            p1.X = p0.X - 3.0 * d;
            p1.Y = p0.Y - 3.0 * s;
            line = new Line(p0, p1);
            polySpline.AddToTail(line);

            p0 = p1;
            p1.X = p0.X;
            p1.Y = p0.Y - 21.0 * s;
            line = new Line(p0, p1);
            polySpline.AddToTail(line);

            polySpline.CloseFigure();
            Rendering.FillGeometryPrimitive(engine, polySpline);
            Rendering.DrawGeometryPrimitive(engine, polySpline);



            // Vertical line at grid x 123 from y 23 to 53 (38 ± 13.5, then 1.5 more at each end).
            // It marks the inner edge of the screen.
            p0.X = offset.X + 3.0 * d;
            p0.Y = offset.Y + 25.0 * s - s * 27.0 / 2.0 - 1.5 * s;
            p1.X = p0.X;
            p1.Y = offset.Y + 25.0 * s + s * 27.0 / 2.0 + 1.5 * s;
            line = new Line(p0, p1);
            Rendering.DrawGeometryPrimitive(engine, line);

            // End ring at grid x 138, 2 units wide and 30 tall, covering y 23 to 53. Only p0 sets
            // its position.
            p0.X = offset.X + 18.0 * d;
            p0.Y = offset.Y + 25.0 * s - s * 27.0 / 2.0 - 1.5 * s;
            p1.X = p0.X;
            p1.Y = offset.Y + 25.0 * s + s * 27.0 / 2.0 + 1.5 * s;
            Rectangle2D rex1 = new Rectangle2D(p0.X, p0.Y, 2.0 * d, s * 30.0);
            Rendering.FillGeometryPrimitive(engine, rex1);
            Rendering.DrawGeometryPrimitive(engine, rex1);


            line = new Line();
            // Aperture rows for the screen. angle is π/24. Row i sits at y = 38 − cos(iπ/24 + π) ×
            // 13.5, which goes from 51.5 when i = 0 to about 24.6 when i = 23. The cosine spacing
            // packs the rows closer together near the top and bottom edges, so the flat drawing
            // looks like a curved drum.
            int n = 24;
            double angle = 1.0 / n * Math.PI;
            double w1 = 2.1;
            double hSize = 0.9;
            double hOffset = -0.9;
            double offsetH = 0.0;

            for (int i = 0; i < n; i++)
            {
                p0.X = offset.X + 5.0 * d;
                p1.X = offset.X + 16.0 * d;
                double ratio = Math.Cos(i * angle + Math.PI);
                p0.Y = offset.Y + 25.0 * s - ratio * s * 27.0 / 2.0;
                p1.Y = p0.Y;

                // Even rows get offsetH = 1, which shifts them left by hOffset = −0.9 units. This
                // staggers alternate rows like a slotted screen.
                if (i % 2 == 0)
                {
                    offsetH = 1.0;
                }
                else
                {
                    offsetH = 0.0;
                }

                for (int k = 0; k < 4; k++)
                {
                    // Each row has four dashes, each w1 = 2.1 units long, spaced every w1 + hSize
                    // = 3.0 units. On an odd row the dashes start at x 125.5 and the fourth one
                    // ends at 125.5 + 9 + 2.1 = 136.6, which stays inside the drum's inner edges
                    // at 123 and 138.
                    p0.X = offset.X + 5.5 * d + offsetH * d * hOffset + k * (w1 + hSize) * d;
                    p1.X = offset.X + 5.5 * d + offsetH * d * hOffset + k * (w1 + hSize) * d + w1 * d;

                    line = new Line(p0, p1);
                    Rendering.DrawGeometryPrimitive(engine, line);
                }

            }



        }

        /// <summary>
        /// Draws the girth gear as a 4-unit band at grid x 90 to 94, centred on y 38 with a height
        /// of 76 units.
        /// </summary>
        private void DrawGear(IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s)
        {
            MeasurementUnit width = this.BoundingRectangle.Width;

            Rectangle2D rect = new Rectangle2D(tl.X + 90.0 * d, tl.Y + 38.0 * s - s * 76.0 / 2.0, 4.0 * d, s * 76.0);
            Rendering.FillGeometryPrimitive(engine, rect);
            Rendering.DrawGeometryPrimitive(engine, rect);

            Point2D p0 = new Point2D();
            Point2D p1 = new Point2D();

            p0.X = tl.X + 90.0 * d;
            p1.X = tl.X + 94.0 * d;

            Line line = new Line();
            int n = 24;
            double angle = 1.0 / n * Math.PI;

            // Tooth lines run across the band at y = 38 + 38 × cos(iπ/24). That puts them at 76
            // when i = 0, 38 when i = 12 and about 0.3 when i = 23. They bunch near the top and
            // bottom like teeth on a ring seen edge-on.
            for (int i = 0; i < n; i++)
            {
                double ratio = Math.Cos(i * angle + Math.PI);
                p0.Y = tl.Y + 38.0 * s - ratio * 38.0 * s;
                p1.Y = p0.Y;
                line = new Line(p0, p1);
                Rendering.DrawGeometryPrimitive(engine, line);
            }

        }

        /// <summary>
        /// Two strips 1.5 units wide, side by side at grid x 45 and 46.5, each spanning y 3 to 73
        /// (38 ± 35). They form the flange where the feed cone meets the shell.
        /// </summary>
        private void DrawFlange(IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s)
        {
            MeasurementUnit width = this.BoundingRectangle.Width;

            Rectangle2D rect = new Rectangle2D(tl.X + 45.0 * d, tl.Y + 38.0 * s - s * 70.0 / 2.0, 1.5 * d, s * 70.0);
            Rendering.FillGeometryPrimitive(engine, rect);
            Rendering.DrawGeometryPrimitive(engine, rect);

            Rectangle2D rect1 = new Rectangle2D(tl.X + 46.5 * d, tl.Y + 38.0 * s - s * 70.0 / 2.0, 1.5 * d, s * 70.0);
            Rendering.FillGeometryPrimitive(engine, rect1);
            Rendering.DrawGeometryPrimitive(engine, rect1);
        }

        /// <summary>
        /// Discharge end, painted after the body so it overlaps the body's right edge at grid x
        /// 100.
        /// </summary>
        private void DrawDischarge(IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s)
        {
            MeasurementUnit width = this.BoundingRectangle.Width;

            Line line = new Line();

            // Trunnion from grid x 100 to 109, spanning y 30.5 to 45.5. That matches the height of
            // the body's vertical right edge, so the two outlines meet.
            Rectangle2D rect = new Rectangle2D(tl.X + 100.0 * d, tl.Y + 38.0 * s - s * 15.0 / 2.0, 9.0 * d, s * 15.0);
            Rendering.FillGeometryPrimitive(engine, rect);
            Rendering.DrawGeometryPrimitive(engine, rect);

            // Collar at the end of the trunnion, x 109 to 112. It is taller, spanning y 29 to 47.
            Rectangle2D rect1 = new Rectangle2D(tl.X + 109.0 * d, tl.Y + 38.0 * s - s * 18.0 / 2.0, 3.0 * d, s * 18.0);
            Rendering.FillGeometryPrimitive(engine, rect1);
            Rendering.DrawGeometryPrimitive(engine, rect1);

            Rectangle2D rect2 = new Rectangle2D(tl.X + 116.0 * d, tl.Y + 25.0 * s - s * 25.0 / 2.0, 8.0 * d, s * 22.0);
            using (Style temporaryStyle = new Style())
            {
                Style.CopyValue(temporaryStyle);
                temporaryStyle.FillProperties.Type = FillType.Gradient;
                temporaryStyle.FillProperties.GradientType = GradientType.LinearHorizontal;
                temporaryStyle.OutlineProperties.Color = Color.Transparent;
                temporaryStyle.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.01, MeasurementUnitType.Millimeter));
                temporaryStyle.FillProperties.Color = Color.White;
                temporaryStyle.FillProperties.EndColor = Color.LightGray;
                engine.Graphics.SetStyle(temporaryStyle);
                engine.Graphics.SetStyle(this.Style);
            }

            Rectangle2D rect3 = new Rectangle2D(tl.X + 116.0 * d, tl.Y + 25.0 * s - s * 25.0 / 2.0 + s * 22.0, 8.0 * d, s * 20.0);
            using (Style temporaryStyle = new Style())
            {
                Style.CopyValue(temporaryStyle);
                temporaryStyle.FillProperties.Type = FillType.Solid;
                temporaryStyle.OutlineProperties.Color = Color.Transparent;
                temporaryStyle.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.01, MeasurementUnitType.Millimeter));
                temporaryStyle.FillProperties.Color = Color.LightGray;
                temporaryStyle.FillProperties.EndColor = Color.LightGray;
                engine.Graphics.SetStyle(temporaryStyle);
                engine.Graphics.SetStyle(this.Style);
            }

            // Bearing block at x 102 to 107, spanning y 27 to 49. It is filled with a
            // white-to-light-gray horizontal gradient. The element's own style is set again inside
            // the using block, so every part drawn later goes back to the normal look.
            Rectangle2D rect4 = new Rectangle2D(tl.X + 102.0 * d, tl.Y + 38.0 * s - s * 22.0 / 2.0, 5.0 * d, s * 22.0);
            using (Style temporaryStyle = new Style())
            {
                Style.CopyValue(temporaryStyle);
                temporaryStyle.FillProperties.Type = FillType.Gradient;
                temporaryStyle.FillProperties.GradientType = GradientType.LinearHorizontal;
                temporaryStyle.FillProperties.Color = Color.White;
                temporaryStyle.FillProperties.EndColor = Color.LightGray;
                engine.Graphics.SetStyle(temporaryStyle);
                Rendering.FillGeometryPrimitive(engine, rect4);
                Rendering.DrawGeometryPrimitive(engine, rect4);
                engine.Graphics.SetStyle(this.Style);

            }

        }

        /// <summary>
        /// Mill shell outline, traced as a closed figure of eight segments. From (40, 30.5) it goes
        /// up the feed cone to (45, 5.5), along the top to (95, 5.5), down the discharge cone to
        /// (100, 30.5), down to 45.5, out to (95, 70.5), back to (45, 70.5) and up to (40, 45.5).
        /// The short vertical edges at x 40 and x 100 match the 15-unit trunnion height.
        /// </summary>
        private void DrawBody(IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s)
        {
            MeasurementUnit width = this.BoundingRectangle.Width;

            Point2D p0 = new Point2D();
            Point2D p1 = new Point2D();

            Line line = new Line();

            Polyspline polySpline = new Polyspline();

            p0.X = tl.X + 40.0 * d;
            p0.Y = tl.Y + 38.0 * s - s * 15.0 / 2.0;
            p1.X = p0.X + 5.0 * d;
            p1.Y = p0.Y - 25.0 * s;
            line = new Line(p0, p1);
            polySpline.AddToTail(line);

            p0 = p1;
            p1.X = p0.X + 50.0 * d;
            p1.Y = p0.Y;
            line = new Line(p0, p1);
            polySpline.AddToTail(line);

            p0 = p1;
            p1.X = p0.X + 5.0 * d;
            p1.Y = p0.Y + 25.0 * s;
            line = new Line(p0, p1);
            polySpline.AddToTail(line);

            p0 = p1;
            p1.X = p0.X;
            p1.Y = p0.Y + 15.0 * s;
            line = new Line(p0, p1);
            polySpline.AddToTail(line);

            p0 = p1;
            p1.X = p0.X - 5.0 * d;
            p1.Y = p0.Y + 25.0 * s;
            line = new Line(p0, p1);
            polySpline.AddToTail(line);

            p0 = p1;
            p1.X = p0.X - 50.0 * d;
            p1.Y = p0.Y;
            line = new Line(p0, p1);
            polySpline.AddToTail(line);

            p0 = p1;
            p1.X = p0.X - 5.0 * d;
            p1.Y = p0.Y - 25.0 * s;
            line = new Line(p0, p1);
            polySpline.AddToTail(line);

            p0 = p1;
            p1.X = p0.X;
            p1.Y = p0.Y - 15.0 * s;
            line = new Line(p0, p1);
            polySpline.AddToTail(line);

            polySpline.CloseFigure();
            Rendering.FillGeometryPrimitive(engine, polySpline);
            Rendering.DrawGeometryPrimitive(engine, polySpline);

        }

        /// <summary>
        /// Feed end, drawn after the body so its shapes lie over the body's left edge.
        /// </summary>
        private void DrawFeed(IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s)
        {
            MeasurementUnit width = this.BoundingRectangle.Width;

            Line line = new Line();

            // Feed trunnion from grid x 28 to 40, spanning y 30.5 to 45.5. Its right edge meets
            // the body's vertical edge at x 40.
            Rectangle2D rect = new Rectangle2D(tl.X + 28.0 * d, tl.Y + 38.0 * s - s * 15.0 / 2.0, 12.0 * d, s * 15.0);
            Rendering.FillGeometryPrimitive(engine, rect);
            Rendering.DrawGeometryPrimitive(engine, rect);

            // Collar at the outer end of the trunnion, x 28 to 31, spanning y 29 to 47.
            Rectangle2D rect1 = new Rectangle2D(tl.X + 28.0 * d, tl.Y + 38.0 * s - s * 18.0 / 2.0, 3.0 * d, s * 18.0);
            Rendering.FillGeometryPrimitive(engine, rect1);
            Rendering.DrawGeometryPrimitive(engine, rect1);

            // Bearing block at x 33 to 38, spanning y 27 to 49, with the same gradient as the
            // discharge bearing. The element style is set again before the using block disposes
            // the temporary style.
            Rectangle2D rect2 = new Rectangle2D(tl.X + 33.0 * d, tl.Y + 38.0 * s - s * 22.0 / 2.0, 5.0 * d, s * 22.0);
            using (Style temporaryStyle = new Style())
            {
                Style.CopyValue(temporaryStyle);
                temporaryStyle.FillProperties.Type = FillType.Gradient;
                temporaryStyle.FillProperties.GradientType = GradientType.LinearHorizontal;
                temporaryStyle.FillProperties.Color = Color.White;
                temporaryStyle.FillProperties.EndColor = Color.LightGray;
                engine.Graphics.SetStyle(temporaryStyle);
                Rendering.FillGeometryPrimitive(engine, rect2);
                Rendering.DrawGeometryPrimitive(engine, rect2);
                engine.Graphics.SetStyle(this.Style);

            }

        }

        /// <summary>
        /// Feed bin with its chute. The chute is drawn first so the hopper outline that follows
        /// covers its upper end.
        /// </summary>
        private void DrawFeedbin(IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s)
        {
            MeasurementUnit width = this.BoundingRectangle.Width;


            Point2D p0 = new Point2D();
            Point2D p1 = new Point2D();

            Line line = new Line();

            p0 = new Point2D(tl.X + 10.0 * d, tl.Y + 30.0 * s);
            TransformOperationQueue polygonTransformation = new TransformOperationQueue();
            // The chute is a 24 × 9 unit rectangle with its corner at grid (10, 30), rotated 25
            // degrees about its own centre at (22, 34.5). The transform is applied once for the
            // fill and again for the outline.
            Rectangle2D rt = new Rectangle2D(p0.X, p0.Y, 24.0 * d, s * 9.0);
            polygonTransformation.Enqueue(new TransformRotate(new Angle(25.0, AngleUnitType.Degree), rt.Center));
            Rendering.FillGeometryPrimitive(engine, rt.Transform(polygonTransformation));
            Rendering.DrawGeometryPrimitive(engine, rt.Transform(polygonTransformation));

            // Hopper outline, closed back to its start. It runs from (0, 20) across to (20, 20),
            // down to (20, 40), left to (8, 40), up to (8, 37), diagonally to (0, 29) and up to
            // (0, 20).
            Polyspline polySpline = new Polyspline();
            p0.X = tl.X;
            p0.Y = tl.Y + 20.0 * s;
            p1.X = p0.X + 20.0 * d;
            p1.Y = tl.Y + 20.0 * s;
            line = new Line(p0, p1);
            polySpline.AddToTail(line);

            p0.X = p1.X;
            p0.Y = p1.Y;
            p1.X = p0.X;
            p1.Y = p0.Y + 20.0 * s;
            line = new Line(p0, p1);
            polySpline.AddToTail(line);

            p0.X = p1.X;
            p0.Y = p1.Y;
            p1.X = p0.X - 12.0 * d;
            p1.Y = p0.Y;
            line = new Line(p0, p1);
            polySpline.AddToTail(line);

            p0.X = p1.X;
            p0.Y = p1.Y;
            p1.X = p0.X;
            p1.Y = p0.Y - 3.0 * s;
            line = new Line(p0, p1);
            polySpline.AddToTail(line);

            p0.X = p1.X;
            p0.Y = p1.Y;
            p1.X = p0.X - 8.0 * d;
            p1.Y = p0.Y - 8.0 * s;
            line = new Line(p0, p1);
            polySpline.AddToTail(line);

            p0.X = p1.X;
            p0.Y = p1.Y;
            p1.X = p0.X;
            p1.Y = p0.Y - 9.0 * s;
            line = new Line(p0, p1);
            polySpline.AddToTail(line);

            polySpline.CloseFigure();
            Rendering.FillGeometryPrimitive(engine, polySpline);
            Rendering.DrawGeometryPrimitive(engine, polySpline);
        }

        /// <summary>
        /// Another mill symbol, built from fractions of the bounding rectangle instead of the 140 ×
        /// 75 grid.
        /// </summary>
        private void DrawSymbol1(IRenderEngine engine)
        {
            // topleft
            Point2D tl = new Point2D();
            tl.Y = this.BoundingRectangle.Top;
            tl.X = this.BoundingRectangle.Left;

            // topright
            Point2D tr = new Point2D();
            tr.Y = this.BoundingRectangle.Top;
            tr.X = this.BoundingRectangle.Right;
            // bottom left
            Point2D bl = new Point2D();
            bl.Y = this.BoundingRectangle.Bottom;
            bl.X = this.BoundingRectangle.Left;
            // bottom right
            Point2D br = new Point2D();
            br.Y = this.BoundingRectangle.Bottom;
            br.X = this.BoundingRectangle.Right;
            // right center
            Point2D rc = new Point2D();
            rc.Y = this.BoundingRectangle.Center.Y;
            rc.X = this.BoundingRectangle.Right;
            // left center
            Point2D lc = new Point2D();
            lc.Y = this.BoundingRectangle.Center.Y;
            lc.X = this.BoundingRectangle.Left;
            // height
            MeasurementUnit h = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.2;
            MeasurementUnit h1 = (this.BoundingRectangle.Bottom - this.BoundingRectangle.Top) * 0.2;
            MeasurementUnit w1 = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.05;
            // left rectangle
            Rectangle2D rl = new Rectangle2D(lc.X, lc.Y - h / 2.0, w1, h);
            Rendering.FillRectangle(engine, rl);
            Rendering.DrawRectangle(engine, rl);
            // right rectangle
            Rectangle2D rr = new Rectangle2D(rc.X - w1, rc.Y - h / 2.0, w1, h);
            Rendering.FillRectangle(engine, rr);
            Rendering.DrawRectangle(engine, rr);

            Point2D tpl = new Point2D();
            Point2D tpr = new Point2D();
            // top left line
            tpl.Y = rc.Y - h / 2.0;
            tpl.X = rc.X - w1;
            tpr.Y = tr.Y;
            tpr.X = tr.X - 2.0 * w1;
            Line ltl = new Line(tpl, tpr);
            tpl.Y = tr.Y;
            tpl.X = tr.X - 2.0 * w1;
            tpr.Y = tl.Y;
            tpr.X = tl.X + 2.0 * w1;
            Line lt = new Line(tpl, tpr);
            // top right line
            tpl.Y = tl.Y;
            tpl.X = tl.X + 2.0 * w1;
            tpr.Y = lc.Y - h / 2.0;
            tpr.X = lc.X + w1;
            Line ltr = new Line(tpl, tpr);
            // bottom left line
            tpl.Y = lc.Y + h / 2.0;
            tpl.X = lc.X + w1;
            tpr.Y = bl.Y;
            tpr.X = bl.X + 2.0 * w1;
            Line lbl = new Line(tpl, tpr);
            // bottom right line
            tpl.Y = bl.Y;
            tpl.X = bl.X + 2.0 * w1;
            tpr.Y = bl.Y;
            tpr.X = br.X - 2.0 * w1;
            Line lb = new Line(tpl, tpr);
            // right bottom line
            tpl.Y = bl.Y;
            tpl.X = br.X - 2.0 * w1;
            tpr.Y = rc.Y + h / 2.0;
            tpr.X = br.X - w1;
            Line lbr = new Line(tpl, tpr);
            // right top line
            tpl.Y = rc.Y + h / 2.0;
            tpl.X = br.X - w1;
            tpr.Y = rc.Y - h / 2.0;
            tpr.X = br.X - w1;
            Line lrt = new Line(tpl, tpr);

            Polyspline mainBody = new Polyspline();
            mainBody.AddToTail(ltl);
            mainBody.AddToTail(lt);
            mainBody.AddToTail(ltr);
            mainBody.AddToTail(lbl);
            mainBody.AddToTail(lb);
            mainBody.AddToTail(lbr);
            mainBody.AddToTail(lrt);
            mainBody.CloseFigure();
            Rendering.FillGeometryPrimitive(engine, mainBody);
            Rendering.DrawGeometryPrimitive(engine, mainBody);

            // Vertical bar at x = right − 3·w1. Because 5·h1 equals the full height, the bar runs
            // from w1 above the top edge to w1 below the bottom edge.
            Rectangle2D rlm = new Rectangle2D(rc.X - 3.0 * w1, tr.Y - w1, w1, h1 * 5.0 + 2.0 * w1);
            Rendering.FillRectangle(engine, rlm);
            Rendering.DrawRectangle(engine, rlm);
        }

        #endregion

        #region CycadElement Members        

        /// <summary>
        /// The base runs first, then the Oversize outlet is added. A duplicate is avoided both when
        /// this same instance is already present and when another point already uses the name, such
        /// as one restored from a saved file. Positioning and colouring then run, so the new outlet
        /// is placed too.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            if (ConnectionPoints.Contains(outputA) == false && ConnectionPoints.Contains("Oversize") == false)
            {
                ConnectionPoints.Add(outputA);
            }
           
            this.PositionConnectionPoints();
            this.ColorAllConnectionPoints();

            this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
        }

        /// <summary>
        /// Positions are set only when an "Inlet" point exists. In block mode the block layout is
        /// used and nothing below runs. Each point's offset is set as a fraction of the bounding
        /// rectangle, so it follows the element when it is resized.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            // The inlet
            if (this.ConnectionPoints.Contains("Inlet"))
            {
                if (this.DrawAsBlock)
                {
                    this.PositionConnectionPointsDrawAsABlock();
                    return;
                }

                Point2D offset = new Point2D();

                if (this.ConnectionPoints.Contains("Inlet"))
                {
                    // The inlet is 5/125 of the width in from the top-left corner and 20/75 of the
                    // height down. At the default size that is 0.14 m across and about 0.53 m
                    // down.
                    offset.X = this.BoundingRectangle.Width / 125.0 * 5.0;
                    offset.Y = this.BoundingRectangle.Height / 75.0 * 20.0;

                    this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.TopLeft;
                    this.ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
                }

                if (this.ConnectionPoints.Contains("Recirculating Load"))
                {
                    // The recirculating load enters 15/125 of the width from the left, which is
                    // 0.42 m at the default size, at the same height as the inlet.
                    offset.X = this.BoundingRectangle.Width / 125.0 * 15.0;
                    offset.Y = this.BoundingRectangle.Height / 75.0 * 20.0;

                    this.ConnectionPoints["Recirculating Load"].PositionType = ElementPointPositionType.TopLeft;
                    this.ConnectionPoints["Recirculating Load"].Offset = (Point2DExtended)(offset);
                }

                if (this.ConnectionPoints.Contains("Outlet"))
                {
                    // The product outlet is measured from the right side, pulled back by 6% of the
                    // width (−0.21 m at 3.5 m) and placed 51.5/75 of the height down. It is also
                    // labelled "Mill Product".
                    offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left)*0.06;
                    offset.Y = this.BoundingRectangle.Height / 75.0 * 51.5;

                    this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Right;
                    this.ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);
                    this.ConnectionPoints["Outlet"].Product = "Mill Product";
                }

               
                if (this.ConnectionPoints.Contains("Oversize"))
                {
                    // The oversize outlet has a zero offset, so it sits exactly at the right-side
                    // anchor. It is labelled "Mill Oversize Product" so its stream can be told
                    // apart from the mill product.
                    offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0;
                    offset.Y = 0.0 * this.BoundingRectangle.Height;

                    this.ConnectionPoints["Oversize"].PositionType = ElementPointPositionType.Right;
                    this.ConnectionPoints["Oversize"].Offset = (Point2DExtended)(offset);
                    this.ConnectionPoints["Oversize"].Product = "Mill Oversize Product";
                }
                
            }            
        }

        #endregion
    }
}
