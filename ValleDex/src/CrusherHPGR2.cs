/*
 * Draws the diagram symbol of a high pressure grinding roll crusher element and places its inlet
 * and outlet connection points. The symbol is laid out on a 77 by 68 grid. DrawSymbol turns the
 * bounding rectangle into one grid unit across and one down, then passes these and the top-left
 * corner to each part drawer. The parts are drawn in a fixed order (chute, body, side, arms,
 * dampeners, left roller, right roller), so later fills cover earlier ones. Both rollers get their
 * teeth from Tooth, a small square that is rotated and moved into place. Serialization adds only a
 * version marker, and connection points are set up when the element is added to a diagram.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// Adds drawing, display names and connection-point placement to CrusherBase; all process state
    /// and serialized data beyond the version marker come from the base class.
    /// </summary>
    [CustomElementType("CrusherHPGR2", "Syterix", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    class CrusherHPGR2 : CrusherBase, IGradationCurves
    {

        /// <summary>
        /// The default height is 2 × 68/77 ≈ 1.766 cm, so the box keeps the 77:68 grid ratio and
        /// one grid unit is 2/77 ≈ 0.026 cm in both directions.
        /// </summary>
        public CrusherHPGR2()
        {
            this.Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Centimeter), new MeasurementUnit(2.0 * 68.0 / 77.0, MeasurementUnitType.Centimeter));
            // The element's behavior protection is set to Size.
            Behavior.Protection = Protection.Size;
        }

        /// <summary>
        /// Restores the element from an archive; this class has no fields of its own, so the base
        /// constructor does all the reading.
        /// </summary>
        [Description("Constructor.")]
        protected CrusherHPGR2(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        #region Serialization

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // This version must match the one read in DeserializeObjectInfo, and it is written
            // after the base data, in the same order it is read back.
            archive.WriteVersion(2, 0, 0, 8);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 8);
        }

        #endregion

        /// <summary>
        /// No fields are added here, so cloning only needs the base copy.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        /// <summary>
        /// The symbol is drawn only for the standard drawing selection, and before the base shape,
        /// so whatever the base draws appears on top of it.
        /// </summary>
        protected override void DrawShape(IRenderEngine engine)
        {
            if (this.DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }

            base.DrawShape(engine);
        }

        /// <summary>
        /// The part order matters because each fill paints over what is already there; the rollers
        /// come last so their teeth stay visible over the body and arms.
        /// </summary>
        void DrawSymbol(IRenderEngine engine)
        {
            Point2D tl = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);

            MeasurementUnit width = BoundingRectangle.Width;
            MeasurementUnit height = BoundingRectangle.Height;

            // With the default 2 cm width, unitWidth = 2/77 ≈ 0.026 cm, and every coordinate below
            // is a multiple of these units.
            MeasurementUnit unitWidth = width / 77.0;
            MeasurementUnit unitHeight = height / 68;

            DrawChute(engine, tl, unitWidth, unitHeight);

            DrawBody(engine, tl, unitWidth, unitHeight);

            DrawSide(engine, tl, unitWidth, unitHeight);

            DrawSlidingArms(engine, tl, unitWidth, unitHeight);

            DrawDampeners(engine, tl, unitWidth, unitHeight);

            DrawRollers1(engine, tl, unitWidth, unitHeight);

            DrawRollers2(engine, tl, unitWidth, unitHeight);
        }

        /// <summary>
        /// Right roller: a circle of radius 10 width units whose left edge is at x = 48, 2 units
        /// right of the left roller's right edge at 46, with its vertical center at y = 43.
        /// </summary>
        private void DrawRollers2(IRenderEngine engine, Point2D tl, MeasurementUnit unitWidth, MeasurementUnit unitHeight)
        {
            Point2D ctl = new Point2D();

            MeasurementUnit rd = 10.0 * unitWidth;

            ctl.X = tl.X + 48.0 * unitWidth;
            ctl.Y = tl.Y + 43.0 * unitHeight - rd;

            Rectangle2D rect = new Rectangle2D(ctl.X, ctl.Y, 2 * rd, 2 * rd);

            Arc rl = new Arc(rect, 0, 360);

            Rendering.FillGeometryPrimitive(engine, rl);
            Rendering.DrawGeometryPrimitive(engine, rl);

            Point2D c = rect.Center;

            // The roller center is taken relative to the top-left corner, because the tooth is
            // built at that corner and has to be moved from there; dividing by 1.0 leaves the
            // value unchanged.
            Point2D offset0 = new Point2D((c.X - tl.X) / 1.0, (c.Y - tl.Y) / 1.0);

            for (int i = 0; i < 20; i++)
            {
                // The 20 teeth are 18° apart, and the extra 9° sets them halfway between the left
                // roller's teeth at 0°, 18°, 36° and so on.
                Angle a = new Angle(18.0 * i + 9.0, AngleUnitType.Degree);

                TransformOperationQueue queue = new TransformOperationQueue();
                // The transforms run in queue order: spin the tooth about the corner it was built
                // at, move it to the roller center, then push it out along angle a by the radius.
                queue.Enqueue(new TransformRotate(a, tl));
                queue.Enqueue(new TransformTranslate(offset0));
                // rd.Millimeter / 10 gives the radius in centimeters. With the default size, rd ≈
                // 2.597 mm, so at a = 9° the tooth moves about (0.2565, 0.0406) cm from the
                // center.
                queue.Enqueue(new TransformTranslate(new Point2D(rd.Millimeter / 10.0 * Math.Cos(a.Radian), rd.Millimeter / 10.0 * Math.Sin(a.Radian), MeasurementUnitType.Centimeter)));

                // A new tooth is built each time and transformed twice, once for the fill and once
                // for the outline.
                Polyspline t = this.Tooth(engine);

                using(Style s = new Style())
                {
                    // The temporary style starts from the element's style; only the fill and
                    // outline weight are then changed, giving gray teeth with 0.4 mm outlines.
                    Style.CopyValue(s);

                    s.FillProperties.Type = FillType.Solid;
                    s.FillProperties.Color = Color.Gray;
                    s.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.4, MeasurementUnitType.Millimeter));

                    engine.Graphics.SetStyle(s);

                    Rendering.FillGeometryPrimitive(engine, t.Transform(queue));
                    Rendering.DrawGeometryPrimitive(engine, t.Transform(queue));

                    // The element style is restored so that later parts are not drawn gray.
                    engine.Graphics.SetStyle(this.Style);
                }
            }
        }

        /// <summary>
        /// Left roller: same radius as the right one, with its right edge at x = 46, so its left
        /// edge is at 26, and its vertical center at y = 43. Its teeth sit at 0°, 18°, …, 342°.
        /// </summary>
        private void DrawRollers1(IRenderEngine engine, Point2D tl, MeasurementUnit unitWidth, MeasurementUnit unitHeight)
        {
            Point2D ctl = new Point2D();

            MeasurementUnit rd = 10.0 * unitWidth;

            ctl.X = tl.X + 46.0 * unitWidth - 2.0 * rd;
            ctl.Y = tl.Y + 43.0 * unitHeight - rd;

            Rectangle2D rect = new Rectangle2D(ctl.X, ctl.Y, 2 * rd, 2 * rd);

            Arc rl = new Arc(rect, 0, 360);

            Rendering.FillGeometryPrimitive(engine, rl);
            Rendering.DrawGeometryPrimitive(engine, rl);

            Point2D c = rect.Center;

            Point2D offset0 = new Point2D((c.X - tl.X) / 1.0, (c.Y - tl.Y) / 1.0);

            for (int i = 0; i < 20; i++)
            {
                Angle a = new Angle(18.0 * i, AngleUnitType.Degree);

                TransformOperationQueue queue = new TransformOperationQueue();
                queue.Enqueue(new TransformRotate(a, tl));
                queue.Enqueue(new TransformTranslate(offset0));
                queue.Enqueue(new TransformTranslate(new Point2D(rd.Millimeter / 10.0 * Math.Cos(a.Radian), rd.Millimeter / 10.0 * Math.Sin(a.Radian), MeasurementUnitType.Centimeter)));
                
                Polyspline t = this.Tooth(engine);

                using (Style s = new Style())
                {
                    Style.CopyValue(s);

                    s.FillProperties.Type = FillType.Solid;
                    s.FillProperties.Color = Color.Gray;
                    s.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.4, MeasurementUnitType.Millimeter));

                    engine.Graphics.SetStyle(s);

                    Rendering.FillGeometryPrimitive(engine, t.Transform(queue));
                    Rendering.DrawGeometryPrimitive(engine, t.Transform(queue));

                    engine.Graphics.SetStyle(this.Style);
                }
            }
        }

        /// <summary>
        /// Draws two identical dampeners, the upper at y = 34 and the lower at y = 45, each from
        /// three white rectangles with 0.5 mm outlines placed left to right.
        /// </summary>
        private void DrawDampeners(IRenderEngine engine, Point2D tl, MeasurementUnit unitWidth, MeasurementUnit unitHeight)
        {
            using (Style s = new Style())
            {
                Style.CopyValue(s);

                s.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.5, MeasurementUnitType.Millimeter));
                s.FillProperties.Color = Color.White;

                engine.Graphics.SetStyle(s);

                Point2D ctl = new Point2D();

                ctl.X = tl.X + 10.0 * unitWidth;
                ctl.Y = tl.Y + 34.0 * unitHeight;

                // The first block spans x 10–19 and y 34–42.
                Rectangle2D r1 = new Rectangle2D(ctl.X, ctl.Y, 9.0 * unitWidth, 8.0 * unitHeight);

                Rendering.FillGeometryPrimitive(engine, r1);
                Rendering.DrawGeometryPrimitive(engine, r1);

                ctl.X = ctl.X + 9.0 * unitWidth;
                // The middle block is 1 unit lower and 6 tall, so it sits centered in the
                // 8-unit-tall first block: y 35–41, x 19–21.5.
                ctl.Y = ctl.Y + 1.0 * unitHeight;

                Rectangle2D r2 = new Rectangle2D(ctl.X, ctl.Y, 2.5 * unitWidth, 6 * unitHeight);

                Rendering.FillGeometryPrimitive(engine, r2);
                Rendering.DrawGeometryPrimitive(engine, r2);

                ctl.X = ctl.X + 2.5 * unitWidth;
                // The end cap starts 1.5 units above the middle block and is 9 tall (y 33.5–42.5),
                // so it sticks out half a unit above and below the first block.
                ctl.Y = ctl.Y - 1.5 * unitHeight;

                Rectangle2D r3 = new Rectangle2D(ctl.X, ctl.Y, 1.5 * unitWidth, 9 * unitHeight);

                Rendering.FillGeometryPrimitive(engine, r3);
                Rendering.DrawGeometryPrimitive(engine, r3);

                ctl.X = tl.X + 10.0 * unitWidth;
                ctl.Y = tl.Y + 45.0 * unitHeight;

                Rectangle2D r21 = new Rectangle2D(ctl.X, ctl.Y, 9.0 * unitWidth, 8.0 * unitHeight);

                Rendering.FillGeometryPrimitive(engine, r21);
                Rendering.DrawGeometryPrimitive(engine, r21);

                ctl.X = ctl.X + 9.0 * unitWidth;
                ctl.Y = ctl.Y + 1.0 * unitHeight;

                Rectangle2D r22 = new Rectangle2D(ctl.X, ctl.Y, 2.5 * unitWidth, 6 * unitHeight);

                Rendering.FillGeometryPrimitive(engine, r22);
                Rendering.DrawGeometryPrimitive(engine, r22);

                ctl.X = ctl.X + 2.5 * unitWidth;
                ctl.Y = ctl.Y - 1.5 * unitHeight;

                Rectangle2D r23 = new Rectangle2D(ctl.X, ctl.Y, 1.5 * unitWidth, 9 * unitHeight);

                Rendering.FillGeometryPrimitive(engine, r23);
                Rendering.DrawGeometryPrimitive(engine, r23);

                // The element style is restored before the temporary style is disposed, so later
                // parts keep the element's own look.
                engine.Graphics.SetStyle(Style);
            }
        }

        /// <summary>
        /// Draws two horizontal bars, each 7 units tall, with round pins near their ends: the upper
        /// bar covers x 6–64 and y 23–30, the lower bar covers x 6–73 and y 56–63.
        /// </summary>
        private void DrawSlidingArms(IRenderEngine engine, Point2D tl, MeasurementUnit unitWidth, MeasurementUnit unitHeight)
        {
            Point2D ctl = new Point2D();
            Point2D itl = new Point2D();

            ctl.X = tl.X + 6.0 * unitWidth;
            ctl.Y = tl.Y + 23.0 * unitHeight;

            Rectangle2D r1 = new Rectangle2D(ctl.X, ctl.Y, 58.0 * unitWidth, 7.0 * unitHeight);

            Rendering.FillGeometryPrimitive(engine, r1);
            Rendering.DrawGeometryPrimitive(engine, r1);

            // Here rd is the pin diameter, 4 height units, because it is used as both sides of the
            // circle's bounding square.
            MeasurementUnit rd = unitHeight * 4;

            // A pin center sits half the bar height (3.5 height units) in from the bar's end and
            // top edge. Subtracting rd/2 turns that center into the circle's top-left corner.
            itl.X = ctl.X + 7.0 * unitHeight / 2.0 - rd / 2.0;
            itl.Y = ctl.Y + 7.0 * unitHeight / 2.0 - rd / 2.0;

            Arc ir1 = new Arc(new Rectangle2D(itl.X, itl.Y, rd, rd), 0, 360);

            Rendering.FillGeometryPrimitive(engine, ir1);
            Rendering.DrawGeometryPrimitive(engine, ir1);

            // The upper bar's right pin is placed 3.5 units in from x = 64, the end of the upper
            // bar, so its center is at x = 60.5.
            itl.X = tl.X + 64.0 * unitWidth - 7.0 * unitHeight / 2.0 - rd / 2.0;
            itl.Y = tl.Y + 23.0 * unitHeight + 7.0 * unitHeight / 2.0 - rd / 2.0;

            Arc ir2 = new Arc(new Rectangle2D(itl.X, itl.Y, rd, rd), 0, 360);

            Rendering.FillGeometryPrimitive(engine, ir2);
            Rendering.DrawGeometryPrimitive(engine, ir2);

            ctl.X = tl.X + 6.0 * unitWidth;
            ctl.Y = tl.Y + 56.0 * unitHeight;

            Rectangle2D r2 = new Rectangle2D(ctl.X, ctl.Y, 67.0 * unitWidth, 7.0 * unitHeight);

            Rendering.FillGeometryPrimitive(engine, r2);
            Rendering.DrawGeometryPrimitive(engine, r2);

            itl.X = tl.X + 6.0 * unitWidth + 7.0 * unitHeight / 2.0 - rd / 2.0;
            itl.Y = tl.Y + 56.0 * unitHeight + 7.0 * unitHeight / 2.0 - rd / 2.0;

            Arc ir3 = new Arc(new Rectangle2D(itl.X, itl.Y, rd, rd), 0, 360);

            Rendering.FillGeometryPrimitive(engine, ir3);
            Rendering.DrawGeometryPrimitive(engine, ir3);

            // The lower bar's right pin is also placed relative to x = 64, not to the lower bar's
            // end at 73.
            itl.X = tl.X + 64.0 * unitWidth - 7.0 * unitHeight / 2.0 - rd / 2.0;
            itl.Y = tl.Y + 56.0 * unitHeight + 7.0 * unitHeight / 2.0 - rd / 2.0;

            Arc ir4 = new Arc(new Rectangle2D(itl.X, itl.Y, rd, rd), 0, 360);

            Rendering.FillGeometryPrimitive(engine, ir4);
            Rendering.DrawGeometryPrimitive(engine, ir4);
        }

        /// <summary>
        /// Draws the left-hand frame as a closed six-sided shape through (0,36), (0,50), (6,63),
        /// (13,63), (13,23), (6,23) and back to (0,36).
        /// </summary>
        private void DrawSide(IRenderEngine engine, Point2D tl, MeasurementUnit unitWidth, MeasurementUnit unitHeight)
        {
            Polyspline polyspline = new Polyspline();

            Point2D p0 = new Point2D();
            Point2D p1 = new Point2D();

            Line l = new Line();

            p0.X = tl.X + 0.0 * unitWidth;
            p0.Y = tl.Y + 36.0 * unitHeight;

            p1.X = p0.X + 0.0 * unitWidth;
            p1.Y = p0.Y + 14.0 * unitHeight;

            l = new Line(p0, p1);
            polyspline.AddToTail(l);
            p0 = p1;

            p1.X = p0.X + 6.0 * unitWidth;
            p1.Y = p0.Y + 13.0 * unitHeight;

            l = new Line(p0, p1);
            polyspline.AddToTail(l);
            p0 = p1;

            p1.X = p0.X + 7.0 * unitWidth;
            p1.Y = p0.Y + 0.0 * unitHeight;

            l = new Line(p0, p1);
            polyspline.AddToTail(l);
            p0 = p1;

            p1.X = p0.X + 0.0 * unitWidth;
            p1.Y = p0.Y - 40.0 * unitHeight;

            l = new Line(p0, p1);
            polyspline.AddToTail(l);
            p0 = p1;

            p1.X = p0.X - 7.0 * unitWidth;
            p1.Y = p0.Y + 0.0 * unitHeight;

            l = new Line(p0, p1);
            polyspline.AddToTail(l);
            p0 = p1;

            p1.X = p0.X - 6.0 * unitWidth;
            p1.Y = p0.Y + 13.0 * unitHeight;

            l = new Line(p0, p1);
            polyspline.AddToTail(l);

            polyspline.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, polyspline);
            Rendering.DrawGeometryPrimitive(engine, polyspline);
        }

        /// <summary>
        /// Draws the main body as an octagon through (38,68), (58,68), (77,49), (77,35), (69,27),
        /// (27,27), (19,35), (19,49). It is the only part that reaches the right edge (x = 77) and
        /// the bottom edge (y = 68) of the grid.
        /// </summary>
        private void DrawBody(IRenderEngine engine, Point2D tl, MeasurementUnit unitWidth, MeasurementUnit unitHeight)
        {
            Polyspline polyspline = new Polyspline();

            Point2D p0 = new Point2D();
            Point2D p1 = new Point2D();

            Line l = new Line();

            p0.X = tl.X + unitWidth * 38.0;
            p0.Y = tl.Y + 68.0 * unitHeight;

            p1.X = p0.X + 20.0 * unitWidth;
            p1.Y = p0.Y;

            l = new Line(p0, p1);
            polyspline.AddToTail(l);

            p0 = p1;
            p1.X = p0.X + 19.0 * unitWidth;
            p1.Y = p0.Y - 19.0 * unitHeight;

            l = new Line(p0, p1);
            polyspline.AddToTail(l);

            p0 = p1;
            p1.X = p0.X + 0.0 * unitWidth;
            p1.Y = p0.Y - 14.0 * unitHeight;

            l = new Line(p0, p1);
            polyspline.AddToTail(l);

            p0 = p1;
            p1.X = p0.X - 8.0 * unitWidth;
            p1.Y = p0.Y - 8.0 * unitHeight;

            l = new Line(p0, p1);
            polyspline.AddToTail(l);

            p0 = p1;
            p1.X = p0.X - 42.0 * unitWidth;
            p1.Y = p0.Y - 0.0 * unitHeight;

            l = new Line(p0, p1);
            polyspline.AddToTail(l);

            p0 = p1;
            p1.X = p0.X - 8.0 * unitWidth;
            p1.Y = p0.Y + 8.0 * unitHeight;

            l = new Line(p0, p1);
            polyspline.AddToTail(l);

            p0 = p1;
            p1.X = p0.X - 0.0 * unitWidth;
            p1.Y = p0.Y + 14.0 * unitHeight;

            l = new Line(p0, p1);
            polyspline.AddToTail(l);

            p0 = p1;
            p1.X = p0.X + 19.0 * unitWidth;
            p1.Y = p0.Y + 19.0 * unitHeight;

            l = new Line(p0, p1);
            polyspline.AddToTail(l);
            polyspline.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, polyspline);
            Rendering.DrawGeometryPrimitive(engine, polyspline);
        }

        /// <summary>
        /// Draws the feed chute as a trapezoid: 26 units wide at the top edge (x 34–60) and
        /// narrowing to 10 units at y = 29 (x 42–52).
        /// </summary>
        private void DrawChute(IRenderEngine engine, Point2D tl, MeasurementUnit unitWidth, MeasurementUnit unitHeight)
        {
            Polyspline polyspline = new Polyspline();

            Point2D p0 = new Point2D();
            Point2D p1 = new Point2D();

            Line l = new Line();

            p0.X = tl.X + unitWidth * 34.0;
            p0.Y = tl.Y;

            p1.X = p0.X + 26.0 * unitWidth;
            p1.Y = p0.Y;

            l = new Line(p0, p1);
            polyspline.AddToTail(l);

            p0 = p1;
            p1.X = p0.X - 8.0 * unitWidth;
            p1.Y = p0.Y + unitHeight * 29.0;

            l = new Line(p0, p1);
            polyspline.AddToTail(l);

            p0 = p1;
            p1.X = p0.X - 10.0 * unitWidth;
            p1.Y = p0.Y;

            l = new Line(p0, p1);
            polyspline.AddToTail(l);

            p0 = p1;
            p1.X = p0.X - 8.0 * unitWidth;
            p1.Y = p0.Y - unitHeight * 29.0;

            l = new Line(p0, p1);
            // The last side ends at (34,0), where the first side starts, so it is added at the
            // head rather than the tail, which keeps the outline one continuous path from that
            // corner.
            polyspline.AddToHead(l);

            polyspline.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, polyspline);
            Rendering.DrawGeometryPrimitive(engine, polyspline);
        }
        
        /// <summary>
        /// Builds one tooth as a square 1.5% of the bounding width by 1.5% of its height, about
        /// 1.155 grid units each way. Its corner is at the bounding top-left, which is the point
        /// the rollers rotate it around.
        /// </summary>
        Polyspline Tooth(IRenderEngine engine)
        {
            Point2D p = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);

            MeasurementUnit rw = this.BoundingRectangle.Width * 0.015;
            MeasurementUnit rh = this.BoundingRectangle.Height * 0.015;

            Point2D p0 = new Point2D();
            Point2D p1 = new Point2D();

            Polyspline polyspline = new Polyspline();

            Line l = new Line();

            p0.X = p.X;
            p0.Y = p.Y;
            p1.X = p0.X + rw;
            p1.Y = p0.Y;

            l = new Line(p0, p1);
            polyspline.AddToTail(l);

            p0 = p1;
            p1.X = p0.X;
            p1.Y = p0.Y + rh;

            l = new Line(p0, p1);
            polyspline.AddToTail(l);

            p0 = p1;
            p1.X = p0.X - rw;
            p1.Y = p0.Y;

            l = new Line(p0, p1);
            polyspline.AddToTail(l);

            p0 = p1;
            p1.X = p0.X;
            p1.Y = p0.Y - rh;

            l = new Line(p0, p1);
            polyspline.AddToTail(l);

            polyspline.CloseFigure();

            return polyspline;
        }

        /// <summary>
        /// The base setup runs first; the points are then positioned and colored in that order.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            this.PositionConnectionPoints();
            this.ColorAllConnectionPoints();
        }

        /// <summary>
        /// Hidden from the property grid; both names give the same fixed text.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return "High Pressure Grinding Roll";
            }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "High Pressure Grinding Roll";
            }
        }

        /// <summary>
        /// The equipment code is a fixed three-letter code, hidden from the property grid.
        /// </summary>
        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "CRH";
            }
        }

        /// <summary>
        /// If there is no Inlet point, the method returns before touching anything, so an Outlet is
        /// positioned only when an Inlet exists. Block drawing uses its own layout.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            if(!this.ConnectionPoints.Contains("Inlet"))
                return;

            if (this.DrawAsBlock)
                PositionConnectionPointsDrawAsABlock();
            else
            {
                Point2D vector=new Point2D();	// set the direction to display the connectionpoint

                if (this.ConnectionPoints.Contains("Inlet"))
                {
                    // 47/77 of the width is the middle of the chute's top edge (x 34–60 on the
                    // grid). At the default 2 cm width this is about 1.221 cm from the left edge,
                    // and the zero Y keeps the point on the top edge.
                    vector.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 47.0 / 77.0;
                    vector.Y = (BoundingRectangle.Top - BoundingRectangle.Top) * 0.0;
                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.RelativeToElementTopLeft;
                    ConnectionPoints["Inlet"].Offset = (Point2DExtended)(vector);
                }

                if (this.ConnectionPoints.Contains("Outlet"))
                {
                    // The outlet uses the same 47/77 horizontal offset but is measured from the
                    // bottom-left, so with zero Y it sits on the bottom edge below the inlet, just
                    // inside the body's bottom edge (x 38–58).
                    vector.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 47.0 / 77.0;
                    vector.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.0;
                    ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.RelativeToElementBottomLeft;
                    ConnectionPoints["Outlet"].Offset = (Point2DExtended)(vector);

                    // The outlet's product name is set each time the points are positioned.
                    this.ConnectionPoints["Outlet"].Product = "HPGR Product";
                }
            }
        }
    }
}
