/*
 * Defines a polishing filter diagram element: an upright body with rounded top and bottom, crossed
 * by thin lines, with Inlet, Cake, Filtrate, Wash Water and Wash connection points placed around
 * it. The drawing and the connection layout share one unit, a fifth of the element's height, which
 * sets both the depth of the rounded ends and the vertical offset of the side connection points.
 * The symbol is drawn only in the standard drawing selection, before the base drawing. Points are
 * positioned and then colored when the element joins a diagram, and one version tag follows the
 * base data in serialization.
 */
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml;

namespace ValleDex
{
    [CustomElementType("FilterPolishing", "FKC", "Steady State")]
    [TypeConverterAttribute(typeof(CycadElementTypeConverter))]
    internal class FilterPolishing : FilterBase
    {
        #region Constructors (1)

        public FilterPolishing()
        {
            // The default is 1 cm wide by 1.5 cm high, which makes the shared unit of a fifth of
            // the height 0.3 cm.
            this.Size = new Size2D(new MeasurementUnit(1d, MeasurementUnitType.Centimeter), new MeasurementUnit(1.5, MeasurementUnitType.Centimeter));
        }

        #endregion Constructors

        #region Protected Constructors (1)

        /// <summary>
        /// Used when reading an element back from an archive; it adds no state of its own and
        /// passes the archive to the base.
        /// </summary>
        [Description("Constructor.")]
        protected FilterPolishing(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        #endregion Protected Constructors

        #region Protected Methods (8)
        
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // This version must match the one read in DeserializeObjectInfo and be written at the
            // same point after the base data.
            archive.WriteVersion(1, 0, 0, 1);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(1, 0, 0, 1);
        }

        /// <summary>
        /// Adds no cloned state of its own; cloning is left to the base class.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            // Other drawing selections skip the symbol; base.DrawShape runs after it in every
            // case.
            if (DrawingSelection == eDrawingSelection.Standard)
                DrawSymbol(engine);
            base.DrawShape(engine);
        }

        /// <summary>
        /// Draws a filled body made of two half-ellipse ends joined by straight sides, then four
        /// thin lines inside it.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            MeasurementUnit dblW = new MeasurementUnit();
            // dblW holds a fifth of the height, not a width: 0.3 cm at the default 1.5 cm height.
            dblW = (BoundingRectangle.Bottom - BoundingRectangle.Top) / 5.0d;

            Point2D pntTL = new Point2D();
            pntTL.Y = BoundingRectangle.Top;
            pntTL.X = BoundingRectangle.Left;
            Point2D pntTR = new Point2D();
            pntTR.Y = BoundingRectangle.Top;
            pntTR.X = BoundingRectangle.Right;
            Point2D pntBL = new Point2D();
            pntBL.Y = BoundingRectangle.Bottom;
            pntBL.X = BoundingRectangle.Left;
            Point2D pntBR = new Point2D();
            pntBR.Y = BoundingRectangle.Bottom;
            pntBR.X = BoundingRectangle.Right;
            // These are full-width bands two units tall at the top and bottom, 0.6 cm at the
            // default size, and each end arc is inscribed in one of them.
            Rectangle2D rclErr = new Rectangle2D(pntTL.X, pntTL.Y, pntTR.X - pntTL.X, dblW * 2.0d);
            Rectangle2D rclErB = new Rectangle2D(pntBL.X, pntBL.Y - dblW * 2.0d, pntTR.X - pntTL.X, dblW * 2.0d);
            Point2D pnt0 = new Point2D();
            Point2D pnt1 = new Point2D();

            Polyspline ps2 = new Polyspline();

