/*
 * Defines a screw conveyor elevator process unit that plugs into the diagram framework through its
 * pump base class and process-unit interfaces. It sets a default metric size and writes and checks
 * a format version after the base data when serialized. When the standard view is selected, it
 * draws a column symbol with two spouts and a zig-zag of twelve screw flights. When it is added to
 * a diagram, it may replace a display-unit size and then places its inlet and outlet from the
 * bounding rectangle, so the drawing and the port placement both divide the width into thirds.
 */
using System;
using System.Linq;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
using DorvoTec;


namespace ValleDex
{
    #region ScrewElevator
    /// <summary>
    /// Registers the class as a custom steady-state element type, and the type converter lets the
    /// framework's property tools handle instances of it.
    /// </summary>
    [CustomElementType("ScrewElevator", "Sam Fielding", "Steady State")]
    [System.ComponentModel.TypeConverter(typeof(CycadElementTypeConverter))]

    public class ScrewElevator: PumpBase, IProcessUnit, IProcessUnitResults, IProcessUnitDynamic
    {
        public ScrewElevator()
        {
            // The default footprint is 0.75 m wide by 2 m tall, which gives a narrow upright
            // symbol where the central column is one third of the width, 0.25 m.
            Size = new Size2D(
                (IMeasurementUnit)new MeasurementUnit(0.75, MeasurementUnitType.Meter),
                (IMeasurementUnit)new MeasurementUnit(2, MeasurementUnitType.Meter));
        }

