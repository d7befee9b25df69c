/*
 * Models a semi-autogenous mill as a diagram element on top of MillBase. It sets a default size
 * and protection, versions its serialized data, draws a mill symbol and places its connection
 * points. DrawShape calls DrawSymbol only for the standard drawing selection. DrawSymbol turns the
 * bounding rectangle into a grid 112 units across and 75 units down, then hands the unit sizes to
 * six part-drawing helpers in a fixed order, so later parts are drawn over earlier ones. When the
 * element is added to a diagram, its connection points are placed as offsets scaled from the same
 * bounding rectangle, then colored, and the equipment tag is placed at the bottom center.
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
    /// <summary>
    /// Defines a semi-autogenous mill element, inherited from MillBase.
    /// </summary>
    [CustomElementType("MillSAG", "Nardo", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class MillSAG : MillBase, IGradationCurves, ISagMill
    {
        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public MillSAG()
            : base()
        {
            // The default size is 2.8 m wide by 2 m high. With the drawing grid below, one
            // horizontal unit is 2.8/112 = 0.025 m and one vertical unit is 2/75 ≈ 0.0267 m.
            Size = new Size2D(new MeasurementUnit(2.8, MeasurementUnitType.Meter), new MeasurementUnit(2, MeasurementUnitType.Meter));

            // The Location and Size flags are combined into the protection set that each new
            // instance starts with.
            Behavior.Protection = Protection.None | Protection.Location | Protection.Size | Protection.None;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="archive">Structured deserialization archive.</param>
        [Description("Constructor.")]
        protected MillSAG(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The archive used for serialization.</param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // Base data is written before this class's version marker, and DeserializeObjectInfo
            // reads in the same order. The version written here matches the one ReadVersion
            // expects, so the two calls must be changed together.
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 8);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The archive used for deserialization.</param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            // Base data is read first so the reads mirror the write order in SerializeObjectInfo.
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 8);
        }
        #endregion

        #region Protected methids
        /// <summary>
        /// Clones the internal data structures and properties of an element.
        /// </summary>
        /// <param name="shallowCopy"></param>
        /// <param name="resetNontransferableData"></param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // Only base state is cloned because this class declares no fields of its own. Any
            // field added to the class needs copying into shallowCopy at this point.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        /// <summary>
        /// Draws the symbol, or the bounding rectangle, depending on the drawing appearance setting in Behavior options.
        /// </summary>
        /// <param name="engine">The rendering engine to use for drawing.</param>
        protected override void DrawShape(IRenderEngine engine)
        {
            // For any other drawing selection only the base drawing runs, so no mill symbol
            // appears.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }

            // The base drawing runs after the symbol, so whatever it renders lies on top of it.
            base.DrawShape(engine);
        }

        /// <summary>
        /// Draws the mill symbol.
        /// </summary>
        /// <param name="engine">The rendering engine to use for drawing.</param>
        private void DrawSymbol(IRenderEngine engine)
        {
            // tl is the origin for every part helper; each coordinate they compute is tl plus a
            // multiple of the unit sizes d and s.
            Point2D tl = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            Point2D br = new Point2D(BoundingRectangle.Right, BoundingRectangle.Top);

            MeasurementUnit width = BoundingRectangle.Width;
            MeasurementUnit height = BoundingRectangle.Height;
            // d and s are the sizes of one grid unit, so the symbol stretches with the element. At
            // the default 2.8 m by 2 m size, d = 0.025 m and s ≈ 0.0267 m.
            MeasurementUnit d = width / 112.0;
            MeasurementUnit s = height / 75.0;

            // The call order sets the stacking: the feed bin is drawn first and the gear last, so
            // the flange at 45 units and the gear at 90 units are drawn over the body, which spans
            // 40 to 100 units.
            DrawFeedbin(engine, tl, d, s);
            DrawFeed(engine, tl, d, s);
            DrawBody(engine, tl, d, s);
            DrawDischarge(engine, tl, d, s);
            DrawFlange(engine, tl, d, s);
            DrawGear(engine, tl, d, s);
        }

        /// <summary>
        /// Draws the drive gear as a rectangle 4 units wide at x = 90 units and 76 units tall, with
        /// 24 horizontal lines across it.
        /// </summary>
        private void DrawGear(IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s)
        {
            MeasurementUnit width = BoundingRectangle.Width;

            // The y expression 38s - 76s/2 reduces to 0, so the rectangle starts at tl.Y and is
            // centered on the 38-unit axis.
            Rectangle2D r = new Rectangle2D(tl.X + (90.0 * d), tl.Y + (38.0 * s - (s * 76.0 / 2)), 4.0 * d, s * 76);
            Rendering.FillGeometryPrimitive(engine, r);
            Rendering.DrawGeometryPrimitive(engine, r);

            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            p1.X = tl.X + 90 * d;
            p2.X = tl.X + 94 * d;

            Line l = new Line();
            int n = 24;
            // nn is π/24, so i·nn steps through a half turn over the 24 lines.
            double nn = 1 / (double)n * Math.PI;
            for (int i = 0; i < n; i++)
            {
                // yy = cos(iπ/24 + π) = -cos(iπ/24), so each line lies 38s·(1 + cos(iπ/24)) below
                // tl.Y. For example, i = 0 gives 76s, i = 12 gives 38s and i = 23 gives about
                // 0.33s, so the lines crowd toward both ends and spread out in the middle.
                double yy = Math.Cos(i * nn + Math.PI);
                p1.Y = tl.Y + 38 * s - yy * 38.0 * s;
                p2.Y = p1.Y;
                l = new Line(p1, p2);
                Rendering.DrawGeometryPrimitive(engine, l);
            }
        }

        /// <summary>
        /// Draws the flange as two adjacent rectangles, each 1.5 units wide, at x = 45 and 46.5
        /// units. Each is 70 units tall and centered on the 38-unit axis, so they run from 3 to 73
        /// units.
        /// </summary>
        private void DrawFlange(IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s)
        {
            MeasurementUnit width = BoundingRectangle.Width;

            Rectangle2D r = new Rectangle2D(tl.X + (45.0 * d), tl.Y + (38.0 * s - (s * 70.0 / 2)), 1.5 * d, s * 70);
            Rendering.FillGeometryPrimitive(engine, r);
            Rendering.DrawGeometryPrimitive(engine, r);

            Rectangle2D rr = new Rectangle2D(tl.X + (46.5 * d), tl.Y + (38.0 * s - (s * 70.0 / 2)), 1.5 * d, s * 70);
            Rendering.FillGeometryPrimitive(engine, rr);
            Rendering.DrawGeometryPrimitive(engine, rr);
        }

        /// <summary>
        /// Draws the discharge end right of the body: a 9-unit trunnion starting at x = 100 units,
        /// a 3-unit lip at 109 units and a gradient ring at 102 units.
        /// </summary>
        private void DrawDischarge(IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s)
        {
            MeasurementUnit width = BoundingRectangle.Width;

            Line l = new Line();
            // Centered on the 38-unit axis with a height of 15 units, the trunnion spans 30.5 to
            // 45.5 units. That is the same band as the body's vertical edges, so it meets the
            // body's right edge at x = 100 units.
            Rectangle2D r = new Rectangle2D(tl.X + (100.0 * d), tl.Y + (38.0 * s - (s * 15.0 / 2)), 9.0 * d, s * 15);
            Rendering.FillGeometryPrimitive(engine, r);
            Rendering.DrawGeometryPrimitive(engine, r);

            // The lip is 18 units tall, which is 1.5 units more than the trunnion at both top and
            // bottom.
            Rectangle2D rr = new Rectangle2D(tl.X + (109.0 * d), tl.Y + (38 * s - s * 18 / 2), 3 * d, s * 18);
            Rendering.FillGeometryPrimitive(engine, rr);
            Rendering.DrawGeometryPrimitive(engine, rr);

            Rectangle2D rrr;

            rrr = new Rectangle2D(tl.X + (116.0 * d), tl.Y + (25 * s - s * 25 / 2), 8.0 * d, s * 22);

            using (Style ss = new Style())
            {
                Style sss = base.Style;
                sss.CopyValue(ss);
                ss.FillProperties.Type = FillType.Gradient;
                ss.FillProperties.GradientType = GradientType.Horizontal;
                ss.OutlineProperties.Color = Color.Transparent;
                ss.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.01, MeasurementUnitType.Meter));
                ss.FillProperties.Color = Color.White;
                ss.FillProperties.EndColor = Color.LightGray;

                engine.Graphics.SetStyle(ss);
                engine.Graphics.SetStyle(sss);
            }

            rrr = new Rectangle2D(tl.X + (116.0 * d), tl.Y + 25 * s - s * 25 / 2 + s * 22.0, 8.0 * d, s * 20.0);
            using (Style sss = new Style())
            {
                Style ss = base.Style;
                ss.CopyValue(sss);
                sss.FillProperties.Type = FillType.Solid;
                sss.OutlineProperties.Color = Color.Transparent;
                sss.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.01, MeasurementUnitType.Meter));
                sss.FillProperties.Color = Color.LightGray;
                sss.FillProperties.EndColor = Color.LightGray;
                engine.Graphics.SetStyle(sss);
                engine.Graphics.SetStyle(ss);
            }

            // The ring is 5 units wide and 22 units tall around the axis, filled with a temporary
            // horizontal white-to-light-gray gradient.
            Rectangle2D rrrr = new Rectangle2D(tl.X + (102.0 * d), tl.Y + (38 * s - s * 22 / 2.0), 5.0 * d, s * 22.0);
            using (Style sss = new Style())
            {
                Style ss = base.Style;
                ss.CopyValue(sss);
                sss.FillProperties.Type = FillType.Gradient;
                sss.FillProperties.GradientType = GradientType.Horizontal;
                sss.FillProperties.Color = Color.White;
                sss.FillProperties.EndColor = Color.LightGray;
                engine.Graphics.SetStyle(sss);
                Rendering.FillGeometryPrimitive(engine, rrrr);
                Rendering.DrawGeometryPrimitive(engine, rrrr);
                // Restoring the element's own style before the using block disposes the temporary
                // one keeps the flange and gear, drawn next, in the element's style.
                engine.Graphics.SetStyle(ss);
            }
        }

        /// <summary>
        /// Draws the mill shell as a closed eight-sided outline between x = 40 and 100 units.
        /// </summary>
        private void DrawBody(IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s)
        {
            MeasurementUnit width = BoundingRectangle.Width;
            MeasurementUnit height = BoundingRectangle.Height;

            Point2D s1 = new Point2D();
            Point2D s2 = new Point2D();

            // The outline starts on the left edge at (40, 30.5) units, where 30.5 is 38 - 15/2,
            // the top of the feed and discharge trunnions.
            s1.X = tl.X + (40.0 * d);
            s1.Y = tl.Y + (38.0 * s - (s * 15.0 / 2));
            s2.X = s1.X + 5.0 * d;
            s2.Y = s1.Y - 25.0 * s;

            Line l = new Line(s1, s2);

            Polyspline flow = new Polyspline();
            flow.AddToTail(l);

            // The end points reached in turn are (45, 5.5), (95, 5.5), (100, 30.5), (100, 45.5),
            // (95, 70.5), (45, 70.5), (40, 45.5) and (40, 30.5) units. The last segment therefore
            // ends back at the starting point.
            s1 = s2;
            s2.X = s1.X + 50.0 * d;
            s2.Y = s1.Y;
            l = new Line(s1, s2);
            flow.AddToTail(l);

            s1 = s2;
            s2.X = s1.X + 5.0 * d;
            s2.Y = s1.Y + 25.0 * s;
            l = new Line(s1, s2);
            flow.AddToTail(l);

            s1 = s2;
            s2.X = s1.X;
            s2.Y = s1.Y + 15.0 * s;
            l = new Line(s1, s2);
            flow.AddToTail(l);

            s1 = s2;
            s2.X = s1.X - 5.0 * d;
            s2.Y = s1.Y + 25.0 * s;
            l = new Line(s1, s2);
            flow.AddToTail(l);

            s1 = s2;
            s2.X = s1.X - 50.0 * d;
            s2.Y = s1.Y;
            l = new Line(s1, s2);
            flow.AddToTail(l);

            s1 = s2;
            s2.X = s1.X - 5.0 * d;
            s2.Y = s1.Y - 25.0 * s;
            l = new Line(s1, s2);
            flow.AddToTail(l);

            s1 = s2;
            s2.X = s1.X;
            s2.Y = s1.Y - 15.0 * s;
            l = new Line(s1, s2);
            flow.AddToTail(l);

            flow.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, flow);
            Rendering.DrawGeometryPrimitive(engine, flow);
        }

        /// <summary>
        /// Draws the feed end left of the body: a 12-unit trunnion from x = 28 to 40 units that
        /// meets the body's left edge, a 3-unit lip at its left end and a gradient ring at 33
        /// units.
        /// </summary>
        private void DrawFeed(IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s)
        {
            MeasurementUnit width = BoundingRectangle.Width;

            Line l = new Line();

            // It is 15 units tall around the axis, matching the discharge trunnion's band of 30.5
            // to 45.5 units.
            Rectangle2D r = new Rectangle2D(tl.X + 28.0 * d, tl.Y + (38 * s - s * 15.0 / 2.0), 12.0 * d, s * 15.0);
            Rendering.FillGeometryPrimitive(engine, r);
            Rendering.DrawGeometryPrimitive(engine, r);

            Rectangle2D rr = new Rectangle2D(tl.X + 28 * d, tl.Y + 38 * s - s * 18 / 2, 3 * d, s * 18.0);
            Rendering.FillGeometryPrimitive(engine, rr);
            Rendering.DrawGeometryPrimitive(engine, rr);

            Rectangle2D rrr = new Rectangle2D(tl.X + 33 * d, tl.Y + (38 * s - s * 22 / 2), 5.0 * d, s * 22.0);
            // As in DrawDischarge, the temporary gradient style is applied only to the ring. The
            // element's style is set back before disposal so the body, drawn next, uses it.
            using (Style sss = new Style())
            {
                Style ss = base.Style;
                ss.CopyValue(sss);
                sss.FillProperties.Type = FillType.Gradient;
                sss.FillProperties.GradientType = GradientType.Horizontal;
                sss.FillProperties.Color = Color.White;
                sss.FillProperties.EndColor = Color.LightGray;
                engine.Graphics.SetStyle(sss);
                Rendering.FillGeometryPrimitive(engine, rrr);
                Rendering.DrawGeometryPrimitive(engine, rrr);
                engine.Graphics.SetStyle(ss);
            }
        }

        /// <summary>
        /// Draws the feed bin at the far left of the grid: a tilted chute and a hopper outline.
        /// </summary>
        private void DrawFeedbin(IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s)
        {
            MeasurementUnit width = BoundingRectangle.Width;

            Point2D s1 = new Point2D();
            Point2D s2 = new Point2D();
            Line l = new Line();

            s1 = new Point2D(tl.X + 10.0 * d, tl.Y + 30.0 * s);

            TransformOperationQueue transformOperationList = new TransformOperationQueue();

            // The chute is 24 by 9 units with its corner at (10, 30) units and is rotated 25
            // degrees about its own center, so it tilts in place.
            Rectangle2D rr = new Rectangle2D(s1.X, s1.Y, 24.0 * d, s * 9.0);
            transformOperationList.Enqueue(new TransformRotate(new Angle(25, AngleUnitType.Degree), rr.Center));
            // The same transform queue is applied twice, once for the fill and once for the
            // outline, so both calls receive the rotated rectangle.
            Rendering.FillGeometryPrimitive(engine, rr.Transform(transformOperationList));
            Rendering.DrawGeometryPrimitive(engine, rr.Transform(transformOperationList));

            Polyspline flow = new Polyspline();

            // The hopper vertices in order are (0, 20), (20, 20), (20, 40), (8, 40), (8, 37), (0,
            // 29) and back to (0, 20) units, giving a box with a sloped lower-left corner.
            s1.X = tl.X;
            s1.Y = tl.Y + 20.0 * s;
            s2.X = s1.X + 20.0 * d;
            s2.Y = tl.Y + 20.0 * s;
            l = new Line(s1, s2);
            flow.AddToTail(l);

            s1.X = s2.X;
            s1.Y = s2.Y;
            s2.X = s1.X;
            s2.Y = s1.Y + 20.0 * s;
            l = new Line(s1, s2);
            flow.AddToTail(l);

            s1.X = s2.X;
            s1.Y = s2.Y;
            s2.X = s1.X - 12.0 * d;
            s2.Y = s1.Y;
            l = new Line(s1, s2);
            flow.AddToTail(l);

            s1.X = s2.X;
            s1.Y = s2.Y;
            s2.X = s1.X;
            s2.Y = s1.Y - 3.0 * s;
            l = new Line(s1, s2);
            flow.AddToTail(l);

            s1.X = s2.X;
            s1.Y = s2.Y;
            s2.X = s1.X - 8.0 * d;
            s2.Y = s1.Y - 8.0 * s;
            l = new Line(s1, s2);
            flow.AddToTail(l);

            s1.X = s2.X;
            s1.Y = s2.Y;
            s2.X = s1.X;
            s2.Y = s1.Y - 9.0 * s;
            l = new Line(s1, s2);
            flow.AddToTail(l);

            flow.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, flow);
            Rendering.DrawGeometryPrimitive(engine, flow);
        }

        /// <summary>
        /// Draws a mill shape sized by proportions of the bounding rectangle rather than the 112 by
        /// 75 grid. It has trunnion blocks at the centers of both sides, a seven-segment drum
        /// outline and a tall bar near the right end.
        /// </summary>
        private void DrawSymbol1(IRenderEngine engine)
        {
            Point2D p1 = new Point2D();
            p1.Y = BoundingRectangle.Top;
            p1.X = BoundingRectangle.Left;

            Point2D p2 = new Point2D();
            p2.Y = BoundingRectangle.Top;
            p2.X = BoundingRectangle.Right;

            Point2D p3 = new Point2D();
            p3.Y = BoundingRectangle.Bottom;
            p3.X = BoundingRectangle.Left;

            Point2D p4 = new Point2D();
            p4.Y = BoundingRectangle.Bottom;
            p4.X = BoundingRectangle.Right;

            Point2D p5 = new Point2D();
            p5.Y = BoundingRectangle.Center.Y;
            p5.X = BoundingRectangle.Right;

            Point2D p6 = new Point2D();
            p6.Y = BoundingRectangle.Center.Y;
            p6.X = BoundingRectangle.Left;

            MeasurementUnit height = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.2; //Height of the trunnion part
            MeasurementUnit heightD = (BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.2; //Height of the bottom part of the drum
            MeasurementUnit width = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.05; //Width of the trunnion part

            // The left trunnion block is 5% of the width wide and 20% of the width tall, centered
            // vertically. r2 mirrors it against the right edge.
            Rectangle2D r1 = new Rectangle2D(p6.X, p6.Y - height / 2, width, height);
            Rendering.FillRectangle(engine, r1);
            Rendering.DrawRectangle(engine, r1);

            Rectangle2D r2 = new Rectangle2D(p5.X - width, p5.Y - height / 2, width, height);
            Rendering.FillRectangle(engine, r2);
            Rendering.DrawRectangle(engine, r2);

            Point2D pp1 = new Point2D();
            Point2D pp2 = new Point2D();
            pp1.Y = p5.Y - height / 2;
            pp1.X = p5.X - width;
            pp2.Y = p2.Y;
            pp2.X = p2.X - (2 * width);
            // The segments l1 to l7 run from the top of the right trunnion up to the top edge two
            // trunnion widths in, then across the top, and down to the top of the left trunnion.
            // They continue from that trunnion's bottom to the bottom edge, across, up to the
            // right trunnion and up its inner face.
            Line l1 = new Line(pp1, pp2);

            pp1.Y = p2.Y;
            pp1.X = p2.X - (2 * width);
            pp2.Y = p1.Y;
            pp2.X = p1.X + (2 * width);
            Line l2 = new Line(pp1, pp2);

            pp1.Y = p1.Y;
            pp1.X = p1.X + (2 * width);
            pp2.Y = p6.Y - height / 2;
            pp2.X = p6.X + width;
            Line l3 = new Line(pp1, pp2);

            pp1.Y = p6.Y + height / 2;
            pp1.X = p6.X + width;
            pp2.Y = p3.Y;
            pp2.X = p3.X + (2 * width);
            Line l4 = new Line(pp1, pp2);

            pp1.Y = p3.Y;
            pp1.X = p3.X + (2 * width);
            pp2.Y = p3.Y;
            pp2.X = p4.X - (2 * width);
            Line l5 = new Line(pp1, pp2);

            pp1.Y = p3.Y;
            pp1.X = p4.X - (2 * width);
            pp2.Y = p5.Y + height / 2;
            pp2.X = p4.X - width;
            Line l6 = new Line(pp1, pp2);

            pp1.Y = p5.Y + height / 2;
            pp1.X = p4.X - width;
            pp2.Y = p5.Y - height / 2;
            pp2.X = p4.X - width;
            Line l7 = new Line(pp1, pp2);

            Polyspline flow = new Polyspline();
            flow.AddToTail(l1);
            flow.AddToTail(l2);
            flow.AddToTail(l3);
            flow.AddToTail(l4);
            flow.AddToTail(l5);
            flow.AddToTail(l6);
            flow.AddToTail(l7);
            flow.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, flow);
            Rendering.DrawGeometryPrimitive(engine, flow);

            // heightD·5 equals the full height, so r3 starts one trunnion width above the top and
            // ends one width below the bottom. It is one width wide and sits three widths in from
            // the right edge.
            Rectangle2D r3 = new Rectangle2D(p5.X - 3 * width, p2.Y - width, width, heightD * 5 + 2 * width);
            Rendering.FillRectangle(engine, r3);
            Rendering.DrawRectangle(engine, r3);
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Called when the element is added to the diagram: positions and colors the connection points
        /// and sets the position of the equipment tag.
        /// </summary>
        /// <param name="document">The document.</param>
        protected override void OnAddToDiagram(Document document)
        {
            // Positions are computed from the current bounding rectangle, and the points are
            // colored only after they have been placed.
            base.OnAddToDiagram(document);

            PositionConnectionPoints();

            ColorAllConnectionPoints();

            EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the friendly process name.
        /// </summary>
        [Browsable(false)]
        override public string FriendlyProcessName
        {
            get
            {
                // The same text is returned for the short and the full friendly name.
                // Browsable(false) keeps these read-only names out of the property grid.
                return "Semi-autogeneous Mill";
            }
        }

        /// <summary>
        /// Gets the friendly full process name.
        /// </summary>
        [Browsable(false)]
        override public string FriendlyFullProcessName
        {
            get
            {
                return "Semi-autogeneous Mill";
            }
        }

        /// <summary>
        /// Gets the equipment code.
        /// </summary>
        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                // This three-letter code is the equipment code reported for this element type.
                return ("MSG");
            }
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Positions the connection points.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            // Nothing is positioned when there is no Inlet point, even if the other points exist.
            if (ConnectionPoints.Contains("Inlet"))
            {
                // In block drawing the shared block layout is used instead of the symbol-relative
                // offsets below.
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }

                Point2D offset = new Point2D();

                if (ConnectionPoints.Contains("Inlet"))
                {
                    // The offsets use a 125-unit horizontal and 75-unit vertical scale: x = 5/125
                    // = 0.04 of the width and y = 20/75 ≈ 0.267 of the height. At the default size
                    // this is an offset of about (0.112 m, 0.533 m).
                    offset.X = BoundingRectangle.Width / 125.0 * 5.0;
                    offset.Y = BoundingRectangle.Height / 75.0 * 20;
                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Free;
                    ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
                }

                if (ConnectionPoints.Contains("Recirculating Load"))
                {
                    // x is 15/125 = 0.12 of the width, 0.336 m at the default size, at the same
                    // height as the inlet.
                    offset.X = BoundingRectangle.Width / 125.0 * 15.0;
                    offset.Y = BoundingRectangle.Height / 75.0 * 20;
                    ConnectionPoints["Recirculating Load"].PositionType = ElementPointPositionType.Free;
                    ConnectionPoints["Recirculating Load"].Offset = (Point2DExtended)(offset);
                }

                if (ConnectionPoints.Contains("Outlet"))
                {
                    // Both offsets are multiplied by 0.0, so the outlet sits exactly at the middle
                    // of the right side.
                    offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                    offset.Y = BoundingRectangle.Height * 0.0;
                    ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.MiddleRight;
                    ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);
                    ConnectionPoints["Outlet"].Product = "Mill Product";
                }
            }
        }
        #endregion
    }
}
