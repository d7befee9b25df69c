/*
 * Defines a flash flotation cell element for process diagrams. The constructor sets a default size
 * of 1 m by 1.5 m and sets the rotation, X-flip and size protection flags. Serialization writes
 * and reads a version stamp after the base data. Drawing paints a tank and cover symbol under the
 * base drawing. When the element is added to a diagram, a size in display units is replaced with
 * the metre default before the "Feed", "Tailings" and "Concentrate" connection points are placed
 * as offsets from the bounding rectangle.
 */
using System;
using System.Drawing;
using System.Xml;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using DorvoTec;
using IxdaLio.Serialization;

namespace ValleDex
{
    [CustomElementType("FlotationFlashCell", "Syterix", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    class FlotationFlashCell : FlotationBase
    {
        // Constructor
        ///////////////////////////////////////////////////////////////

        public FlotationFlashCell() : base()
        {
            // Default width 1 m and height 1.5 m. OnAddToDiagram repeats these values, so keep the
            // two in step.
            Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Meter), new MeasurementUnit(1.5, MeasurementUnitType.Meter));
            Behavior.Protection = Protection.FromRotation | Protection.FromFlippingX | Protection.Size;
        }

        // Serialization/Deserialization
        ////////////////////////////////////////////////////////////////

        [Description("Constructor.")]
        protected FlotationFlashCell(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        // Cloning
        /////////////////////////////////////////////////////////////////

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // The class has no fields of its own, so cloning only needs the base copy.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // The version stamp is written after all base info. The four numbers must match those
            // read in DeserializeObjectInfo, because each side reads or writes the same position
            // in the archive.
            archive.WriteVersion(2, 0, 0, 7);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // Reads the stamp at the same point in the sequence where SerializeObjectInfo wrote
            // it, right after the base info.
            archive.ReadVersion(2, 0, 0, 7);
        }

        //////////////////////////////////////////////////////////////////

        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is drawn only for the Standard drawing selection. The base drawing runs
            // in every case, and because it runs last it lies over the symbol.
            if (DrawingSelection == eDrawingSelection.Standard)
                DrawSymbol(engine);

            base.DrawShape(engine);
        }

        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D topleft = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit width = BoundingRectangle.Width;
            MeasurementUnit height = BoundingRectangle.Height;

