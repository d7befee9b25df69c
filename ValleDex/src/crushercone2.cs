/*
 * Draws a cone crusher as a diagram element, saves and loads it with a version marker, and places
 * its inlet and outlet connection points. When the drawing mode is Standard, DrawShape calls
 * DrawSymbol. DrawSymbol divides the bounding box into a grid 130 units wide and 125 units tall,
 * then calls the part helpers in a fixed back-to-front order. It swaps in a temporary dashed style
 * for the cone and a white-fill style for the flanges, and puts the element's own style back after
 * each. When the element joins a diagram, its connection points are positioned and coloured,
 * either by the block layout or by anchoring them to the left corners.
 */
using System;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using System.ComponentModel;
using System.Drawing;

namespace ValleDex
{
	/// <summary>
	/// The class declares no fields of its own, so its serialization, deserialization and cloning
	/// overrides add only a version marker on top of what CrusherBase handles.
	/// </summary>
	[CustomElementType("CrusherCone2", "Tobin", "Steady State"),
    TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]
    internal class CrusherCone2 : CrusherBase
    {
        /// <summary>
        /// Sets the default size to 1.65 m wide by 1.5 m tall, a width-to-height ratio of 1.1. On
        /// the drawing grid this gives dx = 1.65 / 130 ≈ 0.0127 m and dy = 1.5 / 125 = 0.012 m, so
        /// one grid unit is slightly wider than it is tall.
        /// </summary>
        public CrusherCone2()
            : base()
        {
            this.Size = new Size2D(new MeasurementUnit(1.65, MeasurementUnitType.Meter), 
                                                        new MeasurementUnit(1.5, MeasurementUnitType.Meter));
        }

        /// <summary>
        /// Used when loading. All stored data is read by the base constructor, because this class
        /// keeps no state of its own.
        /// </summary>
        [Description("Constructor.")]
        protected CrusherCone2(StructuredDeserializationArchive archive)
        : base(archive)
        { }

        /// <summary>
        /// The base part is written first and the version marker follows it. DeserializeObjectInfo
        /// reads in the same order with the same four numbers, so the two overrides must be changed
        /// together.
        /// </summary>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 8);
        }

