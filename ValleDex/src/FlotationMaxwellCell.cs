/*
 * Draws a flotation cell on a diagram and places its three connection points, building on the
 * behaviour of FlotationBase. The constructor sets a 1.5 by 1.5 display-unit size. Serialization
 * writes, and deserialization reads, a version stamp after the base data. DrawShape adds a symbol
 * traced from the current bounding rectangle. When the element is added to a diagram, an
 * inch-based size is replaced, then the Feed, Tailings and Concentrate points are positioned and
 * colored.
 */
using System;
using System.Linq;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;
using DorvoTec;
using IxdaLio.Serialization;
using System.ComponentModel;

namespace ValleDex
{
    [CustomElementTypeAttribute("FlotationMaxwellCell", "Tamsin", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class FlotationMaxwellCell : FlotationBase
    {
        /// <summary>
        /// Starts every new cell at 1.5 by 1.5 display units. OnAddToDiagram later replaces an
        /// inch-based size with 1 by 1.5, so the two defaults differ.
        /// </summary>
        public FlotationMaxwellCell()
            : base()
        {
            Size = new IxdaLio.DrariRix.Geometry2D.Size2D(new IxdaLio.DrariRix.Measurement.MeasurementUnit(1.5, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Display),
                new IxdaLio.DrariRix.Measurement.MeasurementUnit(1.5, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Display));


        }


        /// <summary>
        /// Used when loading from an archive. The class declares no fields of its own, so the base
        /// constructor restores everything.
        /// </summary>
        [Description("Constructor.")]
        protected FlotationMaxwellCell(StructuredDeserializationArchive archive) : base(archive) { }


        /// <summary>
        /// Only forwards to the base, since this class adds no state that a clone would need to
        /// copy.
        /// </summary>
        protected override void CloneInternals(IxdaLio.DrariRix.BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }


        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // The version is written after the base info. DeserializeObjectInfo reads it in the
            // same order with the same four numbers, so both calls must change together or loading
            // will read the wrong data.
            archive.WriteVersion(2, 0,
                0, 7);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0,
                0, 7);
        }


        /// <summary>
        /// The symbol is drawn only for the Standard drawing selection. It is drawn before
        /// base.DrawShape, so whatever the base paints lands on top of it.
        /// </summary>
        protected override void DrawShape(IxdaLio.DrariRix.IRenderEngine engine)
        {
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
            base.DrawShape(engine);

        }

        private void DrawSymbol(IxdaLio.DrariRix.IRenderEngine engine)
        {

            // Despite its name, center is the top-left corner of the bounding rectangle, and every
            // point below is offset from it. Here Length holds the rectangle's width and Width
            // holds its height.
            Point2D center = new Point2D(base.BoundingRectangle.Left, base.BoundingRectangle.Top);
            MeasurementUnit Length = new MeasurementUnit();
            Length = base.BoundingRectangle.Width;
            MeasurementUnit Width = new MeasurementUnit();
            Width = base.BoundingRectangle.Height;

            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Point2D p3 = new Point2D();
            Point2D p4 = new Point2D();
            Point2D p5 = new Point2D();
            Point2D p6 = new Point2D();
            Point2D p7 = new Point2D();
            Point2D p8 = new Point2D();
            Point2D p9 = new Point2D();
            Point2D p10 = new Point2D();
            Point2D p11 = new Point2D();
            Point2D p12 = new Point2D();
            Point2D p13 = new Point2D();

            // p1 to p4 run from the corner down the height, across the full width and back up.
            // This traces three sides of the rectangle and leaves the top edge open.
            p1.X = center.X;
            p1.Y = center.Y;
            p2.X = center.X;
            p2.Y = center.Y + Width;
            p3.X = center.X + Length;
            p3.Y = center.Y + Width;
            p4.X = center.X + Length;
            p4.Y = center.Y;
            // p5 and p6 make a short vertical stroke at 20% of the width, and p6 to p7 is a
            // slanted line reaching the right edge at 37.1% of the height. p8 to p13 are vertical
            // ticks at 40%, 60% and 80% of the width, each starting at 11.4% of the height. Their
            // ends lie near the slanted line: at 40% that line sits at 0.171 + 0.05 = 0.221 of the
            // height, and the tick ends at 0.224.
            p5.X = center.X + Length * 0.2;
            p5.Y = center.Y + Width * 0.114;
            p6.X = center.X + Length * 0.2;
            p6.Y = center.Y + Width * 0.171;
            p7.X = center.X + Length;
            p7.Y = center.Y + Width * 0.371;
            p8.X = center.X + Length * 0.4;
            p8.Y = center.Y + Width * 0.114;
            p9.X = center.X + Length * 0.4;
            p9.Y = center.Y + Width * 0.224;
            p10.X = center.X + Length * 0.6;
            p10.Y = center.Y + Width * 0.114;
            p11.X = center.X + Length * 0.6;
            p11.Y = center.Y + Width * 0.269;
            p12.X = center.X + Length * 0.8;
            p12.Y = center.Y + Width * 0.114;
            p13.X = center.X + Length * 0.8;
            p13.Y = center.Y + Width * 0.318;

            Arc a1 = new IxdaLio.DrariRix.Geometry2D.Arc(new Rectangle2D(base.BoundingRectangle.Left, base.BoundingRectangle.Top,
                Width, Width), 0, 360);
            Arc a2 = new IxdaLio.DrariRix.Geometry2D.Arc(new Rectangle2D(base.BoundingRectangle.Left + Length * 0.875, base.BoundingRectangle.Top,
                Width, Width), 0, 360);
            Line l1 = new Line(p1, p2);
            Line l2 = new Line(p2, p3);
            Line l3 = new Line(p3, p4);
            Line l4 = new Line(p5, p6);
            Line l5 = new Line(p6, p7);
            Line l6 = new Line(p8, p9);
            Line l7 = new Line(p10, p11);
            Line l8 = new Line(p12, p13);

            // pl1 chains l1 to l3 in order so the three sides form one connected path that can be
            // filled. pl2 joins the short stroke to the slanted line.
            Polyspline pl1 = new Polyspline();
            pl1.AddToTail(l1);
            pl1.AddToTail(l2);
            pl1.AddToTail(l3);

            Polyspline pl2 = new Polyspline();
            pl2.AddToTail(l4);
            pl2.AddToTail(l5);

            // The fill comes before every outline, so the outline of pl1, the slanted path and the
            // ticks are all drawn over the filled area.
            Rendering.FillGeometryPrimitive(engine, pl1);

            Rendering.DrawGeometryPrimitive(engine, pl1);
            Rendering.DrawGeometryPrimitive(engine, pl2);
            Rendering.DrawGeometryPrimitive(engine, l6);
            Rendering.DrawGeometryPrimitive(engine, l7);
            Rendering.DrawGeometryPrimitive(engine, l8);

        }
        /// <summary>
        /// Here Width is the rectangle's height and Length its width. Each step copies p2 into p1
        /// before moving p2, so the segments share endpoints. p2 visits (Length, 0), (Length, 0.15
        /// Width), (Length / 2, 0.25 Width), (0, 0.15 Width) and back to (0, 0). With a height of
        /// 1.5, those depths are 0.225 and 0.375.
        /// </summary>
        private void DrawLaunder(IxdaLio.DrariRix.IRenderEngine engine)
        {
            Point2D center = new Point2D(base.BoundingRectangle.Left, base.BoundingRectangle.Top);
            MeasurementUnit Width = new MeasurementUnit();
            Width = base.BoundingRectangle.Bottom - base.BoundingRectangle.Top;
            MeasurementUnit Length = new MeasurementUnit();
            Length = base.BoundingRectangle.Right - base.BoundingRectangle.Left;
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();

            Polyspline pl = new Polyspline();
            Line ln = new Line();

            p1.X = center.X;
            p1.Y = center.Y;
            p2.X = center.X + Length;
            p2.Y = center.Y;

            ln = new Line(p1, p2);
            pl.AddToTail(ln);
            p1 = p2;
            p2.X = p1.X;
            p2.Y = p1.Y + 0.15 * Width;
            ln = new Line(p1, p2);
            pl.AddToTail(ln);

            p1 = p2;
            p2.X = center.X + Length / 2;
            p2.Y = center.Y + 0.25 * Width;
            ln = new Line(p1, p2);
            pl.AddToTail(ln);

            p1 = p2;
            p2.X = center.X;
            p2.Y = center.Y + 0.15 * Width;
            ln = new Line(p1, p2);
            pl.AddToTail(ln);
            p1 = p2;
            p2.X = center.X;
            p2.Y = center.Y;
            ln = new Line(p1, p2);
            pl.AddToTail(ln);

            // Closing the figure gives the fill a closed region before it is filled and outlined.
            pl.CloseFigure();



            Rendering.FillGeometryPrimitive(engine, pl);
            Rendering.DrawGeometryPrimitive(engine, pl);
        }
        /// <summary>
        /// Here Length is the height and Width the width, and Cutoff is 5% of the width. The path
        /// starts with a short stub Cutoff wide, runs down the full height, crosses Width minus 2
        /// Cutoff, climbs back up and ends with another stub. For a width of 1.5, Cutoff is 0.075,
        /// the bottom run is 1.35, and the path ends exactly at the right edge. It is outlined
        /// only, with no fill.
        /// </summary>
        private void DrawShell(IxdaLio.DrariRix.IRenderEngine engine)
        {
            Point2D center = new Point2D(base.BoundingRectangle.Left, base.BoundingRectangle.Top);
            MeasurementUnit Length = new MeasurementUnit();
            Length = base.BoundingRectangle.Bottom - base.BoundingRectangle.Top;
            MeasurementUnit Width = new MeasurementUnit();
            Width = base.BoundingRectangle.Right - base.BoundingRectangle.Left;
            MeasurementUnit Cutoff = new MeasurementUnit();
            Cutoff = (base.BoundingRectangle.Right - base.BoundingRectangle.Left) * 0.05f;
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();

            Polyspline pl = new Polyspline();
            Line ln = new Line();

            p1.X = center.X;
            p1.Y = center.Y;
            p2.X = center.X + Cutoff;
            p2.Y = center.Y;

            ln = new Line(p1, p2);
            pl.AddToTail(ln);
            p1 = p2;
            p2.X = p1.X;
            p2.Y = p1.Y + Length;
            ln = new Line(p1, p2);
            pl.AddToTail(ln);

            p1 = p2;
            p2.X = p1.X + Width - 2 * Cutoff;
            p2.Y = p1.Y;
            ln = new Line(p1, p2);
            pl.AddToTail(ln);
            p1 = p2;
            p2.X = p1.X;
            p2.Y = p1.Y - Length;
            ln = new Line(p1, p2);
            pl.AddToTail(ln);
            p1 = p2;
            p2.X = p1.X + Cutoff;
            p2.Y = p1.Y;
            ln = new Line(p1, p2);
            pl.AddToTail(ln);

            Rendering.DrawGeometryPrimitive(engine, pl);
        }

        /// <summary>
        /// Uses the same Length, Width and Cutoff as DrawShell. Offset is zero display units, so
        /// each pair of vertical bars below falls on the same x: the right edge for the right port,
        /// and the left edge for the left port.
        /// </summary>
        private void DrawSidePorts(IxdaLio.DrariRix.IRenderEngine engine)
        {
            Point2D center = new Point2D(base.BoundingRectangle.Left, base.BoundingRectangle.Top);
            MeasurementUnit Length = new MeasurementUnit();
            Length = base.BoundingRectangle.Bottom - base.BoundingRectangle.Top;
            MeasurementUnit Width = new MeasurementUnit();
            Width = base.BoundingRectangle.Right - base.BoundingRectangle.Left;
            MeasurementUnit Cutoff = new MeasurementUnit();
            Cutoff = (base.BoundingRectangle.Right - base.BoundingRectangle.Left) * 0.05f;
            MeasurementUnit Offset = new MeasurementUnit(0.0, MeasurementUnitType.Display);
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();

            Line ln = new Line();

            // Right port: a horizontal line at 90% of the height, from Cutoff inside the right
            // edge out to the edge. It is followed by vertical bars spanning 85% to 95% of the
            // height.
            p1.X = center.X + Width - Cutoff;
            p1.Y = center.Y + Length * 0.9;
            p2.X = center.X + Width - Offset;
            p2.Y = p1.Y;
            ln = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, ln);

            p1.X = center.X + Width - Offset;
            p1.Y = center.Y + Length * 0.95;
            p2.X = p1.X;
            p2.Y = center.Y + Length * 0.85;
            ln = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, ln);