            // Only the left-to-right variant of the symbol is drawn here.
            DrawSymbolLR(engine, topleft, width, height);
        }
       
        /// <summary>
        /// Mirrored form of the symbol. It starts from the right edge and negates the width, so
        /// every x fraction is measured leftward. For example, with Right = 5 and width 1, p5.X = 5
        /// + (-1)(0.103) = 4.897.
        /// </summary>
        private void DrawSymbolRL(IRenderEngine engine, Point2D topleft, MeasurementUnit w, MeasurementUnit h)
        {
            topleft.X = BoundingRectangle.Right;
            topleft.Y = BoundingRectangle.Top;
            // Negating w flips the sign of every x offset below while leaving the y offsets
            // unchanged.
            w = -w;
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
            Point2D p14 = new Point2D();
            Point2D p15 = new Point2D();
            Point2D p16 = new Point2D();
            p1.X = topleft.X;
            p1.Y = topleft.Y;
            p2.X = topleft.X + w;
            p2.Y = topleft.Y;
            p3.X = topleft.X + w;
            p3.Y = topleft.Y + h * 0.129;
            p4.X = topleft.X;
            p4.Y = topleft.Y + h * 0.065;
            p5.X = topleft.X + w * 0.103;
            p5.Y = topleft.Y + h * 0.065;
            p6.X = topleft.X + w * 0.103;
            p6.Y = topleft.Y + h * 0.387;

            p7.X = topleft.X + w * 0.31;
            p7.Y = topleft.Y + h;
            p8.X = topleft.X + w * 0.69;
            p8.Y = topleft.Y + h;
            p9.X = topleft.X + w * 0.897;
            p9.Y = topleft.Y + h * 0.387;
            p10.X = topleft.X + w * 0.897;
            p10.Y = topleft.Y + h * 0.065;

            p11.X = topleft.X + w * 0.632;
            p11.Y = topleft.Y + h * 0.441;
            p12.X = topleft.X + w * 0.579;
            p12.Y = topleft.Y + h * 0.382;
            p13.X = topleft.X + w * 0.716;
            p13.Y = topleft.Y + h * 0.860;
            p14.X = topleft.X + w * 0.773;
            p14.Y = topleft.Y + h;
            p15.X = topleft.X + w * 0.932;
            p15.Y = topleft.Y + h;
            p16.X = topleft.X + w;
            p16.Y = topleft.Y + h * 0.860;

            Line l1 = new Line(p1, p2);
            Line l2 = new Line(p2, p3);
            Line l3 = new Line(p3, p4);
            Line l4 = new Line(p4, p1);
            Line l5 = new Line(p5, p6);
            Line l6 = new Line(p6, p7);
            Line l7 = new Line(p7, p8);
            Line l8 = new Line(p8, p9);
            Line l9 = new Line(p9, p10);

            Polyspline polyspline1 = new Polyspline();
            polyspline1.AddToTail(l1);
            polyspline1.AddToTail(l2);
            polyspline1.AddToTail(l3);
            polyspline1.AddToTail(l4);
            polyspline1.CloseFigure();

            Polyspline polyspline2 = new Polyspline();
            polyspline2.AddToTail(l5);
            polyspline2.AddToTail(l6);
            polyspline2.AddToTail(l7);
            polyspline2.AddToTail(l8);
            polyspline2.AddToTail(l9);

            Rendering.FillGeometryPrimitive(engine, polyspline2);
            Rendering.DrawGeometryPrimitive(engine, polyspline2);

            Rendering.FillGeometryPrimitive(engine, polyspline1);
            Rendering.DrawGeometryPrimitive(engine, polyspline1);
        }

        /// <summary>
        /// The cover is a slanted band across the top, 6.5% of the height deep on the left and
        /// 12.9% on the right. The tank runs down from p5, tapers to the bottom between 31% and 69%
        /// of the width, and rises back up to p10. Its x fractions pair up about the centre: 0.103
        /// with 0.897, and 0.31 with 0.69. Example: left 0, top 0, w 1, h 1.5 gives p6 = (0.103,
        /// 0.5805) and p7 = (0.31, 1.5).
        /// </summary>
        private void DrawSymbolLR(IRenderEngine engine, Point2D topleft, MeasurementUnit w, MeasurementUnit h)
        {
            // The passed-in topleft is overwritten with the bounding rectangle's corner, so
            // whatever the caller passed for it has no effect.
            topleft.X = BoundingRectangle.Left;
            topleft.Y = BoundingRectangle.Top;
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
            p1.X = topleft.X;
            p1.Y = topleft.Y;
            p2.X = topleft.X + w;
            p2.Y = topleft.Y;
            p3.X = topleft.X + w;
            p3.Y = topleft.Y + h * 0.129;
            p4.X = topleft.X;
            p4.Y = topleft.Y + h * 0.065;
            p5.X = topleft.X + w * 0.103;
            p5.Y = topleft.Y + h * 0.065;
            p6.X = topleft.X + w * 0.103;
            p6.Y = topleft.Y + h * 0.387;

            p7.X = topleft.X + w * 0.31;
            p7.Y = topleft.Y + h;
            p8.X = topleft.X + w * 0.69;
            p8.Y = topleft.Y + h;
            p9.X = topleft.X + w * 0.897;
            p9.Y = topleft.Y + h * 0.387;
            p10.X = topleft.X + w * 0.897;
            p10.Y = topleft.Y + h * 0.065;

            Polyspline cover = new Polyspline();
            cover.AddToTail(new Line(p1, p2));
            cover.AddToTail(new Line(p2, p3));
            cover.AddToTail(new Line(p3, p4));
            cover.AddToTail(new Line(p4, p1));
            cover.CloseFigure();

            // Unlike the cover, the tank is not closed with CloseFigure, so no segment is added
            // from p10 back to p5.
            Polyspline tank = new Polyspline();
            tank.AddToTail(new Line(p5, p6));
            tank.AddToTail(new Line(p6, p7));
            tank.AddToTail(new Line(p7, p8));
            tank.AddToTail(new Line(p8, p9));
            tank.AddToTail(new Line(p9, p10));

            // The tank is painted first and the cover afterwards. Where they overlap near the top,
            // from 6.5% of the height downward, the cover lies on top.
            Rendering.FillGeometryPrimitive(engine, tank);
            Rendering.DrawGeometryPrimitive(engine, tank);

            Rendering.FillGeometryPrimitive(engine, cover);
            Rendering.DrawGeometryPrimitive(engine, cover);
        }

        // PFD specific
        /////////////////////////////////////////////////////////////////

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            // A size in display units is replaced outright by the 1 m by 1.5 m default. This
            // happens before the connection points are positioned, so they use the final bounding
            // rectangle.
            if (this.Size.GetUnitType() == MeasurementUnitType.Display)
                this.Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Meter), new MeasurementUnit(1.5, MeasurementUnitType.Meter));
            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }

        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);
            // Here only the unit type is switched to Meter. The size is not reset to the default,
            // unlike in OnAddToDiagram.
            if (this.Size.GetUnitType() == MeasurementUnitType.Display)
                this.Size.SetUnitType(MeasurementUnitType.Meter);
        }


        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            // Nothing is added beyond the base processing.
            base.XmlProcessUnit(node, doc);
        }

        /// <summary>
        /// Browsable(false) keeps these names and the equipment code out of property grids.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName => "Flotation Cell";
        [Browsable(false)]
        public override string FriendlyFullProcessName => "Flash Flotation Cell";

        [Browsable(false)]
        public override string EquipmentCode => "FTC";


        protected override void PositionConnectionPoints()   
        {
            // Nothing is positioned unless a "Feed" point exists. In block mode the layout is
            // handed to PositionConnectionPointsDrawAsABlock, which returns before the symbol
            // offsets below are applied.
            if (this.ConnectionPoints.Contains("Feed"))
            {
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }
                
                // One offset variable is reused for all three points. Each block sets both X and Y
                // before using it, so no value carries over from the previous point.
                Point2D cellOffset = new Point2D();
                MeasurementUnit height = BoundingRectangle.Height;

                if (ConnectionPoints.Contains("Feed"))
                {
                    // Feed sits 31% of the width and half the height from the start position, the
                    // same x fraction as the tank's bottom-left corner p7. Example: width 1 m and
                    // height 1.5 m give (0.31, 0.75).
                    cellOffset.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.31;
                    cellOffset.Y = height * 0.5;

                    ConnectionPoints["Feed"].PositionType = ElementPointPositionType.DependantFromStart;
                    ConnectionPoints["Feed"].Offset = (Point2DExtended)cellOffset;
                }

                if (ConnectionPoints.Contains("Tailings"))
                {
                    // Tailings mirrors Feed, measured from the end with a negative x. With the
                    // same size it is (-0.31, 0.75). Its product label is also set.
                    cellOffset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.31;
                    cellOffset.Y = height * 0.5;

                    ConnectionPoints["Tailings"].PositionType = ElementPointPositionType.DependantFromEnd;
                    ConnectionPoints["Tailings"].Offset = (Point2DExtended)cellOffset;
                    ConnectionPoints["Tailings"].Product = "Flotation Tailings";
                }

                if (ConnectionPoints.Contains("Concentrate"))
                {
                    // Concentrate is offset straight up from the end by 37.1% of the height; the x
                    // term is always zero. With a height of 1.5 m the offset is (0, -0.5565).
                    cellOffset.Y = -height * 0.371;
                    cellOffset.X = BoundingRectangle.Width * -0.0;

                    ConnectionPoints["Concentrate"].PositionType = ElementPointPositionType.DependantFromEnd;
                    ConnectionPoints["Concentrate"].Offset = (Point2DExtended)cellOffset;
                    ConnectionPoints["Concentrate"].Product = "Flotation Concentrate";
                }

            }
        }
    }
}