        /// <summary>
        /// Used when an instance is rebuilt from an archive; the base reads the shared state, and
        /// this class's version check runs in DeserializeObjectInfo.
        /// </summary>
        [System.ComponentModel.Description("Constructor.")]
        protected ScrewElevator(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        /// <inheritdoc/>
        [System.ComponentModel.Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            // The version is written after the base data, and DeserializeObjectInfo reads it back
            // in the same position, so the two methods must keep the same order and the same
            // numbers.
            archive.WriteVersion(2, 0, 0, 7);
        }

        /// <inheritdoc/>
        [System.ComponentModel.Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            // Reads the version stamp that SerializeObjectInfo wrote after the base part; changing
            // one of the two methods without the other would misalign the archive.
            archive.ReadVersion(2, 0, 0, 7);
        }

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // The class adds no fields of its own, so the base clone does all the copying.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        protected override void DrawShape(IRenderEngine engine)
        {
            // If we are drawing as a PFD (a schematic) view
            if (this.DrawingSelection == eDrawingSelection.Standard)
                DrawSymbol(engine);

            // The symbol, when selected, is drawn before the base drawing for the element.
            base.DrawShape(engine);
        }

        /// <summary>
        /// Builds a closed outline from the width's thirds, using dx3 = dx/3. A column fills the
        /// middle third from top to bottom, a discharge spout goes out to the right edge across the
        /// top dx3 of height, and a feed spout goes out to the left edge across the bottom dx3.
        /// Screw flights are then drawn up the column.
        /// </summary>
        void DrawSymbol(IRenderEngine engine)
        {
            Point2D loc = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
            MeasurementUnit dx = this.BoundingRectangle.Width;
            MeasurementUnit dy = this.BoundingRectangle.Height;
            Point2D ptCurr = new Point2D(), ptNext = new Point2D();
            MeasurementUnit tab = dy / 9;
            MeasurementUnit dx3 = dx / 3;
            ptCurr.X = loc.X + dx3;
            ptCurr.Y = loc.Y;
            ptNext.X = loc.X + 2 * dx3;
            ptNext.Y = loc.Y;
            // Outline vertices in order: (dx3,0), (2dx3,0), (dx,dx3), (2dx3,dx3), (2dx3,dy),
            // (dx3,dy), (0,dy-dx3), (dx3,dy-dx3), back to the start, all measured from the
            // top-left corner.
            Line l1 = new Line(ptCurr, ptNext);
            ptCurr = ptNext;
            ptNext.X = loc.X + dx;
            ptNext.Y = loc.Y + dx3;
            Line l2 = new Line(ptCurr, ptNext);
            ptCurr = ptNext;
            ptNext.X = loc.X + 2 * dx3;
            ptNext.Y = ptCurr.Y;
            Line l3 = new Line(ptCurr, ptNext);
            ptCurr = ptNext;
            ptNext.X = ptNext.X;
            ptNext.Y = loc.Y + dy;
            Line l4 = new Line(ptCurr, ptNext);
            ptCurr = ptNext;
            ptNext.X = loc.X + dx3;
            ptNext.Y = loc.Y + dy;
            Line l5 = new Line(ptCurr, ptNext);
            ptCurr = ptNext;
            ptNext.X = loc.X;
            ptNext.Y = loc.Y + dy - dx3;
            Line l6 = new Line(ptCurr, ptNext);
            ptCurr = ptNext;
            ptNext.X = loc.X + dx3;
            ptNext.Y = ptCurr.Y;
            Line l7 = new Line(ptCurr, ptNext);
            ptCurr = ptNext;
            ptNext.X = ptCurr.X;
            ptNext.Y = loc.Y;
            Line l8 = new Line(ptCurr, ptNext);
            Polyspline poly = new Polyspline();
            poly.AddToTail(l1);
            poly.AddToTail(l2);
            poly.AddToTail(l3);
            poly.AddToTail(l4);
            poly.AddToTail(l5);
            poly.AddToTail(l6);
            poly.AddToTail(l7);
            poly.AddToTail(l8);
            // The closed outline is filled and then stroked, so its edge shows over the fill.
            poly.CloseFigure();
            Polyspline poly1 = new Polyspline();
            Rendering.FillGeometryPrimitive(engine, poly);
            Rendering.DrawGeometryPrimitive(engine, poly);
            Rendering.DrawGeometryPrimitive(engine, poly1);
            // Draw the flights - our symbol will have 12 flights on it.
            MeasurementUnit flight = (dy - 2 * dx3) / 12;
            // Each flight moves sideways by dx3*(1-slope) = 0.55*dx3 and starts at 0.775 of the
            // column width, so the zig-zag runs between 22.5% and 77.5% of the column.
            double slope = 0.45;
            Polyspline ps = new Polyspline();
            int LR = -1;
            // For the 0.75 x 2 m default size, dx3 = 0.25 and flight = (2-0.5)/12 = 0.125. The
            // walk starts at x+0.444 at the feed spout's top edge and rises 0.125 per segment over
            // a sideways move of 0.1375.
            ptCurr.X = loc.X + dx3 + dx3 * (1 - slope / 2);
            ptCurr.Y = loc.Y + dy - dx3;
            // Twelve segments alternate left and right, starting to the left, and together rise
            // the whole height between the spouts, from dy-dx3 up to dx3. Because the count is
            // even, the last segment ends at the starting x.
            for (int i = 1; i < 13; i++)
            {
                if (LR < 0)
                {
                    ptNext.Y = ptCurr.Y - flight;
                    ptNext.X = ptCurr.X - dx3 * (1 - slope);
                }
                else
                {
                    ptNext.Y = ptCurr.Y - flight;
                    ptNext.X = ptCurr.X + dx3 * (1 - slope);
                }
                l1 = new Line(ptCurr, ptNext);
                ps.AddToTail(l1);
                ptCurr = ptNext;
                LR = -LR;
            }
            Rendering.DrawGeometryPrimitive(engine, ps);
        }

        /// <summary>
        /// Mirror image of DrawSymbol: the feed spout is at the bottom right, the discharge spout
        /// is at the top left, and the flights start at slope/2 of the column width and move right
        /// first.
        /// </summary>
        void DrawSymbolRL(IRenderEngine engine)
        {
            Point2D loc = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
            MeasurementUnit dx = this.BoundingRectangle.Width;
            MeasurementUnit dy = this.BoundingRectangle.Height;
            Point2D ptCurr = new Point2D(), ptNext = new Point2D();
            MeasurementUnit tab = dy / 9;
            MeasurementUnit dx3 = dx / 3;
            ptCurr.X = loc.X + dx3;
            ptCurr.Y = loc.Y;
            ptNext.X = loc.X + 2 * dx3;
            ptNext.Y = loc.Y;
            Line l1 = new Line(ptCurr, ptNext);
            ptCurr = ptNext;
            ptNext.X = loc.X + 2 * dx3;
            ptNext.Y = loc.Y + dy - dx3;
            Line l2 = new Line(ptCurr, ptNext);
            ptCurr = ptNext;
            ptNext.X = loc.X + dx;
            ptNext.Y = ptCurr.Y;
            Line l3 = new Line(ptCurr, ptNext);
            ptCurr = ptNext;
            ptNext.X = ptNext.X - dx3;
            ptNext.Y = loc.Y + dy;
            Line l4 = new Line(ptCurr, ptNext);
            ptCurr = ptNext;
            ptNext.X = loc.X + dx3;
            ptNext.Y = loc.Y + dy;
            Line l5 = new Line(ptCurr, ptNext);
            ptCurr = ptNext;
            ptNext.X = ptCurr.X;
            ptNext.Y = loc.Y + dx3;
            Line l6 = new Line(ptCurr, ptNext);
            ptCurr = ptNext;
            ptNext.X = loc.X;
            ptNext.Y = ptCurr.Y;
            Line l7 = new Line(ptCurr, ptNext);
            ptCurr = ptNext;
            ptNext.X = ptCurr.X + dx3;
            ptNext.Y = loc.Y;
            Line l8 = new Line(ptCurr, ptNext);
            Polyspline poly = new Polyspline();
            poly.AddToTail(l1);
            poly.AddToTail(l2);
            poly.AddToTail(l3);
            poly.AddToTail(l4);
            poly.AddToTail(l5);
            poly.AddToTail(l6);
            poly.AddToTail(l7);
            poly.AddToTail(l8);
            poly.CloseFigure();
            Polyspline poly1 = new Polyspline();
            Rendering.FillGeometryPrimitive(engine, poly);
            Rendering.DrawGeometryPrimitive(engine, poly);
            Rendering.DrawGeometryPrimitive(engine, poly1);
            // Draw the flights - our symbol will have 12 flights on it.
            MeasurementUnit flight = (dy - 2 * dx3) / 12;
            double slope = 0.45;
            Polyspline ps = new Polyspline();
            int LR = -1;
            ptCurr.X = loc.X + dx3 + dx3 * (slope / 2);
            ptCurr.Y = loc.Y + dy - dx3;
            for (int i = 1; i < 13; i++)
            {
                if (LR < 0)
                {
                    ptNext.Y = ptCurr.Y - flight;
                    ptNext.X = ptCurr.X + dx3 * (1 - slope);
                }
                else
                {
                    ptNext.Y = ptCurr.Y - flight;
                    ptNext.X = ptNext.X - dx3 * (1 - slope);
                }
                l1 = new Line(ptCurr, ptNext);
                ps.AddToTail(l1);
                ptCurr = ptNext;
                LR = -LR;
            }
            Rendering.DrawGeometryPrimitive(engine, ps);
        }
        /// <summary>
        /// Called when the element has been added to a diagram.
        /// </summary>
        /// <remarks>
        /// Derived class should call the base class implementation first.
        /// </remarks>
        #region Overrides

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            // Only a size still held in display units is replaced, with 2.5 m by 2 m. A size
            // already in measured units is kept.
            if (Size.GetUnitType() == MeasurementUnitType.Display)
            {
                this.Size = new Size2D(
               (IMeasurementUnit)new MeasurementUnit(2.5, MeasurementUnitType.Meter),
               (IMeasurementUnit)new MeasurementUnit(2, MeasurementUnitType.Meter)
                );
            }
            // Ports are placed after any resize because their offsets are computed from the
            // bounding rectangle.
            this.PositionConnectionPoints();
            this.ColorAllConnectionPoints();
            this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
        }