            p1.X = center.X + Width;
            p1.Y = center.Y + Length * 0.95;
            p2.X = p1.X;
            p2.Y = center.Y + Length * 0.85;
            ln = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, ln);

            // Left port: a horizontal line at 80% of the height, from Cutoff inside the left edge
            // out to the edge. It is followed by vertical bars spanning 75% to 85% of the height.
            p1.X = center.X + Cutoff;
            p1.Y = center.Y + Length * 0.8;
            p2.X = center.X + Offset;
            p2.Y = p1.Y;
            ln = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, ln);

            p1.X = center.X + Offset;
            p1.Y = center.Y + Length * 0.85;
            p2.X = p1.X;
            p2.Y = center.Y + Length * 0.75;
            ln = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, ln);

            p1.X = center.X;
            p1.Y = center.Y + Length * 0.85;
            p2.X = p1.X;
            p2.Y = center.Y + Length * 0.75;
            ln = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, ln);
        }


        /// <summary>
        /// The base runs first. A size still in inch units is then replaced by 1 by 1.5 display
        /// units before the connection points are placed, so their offsets are computed from the
        /// new bounding rectangle. Coloring runs last.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            if (Size.GetUnitType() == MeasurementUnitType.Inch)
            {
                Size = new IxdaLio.DrariRix.Geometry2D.Size2D(new IxdaLio.DrariRix.Measurement.MeasurementUnit(1, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Display),
                    new IxdaLio.DrariRix.Measurement.MeasurementUnit(1.5, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Display));
            }
            PositionConnectionPoints();

            ColorAllConnectionPoints();

        }

        /// <summary>
        /// After the base handles the change, an inch-based size is switched to the Display unit
        /// type in place rather than replaced.
        /// </summary>
        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);

            if (Size.GetUnitType() == MeasurementUnitType.Inch)
            {
                Size.SetUnitType(MeasurementUnitType.Display);
            }

        }

        /// <summary>
        /// Adds nothing to the base XML processing.
        /// </summary>
        public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);

        }

        /// <summary>
        /// The three names below are fixed strings. Browsable(false) keeps them out of the property
        /// grid.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Flotation Cell"; }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Maxwell Flotation Cell"; }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get { return "FTC"; }
        }





        /// <summary>
        /// Does nothing unless a Feed point exists. In block mode the block layout handles all
        /// points and returns early. The inner Feed check repeats the outer one, so Feed is always
        /// set once this point is reached.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            if (ConnectionPoints.Contains("Feed"))
            {

                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }

                // pt2d is reused for every point, and each block assigns both X and Y before use,
                // so no coordinate carries over from the previous point.
                Point2D pt2d = new Point2D();

                MeasurementUnit height = new MeasurementUnit();
                height = base.BoundingRectangle.Height;

                if (ConnectionPoints.Contains("Feed"))
                {
                    // The X term multiplies by 0, so Feed sits at relative offset (0, 0.3 ×
                    // height). For a height of 1.5, that is (0, 0.45).
                    pt2d.X = -(base.BoundingRectangle.Right - base.BoundingRectangle.Left) * 0;
                    pt2d.Y = height * 0.3;
                    ((ElementPoint)ConnectionPoints["Feed"]).PositionType = ElementPointPositionType.Relative2DCoordinates;
                    ((ElementPoint)ConnectionPoints["Feed"]).Offset = (Point2DExtended)(pt2d);
                }

                if (ConnectionPoints.Contains("Tailings"))
                {
                    // Tailings uses Middle positioning with an offset of (0, 0.4 × height), which
                    // is 0.6 for a height of 1.5. It is also labelled with its product name.
                    pt2d.X = -(base.BoundingRectangle.Right - base.BoundingRectangle.Left) * 0;
                    pt2d.Y = height * 0.4;
                    ((ElementPoint)ConnectionPoints["Tailings"]).PositionType = ElementPointPositionType.Middle;
                    ((ElementPoint)ConnectionPoints["Tailings"]).Offset = (Point2DExtended)(pt2d);
                    ConnectionPoints["Tailings"].Product = "Flotation Tailings";
                }

                if (ConnectionPoints.Contains("Concentrate"))
                {
                    // Concentrate uses Left positioning with an offset of (0, −0.75 × height),
                    // which is −1.125 for a height of 1.5. The X term is zero because the width is
                    // multiplied by −0.
                    pt2d.Y = -0.75 * height;
                    pt2d.X = base.BoundingRectangle.Width * -0;
                    ((ElementPoint)ConnectionPoints["Concentrate"]).PositionType = ElementPointPositionType.Left;
                    ((ElementPoint)ConnectionPoints["Concentrate"]).Offset = (Point2DExtended)(pt2d);
                    ConnectionPoints["Concentrate"].Product = "Flotation Concentrate";
                }


            }
        }
    }
}
