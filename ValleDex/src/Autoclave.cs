/*
 * Models an autoclave tank on a process diagram. It draws a horizontal vessel with rounded ends, a
 * row of agitators and optional compartment walls between them, and it places its inlet, outlet,
 * flash and vent connection points. The Compartments count sets how many Agitator children exist:
 * ChangeNumberAgitators grows or shrinks the agitators list to match, and DrawAgitators indexes
 * that list by the count. The agitators, the count, the wall flag and the flash fraction are
 * deep-cloned, written to a versioned archive and read back by version. The flash fraction is also
 * exported to the process XML.
 */
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Xml.XPath;

namespace ValleDex
{
    [CustomElementType("Autoclave", "Syterix", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    class Autoclave : TankBase
    {
        /// <summary>
        /// When true, DrawAgitators draws a vertical divider between each pair of neighbouring
        /// agitators.
        /// </summary>
        private bool compartmentWalls = false;
        /// <summary>
        /// Count of agitators to draw, set through Compartments; the agitators list must hold at
        /// least this many entries or DrawAgitators indexes past its end.
        /// </summary>
        private int numberAgitators = 1;
        private List<Agitator> agitators = new List<Agitator>();
        /// <summary>
        /// Fraction of the feed sent to the flash stream; it is only read back from archives newer
        /// than version 2.0.0.8.
        /// </summary>
        private ValueAndPercentage flash = new ValueAndPercentage();

        public Autoclave()
        {
            // Default size is 4 m wide by 1.25 m high; the following call then creates the single
            // agitator for the default count of 1.
            Size = new Size2D(new MeasurementUnit(4, MeasurementUnitType.Meter),
                new MeasurementUnit(1.25, MeasurementUnitType.Meter));

            ChangeNumberAgitators();
        }

        /// <summary>
        /// Field initializers still run here, so agitators starts empty and numberAgitators at 1;
        /// ChangeNumberAgitators is not called, so no default agitator is added before
        /// deserialization fills the list.
        /// </summary>
        [Description("Constructor.")]
        protected Autoclave(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // A copy of another type gets only the base state.
            if (!(shallowCopy is Autoclave))
                return;

            Autoclave target = shallowCopy as Autoclave;

            // The agitators are deep-cloned below, so the copy can resize or restyle them without
            // touching this instance. The flash object is cloned as well.
            target.flash = flash.Clone() as ValueAndPercentage;
            // The count is copied together with a fresh list holding the same number of cloned
            // agitators, so the copy keeps count and list matched.
            target.numberAgitators = numberAgitators;
            target.compartmentWalls = compartmentWalls;

            // Clone agitator inside.
            target.agitators = new List<Agitator>();

            foreach (Agitator agitator in agitators)
            {
                target.agitators.Add(agitator.Clone() as Agitator);
            }
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            // Fields are written as the list count, each agitator, numberAgitators,
            // compartmentWalls and flash; DeserializeObjectInfo must read them in this same order.
            archive.WriteVersion(2, 0, 0, 9);
            // Save the agitators.
            archive.Write(agitators.Count);

            foreach (Agitator agitator in agitators)
            {
                archive.WriteObject(agitator);
            }

            archive.Write(numberAgitators);
            archive.Write(compartmentWalls);
            archive.WriteObject(flash);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            int versionNumber = archive.ReadVersion(2, 0, 0, 9);
            int count = archive.ReadInt32();

            for (int i = 0; i < count; i++)
            {
                Agitator agitator = archive.ReadObject() as Agitator;
                // Agitators are appended, so the list holds exactly the stored ones only when it
                // starts empty, as it does from the archive constructor.
                agitators.Add(agitator);
            }

            if (versionNumber > DottedVersion.BuildVersion(2, 0, 0, 7))
            {
                numberAgitators = archive.ReadInt32();
                compartmentWalls = archive.ReadBoolean();
            }

            if (versionNumber > DottedVersion.BuildVersion(2, 0, 0, 8))
            {
                flash = archive.ReadObject() as ValueAndPercentage;
            }
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            // In Standard selection the body and agitators are drawn before the base shape;
            // agitators are then drawn again after it.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
            base.DrawShape(engine);
            DrawAgitators(engine);
        }

        private void DrawSymbol(IRenderEngine engine)
        {
            DrawBody(engine);
            DrawAgitators(engine);
        }

        /// <summary>
        /// Builds a closed outline from a top line, one half-arc end, a bottom line and the other
        /// half-arc end. approxRadius is 1.2 × height, straight edges are inset by a sixth of it,
        /// and each end dish is a third of it wide. At the default height of 1.25 m: radius 1.5 m,
        /// inset 0.25 m, dishes 0.5 m wide spanning the full height.
        /// </summary>
        private void DrawBody(IRenderEngine engine)
        {
            Point2D bottomCenter = new Point2D();

            bottomCenter.Y = BoundingRectangle.Bottom;
            bottomCenter.X = BoundingRectangle.Center.X;

            Point2D topCenter = new Point2D();

            topCenter.Y = BoundingRectangle.Top;
            topCenter.X = BoundingRectangle.Center.X;

            Point2D leftSide = new Point2D();
            leftSide.Y = BoundingRectangle.Bottom;
            leftSide.X = BoundingRectangle.Left;

            Point2D rightSize = new Point2D();
            rightSize.Y = BoundingRectangle.Bottom;
            rightSize.X = BoundingRectangle.Right;

            MeasurementUnit approxRadius = new MeasurementUnit();
            approxRadius = BoundingRectangle.Height * 1.2;

            Point2D topLeft = new Point2D();
            topLeft.Y = BoundingRectangle.Top;
            topLeft.X = BoundingRectangle.Left + approxRadius / 6;

            MeasurementUnit yValueDishCenter = BoundingRectangle.Height / 2;

            Point2D topRight = new Point2D();
            topRight.Y = BoundingRectangle.Top;
            topRight.X = BoundingRectangle.Right - approxRadius / 6;

            Point2D bottomLeft = new Point2D();
            bottomLeft.Y = BoundingRectangle.Bottom;
            bottomLeft.X = BoundingRectangle.Left + approxRadius / 6;

            Point2D bottomRight = new Point2D();
            bottomRight.Y = BoundingRectangle.Bottom;
            bottomRight.X = BoundingRectangle.Right - approxRadius / 6;

            // rightDish is centred on the left inset line and leftDish on the right one; the arcs
            // below use them for the left and right ends respectively.
            Rectangle2D rightDish = new Rectangle2D(topLeft.X - (approxRadius / 6), topLeft.Y,
                approxRadius / 3, bottomLeft.Y - topLeft.Y);

            Rectangle2D leftDish = new Rectangle2D(topRight.X - (approxRadius / 6), topRight.Y,
            approxRadius / 3, bottomLeft.Y - topLeft.Y);

            Polyspline body = new Polyspline();

            Line lineTop = new Line(topLeft, topRight);

            Arc arcTopRight = new Arc(leftDish, 270f, 180f);

            Line lineBottom = new Line(bottomRight, bottomLeft);

            Arc arcBottomLeft = new Arc(rightDish, 90f, 180f);

            Line lineLeft = new Line(topLeft, bottomLeft);

            Line lineRight = new Line(bottomRight, topRight);

            // Only these four pieces form the body, appended head to tail around the outline so
            // the path closes.
            body.AddToTail(lineTop);
            body.AddToTail(arcTopRight);
            body.AddToTail(lineBottom);
            body.AddToTail(arcBottomLeft);

            // Fill comes first so the outline stroke is not covered by it.
            Rendering.FillGeometryPrimitive(engine, body);
            Rendering.DrawGeometryPrimitive(engine, body);
        }

        /// <summary>
        /// The width between the dish insets (width − approxRadius/3) is split into numberAgitators
        /// equal slots, and each agitator is centred in its slot 15% of the height below the top.
        /// At 4 m × 1.25 m with 2 agitators: totalWidth 3.5 m, slots of 1.75 m, centres at
        /// Left+1.125 m and Left+2.875 m.
        /// </summary>
        private void DrawAgitators(IRenderEngine engine)
        {
            MeasurementUnit approxRadius = new MeasurementUnit();
            approxRadius = BoundingRectangle.Height * 1.2;

            Point2D topRight = new Point2D();
            // Despite the name, Y is the bottom edge; compartment walls start from it.
            topRight.Y = BoundingRectangle.Bottom;
            topRight.X = BoundingRectangle.Right - approxRadius / 6;

            for (int agitatorCounter = 0; agitatorCounter < numberAgitators; agitatorCounter++)
            {
                MeasurementUnit xValue = new MeasurementUnit(0, MeasurementUnitType.Meter);
                MeasurementUnit totalWidth = new MeasurementUnit(0, MeasurementUnitType.Meter);
                MeasurementUnit yValue = new MeasurementUnit(0, MeasurementUnitType.Meter);

                totalWidth = BoundingRectangle.Width - (approxRadius / 3);
                xValue = agitatorCounter * (totalWidth / numberAgitators) + (totalWidth / numberAgitators) / 2 + BoundingRectangle.Left + approxRadius / 6;
                yValue = BoundingRectangle.Top + BoundingRectangle.Height * 0.15;

                Point2D agitatorLocation = new Point2D(xValue, yValue);

                // Requires agitators.Count ≥ numberAgitators; a count of zero or less skips the
                // loop entirely.
                DrawAgitator(engine, agitators[agitatorCounter], agitatorLocation);

                Point2D lineTop = new Point2D();
                Point2D lineBottom = new Point2D();

                // Walls sit on the boundary after each slot except the last, running from the
                // bottom to Bottom − 0.66 × height. With 2 agitators at the default size, the
                // single wall is at Left+2.0 m.
                if (compartmentWalls && agitatorCounter < (numberAgitators - 1))
                {
                    lineTop.X = xValue + totalWidth / numberAgitators / 2;
                    lineTop.Y = topRight.Y;

                    lineBottom.X = xValue + totalWidth / numberAgitators / 2;
                    lineBottom.Y = topRight.Y - BoundingRectangle.Height * 0.66;

                    Rendering.DrawLine(engine, lineTop, lineBottom);
                }
            }
        }

        /// <summary>
        /// Resizes and moves the agitator on every draw to follow the vessel: width 0.4 × height
        /// and height equal to the vessel height, both in meters taken from the raw value. At 1.25
        /// m high that gives 0.5 m × 1.25 m. The agitator's angle is copied so it rotates with the
        /// vessel.
        /// </summary>
        private void DrawAgitator(IRenderEngine engine, Agitator agitator, Point2D location)
        {
            double objectHeight = BoundingRectangle.Height.Value / 1.25;

            agitator.Size = new Size2D(new MeasurementUnit(objectHeight * 0.5, MeasurementUnitType.Meter),
                new MeasurementUnit(objectHeight * 1.25, MeasurementUnitType.Meter));

            agitator.Angle = Angle;

            agitator.Location = location;

            // A temporary copy of this element's style with a 0.45 mm outline is used for the
            // agitator. The element's own style is set back afterwards so later drawing of this
            // element keeps its normal weight.
            using (Style lineStyle = new Style())
            {
                Style.CopyValue(lineStyle);
                lineStyle.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.45, MeasurementUnitType.Millimeter));
                engine.Graphics.SetStyle(lineStyle);
                agitator.Render(engine);
                agitator.DrawTagText(engine);

                engine.Graphics.SetStyle(Style);
            }
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            
            // Connection points are placed, and every agitator gets a 0.8 m tag spacing, before
            // points are coloured and this element's tag is moved to bottom centre.
            PositionConnectionPoints();

            foreach (Agitator agitator in agitators)
            {
                agitator.EquipmentTagAndPosition.TagSpacing = new MeasurementUnit(0.8, MeasurementUnitType.Meter);
            }

            ColorAllConnectionPoints();
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
        }

        /// <summary>
        /// Nothing is positioned unless an "Inlet" point exists; block drawing uses its own layout
        /// and returns. Offsets are fractions of the bounding box: Inlet2 is 10% of width on the
        /// left side, Outlet2 is −20% of width and +20% of height, and Vent is −10% of width on the
        /// bottom. The Y offsets for Inlet2 and Vent compute to zero.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            if (ConnectionPoints.Contains("Inlet"))
            {
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }

                // Reused for every point; both X and Y are set before each cast, so no value
                // carries over between points.
                Point2D updateOffset = new Point2D();

                if (ConnectionPoints.Contains("Inlet"))
                {
                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Top;
                }

                if (ConnectionPoints.Contains("Inlet2"))
                {
                    updateOffset.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.1;
                    updateOffset.Y = (BoundingRectangle.Top - BoundingRectangle.Top) * 0.0;
                    ConnectionPoints["Inlet2"].Offset = (Point2DExtended)(updateOffset);
                    ConnectionPoints["Inlet2"].PositionType = ElementPointPositionType.Left;
                }

                if (ConnectionPoints.Contains("Outlet"))
                {
                    ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Right;
                    // Product strings label the stream that leaves each point.
                    ConnectionPoints["Outlet"].Product = "AutoclaveFirst Discharge";
                }

                if (ConnectionPoints.Contains("Outlet2"))
                {
                    updateOffset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.2;
                    updateOffset.Y = (BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.2;
                    ConnectionPoints["Outlet2"].Offset = (Point2DExtended)(updateOffset);
                    ConnectionPoints["Outlet2"].Product = "Autoclave Flash";
                }

                if (ConnectionPoints.Contains("Vent"))
                {
                    updateOffset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.1;
                    updateOffset.Y = (BoundingRectangle.Top - BoundingRectangle.Top) * 0.0;
                    ConnectionPoints["Vent"].Offset = (Point2DExtended)(updateOffset);
                    ConnectionPoints["Vent"].PositionType = ElementPointPositionType.Bottom;
                    ConnectionPoints["Vent"].Product = "AutoclaveFirst Vent";
                }
            }
        }

