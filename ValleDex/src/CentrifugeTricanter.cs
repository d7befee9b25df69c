/*
 * Defines a flowsheet element that draws its own three-phase centrifuge symbol inside its bounding
 * rectangle, adds a third outlet named "Organic Recovery" and lays out its named connection
 * points. When the element joins a diagram, OnAddToDiagram adds that outlet, renames the base's
 * "Filtrate" point to "Centrate", then positions and colors the points, so the rename has to come
 * before positioning. DrawShape draws the symbol only in the standard drawing selection and then
 * hands over to the base. Serialization writes and reads one fixed version stamp after the base
 * data and stores no fields of its own.
 */
namespace ValleDex {
    using IxdaLio.DrariRix;
    using IxdaLio.DrariRix.Geometry2D;
    using IxdaLio.DrariRix.Library;
    using IxdaLio.DrariRix.Measurement;
    using IxdaLio.Serialization;
    using DorvoTec;
    using System;
    using System.ComponentModel;
    using System.Xml;

    /// <summary>
    /// All behaviour other than the symbol, the extra outlet and the point layout comes from
    /// FilterBase; the overrides here that only call the base add nothing to it.
    /// </summary>
    [CustomElementType("CentrifugeTricanter", "FKC", "Steady State"), TypeConverter(typeof(CycadElementTypeConverter))]
    internal class CentrifugeTricanter : FilterBase {
        /// <summary>
        /// Each instance creates its own point. The bottom position given here is replaced by the
        /// lower-right corner with a zero offset once PositionConnectionPoints runs in non-block
        /// mode.
        /// </summary>
        private ConnectionPoint output3 = new ConnectionPoint(ConnectionPointType.OUT, ElementPointPositionType.B, "Organic Recovery");

        public CentrifugeTricanter() {
            // The default footprint is 2.0 by 1.0 meters. Every symbol coordinate is a fraction of
            // the bounding rectangle, so at this size 0.1 of the width is 0.2 m and 0.1 of the
            // height is 0.1 m.
            base.Size = new Size2D(new MeasurementUnit(2.0, MeasurementUnitType.Meter), new MeasurementUnit(1.0, MeasurementUnitType.Meter));
        }

