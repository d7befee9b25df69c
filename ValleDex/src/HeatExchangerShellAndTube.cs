/*
 * Implements a shell-and-tube heat exchanger process unit for a diagram, built on a shared heat
 * exchanger base class. Its standard symbol is drawn from the element's bounding rectangle as two
 * end heads, an upper and a lower shell edge that each carry a nozzle, and four tube lines across
 * the middle. The symbol and the connection point offsets both scale from the same two lengths,
 * 15% and 5% of the rectangle width, so the drawn nozzles and the offsets share one scale. Adding
 * the element to a diagram positions its connection points and then colors them. Serialization
 * adds only a version stamp to the base data.
 */
using System;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Measurement;
using DorvoTec;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using System.ComponentModel;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using IxdaLio.Serialization;

namespace ValleDex
{
    [IxdaLio.DrariRix.Library.CustomElementTypeAttribute("HeatExchangerShellAndTube", "FKC", "Steady State")]
    [Description("HeatExchangerShellAndTube")]
    [Serializable]
    [CycadElement("Process Unit")]
    [TypeConverter(typeof(CycadElementTypeConverter))]

    public class HeatExchangerShellAndTube : HeatExchangerBase
    {
        //Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public HeatExchangerShellAndTube()
        {

            // The default footprint is 2.5 m wide by 1.0 m high. At this width, DrawSymbol and
            // PositionConnectionPoints work with r = 0.375 m and xx = 0.125 m.
            Size = new Size2D(new MeasurementUnit(2.5, MeasurementUnitType.Meter), new MeasurementUnit(1.00, MeasurementUnitType.Meter));
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        protected HeatExchangerShellAndTube(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        //Serialization
        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // Base data is written first and the version stamp after it, so DeserializeObjectInfo
            // must read in the same order.
            base.SerializeObjectInfo(archive);

            // This version must match the one ReadVersion expects in DeserializeObjectInfo, so
            // change both together.
            archive.WriteVersion(2, 0, 0, 4);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            // Reads back the stamp that SerializeObjectInfo wrote after the base data.
            archive.ReadVersion(2, 0, 0, 4);
        }

        //Cloning
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // The class adds no fields of its own, so cloning is left entirely to the base.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        //Drawing
        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is drawn only for the standard drawing selection. The base drawing
            // follows in every case, on top of the symbol.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
            base.DrawShape(engine);
       }

        /// <summary>
        /// Builds the symbol from the four corners of BoundingRectangle. It fills and outlines
        /// three polysplines, then strokes four tube lines. Two points, p1 and p2, are reassigned
        /// before each Line is constructed.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D topLeft = new Point2D();
            topLeft.Y = BoundingRectangle.Top;
            topLeft.X = BoundingRectangle.Left;

            Point2D topRight = new Point2D();
            topRight.Y = BoundingRectangle.Top;
            topRight.X = BoundingRectangle.Right;

            Point2D bottomLeft = new Point2D();
            bottomLeft.Y = BoundingRectangle.Bottom;
            bottomLeft.X = BoundingRectangle.Left;

            Point2D bottomRight = new Point2D();
            bottomRight.Y = BoundingRectangle.Bottom;
            bottomRight.X = BoundingRectangle.Right;

            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();

            MeasurementUnit r = new MeasurementUnit();
            // Both lengths depend on width only, so height does not change the nozzle or head
            // sizes. For example, a 2.5 m width gives r = 0.375 m and xx = 0.125 m.
            r = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.15;
            MeasurementUnit xx = new MeasurementUnit();
            xx = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.05;

            // Each arc rectangle spans the full height and is r/4 + r/3 = 7r/12 wide. The left one
            // runs from left - r/3 to left + r/4, and the right one from right - r/4 to right +
            // r/3. With r = 0.375 m, that width is 0.21875 m.
            Rectangle2D topLeftArc = new Rectangle2D(topLeft.X - r / 3, topLeft.Y, r / 4 + r / 3, bottomLeft.Y - topLeft.Y);
            Rectangle2D topRightArc = new Rectangle2D(topRight.X - r / 4, topRight.Y, r / 4 + r / 3, bottomLeft.Y - topLeft.Y);