        /// <summary>
        /// Mirrors SerializeObjectInfo: the base part is read first, then the same version numbers
        /// that the writer emitted.
        /// </summary>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 8);
        }

        /// <summary>
        /// Only forwards to the base, because the base holds everything that needs copying.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        /// <summary>
        /// The base drawing runs in every mode and runs after the symbol, so whatever the base
        /// draws lands on top of the crusher picture. The symbol itself appears only in Standard
        /// mode.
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
        /// Every helper receives the top-left corner and the unit sizes dx and dy, and places its
        /// shapes in grid units counted from that corner. Horizontal centring uses width / 2, which
        /// equals 65 units. The order is back to front. The head, top section, body and bottom
        /// section come first. The dashed cone is drawn over the body. The springs follow. The
        /// white flanges go last, so they cover the edges of the sections and the spring tops they
        /// overlap.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D tl = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);

            MeasurementUnit w = this.BoundingRectangle.Width;
            MeasurementUnit h = this.BoundingRectangle.Height;

            // Example at the default size: w = 1.65 m gives dx ≈ 0.01269 m, and h = 1.5 m gives dy
            // = 0.012 m. A part placed at dy * 98 therefore starts 1.176 m below the top edge.
            MeasurementUnit dx = w / 130;
            MeasurementUnit dy = h / 125;

            DrawHead(engine, tl, dx, dy);
            DrawTopSection(engine, tl, dx, dy);
            DrawBodySection(engine, tl, dx, dy);
            DrawBottomSection(engine, tl, dx, dy);

            using (Style st = new Style())
            {
                this.Style.CopyValue(st);
                st.OutlineProperties.DashStyle = LineDashStyle.Dash;
                engine.Graphics.SetStyle(st);

                DrawCone(engine, tl, dx, dy);

                engine.Graphics.SetStyle(this.Style);
            }

            DrawOuterSprings(engine, tl, dx, dy);
            DrawMiddleSprings(engine, tl, dx, dy);

            // A solid white fill makes each flange band opaque. Because these bands are drawn
            // last, they hide the parts of the springs and sections underneath them.
            using (Style st = new Style())
            {
                this.Style.CopyValue(st);
                st.FillProperties.Type = FillType.Solid;
                st.FillProperties.Color = Color.White;
                engine.Graphics.SetStyle(st);

                DrawTopFlange(engine, tl, dx, dy);
                DrawMiddleFlanges(engine, tl, dx, dy);
                DrawBottomFlange(engine, tl, dx, dy);

                engine.Graphics.SetStyle(this.Style);
            }
        }

        /// <summary>
        /// Builds a symmetric trapezoid that widens downward. Its top edge is 8 units long, centred
        /// at y = 28, running from centre − 4 to centre + 4. The right side runs 45 units out and
        /// 55 units down to centre + 49 at y = 83. The bottom edge is 8 + 90 = 98 units long and
        /// ends at centre − 49. The left side climbs back up to centre − 4, y = 28, so the figure
        /// closes where it started.
        /// </summary>
        private void DrawCone(IRenderEngine engine, Point2D tl, MeasurementUnit dx, MeasurementUnit dy)
        {
            MeasurementUnit width = this.BoundingRectangle.Width;
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Line l1 = new Line();

            MeasurementUnit flangeWidth = dx * 114;
            Polyspline s = new Polyspline();

            flangeWidth = dx * 8;
            p1.X = tl.X + width / 2 - flangeWidth / 2;
            p1.Y = tl.Y + dy * 28;
            p2.X = p1.X + flangeWidth;
            p2.Y = p1.Y;
            l1 = new Line(p1, p2);
            s.AddToTail(l1);

            // Each segment starts where the previous one ended. Copying p2 into p1 keeps the
            // outline continuous, which the fill needs in order to enclose a single area.
            p1.X = p2.X;
            p1.Y = p2.Y;
            p2.X = p1.X + dx * 45;
            p2.Y = p1.Y + dy * 55;
            l1 = new Line(p1, p2);
            s.AddToTail(l1);

            p1.X = p2.X;
            p1.Y = p2.Y;
            p2.X = p1.X - flangeWidth - dx * 90;
            p2.Y = p1.Y;
            l1 = new Line(p1, p2);
            s.AddToTail(l1);

            p1.X = p2.X;
            p1.Y = p2.Y;
            p2.X = p1.X + dx * 45;
            p2.Y = p1.Y - dy * 55;
            l1 = new Line(p1, p2);
            s.AddToTail(l1);
            s.CloseFigure();

            // The fill comes before the outline, so the edge is painted over the fill and stays
            // visible. Every helper in this class uses the same pair of calls in this order.
            Rendering.FillGeometryPrimitive(engine, s);
            Rendering.DrawGeometryPrimitive(engine, s);
        }

        /// <summary>
        /// Draws a trapezoid that narrows downward, followed by two stacked blocks that run down to
        /// the bottom of the grid. The top edge is 124 units wide at y = 101, from centre − 62 to
        /// centre + 62. The right side steps 40 units in and 10 units down to centre + 22. The
        /// bottom edge is 124 − 80 = 44 units long, ending at centre − 22. The left side goes 40
        /// further left and 10 up, back to centre − 62 at y = 101.
        /// </summary>
        private void DrawBottomSection(IRenderEngine engine, Point2D tl, MeasurementUnit dx, MeasurementUnit dy)
        {
            MeasurementUnit width = this.BoundingRectangle.Width;
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Line l1 = new Line();
            MeasurementUnit flangeWidth = dx * 114;
            Polyspline s = new Polyspline();

            flangeWidth = dx * 124;
            p1.X = tl.X + width / 2 - flangeWidth / 2;
            p1.Y = tl.Y + dy * 101;
            p2.X = p1.X + flangeWidth;
            p2.Y = p1.Y;
            l1 = new Line(p1, p2);
            s.AddToTail(l1);

            p1.X = p2.X;
            p1.Y = p2.Y;
            p2.X = p1.X - dx * 40;
            p2.Y = p1.Y + dy * 10;
            l1 = new Line(p1, p2);
            s.AddToTail(l1);

            p1.X = p2.X;
            p1.Y = p2.Y;
            p2.X = p1.X - (flangeWidth - dx * 80);
            p2.Y = p1.Y;
            l1 = new Line(p1, p2);
            s.AddToTail(l1);

            p1.X = p2.X;
            p1.Y = p2.Y;
            // Adding −40 units moves left again, from centre − 22 to centre − 62, and rising 10
            // units returns to the trapezoid's first corner.
            p2.X = p1.X + -dx * 40;
            p2.Y = p1.Y - dy * 10;
            l1 = new Line(p1, p2);
            s.AddToTail(l1);
            s.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, s);
            Rendering.DrawGeometryPrimitive(engine, s);

            // This block is 44 units wide, from centre − 22 to centre + 22, and spans y = 111 to
            // 117. That places it right under the trapezoid's bottom edge.
            Rectangle2D r = new Rectangle2D(tl.X + width / 2 - dx * 22, tl.Y + dy * 111, dx * 44, dy * 6);
            Rendering.FillGeometryPrimitive(engine, r);
            Rendering.DrawGeometryPrimitive(engine, r);

            // This block is 36 units wide and spans y = 117 to 125, so its lower edge lies on the
            // bottom of the bounding box.
            Rectangle2D r2 = new Rectangle2D(tl.X + width / 2 - dx * 18, tl.Y + dy * 117, dx * 36, dy * 8);
            Rendering.FillGeometryPrimitive(engine, r2);
            Rendering.DrawGeometryPrimitive(engine, r2);

        }

        /// <summary>
        /// A band across the full width, 3 units tall, spanning y = 98 to 101. It sits between the
        /// end of the body section (98) and the start of the bottom section (101), and because it
        /// is drawn last with a white fill it covers the joint.
        /// </summary>
        private void DrawBottomFlange(IRenderEngine engine, Point2D tl, MeasurementUnit dx, MeasurementUnit dy)
        {
            MeasurementUnit width = this.BoundingRectangle.Width;
            Line l1 = new Line();
            MeasurementUnit flangeWidth = dx * 114;
            Rectangle2D r = new Rectangle2D(tl.X, tl.Y + dy * 98, width, dy * 3);
            Rendering.FillGeometryPrimitive(engine, r);
            Rendering.DrawGeometryPrimitive(engine, r);
        }

        /// <summary>
        /// A block 105 units wide spanning y = 47 to 98. Its top meets the lower middle flange and
        /// its bottom meets the bottom flange. The dashed cone is later drawn over it.
        /// </summary>
        private void DrawBodySection(IRenderEngine engine, Point2D tl, MeasurementUnit dx, MeasurementUnit dy)
        {
            MeasurementUnit width = this.BoundingRectangle.Width;
            MeasurementUnit flangeWidth = dx * 105;
            Rectangle2D r = new Rectangle2D(tl.X + width / 2 - flangeWidth / 2, tl.Y + dy * 47, flangeWidth, dy * 51);
            Rendering.FillGeometryPrimitive(engine, r);
            Rendering.DrawGeometryPrimitive(engine, r);
        }

        /// <summary>
        /// Two bands of 3 units each, stacked one on the other. The first is the full 130 units
        /// wide and spans y = 41 to 44. The second is 114 units wide, centred, and spans y = 44 to
        /// 47. Because the springs start at y = 44, the second band hides their tops.
        /// </summary>
        private void DrawMiddleFlanges(IRenderEngine engine, Point2D tl, MeasurementUnit dx, MeasurementUnit dy)
        {
            MeasurementUnit width = this.BoundingRectangle.Width;
            MeasurementUnit flangeWidth = dx * 130;
            Rectangle2D r = new Rectangle2D(tl.X + width / 2 - flangeWidth / 2, tl.Y + dy * 41, flangeWidth, dy * 3);
            Rendering.FillGeometryPrimitive(engine, r);
            Rendering.DrawGeometryPrimitive(engine, r);

            flangeWidth = dx * 114;
            Rectangle2D r1 = new Rectangle2D(tl.X + width / 2 - flangeWidth / 2, tl.Y + dy * 44, flangeWidth, dy * 3);
            Rendering.FillGeometryPrimitive(engine, r1);
            Rendering.DrawGeometryPrimitive(engine, r1);
        }

        /// <summary>
        /// Draws one spring at each side, and each spring is a thin rod standing on a wider block.
        /// On the left, the rod is 3 units wide, from x = 2 to 5, and spans y = 44 to 64. The block
        /// is 8 units wide, from x = 1 to 9, and spans y = 64 to 98. The right spring is measured
        /// back from width, so it mirrors the left one exactly: the rod runs from 125 to 128 and
        /// the block from 121 to 129.
        /// </summary>
        private void DrawOuterSprings(IRenderEngine engine, Point2D tl, MeasurementUnit dx, MeasurementUnit dy)
        {
            MeasurementUnit width = this.BoundingRectangle.Width;
            MeasurementUnit flangeWidth = dx * 130;
            Rectangle2D r = new Rectangle2D(tl.X + dx * 2, tl.Y + dy * 44, dx * 3, dy * 20);
            Rendering.FillGeometryPrimitive(engine, r);
            Rendering.DrawGeometryPrimitive(engine, r);

            // Measuring from width rather than from a fixed count of units keeps this spring flush
            // with the right edge at any element size.
            Rectangle2D r2 = new Rectangle2D(tl.X + width - dx * 5, tl.Y + dy * 44, dx * 3, dy * 20);
            Rendering.FillGeometryPrimitive(engine, r2);
            Rendering.DrawGeometryPrimitive(engine, r2);

            Rectangle2D r3 = new Rectangle2D(tl.X + dx * 1, tl.Y + dy * 64, dx * 8, dy * 34);
            Rendering.FillGeometryPrimitive(engine, r3);
            Rendering.DrawGeometryPrimitive(engine, r3);

            Rectangle2D r4 = new Rectangle2D(tl.X + width - dx * 9, tl.Y + dy * 64, dx * 8, dy * 34);
            Rendering.FillGeometryPrimitive(engine, r4);
            Rendering.DrawGeometryPrimitive(engine, r4);
        }

        /// <summary>
        /// Places two springs at one third and two thirds of a 99-unit span centred on the box. The
        /// span starts at 65 − 49.5 = 15.5 units, so the two positions fall at 15.5 + 33 = 48.5 and
        /// 15.5 + 66 = 81.5 units. Each rod is 3 units wide and each block 8 units wide, both
        /// centred on those positions. The vertical bands are the same as for the outer springs.
        /// </summary>
        private void DrawMiddleSprings(IRenderEngine engine, Point2D tl, MeasurementUnit dx, MeasurementUnit dy)
        {
            MeasurementUnit width = this.BoundingRectangle.Width;
            MeasurementUnit flangeWidth = dx * 99;
            MeasurementUnit springWidth = dx * 3;
            // Subtracting half the rod width centres the 3-unit rod on the one-third position. For
            // example, at 48.5 units the rod runs from 47 to 50.
            Rectangle2D r = new Rectangle2D(tl.X + width / 2 - flangeWidth / 2 + flangeWidth / 3 - springWidth / 2, tl.Y + dy * 44, springWidth, dy * 20);
            Rendering.FillGeometryPrimitive(engine, r);
            Rendering.DrawGeometryPrimitive(engine, r);

            Rectangle2D r2 = new Rectangle2D(tl.X + width / 2 - flangeWidth / 2 + (flangeWidth * 2) / 3 - springWidth / 2, tl.Y + dy * 44, springWidth, dy * 20);
            Rendering.FillGeometryPrimitive(engine, r2);
            Rendering.DrawGeometryPrimitive(engine, r2);

            // Subtracting 4 units centres the 8-unit block on the same one-third position as the
            // rod above it, giving 44.5 to 52.5.
            Rectangle2D r3 = new Rectangle2D(tl.X + width / 2 - flangeWidth / 2 + flangeWidth / 3 - dx * 4, tl.Y + dy * 64, dx * 8, dy * 34);
            Rendering.FillGeometryPrimitive(engine, r3);
            Rendering.DrawGeometryPrimitive(engine, r3);

            Rectangle2D r4 = new Rectangle2D(tl.X + width / 2 - flangeWidth / 2 + (flangeWidth * 2) / 3 - dx * 4, tl.Y + dy * 64, dx * 8, dy * 34);
            Rendering.FillGeometryPrimitive(engine, r4);
            Rendering.DrawGeometryPrimitive(engine, r4);
        }


        /// <summary>
        /// A block 105 units wide spanning y = 21 to 41. It starts just under the top flange and
        /// ends where the wide middle flange begins.
        /// </summary>
        private void DrawTopSection(IRenderEngine engine, Point2D tl, MeasurementUnit dx, MeasurementUnit dy)
        {
            MeasurementUnit width = this.BoundingRectangle.Width;
            MeasurementUnit flangeWidth = dx * 105;
            Rectangle2D r = new Rectangle2D(tl.X + width / 2 - flangeWidth / 2, tl.Y + dy * 21, flangeWidth, dy * 20);
            Rendering.FillGeometryPrimitive(engine, r);
            Rendering.DrawGeometryPrimitive(engine, r);

        }

        /// <summary>
        /// A band 120 units wide spanning y = 18 to 21, drawn last with a white fill. It covers the
        /// seam between the lower edge of the head (y = 18) and the top of the top section (y =
        /// 21).
        /// </summary>
        private void DrawTopFlange(IRenderEngine engine, Point2D tl, MeasurementUnit dx, MeasurementUnit dy)
        {
            MeasurementUnit width = this.BoundingRectangle.Width;
            MeasurementUnit flangeWidth = dx * 120;
            Rectangle2D r = new Rectangle2D(tl.X + width / 2 - flangeWidth / 2, tl.Y + dy * 18, flangeWidth, dy * 3);
            Rendering.FillGeometryPrimitive(engine, r);
            Rendering.DrawGeometryPrimitive(engine, r);
        }

        /// <summary>
        /// The head has two parts. The first is a cap 45 units wide and 5 units tall at the top of
        /// the box. Below it comes a trapezoid that starts at the cap's full 45-unit width at y =
        /// 5. Each side moves 8 units inward over 13 units of height, so the trapezoid is 45 − 16 =
        /// 29 units wide at y = 18.
        /// </summary>
        private void DrawHead(IRenderEngine engine, Point2D tl, MeasurementUnit dx, MeasurementUnit dy)
        {
            MeasurementUnit width = this.BoundingRectangle.Width;
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Line l1 = new Line();
            MeasurementUnit flangeWidth = dx * 45;
            Rectangle2D r = new Rectangle2D(tl.X + width / 2 - flangeWidth / 2, tl.Y, flangeWidth, dy * 5);
            Rendering.FillGeometryPrimitive(engine, r);
            Rendering.DrawGeometryPrimitive(engine, r);

            Polyspline s = new Polyspline();
            p1.X = tl.X + width / 2 - flangeWidth / 2;
            p1.Y = tl.Y + dy * 5;
            p2.X = p1.X + flangeWidth;
            p2.Y = p1.Y;
            l1 = new Line(p1, p2);
            s.AddToTail(l1);

            p1.X = p2.X;
            p1.Y = p2.Y;
            p2.X = p1.X - dx * 8;
            p2.Y = p1.Y + dy * 13;
            l1 = new Line(p1, p2);
            s.AddToTail(l1);

            p1.X = p2.X;
            p1.Y = p2.Y;
            // The lower-left corner is computed from tl and the centring rather than from p1, so
            // the bottom edge ends exactly 8 units in from the cap's left edge.
            p2.X = tl.X + width / 2 - flangeWidth / 2 + dx * 8;
            p2.Y = p1.Y;
            l1 = new Line(p1, p2);
            s.AddToTail(l1);

            p1.X = p2.X;
            p1.Y = p2.Y;
            p2.X = tl.X + width / 2 - flangeWidth / 2;
            p2.Y = p1.Y - dy * 13;
            l1 = new Line(p1, p2);
            s.AddToTail(l1);
            s.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, s);
            Rendering.DrawGeometryPrimitive(engine, s);
        }

        /// <summary>
        /// A different symbol whose points are fixed fractions of the box width and height instead
        /// of grid units. At the default size, for example, P1.X = 0.425 × 1.65 m ≈ 0.701 m from
        /// the left edge. It draws a central outline crossed by rungs, two inner bands, a pair of
        /// mirrored side pieces, and an unfilled outline at the lower left.
        /// </summary>
        private void DrawSymbol1(IRenderEngine engine)
        {
            Point2D tl = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);

            MeasurementUnit w = this.BoundingRectangle.Width;
            MeasurementUnit h = this.BoundingRectangle.Height;

            Point2D P1 = new Point2D();
            Point2D P2 = new Point2D();
            Point2D P3 = new Point2D();
            Point2D P4 = new Point2D();
            Point2D P5 = new Point2D();
            Point2D P6 = new Point2D();
            Point2D P7 = new Point2D();
            Point2D P8 = new Point2D();
            Point2D P9 = new Point2D();
            Point2D P10 = new Point2D();
            Point2D P11 = new Point2D();
            Point2D P12 = new Point2D();
            Point2D P13 = new Point2D();
            Point2D P14 = new Point2D();
            Point2D P15 = new Point2D();
            Point2D P16 = new Point2D();
            Point2D P17 = new Point2D();
            Point2D P18 = new Point2D();
            Point2D P19 = new Point2D();
            Point2D P20 = new Point2D();
            Point2D P21 = new Point2D();
            Point2D P22 = new Point2D();
            Point2D P23 = new Point2D();
            Point2D P24 = new Point2D();
            Point2D P25 = new Point2D();
            Point2D P26 = new Point2D();
            Point2D P27 = new Point2D();
            Point2D P28 = new Point2D();
            Point2D P29 = new Point2D();
            Point2D P30 = new Point2D();
            Point2D P31 = new Point2D();
            Point2D P32 = new Point2D();
            Point2D P33 = new Point2D();
            Point2D P34 = new Point2D();
            Point2D P35 = new Point2D();
            Point2D P36 = new Point2D();
            Point2D P37 = new Point2D();
            Point2D P38 = new Point2D();
            Point2D P39 = new Point2D();
            Point2D P40 = new Point2D();
            Point2D P41 = new Point2D();
            Point2D P42 = new Point2D();
            Point2D P43 = new Point2D();
            Point2D P44 = new Point2D();
            Point2D P45 = new Point2D();
            Point2D P46 = new Point2D();
            Point2D P47 = new Point2D();
            Point2D P48 = new Point2D();
            Point2D P49 = new Point2D();
            Point2D P50 = new Point2D();
            Point2D P51 = new Point2D();
            Point2D P52 = new Point2D();
            Point2D P53 = new Point2D();
            Point2D P54 = new Point2D();
            Point2D P55 = new Point2D();
            Point2D P56 = new Point2D();
            Point2D P57 = new Point2D();
            Point2D P58 = new Point2D();
            Point2D P59 = new Point2D();
            Point2D P60 = new Point2D();
            Point2D P61 = new Point2D();
            Point2D P62 = new Point2D();
            Point2D P63 = new Point2D();
            Point2D P64 = new Point2D();
            Point2D P65 = new Point2D();
            Point2D P66 = new Point2D();
            Point2D P67 = new Point2D();
            Point2D P68 = new Point2D();

            // Points P1 to P20 trace the central outline. It climbs the left side from the bottom
            // (0.425w, h) to P9 at 0.175h, then runs to the top corners P10 and P11 at 0.35w and
            // 0.55w on the top edge. It descends the right side from P12 at 0.47w down to P20 at
            // (0.475w, h).
            P1.X = tl.X + w * 0.425;
            P1.Y = tl.Y + h;
            P2.X = tl.X + w * 0.425;
            P2.Y = tl.Y + h * 0.9;
            P3.X = tl.X + w * 0.40;
            P3.Y = tl.Y + h * 0.75;
            P4.X = tl.X + w * 0.40;
            P4.Y = tl.Y + h * 0.50;
            P5.X = tl.X + w * 0.425;
            P5.Y = tl.Y + h * 0.4;
            P6.X = tl.X + w * 0.425;
            P6.Y = tl.Y + h * 0.3;
            P7.X = tl.X + w * 0.43;
            P7.Y = tl.Y + h * 0.275;
            P8.X = tl.X + w * 0.43;
            P8.Y = tl.Y + h * 0.225;
            P9.X = tl.X + w * 0.43;
            P9.Y = tl.Y + h * 0.175;
            P10.X = tl.X + w * 0.35;
            P10.Y = tl.Y;
            P11.X = tl.X + w * 0.55;
            P11.Y = tl.Y;
            P12.X = tl.X + w * 0.47;
            P12.Y = tl.Y + h * 0.175;
            P13.X = tl.X + w * 0.47;
            P13.Y = tl.Y + h * 0.225;
            P14.X = tl.X + w * 0.47;
            P14.Y = tl.Y + h * 0.275;
            P15.X = tl.X + w * 0.475;
            P15.Y = tl.Y + h * 0.300;
            P16.X = tl.X + w * 0.475;
            P16.Y = tl.Y + h * 0.400;
            P17.X = tl.X + w * 0.500;
            P17.Y = tl.Y + h * 0.500;
            P18.X = tl.X + w * 0.500;
            P18.Y = tl.Y + h * 0.75;
            P19.X = tl.X + w * 0.475;
            P19.Y = tl.Y + h * 0.900;
            P20.X = tl.X + w * 0.475;
            P20.Y = tl.Y + h;
            // Points P21 to P26 belong to the inner band and P27 to P32 to the outer band. The
            // outer band sits higher, with its top at 0.20h instead of 0.30h, and reaches wider,
            // 0.20w to 0.70w instead of 0.25w to 0.65w.
            P21.X = tl.X + w * 0.40;
            P21.Y = tl.Y + h * 0.3;
            P22.X = tl.X + w * 0.37;
            P22.Y = tl.Y + h * 0.33;
            P23.X = tl.X + w * 0.25;
            P23.Y = tl.Y + h * 0.78;
            P24.X = tl.X + w * 0.50;
            P24.Y = tl.Y + h * 0.30;
            P25.X = tl.X + w * 0.53;
            P25.Y = tl.Y + h * 0.33;
            P26.X = tl.X + w * 0.65;
            P26.Y = tl.Y + h * 0.78;
            P27.X = tl.X + w * 0.40;
            P27.Y = tl.Y + h * 0.20;
            P28.X = tl.X + w * 0.37;
            P28.Y = tl.Y + h * 0.23;
            P29.X = tl.X + w * 0.20;
            P29.Y = tl.Y + h * 0.77;
            P30.X = tl.X + w * 0.50;
            P30.Y = tl.Y + h * 0.20;
            P31.X = tl.X + w * 0.53;
            P31.Y = tl.Y + h * 0.23;
            P32.X = tl.X + w * 0.70;
            P32.Y = tl.Y + h * 0.77;
            // P33 to P41 outline the left side piece, and P42 to P50 outline the right one. Each
            // right-hand x is 0.9w minus the matching left-hand x (0.15 pairs with 0.75, 0.158
            // with 0.742, 0.10 with 0.80), so the two pieces mirror each other about x = 0.45w.
            P33.X = tl.X + w * 0.15;
            P33.Y = tl.Y + h * 0.175;
            P34.X = tl.X + w * 0.20;
            P34.Y = tl.Y + h * 0.30;
            P35.X = tl.X + w * 0.20;
            P35.Y = tl.Y + h * 0.40;
            P36.X = tl.X + w * 0.18;
            P36.Y = tl.Y + h * 0.64;
            P37.X = tl.X + w * 0.158;
            P37.Y = tl.Y + h * 0.77;
            P38.X = tl.X + w * 0.100;
            P38.Y = tl.Y + h * 0.74;
            P39.X = tl.X + w * 0.120;
            P39.Y = tl.Y + h * 0.63;
            P40.X = tl.X + w * 0.13;
            P40.Y = tl.Y + h * 0.30;
            P41.X = tl.X + w * 0.100;
            P41.Y = tl.Y + h * 0.175;
            P42.X = tl.X + w * 0.75;
            P42.Y = tl.Y + h * 0.175;
            P43.X = tl.X + w * 0.70;
            P43.Y = tl.Y + h * 0.30;
            P44.X = tl.X + w * 0.70;
            P44.Y = tl.Y + h * 0.40;
            P45.X = tl.X + w * 0.72;
            P45.Y = tl.Y + h * 0.64;
            P46.X = tl.X + w * 0.742;
            P46.Y = tl.Y + h * 0.77;
            P47.X = tl.X + w * 0.80;
            P47.Y = tl.Y + h * 0.74;
            P48.X = tl.X + w * 0.78;
            P48.Y = tl.Y + h * 0.63;
            P49.X = tl.X + w * 0.77;
            P49.Y = tl.Y + h * 0.30;
            P50.X = tl.X + w * 0.80;
            P50.Y = tl.Y + h * 0.175;
            P51.X = tl.X;
            P51.Y = tl.Y + h * 0.68;
            P52.X = tl.X + w * 0.085;
            P52.Y = tl.Y + h * 0.68;
            P53.X = tl.X + w * 0.085;
            P53.Y = tl.Y + h * 0.8;
            P54.X = tl.X + w * 0.045;
            P54.Y = tl.Y + h * 0.97;
            P55.X = tl.X + w * 0.2;
            P55.Y = tl.Y + h * 0.97;
            P56.X = tl.X + w * 0.2;
            P56.Y = tl.Y + h * 0.9;
            P57.X = tl.X + w * 0.32;
            P57.Y = tl.Y + h * 0.82;
            P58.X = tl.X + w * 0.32;
            P58.Y = tl.Y + h * 0.78;
            P59.X = tl.X + w * 0.36;
            P59.Y = tl.Y + h * 0.78;
            P60.X = tl.X + w * 0.36;
            P60.Y = tl.Y + h * 0.83;
            P61.X = tl.X + w * 0.25;
            P61.Y = tl.Y + h * 0.9;
            P62.X = tl.X + w * 0.25;
            P62.Y = tl.Y + h;
            P63.X = tl.X;
            P63.Y = tl.Y + h;
            P64.X = tl.X + w * 0.050;
            P64.Y = tl.Y + h * 0.77;
            P65.X = tl.X + w * 0.03;
            P65.Y = tl.Y + h * 0.75;
            P66.X = tl.X + w * 0.03;
            P66.Y = tl.Y + h * 0.75;
            P67.X = tl.X + w * 0.03;
            P67.Y = tl.Y + h * 0.72;
            P68.X = tl.X;
            P68.Y = tl.Y + h * 0.72;

            Line l1 = new Line(P1, P2);
            Line l2 = new Line(P2, P3);
            Line l3 = new Line(P3, P4);
            Line l4 = new Line(P4, P5);
            Line l5 = new Line(P5, P6);
            Line l6 = new Line(P6, P7);
            Line l7 = new Line(P7, P8);
            Line l8 = new Line(P8, P9);
            Line l9 = new Line(P9, P10);
            Line l10 = new Line(P10, P11);
            Line l11 = new Line(P11, P12);
            Line l12 = new Line(P12, P13);
            Line l13 = new Line(P13, P14);
            Line l14 = new Line(P14, P15);
            Line l15 = new Line(P15, P16);
            Line l16 = new Line(P16, P17);
            Line l17 = new Line(P17, P18);
            Line l18 = new Line(P18, P19);
            Line l19 = new Line(P19, P20);
            Line l20 = new Line(P20, P1);


            // Each rung joins a left-side point of the central outline to the right-side point at
            // the same place in the sequence. These rungs are drawn as separate lines after the
            // outline is filled.
            Line l21 = new Line(P10, P11);
            Line l22 = new Line(P9, P12);
            Line l23 = new Line(P8, P13);
            Line l24 = new Line(P7, P14);
            Line l25 = new Line(P5, P16);
            Line l26 = new Line(P4, P17);
            Line l27 = new Line(P3, P18);
            Line l28 = new Line(P2, P19);
            Line l29 = new Line(P1, P20);

            Line l30 = new Line(P23, P22);
            Line l31 = new Line(P22, P21);
            Line l32 = new Line(P21, P24);
            Line l33 = new Line(P25, P26);

            Polyspline p8 = new Polyspline();
            p8.AddToTail(l30);
            p8.AddToTail(l31);
            p8.AddToTail(l32);
            p8.AddToTail(l33);
            p8.AddToTail(l33);
            p8.CloseFigure();

            Line l34 = new Line(P29, P28);
            Line l35 = new Line(P28, P27);
            Line l36 = new Line(P27, P30);
            Line l37 = new Line(P30, P31);
            Line l38 = new Line(P31, P32);

            Polyspline p9 = new Polyspline();
            p9.AddToTail(l34);
            p9.AddToTail(l35);
            p9.AddToTail(l36);
            p9.AddToTail(l37);
            p9.AddToTail(l38);
            p9.CloseFigure();
            
            // The two bands are filled before the central outline, so the outline is painted over
            // them wherever the shapes overlap.
            Rendering.FillGeometryPrimitive(engine, p9);
            Rendering.DrawGeometryPrimitive(engine, p9);
            Rendering.FillGeometryPrimitive(engine, p8);
            Rendering.DrawGeometryPrimitive(engine, p8);

            Polyspline p1 = new Polyspline();
            p1.AddToTail(l1);
            p1.AddToTail(l2);
            p1.AddToTail(l3);
            p1.AddToTail(l4);
            p1.AddToTail(l5);
            p1.AddToTail(l6);
            p1.AddToTail(l7);
            p1.AddToTail(l8);
            p1.AddToTail(l9);
            p1.AddToTail(l10);
            p1.AddToTail(l11);
            p1.AddToTail(l12);
            p1.AddToTail(l13);
            p1.AddToTail(l14);
            p1.AddToTail(l15);
            p1.AddToTail(l16);
            p1.AddToTail(l17);
            p1.AddToTail(l18);
            p1.AddToTail(l19);
            p1.AddToTail(l20);
            p1.CloseFigure();

            // The rungs are drawn after the central outline is filled; drawn earlier, the fill
            // would cover them.
            Rendering.FillGeometryPrimitive(engine, p1);
            Rendering.DrawGeometryPrimitive(engine, p1);
            Rendering.DrawGeometryPrimitive(engine, l21);
            Rendering.DrawGeometryPrimitive(engine, l22);
            Rendering.DrawGeometryPrimitive(engine, l23);
            Rendering.DrawGeometryPrimitive(engine, l24);
            Rendering.DrawGeometryPrimitive(engine, l25);
            Rendering.DrawGeometryPrimitive(engine, l26);
            Rendering.DrawGeometryPrimitive(engine, l27);
            Rendering.DrawGeometryPrimitive(engine, l28);
            Rendering.DrawGeometryPrimitive(engine, l29);
            
            Line l45 = new Line(P33, P34);
            Line l46 = new Line(P34, P35);
            Line l47 = new Line(P35, P36);
            Line l48 = new Line(P36, P37);
            Line l49 = new Line(P37, P38);
            Line l50 = new Line(P38, P39);
            Line l51 = new Line(P39, P40);
            Line l52 = new Line(P40, P41);

            Polyspline p3 = new Polyspline();
            p3.AddToTail(l45);
            p3.AddToTail(l46);
            p3.AddToTail(l47);
            p3.AddToTail(l48);
            p3.AddToTail(l49);
            p3.AddToTail(l50);
            p3.AddToTail(l51);
            p3.AddToTail(l52);
            p3.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, p3);
            Rendering.DrawGeometryPrimitive(engine, p3);

            Line l53 = new Line(P42, P43);
            Line l54 = new Line(P43, P44);
            Line l55 = new Line(P44, P45);
            Line l56 = new Line(P45, P46);
            Line l57 = new Line(P46, P47);
            Line l58 = new Line(P47, P48);
            Line l59 = new Line(P48, P49);
            Line l60 = new Line(P49, P50);
            Line l61 = new Line(P50, P42);

            Polyspline p6 = new Polyspline();
            p6.AddToTail(l53);
            p6.AddToTail(l54);
            p6.AddToTail(l55);
            p6.AddToTail(l56);
            p6.AddToTail(l57);
            p6.AddToTail(l58);
            p6.AddToTail(l59);
            p6.AddToTail(l60);
            p6.AddToTail(l61);
            p6.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, p6);
            Rendering.DrawGeometryPrimitive(engine, p6);


            Line l62 = new Line(P51, P52);
            Line l63 = new Line(P52, P53);
            Line l64 = new Line(P53, P54);
            Line l65 = new Line(P54, P55);
            Line l66 = new Line(P55, P56);
            Line l67 = new Line(P56, P57);
            Line l68 = new Line(P57, P58);
            Line l69 = new Line(P58, P59);
            Line l70 = new Line(P59, P60);
            Line l71 = new Line(P60, P61);
            Line l72 = new Line(P61, P62);
            Line l73 = new Line(P62, P63);
            Line l74 = new Line(P63, P64);
            Line l75 = new Line(P64, P65);
            Line l76 = new Line(P66, P67);
            Line l77 = new Line(P67, P68);

            Polyspline p7 = new Polyspline();
            p7.AddToTail(l62);
            p7.AddToTail(l63);
            p7.AddToTail(l64);
            p7.AddToTail(l65);
            p7.AddToTail(l66);
            p7.AddToTail(l67);
            p7.AddToTail(l68);
            p7.AddToTail(l69);
            p7.AddToTail(l70);
            p7.AddToTail(l71);
            p7.AddToTail(l72);
            p7.AddToTail(l73);
            p7.AddToTail(l74);
            p7.AddToTail(l75);
            p7.AddToTail(l75);
            p7.AddToTail(l76);
            p7.AddToTail(l77);
            p7.CloseFigure();
   
            Rendering.DrawGeometryPrimitive(engine, p7);
        }

        /// <summary>
        /// The base step runs first. The connection points are then positioned and coloured for the
        /// diagram that now holds the element.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            this.PositionConnectionPoints();
            ColorAllConnectionPoints();
        }

        /// <summary>
        /// Browsable(false) hides the fixed name from the property grid, so users cannot edit it
        /// there.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return "Cone Crusher";
            }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Cone Crusher";
            }
        }

        /// <summary>
        /// Returns a fixed equipment code for this element type, and like the two names above it is
        /// hidden from the property grid.
        /// </summary>
        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "CRC";
            }
        }

        /// <summary>
        /// Does nothing unless an "Inlet" point exists. In block mode it hands over to the block
        /// layout. Otherwise it anchors Inlet to the left-top corner and Outlet to the left-bottom
        /// corner. Because every offset is multiplied by 0.0, each offset comes out as zero, and
        /// each point sits exactly on its anchor corner.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            if (!this.ConnectionPoints.Contains("Inlet"))
            {
                return;
            }

            if (this.DrawAsBlock)
            {
                this.PositionConnectionPointsDrawAsABlock();
                return;
            }

            // One offset object serves both points. Its X and Y are both reassigned before each
            // use, so no value carries over from Inlet to Outlet.
            Point2D offset = new Point2D();

            if (this.ConnectionPoints.Contains("Inlet"))
            {                
                offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0;
                offset.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Top) * 0.0;
                this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.LeftTop;
                this.ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
            }

            // Outlet is optional. When it exists, it also gets its product label, and the label is
            // set again on every call along with the position.
            if (this.ConnectionPoints.Contains("Outlet"))
            {
                offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0;
                offset.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.0;
                this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.LeftBottom;
                this.ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);
                this.ConnectionPoints["Outlet"].Product = "Cone Crusher Product";
            }
        }        
    }
}
