/*
 * Defines a candle filter diagram element with a default size, versioned serialization, a
 * custom-drawn symbol and a layout for its named connection points. DrawShape adds the symbol only
 * when the drawing selection is Standard, and it does so before the base drawing runs. When the
 * element is added to a diagram, its connection points are positioned first and then colored. The
 * connection point layout runs only if an "Inlet" point exists. In block drawing mode, that layout
 * is handed to the shared block positioning instead.
 */
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;
using System.ComponentModel;
using System.Xml;

namespace ValleDex
{
    [CustomElementType("FilterCandle", "FKC", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class FilterCandle : ValleDex.FilterBase
    {

        #region Construction
        /// <summary>
        /// Default constructor.
        /// </summary>
        public FilterCandle() : base()
        {
            // The default size is 1 ft wide by 1.5 ft high. Every symbol coordinate below is a
            // fraction of the bounding rectangle, so the drawing scales with this size.
            this.Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Foot), new MeasurementUnit(1.5, MeasurementUnitType.Foot)); ;
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        [Description("Constructor.")]
        protected FilterCandle(StructuredDeserializationArchive archive)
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

            // The version is written after the base class data. DeserializeObjectInfo reads the
            // same version at the same point, so the two methods must change together when fields
            // are added.
            archive.WriteVersion(1, 0, 0, 1);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The archive.</param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            // This read must mirror SerializeObjectInfo: base data first, then version 1.0.0.1.
            archive.ReadVersion(1, 0, 0, 1);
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
            // The symbol is painted before the base shape, so anything the base draws lands on top
            // of it.
            if (this.DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }

            base.DrawShape(engine);
        }
        private void DrawSymbol(IRenderEngine engine)
        {
            // This is the top-left corner of the bounds. All points below are offsets from it,
            // scaled by w and h.
            Point2D firstP = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);

            MeasurementUnit w = this.BoundingRectangle.Width;
            MeasurementUnit h = this.BoundingRectangle.Height;
            Point2D startP =  default(Point2D);
            Point2D endP          =  default(Point2D);
            Point2D pt1           =  default(Point2D);
            Point2D pt2             =  default(Point2D);
            Point2D pt3             =  default(Point2D);
            Point2D pt4             =  default(Point2D);

            startP.X = firstP.X;
            // startP and endP span the full width at 20% of the height. They form line3, the top
            // edge of the candle row.
            startP.Y = firstP.Y + h * 0.2;
            endP.X = firstP.X + w;
            endP.Y = firstP.Y + h * 0.2;

            // arc1 sits in the lower part of the bounds: it starts at 55% of the height and is
            // h/2.25 (about 44.4%) tall, so it reaches about 99.4% of h. arc2 uses the same height
            // at the top. The two arcs are then joined into one outline.
            Arc arc1 = new Arc(new Rectangle2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top + h * 0.55, w, h / 2.25), 0, 180);
            Arc arc2 = new Arc(new Rectangle2D(this.BoundingRectangle.Left - w * 0.005, this.BoundingRectangle.Top + h * 0, w, h / 2.25), 180, 180);
            Line line3 = new Line(startP, endP);

