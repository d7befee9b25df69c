/*
 * Defines a circular furnace diagram element that draws a rounded body crossed by three dark
 * vertical bars and lays out its connection points. Along the way it renames "Outlet" to "Metal"
 * and "Outlet2" to "Slag". Adding the element to a diagram does the Outlet rename first, replaces
 * a pixel size with 1 by 1 inch, positions and colors the points, and finally moves the equipment
 * tag to bottom center. Later size changes switch a pixel size to inches. Serialization writes and
 * reads a version marker after the base data, and the two must match.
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
    [CustomElementType("FurnaceCircular", "Morgan", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class FurnaceCircular : ValtevoBase, IProcessUnit, IDataPointContainer, IControllerPointContainer, IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
    {
        public FurnaceCircular()
            : base()
        {
            // Square 2 by 2 inch default; all symbol parts and offsets are fractions of this
            // rectangle.
            this.Size = new Size2D(new MeasurementUnit(2.0f, MeasurementUnitType.Inch), new MeasurementUnit(2.0f, MeasurementUnitType.Inch));
        }

        [Description("Constructor.")]
        protected FurnaceCircular(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        #region Serialization virtual implementation
        #region Object info
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            // Must match the version ReadVersion expects in DeserializeObjectInfo, and is written
            // after the base data.
            archive.WriteVersion(2, 0, 0, 7);

        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {

            base.DeserializeObjectInfo(archive);

            // Reads in the same order SerializeObjectInfo writes.
            archive.ReadVersion(2, 0, 0, 7);
        }
        #endregion

        #endregion

        #region cloning
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // No fields of its own to copy, so cloning relies on the base alone.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        #endregion

        #region Standard Property implementation

        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is drawn only for the standard selection; other selections show only the
            // base drawing.
            if (this.DrawingSelection == eDrawingSelection.Standard)
            {
                this.DrawSymbol(engine);
            }

            base.DrawShape(engine);

            return;
        }

        /// <summary>
        /// The body is a closed path from 55% of the height down to the bottom, with a half-ellipse
        /// in the bottom quarter. For 2 by 2 inch, the body top is 1.1 in below the element top and
        /// the arc box spans 1.5 to 2.0 in.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D pnt = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit width;
            MeasurementUnit length;

            width = BoundingRectangle.Width; length = BoundingRectangle.Height;

            // The arc's box is the full width by the bottom quarter of the height; starting at 180
            // degrees with a -180 sweep takes half of that ellipse.
            Arc arc = new Arc(new Rectangle2D(BoundingRectangle.Left, BoundingRectangle.Top + length * 0.75, width, length * 0.25), 180, -180);
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Point2D p3 = new Point2D();
            Point2D p4 = new Point2D();
            // p1 to p4 trace the right edge upward from 75% to 55%, the top edge leftward, and the
            // left edge back down to 75%, where the arc box begins.
            p1.X = pnt.X + width * 1f;
            p1.Y = pnt.Y + length * 0.75;
            p2.X = pnt.X + width * 1f;
            p2.Y = pnt.Y + length * 0.55;
            p3.X = pnt.X + width * 0f;
            p3.Y = pnt.Y + length * 0.55;
            p4.X = pnt.X + width * 0f;
            p4.Y = pnt.Y + length * 0.75;
            Line line1 = new Line(p1, p2);
            Line line2 = new Line(p2, p3);
            Line line3 = new Line(p3, p4);

            // The arc goes at the head and the lines at the tail in order, so the path runs arc,
            // p1 to p2, p2 to p3, p3 to p4; CloseFigure joins the end back to the start so the
            // shape can be filled.
            Polyspline pspline = new Polyspline();
            pspline.AddToHead(arc);
            pspline.AddToTail(line1);
            pspline.AddToTail(line2);
            pspline.AddToTail(line3);
            pspline.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, pspline);
            Rendering.DrawGeometryPrimitive(engine, pspline);

            // Three bars 10% wide at 15%, 45% and 75% of the width run from the top to 75% of the
            // height, overlapping the body between 55% and 75%; they are drawn after the body, so
            // they cover it there.
            Rectangle2D rect1 = new Rectangle2D(BoundingRectangle.Left + width * 0.15, BoundingRectangle.Top, width * 0.1, length * 0.75);
            Rectangle2D rect2 = new Rectangle2D(BoundingRectangle.Left + width * 0.45, BoundingRectangle.Top, width * 0.1, length * 0.75);
            Rectangle2D rect3 = new Rectangle2D(BoundingRectangle.Left + width * 0.75, BoundingRectangle.Top, width * 0.1, length * 0.75);

            // A copy of the element's style, recolored dark gray for fill and outline, is set on
            // the engine for the bars only; the body above used the style already in effect, and
            // the using block disposes the copy afterward.
            using (Style style = new Style())
            {
                this.Style.CopyValue(style);
                style.FillProperties.Color = Color.DarkGray;
                style.OutlineProperties.Color = Color.DarkGray;
                engine.Graphics.SetStyle(style);

                Rendering.FillGeometryPrimitive(engine, rect1);
                Rendering.FillGeometryPrimitive(engine, rect2);
                Rendering.FillGeometryPrimitive(engine, rect3);
                Rendering.DrawGeometryPrimitive(engine, rect1);
                Rendering.DrawGeometryPrimitive(engine, rect2);
                Rendering.DrawGeometryPrimitive(engine, rect3);
            }


        }

        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);
            // After the base handles the change, a pixel-unit size is switched to inches so the
            // fractional offsets stay in inches.
            if (this.Size.GetUnitType() == MeasurementUnitType.Pixel)
            {
                this.Size.SetUnitType(MeasurementUnitType.Inch);
            }

            return;
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            // The rename comes before PositionConnectionPoints, which looks the point up only
            // under "Metal".
            this.ReplaceConnectionPointName("Outlet", "Metal");

            if (this.Size.GetUnitType() == MeasurementUnitType.Pixel)
            {
                // A pixel size becomes 1 by 1 inch, not the 2 by 2 default, before the points are
                // positioned from it.
                this.Size = new Size2D(new MeasurementUnit(1.0f, MeasurementUnitType.Inch), new MeasurementUnit(1.0f, MeasurementUnitType.Inch));
            }

            this.PositionConnectionPoints();
            this.ColorAllConnectionPoints();


            // Set on every add to the diagram, whatever position the tag held before.
            this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;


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
                // Events fire and a repaint is requested only when the value actually changes.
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
            get { return "Circular Furnace"; }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Circular Furnace"; }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get { return "FNC"; }
        }

        #endregion

        #region specific for class
        protected override void PositionConnectionPoints()
        {
            // Layout runs only when "Inlet" exists; without it no point is moved, renamed or
            // removed. Block mode uses the base block layout instead.
            if (ConnectionPoints.Contains("Inlet"))
            {
                if (this.DrawAsBlock == true)
                {
                    this.PositionConnectionPointsDrawAsABlock();
                    return;
                }

                MeasurementUnit height;
                Point2D offset = new Point2D();

                height = this.BoundingRectangle.Height;

                if (ConnectionPoints.Contains("Inlet"))
                {
                    // The shared offset object is reset for each point. Inlet sits -0.45 of the
                    // height from the bottom anchor, -0.9 in for a 2 inch height, with no
                    // horizontal shift.
                    offset.Y = new MeasurementUnit(0, MeasurementUnitType.Inch);
                    offset.X = new MeasurementUnit(0, MeasurementUnitType.Inch);
                    offset.Y = offset.Y + -0.45 * height;

                    ConnectionPoints["Inlet"].Offset = new Point2DExtended(offset);
                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Bottom;
                }

                if (ConnectionPoints.Contains("Vent"))
                {
                    offset.Y = new MeasurementUnit(0, MeasurementUnitType.Inch);
                    offset.X = new MeasurementUnit(0, MeasurementUnitType.Inch);
                    // Vent uses the same -0.45 height offset but from the top anchor, so the two
                    // points sit on opposite faces.
                    offset.Y = offset.Y + -0.45 * height;
                    ConnectionPoints["Vent"].Offset = new Point2DExtended(offset);
                    ConnectionPoints["Vent"].PositionType = ElementPointPositionType.Top;
                    ConnectionPoints["Vent"].Product = "Furnace Off-gases";
                }

                if (ConnectionPoints.Contains("Inlet2"))
                {
                    // Inlet2 sits on the right anchor with no offset.
                    offset.Y = new MeasurementUnit(0, MeasurementUnitType.Inch);
                    offset.X = new MeasurementUnit(0, MeasurementUnitType.Inch);
                    ConnectionPoints["Inlet2"].Offset = new Point2DExtended(offset);
                    ConnectionPoints["Inlet2"].PositionType = ElementPointPositionType.Right;
                }

                if (ConnectionPoints.Contains("Metal"))
                {
                    offset.Y = new MeasurementUnit(0, MeasurementUnitType.Inch);
                    offset.X = new MeasurementUnit(0, MeasurementUnitType.Inch);
                    // Metal is -0.25 of the height from the top anchor, -0.5 in at 2 inches tall.
                    offset.Y = offset.Y + -0.25 * height;
                    ConnectionPoints["Metal"].PositionType = ElementPointPositionType.Top;
                    ConnectionPoints["Metal"].Offset = new Point2DExtended(offset);
                    ConnectionPoints["Metal"].Product = "Furnace Product";
                }

                if (ConnectionPoints.Contains("Outlet2"))
                {
                    // The point is held in con before the rename, and Product is set through that
                    // reference afterward; its offset is -0.35 of the height from the top, -0.7 in
                    // at 2 inches. The inner Contains check is already true when it runs.
                    ConnectionPoint con = ConnectionPoints["Outlet2"];
                    offset.Y = new MeasurementUnit(0, MeasurementUnitType.Inch);
                    offset.X = new MeasurementUnit(0, MeasurementUnitType.Inch);
                    offset.Y = offset.Y + -0.35 * height;
                    con.PositionType = ElementPointPositionType.Top;
                    con.Offset = new Point2DExtended(offset);

                    if (ConnectionPoints.Contains("Outlet2"))
                    {
                        this.ReplaceConnectionPointName("Outlet2", "Slag");
                    }
                    con.Product = "Slag";
                }

                // A "Gas In" point is removed whenever it is present.
                if (ConnectionPoints.Contains("Gas In"))
                {
                    ConnectionPoint con = ConnectionPoints["Gas In"];
                    ConnectionPoints.Remove(con);
                }
            }
        }
        #endregion
    }
}
