/*
 * Defines a four-cell flotation bank element for a steady-state flowsheet diagram. It sizes itself
 * in meters, draws four cells joined along the bottom with an inlet and an outlet strip, and
 * places its Feed, Tailings and Concentrate connection points. The drawing code and the Feed
 * placement share one horizontal grid taken from the number field. The width is cut into
 * (2·number+1)·2 = 18 equal strips: each cell takes four of them, and the inlet and outlet take
 * one each at the ends. DrawShape calls DrawSymbol, which calls DrawOneSymbol once per cell and
 * DrawInAndOutLet once. Serialization appends a version record after the base data.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Library;
using DorvoTec;
namespace ValleDex
{
    /// <summary>
    /// A bank of four flotation cells.
    /// </summary>
    [CustomElementType("FlotationCellBank4", "Syterix", "Steady State")]
    [TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]
    internal class FlotationCellBank4 : FlotationBase
    {
        /// <summary>
        /// Cell count behind the constructor width and every strip fraction below. The four
        /// DrawOneSymbol calls are written out one by one, so changing this value alone does not
        /// change how many cells are drawn.
        /// </summary>
        private double number = 4;
        public FlotationCellBank4() :
            base()
        {
            // The default size is number + 0.5 by 2 m, which is 4.5 × 2 m. At that width,
            // DrawSymbol makes each cell 4.5·2/9 = 1 m wide.
            Size = new Size2D(new MeasurementUnit( number + 0.5,MeasurementUnitType.Meter),new MeasurementUnit(2, MeasurementUnitType.Meter));
            Behavior.Protection = Protection.Size;
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        protected FlotationCellBank4(StructuredDeserializationArchive archive) :
            base(archive)
        {
        }
        /// <summary>
        ///  Initializes the internal state after a shallow copy. This function call is added
        ///  to the Clone member of the BaseObject class.
        /// </summary>
        /// <param name="shallowCopy">A shallow copy of this object.</param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            // The version record is written after the base info. DeserializeObjectInfo reads the
            // same numbers at the same point, so both methods must change together.
            archive.WriteVersion((Byte)2, 0, 0, 7);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            // Mirrors SerializeObjectInfo: the base data is read first, then the version record.
            archive.ReadVersion((Byte)2, 0, 0, 7);
        }


        /// <summary>
        /// Draws the shape.
        /// </summary>
        protected override void DrawShape(IRenderEngine engine)
        {
            // The cell symbol is drawn only for the Standard selection. The base drawing runs
            // afterwards in every case, so it is painted over the symbol.
            if (DrawingSelection == eDrawingSelection.Standard)
                DrawSymbol(engine);
            
            base.DrawShape(engine); 
        }


        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D ltp = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit w = new MeasurementUnit();
            // Cell width is 2/(2·number+1) of the bounding width, which is four of the eighteen
            // strips. A 4.5 m wide element gives 1 m per cell.
            w = BoundingRectangle.Width * 2 / (number * 2 + 1);
            MeasurementUnit h = new MeasurementUnit();
            h = BoundingRectangle.Height;
            // Cell left edges fall at 1, 5, 9 and 13 eighteenths of the width. Offsets are
            // subtracted from Bottom, so Y grows toward the bottom edge. Each square is w tall and
            // starts 1.2w above Bottom, which leaves 0.2w below it for the drop lines.
            Point2D tl = new Point2D(BoundingRectangle.Left + (BoundingRectangle.Width / (number * 2 + 1) / 2), BoundingRectangle.Bottom - w * 12 / 10);
            DrawOneSymbol(engine, tl, w, h);
            tl = new Point2D(BoundingRectangle.Left + BoundingRectangle.Width * 5 / (number * 2 + 1) / 2, BoundingRectangle.Bottom - w * 12 / 10);
            DrawOneSymbol(engine, tl, w, h);
            tl = new Point2D(BoundingRectangle.Left + BoundingRectangle.Width * 9 / (number * 2 + 1) / 2, BoundingRectangle.Bottom - w * 12 / 10);
            DrawOneSymbol(engine, tl, w, h);
            tl = new Point2D(BoundingRectangle.Left + BoundingRectangle.Width * 13 / (number * 2 + 1) / 2, BoundingRectangle.Bottom - w * 12 / 10);
            DrawOneSymbol(engine, tl, w, h);
            tl = new Point2D(BoundingRectangle.Left, BoundingRectangle.Bottom - w * 12 / 10);
            // The inlet and outlet strips span the full width and use the cell width as their
            // height.
            DrawInAndOutLet(engine, tl, BoundingRectangle.Width, w);
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            // 3/(2·number+1)/2 = 3/18, the centre of the first cell (1/18 plus half of 4/18).
            p1.X = ltp.X + BoundingRectangle.Width * (3 / (number * 2 + 1) / 2);
            p1.Y = BoundingRectangle.Bottom;
            // (18 − 3)/18 = 15/18, the centre of the last cell. This line at Bottom joins the foot
            // of every drop line drawn by DrawOneSymbol.
            p2.X = ltp.X + BoundingRectangle.Width * ((number * 2 + 1) * 2 - 3) / (number * 2 + 1) / 2;
            p2.Y = BoundingRectangle.Bottom;
            Rendering.DrawLine(engine, p1, p2);
        }
        private void DrawInAndOutLet(IRenderEngine engine, Point2D tl, MeasurementUnit w, MeasurementUnit h)
        {
            // The inlet covers the first 1/18 of the width. It is raised by h/5 and is 1.2h tall,
            // so with h equal to the cell width it runs from Bottom − 1.4w to Bottom − 0.2w.
            Rectangle2D recLet = new Rectangle2D(tl.X, tl.Y - h / 5, w / (number * 2 + 1) / 2, h + h / 5);
            Rendering.DrawRectangle(engine, recLet);
            // The outlet starts at 17/18 of the width and reaches the right edge. It starts at
            // tl.Y and is h tall, so it is level with the cells.
            Rectangle2D recOut = new Rectangle2D(tl.X + w * ((number * 2 + 1) * 2 - 1) / (number * 2 + 1) / 2, tl.Y, w / (number * 2 + 1) / 2, h);
            Rendering.DrawRectangle(engine, recOut);
        }
        private void DrawOneSymbol(IRenderEngine engine, Point2D tl, MeasurementUnit w, MeasurementUnit h)
        {
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            MeasurementUnit t = new MeasurementUnit(0, MeasurementUnitType.Meter);
            // t is the vertical scale and equals w, so the square and every feature above it scale
            // with the cell width only.
            t = w;
            p1 = tl;
            p2.X = p1.X + w;
            p2.Y = p1.Y;
            Line l1 = new Line(p1, p2);
            p1 = p2;
            p2.X = p1.X;
            p2.Y = p1.Y + t;
            Line l2 = new Line(p1, p2);
            p1 = p2;
            p2.X = p1.X - w;
            p2.Y = p1.Y;
            Line l3 = new Line(p1, p2);
            p1 = p2;
            p2 = tl;
            Line l4 = new Line(p1, p2);
            // The four sides form a closed square with its top-left corner at tl.
            Polyspline cycle = new Polyspline();
            cycle.AddToTail(l1);
            cycle.AddToTail(l2);
            cycle.AddToTail(l3);
            cycle.AddToTail(l4);
            cycle.CloseFigure();
            Rendering.DrawGeometryPrimitive(engine, cycle);
            // Builds a V from (0, w/8) down to the centre (w/2, w/8 + w/3) and back up to (w,
            // w/8). The line drawn at 157 closes it into a triangle.
            p1.X = tl.X;
            p1.Y = tl.Y + w / 8;
            p2.X = p1.X + w / 2;
            p2.Y = p1.Y + t / 3;
            Line l5 = new Line(p1, p2);
            p1 = p2;
            p2.X = p1.X + w / 2;
            p2.Y = tl.Y + w / 8;
            Line l7 = new Line(p1, p2);
            Polyspline cycle1 = new Polyspline();
            cycle1.AddToTail(l5);
            cycle1.AddToTail(l7);
            Rendering.DrawGeometryPrimitive(engine, cycle1);
            p1.X = tl.X;
            p1.Y = tl.Y + w / 8;
            Rendering.DrawLine(engine, p2, p1);

            // A drop line runs from the triangle's apex to Bottom and meets the collecting line
            // drawn in DrawSymbol at the cell centre.
            p1.X = tl.X + w / 2;
            p1.Y = tl.Y + w / 8 + t / 3;
            p2.X = p1.X;
            p2.Y = BoundingRectangle.Bottom;
            Rendering.DrawLine(engine, p1, p2);

            // Two verticals at 0.475w and 0.525w rise 0.2t above the cell top.
            p1.X = tl.X + w * 0.475;
            p1.Y = tl.Y;
            p2.X = p1.X;
            p2.Y = p1.Y - 0.2 * t;
            Line l8 = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, l8);
            p1.X = tl.X + w * 0.525;
            p1.Y = tl.Y;
            p2.X = p1.X;
            p2.Y = p1.Y - 0.2 * t;
            Line l9 = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, l9);

            // A block from 0.4w to 0.9w whose Y is 0.35t above the cell. Adding its height of
            // 0.15t brings it to 0.2t above the cell, the same height where the two verticals end.
            p1.X = tl.X + 0.4 * w;
            p1.Y = tl.Y - 0.35 * t;
            Rectangle2D rex = new Rectangle2D(p1.X, p1.Y, w / 2, t * 0.15);
            Rendering.DrawGeometryPrimitive(engine, rex);

            // A five-segment outline between 0.75w and 0.85w, from 0.2t to 0.1t above the cell. It
            // has a 0.025w bevel on its lower left corner, and CloseFigure joins it back to its
            // start.
            p1.X = tl.X + w * 0.75;
            p1.Y = tl.Y - 0.2 * t;
            p2.X = p1.X;
            p2.Y = p1.Y + 0.1 * t;
            Line l11 = new Line(p1, p2);
            p1 = p2;
            p2.X = p1.X + w * 0.1 * 0.25;
            p2.Y = p1.Y + w * 0.1 * 0.25;
            Line l12 = new Line(p1, p2);
            p1 = p2;
            p2.X = tl.X + w * 0.85 - w * 0.1 * 0.25;
            p2.Y = p1.Y;
            Line l13 = new Line(p1, p2);
            p1 = p2;
            p2.X = tl.X + w * 0.85;
            p2.Y = tl.Y - 0.1 * t;
            Line l14 = new Line(p1, p2);
            p1.X = tl.X + w * 0.85;
            p1.Y = tl.Y - 0.1 * t;
            p2.X = p1.X;
            p2.Y = p1.Y - 0.1 * t;
            Line l15 = new Line(p1, p2);
            Polyspline cycle2 = new Polyspline();
            cycle2.AddToTail(l11);
            cycle2.AddToTail(l12);
            cycle2.AddToTail(l13);
            cycle2.AddToTail(l14);
            cycle2.AddToTail(l15);
            cycle2.CloseFigure();
            Rendering.DrawGeometryPrimitive(engine, cycle2);
        }
        /// <summary>
        /// This function is called when added to a diagram.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            // Only a size held in Display units is replaced, here with 1 × 1.5 m rather than the
            // constructor's 4.5 × 2 m. The connection points are then positioned and coloured
            // against the resulting size.
            if (Size.GetUnitType() == MeasurementUnitType.Display)
            {
                Size = new Size2D(new MeasurementUnit( 1,MeasurementUnitType.Meter),new MeasurementUnit(1.5, MeasurementUnitType.Meter));
            }
            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }

        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);
            // A size left in Display units is switched to the Meter unit type after the base
            // handling runs.
            if (Size.GetUnitType() == MeasurementUnitType.Display)
            {
                Size.SetUnitType(MeasurementUnitType.Meter);
            }
        }
        #region XML

        //===================================================================================================================
        public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
        }
        #endregion

        #region PropertyProvider

        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                // Fixed label; FriendlyFullProcessName returns the same text.
                return "Flotation Bank";
            }
        }
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Flotation Bank";
            }
        }
        #endregion

        #region EquipmentCode

        ///<summary>
        /// Three letter code of the name of the equipment.
        ///</summary>

        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                // Fixed code for this element type.
                return "FTB";
            }
        }
        #endregion
        /////////////////////////////
        // connection points
        /////////////////////////////

        protected override void PositionConnectionPoints()
        {
            // Nothing is placed unless a Feed point exists. In block mode, placement is handed to
            // PositionConnectionPointsDrawAsABlock and the method returns early. Tailings and
            // Concentrate are each checked separately.
            if(ConnectionPoints.Contains("Feed"))
            {
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }

                Point2D point2D = new Point2D();
                MeasurementUnit h = new MeasurementUnit();
                h = BoundingRectangle.Height;
                MeasurementUnit w = new MeasurementUnit();
                w = BoundingRectangle.Width;
                if (ConnectionPoints.Contains("Feed"))
                {
                    // m = 18 strips, so X is width/36, the middle of the inlet strip.
                    double m = (number * 2 + 1) * 2;
                    point2D.X = (BoundingRectangle.Right - BoundingRectangle.Left) / m / 2;
                    // Y is h minus 1.4 cell widths, the same rise from the bottom that
                    // DrawInAndOutLet gives the inlet's top. On the default 4.5 × 2 m element this
                    // is 2 − 1.4·1 = 0.6 m.
                    point2D.Y = h - w * ( 2 / (number * 2 + 1)*1.4);
                    ((ElementPoint)ConnectionPoints["Feed"]).PositionType = ElementPointPositionType.AbsolutePosition;
                    ((ElementPoint)ConnectionPoints["Feed"]).Offset = (Point2DExtended)(point2D);
                }
                if (ConnectionPoints.Contains("Tailings"))
                {
                    // Zero X offset from the bottom-right corner, and a Y of −0.2h, which is 0.4 m
                    // on a 2 m tall element.
                    point2D.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0;
                    point2D.Y = -h * 0.2;
                    ((ElementPoint)ConnectionPoints["Tailings"]).PositionType = ElementPointPositionType.BottomRight;
                    ((ElementPoint)ConnectionPoints["Tailings"]).Offset = (Point2DExtended)(point2D);
                    // The product label is set here each time the points are positioned.
                    ConnectionPoints["Tailings"].Product = "Flotation Tailings";
                }
                if (ConnectionPoints.Contains("Concentrate"))
                {
                    // Zero offset, so Concentrate sits exactly at the top-right corner.
                    point2D.Y = BoundingRectangle.Width * -0;
                    point2D.X = BoundingRectangle.Width * -0;
                    ((ElementPoint)ConnectionPoints["Concentrate"]).PositionType = ElementPointPositionType.TopRight;
                    ((ElementPoint)ConnectionPoints["Concentrate"]).Offset = (Point2DExtended)(point2D);
                    ConnectionPoints["Concentrate"].Product = "Flotation Concentrate";
                }
            }
        }


    }
}
