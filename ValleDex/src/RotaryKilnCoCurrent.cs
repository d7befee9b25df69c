/*
 * Models a co-current rotary kiln as a plug-flow reactor unit. It adds a FlameDimensions object,
 * which it serializes, clones, exposes as a property and writes into the unit's XML parameter
 * list. It also draws a kiln symbol with three tyres and a dashed burner cone. When the unit is
 * placed on a diagram, OnAddToDiagram adds the burner feed, primary air and vent connection points
 * if they are missing, maps the names "Gas In" and "Inlet2" onto the current ones, and then calls
 * PositionConnectionPoints, which looks those points up by name. Sizes still in display units are
 * switched to meters on resize and on placement.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using DorvoTec;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

namespace ValleDex
{
    [CustomElementType("RotaryKilnCoCurrent", "Alex", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class RotaryKilnCoCurrent : PlugFlowReactorBase, IProcessUnit, IControllerPointContainer, IDataPointContainer, IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic, IRoasterCocurrent, IPlugFlowReactor, IProfileResults
    {
        /// <summary>
        /// The default size is given in meters, so the display-unit checks in OnSizePositionChanged
        /// and OnAddToDiagram leave a new kiln at 4.5 m by 1.5 m.
        /// </summary>
        public RotaryKilnCoCurrent()
        {
            Size =
                new Size2D(new MeasurementUnit(4.5, MeasurementUnitType.Meter), new MeasurementUnit(1.5, MeasurementUnitType.Meter));
        }

        /// <summary>
        /// Field initializers run before the base constructor, so flameDimensions already holds a
        /// default instance here until DeserializeObjectInfo replaces it.
        /// </summary>
        [Description("Constructor.")]
        protected RotaryKilnCoCurrent(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 7);
            archive.WriteObject(flameDimensions);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 7);
            // The as cast leaves flameDimensions null if the archived object is not a
            // FlameDimensions.
            flameDimensions = archive.ReadObject() as FlameDimensions;
        }

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
            // Copies of other types keep only what the base class cloned.
            if (!(shallowCopy is RotaryKilnCoCurrent)) return;
            var rotarySealCoocurrent = shallowCopy as RotaryKilnCoCurrent;
            // Copies the values, so the original and the copy each keep their own FlameDimensions.
            rotarySealCoocurrent.flameDimensions = flameDimensions.Clone() as FlameDimensions;
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is drawn only in the Standard selection and before the base shape, so the
            // base drawing lands on top of it.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }

        private void DrawSymbol(IRenderEngine engine)
        {
            var rotaryKilnRefractoryTopLeft = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit w;
            w = this.BoundingRectangle.Width;
            MeasurementUnit h;
            h = this.BoundingRectangle.Height;
            var rotaryKilnRefractoryTopRight = new Point2D();
            rotaryKilnRefractoryTopRight.Y = this.BoundingRectangle.Top;
            rotaryKilnRefractoryTopRight.X = this.BoundingRectangle.Left;
            var rotaryKilnBurnerTopLeft = new Point2D();
            rotaryKilnBurnerTopLeft.Y = this.BoundingRectangle.Top;
            rotaryKilnBurnerTopLeft.X = this.BoundingRectangle.Right;
            var rotaryKilnRefractoryBottomLeft = new Point2D();
            rotaryKilnRefractoryBottomLeft.Y = this.BoundingRectangle.Bottom;
            rotaryKilnRefractoryBottomLeft.X = this.BoundingRectangle.Left;
            var inletAirRefractoryBottomRight = new Point2D();
            inletAirRefractoryBottomRight.Y = this.BoundingRectangle.Bottom;
            inletAirRefractoryBottomRight.X = this.BoundingRectangle.Right;

            Rendering.FillRectangle(engine, BoundingRectangle); //shape
            Rendering.DrawRectangle(engine, BoundingRectangle);

            // With the default 4.5 m by 1.5 m size, innerDiameter is 1.5 and wallThickness is
            // 0.15. Each tyre is then 1.8 tall and starts 0.15 before Top.
            MeasurementUnit innerDiameter = BoundingRectangle.Bottom - BoundingRectangle.Top;
            var wallThickness = new MeasurementUnit();
            wallThickness = innerDiameter * 0.1;
            var tyreWidth = new MeasurementUnit();
            tyreWidth = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.1;
            // This replaces the width-based value, so tyre width follows the kiln height. At 1.5 m
            // high, every tyre is 0.15 wide, whatever the length.
            tyreWidth = wallThickness;
            // The left tyre sits one tyre width in from the left edge: Left + 0.15 at the default
            // size.
            var rotaryKilnLeftTyreRectangle =
                new Rectangle2D(
                    rotaryKilnRefractoryTopLeft.X + tyreWidth,
                    rotaryKilnRefractoryTopLeft.Y - wallThickness,
                    tyreWidth,
                    innerDiameter + 2.0 * wallThickness);

            Rendering.FillRectangle(engine, rotaryKilnLeftTyreRectangle); //shape
            Rendering.DrawRectangle(engine, rotaryKilnLeftTyreRectangle);

            // The right tyre mirrors the left one. It starts at Left + 4.5 - 0.3 = Left + 4.2, so
            // it ends 0.15 short of the right edge.
            var rotaryKilnRightTyreRectangle =
                new Rectangle2D(
                    rotaryKilnRefractoryTopLeft.X + w - 2.0 * tyreWidth,
                    rotaryKilnRefractoryTopLeft.Y - wallThickness,
                    tyreWidth,
                    innerDiameter + 2.0 * wallThickness
              );

            Rendering.FillRectangle(engine, rotaryKilnRightTyreRectangle); //shape
            Rendering.DrawRectangle(engine, rotaryKilnRightTyreRectangle);

            // The middle tyre is centered on the length: Left + 2.25 - 0.075 = Left + 2.175 at the
            // default size.
            var rotaryKilnInterTyreRectangle =
                new Rectangle2D(
                    rotaryKilnRefractoryTopLeft.X + w / 2.0 - 0.5 * tyreWidth,
                    rotaryKilnRefractoryTopLeft.Y - wallThickness,
                    tyreWidth,
                    innerDiameter + 2.0 * wallThickness
                );

            Rendering.FillRectangle(engine, rotaryKilnInterTyreRectangle); //shape
            Rendering.DrawRectangle(engine, rotaryKilnInterTyreRectangle);

            // The dashed style starts as a copy of the element's own style, so only the dash and
            // the light gray fill differ. The element's style is set back before the using block
            // disposes dashedStyle, so the engine does not keep a disposed style.
            using (Style dashedStyle = new Style())
            {
                Style.CopyValue(dashedStyle);
                dashedStyle.OutlineProperties.DashStyle = LineDashStyle.Dash;
                dashedStyle.FillProperties.Color = Color.LightGray;
                engine.Graphics.SetStyle(dashedStyle);

                DrawBurner(engine, rotaryKilnRefractoryTopLeft, rotaryKilnBurnerTopLeft, h, w);
                engine.Graphics.SetStyle(Style);
            }
        }

        /// <summary>
        /// The burner is drawn around the kiln's mid-height at its left edge. Only tl, h and w feed
        /// the geometry here, and the tr argument is not read.
        /// </summary>
        private void DrawBurner(IRenderEngine engine, Point2D tl, Point2D tr, MeasurementUnit h, MeasurementUnit w)
        {
            var burnerConePrimaryPolySpline = new Polyspline();
            var rotaryKilnBurnerConnectorTopLeft = tl;
            var burnerInletRectDim = new MeasurementUnit();
            // The inlet square's side is a fifth of the height. At h = 1.5 it is 0.3, shifted 0.15
            // left of the kiln edge, with its top at Top + 0.75 - 0.15 = Top + 0.6, which centers
            // it vertically.
            burnerInletRectDim = h * 0.2;
            rotaryKilnBurnerConnectorTopLeft.X -= burnerInletRectDim / 2.0;
            var burnerInletRect =
                new Rectangle2D(rotaryKilnBurnerConnectorTopLeft.X,
                    rotaryKilnBurnerConnectorTopLeft.Y + h / 2.0 - burnerInletRectDim / 2.0,
                    burnerInletRectDim,
                    burnerInletRectDim);
            Rendering.FillRectangle(engine, burnerInletRect); //shape
            Rendering.DrawRectangle(engine, burnerInletRect);

            // The nozzle is a half-ellipse taken from a 3-by-1.5-side box, starting 1.1 sides
            // right of the shifted connector. At the default size that is a 0.9 by 0.45 box
            // starting at X + 0.33.
            var primaryNozzleArc = new Arc(
                       new Rectangle2D(rotaryKilnBurnerConnectorTopLeft.X + burnerInletRectDim * 1.1, rotaryKilnBurnerConnectorTopLeft.Y + h / 2.0 - (burnerInletRectDim * 1.5) / 2.0,
                     burnerInletRectDim * 3.0, burnerInletRectDim * 1.5),
                     90.0F, 180.0F);
            burnerConePrimaryPolySpline.AddToTail(primaryNozzleArc);

            // The upper and lower arcs each sweep 75.5 degrees from boxes twice the nozzle's size.
            // The lower box is shifted up by using 0.4·h/2 instead of h/2, and its start angle
            // 194.5 - 180 comes to 14.5.
            var primaryUpperArc = new Arc(
                        new Rectangle2D(rotaryKilnBurnerConnectorTopLeft.X - (burnerInletRectDim / 2.0), rotaryKilnBurnerConnectorTopLeft.Y + h / 2.0 - (burnerInletRectDim * 1.5) / 2.0,
                         burnerInletRectDim * 6.0, burnerInletRectDim * 3.0),
                     270.0F, 75.5F);
            burnerConePrimaryPolySpline.AddToTail(primaryUpperArc);
            var primaryLowerArc = new Arc(
                     new Rectangle2D(rotaryKilnBurnerConnectorTopLeft.X - (burnerInletRectDim / 2.0), rotaryKilnBurnerConnectorTopLeft.Y + (0.4 * h / 2.0) - (burnerInletRectDim * 1.5) / 2.0,
                      burnerInletRectDim * 6.0, burnerInletRectDim * 3.0),
                     194.5F - 180.0F, 75.5F);
            burnerConePrimaryPolySpline.AddToTail(primaryLowerArc);
            // Closing the three arcs into one figure gives a single filled cone outline.
            burnerConePrimaryPolySpline.CloseFigure();
            Rendering.FillGeometryPrimitive(engine, burnerConePrimaryPolySpline);
            Rendering.DrawGeometryPrimitive(engine, burnerConePrimaryPolySpline);

            var burnerConeSecondaryPolySpline = new Polyspline();
            // The secondary cone uses half the primary unit: 0.15 at h = 1.5. Its nozzle offset of
            // 2 × 1.1 × 0.15 = 0.33 puts it at the same X as the primary nozzle, so the smaller
            // cone nests inside the larger one.
            burnerInletRectDim = h * 0.1;
            var secondaryNozzleArc = new Arc(
                     new Rectangle2D(rotaryKilnBurnerConnectorTopLeft.X + burnerInletRectDim * 1.1 + burnerInletRectDim * 1.1, rotaryKilnBurnerConnectorTopLeft.Y + h / 2.0 - (burnerInletRectDim * 1.5) / 2.0,
                    burnerInletRectDim * 3.0, burnerInletRectDim * 1.5),
                    90.0F, 180.0F);
            burnerConeSecondaryPolySpline.AddToTail(secondaryNozzleArc);

            var secondaryUpperArc = new Arc(
                       new Rectangle2D(rotaryKilnBurnerConnectorTopLeft.X - (burnerInletRectDim / 2.0) + burnerInletRectDim * 1.1, rotaryKilnBurnerConnectorTopLeft.Y + h / 2.0 - (burnerInletRectDim * 1.5) / 2.0,
                        burnerInletRectDim * 6.0, burnerInletRectDim * 3.0),
                    270.0F, 75.5F);
            burnerConeSecondaryPolySpline.AddToTail(secondaryUpperArc);
            // The lower secondary box uses 0.65·h/2 and a full-unit half-height, not the 1.5-unit
            // one, to set its vertical position. The start angle 14.5 matches the primary's lower
            // arc.
            var secondaryLowerArc = new Arc(
                       new Rectangle2D(rotaryKilnBurnerConnectorTopLeft.X - (burnerInletRectDim / 2.0) + burnerInletRectDim * 1.1, rotaryKilnBurnerConnectorTopLeft.Y + (0.65 * h / 2.0) - (burnerInletRectDim * 1.0) / 2.0,
                        burnerInletRectDim * 6.0, burnerInletRectDim * 3.0),
                     14.5F, 75.5F);

            burnerConeSecondaryPolySpline.AddToTail(secondaryLowerArc);
            burnerConeSecondaryPolySpline.CloseFigure();
            Rendering.FillGeometryPrimitive(engine, burnerConeSecondaryPolySpline);
            Rendering.DrawGeometryPrimitive(engine, burnerConeSecondaryPolySpline);
        }

        /// <summary>
        /// Keeps Size in meters after any move or resize, matching the meter-based defaults.
        /// </summary>
        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);

            //if old measurement unit, convert
            if (Size.GetUnitType() == MeasurementUnitType.Display)
            {
                Size.SetUnitType(MeasurementUnitType.Meter);
            }
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            // A size still in display units is reset to 1 m by 1 m, not to the constructor's 4.5 m
            // by 1.5 m.
            if (Size.GetUnitType() == MeasurementUnitType.Display)
                Size = new Size2D(new MeasurementUnit(1.0, MeasurementUnitType.Meter),
                    new MeasurementUnit(1.0, MeasurementUnitType.Meter));
            // Each point is added only if no point of that name exists yet, so placing the unit
            // again does not add a duplicate.
            if (!ConnectionPoints.Contains(input2.Name))
            {
                ConnectionPoints.Add(input2);
            }
            if (!ConnectionPoints.Contains(gasIn.Name))
            {
                ConnectionPoints.Add(gasIn);
            }
            if (!ConnectionPoints.Contains(gasOut.Name))
            {
                ConnectionPoints.Add(gasOut);
            }
            // This must run before PositionConnectionPoints, which looks up "Primary Air" and
            // "Burner Feed" only under those names.
            ReplaceConnectionPointName("Gas In", "Primary Air");
            ReplaceConnectionPointName("Inlet2", "Burner Feed");

            // The points are positioned before they are colored, so coloring works on the final
            // layout.
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.TopLeft;
            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }

        /// <summary>
        /// This property hides the base Dimensions to add the Calculation category and the element
        /// attribute. Change events are raised only when != reports a different value, so assigning
        /// the same value raises nothing.
        /// </summary>
        [CycadElementAttribute]
        [Category("Calculation"), Description("The length and diameter of the unit.")]
        public new DimensionAndUnit Dimensions
        {
            get { return base.Dimensions; }
            set
            {
                if (base.Dimensions != value)
                {
                    RaisePropertyChangingEvent("Dimensions", false);
                    base.Dimensions = value;
                    RaisePropertyChangedEvent("Dimensions", false);
                }
            }
        }

        /// <summary>
        /// The same changing/changed pattern as Dimensions applies here. The setter does not check
        /// the value, so any FlameDimensions, including null, is accepted.
        /// </summary>
        [CycadElementAttribute]
        [Category("Calculation"), Description("The leflame parameters.")]
        public FlameDimensions FlameDimensions
        {
            get { return flameDimensions; }
            set
            {
                if (flameDimensions != value)
                {
                    RaisePropertyChangingEvent("FlameDimensions", false);
                    flameDimensions = value;
                    RaisePropertyChangedEvent("FlameDimensions", false);
                }
            }
        }

        /// <summary>
        /// Holds the flame settings that are serialized, deep-copied in CloneInternals and written
        /// by XmlProcessUnit.
        /// </summary>
        private FlameDimensions flameDimensions = new FlameDimensions();

        //these are the connection points of the reactor, 
        //they can be linked to other process units
        public ConnectionPoint input2 = new ConnectionPoint(ConnectionPointType.Inlet, ElementPointPositionType.LeftTop, "Burner Feed");
        /// <summary>
        /// These names are the ones OnAddToDiagram checks before adding the points.
        /// PositionConnectionPoints later sets Primary Air and Burner Feed to the Bottom position
        /// type, replacing the types given here.
        /// </summary>
        public ConnectionPoint gasIn = new ConnectionPoint(ConnectionPointType.Inlet, ElementPointPositionType.Bottom, "Primary Air");
        public ConnectionPoint gasOut = new ConnectionPoint(ConnectionPointType.Outlet, ElementPointPositionType.Top, "Vent");

        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Rotary Kiln"; }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Rotary Kiln"; }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            // This is a short code for the unit type, next to the two display names above.
            get { return "RTK"; }
        }

        protected override void PositionConnectionPoints()
        {
            // The custom layout runs only when an "Inlet" point exists. Without one, none of these
            // offsets are set and only the Outlet product label below is applied.
            if (ConnectionPoints.Contains("Inlet"))
            {
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    //Define some dimensions
                    var unitsWidth = BoundingRectangle.Width;
                    var unitsHeight = BoundingRectangle.Height;

                    // One offset object is reused for every point. Each block sets both X and Y
                    // before assigning it, so no value carries over from the previous point.
                    var newOffset = new Point2D();

                    //position each connection point with a slot number
                    if (ConnectionPoints.Contains("Inlet"))//Kiln Feed
                    {
                        ((ElementPoint)ConnectionPoints["Inlet"]).PositionType = ElementPointPositionType.Bottom;
                        // Offsets are fractions of the current height, with X left at zero. At 1.5
                        // m high, Inlet gets +0.6 and Primary Air gets -0.6 on the Bottom edge,
                        // while Burner Feed stays at 0.
                        newOffset.X = unitsWidth * (0);
                        newOffset.Y = unitsHeight * (0.40);
                        ((ElementPoint)ConnectionPoints["Inlet"]).Offset = (Point2DExtended)(newOffset);
                    }
                    if (ConnectionPoints.Contains("Primary Air"))//Primary Air
                    {
                        newOffset.X = unitsWidth * (0);
                        newOffset.Y = -unitsHeight * (0.40);
                        ((ElementPoint)ConnectionPoints["Primary Air"]).Offset = (Point2DExtended)(newOffset);
                        ((ElementPoint)ConnectionPoints["Primary Air"]).PositionType = ElementPointPositionType.Bottom;
                    }
                    if (ConnectionPoints.Contains("Burner Feed"))//Burner Feed
                    {
                        newOffset.X = unitsWidth * (0);
                        newOffset.Y = unitsHeight * (0.00);
                        ((ElementPoint)ConnectionPoints["Burner Feed"]).Offset = (Point2DExtended)(newOffset);
                        ((ElementPoint)ConnectionPoints["Burner Feed"]).PositionType = ElementPointPositionType.Bottom;
                    }
                    // Outlet and Vent sit on the Right edge at ±0.35 of the height, which is
                    // ±0.525 at 1.5 m.
                    if (ConnectionPoints.Contains("Outlet"))//Kiln Outlet
                    {
                        newOffset.X = unitsWidth * (0);
                        newOffset.Y = unitsHeight * (0.35);
                        ((ElementPoint)ConnectionPoints["Outlet"]).Offset = (Point2DExtended)(newOffset);
                        ((ElementPoint)ConnectionPoints["Outlet"]).PositionType = ElementPointPositionType.Right;
                        ConnectionPoints["Outlet"].Product = "Kiln Discharge";
                    }
                    if (ConnectionPoints.Contains("Vent"))//Vent 
                    {
                        newOffset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * (0);
                        newOffset.Y = -unitsHeight * (0.35);
                        ((ElementPoint)ConnectionPoints["Vent"]).Offset = (Point2DExtended)(newOffset);
                        ((ElementPoint)ConnectionPoints["Vent"]).PositionType = ElementPointPositionType.Right;
                        ConnectionPoints["Vent"].Product = "Gas Out";
                    }
                }
            }

            // This runs whatever the layout path, so an existing Outlet always ends with this
            // product label, replacing the "Kiln Discharge" set above.
            if (ConnectionPoints.Contains("Outlet"))
            {
                ConnectionPoints["Outlet"].Product = "RotaryKilnCoCurrent Product";
            }
        }

        /// <summary>
        /// The base class writes its part of the node first. The four flame parameters are then
        /// appended to the node's ParameterList child, which SelectSingleNode returns as null if
        /// node has no such child.
        /// </summary>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
            var paraNode = node.SelectSingleNode("ParameterList");
            var cycadXml = new CycadXml();
            // Length, C50 percentage and nozzle position are written with their units. FlameShape
            // is written as its string form with an empty unit.
            cycadXml.AppendXmlParameterNode(paraNode, "FlameLength", flameDimensions.FlameLength.Length, flameDimensions.FlameLength.Unit);
            cycadXml.AppendXmlParameterNode(paraNode, "FlameC50", flameDimensions.FlameC50.Percentage, flameDimensions.FlameC50.Unit);
            cycadXml.AppendXmlParameterNode(paraNode, "FlameNozzlePosition", flameDimensions.NozzlePosition.Length, flameDimensions.NozzlePosition.Unit);
            cycadXml.AppendXmlParameterNode(paraNode, "FlameShape", flameDimensions.FlameShape.ToString(), "");
        }
    }
}