        /// <summary>
        /// Fixed names are hidden from the property grid by Browsable(false).
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return "AutoclaveFirst";
            }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "AutoclaveFirst";
            }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "AUC";
            }
        }

        protected override void OnElementPointsChanging(Type type, EventArgs e)
        {
            base.OnElementPointsChanging(type, e);
        }

        /// <summary>
        /// Events and redraw happen only when the value actually changes.
        /// </summary>
        [Category("Equipment")]
        [CycadElement]
        [InvalidateOnChanged(true)]
        public bool CompartmentWalls
        {
            get
            {
                return compartmentWalls;
            }
            set
            {
                if (compartmentWalls != value)
                {
                    RaisePropertyChangingEvent("Compartment Walls");
                    compartmentWalls = value;
                    RaisePropertyChangedEvent("Compartment Walls");
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Change events are raised even when the value is unchanged, and the agitator list is then
        /// resized to match; no Invalidate is called in this setter.
        /// </summary>
        [CycadElement]
        [Category("Equipment")]
        [Description("The number of agitators.")]
        public int Compartments
        {
            get
            {
                return numberAgitators;
            }
            set
            {
                RaisePropertyChangingEvent("Compartments", false);
                numberAgitators = value;
                RaisePropertyChangedEvent("Compartments", false);

                ChangeNumberAgitators();
            }
        }

        /// <summary>
        /// Adds new default agitators or removes from the end by the difference between count and
        /// list size. Going from 3 to 1 removes the last two; an equal count does nothing. The
        /// Count &gt; 0 guard stops at an empty list, so a negative count empties it.
        /// </summary>
        private void ChangeNumberAgitators()
        {
            int counter = numberAgitators - agitators.Count;

            if (counter > 0)
            {
                for (int i = 0; i < counter; i++)
                {
                    Agitator newAgitator = new Agitator();
                    agitators.Add(newAgitator);
                }
            }

            if (counter < 0)
            {
                for (int i = 0; i < -counter && agitators.Count > 0; i++)

                {
                    int finalIndex = agitators.Count - 1;
                    agitators.RemoveAt(finalIndex);
                }
            }
        }

        [Category("Calculation")]
        [Description("Sets the fraction of the feed material that is flashed to the flash stream (if there is a flash stream).")]
        [CycadElement]
        [InvalidateOnChanged(true)]
        public ValueAndPercentage FlashFraction
        {
            get
            {
                return flash;
            }
            set
            {
                // This is a reference comparison: assigning the same instance raises nothing,
                // while a different instance with equal values still raises both events.
                if ((object)flash != (object)value)
                {
                    RaisePropertyChangingEvent("FlashFraction", true);
                    flash = value;
                    RaisePropertyChangedEvent("FlashFraction", true);
                }
            }
        }

        /// <summary>
        /// After the base unit node is built, Flash Fraction is appended under its ParameterList
        /// child with the stored percentage and unit.
        /// </summary>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
            //Append <ParameterList> ... nodes to the <ProcessUnit> node that correspond to the fields.
            XmlNode parameterListNode = node.SelectSingleNode("ParameterList");

            new CycadXml().AppendXmlParameterNode(parameterListNode, "Flash Fraction", flash.Percentage, flash.Unit);
        }
    }
}
