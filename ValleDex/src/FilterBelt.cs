/*
 * Defines a horizontal belt filter diagram element with a default 4 cm by 1 cm footprint, a belt
 * symbol scaled from its bounding rectangle, and placed Inlet, Cake, Filtrate, Wash Water and Wash
 * connection points. DrawShape draws the symbol only for the standard drawing selection and then
 * calls the base drawing in every case. When the element joins a diagram, its connection points
 * are positioned first and then colored. Serialization appends one version tag after the base
 * data, and reading expects the same tag at the same point.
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
    [CustomElementType("FilterBelt", "FKC", "Steady State")]
    [TypeConverterAttribute(typeof(CycadElementTypeConverter))]
    internal class FilterBelt : FilterBase
    {
        #region Constructors (1)

        public FilterBelt()
        {
            // The symbol and the connection offsets are computed as fractions of the bounding
            // rectangle, so they follow any later resize of this default.
            this.Size = new Size2D(new MeasurementUnit(4d, MeasurementUnitType.Centimeter), new MeasurementUnit(1d, MeasurementUnitType.Centimeter));
        }

        #endregion Constructors

        #region Protected Constructors (1)

        /// <summary>
        /// Used when reading an element back from an archive; it adds no state of its own and
        /// passes the archive to the base.
        /// </summary>
        [Description("Constructor.")]
        protected FilterBelt(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        #endregion Protected Constructors

        #region Protected Methods (8)
        
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // The version written here must stay identical to the one read in
            // DeserializeObjectInfo, and in the same position after the base data.
            archive.WriteVersion(1, 0, 0, 1);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(1, 0, 0, 1);
        }

        /// <summary>
        /// Adds no cloned state of its own; cloning is left entirely to the base class.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            // Other drawing selections skip the symbol, but base.DrawShape still runs after it.
            if (DrawingSelection == eDrawingSelection.Standard)
                DrawSymbol(engine);
            base.DrawShape(engine);
        }

        /// <summary>
        /// Draws a filled belt outline along the top, a four-line zigzag beneath it and two filled
        /// circles at the belt ends, all derived from the bounding rectangle.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            MeasurementUnit dblH = new MeasurementUnit();
            dblH = BoundingRectangle.Height;
            MeasurementUnit dblW = new MeasurementUnit();
            dblW = BoundingRectangle.Width;

            Point2D pntTL = new Point2D();
            pntTL.Y = BoundingRectangle.Top;
            pntTL.X = BoundingRectangle.Left;
            Point2D pntTR = new Point2D();
            pntTR.Y = BoundingRectangle.Top;
            pntTR.X = BoundingRectangle.Right;
            Point2D pntBR = new Point2D();
            pntBR.Y = BoundingRectangle.Bottom;
            pntBR.X = BoundingRectangle.Right;
            Point2D pntBL = new Point2D();
            pntBL.Y = BoundingRectangle.Bottom;
            pntBL.X = BoundingRectangle.Left;

            Polyspline ps1 = new Polyspline();

            Point2D pnt0 = new Point2D();
            Point2D pnt1 = new Point2D();

            MeasurementUnit r = new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
            // Each end of the belt fits in a square whose side is 70% of the height; at the
            // default 1 cm height, r is 0.7 cm.
            r = dblH * 0.7d;
            Rectangle2D rcl2 = new Rectangle2D(pntTL.X, pntTL.Y, r, r);
            // Half-circle in the top-left square, starting at 90 degrees and sweeping 180 degrees.
            Arc arc4 = new Arc(rcl2, 90.0f, 180.0f);
            pnt0.X = pntTL.X + r;
            pnt0.Y = pntTL.Y;
            pnt1.X = pntTR.X - r;
            pnt1.Y = pntTR.Y;
            // Straight top edge running from r in from the left edge to r in from the right edge.
            Line ln5 = new Line(pnt0, pnt1);
            Rectangle2D rcl1 = new Rectangle2D(pntTR.X - r, pntTR.Y, r, r);
            Arc arc3 = new Arc(rcl1, 270f, 180f);
            // The pieces go into one polyspline so that the fill and the outline treat them as a
            // single path.
            ps1.AddToTail(arc3);
            ps1.AddToTail(arc4);
            ps1.AddToTail(ln5);
            ps1.AddToTail(arc3);
            // Fill comes before the outline so the outline is drawn on top.
            Rendering.FillGeometryPrimitive(engine, ps1);
            Rendering.DrawGeometryPrimitive(engine, ps1);

            // The zigzag x stops are width fractions 0.0875, 0.375, 0.625, 0.76875 and 0.9125,
            // which at the default 4 cm width are 0.35, 1.5, 2.5, 3.075 and 3.65 cm from the left
            // edge.
            pnt0.X = pntTL.X + dblW * 0.7d / 4d / 2d;
            // Upper zigzag points sit at 80% of the height and lower points on the bottom edge, so
            // the zigzag alternates between 0.8 cm and 1 cm down at the default size.
            pnt0.Y = pntTL.Y + dblH * 0.8d;
            pnt1.X = pntTL.X + dblW * 1.5d / 4d;
            pnt1.Y = pntBL.Y;
            Line ln0 = new Line(pnt0, pnt1);
            pnt0.X = pntTL.X + dblW * 1.5d / 4d;
            pnt0.Y = pntBL.Y;
            pnt1.X = pntTL.X + dblW * 2.5d / 4d;
            pnt1.Y = pntTL.Y + dblH * 0.8d;
            Line ln1 = new Line(pnt0, pnt1);
            pnt0.X = pntTL.X + dblW * 2.5d / 4d;
            pnt0.Y = pntTL.Y + dblH * 0.8d;
            // The lower stops at 1.5/4 and 6.15/8 of the width are the same fractions
            // PositionConnectionPoints uses for Filtrate and Wash, so those points land on the
            // zigzag's lower corners.
            pnt1.X = pntTL.X + dblW * 6.15d / 2d / 4d;
            pnt1.Y = pntBL.Y;
            Line ln2 = new Line(pnt0, pnt1);
            pnt0.X = pntTL.X + dblW * 6.15d / 2d / 4d;
            pnt0.Y = pntBL.Y;
            pnt1.X = pntTL.X + dblW * 3.65d / 4d;
            pnt1.Y = pntTL.Y + dblH * 0.8d;
            Line ln3212 = new Line(pnt0, pnt1);

            using (IxdaLio.DrariRix.Style style = new IxdaLio.DrariRix.Style())
            {
                // Only the zigzag and the circles get this 0.4-point outline, because the belt was
                // already drawn; the style is disposed when the using block ends.
                MeasurementUnit oWeight = new MeasurementUnit(0.4, MeasurementUnitType.Point);
                style.OutlineProperties.Weight = new LineWeight(oWeight);
                engine.Graphics.SetStyle(style);

                Polyspline ps2 = new Polyspline();
                ps2.AddToTail(ln0);
                ps2.AddToTail(ln1);
                ps2.AddToTail(ln2);
                ps2.AddToTail(ln3212);

                Rendering.FillGeometryPrimitive(engine, ps2);
                Rendering.DrawGeometryPrimitive(engine, ps2);

                MeasurementUnit r2 = new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
                // Each circle is 80% of an end square and centred on it, for example 0.56 cm
                // across at the default size.
                r2 = r * 0.8d;
                Rectangle2D rcl = new Rectangle2D(rcl1.Center.X - r2 / 2d, rcl1.Center.Y - r2 / 2d, r2, r2);
                // A 360-degree sweep produces a full circle.
                Arc arc21 = new Arc(rcl, 360, 360);
                Polyspline ps = new Polyspline();
                ps.AddToTail(arc21);
                Rendering.FillGeometryPrimitive(engine, ps);
                Rendering.DrawGeometryPrimitive(engine, ps);

                Rectangle2D rcl2_1 = new Rectangle2D(rcl2.Center.X - r2 / 2d, rcl2.Center.Y - r2 / 2d, r2, r2);
                Arc arc21_1 = new Arc(rcl2_1, 360, 360);
                Polyspline ps1_1 = new Polyspline();
                ps1_1.AddToTail(arc21_1);
                Rendering.FillGeometryPrimitive(engine, ps1_1);
                Rendering.DrawGeometryPrimitive(engine, ps1_1);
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
                return "Belt Filter";
            }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Horizontal Belt Filter";
            }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get { return "FHB"; }
        }

        #endregion Public Properties

        #region Protected Methods (1)

        protected override void PositionConnectionPoints()
        {
            // Inlet acts as a gate: without it no point is moved, even if Cake, Filtrate or the
            // others exist.
            if (ConnectionPoints.Contains("Inlet") == false)
                return;
            // Block drawing uses the block layout in place of the symbol-specific offsets below.
            if (DrawAsBlock == true)
            {
                PositionConnectionPointsDrawAsABlock();
                return;
            }
            MeasurementUnit dblW = BoundingRectangle.Width;
            Point2D pnt = new Point2D();
            MeasurementUnit dblE = new MeasurementUnit();
            // dblE is 20% of the height and is used only for Wash Water; at the default 1 cm
            // height it is 0.2 cm.
            dblE = BoundingRectangle.Height * 0.2d;

            if (ConnectionPoints.Contains("Inlet") == true)
            {
                ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.TopLeft;
                // pnt is shared by all the blocks below, so each block sets both coordinates
                // before building its offset.
                pnt.Y = new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
                pnt.X = new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
                // At the 4:1 default, 0.7/4 of the width is 0.7 cm, equal to r in DrawSymbol, so
                // Inlet sits where the belt's straight top edge begins.
                pnt.X = pnt.X + dblW * 0.7d / 4.0d;
                ConnectionPoints["Inlet"].Offset = new Point2DExtended(pnt);
            }
            if (ConnectionPoints.Contains("Cake") == true)
            {
                // Cake gets only a side position and a product name; its offset is not changed
                // here.
                ConnectionPoints["Cake"].PositionType = ElementPointPositionType.Right;
                ConnectionPoints["Cake"].Product = "Filter Cake";
            }
            if (ConnectionPoints.Contains("Filtrate") == true)
            {
                pnt.Y = new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
                pnt.X = new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
                ConnectionPoints["Filtrate"].PositionType = ElementPointPositionType.BottomLeft;
                // At the default width this places Filtrate 1.5 cm along the bottom edge.
                pnt.X = pnt.X + dblW * 1.5d / 4.0d;
                ConnectionPoints["Filtrate"].Offset = new Point2DExtended(pnt);
                ConnectionPoints["Filtrate"].Product = "Filtrate";
            }
            if (ConnectionPoints.Contains("Wash Water") == true)
            {
                pnt.X = new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
                // Y grows downward in this layout, so a negative Y lifts Wash Water above the top
                // centre.
                pnt.Y = -dblE;
                ConnectionPoints["Wash Water"].PositionType = ElementPointPositionType.CenterTop;
                ConnectionPoints["Wash Water"].Offset = new Point2DExtended(pnt);
            }
            if (ConnectionPoints.Contains("Wash") == true)
            {
                pnt.Y = new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
                pnt.X = new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
                // 6.15/8 of the default 4 cm width puts Wash 3.075 cm along the bottom edge.
                pnt.X = pnt.X + dblW * 6.15d / 2.0d / 4.0d;
                ConnectionPoints["Wash"].PositionType = ElementPointPositionType.BottomLeft;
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
