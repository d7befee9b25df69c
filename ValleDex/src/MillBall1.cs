/*
 * A ball mill element for the diagram. The constructor fixes a default size, and serialization
 * adds a version marker after the base data. In standard drawing mode, DrawShape builds a symbol
 * from parts placed on a grid 126 units wide and 55 high, scaled to the bounding rectangle, and
 * then lets the base class draw. When the element is added to a diagram, its inlet, recirculating
 * load and outlet connection points are placed as corner offsets on a similar grid, scaled to the
 * current size, and the equipment tag is moved to the top right.
 */
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;
using System.ComponentModel;
using System.Drawing;

namespace ValleDex
{
    /// <summary>
    /// Represents a MillBall object.
    /// </summary>
    [CustomElementType("MillBall1", "Nardo", "Steady State")]
    [TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]
    internal class MillBall1 : MillBase, IGradationCurves
    {
        #region Construction

        /// <summary>
        /// Constructor.
        /// </summary>
        public MillBall1()
            : base()
        {
            // The default size is 3.2 cm by 1.5 cm. Every drawing coordinate is a fraction of the
            // bounding rectangle, so the symbol keeps its proportions at any size.
            this.Size = new IxdaLio.DrariRix.Geometry2D.Size2D(new MeasurementUnit(3.2, MeasurementUnitType.Centimeter), new MeasurementUnit(1.5, MeasurementUnitType.Centimeter));
            // Sets the behaviour's protection to Size when the element is created.
            this.Behavior.Protection = IxdaLio.DrariRix.Protection.Size;
        }
        #endregion
        #region Construction|Serialization

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        protected MillBall1(StructuredDeserializationArchive archive)
            : base(archive)
        {

        }

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The base data is written first so that the version marker follows it.
            // DeserializeObjectInfo depends on this same order.
            base.SerializeObjectInfo(archive);

            // These four numbers must match the ones passed to ReadVersion in
            // DeserializeObjectInfo, or the archive will not line up on reading.
            archive.WriteVersion(2, 0, 0, 8);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            // This mirrors SerializeObjectInfo: base data first, then the version marker with the
            // same four numbers.
            base.DeserializeObjectInfo(archive);

            archive.ReadVersion(2, 0, 0, 8);
        }

        /// <summary>
        /// The class holds no fields of its own, so cloning only needs the base copy.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        #endregion

        #region Drawing