            // The top arc starts at 180 degrees in the top band, and the bottom arc starts at 0
            // degrees in the bottom band, each sweeping 180 degrees.
            Arc arc2 = new Arc(rclErr, 180.0f, 180.0f);
            pnt0.X = pntTR.X;
            pnt0.Y = pntTR.Y + dblW;
            pnt1.X = pntBR.X;
            pnt1.Y = pntBR.Y - dblW;
            // The straight sides run one unit below the top and one unit above the bottom, the
            // band midlines where the end arcs finish.
            Line ln1 = new Line(pnt0, pnt1);
            Arc arc1 = new Arc(rclErB, 0.0f, 180.0f);
            pnt0.X = pntTL.X;
            pnt0.Y = pntBL.Y - dblW;
            pnt1.X = pntTL.X;
            pnt1.Y = pntTL.Y + dblW;
            Line ln2 = new Line(pnt0, pnt1);
            ps2.AddToTail(arc2);
            ps2.AddToTail(ln1);
            ps2.AddToTail(arc1);
            ps2.AddToTail(ln2);
            // The pieces are appended in loop order: top arc, right side, bottom arc, left side.
            // The figure is then closed so the fill covers one outline.
            ps2.CloseFigure();
            // Fill comes before the outline so the outline is drawn on top.
            Rendering.FillGeometryPrimitive(engine, ps2);
            Rendering.DrawGeometryPrimitive(engine, ps2);
            using (IxdaLio.DrariRix.Style style = new IxdaLio.DrariRix.Style())
            {
                // The thin lines use a 0.4-point outline, set after the body has been drawn; the
                // style is disposed when the block ends.
                MeasurementUnit oWeight = new MeasurementUnit(0.4, MeasurementUnitType.Point);
                style.OutlineProperties.Weight = new LineWeight(oWeight);
                engine.Graphics.SetStyle(style);

                pnt0.X = pntTL.X;
                pnt0.Y = pntTL.Y + dblW;
                pnt1.X = pntTR.X;
                pnt1.Y = pntTR.Y + dblW;
                // The four lines join the points one unit inside the top and bottom: a top line, a
                // diagonal down to the left, a bottom line and a diagonal back up, so the two
                // diagonals cross in the middle.
                Rendering.DrawLine(engine, pnt0, pnt1);
                pnt0.X = pntTR.X;
                pnt0.Y = pntTR.Y + dblW;
                pnt1.X = pntBL.X;
                pnt1.Y = pntBL.Y - dblW;
                Rendering.DrawLine(engine, pnt0, pnt1);
                pnt0.X = pntBL.X;
                pnt0.Y = pntBL.Y - dblW;
                pnt1.X = pntBR.X;
                pnt1.Y = pntBR.Y - dblW;
                Rendering.DrawLine(engine, pnt0, pnt1);
                pnt0.X = pntBR.X;
                pnt0.Y = pntBR.Y - dblW;
                pnt1.X = pntTL.X;
                pnt1.Y = pntTL.Y + dblW;
                Rendering.DrawLine(engine, pnt0, pnt1);
            }
        }

        /// <summary>
        /// Connection points are positioned before they are colored each time the element is added
        /// to a diagram.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }

        #endregion Protected Methods

        #region Public Properties (3)

        /// <summary>
        /// The display names and the equipment code are fixed strings, and Browsable(false) hides
        /// them from the property grid.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return "Polishing Filter";
            }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Polishing Filter";
            }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get { return "FLP"; }
        }

        #endregion Public Properties

        #region Protected Methods (1)

        protected override void PositionConnectionPoints()
        {
            // Inlet acts as a gate: without it no point is moved.
            if (ConnectionPoints.Contains("Inlet") == false)
                return;
            // Block drawing uses the block layout in place of the offsets below.
            if (DrawAsBlock == true)
            {
                PositionConnectionPointsDrawAsABlock();
                return;
            }

            Point2D pnt = new Point2D();
            MeasurementUnit dblE = new MeasurementUnit();
            // dblE equals the drawing's unit, so Cake and Wash Water sit 0.3 cm below the top
            // corners at the default size, level with where the straight sides start.
            dblE = (BoundingRectangle.Bottom - BoundingRectangle.Top) / 5.0d;

            if (ConnectionPoints.Contains("Inlet") == true)
            {
                // Only the position type is set for Inlet; its offset is left as it was.
                ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.CenterTop;
            }
            if (ConnectionPoints.Contains("Cake") == true)
            {
                pnt.Y = new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
                pnt.X = new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
                pnt.Y = pnt.Y + dblE;
                ConnectionPoints["Cake"].PositionType = ElementPointPositionType.TopRight;
                ConnectionPoints["Cake"].Offset = new Point2DExtended(pnt);
                ConnectionPoints["Cake"].Product = "Filter Cake";
            }
            if (ConnectionPoints.Contains("Filtrate") == true)
            {
                pnt.Y = new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
                pnt.X = new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
                // Filtrate gets a zero offset, so it sits exactly at the bottom centre.
                ConnectionPoints["Filtrate"].PositionType = ElementPointPositionType.CenterBottom;
                ConnectionPoints["Filtrate"].Offset = new Point2DExtended(pnt);
                ConnectionPoints["Filtrate"].Product = "Filtrate";
            }
            if (ConnectionPoints.Contains("Wash Water") == true)
            {
                pnt.Y = new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
                pnt.X = new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
                pnt.Y = pnt.Y + dblE;
                ConnectionPoints["Wash Water"].PositionType = ElementPointPositionType.TopLeft;
                ConnectionPoints["Wash Water"].Offset = new Point2DExtended(pnt);
            }
            if (ConnectionPoints.Contains("Wash") == true)
            {
                pnt.Y = new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
                pnt.X = new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
                // Y grows downward, so subtracting dblE lifts Wash one unit above the bottom-right
                // corner, level with where the straight sides end.
                pnt.Y = pnt.Y - dblE;
                ConnectionPoints["Wash"].PositionType = ElementPointPositionType.BottomRight;
                ConnectionPoints["Wash"].Offset = new Point2DExtended(pnt);
                ConnectionPoints["Wash"].Product = "Filter Wash";
            }
        }

        #endregion Protected Methods

        #region Public Methods (1)

        /// <summary>
        /// Adds nothing to the base XML processing.
        /// </summary>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
        }

        #endregion Public Methods
    }
}