            Polyspline outLine = new Polyspline();
            outLine.AddToTail(arc1);
            outLine.AddToTail(arc2);
            // Closing the figure joins the two arcs' ends into a shape that FillGeometryPrimitive
            // can fill.
            outLine.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, outLine);
            Rendering.DrawGeometryPrimitive(engine, outLine);

            // A temporary style with a 0.4 mm outline is used for the candle lines. The element's
            // own Style is restored at the end of the block, before this style is disposed.
            using (var myStyle = new IxdaLio.DrariRix.Style())
            {
                myStyle.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.4, MeasurementUnitType.Millimeter));
                engine.Graphics.SetStyle(myStyle);
                // Each of the seven passes draws one candle as an open U shape.
                for (int i = 0; i < 7; i++)
                {
                    int n = 7;
                    MeasurementUnit g = 0.05 * w;

                    // The candle width is 80% of the width, minus six gaps of 5% each, divided by
                    // seven. For w = 1 ft: g = 0.05, so f = (0.8 − 0.3) / 7 ≈ 0.0714 ft. The row
                    // then spans 0.1 to 0.9 ft, which is the middle 80%. The value is built in
                    // feet.
                    MeasurementUnit f = new MeasurementUnit((w.Value * 0.8 - g.Value * (n - 1)) / n, MeasurementUnitType.Foot);

                    // Candle i starts at 10% of the width plus i × (f + g). pt1→pt2→pt3→pt4 run
                    // from 20% down to 85% of the height and back up, leaving the top open; line3
                    // supplies the top.
                    pt1.X = firstP.X + w * 0.1 + ((f + g) * i);
                    pt1.Y = firstP.Y + h * 0.2;
                    pt2.X = firstP.X + w * 0.1 + ((f + g) * i);
                    pt2.Y = firstP.Y + h * 0.85;
                    pt3.X = pt2.X + f;
                    pt3.Y = firstP.Y + h * 0.85;
                    pt4.X = pt2.X + f;
                    pt4.Y = firstP.Y + h * 0.2;

                    Line z1 = new Line(pt1, pt2);
                    Line z2 = new Line(pt2, pt3);
                    Line z3 = new Line(pt3, pt4);

                    Polyspline p1 = new Polyspline();
                    p1.AddToTail(z1);
                    p1.AddToTail(z2);
                    p1.AddToTail(z3);

                    Rendering.DrawGeometryPrimitive(engine, p1);
                    // The horizontal line at 20% of the height is drawn with the thin style on
                    // every pass.
                    Rendering.DrawGeometryPrimitive(engine, line3);
                }
                engine.Graphics.SetStyle(this.Style);
            }
        }
        /// <summary>
        /// Connection points are positioned before they are colored, once the base class has added
        /// the element.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            PositionConnectionPoints();

            ColorAllConnectionPoints();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the friendly form process unit name for the equipment.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName { get { return "Candle Filter"; } }

        /// <summary>
        /// Gets the friendly form process unit name for the equipment.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyFullProcessName { get { return "Candle Filter"; } }
        /// <summary>
        /// Gets the default equipment code.
        /// </summary>
        [Browsable(false)]
        public override string EquipmentCode
        {
            // The default equipment code is the fixed string "FLC".
            get { return "FLC"; }
        }
        /// <summary>
        /// Positions the connection points.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            // If there is no "Inlet" point, nothing is positioned and no product names are set.
            if (this.ConnectionPoints.Contains("Inlet"))
            {
                // Block mode uses the shared block layout and returns early, so the per-point
                // product names below are not assigned in that mode.
                if (this.DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();

                    return;
                }
                 // boundW and boundH are used only to compute the Filtrate offset.
                 MeasurementUnit boundW = this.BoundingRectangle.Right - this.BoundingRectangle.Left;
                 MeasurementUnit boundH=  this.BoundingRectangle.Bottom - this.BoundingRectangle.Top;
                 Point2D offset = default (Point2D);

                if (this.ConnectionPoints.Contains("Inlet"))
                {
                    this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Default;
                    
                }

                if (this.ConnectionPoints.Contains("Cake"))
                {
                    this.ConnectionPoints["Cake"].PositionType = ElementPointPositionType.Bottom;
                                     // The Cake point goes on the bottom side and is labelled with
                                     // its product name at the same time.
                                     this.ConnectionPoints["Cake"].Product = "Candle Filter Filter Solids";
                }

                if (this.ConnectionPoints.Contains("Filtrate"))
                {
                    // Filtrate sits on the left side, shifted by 0 horizontally and by 20% of the
                    // height vertically. For example, a 1.5 ft height gives a 0.3 ft shift.
                    offset.X = boundW * 0.0;
                    offset.Y = boundH * 0.2;
                    this.ConnectionPoints["Filtrate"].PositionType = ElementPointPositionType.Left;
                    this.ConnectionPoints["Filtrate"].Offset = (Point2DExtended)(offset);
                    this.ConnectionPoints["Filtrate"].Product = "Candle Filter Filtrate";
                }

                // "Wash Water" and "Wash" both go on the right side; only "Wash" gets a product
                // name.
                if (this.ConnectionPoints.Contains("Wash Water"))
                {
                    this.ConnectionPoints["Wash Water"].PositionType = ElementPointPositionType.Right;
                }

                if (this.ConnectionPoints.Contains("Wash"))
                {
                    this.ConnectionPoints["Wash"].PositionType = ElementPointPositionType.Right;
                    this.ConnectionPoints["Wash"].Product = "Candle Filter Wash";
                }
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
            // Mapping into the mass balance is left entirely to the base class.
            base.XmlProcessUnit(node, doc);
        }
        #endregion
    }
}
