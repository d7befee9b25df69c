/*
 * Represents a dam as a diagram process element built on SeparatorBase. When the dam is added to a
 * diagram it gains Tailings and Run Off outlets and drops several inherited connection points,
 * then places the remaining points at fixed fractions of its bounding rectangle. DrawShape draws a
 * dam cross-section before the base drawing runs. One extra setting, the tailings moisture, is
 * written and read in the object-info archive, copied into clones, edited through a property, and
 * exported to the XML parameter list.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// High level class to represent a Dam.
    /// </summary>
    [CustomElementTypeAttribute("Dam", "Jordan", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    class Dam : SeparatorBase, IProcessUnit, IControllerPointContainer, IDataPointContainer, IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
    {

        /// <summary>
        /// Added in OnAddToDiagram only when no point named "Tailings" exists yet.
        /// PositionConnectionPoints then places it and sets its product name.
        /// </summary>
        public ConnectionPoint tailingsOut = new ConnectionPoint(ConnectionPointType.Out, ElementPointPositionType.AtSide, "Tailings");
        public ConnectionPoint runOff = new ConnectionPoint(ConnectionPointType.Out, ElementPointPositionType.AtSide, "Run Off");

        /// <summary>
        /// Starts as a fresh instance, so a newly built dam already has a value for XmlProcessUnit
        /// to read. After deserialization the as-cast leaves it null if the stored object is not a
        /// ValueAndPercentage.
        /// </summary>
        private ValueAndPercentage tailingsMoisture = new ValueAndPercentage();

        #region Constructor, serialiation, initialization

        public Dam()
        {
            // The default is 7 mm wide by 1 mm high. OnAddToDiagram uses 1 by 7 instead when the
            // size is still in Display units.
            Size = new Size2D(new MeasurementUnit(7, MeasurementUnitType.Millimeter), new MeasurementUnit(1, MeasurementUnitType.Millimeter));
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        protected Dam(StructuredDeserializationArchive archive)
            : base(archive)
        {
          
        }

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // The version is written after the base data and before the moisture.
            // DeserializeObjectInfo must read in exactly this order, with the same version
            // numbers.
            archive.WriteVersion(1, 0, 0, 1);

            archive.WriteObject(tailingsMoisture);


            
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(1, 0, 0, 1);

            tailingsMoisture = archive.ReadObject() as ValueAndPercentage;
           
        }

        /// <summary>
        /// Clones all derived pieces.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // Base cloning still runs for any copy. Only a Dam copy gets its field replaced with
            // tailingsMoisture.Clone() instead of sharing this instance's reference.
            if (!(shallowCopy is Dam))
                return;

            (shallowCopy as Dam).tailingsMoisture = tailingsMoisture.Clone() as ValueAndPercentage;
        }

        #endregion

        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is drawn only for the Standard drawing selection. base.DrawShape runs in
            // every case afterwards, so anything it draws lands on top of the symbol.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }

            base.DrawShape(engine);
        }

        /// <summary>
        /// Every point is a fraction of the bounding rectangle, so the symbol scales with the
        /// element. With a 7 mm by 1 mm box, P4 lies 1.295 mm and P5 5.705 mm right of the left
        /// edge, both 0.714 mm below the top.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D upperLeft = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit width = new MeasurementUnit();
            width = BoundingRectangle.Width;
            MeasurementUnit height = new MeasurementUnit();
            height = BoundingRectangle.Height;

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

            // P1 and P8 are the bottom corners. P2 and P3, and P6 and P7, form the two crests on
            // the top edge, and P4 to P5 is the basin floor at 71.4% of the height. The X
            // fractions mirror each other about the centre (0.111 and 0.889, and so on).
            P1.X = upperLeft.X;
            P1.Y = upperLeft.Y + height;
            P2.X = upperLeft.X + width * 0.111;
            P2.Y = upperLeft.Y;
            P3.X = upperLeft.X + width * 0.148;
            P3.Y = upperLeft.Y;
            P4.X = upperLeft.X + width * 0.185;
            P4.Y = upperLeft.Y + height * 0.714;
            P5.X = upperLeft.X + width * 0.815;
            P5.Y = upperLeft.Y + height * 0.714;
            P6.X = upperLeft.X + width * 0.852;
            P6.Y = upperLeft.Y;
            P7.X = upperLeft.X + width * 0.889;
            P7.Y = upperLeft.Y;
            P8.X = upperLeft.X + width;
            P8.Y = upperLeft.Y + height;
            // P9 to P14 give three horizontal segments at 10%, 20% and 30% of the height. Each one
            // is narrower than the last: 0.15 to 0.85, then 0.35 to 0.65, then 0.45 to 0.55.
            P9.X = upperLeft.X + width * 0.15;
            P9.Y = upperLeft.Y + height * 0.1;
            P10.X = upperLeft.X + width * 0.85;
            P10.Y = upperLeft.Y + height * 0.1;
            P11.X = upperLeft.X + width * 0.35;
            P11.Y = upperLeft.Y + height * 0.2;
            P12.X = upperLeft.X + width * 0.65;
            P12.Y = upperLeft.Y + height * 0.2;
            P13.X = upperLeft.X + width * 0.45;
            P13.Y = upperLeft.Y + height * 0.3;
            P14.X = upperLeft.X + width * 0.55;
            P14.Y = upperLeft.Y + height * 0.3;


            Line L1 = new Line(P1, P2);
            Line L2 = new Line(P2, P3);
            Line L3 = new Line(P3, P4);
            Line L4 = new Line(P4, P5);
            Line L5 = new Line(P5, P6);
            Line L6 = new Line(P6, P7);
            Line L7 = new Line(P7, P8);
            Line L8 = new Line(P8, P1);
            Line L9 = new Line(P9, P10);
            Line L10 = new Line(P11, P12);
            Line L11 = new Line(P13, P14);
            Line Level = new Line(P12, P10);

            // PS1 chains L1 through L7 from the bottom-left corner over both crests to the
            // bottom-right corner. This is the outline that gets filled and stroked.
            Polyspline PS1 = new Polyspline();
            PS1.AddToTail(L1);
            PS1.AddToTail(L2);
            PS1.AddToTail(L3);
            PS1.AddToTail(L4);
            PS1.AddToTail(L5);
            PS1.AddToTail(L6);
            PS1.AddToTail(L7);

            Polyspline PS2 = new Polyspline();
            PS2.AddToTail(L10);
            PS2.AddToTail(L11);
            PS2.AddToTail(Level);
            PS2.CloseFigure();

            // The fill comes first so that the outline stroke is painted over it.
            Rendering.FillGeometryPrimitive(engine, PS1);
            Rendering.DrawGeometryPrimitive(engine, PS1);
            // L9 to L11 are drawn dotted with a temporary style. The element's own Style is set
            // back before the using block disposes tempStyle, so base.DrawShape draws with the
            // normal style.
            using (Style tempStyle = new Style())
            {
                tempStyle.OutlineProperties.DashStyle = LineDashStyle.Dot;
                engine.Graphics.SetStyle(tempStyle);
                Rendering.DrawGeometryPrimitive(engine, L9);
                Rendering.DrawGeometryPrimitive(engine, L10);
                Rendering.DrawGeometryPrimitive(engine, L11);
                engine.Graphics.SetStyle(Style);
            }



        }

        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);
            // If a size change leaves the size in Display units, it is switched back to the
            // millimetre unit type.
            if (Size.GetUnitType() == MeasurementUnitType.Display)
            {
                Size.SetUnitType(MeasurementUnitType.Millimeter);
            }
        }

        #region Diagram Management

        protected override void OnAddToDiagram(Document document)
        {
            // The base runs first, then the size fix and the connection-point changes.
            // PositionConnectionPoints only positions points that exist, so it must run after the
            // final set is in place, and coloring comes after that.
            base.OnAddToDiagram(document);

            if (Size.GetUnitType() == MeasurementUnitType.Display)
            {
                // The size becomes 1 mm wide by 7 mm high, unlike the constructor's 7 by 1.
                Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Millimeter), new MeasurementUnit(7, MeasurementUnitType.Millimeter));
            }

            // Points are checked by name before adding, so adding the dam to a diagram again does
            // not create duplicates.
            if (!ConnectionPoints.Contains("Tailings"))
            {
                ConnectionPoints.Add(tailingsOut);
            }
            if (!ConnectionPoints.Contains("Run Off"))
            {
                ConnectionPoints.Add(runOff);
            }
            // Inherited points are removed only when their names are present: output1 by "Outlet",
            // outputA by "Separated" and inputA by "Wash Water".
            if (ConnectionPoints.Contains("Outlet"))
            {
                ConnectionPoints.Remove(output1);
            }
            if (ConnectionPoints.Contains("Separated"))
            {
                ConnectionPoints.Remove(outputA);
            }
            if (ConnectionPoints.Contains("Wash Water"))
            {
                ConnectionPoints.Remove(inputA);
            }
            RemoveConnectionPointName("Wash");

            PositionConnectionPoints();
          
            ColorAllConnectionPoints();


            // The equipment tag is placed centred below the element.
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
        }

        #endregion

        #region Existing Interface Implementations

        /// <summary>
        /// These are fixed identifiers for the dam. Browsable(false) hides them from the property
        /// grid.
        /// </summary>
        [Browsable(false)]
        public override  string FriendlyProcessName
        {
            get
            {
                return "Dam";
            }
        }

        [Browsable(false)]
        public override  string FriendlyFullProcessName
        {
            get
            {
                return "Dam";
            }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "DAM";
            }
        }

        protected override void PositionConnectionPoints()
        {
            // Nothing is positioned unless an "Inlet" point exists. In DrawAsBlock mode the block
            // layout is used, and the method returns before any product names are assigned here.
            if (ConnectionPoints.Contains("Inlet"))
            {
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }
                Point2DExtended p = new Point2DExtended();
                if (ConnectionPoints.Contains("Inlet"))
                {
                    // Offsets are fractions of the bounding width and height. For a 7 by 1 box:
                    // Inlet (2.1, 0.25), Run Off (4.9, 0.25), Vent (0, 0.25) and Tailings (5.6,
                    // 0.75).
                    p.X = (MeasurementUnitExtended)((BoundingRectangle.Right - BoundingRectangle.Left) * 0.3);
                    p.Y = (MeasurementUnitExtended)((BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.25);
                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.AtCenter;
                    ConnectionPoints["Inlet"].Offset = p;
                }
                if (ConnectionPoints.Contains("Run Off"))
                {
                    p.X = (MeasurementUnitExtended)((BoundingRectangle.Right - BoundingRectangle.Left) * 0.7);
                    p.Y = (MeasurementUnitExtended)((BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.25);
                    ConnectionPoints["Run Off"].PositionType = ElementPointPositionType.AtCenter;
                    ConnectionPoints["Run Off"].Offset = p;
                    ConnectionPoints["Run Off"].Product = "Dam Run-off";
                }
                if (ConnectionPoints.Contains("Vent"))
                {
                    p.X = (MeasurementUnitExtended)((BoundingRectangle.Right - BoundingRectangle.Left) * 0);
                    p.Y = (MeasurementUnitExtended)((BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.25);
                    // Unlike the others, Vent uses AtBoundary, and its X offset is always zero.
                    ConnectionPoints["Vent"].PositionType = ElementPointPositionType.AtBoundary;
                    ConnectionPoints["Vent"].Offset = p;
                    ConnectionPoints["Vent"].Product = "Dam Evaporation";
                }
                if (ConnectionPoints.Contains("Tailings"))
                {
                    p.X = (MeasurementUnitExtended)((BoundingRectangle.Right - BoundingRectangle.Left) * 0.8) ;
                    p.Y = (MeasurementUnitExtended)((BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.75);
                    ConnectionPoints["Tailings"].PositionType = ElementPointPositionType.AtCenter;
                    ConnectionPoints["Tailings"].Offset = p;
                    ConnectionPoints["Tailings"].Product = "Dam Tailings";
                }
            }
        }

        #endregion
        #region IProcessUnit

        /// <summary>
        /// The moisture of the tailings.
        /// </summary>
        [Description("The moisture of the tailings.")]
        [CycadElement]
        [Category("Calculation")]
        public ValueAndPercentage TailingsMoisture
        {
            get
            {
                return tailingsMoisture;
            }
            set
            {
                // Both change events fire only when the != comparison finds a different value. The
                // property name "Tailings Moisture" in the events contains a space.
                if (tailingsMoisture != value)
                {
                    RaisePropertyChangingEvent("Tailings Moisture");
                    tailingsMoisture = value;
                    RaisePropertyChangedEvent("Tailings Moisture");
                }
            }
        }
        #endregion
        public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
        {
            // The base writes its parameters first. This method then expects node to contain a
            // ParameterList child, to which it appends the moisture percentage and its unit.
            base.XmlProcessUnit(node, doc);

            CycadXml xml = new CycadXml();

            System.Xml.XmlNode param_node = node.SelectSingleNode("ParameterList");

            xml.AppendXmlParameterNode(param_node, "Tailings Moisture", TailingsMoisture.Percentage, TailingsMoisture.Unit);

           
        }
    }
}
