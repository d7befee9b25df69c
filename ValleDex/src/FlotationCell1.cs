/*
 * Defines a flotation cell diagram element that starts at 1 m by 1.5 m, draws its own outline
 * symbol in the standard drawing mode, and places feed, tailings and concentrate connection
 * points. Serialization and deserialization each add a version stamp after the base class's data,
 * so the two must stay in step. When the element is added to a diagram, a size given in
 * millimeters is reset to the default, and then the connection points are positioned and colored.
 * Later size changes switch millimeter units back to meters. The symbol is built from the width
 * alone, so its square body and the fittings above it scale with the element's width.
 */
namespace ValleDex
{
    using IxdaLio.DrariRix;
    using IxdaLio.DrariRix.Geometry2D;
    using IxdaLio.DrariRix.Library;
    using IxdaLio.DrariRix.Measurement;
    using IxdaLio.Serialization;
    using DorvoTec;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Xml;

    [CustomElementType("FlotationCell1", "Nardo", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class FlotationCell1 : FlotationBase
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public FlotationCell1()
        {
            // Default footprint is 1 m wide by 1.5 m high. The symbol puts a w by w square on the
            // bottom edge, which leaves the upper 0.5 m for the pipes, box and handle drawn above
            // it.
            Size = new Size2D(new MeasurementUnit(1.0, MeasurementUnitType.Meter),
                        new MeasurementUnit(1.5, MeasurementUnitType.Meter));
            Behavior.Protection = Protection.None;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        protected FlotationCell1(StructuredDeserializationArchive archive) : base(archive) { }

        /// <include file='../DocCommentsForProject/CommonDocComments.xml' path='Comments/Comment[@id="302"]/*'/>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // The class declares no fields of its own, so copying is left entirely to
            // FlotationBase.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        /// <include file='../DocCommentsForProject/CommonDocComments.xml' path='Comments/Comment[@id="303"]/*'/>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // Written after the base data. DeserializeObjectInfo reads the same version at the
            // same point, so the numbers and their position in both methods must change together.
            archive.WriteVersion(2, 0, 0, 7);
        }

        /// <include file='../DocCommentsForProject/CommonDocComments.xml' path='Comments/Comment[@id="305"]/*'/>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 7);
        }

        /// <include file='../DocCommentsForProject/CommonDocComments.xml' path='Comments/Comment[@id="316"]/*'/>
        protected override void DrawShape(IRenderEngine engine)
        {
            // In other drawing modes only the base shape is drawn. In Standard mode the symbol is
            // drawn first, so the base drawing is layered over it.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }

        private void DrawSymbol(IRenderEngine engine)
        {
            // DrawOneSymbol takes its own corner from BoundingRectangle and scales every part from
            // w.
            Point2D topleft = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit w = BoundingRectangle.Width;
            MeasurementUnit h = BoundingRectangle.Height;
            DrawOneSymbol(engine, topleft, w, h);
        }
        private void DrawOneSymbol(IRenderEngine engine, Point2D topleft, MeasurementUnit w, MeasurementUnit h)
        {
            Point2D point;
            Point2D point2 = new Point2D();
            // This corner is on the left edge, w up from Bottom, so the body square of side w
            // rests on the bounding box's bottom edge. With w = 1 m and h = 1.5 m, the square
            // spans Bottom-1 to Bottom.
            Point2D topright = new Point2D(BoundingRectangle.Left, BoundingRectangle.Bottom - w);
            MeasurementUnit tempDim = new MeasurementUnit(0, MeasurementUnitType.Meter);
            // tempDim ends up equal to w, so every vertical offset below scales with the width,
            // not the height.
            tempDim = w;

            // Traces the four edges of the body square in turn: along the top edge, toward Bottom,
            // back across, and up to the start. CloseFigure then joins the figure.
            point = topright;
            point2.X = point.X + w;
            point2.Y = point.Y;
            Line topLine = new Line(point, point2);

            point = point2;
            point2.X = point.X;
            point2.Y = point.Y + tempDim;
            Line rightLine = new Line(point, point2);

            point = point2;
            point2.X = point.X - w;
            point2.Y = point.Y;
            Line bottomLine = new Line(point, point2);

            point = point2;
            point2 = topright;
            Line leftLine = new Line(point, point2);

            Polyspline outerCircle = new Polyspline();
            outerCircle.AddToTail(topLine);
            outerCircle.AddToTail(rightLine);
            outerCircle.AddToTail(bottomLine);
            outerCircle.AddToTail(leftLine);
            outerCircle.CloseFigure();
            Rendering.DrawGeometryPrimitive(engine, outerCircle);

            // A V drawn from both top corners of the square, meeting at its center, w/2 across and
            // w/2 in from the corner.
            point = topright;
            point2.X = point.X + w / 2;
            point2.Y = point.Y + tempDim / 2;
            Line centerUpLine = new Line(point, point2);

            point = point2;
            point2.X = point.X + w / 2;
            point2.Y = topright.Y;
            Line centerDownLine = new Line(point, point2);

            Polyspline centerLine = new Polyspline();
            centerLine.AddToTail(centerUpLine);
            centerLine.AddToTail(centerDownLine);
            Rendering.DrawGeometryPrimitive(engine, centerLine);

            // Two vertical pipe lines at 0.475w and 0.525w rise 0.2w from the square's top edge,
            // away from Bottom. With w = 1 m they are 0.05 m apart and 0.2 m long.
            point.X = topright.X + w * 0.475;
            point.Y = topright.Y;
            point2.X = point.X;
            point2.Y = point.Y - 0.2 * tempDim;
            Line leftPipeLine = new Line(point, point2);
            Rendering.DrawGeometryPrimitive(engine, leftPipeLine);

            point.X = topright.X + w * 0.525;
            point.Y = topright.Y;
            point2.X = point.X;
            point2.Y = point.Y - 0.2 * tempDim;
            Line rightPipeLine = new Line(point, point2);
            Rendering.DrawGeometryPrimitive(engine, rightPipeLine);

            // A box 0.5w wide and 0.15w tall, anchored 0.4w across and 0.35w above the top edge.
            // For w = 1 m, that anchor is 1.35 m above Bottom, inside the 1.5 m default height.
            point.X = topright.X + 0.4 * w;
            point.Y = topright.Y - 0.35 * tempDim;
            Rectangle2D upperRect = new Rectangle2D(point.X, point.Y, w / 2, tempDim * 0.15);
            Rendering.DrawGeometryPrimitive(engine, upperRect);

            // A closed handle shape between 0.75w and 0.85w. It runs from 0.2w to 0.1w above the
            // top edge, takes a 0.025w diagonal, crosses, takes a matching diagonal back to 0.1w
            // and rises to 0.2w. CloseFigure joins the two upper ends.
            point.X = topright.X + w * 0.75;
            point.Y = topright.Y - 0.2 * tempDim;
            point2.X = point.X;
            point2.Y = point.Y + 0.1 * tempDim;
            Line steeringLeftLine = new Line(point, point2);

            point = point2;
            point2.X = point.X + w * 0.1 * 0.25;
            // Both steps are the same 0.025w, so this diagonal and its mirror in steeringLine4 lie
            // at 45 degrees.
            point2.Y = point.Y + w * 0.1 * 0.25;
            Line steeringLeftLine2 = new Line(point, point2);

            point = point2;
            point2.X = topright.X + w * 0.85 - w * 0.1 * 0.25;
            point2.Y = point.Y;
            Line steeringLine3 = new Line(point, point2);

            point = point2;
            point2.X = topright.X + w * 0.85;
            point2.Y = topright.Y - 0.1 * tempDim;
            Line steeringLine4 = new Line(point, point2);

            point.X = topright.X + w * 0.85;
            point.Y = topright.Y - 0.1 * tempDim;
            point2.X = point.X;
            point2.Y = point.Y - 0.1 * tempDim;
            Line steeringLine5 = new Line(point, point2);

            Polyspline steeringLine = new Polyspline();
            steeringLine.AddToTail(steeringLeftLine);
            steeringLine.AddToTail(steeringLeftLine2);
            steeringLine.AddToTail(steeringLine3);
            steeringLine.AddToTail(steeringLine4);
            steeringLine.AddToTail(steeringLine5);
            steeringLine.CloseFigure();
            Rendering.DrawGeometryPrimitive(engine, steeringLine);
        }

        /// <include file='../DocCommentsForProject/CommonDocComments.xml' path='Comments/Comment[@id="281"]/*'/>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            // A millimeter size is replaced by the 1 m by 1.5 m default rather than kept. This
            // happens before connection points are placed against it.
            if (Size.GetUnitType() == MeasurementUnitType.Millimeter)
            {
                Size = new Size2D(new MeasurementUnit(1.0, MeasurementUnitType.Meter),
                        new MeasurementUnit(1.5, MeasurementUnitType.Meter));
            }

            // Positioning reads BoundingRectangle, so it has to follow the size reset above.
            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }

        /// <include file='../DocCommentsForProject/CommonDocComments.xml' path='Comments/Comment[@id="292"]/*'/>
        protected override void OnSizePositionChanged(System.EventArgs e)
        {
            base.OnSizePositionChanged(e);

            // Unlike OnAddToDiagram, no default size is applied here; only the unit type is
            // changed.
            if (Size.GetUnitType() == MeasurementUnitType.Millimeter)
            {
                Size.SetUnitType(MeasurementUnitType.Meter);
            }
        }

        /// <include file='../DocCommentsForProject/CommonDocComments.xml' path='Comments/Comment[@id="310"]/*'/>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit (node, doc);
        }

