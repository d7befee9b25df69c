/*
 * Defines a chute process unit that a flowsheet diagram draws and connects. It starts at 1 m by 1
 * m, and its size is moved back to meters whenever it has display units. In the Standard drawing
 * selection it draws two mirrored bent walls before the base drawing runs. When it is added to a
 * diagram, its inlet and outlet points are placed and its outlet is labelled as chute discharge.
 * Serialization adds only a version marker after the base data.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// The PFDChuteClass class summary.
    /// </summary>
    [CustomElementType("Chute", "Syterix", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class Chute : PumpBase, IProcessUnit, IControllerPointContainer, IDataPointContainer, IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
    {
        // CONSTRUCTION ---------------------------------------------------------------------

        // [PUBLIC] Constructor.
        //
        public Chute()
        {
            // A new chute starts at a fixed 1 m square in real units rather than display units.
            Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Meter), new MeasurementUnit(1, MeasurementUnitType.Meter));
        }

        [Description("Constructor.")]
        protected Chute(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // The base data is written first and the version marker after it.
            // DeserializeObjectInfo reads them in the same order with the same four numbers, so
            // both methods must change together.
            archive.WriteVersion(2, 0, 0, 7);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // This must follow the base read so the archive position lines up with what
            // SerializeObjectInfo wrote.
            archive.ReadVersion(2, 0, 0, 7);
        }

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        // DRAW ---------------------------------------------------------------------

        // [PROTECTED] Draws shape for the element.
        //
        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is drawn only for the Standard selection, and before the base drawing, so
            // the base output is rendered over it.
            if (DrawingSelection == eDrawingSelection.Standard)
                DrawSymbol(engine);

            base.DrawShape(engine);
        }

        /// <summary>
        /// Builds two open polysplines from the bounding rectangle. For a rectangle at (0,0) that
        /// is 1 wide and 1 high, the left wall runs from (0,0) to (0.25,0.5), then straight down to
        /// (0.25,1). The right wall runs from (1,0) to (0.75,0.5), then down to (0.75,1).
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D unit1pt = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit height = BoundingRectangle.Bottom - BoundingRectangle.Top;
            MeasurementUnit width = BoundingRectangle.Right - BoundingRectangle.Left;
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();

            p1.X = unit1pt.X;
            p1.Y = unit1pt.Y;
            p2.X = unit1pt.X + width * 0.25;
            p2.Y = unit1pt.Y + height / 2;

            Line l1 = new Line(p1, p2);

            // The second segment starts where the first one ended and keeps the same X, so it
            // drops vertically to the bottom edge.
            p1.X = p2.X;
            p1.Y = p2.Y;
            p2.X = p1.X;
            p2.Y = unit1pt.Y + height;

            Line l2 = new Line(p1, p2);

            Polyspline ch = new Polyspline();

            ch.AddToTail(l1);
            ch.AddToTail(l2);

            Rendering.FillGeometryPrimitive(engine, ch);
            Rendering.DrawGeometryPrimitive(engine, ch);

            // The right wall mirrors the left one, measured inward from the right edge by a
            // quarter of the width.
            p1.X = unit1pt.X + width;
            p1.Y = unit1pt.Y;
            p2.X = unit1pt.X + width - width * 0.25;
            p2.Y = unit1pt.Y + height / 2;

            Line l3 = new Line(p1, p2);

            p1.X = p2.X;
            p1.Y = p2.Y;
            p2.X = unit1pt.X + width - width * 0.25;
            p2.Y = unit1pt.Y + height;

            Line l4 = new Line(p1, p2);

            Polyspline chu = new Polyspline();

            chu.AddToTail(l3);
            chu.AddToTail(l4);

            Rendering.FillGeometryPrimitive(engine, chu);
            Rendering.DrawGeometryPrimitive(engine, chu);
        }

        // REQUESTED EVENTS ---------------------------------------------------------------------

        // [PROTECTED OVERRIDE] Responds to a size position change.
        //
        protected override void OnSizePositionChanged(System.EventArgs e)
        {
            base.OnSizePositionChanged(e);

            // Size changes can leave the size in display units, so it is switched back to meters
            // to keep the chute in physical units.
            if (Size.GetUnitType() == MeasurementUnitType.Display)
                Size.SetUnitType(MeasurementUnitType.Meter);
        }

        // [PROTECTED OVERRIDE] Action to take when added to a Diagram.
        //
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            // Connection points are positioned before any size reset and before coloring, so that
            // ColorAllConnectionPoints works on points that are already placed.
            PositionConnectionPoints();

            if (Size.GetUnitType() == MeasurementUnitType.Display)
                Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Meter), new MeasurementUnit(1, MeasurementUnitType.Meter));

            ColorAllConnectionPoints();
        }

        // CYCAD ELEMENT  ---------------------------------------------------------------------

        [Category("Process Unit"),
        Description("The equipment number or tag."),
        CycadElement]
        public new EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            get { return base.EquipmentTagAndPosition; }
            set
            {
                // Events are raised and the chute is redrawn only when the value compares unequal.
                // Listeners get the changing event before the base value is replaced and the
                // changed event after the redraw is requested.
                if ((EquipmentTagAndPosition) != (value))
                {
                    RaisePropertyChangingEvent("EquipmentTagAndPosition", false);
                    base.EquipmentTagAndPosition = value;
                    Invalidate();
                    RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
                }
            }
        }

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
            // Nothing is positioned unless an "Inlet" point exists. In block mode the shared block
            // layout is used; otherwise the inlet goes on the left, and any outlet goes on the
            // right, named "Chute Discharge".
            if (ConnectionPoints.Contains("Inlet"))
            {
                if (DrawAsBlock == true)
                    PositionConnectionPointsDrawAsABlock();
                else
                {
                    if (ConnectionPoints.Contains("Inlet"))
                        ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Left;

                    if (ConnectionPoints.Contains("Outlet"))
                    {
                        ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Right;
                        ConnectionPoints["Outlet"].Product = "Chute Discharge";
                    }
                }
            }
        }
    }
}