            Polyspline _curve = new Polyspline();

            // The left head path starts with a short r/6 stub at x = left + r. It runs along the
            // bottom edge to a nozzle centred at left + r/2, whose cap reaches xx/2 + xx/3 to each
            // side. It continues to left + r/4, takes the arc, runs along the top edge back to
            // left + r, and drops a vertical line there.
            p1.Y = bottomLeft.Y + r / 6; p1.X = bottomLeft.X + r;
            p2.Y = bottomLeft.Y; p2.X = bottomLeft.X + r;
            Line p1_p2 = new Line(p1, p2);

            p1.Y = bottomLeft.Y; p1.X = bottomLeft.X + r;
            p2.Y = bottomLeft.Y; p2.X = bottomLeft.X + r / 2 + xx / 2;
            Line p1_p3 = new Line(p1, p2);

            p1.Y = bottomLeft.Y; p1.X = bottomLeft.X + r / 2 + xx / 2;
            p2.Y = bottomLeft.Y + xx; p2.X = bottomLeft.X + r / 2 + xx / 2;
            Line p1_p4 = new Line(p1, p2);

            p1.Y = bottomLeft.Y + xx; p1.X = bottomLeft.X + r / 2 + xx / 2 + xx / 3;
            p2.Y = bottomLeft.Y + xx; p2.X = bottomLeft.X + r / 2 - xx / 2 - xx / 3;
            Line p1_p5 = new Line(p1, p2);

            p1.Y = bottomLeft.Y + xx; p1.X = bottomLeft.X + r / 2 - xx / 2;
            p2.Y = bottomLeft.Y; p2.X = bottomLeft.X + r / 2 - xx / 2;
            Line p1_p6 = new Line(p1, p2);

            p1.Y = bottomLeft.Y; p1.X = bottomLeft.X + r / 2 - xx / 2;
            p2.Y = bottomLeft.Y; p2.X = bottomLeft.X + r / 4;
            Line p1_p7 = new Line(p1, p2);
            // The start angle 360 - 270 = 90 and the 180-degree sweep give half of the ellipse
            // inscribed in topLeftArc.
            Arc p9_p10 = new Arc(topLeftArc, 360 - 270, 180);

            p1.Y = topLeft.Y; p1.X = topLeft.X + r / 4;
            p2.Y = topLeft.Y; p2.X = topLeft.X + r;
            Line p9_p11 = new Line(p1, p2);
            p1.Y = topLeft.Y; p1.X = topLeft.X + r;
            p2.Y = topLeft.Y - r / 6; p2.X = topLeft.X + r;
            Line p11_p12 = new Line(p1, p2);
            p1.Y = topLeft.Y - r / 6; p1.X = topLeft.X + r;
            p2.Y = bottomLeft.Y; p2.X = topLeft.X + r;
            Line p12_p13 = new Line(p1, p2);

            // Segments are appended in path order, so reordering these calls changes the outline
            // that is filled and drawn.
            _curve.AddToTail(p1_p2);
            _curve.AddToTail(p1_p3);
            _curve.AddToTail(p1_p4);
            _curve.AddToTail(p1_p5);
            _curve.AddToTail(p1_p6);
            _curve.AddToTail(p1_p7);
            _curve.AddToTail(p9_p10);
            _curve.AddToTail(p9_p11);
            _curve.AddToTail(p11_p12);
            _curve.AddToTail(p12_p13);
            Rendering.FillGeometryPrimitive(engine, _curve);
            Rendering.DrawGeometryPrimitive(engine, _curve);

            Polyspline _curve2 = new Polyspline();

            Point2D _a = new Point2D();

