using System;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// Element drawn as two square cells side by side with a bar at each end and a line along the
    /// bottom, kept in meters, with Feed, Tailings and Concentrate connection points placed from
    /// its bounding rectangle.
    /// </summary>
    [CustomElementType("FlotationCellBank2", "Syterix", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    class FlotationCellBank2 : FlotationBase
    {
        /// <summary>
        /// A new element starts at 2.5 m by 2.0 m, and its text cannot be edited.
        /// </summary>
        public FlotationCellBank2()
            : base()
        {
            Size = new Size2D(new MeasurementUnit(2.5, MeasurementUnitType.Meter), new MeasurementUnit(2.0, MeasurementUnitType.Meter));
            Behavior.Protection = Protection.FromEditingText;
        }

        /// <summary>
        /// The archive constructor adds nothing of its own, because the only extra data this class
        /// stores is the version tag handled in DeserializeObjectInfo.
        /// </summary>
        [Description("Constructor.")]
        protected FlotationCellBank2(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        /// <summary>
        /// There are no fields of this class to copy, so cloning is left entirely to the base
        /// class.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 7);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 7);
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is drawn only in Standard mode, and the base drawing follows in every
            // mode, so it lands on top of the symbol.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }

        /// <summary>
        /// Draws symbol based on the elements orientation & size.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {

            Point2D tl = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);

            // The cell side w is two fifths of the width: a 2.5 m wide element gives w = 1.0 m,
            // and each cell is a square of that side.
            MeasurementUnit w = BoundingRectangle.Width * (2.0 / 5);

            MeasurementUnit h = BoundingRectangle.Height;

            // The cells' top is 1.2w above Bottom, so their bottom edge sits 0.2w above it. The
            // first cell starts at Left + 0.1 × Width, which is 0.25 m for a 2.5 m width, and ends
            // at 1.25 m, where the second cell begins.
            Point2D ntl = new Point2D((BoundingRectangle.Left + BoundingRectangle.Width * 1 / 10.0), (BoundingRectangle.Bottom - w * 12 / 10.0));

            DrawOneSymbol(engine, ntl, w, h);

            ntl = new Point2D((BoundingRectangle.Left + BoundingRectangle.Width / 2.0), (BoundingRectangle.Bottom - w * 12 / 10.0));

            DrawOneSymbol(engine, ntl, w, h);

            // Draw Input and OutPut line

            ntl = new Point2D(BoundingRectangle.Left, (BoundingRectangle.Bottom - w * 12 / 10.0));

            // The whole width goes in as w and the cell side goes in as h. With a 2.5 m width the
            // bars fill Left to 0.25 m and 2.25 m to 2.5 m, so they touch the outer cell walls.
            DrawInAndOutLet(engine, ntl, BoundingRectangle.Width, w);

            // Draw the Line.
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();

            // The bottom line runs from 0.3 to 0.7 of the width and meets the vertical lines
            // dropped from each cell's triangle at 0.3 and 0.7 of the width.
            p1.X = tl.X + BoundingRectangle.Width * 3.0 / 10.0;
            p1.Y = BoundingRectangle.Bottom;

            p2.X = tl.X + BoundingRectangle.Width * 0.7;
            p2.Y = BoundingRectangle.Bottom;

            Rendering.DrawLine(engine, p1, p2);
        }

        private void DrawInAndOutLet(IRenderEngine engine, Point2D tl, MeasurementUnit w, MeasurementUnit h)
        {
            // The inlet bar reaches h/5 above the cell top and ends level with the cell bottom.
            // The outlet bar starts at the cell top and stays within the cell height. Each bar is
            // a tenth of w wide.
            Rectangle2D rect = new Rectangle2D(tl.X, (tl.Y - h / 5.0), (w) / 10.0, (h + h / 5.0));
            Rendering.DrawGeometryPrimitive(engine, rect);
            Rectangle2D rect1 = new Rectangle2D(tl.X + (w * 9.0 / 10.0), tl.Y, (w / 10.0), h);
            Rendering.DrawGeometryPrimitive(engine, rect1);
        }

        private void DrawOneSymbol(IRenderEngine engine, Point2D tl, MeasurementUnit w, MeasurementUnit h)
        {
            Point2D p;
            Point2D q = new Point2D();

            // fixedHeight is immediately set to w, so the cell height always equals its width.
            MeasurementUnit fixedHeight = new MeasurementUnit(0.0, MeasurementUnitType.Meter);

            fixedHeight = w;

            // constructing Cell .

            p = tl;
            // The outline runs along the top edge, then down by fixedHeight, back left by w, and
            // finally back to tl, and CloseFigure then closes it.
            q.X = p.X + w;
            q.Y = p.Y;

            Line l1 = new Line(p, q);

            p = q;
            q.X = p.X;
            q.Y = p.Y + fixedHeight;

            Line l2 = new Line(p, q);

            p = q;
            q.X = p.X - w;
            q.Y = p.Y;

            Line l3 = new Line(p, q);

            p = q;
            q = tl;

            Line l4 = new Line(p, q);

            Polyspline poly = new Polyspline();
            poly.AddToTail(l1);
            poly.AddToTail(l2);
            poly.AddToTail(l3);
            poly.AddToTail(l4);
            poly.CloseFigure();
            Rendering.DrawGeometryPrimitive(engine, poly);

            // construting RPM SYMBOL IN THE MIDDLE OF THE TOP OF THE CELL

            p.X = tl.X;
            // This is a V from the left wall at w/8 below the top to the middle at w/8 +
            // fixedHeight/3, then back up to the right wall. With w = 1.0 m the apex is at 0.458 m
            // below the top.
            p.Y = tl.Y + w / 8.0;

            q.X = p.X + w / 2.0;
            q.Y = p.Y + fixedHeight / 3.0;

            Line l5 = new Line(p, q);

            p = q;
            q.X = p.X + w / 2.0;
            q.Y = tl.Y + w / 8.0;

            Line l6 = new Line(p, q);
            Polyspline poly1 = new Polyspline();
            poly1.AddToTail(l5);
            poly1.AddToTail(l6);
            Rendering.DrawGeometryPrimitive(engine, poly1);

            p.X = tl.X;
            p.Y = tl.Y + w / 8.0;
            // q still holds the V's right end, so this line closes the V into a triangle.
            Rendering.DrawLine(engine, q, p);


            
            // The vertical starts at the triangle's apex and runs past the cell bottom down to
            // BoundingRectangle.Bottom, where the bottom line from DrawSymbol is drawn.
            p.X = tl.X + w / 2.0;
            p.Y = tl.Y + w / 8.0 + fixedHeight / 3.0;

            q.X = p.X;
            q.Y = BoundingRectangle.Bottom;
            Rendering.DrawLine(engine, p, q);
            /* stirrer to be drawn */
            p.X = tl.X + w * 0.475;
            p.Y = tl.Y;

            q.X = p.X;
            q.Y = p.Y - (0.2 * fixedHeight);

            Line l9 = new Line(p, q);
            Rendering.DrawGeometryPrimitive(engine, l9);

            p.X = tl.X + w * 0.525;
            p.Y = tl.Y;

            q.X = p.X;
            q.Y = p.Y - 0.2 * fixedHeight;

            Line l10 = new Line(p, q);
            Rendering.DrawGeometryPrimitive(engine, l10);

            // The rectangle spans 0.4w to 0.9w and runs from 0.35 to 0.2 × fixedHeight above the
            // top, so its lower edge meets the tops of the two lines.
            p.X = tl.X + 0.4 * w;

            p.Y = tl.Y - 0.35 * fixedHeight;

            Rectangle2D eng = new Rectangle2D(p.X, p.Y, w / 2.0, fixedHeight * 0.15);
            Rendering.DrawGeometryPrimitive(engine, eng);

            // This bent outline goes from (0.75w, 0.2 above) down to 0.1 above, steps 0.025w
            // diagonally, runs across, comes back up to (0.85w, 0.1 above) and then rises to 0.2
            // above. CloseFigure then joins it back along the rectangle's lower edge.
            p.X = tl.X + w * 0.75;
            p.Y = tl.Y - 0.2 * fixedHeight;
            q.X = p.X;
            q.Y = p.Y + 0.1 * fixedHeight;

            Line l11 = new Line(p, q);

            p = q;
            q.X = p.X + w * 0.1 * 0.25;
            q.Y = p.Y + w * 0.1 * 0.25;

            Line l12 = new Line(p, q);

            p = q;
            q.X = tl.X + w * 0.85 - w * 0.1 * 0.25;
            q.Y = p.Y;

            Line l13 = new Line(p, q);

            p = q;
            q.X = tl.X + w * 0.85;
            q.Y = tl.Y - 0.1 * fixedHeight;

            Line l14 = new Line(p, q);

            p.X = tl.X + w * 0.85;
            p.Y = tl.Y - 0.1 * fixedHeight;


            q.X = p.X;
            q.Y = p.Y - 0.1 * fixedHeight;

            Line l15 = new Line(p, q);

            Polyspline poly3 = new Polyspline();

            poly3.AddToTail(l11);
            poly3.AddToTail(l12);
            poly3.AddToTail(l13);
            poly3.AddToTail(l14);
            poly3.AddToTail(l15);

            poly3.CloseFigure();
            Rendering.DrawGeometryPrimitive(engine, poly3);
        }

        /// <summary>
        /// Millimeter sizes are swapped for a fixed 1.0 m by 1.5 m size. Connection points are
        /// positioned only after this, because their offsets come from BoundingRectangle.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            if (Size.GetUnitType() == MeasurementUnitType.Millimeter)
            {
                Size = new Size2D(new MeasurementUnit(1.0, MeasurementUnitType.Meter), new MeasurementUnit(1.5, MeasurementUnitType.Meter));
            }

            // Connectors to and from this element use rectilinear shortest-target routing.
            Behavior.ConnectorRouting = ConnectorRouting.RectilinearSourceShortestTarget;

            PositionConnectionPoints();

            ColorAllConnectionPoints();
        }

        /// <summary>
        /// Only the unit type is switched to meters here, and the numeric conversion is left to
        /// SetUnitType.
        /// </summary>
        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);

            if (Size.GetUnitType() == MeasurementUnitType.Millimeter)
            {
                Size.SetUnitType(MeasurementUnitType.Meter);
            }


        }

        /// <summary>
        /// No unit handling is added, so the base class does all of it.
        /// </summary>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
        }


        /// <summary>
        /// Indicates the Equipment Classification in the engineering company.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            // These names and the code below are constants, and they are hidden from the property
            // browser.
            get
            {
                return "Flotation Bank";

            }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Flotation Bank";
            }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "FTB";
            }
        }

        /// <summary>
        /// Nothing is placed unless a Feed point exists, and in that case Tailings and Concentrate
        /// also keep their current settings.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            if (ConnectionPoints.Contains("Feed"))
            {
                // Block drawing uses its own layout and skips the offsets below.
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    Point2D p = new Point2D();

                    MeasurementUnit h = BoundingRectangle.Height;
                    MeasurementUnit w = BoundingRectangle.Width;

                    if (ConnectionPoints.Contains("Feed"))
                    {
                        // The Feed offset is fixed. With a 2.5 m width and a 2.0 m height it is X
                        // = 0.125 m and Y = 2.0 − 1.4 = 0.6 m.
                        p.X = (BoundingRectangle.Right - BoundingRectangle.Left) / 20.0;
                        p.Y = h - (w * 0.56);

                        ConnectionPoints["Feed"].PositionType = ElementPointPositionType.Fixed;
                        ConnectionPoints["Feed"].Offset = (Point2DExtended)(p);
                    }

                    if (ConnectionPoints.Contains("Tailings"))
                    {
                        // X comes out as zero, so Tailings sits 0.2 × height from the bottom
                        // middle, which is 0.4 m for a 2.0 m height.
                        p.X = -1 * (BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                        p.Y = -1 * h * 0.2;

                        ConnectionPoints["Tailings"].PositionType = ElementPointPositionType.BottomMiddle;
                        ConnectionPoints["Tailings"].Offset = (Point2DExtended)(p);
                        ConnectionPoints["Tailings"].Product = "Flotation Tailings";
                    }

                    if (ConnectionPoints.Contains("Concentrate"))
                    {
                        // Both offsets are zero, so Concentrate sits exactly at the right middle.
                        p.Y = BoundingRectangle.Width * -0.0;
                        p.X = BoundingRectangle.Width * -0.0;

                        ConnectionPoints["Concentrate"].PositionType = ElementPointPositionType.RightMiddle;
                        ConnectionPoints["Concentrate"].Offset = (Point2DExtended)(p);
                        ConnectionPoints["Concentrate"].Product = "Flotation Concentrate";
                    }
                }
            }
        }
    }
}