        [Description("Constructor.")]
        protected CentrifugeTricanter(StructuredDeserializationArchive archive) : base(archive) {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive) {
            base.SerializeObjectInfo(archive);
            // The version is written after the base data, and DeserializeObjectInfo reads it in
            // the same order. The two methods must change together or the archive will not line
            // up.
            archive.WriteVersion(1, 0, 0, 1);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive) {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(1, 0, 0, 1);
        }

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData) {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        protected override void DrawShape(IRenderEngine engine) {
            // The symbol is drawn only for the Standard selection. base.DrawShape runs in every
            // case and after the symbol, so anything it draws lands on top.
            if (base.DrawingSelection == eDrawingSelection.Standard) {
                this.DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }

        private void DrawSymbol(IRenderEngine engine) {
            Point2D leftTop = new Point2D();
            Point2D rightBottom = new Point2D();
            Point2D leftBottom = new Point2D();
            Point2D pointA = new Point2D();
            Point2D pointB = new Point2D();
            MeasurementUnit distHeight;
            MeasurementUnit distEqpWd;
            // rightBottom takes the Top edge, not the Bottom, so it is really the top-right
            // corner; only its X, the right edge, is used later. distHeight holds the width and
            // distEqpWd the height, so every X below scales by distHeight and every Y by
            // distEqpWd.
            leftTop.Y = base.BoundingRectangle.Top;
            leftTop.X = base.BoundingRectangle.Left;
            rightBottom.Y = base.BoundingRectangle.Top;
            rightBottom.X = base.BoundingRectangle.Right;
            leftBottom.Y = base.BoundingRectangle.Bottom;
            leftBottom.X = base.BoundingRectangle.Left;
            distHeight = base.BoundingRectangle.Width;
            distEqpWd = base.BoundingRectangle.Height;
            pointA.X = leftTop.X;
            pointA.Y = (leftTop.Y + (distEqpWd / 2.0)) + (distEqpWd * 0.3);
            pointB.X = leftTop.X;
            pointB.Y = (leftTop.Y + (distEqpWd / 2.0)) - (distEqpWd * 0.3);
            Line line1 = new Line(pointA, pointB);
            pointA.X = leftTop.X;
            pointA.Y = (leftTop.Y + (distEqpWd / 2.0)) - (distEqpWd * 0.2);
            pointB.X = leftTop.X + (distHeight * 0.1);
            pointB.Y = (leftTop.Y + (distEqpWd / 2.0)) - (distEqpWd * 0.2);
            Line line2 = new Line(pointA, pointB);
            pointA.X = leftTop.X + (distHeight * 0.1);
            pointA.Y = (leftTop.Y + (distEqpWd / 2.0)) - (distEqpWd * 0.2);
            pointB.X = leftTop.X + (distHeight * 0.1);
            pointB.Y = (leftTop.Y + (distEqpWd / 2.0)) + (distEqpWd * 0.2);
            Line line3 = new Line(pointA, pointB);
            pointA.X = leftTop.X + (distHeight * 0.1);
            pointA.Y = (leftTop.Y + (distEqpWd / 2.0)) + (distEqpWd * 0.2);
            pointB.X = leftTop.X;
            pointB.Y = (leftTop.Y + (distEqpWd / 2.0)) + (distEqpWd * 0.2);
            Line line4 = new Line(pointA, pointB);
            // The four lines are chained tail to tail without CloseFigure. The path is filled
            // first and outlined second, so the fill does not cover the outline.
            Polyspline openCurve2 = new Polyspline();
            openCurve2.AddToTail(line1);
            openCurve2.AddToTail(line2);
            openCurve2.AddToTail(line3);
            openCurve2.AddToTail(line4);
            Rendering.FillGeometryPrimitive(engine, openCurve2);
            Rendering.DrawGeometryPrimitive(engine, openCurve2);
            // The main body runs from 0.1 to 0.75 of the width and is inset 0.05 of the height at
            // top and bottom, leaving 0.9 of the height.
            Rectangle2D rectangle = new Rectangle2D(leftTop.X + (distHeight * 0.1), leftTop.Y + (0.05 * distEqpWd), 0.65 * distHeight, distEqpWd * 0.9);
            Rendering.FillGeometryPrimitive(engine, rectangle);
            Rendering.DrawGeometryPrimitive(engine, rectangle);
            // A full-height bar 0.05 of the width wide, spanning 0.75 to 0.8 of the width.
            Rectangle2D rectangle2 = new Rectangle2D(leftTop.X + (distHeight * 0.75), leftTop.Y, 0.05 * distHeight, distEqpWd);
            Rendering.FillGeometryPrimitive(engine, rectangle2);
            Rendering.DrawGeometryPrimitive(engine, rectangle2);
            // The 0.5 inch outline weight set on the engine's graphics applies to everything drawn
            // after it until the next SetStyle call.
            using (Style style1 = new Style()) {
                MeasurementUnit width1 = new MeasurementUnit((double) 0.5, MeasurementUnitType.Inch);
                style1.OutlineProperties.Weight = new LineWeight(width1);
                engine.Graphics.SetStyle(style1);
                // Bowl outline: it runs from (0.1W, 0.2H) along to 0.4W, tapers to a neck 0.1 of
                // the height tall between 0.75W and 0.85W, then returns to 0.2 of the height above
                // the bottom. Bottom minus 0.2H equals top plus 0.8H, so the shape is symmetric
                // about the centre line.
                pointA.X = leftTop.X + (distHeight * 0.1);
                pointA.Y = leftTop.Y + (distEqpWd * 0.2);
                pointB.X = leftTop.X + (distHeight * 0.4);
                pointB.Y = leftTop.Y + (distEqpWd * 0.2);
                Line line5 = new Line(pointA, pointB);
                pointA.X = leftTop.X + (distHeight * 0.4);
                pointA.Y = leftTop.Y + (distEqpWd * 0.2);
                pointB.X = leftTop.X + (distHeight * 0.75);
                pointB.Y = (leftTop.Y + (distEqpWd / 2.0)) - (distEqpWd * 0.05);
                Line line6 = new Line(pointA, pointB);
                pointA.X = leftTop.X + (distHeight * 0.75);
                pointA.Y = (leftTop.Y + (distEqpWd / 2.0)) - (distEqpWd * 0.05);
                pointB.X = leftTop.X + (distHeight * 0.85);
                pointB.Y = (leftTop.Y + (distEqpWd / 2.0)) - (distEqpWd * 0.05);
                Line line7 = new Line(pointA, pointB);
                pointA.X = leftTop.X + (distHeight * 0.85);
                pointA.Y = (leftTop.Y + (distEqpWd / 2.0)) - (distEqpWd * 0.05);
                pointB.X = leftTop.X + (distHeight * 0.85);
                pointB.Y = (leftTop.Y + (distEqpWd / 2.0)) + (distEqpWd * 0.05);
                Line line8 = new Line(pointA, pointB);
                pointA.X = leftTop.X + (distHeight * 0.85);
                pointA.Y = (leftTop.Y + (distEqpWd / 2.0)) + (distEqpWd * 0.05);
                pointB.X = leftTop.X + (distHeight * 0.75);
                pointB.Y = (leftTop.Y + (distEqpWd / 2.0)) + (distEqpWd * 0.05);
                Line line9 = new Line(pointA, pointB);
                pointA.X = leftTop.X + (distHeight * 0.75);
                pointA.Y = (leftTop.Y + (distEqpWd / 2.0)) + (distEqpWd * 0.05);
                pointB.X = leftBottom.X + (distHeight * 0.4);
                pointB.Y = leftBottom.Y - (distEqpWd * 0.2);
                Line line10 = new Line(pointA, pointB);
                pointA.X = leftTop.X + (distHeight * 0.4);
                pointA.Y = leftBottom.Y - (distEqpWd * 0.2);
                pointB.X = leftTop.X + (distHeight * 0.2);
                pointB.Y = leftBottom.Y - (distEqpWd * 0.2);
                Line line11 = new Line(pointA, pointB);
                pointA.X = leftTop.X + (distHeight * 0.1);
                pointA.Y = leftBottom.Y - (distEqpWd * 0.2);
                pointB.X = leftTop.X + (distHeight * 0.1);
                pointB.Y = leftTop.Y + (distEqpWd * 0.2);
                Line line12 = new Line(pointA, pointB);
                Polyspline openCurve3 = new Polyspline();
                openCurve3.AddToTail(line5);
                openCurve3.AddToTail(line6);
                openCurve3.AddToTail(line7);
                openCurve3.AddToTail(line8);
                openCurve3.AddToTail(line9);
                openCurve3.AddToTail(line10);
                openCurve3.AddToTail(line11);
                openCurve3.AddToTail(line12);
                // CloseFigure joins the last point back to the first, so the bowl fills as a
                // closed region.
                openCurve3.CloseFigure();
                Rendering.FillGeometryPrimitive(engine, openCurve3);
                Rendering.DrawGeometryPrimitive(engine, openCurve3);
                // Inner taper lines sit 0.05 of the height inside the bowl's top and bottom edges.
                // The upper one goes from (0.5W, 0.15H) to the neck and the lower one from the
                // neck back to 0.5W. Each is built as a separate two-segment open path, openCurve4
                // and openCurve5.
                pointA.X = leftTop.X + (distHeight * 0.5);
                pointA.Y = leftTop.Y + (distEqpWd * 0.15);
                pointB.X = leftTop.X + (distHeight * 0.6);
                pointB.Y = leftTop.Y + (distEqpWd * 0.15);
                Line line13 = new Line(pointA, pointB);
                pointA.X = leftTop.X + (distHeight * 0.6);
                pointA.Y = leftTop.Y + (distEqpWd * 0.15);
                pointB.X = leftTop.X + (distHeight * 0.75);
                pointB.Y = (leftTop.Y + (distEqpWd / 2.0)) - (distEqpWd * 0.05);
                Line line14 = new Line(pointA, pointB);
                pointA.X = leftTop.X + (distHeight * 0.75);
                pointA.Y = (leftTop.Y + (distEqpWd / 2.0)) - (distEqpWd * 0.05);
                pointB.X = leftTop.X + (distHeight * 0.85);
                pointB.Y = (leftTop.Y + (distEqpWd / 2.0)) - (distEqpWd * 0.05);
                new Line(pointA, pointB);
                pointA.X = leftTop.X + (distHeight * 0.85);
                pointA.Y = (leftTop.Y + (distEqpWd / 2.0)) - (distEqpWd * 0.05);
                pointB.X = leftTop.X + (distHeight * 0.85);
                pointB.Y = (leftTop.Y + (distEqpWd / 2.0)) + (distEqpWd * 0.05);
                new Line(pointA, pointB);
                pointA.X = leftTop.X + (distHeight * 0.85);
                pointA.Y = (leftTop.Y + (distEqpWd / 2.0)) + (distEqpWd * 0.05);
                pointB.X = leftTop.X + (distHeight * 0.75);
                pointB.Y = (leftTop.Y + (distEqpWd / 2.0)) + (distEqpWd * 0.05);
                new Line(pointA, pointB);
                pointA.X = leftTop.X + (distHeight * 0.75);
                pointA.Y = (leftTop.Y + (distEqpWd / 2.0)) + (distEqpWd * 0.05);
                pointB.X = leftBottom.X + (distHeight * 0.6);
                pointB.Y = leftBottom.Y - (distEqpWd * 0.15);
                Line line15 = new Line(pointA, pointB);
                pointA.X = leftTop.X + (distHeight * 0.6);
                pointA.Y = leftBottom.Y - (distEqpWd * 0.15);
                pointB.X = leftTop.X + (distHeight * 0.5);
                pointB.Y = leftBottom.Y - (distEqpWd * 0.15);
                Line line16 = new Line(pointA, pointB);
                pointA.X = leftTop.X + (distHeight * 0.1);
                pointA.Y = leftBottom.Y - (distEqpWd * 0.2);
                pointB.X = leftTop.X + (distHeight * 0.1);
                pointB.Y = leftTop.Y + (distEqpWd * 0.2);
                new Line(pointA, pointB);
                Polyspline openCurve4 = new Polyspline();
                openCurve4.AddToTail(line13);
                openCurve4.AddToTail(line14);
                Rendering.FillGeometryPrimitive(engine, openCurve4);
                Rendering.DrawGeometryPrimitive(engine, openCurve4);
                Polyspline openCurve5 = new Polyspline();
                openCurve5.AddToTail(line15);
                openCurve5.AddToTail(line16);
                Rendering.FillGeometryPrimitive(engine, openCurve5);
                Rendering.DrawGeometryPrimitive(engine, openCurve5);
                // The head on the right is sized only by the height: one unit is 1/30 of the
                // height and is used for both X and Y offsets, so its shape does not follow the
                // width. At 1 m tall a unit is about 33.3 mm and the head is 9 units, 0.3 m, deep.
                // Its left face sits at right minus 0.3H, which at 2 by 1 m is 1.7 m, exactly 0.85
                // of the width where the neck ends. Other aspect ratios leave a gap or an overlap.
                MeasurementUnit distUnit = base.BoundingRectangle.Height / 30.0;
                MeasurementUnit distX = rightBottom.X;
                MeasurementUnit distY = (leftTop.Y + (distEqpWd / 2.0)) - (distEqpWd * 0.15);
                MeasurementUnit distY2 = (leftTop.Y + (distEqpWd / 2.0)) + (distEqpWd * 0.15);
                pointA.X = distX;
                pointA.Y = distY;
                pointB.X = distX;
                pointB.Y = distY2;
                // Head outline: the right face spans 0.3 of the height, flat runs go 7 units along
                // the top and bottom, and 2-unit chamfers lead to the left face at 9 units.
                Line line17 = new Line(pointA, pointB);
                pointA.X = distX;
                pointA.Y = distY2;
                pointB.X = distX - (7.0 * distUnit);
                pointB.Y = distY2;
                Line line18 = new Line(pointA, pointB);
                pointA.X = distX - (7.0 * distUnit);
                pointA.Y = distY2;
                pointB.X = distX - (9.0 * distUnit);
                pointB.Y = distY2 - (2.0 * distUnit);
                Line line19 = new Line(pointA, pointB);
                pointA.X = distX - (9.0 * distUnit);
                pointA.Y = distY2 - (2.0 * distUnit);
                pointB.X = distX - (9.0 * distUnit);
                pointB.Y = distY + (2.0 * distUnit);
                Line line20 = new Line(pointA, pointB);
                pointA.X = distX - (9.0 * distUnit);
                pointA.Y = distY + (2.0 * distUnit);
                pointB.X = distX - (7.0 * distUnit);
                pointB.Y = distY;
                Line line21 = new Line(pointA, pointB);
                pointA.X = distX - (7.0 * distUnit);
                pointA.Y = distY;
                pointB.X = distX;
                pointB.Y = distY;
                Line line22 = new Line(pointA, pointB);
                Polyspline openCurve6 = new Polyspline();
                openCurve6.AddToTail(line17);
                openCurve6.AddToTail(line18);
                openCurve6.AddToTail(line19);
                openCurve6.AddToTail(line20);
                openCurve6.AddToTail(line21);
                openCurve6.AddToTail(line22);
                openCurve6.CloseFigure();
                Rendering.FillGeometryPrimitive(engine, openCurve6);
                Rendering.DrawGeometryPrimitive(engine, openCurve6);
                // Two vertical lines at 1.5 and 7 units in from the right edge are drawn after the
                // fill so they stay visible. The 7-unit line joins the corners where the chamfers
                // start.
                pointA.X = (distX - (1.5 * distUnit));
                pointA.Y = distY;
                pointB.X = (distX - (1.5 * distUnit));
                pointB.Y = distY2;
                Rendering.DrawLine(engine, pointA, pointB);
                pointA.X = (distX - (7.0 * distUnit));
                pointA.Y = distY;
                pointB.X = (distX - (7.0 * distUnit));
                pointB.Y = distY2;
                Rendering.DrawLine(engine, pointA, pointB);
            }
            // The second style uses the same weight. The full-height bar at 0.1 to 0.15 of the
            // width is drawn last, so it lies over the left ends of the body rectangle and the
            // bowl.
            using (Style style2 = new Style()) {
                MeasurementUnit width2 = new MeasurementUnit((double) 0.5, MeasurementUnitType.Inch);
                style2.OutlineProperties.Weight = new LineWeight(width2);
                engine.Graphics.SetStyle(style2);
                Rectangle2D rectangle3 = new Rectangle2D(leftTop.X + (distHeight * 0.1), leftTop.Y, 0.05 * distHeight, distEqpWd);
                Rendering.FillGeometryPrimitive(engine, rectangle3);
                Rendering.DrawGeometryPrimitive(engine, rectangle3);
            }
        }

        protected override void OnAddToDiagram(Document document) {
            base.OnAddToDiagram(document);
            // This instance's own field is added, so each centrifuge owns its organic recovery
            // point rather than sharing one; a pasted copy already holds its own.
            if (!base.ConnectionPoints.Contains(this.output3.Name))
                base.ConnectionPoints.Add(this.output3);
            // The rename has to come before PositionConnectionPoints, because that method looks up
            // the point by the name "Centrate".
            base.ReplaceConnectionPointName("Filtrate", "Centrate");
            // Coloring follows positioning, so it applies to the full set of points, including the
            // one added above.
            this.PositionConnectionPoints();
            base.ColorAllConnectionPoints();
        }

        /// <summary>
        /// Browsable(false) hides these properties from property grids. Both friendly names are
        /// "Centrifuge" and the code is "CFG", whatever type name the attribute registers.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName =>
            "Centrifuge";

        [Browsable(false)]
        public override string FriendlyFullProcessName =>
            "Centrifuge";

        [Browsable(false)]
        public override string EquipmentCode =>
            "CFG";

        protected override void PositionConnectionPoints() {
            // Layout runs only when an "Inlet" point exists; otherwise every point keeps its
            // current placement. Block mode hands the whole layout to
            // PositionConnectionPointsDrawAsABlock.
            if (base.ConnectionPoints.Contains("Inlet")) {
                if (base.DrawAsBlock) {
                    this.PositionConnectionPointsDrawAsABlock();
                } else {
                    Point2D point4 = new Point2D();
                    MeasurementUnit yVal = base.BoundingRectangle.Height;
                    MeasurementUnit xVal = base.BoundingRectangle.Width;
                    if (base.ConnectionPoints.Contains("Inlet")) {
                        base.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.LMid;
                    }
                    if (base.ConnectionPoints.Contains("Cake")) {
                        // point4 is reset to zero before each offset because -= and += add to its
                        // previous value. Cake offset: minus 0.3 of the width and minus 0.05 of
                        // the height from the bottom position, which at 2 by 1 m is X -0.6 m and Y
                        // -0.05 m.
                        point4.X = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                        point4.Y = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                        point4.Y -= yVal * 0.05;
                        point4.X -= xVal * 0.3;
                        base.ConnectionPoints["Cake"].Offset = new Point2DExtended(point4);
                        base.ConnectionPoints["Cake"].PositionType = ElementPointPositionType.B;
                        base.ConnectionPoints["Cake"].Product = "Filter Cake";
                    }
                    if (base.ConnectionPoints.Contains("Centrate")) {
                        // Centrate offset: plus 0.2 of the width and minus 0.05 of the height,
                        // which at 2 by 1 m is X +0.4 m and Y -0.05 m.
                        point4.X = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                        point4.Y = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                        point4.Y -= yVal * 0.05;
                        point4.X += xVal * 0.2;
                        base.ConnectionPoints["Centrate"].Offset = new Point2DExtended(point4);
                        base.ConnectionPoints["Centrate"].PositionType = ElementPointPositionType.B;
                        base.ConnectionPoints["Centrate"].Product = "Centrate";
                    }
                    // Wash Water moves to the top middle. Wash moves to the lower-right corner and
                    // gets a product, but its offset is left as it was.
                    if (base.ConnectionPoints.Contains("Wash Water")) {
                        base.ConnectionPoints["Wash Water"].PositionType = ElementPointPositionType.UMid;
                    }
                    if (base.ConnectionPoints.Contains("Wash")) {
                        base.ConnectionPoints["Wash"].PositionType = ElementPointPositionType.LRCorner;
                        base.ConnectionPoints["Wash"].Product = "Filter Wash";
                    }
                    if (base.ConnectionPoints.Contains("Organic Recovery")) {
                        // Organic Recovery gets a zero offset and moves to the lower-right corner,
                        // overriding the bottom position set in the field.
                        point4.X = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                        point4.Y = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                        base.ConnectionPoints["Organic Recovery"].Offset = new Point2DExtended(point4);
                        base.ConnectionPoints["Organic Recovery"].PositionType = ElementPointPositionType.LRCorner;
                        base.ConnectionPoints["Organic Recovery"].Product = "Organic Recovery";
                    }
                }
            }
        }

        /// <summary>
        /// Adds nothing to the XML node beyond what the base writes.
        /// </summary>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc) {
            base.XmlProcessUnit(node, doc);
        }
    }
}