            // The right head mirrors the left one. Its corner _a sits at right - r on the top
            // edge, its nozzle is centred at right - r/2, and its arc uses topRightArc from 270
            // degrees.
            _a.Y = topRight.Y; _a.X = topRight.X - r;
            p1.Y = _a.Y - r / 6; p1.X = _a.X;
            p2.Y = _a.Y; p2.X = _a.X;
            Line _ay = new Line(p1, p2);


            p1.Y = _a.Y; p1.X = _a.X;
            p2.Y = _a.Y; p2.X = _a.X + r / 2 - xx / 2;
            Line _ao = new Line(p1, p2);

            p1.Y = _a.Y; p1.X = _a.X + r / 2 - xx / 2;
            p2.Y = _a.Y - xx; p2.X = _a.X + r / 2 - xx / 2;
            Line _ab = new Line(p1, p2);

            p1.Y = _a.Y - xx; p1.X = _a.X + r / 2 - xx / 2 - xx / 3;
            p2.Y = _a.Y - xx; p2.X = _a.X + r / 2 + xx / 2 + xx / 3;
            Line _ac = new Line(p1, p2);

            p1.Y = _a.Y - xx; p1.X = _a.X + r / 2 + xx / 2;
            p2.Y = _a.Y; p2.X = _a.X + r / 2 + xx / 2;
            Line _ad = new Line(p1, p2);


            p1.Y = _a.Y; p1.X = _a.X + r / 2 + xx / 2;
            p2.Y = _a.Y; p2.X = bottomRight.X - r / 4;
            Line _ae = new Line(p1, p2);

            Arc _af = new Arc(topRightArc, 270, 180);

            p1.Y = bottomRight.Y; p1.X = bottomRight.X - r / 4;
            p2.Y = bottomRight.Y; p2.X = _a.X;
            Line _ag = new Line(p1, p2);

            p1.Y = bottomRight.Y + r / 6; p1.X = _a.X;
            p2.Y = _a.Y; p2.X = _a.X;
            Line _ah = new Line(p1, p2);


            _curve2.AddToTail(_ay);
            _curve2.AddToTail(_ao);
            _curve2.AddToTail(_ab);
            _curve2.AddToTail(_ac);
            _curve2.AddToTail(_ad);
            _curve2.AddToTail(_ae);
            _curve2.AddToTail(_af);
            _curve2.AddToTail(_ag);
            _curve2.AddToTail(_ah);
            Rendering.FillGeometryPrimitive(engine, _curve2);
            Rendering.DrawGeometryPrimitive(engine, _curve2);
             // Внутренняя

            Point2D _b1 = new Point2D();
            Point2D _b2 = new Point2D();
            // The shell lies between x = left + r and x = right - r. _b1 is its top-left corner
            // and _b2 its bottom-right corner.
            _b1.Y = topLeft.Y; _b1.X = topLeft.X + r;
            _b2.Y = bottomRight.Y; _b2.X = bottomRight.X - r;
            Polyspline _curveb = new Polyspline();


            // The upper shell edge runs from _b1 to _b2.X, with a nozzle centred at _b1.X + r/2 =
            // left + 1.5r. At 2.5 m width, that is 0.5625 m from the left edge.
            p1.Y = _b1.Y; p1.X = _b1.X;
            p2.Y = _b1.Y; p2.X = _b1.X + r / 2 - xx / 2;
            Line _bb1 = new Line(p1, p2);

            p1.Y = _b1.Y; p1.X = _b1.X + r / 2 - xx / 2;
            p2.Y = _b1.Y - xx; p2.X = _b1.X + r / 2 - xx / 2;
            Line _bb2 = new Line(p1, p2);

            p1.Y = _b1.Y - xx; p1.X = _b1.X + r / 2 - xx / 2 - xx / 3;
            p2.Y = _b1.Y - xx; p2.X = _b1.X + r / 2 + xx / 2 + xx / 3;
            Line _bb3 = new Line(p1, p2);

