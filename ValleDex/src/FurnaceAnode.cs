/*
 * Defines an anode furnace diagram element that draws its own symbol and places its connection
 * points as fractions of its bounding rectangle. A new instance starts at 2 by 1.25 inches. When
 * the element is added to a diagram, a size still in pixels becomes 1 by 1 inch before the
 * connection points are positioned and colored, so the offsets use the final size. DrawShape
 * paints the symbol before the base drawing, so base output lands on top. Serialization writes and
 * reads the same version marker after the base data, so the two methods must change together.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
    [CustomElementType("FurnaceAnode", "Morgan", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class FurnaceAnode : ValtevoBase, IProcessUnit, IDataPointContainer, IControllerPointContainer, IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
    {
        public FurnaceAnode()
            : base()
        {
            // Default 2 inch wide by 1.25 inch tall body; the symbol and every connection offset
            // scale from this rectangle, not from fixed distances.
            this.Size = new Size2D(new MeasurementUnit(2.0f, MeasurementUnitType.Inch), new MeasurementUnit(1.25f, MeasurementUnitType.Inch));
        }

        [Description("Constructor.")]
        protected FurnaceAnode(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        #region Serialization virtual implementation
        #region Object info
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            // Written after the base data, and must match the values ReadVersion expects in
            // DeserializeObjectInfo, or reading an archive written here will not line up.
            archive.WriteVersion(2, 0, 0, 7);

        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {

            base.DeserializeObjectInfo(archive);

            // Reads in the same order SerializeObjectInfo writes: base data first, then the
            // version marker.
            archive.ReadVersion(2, 0, 0, 7);
        }
        #endregion

        #endregion

        #region cloning
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // The class holds no fields of its own, so cloning only needs the base copy.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        #endregion

        #region Standard Property implementation

        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is drawn only for the standard drawing selection; any other selection
            // shows only what the base class draws.
            if (this.DrawingSelection == eDrawingSelection.Standard)
            {
                this.DrawSymbol(engine);
            }

            base.DrawShape(engine);

            return;
        }

        /// <summary>
        /// Every shape is a fraction of the bounding rectangle. For the default 2 by 1.25 inch
        /// size, the body starts 0.3125 in below the top and is 0.875 in tall, and the right strip
        /// is 0.3 in wide and full height.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D pnt = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit width;
            MeasurementUnit length;

            width = BoundingRectangle.Width; length = BoundingRectangle.Height;

            // Right-hand strip covering the last 15% of the width over the full height; it is
            // drawn last, so it covers the right end of the body.
            Rectangle2D rectRefl = new Rectangle2D(BoundingRectangle.Right - width * 0.15, BoundingRectangle.Top, width * 0.15, length);

            Rectangle2D rect = new Rectangle2D(BoundingRectangle.Left, BoundingRectangle.Top + length * 0.25, width, length * 0.7);
            // Two narrow bars, each 5% of the width, begin at 22.5% of the height, slightly above
            // the body top at 25%, and reach 97.5%. One sits 5% in from the left and the other
            // ends 20% in from the right.
            Rectangle2D rect1 = new Rectangle2D(pnt.X + width * 0.05, BoundingRectangle.Top + length * 0.225, width * 0.05, length * 0.75);
            Rectangle2D rect2 = new Rectangle2D(BoundingRectangle.Right - width * 0.25, BoundingRectangle.Top + length * 0.225, width * 0.05, length * 0.75);
            Point2D start = new Point2D();
            Point2D end = new Point2D();

            // Each shape is filled and then outlined, so its edge stays visible over its own fill;
            // later shapes paint over earlier ones.
            Rendering.FillGeometryPrimitive(engine, rect);
            Rendering.DrawGeometryPrimitive(engine, rect);
            Rendering.FillGeometryPrimitive(engine, rect1);
            Rendering.DrawGeometryPrimitive(engine, rect1);
            Rendering.FillGeometryPrimitive(engine, rect2);
            Rendering.DrawGeometryPrimitive(engine, rect2);
            Rendering.FillGeometryPrimitive(engine, rectRefl);
            Rendering.DrawGeometryPrimitive(engine, rectRefl);
            // Draws 15 short horizontal ticks across the left bar, from 5% to 10% of the width,
            // spaced length*0.75/15 apart from the bar's top; for a 1.25 in height that spacing is
            // 0.0625 in, and i stops at 14, so no tick is drawn on the bar's bottom edge.
            for (int i = 0; i < 15; i++)
            {
                start.X = pnt.X + 0.05 * width;
                start.Y = pnt.Y + length * 0.225 + (double)i * length * 0.75 / 15;
                end.X = pnt.X + width * 0.1;
                end.Y = start.Y;
                Line line = new Line(start, end);
                Rendering.DrawGeometryPrimitive(engine, line);
            }
        }

        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);
            // After the base handles the change, a size held in pixels is switched to inches so
            // later fractional offsets stay in inch units.
            if (this.Size.GetUnitType() == MeasurementUnitType.Pixel)
            {
                this.Size.SetUnitType(MeasurementUnitType.Inch);
            }

            return;
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            // A size still in pixels is replaced by 1 by 1 inch, not the constructor's 2 by 1.25;
            // this must run before PositionConnectionPoints, because the offsets are fractions of
            // the current rectangle.
            if (this.Size.GetUnitType() == MeasurementUnitType.Pixel)
            {
                this.Size = new Size2D(new MeasurementUnit(1.0f, MeasurementUnitType.Inch), new MeasurementUnit(1.0f, MeasurementUnitType.Inch));
            }

            this.PositionConnectionPoints();
            this.ColorAllConnectionPoints();

            return;
        }

        #endregion

        #region IProcess implementation

        [Category("Process Unit"), Description("The equipment number or tag.")]
        [CycadElementAttribute]
        public new EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            get { return base.EquipmentTagAndPosition; }
            set
            {
                // Nothing is raised or repainted when the same value is assigned; otherwise
                // changing is raised before the assignment, and changed is raised after the
                // repaint request.
                if (base.EquipmentTagAndPosition != value)
                {
                    this.RaisePropertyChangingEvent("EquipmentTagAndPosition");

                    base.EquipmentTagAndPosition = value;
                    this.Invalidate();
                    this.RaisePropertyChangedEvent("EquipmentTagAndPosition");
                }
            }
        }

        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Anode Furnace"; }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Anode Furnace"; }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get { return "FNA"; }
        }

        #endregion

        #region specific for class
        /// <summary>
        /// Layout runs only when an "Inlet" point exists; without it, nothing here happens,
        /// including the removal of Outlet2 and Inlet2. In block mode the base block layout is used
        /// and the rest is skipped.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            if (ConnectionPoints.Contains("Inlet"))
            {
                if (this.DrawAsBlock == true)
                {
                    this.PositionConnectionPointsDrawAsABlock();
                    return;
                }

                MeasurementUnit height;
                MeasurementUnit width;
                Point2D offset = new Point2D();

                height = this.BoundingRectangle.Height;
                width = this.BoundingRectangle.Width;

                if (ConnectionPoints.Contains("Inlet"))
                {
                    // The same offset object is reused for each point, so both coordinates are
                    // reset to zero inches first. For 2 by 1.25 inch, Inlet sits 0.85 in across
                    // and 0.3125 in down from the center anchor.
                    offset.Y = new MeasurementUnit(0, MeasurementUnitType.Inch);
                    offset.X = new MeasurementUnit(0, MeasurementUnitType.Inch);
                    offset.Y = offset.Y + 0.25 * height;
                    offset.X = offset.X + 0.425 * width;
                    ConnectionPoints["Inlet"].Offset = new Point2DExtended(offset);
                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Center;
                }

                if (ConnectionPoints.Contains("Outlet"))
                {
                    offset.Y = new MeasurementUnit(0, MeasurementUnitType.Inch);
                    offset.X = new MeasurementUnit(0, MeasurementUnitType.Inch);
                    // Outlet is anchored at the bottom and nudged by -0.05 of the height (-0.0625
                    // in at 1.25 in tall), at the same 0.425 width offset as Inlet.
                    offset.Y = offset.Y + -0.05 * height;
                    offset.X = offset.X + 0.425 * width;
                    ConnectionPoints["Outlet"].Offset = new Point2DExtended(offset);
                    ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Bottom;
                    ConnectionPoints["Outlet"].Product = "Furnace Product";
                }

                if (ConnectionPoints.Contains("Vent"))
                {
                    offset.Y = new MeasurementUnit(0, MeasurementUnitType.Inch);
                    offset.X = new MeasurementUnit(0, MeasurementUnitType.Inch);
                    // Vent uses only a horizontal shift of -0.075 of the width, -0.15 in for a 2
                    // inch width, from the left anchor.
                    offset.X = offset.X + -0.075 * width;

                    ConnectionPoints["Vent"].Offset = new Point2DExtended(offset);
                    ConnectionPoints["Vent"].PositionType = ElementPointPositionType.Left;
                    ConnectionPoints["Vent"].Product = "Furnace Off-gas";
                }

                // Outlet2 and Inlet2 are removed whenever they are present, so after layout this
                // unit has neither.
                if (ConnectionPoints.Contains("Outlet2"))
                {
                    ConnectionPoint con = ConnectionPoints["Outlet2"];
                    ConnectionPoints.Remove(con);
                }

                if (ConnectionPoints.Contains("Inlet2"))
                {
                    ConnectionPoint con = ConnectionPoints["Inlet2"];
                    ConnectionPoints.Remove(con);
                }
            }
        }
        #endregion
    }
}
