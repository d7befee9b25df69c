/*
 * Models a two-outlet chute on a process flow diagram. It draws an inverted-Y symbol, adds a
 * second material outlet when the element is placed on a diagram, and places and labels its
 * connection points by name. Its only state of its own, a split fraction, is carried through
 * binary serialization, cloning and the XML parameter list. Drawing and layout depend on the
 * bounding rectangle and on the DrawingSelection and DrawAsBlock settings inherited from the base
 * class.
 */
using System;
using System.ComponentModel;
using System.Xml;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
    [CustomElementType("Chute2Way", "SP", "Steady State")]
    [TypeConverter(typeof (CycadElementTypeConverter))]
    class Chute2Way : PumpBase, IProcessUnit, IControllerPointContainer, IDataPointContainer, IDesignPointContainer,
        IProcessUnitResults, IProcessUnitDynamic
    {
        /// <summary>
        /// Second material outlet, placed on the right side under the name "Stream Out 2". Each
        /// instance builds its own, and it joins ConnectionPoints only in OnAddToDiagram.
        /// </summary>
        private ConnectionPoint output2 = new ConnectionPoint(ConnectionPointType.Material, ElementPointPositionType.Right,"Stream Out 2");
        /// <summary>
        /// Fraction kept for the second outlet. The property setter clamps it to 0..1, but values
        /// read in DeserializeObjectInfo or copied in CloneInternals are assigned directly.
        /// </summary>
        private double splitFraction = 0.5;

        #region Construction

        public Chute2Way()
        {
            Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Centimeter),
                new MeasurementUnit(1, MeasurementUnitType.Centimeter));
        }

        [Description("Constructor.")]
        protected Chute2Way(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // Field order is a contract with DeserializeObjectInfo: base data, then the version
            // stamp, then splitFraction as a double. A new field must go in the same position on
            // both sides, or reads will pick up the wrong values.
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 7);
            archive.Write(splitFraction);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 7);

            splitFraction = archive.ReadDouble();
        }

        #endregion

        #region Cloneable Members

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // Only a Chute2Way copy has the field, so for any other type only the base state is
            // copied.
            if (!(shallowCopy is Chute2Way))
            {
                return;
            }
            ((Chute2Way) shallowCopy).splitFraction = splitFraction;
        }

        #endregion

        #region Drawing

        protected override void DrawShape(IRenderEngine engine)
        {
            // Draw whole block
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                // The symbol is painted only in the Standard drawing mode, while the base drawing
                // runs in every mode and comes after the symbol.
                DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }

        /// <summary>
        /// Builds the outline as one closed nine-segment polygon: a vertical neck of width xc at
        /// the top centre that splits into two legs running to the lower corners. With a 1 cm
        /// square, l = 0.5, xc = 0.25, xh ≈ 0.177 and dxh ≈ 0.088. So the neck spans x 0.375–0.625
        /// and ends at y ≈ 0.456, the legs meet the bottom at x ≈ 0.177 and ≈ 0.823, and the crotch
        /// between them sits at (0.5, ≈ 0.677).
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D p = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit h = BoundingRectangle.Bottom - BoundingRectangle.Top;
            MeasurementUnit w = BoundingRectangle.Right - BoundingRectangle.Left;

            var l = w/2;
            var xc = w*0.25;
            var xh = xc/Math.Sqrt(2);
            var dxh = xh/2;


            // A and B are reused for every segment. Each step moves the previous end point into A,
            // so consecutive segments share a corner and the chain stays connected.
            Point2D A = new Point2D();
            Point2D B = new Point2D();

            A.X = p.X + l - (xc/2);
            A.Y = p.Y;
            B.X = A.X;
            B.Y = p.Y + h - l - (dxh/2);

            var ABline = new Line(A, B);

            A.X = B.X;
            A.Y = B.Y;
            B.X = p.X;
            B.Y = p.Y + h - xh;

            var BCline = new Line(A, B);

            A.X = B.X;
            A.Y = B.Y;
            B.X = p.X + xh;
            B.Y = p.Y + h;

            var CDline = new Line(A, B);
            A.X = B.X;
            A.Y = B.Y;
            B.X = p.X + l;
            B.Y = p.Y + h - (l - xh);

            var DBline = new Line(A, B);

            A.X = B.X;
            A.Y = B.Y;
            B.X = p.X + w - xh;
            B.Y = p.Y + h;

            var BEline = new Line(A, B);

            A.X = B.X;
            A.Y = B.Y;
            B.X = p.X + w;
            B.Y = p.Y + h - xh;

            var EFline = new Line(A, B);

            A.X = B.X;
            A.Y = B.Y;
            B.X = p.X + l + (xc/2);
            B.Y = p.Y + h - l - (dxh/2);
            var FGline = new Line(A, B);

            A.X = B.X;
            A.Y = B.Y;
            B.X = p.X + l + (xc/2);
            B.Y = p.Y;

            var GIline = new Line(A, B);
            A.X = B.X;
            A.Y = B.Y;
            B.X = p.X + l - (xc/2);
            B.Y = p.Y;

            var IAline = new Line(A, B);

            var Chute = new Polyspline();
            Chute.AddToTail(ABline);
            Chute.AddToTail(BCline);
            Chute.AddToTail(CDline);
            Chute.AddToTail(DBline);
            Chute.AddToTail(BEline);
            Chute.AddToTail(EFline);
            Chute.AddToTail(FGline);
            Chute.AddToTail(GIline);
            Chute.AddToTail(IAline);
            // Closing joins the last point back to the neck's top-left corner. The figure is
            // filled before its outline is drawn, so the fill does not cover the edge.
            Chute.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, Chute);
            Rendering.DrawGeometryPrimitive(engine, Chute);

            // Three flange strokes outside the filled shape follow, one across each leg's mouth
            // and one across the top of the neck. Each overhangs its opening by dxh/2 in both axes
            // at both ends.
            A.X = p.X - (dxh/2);
            A.Y = p.Y + h - xh - (dxh/2);
            B.X = p.X + xh + (dxh/2);
            B.Y = p.Y + h + (dxh/2);

            Rendering.DrawLine(engine, A, B);

            A.X = p.X + w - xh - (dxh/2);
            A.Y = p.Y + h + (dxh/2);
            B.X = p.X + w + (dxh/2);
            B.Y = p.Y + h - xh - (dxh/2);

            Rendering.DrawLine(engine, A, B);
            A.X = p.X + l - (xc/2) - (dxh/2);
            A.Y = p.Y;
            B.X = p.X + l + (xc/2) + (dxh/2);
            B.Y = p.Y;

            Rendering.DrawLine(engine, A, B);
        }

        #endregion

        #region Misc

        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            // The Contains check keeps a repeated call from adding the outlet a second time.
            if (!ConnectionPoints.Contains(output2))
            {
                ConnectionPoints.Add(output2);
            }

            ReplaceConnectionPointName("Outlet", "Chute Discharge 1");
            ReplaceConnectionPointName("Stream Out 2", "Chute Discharge 2");
            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }

        #endregion

        #region IProcessUnit Members

        [Category("Process Unit")]
        [Description("The equipment number or tag.")]
        [CycadElement]
        public new EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            get { return base.EquipmentTagAndPosition; }
            set
            {
                // Casting both sides to object forces a reference comparison. A different instance
                // with equal contents still raises the events and triggers a repaint, while
                // reassigning the same instance does nothing.
                if ((object) base.EquipmentTagAndPosition != (object) value)
                {
                    RaisePropertyChangingEvent("EquipmentTagAndPosition", false);
                    base.EquipmentTagAndPosition = value;
                    Invalidate();
                    RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
                }
            }
        }

        #endregion

        #region Base Members

        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Chute"; }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Chute"; }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get { return "CHT"; }
        }

        protected override void PositionConnectionPoints()
        {
            // Nothing is repositioned until an "Inlet" point exists, and block mode hands layout
            // to the base helper. Otherwise each known point is placed and labelled only if
            // present: the inlet on the left, "Outlet" and "Stream Out 1" at the bottom, and
            // "Stream Out 2" at the top.
            if (ConnectionPoints.Contains("Inlet"))
            {
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    if (ConnectionPoints.Contains("Inlet"))
                    {
                        ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Left;
                    }
                    if (ConnectionPoints.Contains("Outlet"))
                    {
                        ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Bottom;
                        ConnectionPoints["Outlet"].Product = "Chute Discharge 1";
                    }
                    if (ConnectionPoints.Contains("Stream Out 1"))
                    {
                        ConnectionPoints["Stream Out 1"].PositionType = ElementPointPositionType.Bottom;
                        ConnectionPoints["Stream Out 1"].Product = "Chute Discharge 1";
                    }
                    if (ConnectionPoints.Contains("Stream Out 2"))
                    {
                        ConnectionPoints["Stream Out 2"].PositionType = ElementPointPositionType.Top;
                        ConnectionPoints["Stream Out 2"].Product = "Chute Discharge 2";
                    }
                }
            }
        }

        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);

            CycadXml cycadXml = new CycadXml();

            // Parameters
            XmlNode plist = node.SelectSingleNode("ParameterList");
            // double.ToString() with no arguments follows the current culture, so 0.5 can be
            // written as "0,5" where a decimal comma is used.
            cycadXml.AppendXmlParameterNode(plist, "Split Fraction", splitFraction.ToString(), "");
        }

        #endregion

        #region Properties

        [Category("Calculation")]
        [Description("The fraction of the feed stream that reports to the Output 2 stream.")]
        [CycadElement]
        public double SplitFraction
        {
            get { return splitFraction; }
            set
            {
                // Equality is tested on the raw value before clamping, so assigning 1.5 when the
                // field already holds 1.0 still raises both events. Out-of-range input is clamped
                // rather than rejected; for example, -0.2 is stored as 0.
                if (splitFraction != value)
                {
                    RaisePropertyChangingEvent("Split Fraction");
                    if (value > 1.0)
                    {
                        value = 1.0;
                    }
                    if (value < 0)
                    {
                        value = 0;
                    }
                    splitFraction = value;
                    RaisePropertyChangedEvent("Split Fraction");
                }
            }
        }

        #endregion
    }
}