            p1.Y = _b1.Y - xx; p1.X = _b1.X + r / 2 + xx / 2;
            p2.Y = _b1.Y; p2.X = _b1.X + r / 2 + xx / 2;
            Line _bb4 = new Line(p1, p2);

            p1.Y = _b1.Y; p1.X = _b1.X + r / 2 + xx / 2;
            p2.Y = _b1.Y; p2.X = _b2.X;
            Line _bb5 = new Line(p1, p2);


            _curveb.AddToTail(_bb1);
            _curveb.AddToTail(_bb2);
            _curveb.AddToTail(_bb3);
            _curveb.AddToTail(_bb4);
            _curveb.AddToTail(_bb5);
            Rendering.FillGeometryPrimitive(engine, _curveb);
            Rendering.DrawGeometryPrimitive(engine, _curveb);

            Polyspline _curvebb = new Polyspline();

            // The lower shell edge mirrors the upper one. It runs from _b2 back to _b1.X, with its
            // nozzle centred at right - 1.5r and projecting by +xx instead of -xx.
            p1.Y = _b2.Y; p1.X = _b2.X;
            p2.Y = _b2.Y; p2.X = _b2.X - r / 2 + xx / 2;
            Line _bb11 = new Line(p1, p2);

            p1.Y = _b2.Y; p1.X = _b2.X - r / 2 + xx / 2;
            p2.Y = _b2.Y + xx; p2.X = _b2.X - r / 2 + xx / 2;
            Line _bb22 = new Line(p1, p2);

            p1.Y = _b2.Y + xx; p1.X = _b2.X - r / 2 + xx / 2 + xx / 3;
            p2.Y = _b2.Y + xx; p2.X = _b2.X - r / 2 - xx / 2 - xx / 3;
            Line _bb33 = new Line(p1, p2);

            p1.Y = _b2.Y + xx; p1.X = _b2.X - r / 2 - xx / 2;
            p2.Y = _b2.Y; p2.X = _b2.X - r / 2 - xx / 2;
            Line _bb44 = new Line(p1, p2);

            p1.Y = _b2.Y; p1.X = _b2.X - r / 2 - xx / 2;
            p2.Y = _b2.Y; p2.X = _b1.X;
            Line _bb55 = new Line(p1, p2);


            _curvebb.AddToTail(_bb11);
            _curvebb.AddToTail(_bb22);
            _curvebb.AddToTail(_bb33);
            _curvebb.AddToTail(_bb44);
            _curvebb.AddToTail(_bb55);
            Rendering.FillGeometryPrimitive(engine, _curvebb);
            Rendering.DrawGeometryPrimitive(engine, _curvebb);

            // средняя

            p1.Y = _b1.Y + (bottomLeft.Y - topLeft.Y) / 5; p1.X = _b1.X;
            // The four tube lines sit at 1/5, 2/5, 3/5 and 4/5 of the rectangle height below the
            // top edge. At 1.0 m height, that is 0.2, 0.4, 0.6 and 0.8 m.
            p2.Y = p1.Y; p2.X = _b2.X;
            Line _pbnm1 = new Line(p1, p2);

            p1.Y = _b1.Y + (bottomLeft.Y - topLeft.Y) / 5 * 2; p1.X = _b1.X;
            p2.Y = p1.Y; p2.X = _b2.X;
            Line _pbnm2 = new Line(p1, p2);

            p1.Y = _b1.Y + (bottomLeft.Y - topLeft.Y) / 5 * 3; p1.X = _b1.X;
            p2.Y = p1.Y; p2.X = _b2.X;
            Line _pbnm3 = new Line(p1, p2);


            p1.Y = _b1.Y + (bottomLeft.Y - topLeft.Y) / 5 * 4; p1.X = _b1.X;
            p2.Y = p1.Y; p2.X = _b2.X;
            Line _pbnm4 = new Line(p1, p2);




