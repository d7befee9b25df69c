/*
 * Defines a steady-state rotary kiln element for a flowsheet diagram, built on the plug-flow
 * reactor base. It adds flame dimensions, four extra connection points (burner feed, primary air,
 * secondary air and vent), its own symbol and extra XML parameters. The flame dimensions are
 * serialized after the base data and read back in the same order, cloned into copies, and exported
 * by XmlProcessUnit. When the element is placed on a diagram, any missing connection points are
 * added, two points are renamed, and PositionConnectionPoints lays them out. DrawShape draws the
 * kiln body and its three bands, then the burner, before the base drawing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Security.Permissions;
using System.Windows.Forms;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
    [CustomElementType("RotaryKilnCounterCurrent", "Morgan", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    class RotaryKilnCounterCurrent : PlugFlowReactorBase,
        IProcessUnit, IControllerPointContainer, IDataPointContainer,
        IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic,
        IRoasterCocurrent, IPlugFlowReactor, IProfileResults
    {
        /// <summary>
        /// Holds the flame geometry that is serialized, cloned, edited through the FlameDimensions
        /// property and exported to XML. XmlProcessUnit reads its members directly, so the field is
        /// expected to hold an instance.
        /// </summary>
        FlameDimensions flameDimensions = new FlameDimensions();
        /// <summary>
        /// These points are created with every instance but are added to ConnectionPoints only in
        /// OnAddToDiagram. The position types given here are starting values, which
        /// PositionConnectionPoints overwrites when it runs its full layout.
        /// </summary>
        public ConnectionPoint input2 = new ConnectionPoint(ConnectionPointType.Input, ElementPointPositionType.TopLeft, "Burner Feed");
        public ConnectionPoint gasIn = new ConnectionPoint(ConnectionPointType.Input, ElementPointPositionType.Left, "Primary Air");
        public ConnectionPoint gasIn2 = new ConnectionPoint(ConnectionPointType.Input, ElementPointPositionType.Right, "Secondary Air");
        public ConnectionPoint gasOut = new ConnectionPoint(ConnectionPointType.Output, ElementPointPositionType.Bottom, "Vent");

        /// <summary>
        /// The default size of 4.5 m by 1.5 m is a 3:1 body that DrawSymbol scales from.
        /// OnAddToDiagram keeps it, because that method replaces only sizes held in display units.
        /// </summary>
        public RotaryKilnCounterCurrent()
        {
            Size = new Size2D(new MeasurementUnit(4.5, MeasurementUnitType.Meter), new MeasurementUnit(1.5, MeasurementUnitType.Meter));
        }

        /// <summary>
        /// C# field initializers run before the base constructor, so the default flame dimensions
        /// and the connection points exist during deserialization.
        /// </summary>
        [Description("Constructor.")]
        protected RotaryKilnCounterCurrent(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            // These arguments must match the ReadVersion call in DeserializeObjectInfo exactly;
            // the last one evaluates to 7.
            archive.WriteVersion(2, 0, 0, 1 + 3 + 3);

            // The flame dimensions follow the version tag, and DeserializeObjectInfo reads them in
            // the same order.
            archive.WriteObject(flameDimensions);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 1 + 3 + 3);
            // Because the cast uses as, a stored object of any other type leaves the field null
            // here instead of throwing.
            flameDimensions=archive.ReadObject() as FlameDimensions;
        }

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // The copy may be of another type, and only a RotaryKilnCounterCurrent has this field
            // to fill.
            if (!(shallowCopy is RotaryKilnCounterCurrent))
                return;

            ((RotaryKilnCounterCurrent)shallowCopy).flameDimensions = (FlameDimensions)flameDimensions.Clone();
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            // The custom symbol is drawn only in the Standard drawing selection. The base drawing
            // runs afterwards, so anything it draws lies over the symbol.
            if (DrawingSelection == eDrawingSelection.Standard)
                DrawSymbol(engine);

            base.DrawShape(engine);
        }

        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D tl = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);

            MeasurementUnit w = BoundingRectangle.Width;
            MeasurementUnit h = BoundingRectangle.Height;

            // The top-right corner is passed to DrawBurner, which anchors the burner at the right
            // end of the body.
            Point2D tr = new Point2D();
            tr.Y = BoundingRectangle.Top;
            tr.X = BoundingRectangle.Right;

            Rendering.FillRectangle(engine, BoundingRectangle);
            Rendering.DrawRectangle(engine, BoundingRectangle);

            MeasurementUnit rH = BoundingRectangle.Bottom - BoundingRectangle.Top;
            // The band width is 10% of the body height, and each band extends one band width above
            // and below the body. For example, at 1.5 m high the bands are 0.15 m wide and 1.8 m
            // tall.
            MeasurementUnit rV = rH * 0.1;

            Rectangle2D rectLeft = new Rectangle2D(tl.X + rV, tl.Y - rH * 0.1, rV, rH + 2 * rH * 0.1);
            Rendering.FillRectangle(engine, rectLeft);
            Rendering.DrawRectangle(engine, rectLeft);

            // For a 4.5 m wide body, the right band starts 4.5 − 0.3 = 4.2 m from the left edge
            // and the middle band starts 2.25 − 0.075 = 2.175 m from it.
            Rectangle2D rectRight = new Rectangle2D(tl.X + w - 2 * rV, tl.Y - rH * 0.1, rV, rH + 2 * rH * 0.1);
            Rendering.FillRectangle(engine, rectRight);
            Rendering.DrawRectangle(engine, rectRight);

            Rectangle2D midRect = new Rectangle2D(tl.X + w / 2 - rV * 0.5, tl.Y - rH * 0.1, rV, rH + 2 * rH * 0.1);
            Rendering.FillRectangle(engine, midRect);
            Rendering.DrawRectangle(engine, midRect);

            DrawBurner(engine, tl, tr, h, w);

        }

        private void DrawBurner(IRenderEngine engine, Point2D tl, Point2D tr, MeasurementUnit h, MeasurementUnit w)
        {
            Polyspline polyspline1 = new Polyspline();
            Point2D p1 = tr;
            // Here d is 20% of the height. For h = 1.5 m, d = 0.3 m and p1.X lies 0.15 m inside
            // the right edge. rect1 is 0.6 m by 0.3 m, centered on half height, and reaches 0.15 m
            // past the right edge.
            MeasurementUnit d = h * 0.2;
            p1.X = tr.X - d / 2;
            Rectangle2D rect1 = new Rectangle2D(p1.X - d, p1.Y + h / 2 - d / 2, 2 * d, d);

            // The three arcs are joined in order into one outline, and CloseFigure connects the
            // end of the last arc back to the start of the first. That closed figure is what
            // FillGeometryPrimitive fills.
            Arc arc1 = new Arc(new Rectangle2D(p1.X - d * 1.1 - d * 3, p1.Y + h / 2 - d * 1.5 / 2, d * 3, d * 1.5), 90, -180);
            polyspline1.AddToTail(arc1);

            Arc arc2 = new Arc(new Rectangle2D(p1.X - d / 2 - d * 5, p1.Y + h / 2 - d * 1.5 / 2, d * 6, d * 3), 270, -74);
            polyspline1.AddToTail(arc2);

            Arc arc3 = new Arc(new Rectangle2D(p1.X - d / 2 - d * 5, p1.Y + 0.4 * h / 2 - d * 1.5 / 2, d * 6, d * 3), 164, -74);
            polyspline1.AddToTail(arc3);

            polyspline1.CloseFigure();

            // A temporary copy of the element's style gets a solid outline and a light gray fill.
            // Restoring Style afterwards keeps later drawing in the element's own style, and the
            // using block disposes the copy.
            using (Style style = new Style())
            {
                this.Style.CopyValue(style);
                style.OutlineProperties.DashStyle = LineDashStyle.Solid;
                style.FillProperties.Color = Color.LightGray;
                engine.Graphics.SetStyle(style);

                Rendering.FillRectangle(engine, rect1);
                Rendering.DrawRectangle(engine, rect1);

                Rendering.FillGeometryPrimitive(engine, polyspline1);
                Rendering.DrawGeometryPrimitive(engine, polyspline1);
                engine.Graphics.SetStyle(Style);
            }

            Polyspline polyspline2 = new Polyspline();

            // Halving d to 10% of the height draws a smaller inner flame from the same anchor p1.
            // This one keeps the element's fill colour, because only the dash style is overridden.
            d = h * 0.1;

            Arc arc10 = new Arc(new Rectangle2D(p1.X + d * 1.1 + d * 1.1 - d * 8, p1.Y + h / 2 - d * 1.5 / 2, d * 3, d * 1.5), 90, -180);
            polyspline2.AddToTail(arc10);

            Arc arc11 = new Arc(new Rectangle2D(p1.X - d / 2 + d * 1.1 - d * 8, p1.Y + h / 2 - d * 1.5 / 2, d * 6, d * 3), 270, -74);
            polyspline2.AddToTail(arc11);

            // This arc starts at 0.65·h/2 instead of the 0.4·h/2 used by arc3, which gives the
            // inner shape a different lower edge.
            Arc arc12 = new Arc(new Rectangle2D(p1.X - d / 2 + d * 1.1 - d * 8, p1.Y + 0.65 * h / 2 - d * 1 / 2, d * 6, d * 3), 164, -74);
            polyspline2.AddToTail(arc12);

            polyspline2.CloseFigure();

            using (Style style = new Style())
            {
                this.Style.CopyValue(style);
                style.OutlineProperties.DashStyle = LineDashStyle.Solid;
                engine.Graphics.SetStyle(style);

                Rendering.FillGeometryPrimitive(engine, polyspline2);
                Rendering.DrawGeometryPrimitive(engine, polyspline2);
                engine.Graphics.SetStyle(Style);
            }

        }

        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);

            // After any size or position change, display units are switched back to meters so the
            // body keeps physical dimensions.
            if (Size.GetUnitType() == MeasurementUnitType.Display)
                Size.SetUnitType(MeasurementUnitType.Meter);
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            // A size held in display units is replaced with 1 m by 1 m when the element is added.
            // Any other size, such as the 4.5 m by 1.5 m default, is kept.
            if (Size.GetUnitType() == MeasurementUnitType.Display)
                Size = new Size2D(new MeasurementUnit(1.0, MeasurementUnitType.Meter), new MeasurementUnit(1.0, MeasurementUnitType.Meter));
            // Checking by name means adding the element again, or loading one that already has
            // these points, creates no duplicates.
            if (!ConnectionPoints.Contains(input2.Name)) ConnectionPoints.Add(input2);
            if (!ConnectionPoints.Contains(gasIn.Name)) ConnectionPoints.Add(gasIn);
            if (!ConnectionPoints.Contains(gasIn2.Name)) ConnectionPoints.Add(gasIn2);
            if (!ConnectionPoints.Contains(gasOut.Name)) ConnectionPoints.Add(gasOut);
            ReplaceConnectionPointName("Gas In", "Primary Air");
            ReplaceConnectionPointName("Inlet2", "Burner Feed");
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.TopCenter;
            // Layout runs after the points are added so the new points also receive offsets.
            // Colouring runs last, once every point exists.
            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }

        [Category("Calculation")]
        [Description("The length and diameter of the unit.")]
        [CycadElement]
        public new DimensionAndUnit Dimensions
        {
            get { return base.Dimensions; }
            set
            {
                // Events are raised only when the new value differs by !=, and the changing event
                // is always raised before the changed event.
                if (base.Dimensions != value)
                {
                    RaisePropertyChangingEvent("Dimensions");
                    base.Dimensions = value;
                    RaisePropertyChangedEvent("Dimensions");
                }
            }
        }

        [Category("Calculation")]
        [Description("The leflame parameters.")]
        [CycadElement]
        public FlameDimensions FlameDimensions
        {
            get { return flameDimensions; }
            set
            {
                // As with Dimensions, setting the same value raises no events.
                if (flameDimensions != value)
                {
                    RaisePropertyChangingEvent("FlameDimensions");
                    flameDimensions = value;
                    RaisePropertyChangedEvent("FlameDimensions");
                }
            }
        }

        #region IProcessUnit Members

        [Browsable(false)]
        public override string FriendlyProcessName { get { return "Rotary Kiln"; } }

        [Browsable(false)]
        public override string FriendlyFullProcessName { get { return "Rotary Kiln"; } }

        [Browsable(false)]
        public override string EquipmentCode { get { return "RTK"; } }

        #endregion

        #region IPlugFlowReactor Members

        protected override void PositionConnectionPoints()
        {
            // The custom layout runs only when an "Inlet" point exists. Without one, this method
            // only sets the Outlet product at its end.
            if (ConnectionPoints.Contains("Inlet"))
            {
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    MeasurementUnit w = BoundingRectangle.Width;
                    MeasurementUnit h = BoundingRectangle.Height;
                    Point2D p = new Point2D();

                    if (ConnectionPoints.Contains("Inlet"))
                    {
                        ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Left;
                        // Offsets are relative to each point's position type. With h = 1.5 m,
                        // Inlet sits on the left side 0.6 m down, Outlet on the right side 0.525 m
                        // down, and Vent on the left side 0.525 m up. Width multiplied by zero
                        // keeps X at 0.
                        p.X = w * 0.0;
                        p.Y = h * 0.4;
                        ConnectionPoints["Inlet"].Offset = (Point2DExtended)(p);
                    }

                    if(ConnectionPoints.Contains("Primary Air"))
                    {
                        // Primary Air and Burner Feed both sit 0.1·h in from the right side, one
                        // above and one below its anchor. In this layout, Burner Feed is moved
                        // from its TopLeft starting position to Right.
                        p.X = h * 0.1;
                        p.Y = -h * 0.1;
                        ConnectionPoints["Primary Air"].Offset = (Point2DExtended)(p);
                        ConnectionPoints["Primary Air"].PositionType = ElementPointPositionType.Right;
                    }

                    if (ConnectionPoints.Contains("Burner Feed"))
                    {
                        p.X = h * 0.1;
                        p.Y = h * 0.1;
                        ConnectionPoints["Burner Feed"].Offset = (Point2DExtended)(p);
                        ConnectionPoints["Burner Feed"].PositionType = ElementPointPositionType.Right;
                    }

                    if (ConnectionPoints.Contains("Outlet"))
                    {
                        p.X = (w) * 0.0;
                        p.Y = h * 0.35;
                        ConnectionPoints["Outlet"].Offset = (Point2DExtended)(p);
                        ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Right;
                        ConnectionPoints["Outlet"].Product = "Kiln Discharge";
                    }

                    if (ConnectionPoints.Contains("Vent"))
                    {
                        p.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.00;
                        p.Y = -h * 0.35;
                        ConnectionPoints["Vent"].Offset = (Point2DExtended)(p);
                        ConnectionPoints["Vent"].PositionType = ElementPointPositionType.Left;
                        ConnectionPoints["Vent"].Product = "Gas Out";
                    }

                    if (ConnectionPoints.Contains("Secondary Air"))
                    {
                        p.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.00;
                        p.Y = -h * 0.35;
                        ConnectionPoints["Secondary Air"].Offset = (Point2DExtended)(p);
                        ConnectionPoints["Secondary Air"].PositionType = ElementPointPositionType.Right;
                        ConnectionPoints["Secondary Air"].Product = "Secondary Air";
                    }
                }
            }

            // This assignment runs after the layout block, so the Outlet product ends up as
            // "RotaryKilnCounterCurrent Product" even when "Kiln Discharge" was set above.
            if (ConnectionPoints.Contains("Outlet"))
            {
                ConnectionPoints["Outlet"].Product = "RotaryKilnCounterCurrent Product";
            }
        }

        #endregion

        public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);

            // The base call is expected to leave a ParameterList child under node.
            // SelectSingleNode returns the first match, or null when there is none.
            System.Xml.XmlNode paraListNode = node.SelectSingleNode("ParameterList");
            
            var _cx = new CycadXml();
            _cx.AppendXmlParameterNode(paraListNode, "FlameLength", this.flameDimensions.FlameLength.Length, this.flameDimensions.FlameLength.Unit);
            _cx.AppendXmlParameterNode(paraListNode, "FlameC50", this.flameDimensions.FlameC50.Percentage, this.flameDimensions.FlameC50.Unit);
            _cx.AppendXmlParameterNode(paraListNode, "FlameNozzlePosition", this.flameDimensions.NozzlePosition.Length, this.flameDimensions.NozzlePosition.Unit);
            // FlameShape is written as its ToString text with an empty unit, while the other three
            // parameters each carry their own unit.
            _cx.AppendXmlParameterNode(paraListNode, "FlameShape", this.flameDimensions.FlameShape.ToString(), "");
        }
    }
}
