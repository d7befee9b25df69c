using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;
using System;
using System.ComponentModel;
using System.Xml;

namespace ValleDex
{
    /// <summary>
    /// A Heat exchanger object.
    /// </summary>
    [CustomElementType("HeatExchanger", "FKC", "Steady State")]
    [Description("HeatExchanger")]
    [CycadElement("Process Unit")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    [Serializable]
    public class HeatExchanger : ValleDex.HeatExchangerBase
    {
        #region Construction
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// 
        public HeatExchanger()
            : base()
        {
            // Equal width and height make the full-sweep arc drawn below a circle by default.
            this.Size = new Size2D(new MeasurementUnit(1.25, MeasurementUnitType.Foot), new MeasurementUnit(1.25, MeasurementUnitType.Foot)); ;
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        [Description("Constructor.")]
        protected HeatExchanger(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }
        #endregion
        #region Serialization


        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The archive.</param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            archive.WriteVersion(2, 0, 0, 4);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The archive.</param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            // This read mirrors SerializeObjectInfo, so both must change together.
            archive.ReadVersion(2, 0, 0, 4);
        }
        #endregion

        #region Clone Methods 
        /// <summary>
        /// Implements the clone functionality.
        /// </summary>
        /// <param name="shallowCopy">The shallow copy.</param>
        /// <param name="resetNontransferableData">If true, non-transferable attributes will be reset to defaults.</param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #endregion

        #region Drawing
        /// <summary>
        /// Draws the the object's shape.
        /// </summary>
        /// <param name="engine">The drawing engine.</param>
        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is painted first, so whatever the base draws is laid over it.
            if (this.DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }

            base.DrawShape(engine);
        }
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D startP =  default(Point2D);
            Point2D endP          =  default(Point2D);
            MeasurementUnit bandW           =  default(MeasurementUnit);

            // The width is split into five equal bands, one per zigzag segment. For example, 1.25
            // ft gives bandW = 0.25 ft.
            bandW = this.BoundingRectangle.Width / 5;

            // line1 runs flat at center height from the left edge across the first band.
            startP.X = this.BoundingRectangle.Left;
            startP.Y = this.BoundingRectangle.Center.Y;
            endP.X = this.BoundingRectangle.Left + bandW;
            endP.Y = this.BoundingRectangle.Center.Y;

            Line line1 = new Line(startP, endP);

            // line2 rises across the second band to Top + bandW. This vertical inset is based on
            // the width, so on the default square it lies 0.25 ft below the top.
            startP.X = this.BoundingRectangle.Left + bandW;
            startP.Y = this.BoundingRectangle.Center.Y;
            endP.X = this.BoundingRectangle.Left + bandW * 2;
            endP.Y = this.BoundingRectangle.Top + bandW;

            Line line2 = new Line(startP, endP);

            // line3 crosses the third band from Top + bandW down to Bottom − bandW, the steep
            // middle stroke of the zigzag.
            startP.X = this.BoundingRectangle.Left + bandW * 2;
            startP.Y = this.BoundingRectangle.Top + bandW;
            endP.X = this.BoundingRectangle.Left + bandW * 3;
            endP.Y = this.BoundingRectangle.Bottom - bandW;

            Line line3 = new Line(startP, endP);

            // line4 climbs back to center height across the fourth band.
            startP.X = this.BoundingRectangle.Left + bandW * 3;
            startP.Y = this.BoundingRectangle.Bottom - bandW;
            endP.X = this.BoundingRectangle.Left + bandW * 4;
            endP.Y = this.BoundingRectangle.Center.Y;

            Line line4 = new Line(startP, endP);

            // line5 runs flat to Left + 5 × bandW, which is the right edge.
            startP.X = this.BoundingRectangle.Left + bandW * 4;
            startP.Y = this.BoundingRectangle.Center.Y;
            endP.X = this.BoundingRectangle.Left + bandW * 5;
            endP.Y = this.BoundingRectangle.Center.Y;

            Line line5 = new Line(startP, endP);

            Polyspline p1 = new Polyspline();
            // A 0 to 360 arc on the bounding rectangle traces the whole ellipse inscribed in the
            // bounds.
            Arc arc1 = new Arc(this.BoundingRectangle, 0, 360);
            p1.AddToTail(arc1);

            // The ellipse is filled and outlined before the zigzag is drawn, so the fill does not
            // cover the zigzag.
            Rendering.FillGeometryPrimitive(engine, p1);
            Rendering.DrawGeometryPrimitive(engine, p1);

            // The five lines are chained into one open path that is stroked but not filled.
            Polyspline p2 = new Polyspline();
            p2.AddToTail(line1);
            p2.AddToTail(line2);
            p2.AddToTail(line3);
            p2.AddToTail(line4);
            p2.AddToTail(line5);
            Rendering.DrawGeometryPrimitive(engine, p2);
        }
        #endregion

        #region Events
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            PositionConnectionPoints();

            ColorAllConnectionPoints();
            // The tag position is set after positioning and coloring, and it overrides whatever
            // the base class assigned.
            this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleRight;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the friendly form process unit name for the equipment.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName { get { return "Heat Exchanger"; } }

        /// <summary>
        /// Gets the friendly form process unit name for the equipment.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyFullProcessName { get { return "Heat Exchanger"; } }
        /// <summary>
        /// Gets the default equipment code.
        /// </summary>
        [Browsable(false)]
        public override string EquipmentCode
        {
            // The default equipment code is the fixed string "HXX".
            get { return "HXX"; }
        }

        /// <summary>
        /// Positions the connection points.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            // Each point is configured only if it exists. Absent points are skipped, and no
            // offsets are applied.
            if (this.ConnectionPoints.Contains("Inlet"))
            {
                this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Default;
            }

            if (this.ConnectionPoints.Contains("Outlet"))
            {
                // Outlet goes on the top side and carries the product label "Heat Exchange
                // Product".
                this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Top;
                this.ConnectionPoints["Outlet"].Product = "Heat Exchange Product";
            }

            if (this.ConnectionPoints.Contains("Heat Transfer Inlet"))
            {
                // The heat transfer inlet sits on the right side and gets no product name.
                this.ConnectionPoints["Heat Transfer Inlet"].PositionType = ElementPointPositionType.Right;
            }

            if (this.ConnectionPoints.Contains("Heat Transfer Outlet"))
            {
                // The heat transfer outlet sits on the bottom side and is labelled with its fluid
                // product.
                this.ConnectionPoints["Heat Transfer Outlet"].PositionType = ElementPointPositionType.Bottom;
                this.ConnectionPoints["Heat Transfer Outlet"].Product = "Heat Transfer Fluid";
            }
        }
        #endregion
        #region Membership In Process Unit Classes
        /// <summary>
        /// Process an xml item for mapping into mass balance.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="doc">The doc.</param>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            // Mapping into the mass balance is handled entirely by the base class.
            base.XmlProcessUnit(node, doc);
        }
        #endregion
    }
}