        /// <include file='../DocCommentsForProject/CommonDocComments.xml' path='Comments/Comment[@id="334"]/*'/>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                // Both friendly names return this same fixed label for every instance.
                return "Flotation Cell";
            }
        }

        /// <include file='../DocCommentsForProject/CommonDocComments.xml' path='Comments/Comment[@id="344"]/*'/>
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Flotation Cell";
            }
        }

        /// <include file='../DocCommentsForProject/CommonDocComments.xml' path='Comments/Comment[@id="333"]/*'/>
        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                // Fixed equipment code, the same for every instance of this element.
                return "FTC";
            }
        }

        /// <include file='../DocCommentsForProject/CommonDocComments.xml' path='Comments/Comment[@id="360"]/*'/>
        protected override void PositionConnectionPoints()
        {
            // Nothing is placed unless a Feed point exists. Tailings and Concentrate are
            // positioned only under that condition too.
            if (ConnectionPoints.Contains("Feed"))
            {
                if (DrawAsBlock)
                {
                    // Block mode hands positioning to the block routine and returns before any of
                    // the offsets below are set.
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }
                //Declarations
                Point2D thePoint = new Point2D();
                MeasurementUnit h = BoundingRectangle.Height;
                MeasurementUnit w = BoundingRectangle.Width;

                if (ConnectionPoints.Contains("Feed"))
                {
                    // The X term is multiplied by 0.0, so it is always zero. Feed sits on the left
                    // side with a 0.2h vertical offset; with h = 1.5 m that is 0.3 m.
                    thePoint.X = -(base.BoundingRectangle.Right - base.BoundingRectangle.Left) * 0.0;
                    thePoint.Y = h * 0.2;
                    ConnectionPoints["Feed"].PositionType = ElementPointPositionType.ElementPointPositionLeft;
                    ConnectionPoints["Feed"].Offset = (Point2DExtended)(thePoint);
                }
                if (ConnectionPoints.Contains("Tailings"))
                {
                    thePoint.X = -(base.BoundingRectangle.Right - base.BoundingRectangle.Left) * 0.0;
                    thePoint.Y = h * 0.2;
                    // Same offset as Feed but on the right side. Product labels the stream at this
                    // point.
                    ConnectionPoints["Tailings"].PositionType = ElementPointPositionType.ElementPointPositionRight;
                    ConnectionPoints["Tailings"].Offset = (Point2DExtended)(thePoint);
                    ConnectionPoints["Tailings"].Product = "Flotation Tailings";
                }
                if (ConnectionPoints.Contains("Concentrate"))
                {
                    // Y offset of -w/2 with X zero, in the outside position; with w = 1 m the Y
                    // offset is -0.5 m. Both coordinates are set here, so nothing carries over
                    // from the earlier use of thePoint.
                    thePoint.Y = -w / 2;
                    thePoint.X = (base.BoundingRectangle.Width) * -0.0;
                    ConnectionPoints["Concentrate"].PositionType = ElementPointPositionType.ElementPointPositionOutside;
                    ConnectionPoints["Concentrate"].Offset = (Point2DExtended)(thePoint);
                    ConnectionPoints["Concentrate"].Product = "Flotation Concentrate";
                }
            }
        }

    }
}
