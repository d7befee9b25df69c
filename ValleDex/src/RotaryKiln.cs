/*
 * Defines a rotary kiln element for a process flowsheet diagram. It gives the element a default
 * physical size in meters and writes a version marker when serialized. It paints a kiln symbol
 * inside its bounding rectangle and places its named connection points as fractions of that
 * rectangle. Drawing goes from DrawShape into DrawSymbol before the base drawing, but only for the
 * standard drawing selection. When the element joins a diagram or changes size or position, a size
 * still in display units is moved to meters. On joining, the connection points are positioned and
 * then colored.
 */
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;
using System;
using System.ComponentModel;
using System.Drawing;

namespace ValleDex
{
    /// <summary>
    /// The attributes register the kiln as a custom element type and attach a type converter for
    /// it.
    /// </summary>
    [CustomElementType("RotaryKiln", "Jordan", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class RotaryKiln : ValtevoBase, IProcessUnit, IControllerPointContainer,
                                                 IDataPointContainer, IDesignPointContainer,
                                                 IProcessUnitResults,
                                                 IProcessUnitDynamic
    {
        public RotaryKiln()
        {
            // New kilns start at 4.5 m by 1.5 m, a three-to-one body that DrawSymbol and
            // PositionConnectionPoints scale against.
            Size = new Size2D(new MeasurementUnit(4.5, MeasurementUnitType.Meter), new MeasurementUnit(1.5, MeasurementUnitType.Meter));
        }

        #region Constructors
        /// <summary>
        /// Used when restoring from an archive; unlike the public constructor it sets no default
        /// size and leaves Size to the base constructor.
        /// </summary>
        [Description("Constructor.")]
        protected RotaryKiln
        (
            StructuredDeserializationArchive archive
        )
            : base(archive)
        {
        }
        #endregion

        #region Serialize / Deserialize /Clone
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo
        (
            StructuredSerializationArchive archive
        )
        {
            // Serialize the fundamental items.
            base.SerializeObjectInfo(archive);

            // Process the version for this type.
            archive.WriteVersion(2, 0, 0, 7);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo
        (
            StructuredDeserializationArchive archive
        )
        {
            // Deserialize the items from DorvoTec
            base.DeserializeObjectInfo(archive);

            // Process the version for this type.
            archive.ReadVersion(2, 0, 0, 7);
        }

        /// <summary>
        /// The kiln adds no fields of its own, so cloning is left entirely to the base.
        /// </summary>
        protected override void CloneInternals
        (
            BaseObject shallowCopy,
            bool resetNontransferableData
        )
        {
            // Clone.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #endregion

        #region Overrides
        protected override void DrawShape(IRenderEngine engine)
        {
            // The kiln symbol appears only in the standard drawing selection, while the base
            // drawing runs afterward in every case.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }

            base.DrawShape(engine);
        }

        /// <summary>
        /// Paints the body as the filled and outlined bounding rectangle, then six full-width
        /// horizontal lines, then three feet. Each shape is filled before it is outlined so the
        /// outline stays visible, and the feet come last so they cover the body lines where they
        /// overlap.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            // New draw block
            Point2D upperPoint = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit width = base.BoundingRectangle.Width;
            MeasurementUnit height = base.BoundingRectangle.Height;
            // Only the left, right, top and bottom coordinates of these corners are read below.
            Point2D pUL = new Point2D();
            pUL.Y = BoundingRectangle.Top;
            pUL.X = BoundingRectangle.Left;
            Point2D pUR = new Point2D();
            pUR.Y = BoundingRectangle.Top;
            pUR.X = BoundingRectangle.Right;
            Point2D pLL = new Point2D();
            pLL.Y = BoundingRectangle.Bottom;
            pLL.X = BoundingRectangle.Left;
            Point2D pLR = new Point2D();
            pLR.Y = BoundingRectangle.Bottom;
            pLR.X = BoundingRectangle.Right;

            // Draw rotary kiln symbol
            Rendering.FillRectangle(engine, BoundingRectangle);
            Rendering.DrawRectangle(engine, BoundingRectangle);
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            // Each line spans the full width at a fraction of the height measured from Top: 0.1,
            // 0.2, 0.8 and 0.9 here, then 0.35 and 0.65 below. For the default 1.5 m height they
            // sit 0.15, 0.3, 1.2, 1.35, 0.525 and 0.975 m from Top.
            p1.Y = pUL.Y + (pLL.Y - pUL.Y) * 0.1;
            p1.X = pUL.X;
            p2.Y = p1.Y;
            p2.X = pUR.X;
            Line line1 = new Line(p1, p2);
            p1.Y = pUL.Y + (pLL.Y - pUL.Y) / 5;
            p1.X = pUL.X;
            p2.Y = p1.Y;
            p2.X = pUR.X;
            Line line2 = new Line(p1, p2);
            p1.Y = pUL.Y + (pLL.Y - pUL.Y) / 5 * 4;
            p1.X = pUL.X;
            p2.Y = p1.Y;
            p2.X = pUR.X;
            Line line3 = new Line(p1, p2);
            p1.Y = pUL.Y + (pLL.Y - pUL.Y) * 0.9;
            p1.X = pUL.X;
            p2.Y = p1.Y;
            p2.X = pUR.X;
            Line line4 = new Line(p1, p2);

            // One tenth times 3.5 is 0.35 of the height, and with 6.5 below it gives 0.65, a pair
            // centered about the middle.
            p1.Y = pUL.Y + (pLL.Y - pUL.Y) / 10 * 3.5;
            p1.X = pUL.X;
            p2.Y = p1.Y;
            p2.X = pUR.X;
            Line line5 = new Line(p1, p2);
            p1.Y = pUL.Y + (pLL.Y - pUL.Y) / 10 * 6.5;
            p1.X = pUL.X;
            p2.Y = p1.Y;
            p2.X = pUR.X;
            Line line6 = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, line1);
            Rendering.DrawGeometryPrimitive(engine, line2);
            Rendering.DrawGeometryPrimitive(engine, line3);
            Rendering.DrawGeometryPrimitive(engine, line4);
            Rendering.DrawGeometryPrimitive(engine, line5);
            Rendering.DrawGeometryPrimitive(engine, line6);

            // Draw  "feet"
            MeasurementUnit boundHeight = BoundingRectangle.Bottom - BoundingRectangle.Top;
            // Feet are one tenth of the height long and one tenth of the width wide; for 4.5 by
            // 1.5 m that gives 0.15 m and 0.45 m.
            MeasurementUnit leglength = boundHeight * 0.1;
            MeasurementUnit legWidth = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.1;

            // Each foot starts one leg length before Top and is two leg lengths taller than the
            // body, so it sticks out past both long edges. The three feet span 10 to 20, 80 to 90
            // and 45 to 55 percent of the width, which for the default size places them at Left
            // plus 0.45, 3.6 and 2.025 m.
            Rectangle2D foot1 = new Rectangle2D(upperPoint.X + legWidth, upperPoint.Y - leglength, legWidth, boundHeight + 2 * leglength);
            Rendering.FillRectangle(engine, foot1);
            Rendering.DrawRectangle(engine, foot1);
            Rectangle2D foot2 = new Rectangle2D(upperPoint.X + width - 2 * legWidth, upperPoint.Y - leglength, legWidth, boundHeight + 2 * leglength);
            Rendering.FillRectangle(engine, foot2);
            Rendering.DrawRectangle(engine, foot2);
            Rectangle2D foot3 = new Rectangle2D(upperPoint.X + (width / 2) - (0.5 * legWidth), upperPoint.Y - leglength, legWidth, boundHeight + 2 * leglength);
            Rendering.FillRectangle(engine, foot3);
            Rendering.DrawRectangle(engine, foot3);
        }

        protected override void OnSizePositionChanged
        (
            EventArgs e
        )
        {
            // Setup the base.
            base.OnSizePositionChanged(e);
            // Keeps the size in meters: after a size or position change, a size in display units
            // has its unit type set to Meter.
            if (Size.GetUnitType() == MeasurementUnitType.Display)
                Size.SetUnitType(MeasurementUnitType.Meter);
        }

        protected override void OnAddToDiagram
        (
            Document document
        )
        {
            base.OnAddToDiagram(document);
            // A kiln added with a display-unit size is reset to 1 m by 1 m, not to the 4.5 by 1.5
            // m default; connection points are placed before they are colored.
            if (Size.GetUnitType() == MeasurementUnitType.Display)
                Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Meter), new MeasurementUnit(1, MeasurementUnitType.Meter));
            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }
        #endregion

        #region IProcessUnit Members
        [Description("The equipment number or tag.")]
        [CycadElement]
        [Category("Process Unit")]
        public new EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            get
            {
                return base.EquipmentTagAndPosition;
            }
            set
            {
                // Casting to object makes this a reference comparison, so assigning the same
                // instance raises no events and no redraw. A different instance raises changing,
                // is stored, invalidates the element so it redraws, and then raises changed, in
                // that order.
                if ((base.EquipmentTagAndPosition as Object) != (value as Object))
                {
                    RaisePropertyChangingEvent("EquipmentTagAndPosition", false);
                    base.EquipmentTagAndPosition = value;
                    Invalidate();
                    RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
                }
            }
        }
        #endregion

        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
               return "Rotary Kiln";
            }
        }
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
              return "Rotary Kiln";
            }
        }
        [Browsable(false)]
        public override string EquipmentCode
        {
            // A fixed code reported for every kiln, whatever its tag.
            get { return "RST"; }
        }

        protected override void PositionConnectionPoints()
        {
            // Placement runs only when an Inlet point exists; with block drawing it hands off to
            // PositionConnectionPointsDrawAsABlock instead.
            if (ConnectionPoints.Contains("Inlet"))
            {
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    MeasurementUnit width = base.BoundingRectangle.Width;
                    MeasurementUnit height = base.BoundingRectangle.Height;
                    Point2D point = new Point2D();
                    if (ConnectionPoints.Contains("Inlet"))
                    {
                        ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Edge;
                        // Every offset has a zero X and a Y that is a signed fraction of the
                        // height: Inlet 0.1, Gas In -0.2, Inlet2 0.2, Outlet 0.35 and Vent -0.35.
                        // At 1.5 m these are 0.15, -0.3, 0.3, 0.525 and -0.525 m. Inlet, Gas In
                        // and Inlet2 use edge positioning, while Outlet and Vent use top
                        // positioning.
                        point.X = width * 0;
                        point.Y = height * 0.1;
                        ConnectionPoints["Inlet"].Offset = (Point2DExtended)(point);
                    }
                    if (ConnectionPoints.Contains("Gas In"))
                    {
                        point.X = width * 0;
                        point.Y = -height * 0.2;
                        ConnectionPoints["Gas In"].Offset = (Point2DExtended)(point);
                        ConnectionPoints["Gas In"].PositionType = ElementPointPositionType.Edge;
                    }
                    if (ConnectionPoints.Contains("Inlet2"))
                    {
                        point.X = width * 0;
                        point.Y = height * 0.2;
                        ConnectionPoints["Inlet2"].Offset = (Point2DExtended)(point);
                        ConnectionPoints["Inlet2"].PositionType = ElementPointPositionType.Edge;
                    }
                    if (ConnectionPoints.Contains("Outlet"))
                    {
                        point.X = width * 0;
                        point.Y = height * 0.35;
                        ConnectionPoints["Outlet"].Offset = (Point2DExtended)(point);
                        ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Top;
                        ConnectionPoints["Outlet"].Product = "Kiln Discharge";
                    }
                    if (ConnectionPoints.Contains("Vent"))
                    {
                        point.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0;
                        point.Y = -height * 0.35;
                        ConnectionPoints["Vent"].Offset = (Point2DExtended)(point);
                        ConnectionPoints["Vent"].PositionType = ElementPointPositionType.Top;
                        ConnectionPoints["Vent"].Product = "Gas Out";
                    }
                }
            }
            // This runs in every case, including block drawing and a missing Inlet, and it runs
            // last. An existing Outlet therefore ends with the product RotaryKiln Product,
            // replacing the Kiln Discharge set above.
            if (ConnectionPoints.Contains("Outlet"))
                ConnectionPoints["Outlet"].Product = "RotaryKiln Product";
        }
    }
}
