/*
 * A smelter furnace element for a process diagram, built on ValtevoBase and the process-unit
 * interfaces it lists. It draws its own stepped outline with a hatched base band, but only in the
 * standard drawing selection, and the base shape is drawn after it. It keeps its size in meters by
 * correcting display-unit sizes when it is added to a diagram and after each move or resize. It
 * repositions connection points only in block mode. It stamps a fixed version around the base
 * serialized data.
 */
namespace ValleDex
{
    using IxdaLio.DrariRix;
    using IxdaLio.DrariRix.Geometry2D;
    using IxdaLio.DrariRix.Library;
    using IxdaLio.DrariRix.Measurement;
    using IxdaLio.Serialization;
    using DorvoTec;
    using System;
    using System.ComponentModel;
    using System.Drawing;

    [CustomElementType("FlashSmelter", "Dana", "Steady State"), TypeConverter(typeof(CycadElementTypeConverter))]
    internal class FlashSmelter : ValtevoBase, IProcessUnit, IControllerPointContainer, IDataPointContainer, IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
    {
        /// <summary>
        /// A new element starts at 3 m wide by 2 m high. OnAddToDiagram may still replace this if
        /// the size has turned into display units by then.
        /// </summary>
        public FlashSmelter()
        {
            this.Size = new Size2D(new MeasurementUnit(3, MeasurementUnitType.Meter), new MeasurementUnit(2.0, MeasurementUnitType.Meter));
        }