            // The tube lines are only stroked, never filled.
            Rendering.DrawGeometryPrimitive(engine, _pbnm1);
            Rendering.DrawGeometryPrimitive(engine, _pbnm2);
            Rendering.DrawGeometryPrimitive(engine, _pbnm3);
            Rendering.DrawGeometryPrimitive(engine, _pbnm4);

        }

        protected override void OnAddToDiagram(Document document)
        {
            // The base runs first, and points are positioned before ColorAllConnectionPoints runs.
            base.OnAddToDiagram(document);

            PositionConnectionPoints();

            ColorAllConnectionPoints();
        }


        //Properties
        /// <summary>
        /// Friendly name of the process unit.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName

        {
            get
            {
                return ("Heat Exchanger");
            }
        }

        /// <summary>
        /// Full friendly name of the process unit.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return ("Shell and Tube Heat Exchanger");
            }
        }



        //Equipment
        /// <summary>
        /// Gets the equipment code
        /// </summary>
        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                // A constant equipment code, the same for every instance.
                return ("HXS");
            }
        }

        /// <summary>
        /// Places each connection point that exists, giving it a side and an offset built from the
        /// same r and xx used in DrawSymbol. A null point is skipped. Heat transfer fluid enters on
        /// the left and leaves on the right, while the process stream enters at the top and leaves
        /// at the bottom.
        /// </summary>
        protected override void PositionConnectionPoints()
        {

            MeasurementUnit r = new MeasurementUnit();
            // These lengths repeat the formulas in DrawSymbol. The offsets only line up with the
            // drawn nozzles while both use the same formulas.
            r = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.15;
            MeasurementUnit xx = new MeasurementUnit();
            xx = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.05;

            Point2D p = new Point2D();
            Point2D p1 = new Point2D();

            p.X = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
            p.Y = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
            p1.X = new MeasurementUnit(0.0, MeasurementUnitType.Meter); ;
            p1.Y = new MeasurementUnit(0.0, MeasurementUnitType.Meter);


            // p and p1 are reused across the blocks below. Each block zeroes them before adding,
            // so earlier offsets never accumulate into later ones.
            if (heatTransferPtIn != null)
            {
                p.Y = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                p.X = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                // The offset is (1.5r, -xx), or (0.5625 m, -0.125 m) at 2.5 m width. The 1.5r
                // matches the distance from the left edge to the upper shell nozzle.
                p.X = p.X + r + r / 2; p.Y = p.Y - xx;
                heatTransferPtIn.PositionType = ElementPointPositionType.Left;
                heatTransferPtIn.Offset = new Point2DExtended(p);
            }


            if (heatTransferPtOut != null)
            {
                p1.Y = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                p1.X = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                // The offset is (-1.5r, +xx), mirroring the inlet. The 1.5r matches the distance
                // from the right edge to the lower shell nozzle.
                p1.X = p1.X - r - r / 2; p1.Y = p1.Y + xx;
                heatTransferPtOut.PositionType = ElementPointPositionType.Right;
                heatTransferPtOut.Offset = new Point2DExtended(p1);
                heatTransferPtOut.Product = "Heat Transfer Fluid";

            }
            if (input1 != null)
            {
                p.Y = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                p.X = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                // The offset is (r/2, xx). The r/2 matches the distance from the left edge to the
                // left head's nozzle.
                p.X = p.X + r / 2; p.Y = p.Y + xx;
                input1.PositionType = ElementPointPositionType.Top;
                input1.Offset = new Point2DExtended(p);
            }

            if (output1 != null)
            {
                p1.Y = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                p1.X = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                // The offset is (-r/2, -xx). The r/2 matches the distance from the right edge to
                // the right head's nozzle.
                p1.X = p1.X - r / 2; ; p1.Y = p1.Y - xx;
                output1.PositionType = ElementPointPositionType.Bottom;
                output1.Offset = new Point2DExtended(p1);

                output1.Product = "Heat Exchanger Product";
            }


        }

        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            // No XML of its own is added, so the output is exactly that of the base.
            base.XmlProcessUnit(node, doc);
        }       






    }
}
