/*
 * Models an agitated tank with a variable bank of output connection points, the first named
 * Overflow, built on the base tank element. When the element is added to a diagram,
 * AddConnectionPoints allocates the fixed 20-slot array and registers the current number of
 * points. PositionConnectionPoints then stacks those points down the centre and hides the unused
 * slots. NumberOfOutputPoints only records a new count and invalidates, and the layout follows the
 * next time PositionConnectionPoints runs. Serialization appends the point count and the overflow
 * list after the base data, and the agitator's tag and type are exposed as pass-through
 * properties.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Xml.Serialization;
using IxdaLio.Serialization;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;

using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// Registered as a custom element type and presented in property grids through the element type
    /// converter.
    /// </summary>
    [CustomElementType("TankOverflow", "Ellis", "Steady State")]
    [System.ComponentModel.TypeConverter(typeof(CycadElementTypeConverter))]
    internal class TankOverflow : TankAgitated1
    {
        /// <summary>
        /// Sized to maxNumberOutputPoints once; NumberOfOutputPoints is held at or below 20, so
        /// indexing stays inside the array.
        /// </summary>
        private ConnectionPoint[] outputPoints;
        /// <summary>
        /// Fixed capacity of the output-point array, and also the ceiling the NumberOfOutputPoints
        /// setter clamps to.
        /// </summary>
        private int maxNumberOutputPoints = 20;
        /// <summary>
        /// Starts with five points: Overflow plus Output1 to Output4.
        /// </summary>
        private int numberOutputPoints = 5;
        private string parameters = "Parameters";
        /// <summary>
        /// Same list object as OverFlowList. Its entries are written one by one during
        /// serialization, so it must be non-null at that point.
        /// </summary>
        public ArrayList overFlowList = new ArrayList();

        /// <summary>
        /// Output points are not built here; they are created when the element joins a diagram.
        /// </summary>
        public TankOverflow() : base()  // default constructor
        {
        }

        [System.ComponentModel.Description("Constructor.")]
        protected TankOverflow(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        /// <param name="shallowCopy">The shallow copy object that will receive internal data transfer.</param>
        /// <param name="resetNontransferableData">Whether or not to reset non-transferable data to its default values.</param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // Transfer is delegated entirely to the base class.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        [System.ComponentModel.Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            // Marks this class's section of the archive. The writes below must keep this order:
            // point count, list length, then each entry, so that a reader can consume them in
            // sequence.
            archive.WriteVersion(2, 0, 0, 7);

            archive.Write(numberOutputPoints);
            archive.Write(overFlowList.Count);
            for (int index = 0; index < overFlowList.Count; index++)
            {
                archive.WriteObject(overFlowList[index]);
            }
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            // No drawing of its own; the base tank shape is used unchanged.
            base.DrawShape(engine);
        }

        /// <summary>
        /// Sizes and places the agitator relative to this tank's bounding rectangle, then renders
        /// the agitator with a thin outline together with its tag text.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            double width = 1.0;
            double height = 1.0;

            //for V2 function call, original measurements based on ScaleSize = 1.1875 

            width = BoundingRectangle.Width.Value / 1.0;
            height = BoundingRectangle.Height.Value / 1.0;
            // ~ V2 function call, original measurements based on ScaleSize = 1.1875 

            Agitator.Size = new Size2D(new MeasurementUnit(.50 * width, MeasurementUnitType.Meter),
                new MeasurementUnit(1.15 * height, MeasurementUnitType.Meter));

            // The agitator is made half the tank's width and 115% of its height, in meters. It is
            // then shifted by minus its extra height plus a tenth of the tank height. For example,
            // tank height 1.0 and agitator height 1.15 give −(0.15 + 0.1) = −0.25. The horizontal
            // shift is always zero.
            Point2D newLocation = Location;
            Point2D offset = new Point2D();
            offset.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0;
            offset.Y = -((((Element)Agitator).Height - BoundingRectangle.Height) +
                         (BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.1);
            // A deep cone replaces that shift with minus a fifth of the tank height, giving −0.2
            // for height 1.0 regardless of the agitator's height.
            if (Bottom == eTankBottom.DeepCone)
                offset.Y = -((BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.2);

            newLocation.Offset(offset);


            ((Element)Agitator).Location = newLocation;

            // Within this scope the agitator's style is copied and its outline set to half a pixel
            // before the agitator and its tag are rendered.
            using (new Style())
            {
                Style.CopyValue(Agitator.Style);

                Agitator.Style.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(.5, MeasurementUnitType.Pixel));

                ((BaseObject)Agitator).Render(engine);
                Agitator.DrawTagText(engine);
            }

        }

        /// <summary>
        /// Draws an open shell as one five-segment polyspline, then a separate lid line across the
        /// full width along the top edge.
        /// </summary>
        private void DrawShellLidFlatBottom(IRenderEngine engine)
        {
            Point2D origin = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit height = BoundingRectangle.Bottom - BoundingRectangle.Top;
            MeasurementUnit width = BoundingRectangle.Right - BoundingRectangle.Left;
            // The wall inset is a tenth of the width. For example, a width of 2.0 gives 0.2,
            // leaving 2.0 − 2 × 0.2 = 1.6 for the floor segment.
            MeasurementUnit wall = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.10f;
            // A fixed 0.05 m drop from the top edge where the side flanges start, independent of
            // the element's size.
            MeasurementUnit vertDist = new MeasurementUnit(1, MeasurementUnitType.Meter) * 0.05;

            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Polyspline shellLine = new Polyspline();
            Line line = new Line();

            // Each step measures from the previous point: in by the wall, down to the bottom edge,
            // across the floor, back up to the flange level, then out by the wall to the right
            // edge.
            p1.X = origin.X;
            p1.Y = origin.Y + vertDist;
            p2.X = origin.X + wall;
            p2.Y = p1.Y;
            line = new Line(p1, p2);
            shellLine.AddToTail(line);

            p1 = p2;
            p2.X = p1.X;
            p2.Y = p1.Y + height - vertDist;

            line = new Line(p1, p2);
            shellLine.AddToTail(line);

            p1 = p2;
            p2.X = p1.X + width - 2.0 * wall;
            p2.Y = p1.Y;
            line = new Line(p1, p2);
            shellLine.AddToTail(line);

            p1 = p2;
            p2.X = p1.X;
            p2.Y = p1.Y - height + vertDist;
            line = new Line(p1, p2);
            shellLine.AddToTail(line);

            p1 = p2;
            p2.X = p1.X + wall;
            p2.Y = p1.Y;
            line = new Line(p1, p2);
            shellLine.AddToTail(line);

            Rendering.DrawGeometryPrimitive(engine, shellLine);

            // Lid: a straight line from the top-left corner to the top-right corner.
            p1.X = origin.X;
            p1.Y = origin.Y;
            p2.X = p1.X + width;
            p2.Y = origin.Y;
            line = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, line);
        }

        #region Connection Points

        /// <summary>
        /// AddConnectionPoints must run first, because it allocates outputPoints and
        /// PositionConnectionPoints indexes that array without a null check. Positioning and
        /// colouring run after the base handling.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            AddConnectionPoints();

            base.OnAddToDiagram(document);

            PositionConnectionPoints();
            ColorAllConnectionPoints();

            // The tag label is placed at bottom centre each time the element joins a diagram,
            // replacing any earlier position.
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
        }

        /// <summary>
        /// Creates or adopts the first numberOutputPoints points. Slots beyond that count stay null
        /// until PositionConnectionPoints fills and hides them.
        /// </summary>
        private void AddConnectionPoints()
        {
            if (outputPoints == null)
            {
                outputPoints = new ConnectionPoint[maxNumberOutputPoints];
            }
            for (int index = 0; index < numberOutputPoints; index++)
            {
                // A pasted copy already holds its own points; those are taken instead of new ones.
                if (ConnectionPoints.Contains(index == 0 ? "Overflow" : "Output" + index.ToString()))
                {
                    outputPoints[index] = ConnectionPoints[index == 0 ? "Overflow" : "Output" + index.ToString()];
                    continue;
                }
                outputPoints[index] = new ConnectionPoint(ConnectionPointType.Output,
                    ElementPointPositionType.StackedCenterTopToBottom);
                // Index 0 is named Overflow and the rest Output1, Output2 and so on, matching the
                // names looked up above.
                if (index == 0)
                    outputPoints[0].Name = "Overflow";
                else
                    outputPoints[index].Name = "Output" + index.ToString();
                ConnectionPoints.Add(outputPoints[index]);
            }
        }

        /// <summary>
        /// A size given in display units is switched to meters after the base handling, matching
        /// the meter values the drawing code uses.
        /// </summary>
        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);

            if (Size.GetUnitType() == MeasurementUnitType.Display)
                Size.SetUnitType(MeasurementUnitType.Meter);
        }

        [System.ComponentModel.Category("Process Unit")]
        [System.ComponentModel.Description("The equipment number or tag.")]
        [CycadElement]
        public EquipmentTagAndPositionNew AgitatorTagAndPosition
        {
            get { return Agitator.EquipmentTagAndPosition; }
            set
            {
                // Change events fire only when the new value differs by !=, with Invalidate
                // between them so the redraw follows the change.
                if (Agitator.EquipmentTagAndPosition != value)
                {
                    RaisePropertyChangingEvent("EquipmentTagAndPosition", false);

                    Agitator.EquipmentTagAndPosition = value;
                    Invalidate();

                    RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
                }
            }
        }
        /// <summary>
        /// Excluded from XML serialization and edited through the parameter editor. The setter
        /// stores the value without raising change events or invalidating.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Category("Calculation")]
        [System.ComponentModel.Description("Edit split fractions.")]
        [Hookable(true), InvalidateOnChanged(true), System.ComponentModel.MergableProperty(false)]
        [CycadElement]
        [System.ComponentModel.Editor(typeof(UIParameterEventEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }
        /// <summary>
        /// Exposes the same list as the public overFlowList field; assigning a new list replaces
        /// the one that gets serialized.
        /// </summary>
        public ArrayList OverFlowList
        {
            get { return overFlowList; }
            set { overFlowList = value; }
        }
        [System.ComponentModel.Category("Process Unit")]
        [System.ComponentModel.Description("Set number of output points.")]
        [CycadElement]
        public int NumberOfOutputPoints
        {
            get { return (numberOutputPoints); }
            set
            {
                // Only the count changes here; points are not added or repositioned until
                // PositionConnectionPoints runs; values above 20 are held at the array size.
                if (value > maxNumberOutputPoints)
                    value = maxNumberOutputPoints;
                // Zero is accepted, and the next layout then hides all twenty slots.
                if (numberOutputPoints != value)
                {
                    RaisePropertyChangingEvent("NumberOutputPoints", false);
                    numberOutputPoints = value;
                    Invalidate();
                    RaisePropertyChangedEvent("NumberOutputPoints", false);
                }
            }
        }
        [System.ComponentModel.Category("Process Unit")]
        [System.ComponentModel.Description("The equipment number or tag.")]
        [CycadElement]
        public eAgitatorType AgitatorType
        {
            get { return Agitator.AgitationEquipment; }
            set
            {
                // Forwards to the agitator's equipment type, with the same change-only events and
                // invalidation as the tag properties.
                if (Agitator.AgitationEquipment != value)
                {
                    RaisePropertyChangingEvent("EquipmentTagAndPosition", false);

                    Agitator.AgitationEquipment = value;
                    Invalidate();

                    RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
                }
            }
        }

        /// <summary>
        /// Hides the base property to attach its own category and description. Reads and writes
        /// still go to the base value, with events only on change.
        /// </summary>
        [System.ComponentModel.Category("Process Unit")]
        [System.ComponentModel.Description("The equipment number or tag.")]
        [CycadElement]
        new public EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            get
            {
                return base.EquipmentTagAndPosition;
            }
            set
            {
                if (base.EquipmentTagAndPosition != value)
                {
                    RaisePropertyChangingEvent("EquipmentTagAndPosition", false);

                    base.EquipmentTagAndPosition = value;
                    Invalidate();

                    RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
                }
            }
        }
        /// <summary>
        /// Fixed display names and equipment code, hidden from the property grid.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return "Tank";
            }
        }
        [System.ComponentModel.Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Tank";
            }
        }
        [System.ComponentModel.Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "TKO";
            }
        }

        /// <summary>
        /// Requires outputPoints to be allocated. When an inlet exists, it is either laid out by
        /// the block routine or stacked left to right.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            Point2DExtended offset;
            Point2D location = new Point2D();
            location.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
            location.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);

            if (ConnectionPoints.Contains("Inlet"))
            {
                if (DrawAsBlock)
                {
                    // Normal positioning and height will be handled in the block drawing.
                    PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.StackedLeftToRight;
                    location.X = -BoundingRectangle.Width * 0.3;
                }
            }

            // Spreads the points evenly from top to bottom with the last one on the bottom edge,
            // e.g. height 1.0 and five points gives 0.25 apart. A single point sits at the top.
            MeasurementUnit pHeight = numberOutputPoints > 1 ? BoundingRectangle.Height /
                                      (double)(numberOutputPoints - 1) : BoundingRectangle.Height * 0; //hight space between bays

            location.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
            location.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
            // For example, five points on height 1.0 put index 2 at Y = 0.25 × 2 = 0.5 and index 4
            // at 1.0. Point 0 carries the Overflow product and the rest get numbered product
            // names.
            for (int index = 0; index < numberOutputPoints; index++)
            {
                outputPoints[index].PositionType = ElementPointPositionType.StackedCenterTopToBottom;

                location.Y = pHeight * (double)index;

                offset = new Point2DExtended(location);

                if (outputPoints[index] != null)
                {
                    outputPoints[index].Offset = offset;
                    if (index == 0)
                    {
                        outputPoints[index].Product = "Overflow";
                    }
                    else
                        outputPoints[index].Product = "Overflow Tank Product " + index.ToString();
                }
            }
            // Slots past the count are created if still null and then hidden, so lowering the
            // count hides points rather than removing them from ConnectionPoints.
            for (int index = numberOutputPoints; index < maxNumberOutputPoints; index++)
            {

                if (outputPoints[index] == null)
                {
                    outputPoints[index] = new ConnectionPoint(
                        ConnectionPointType.Output,
                        ElementPointPositionType.StackedCenterTopToBottom);
                    outputPoints[index].Name = "Output" + index.ToString();
                    outputPoints[index].Product = "Overflow Tank Product " + index.ToString();
                }
                outputPoints[index].SetVisibility(false);
            }
            // Shows every point up to the count, adding any not yet among the connection points.
            for (int index = 0; index < numberOutputPoints; index++)
            {
                if (!ConnectionPoints.Contains(outputPoints[index].Name))
                    ConnectionPoints.Add(outputPoints[index]);
                outputPoints[index].SetVisibility(true);
            }
        }

        #endregion
    }
}