        /// <summary>
        /// Only delegates to the base, since this class declares no fields of its own to copy or
        /// reset.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        /// <summary>
        /// Builds a closed twelve-segment outline from fractions of the bounding rectangle,
        /// measured from its Left/Top corner. For a 3 m by 2 m box at (0, 0), the tall column runs
        /// from point2D4 (2.85, 1.5) up to point2D5 (2.85, 0). The shorter column's corner point2D9
        /// sits at (0.9, 0.3).
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D point2d = new Point2D(base.BoundingRectangle.Left, base.BoundingRectangle.Top);
            MeasurementUnit width = base.BoundingRectangle.Width;
            MeasurementUnit height = base.BoundingRectangle.Height;
            Point2D point2D = new Point2D();
            Point2D point2D2 = new Point2D();
            Point2D point2D3 = new Point2D();
            Point2D point2D4 = new Point2D();
            Point2D point2D5 = new Point2D();
            Point2D point2D6 = new Point2D();
            Point2D point2D7 = new Point2D();
            Point2D point2D8 = new Point2D();
            Point2D point2D9 = new Point2D();
            Point2D point2D10 = new Point2D();
            Point2D point2D11 = new Point2D();
            Point2D point2D12 = new Point2D();
            point2D.X = point2d.X + (width * 0.0);
            point2D.Y = point2d.Y + (height * 1.0);
            point2D2.X = point2d.X + (width * 1.0);
            point2D2.Y = point2d.Y + (height * 1.0);
            point2D3.X = point2d.X + (width * 1.0);
            point2D3.Y = point2d.Y + (height * 0.75);
            point2D4.X = point2d.X + (width * 0.95);
            point2D4.Y = point2d.Y + (height * 0.75);
            point2D5.X = point2d.X + (width * 0.95);
            point2D5.Y = point2d.Y + (height * 0.0);
            point2D6.X = point2d.X + (width * 0.7);
            point2D6.Y = point2d.Y + (height * 0.0);
            point2D7.X = point2d.X + (width * 0.7);
            point2D7.Y = point2d.Y + (height * 0.75);
            point2D8.X = point2d.X + (width * 0.3);
            point2D8.Y = point2d.Y + (height * 0.75);
            point2D9.X = point2d.X + (width * 0.3);
            point2D9.Y = point2d.Y + (height * 0.15);
            point2D10.X = point2d.X + (width * 0.075);
            point2D10.Y = point2d.Y + (height * 0.15);
            point2D11.X = point2d.X + (width * 0.075);
            point2D11.Y = point2d.Y + (height * 0.75);
            point2D12.X = point2d.X + (width * 0.0);
            point2D12.Y = point2d.Y + (height * 0.75);
            // Repeats point2D's coordinates, so the last segment returns to the first point and
            // the figure is closed before CloseFigure is called.
            Point2D end = new Point2D(point2d.X + (width * 0.0), point2d.Y + (height * 1.0));
            Line line = new Line(point2D, point2D2);
            Line line2 = new Line(point2D2, point2D3);
            Line line3 = new Line(point2D3, point2D4);
            Line line4 = new Line(point2D4, point2D5);
            Line line5 = new Line(point2D5, point2D6);
            Line line6 = new Line(point2D6, point2D7);
            Line line7 = new Line(point2D7, point2D8);
            Line line8 = new Line(point2D8, point2D9);
            Line line9 = new Line(point2D9, point2D10);
            Line line10 = new Line(point2D10, point2D11);
            Line line11 = new Line(point2D11, point2D12);
            Line line12 = new Line(point2D12, end);
            Polyspline polyspline = new Polyspline();
            polyspline.AddToHead(line);
            polyspline.AddToTail(line2);
            polyspline.AddToTail(line3);
            polyspline.AddToTail(line4);
            polyspline.AddToTail(line5);
            polyspline.AddToTail(line6);
            polyspline.AddToTail(line7);
            polyspline.AddToTail(line8);
            polyspline.AddToTail(line9);
            polyspline.AddToTail(line10);
            polyspline.AddToTail(line11);
            polyspline.AddToTail(line12);
            polyspline.CloseFigure();
            // Fills and outlines with whatever style the engine currently holds. The outline is
            // drawn again at the end so the hatched band does not cover it.
            Rendering.FillGeometryPrimitive(engine, polyspline);
            Rendering.DrawGeometryPrimitive(engine, polyspline);
            // A full-width band over the bottom eighth of the box. For a 2 m height it starts 1.75
            // m below Top and is 0.25 m tall.
            Rectangle2D rectangle2D = new Rectangle2D(base.BoundingRectangle.Left, base.BoundingRectangle.Top + (height * 0.875), width, height * 0.125);
            using (Style style = new Style())
            {
                // A transparent outline means only the hatched fill of the band shows.
                style.OutlineProperties.Color = Color.Transparent;
                style.FillProperties.Color = Color.White;
                style.FillProperties.EndColor = Color.LightGray;
                style.FillProperties.HatchType = HatchType.WideForwardDiagonalHatch;
                engine.Graphics.SetStyle(style);
                Rendering.FillGeometryPrimitive(engine, rectangle2D);
            }
            // Restores the element's own style after the temporary one has been disposed, so the
            // final outline pass and later drawing use it.
            engine.Graphics.SetStyle(this.Style);
            Rendering.DrawGeometryPrimitive(engine, polyspline);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // Reads the same 2, 0, 0, 7 version that SerializeObjectInfo writes after the base
            // data. The two methods must stay in step if either changes.
            archive.ReadVersion(2, 0, 0, 7);
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            // The custom symbol appears only in the Standard selection. base.DrawShape runs in
            // every case, after the symbol.
            if (base.DrawingSelection == eDrawingSelection.Standard)
            {
                this.DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            // A size in display units is replaced with 1 m by 1 m, not the 3 m by 2 m the
            // constructor sets. This happens before connection points are positioned, so they use
            // the corrected size.
            if (this.Size.GetUnitType() == MeasurementUnitType.Display)
            {
                this.Size = new Size2D(new MeasurementUnit(1.0, MeasurementUnitType.Meter), new MeasurementUnit(1.0, MeasurementUnitType.Meter));
            }
            this.PositionConnectionPoints();
            this.ColorAllConnectionPoints();
            // Places the equipment tag in the middle of the shape each time the element joins a
            // diagram.
            this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleCentre;
        }

        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);
            // Switches the size's unit type back to Meter after any move or resize, keeping the
            // element in meters.
            if (this.Size.GetUnitType() == MeasurementUnitType.Display)
            {
                this.Size.SetUnitType(MeasurementUnitType.Meter);
            }
        }

        [Category("Process Unit"), CycadElement, Description("The equipment number or tag.")]
        public EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            get
            {
                return base.EquipmentTagAndPosition;
            }
            set
            {
                // Assigning the same instance raises no events. Otherwise the order is: changing
                // event, store, redraw request, changed event.
                if (!object.ReferenceEquals(base.EquipmentTagAndPosition, value))
                {
                    base.RaisePropertyChangingEvent("EquipmentTagAndPosition", false);
                    base.EquipmentTagAndPosition = value;
                    base.Invalidate();
                    base.RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
                }
            }
        }

        /// <summary>
        /// A fixed equipment code, hidden from the property grid.
        /// </summary>
        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "FRF";
            }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Smelter Furnace";
            }
        }

        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return "Smelter Furnace";
            }
        }

        /// <summary>
        /// Deserialization constructor. All stored state is read by the base, since this class adds
        /// no fields.
        /// </summary>
        [Description("Constructor.")]
        protected FlashSmelter(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        protected override void PositionConnectionPoints()
        {
            // Connection points move only when an "Inlet" point exists and the element is drawn as
            // a block. In all other cases they stay where they are.
            if (base.ConnectionPoints.Contains("Inlet") && base.DrawAsBlock)
            {
                base.PositionConnectionPointsDrawAsABlock();
            }
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 7);
        }
    }
}