        protected override void DrawShape(IxdaLio.DrariRix.IRenderEngine engine)
        {
            // The composite symbol is painted only in standard drawing mode. In other modes only
            // the base drawing appears.
            if (base.DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);                
            }
            // This runs after DrawSymbol, so anything the base class draws lies on top of the
            // symbol.
            base.DrawShape(engine);
        }       

        private void DrawSymbol(IxdaLio.DrariRix.IRenderEngine engine)
        {
            Point2D tl = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);            
            Point2D br = new Point2D(this.BoundingRectangle.Right, this.BoundingRectangle.Top);
            var totalwidth = this.BoundingRectangle.Width;
            var totalheight = this.BoundingRectangle.Height;
            // One grid unit in each direction. With the default size, d = 32 mm / 126 ≈ 0.254 mm
            // and s = 15 mm / 55 ≈ 0.273 mm. Every part method takes its positions as multiples of
            // these from the top-left corner.
            var d = totalwidth/126;
            var s = totalheight/55;

            // Later parts paint over earlier ones. The body, which starts at x = 34d, covers the
            // right end of the feed pipe, and the flange and gear are drawn over the body.
            DrawFeedbin(engine, tl, d, s);
            DrawFeed(engine, tl, d, s);
            DrawBody(engine, tl, d, s);
            DrawDischarge(engine, tl, d, s);
            DrawFlange(engine, tl, d, s);
            DrawGear(engine, tl, d, s);
        }

        private void DrawGear(IxdaLio.DrariRix.IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s)
        {
            var totalwidth = this.BoundingRectangle.Width;            
            // A bar 4d wide from x = 105d to 109d. Its top is tl.Y + 25s − 25s, so it runs from
            // the top edge down to 50s, centred on the row 25s.
            Rectangle2D rectangle = new Rectangle2D(tl.X+105*d, tl.Y + 25*s -s*50/2,4*d, s*50);
            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, rectangle);
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, rectangle);

            int noofsteps = 24;
            // Each step advances π/24, so the 24 angles sweep from π to just under 2π.
            double stepangle = (double)1 / (double)noofsteps * System.Math.PI;

            Line backline = new Line();
            Point2D topbackpoint = new Point2D();
            Point2D bottombackpoint = new Point2D();
            topbackpoint.X = tl.X+105*d;
            bottombackpoint.X = tl.X+109*d;

            for (int i = 0; i < noofsteps; i++)
            {
                // height = cos(iπ/24 + π) = −cos(iπ/24). It is −1 at i = 0, 0 at i = 12 and about
                // 0.991 at i = 23.
                var height = System.Math.Cos(i * stepangle + System.Math.PI);

                // This maps height to a row inside the bar. At i = 0 it gives 50s (bottom), at i =
                // 12 it gives 25s (centre), and at i = 23 it gives about 0.2s (near the top).
                // Lines therefore crowd near the top and bottom edges and spread out in the
                // middle.
                topbackpoint.Y = tl.Y + 25 * s - height*25*s;
                bottombackpoint.Y = topbackpoint.Y;

                backline= new Line(topbackpoint, bottombackpoint);
                IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, backline);
            }
        }

        private void DrawFlange(IxdaLio.DrariRix.IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s)
        {
            var totalwidth = this.BoundingRectangle.Width;
            // Two plates, each 1.5d wide and 40s tall (from 5s to 45s), placed side by side at x =
            // 39d and 40.5d. They sit on top of the body outline.
            Rectangle2D rectangle = new Rectangle2D(tl.X + 39 * d, tl.Y + 25 * s - s * 40 / 2, 1.5 * d, s * 40);
            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, rectangle);
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, rectangle);

            // This one starts at 40.5d, exactly where the first plate ends, so together the plates
            // form a band 3d wide.
            Rectangle2D rectangle2 = new Rectangle2D(tl.X + 40.5 * d, tl.Y + 25 * s - s * 40 / 2, 1.5 * d, s * 40);
            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, rectangle2);
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, rectangle2);
        }

        private void DrawDischarge(IxdaLio.DrariRix.IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s)
        {
            var totalwidth = this.BoundingRectangle.Width;            
            Line dischargecurve = new Line();
            // A pipe from x = 114d to the right edge at 126d, 15s tall and centred on row 25s
            // (17.5s to 32.5s). It joins the body's right side, which also ends at 114d.
            Rectangle2D rectangle = new Rectangle2D(tl.X+114 * d, tl.Y + 25 * s - s * 15 / 2, 12 * d, s * 15);
            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, rectangle);
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, rectangle);            
            // An end plate from 123d to 126d. At 18s tall (16s to 34s) it stands 1.5s above and
            // below the pipe.
            Rectangle2D rectangle2 = new Rectangle2D(tl.X+123 * d, tl.Y +25 * s - s * 18 / 2, 3 * d, s * 18);      
            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, rectangle2);
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, rectangle2);

            Rectangle2D chuteframe = new Rectangle2D(tl.X + 116 * d, tl.Y + 25 * s - s * 25 / 2, 8 * d, s *22);
            using (Style chuteproperties = new Style())
            {
                this.Style.CopyValue(chuteproperties);

                chuteproperties.FillProperties.Type = FillType.Gradient;
                chuteproperties.FillProperties.GradientType = GradientType.Horizontal;

                chuteproperties.OutlineProperties.Color = System.Drawing.Color.Transparent;
                chuteproperties.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.01, MeasurementUnitType.Millimeter));
                chuteproperties.FillProperties.Color = System.Drawing.Color.White;
                chuteproperties.FillProperties.EndColor = System.Drawing.Color.LightGray;
                engine.Graphics.SetStyle(chuteproperties);
                engine.Graphics.SetStyle(this.Style);
            }

            Rectangle2D chuteframe1 = new Rectangle2D(tl.X + 116 * d, tl.Y + 25 * s - s * 25 / 2+s*22, 8 * d, s *20);
            using (Style chuteproperties1 = new Style())
            {
                this.Style.CopyValue(chuteproperties1);

                chuteproperties1.FillProperties.Type = FillType.Solid;

                chuteproperties1.OutlineProperties.Color = System.Drawing.Color.Transparent;
                chuteproperties1.OutlineProperties.Weight = new IxdaLio.DrariRix.LineWeight(new IxdaLio.DrariRix.Measurement.MeasurementUnit(0.01, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Millimeter));
                chuteproperties1.FillProperties.Color = System.Drawing.Color.LightGray;
                chuteproperties1.FillProperties.EndColor = System.Drawing.Color.LightGray;
                engine.Graphics.SetStyle(chuteproperties1);
                engine.Graphics.SetStyle(this.Style);
            }
            // A section 5d wide starting at 116d, 22s tall (14s to 36s), shaded with a horizontal
            // white to light-gray gradient taken from a copy of the element's style.
            Rectangle2D chuteframe2 = new Rectangle2D(tl.X + 116 * d, tl.Y + 25 * s - s * 22 / 2, 5 * d, s * 22);
            using (Style chuteproperties2 = new Style())
            {
                this.Style.CopyValue(chuteproperties2);
                chuteproperties2.FillProperties.Type = FillType.Gradient;
                chuteproperties2.FillProperties.GradientType = GradientType.Horizontal;
                chuteproperties2.FillProperties.Color = System.Drawing.Color.White;
                chuteproperties2.FillProperties.EndColor = System.Drawing.Color.LightGray;
                // The gradient style is active only for this fill and outline. The element's own
                // style is set back before the Style object is disposed at the end of the using
                // block.
                engine.Graphics.SetStyle(chuteproperties2);
                IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, chuteframe2);
                IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, chuteframe2);
                engine.Graphics.SetStyle(this.Style);
            }
        }

        private void DrawBody(IxdaLio.DrariRix.IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s)
        {
            var totalwidth = this.BoundingRectangle.Width;
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();


            Line rtnLine = new Line();
            Polyspline outerPSpline = new Polyspline();

            // The body outline starts at (34d, 17.5s). Its eight segment offsets are (+5d,−10s),
            // (+70d,0), (+5d,+10s), (0,+15s), (−5d,+10s), (−70d,0), (−5d,−10s) and (0,−15s). They
            // add up to zero, giving an outline with bevelled corners from x = 34d to 114d and y =
            // 7.5s to 42.5s.
            p1.X =tl.X+34*d;
            p1.Y =tl.Y+25*s-s*15/2;
            p2.X = p1.X+5*d;
            p2.Y = p1.Y-10*s;
            rtnLine = new Line(p1, p2);
            outerPSpline.AddToTail(rtnLine);

            p1 = p2;
            p2.X = p1.X + 70*d;
            p2.Y = p1.Y;
            rtnLine = new Line(p1, p2);
            outerPSpline.AddToTail(rtnLine);

            p1 = p2;
            p2.X = p1.X + 5*d;
            p2.Y = p1.Y + 10*s;
            rtnLine = new Line(p1, p2);
            outerPSpline.AddToTail(rtnLine);

            p1 = p2;
            p2.X = p1.X;
            p2.Y = p1.Y + 15*s;
            rtnLine = new Line(p1, p2);
            outerPSpline.AddToTail(rtnLine);

            p1 = p2;
            p2.X = p1.X - 5*d;
            p2.Y = p1.Y + 10*s;
            rtnLine = new Line(p1, p2);
            outerPSpline.AddToTail(rtnLine);

            p1 = p2;
            p2.X = p1.X - 70*d;
            p2.Y = p1.Y;
            rtnLine = new Line(p1, p2);
            outerPSpline.AddToTail(rtnLine);

            p1 = p2;
            p2.X = p1.X - 5* d;
            p2.Y = p1.Y - 10 * s;
            rtnLine = new Line(p1, p2);
            outerPSpline.AddToTail(rtnLine);

            p1 = p2;
            p2.X = p1.X;
            p2.Y = p1.Y - 15 * s;
            rtnLine = new Line(p1, p2);
            outerPSpline.AddToTail(rtnLine);

            // The figure is closed before it is filled, so the fill covers the whole outline.
            outerPSpline.CloseFigure();
            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, outerPSpline);
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, outerPSpline);
        }
        private void DrawFeed(IxdaLio.DrariRix.IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s)
        {
            var totalwidth = this.BoundingRectangle.Width;
            Line feedcurve = new Line();
            // This is the mirror of the discharge pipe on the left: a pipe from 22d to 34d, 15s
            // tall around row 25s, with an 18s-tall end plate from 22d to 25d.
            Rectangle2D rectangle = new Rectangle2D(tl.X + 22 * d, tl.Y + 25 * s - s * 15 / 2, 12 * d, s * 15);
            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, rectangle);
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, rectangle);
            Rectangle2D rectangle2 = new Rectangle2D(tl.X + 22 * d, tl.Y + 25 * s - s * 18 / 2, 3 * d, s * 18);
            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, rectangle2);
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, rectangle2);

            // A gradient section from 27d to 32d between 14s and 36s. The style is swapped in the
            // same way as in DrawDischarge and restored before disposal.
            Rectangle2D chuteframe2 = new Rectangle2D(tl.X +27 * d, tl.Y + 25 * s - s * 22 / 2, 5 * d, s *22);
            using (Style chuteproperties2 = new Style())
            {
                this.Style.CopyValue(chuteproperties2);
                chuteproperties2.FillProperties.Type = FillType.Gradient;
                chuteproperties2.FillProperties.GradientType = GradientType.Horizontal;
                chuteproperties2.FillProperties.Color = System.Drawing.Color.White;
                chuteproperties2.FillProperties.EndColor = System.Drawing.Color.LightGray;
                engine.Graphics.SetStyle(chuteproperties2);
                IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, chuteframe2);
                IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, chuteframe2);
                engine.Graphics.SetStyle(this.Style);
            }
        }

        private void DrawFeedbin(IxdaLio.DrariRix.IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s)
        {
            var totalwidth = this.BoundingRectangle.Width;
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Line rtnLine = new Line();

            p1 = new Point2D(tl.X + 10*d, tl.Y +20*s);
            TransformOperationQueue transformOperations = new TransformOperationQueue();
            // A 17d by 9s rectangle with its top-left corner at (10d, 20s). It is turned before
            // drawing.
            Rectangle2D rect2 = new Rectangle2D(p1.X, p1.Y, 17 * d, s*9);
            // The rotation is 15 degrees about the rectangle's own centre, so it tilts in place
            // instead of swinging around the grid origin.
            transformOperations.Enqueue(new IxdaLio.DrariRix.Geometry2D.TransformRotate(new IxdaLio.DrariRix.Measurement.Angle(15, IxdaLio.DrariRix.Measurement.AngleUnitType.Degree), rect2.Center));
            // Transform is called once for the fill and once for the outline. Both calls use the
            // same queue, so the two shapes coincide.
            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, rect2.Transform(transformOperations));
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, rect2.Transform(transformOperations));
            Polyspline plsp1 = new Polyspline();

            // The hopper outline runs (0, 5s) → (20d, 5s) → (20d, 20s) → (12d, 28s) → (0, 28s) →
            // (0, 5s), measured from tl. It is drawn after the tilted rectangle, so it covers the
            // part of that rectangle it overlaps.
            p1.X = tl.X;
            p1.Y = tl.Y+5*s;
            p2.X = p1.X+20*d;
            p2.Y = tl.Y+5*s;
            rtnLine = new Line(p1, p2);
            plsp1.AddToTail(rtnLine);


            p1.X = p2.X;
            p1.Y = p2.Y;
            p2.X = p1.X;
            p2.Y = p1.Y+15*s;
            rtnLine = new Line(p1, p2);
            plsp1.AddToTail(rtnLine);


            p1.X = p2.X;
            p1.Y = p2.Y;

            p2.X = p1.X-8*d;
            p2.Y = p1.Y+8*s;
            rtnLine = new Line(p1, p2);
            plsp1.AddToTail(rtnLine);

            p1.X = p2.X;
            p1.Y = p2.Y;
            p2.X = tl.X;
            p2.Y = p1.Y;
            rtnLine = new Line(p1, p2);
            plsp1.AddToTail(rtnLine);

            p1.X = p2.X;
            p1.Y = p2.Y;
            p2.X = tl.X;
            p2.Y = tl.Y+5*s;
            rtnLine = new Line(p1, p2);
            plsp1.AddToTail(rtnLine);

            // Closing the figure lets the fill treat the five segments as one region.
            plsp1.CloseFigure();


            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, plsp1);
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine,plsp1);
        }


        /// <summary>
        /// Draws the normal shape of the symbol including its symbol style.
        /// </summary>
        private void DrawSymbol1(IxdaLio.DrariRix.IRenderEngine engine)
        {
            Point2D tl = new Point2D();
            tl.Y = this.BoundingRectangle.Top;
            tl.X = this.BoundingRectangle.Left;

            Point2D tr = new Point2D();
            tr.Y = this.BoundingRectangle.Top;
            tr.X = this.BoundingRectangle.Right;

            Point2D bl = new Point2D();
            bl.Y = this.BoundingRectangle.Bottom;
            bl.X = this.BoundingRectangle.Left;

            Point2D br = new Point2D();
            br.Y = this.BoundingRectangle.Bottom;
            br.X = this.BoundingRectangle.Right;

            Point2D cr = new Point2D();
            cr.Y = this.BoundingRectangle.Center.Y;
            cr.X = this.BoundingRectangle.Right;

            Point2D cl = new Point2D();
            cl.Y = this.BoundingRectangle.Center.Y;
            cl.X = this.BoundingRectangle.Left;

            // An alternative symbol built from fractions of the bounding box. With a width of 32
            // mm, wid is 6.4 mm (used as the stub height), and pipeoffset is 1.6 mm (stub width
            // and corner inset).
            var wid = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * .200;
            var hgt = (this.BoundingRectangle.Bottom - this.BoundingRectangle.Top) *.200;
            var pipeoffset = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * .050;

            // Pipe stubs pipeoffset wide and wid tall, centred vertically on the left and right
            // edges.
            Rectangle2D rect1 = new Rectangle2D(cl.X, cl.Y - wid / 2, pipeoffset, wid);
            IxdaLio.DrariRix.Rendering.FillRectangle(engine, rect1);
            IxdaLio.DrariRix.Rendering.DrawRectangle(engine, rect1);

            // The right stub starts pipeoffset in from the right edge, so it ends flush with that
            // edge.
            Rectangle2D rect2 = new Rectangle2D(cr.X - pipeoffset, cr.Y - wid / 2, pipeoffset, wid);
            IxdaLio.DrariRix.Rendering.FillRectangle(engine, rect2);
            IxdaLio.DrariRix.Rendering.DrawRectangle(engine, rect2);

            Point2D s1 = new Point2D();
            Point2D s2 = new Point2D();
            s1.Y = cr.Y - wid / 2;
            s1.X = cr.X - pipeoffset;
            s2.Y = tr.Y;
            s2.X = tr.X - 2 * pipeoffset;
            Line rtnLine = new Line(s1, s2);

            s1.Y = tr.Y;
            s1.X = tr.X - 2 * pipeoffset;
            s2.Y = tl.Y;
            s2.X = tl.X + 2 * pipeoffset;
            Line rtnLine1 = new Line(s1, s2);

            s1.Y = tl.Y;
            s1.X = tl.X + 2 * pipeoffset;
            s2.Y = cl.Y - wid / 2;
            s2.X = cl.X + pipeoffset;
            Line rtnLine2 = new Line(s1, s2);

            s1.Y = cl.Y + wid / 2;
            s1.X = cl.X + pipeoffset;
            s2.Y = bl.Y;
            s2.X = bl.X + 2 * pipeoffset;
            Line rtnLine3 = new Line(s1, s2);

            s1.Y = bl.Y;
            s1.X = bl.X + 2 * pipeoffset;
            s2.Y = bl.Y;
            s2.X = br.X - 2 * pipeoffset;
            Line rtnLine4 = new Line(s1, s2);

            s1.Y = bl.Y;
            s1.X = br.X - 2 * pipeoffset;
            s2.Y = cr.Y + wid / 2;
            s2.X = br.X - pipeoffset;
            Line rtnLine5 = new Line(s1, s2);

            s1.Y = cr.Y + wid / 2;
            s1.X = br.X - pipeoffset;
            s2.Y = cr.Y - wid / 2;
            s2.X = br.X - pipeoffset;
            Line rtnLine6 = new Line(s1, s2);

            // The seven lines are added in order, going counter-clockwise from the top of the
            // right stub: up to the top edge 2·pipeoffset from each corner, down the left side,
            // along the bottom and back up the right side.
            Polyspline plspl = new Polyspline();
            plspl.AddToTail(rtnLine);
            plspl.AddToTail(rtnLine1);
            plspl.AddToTail(rtnLine2);
            plspl.AddToTail(rtnLine3);
            plspl.AddToTail(rtnLine4);
            plspl.AddToTail(rtnLine5);
            plspl.AddToTail(rtnLine6);
            plspl.CloseFigure();


            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, plspl);
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, plspl);

            // hgt·5 equals the full height, so this bar is the full height plus 2·pipeoffset.
            // Starting pipeoffset above the top, it sticks out by pipeoffset at both top and
            // bottom. For a 15 mm high, 32 mm wide box, that is 15 + 3.2 = 18.2 mm.
            Rectangle2D rect3 = new Rectangle2D(cr.X - pipeoffset * 3, tr.Y - pipeoffset, pipeoffset, hgt * 5 + 2 * pipeoffset);
            IxdaLio.DrariRix.Rendering.FillRectangle(engine, rect3);
            IxdaLio.DrariRix.Rendering.DrawRectangle(engine, rect3);
        }

        #endregion

        #region Events

        protected override void OnAddToDiagram(Document document)
        {
            // The base handler runs first, before the connection points are placed and coloured.
            base.OnAddToDiagram(document);
            // Points are placed before they are coloured. The tag position is set last.
            this.PositionConnectionPoints();
            this.ColorAllConnectionPoints();

            // The equipment tag is placed at the top-right corner.
            this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.TopRight;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the friendly process name.
        /// </summary>
        /// <value>The full name of the process.</value>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                // Both friendly names return the same text.
                return "Ball Mill";
            }
        }

        /// <summary>
        /// Gets the friendly full process name.
        /// </summary>
        /// <value>The full name of the process.</value>
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Ball Mill";
            }
        }

        /// <summary>
        /// Gets Equipment Code of the element.
        /// </summary>
        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                // Short equipment code for this element type.
                return "MLB";
            }
        }
        #endregion
        protected override void PositionConnectionPoints()
        {
            // Nothing is repositioned unless an "Inlet" point exists. If it is missing, the other
            // points are left as they were.
            if (ConnectionPoints.Contains("Inlet"))
            {
                // In block mode, placement is left to PositionConnectionPointsDrawAsABlock, and
                // none of the symbol offsets below are applied.
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    Point2D p2dChange = new Point2D();

                    if (ConnectionPoints.Contains("Inlet"))
                    {
                        // Offsets use a 125-by-55 grid measured from the top-left corner. With the
                        // default 32 mm by 15 mm size, the inlet lands about 1.28 mm right and
                        // 1.36 mm down.
                        p2dChange.X = this.BoundingRectangle.Width / (double)125 * 5;
                        p2dChange.Y = this.BoundingRectangle.Height / (double)55 * 5;

                        this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.TopLeft;
                        this.ConnectionPoints["Inlet"].Offset = (Point2DExtended)(p2dChange);
                    }

                    if ((ConnectionPoints.Contains("Recirculating Load")))
                    {

                        // p2dChange is reused, but both X and Y are set before each assignment.
                        // Here that gives about 3.84 mm right and 1.36 mm down at the default
                        // size.
                        p2dChange.X = this.BoundingRectangle.Width / (double)125 * 15;
                        p2dChange.Y = this.BoundingRectangle.Height / (double)55 * 5;

                        this.ConnectionPoints["Recirculating Load"].PositionType = ElementPointPositionType.TopLeft;
                        this.ConnectionPoints["Recirculating Load"].Offset = (Point2DExtended)(p2dChange);
                    }
                    if (ConnectionPoints.Contains("Outlet"))
                    {
                        // The width multiplied by 0 gives an X offset of zero, so the outlet sits
                        // on the right edge. Its Y offset is 25/55 of the height, about 6.82 mm
                        // down at the default size.
                        p2dChange.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0;
                        p2dChange.Y = this.BoundingRectangle.Height / (double)55 * 25;

                        this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.TopRight;
                        this.ConnectionPoints["Outlet"].Offset = (Point2DExtended)(p2dChange);
                        // The outlet's product text is set each time the points are repositioned
                        // in non-block mode.
                        ConnectionPoints["Outlet"].Product = "Mill Product";
                    }
                }
            }
        }
    }
}