        #endregion
        #region InterfaceOverrides
        /// <summary>
        /// Browsable(false) hides these fixed labels from the property grid.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string FriendlyProcessName { get { return "Screw Conveyor Elevator"; } }
        [System.ComponentModel.Browsable(false)]
        public override string FriendlyFullProcessName { get { return "Screw Conveyor Elevator"; } }

        [System.ComponentModel.Browsable(false)]
        public override string EquipmentCode { get { return "CVE"; } }

        /// <summary>
        /// Only runs when an Inlet port exists. Block mode uses the base block layout. Otherwise,
        /// offsets come from the rectangle's width and height.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            if (ConnectionPoints.Contains("Inlet"))
            {
                if (this.DrawAsBlock)
                {
                    this.PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    MeasurementUnit dx, dy;
                    dx = this.BoundingRectangle.Right - this.BoundingRectangle.Left;
                    dy = this.BoundingRectangle.Bottom - this.BoundingRectangle.Top;
                    Point2D bottony = new Point2D();
                    // dx/6 is the horizontal middle of the left third, where the feed spout is,
                    // and dy-dx/3 is the spout's upper edge. For 0.75 x 2 m, this gives (0.125,
                    // 1.75).
                    bottony.X = dx / 6;
                    bottony.Y = dy - dx / 3;
                    if (ConnectionPoints.Contains("Inlet"))
                    {
                        ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.AtPosition;
                        ConnectionPoints["Inlet"].Offset = (Point2DExtended)(bottony);
                    }
                    // The outlet uses the inlet offset negated, (-0.125, -1.75) for the default
                    // size, taken against the Bottom anchor instead of AtPosition.
                    bottony.X = -dx / 6;
                    bottony.Y = -(dy - dx / 3);
                    if (ConnectionPoints.Contains("Outlet"))
                    {
                        // The outlet is checked separately because an element can have an Inlet
                        // without an Outlet. Its stream gets a fixed product name.
                        ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Bottom;
                        ConnectionPoints["Outlet"].Offset = (Point2DExtended)(bottony);
                        this.ConnectionPoints["Outlet"].Product = "Screw Elevator Discharge";
                    }
                }
            }
        }
        #endregion
    }
    #endregion
}
