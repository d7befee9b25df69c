/*
 * Defines a pinned bed clarifier element on the filter base. It holds an underflow percent-solids
 * value and a backwash ratio, writes them to versioned structured archives and reads them back in
 * the same order, and copies them onto clones. It draws its own symbol, renames and positions its
 * connection points when placed on a diagram, and appends both values to an XML parameter list.
 * The property setters raise changing and changed events around each assignment. OnAddToDiagram
 * renames the points before PositionConnectionPoints looks them up, because the lookups use the
 * new names.
 */
using System;
using System.Drawing;
using System.Xml;
using System.ComponentModel;
using System.Windows.Forms;
using DorvoTec;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;

namespace ValleDex
{
    [CustomElementType("ClarifierPinnedBed", "FKC", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class ClarifierPinnedBed : FilterBase
    {

        /// <summary>
        /// Stays 0 until it is set or read from an archive whose version is newer than 2.0.0.0.
        /// </summary>
        private double backWashRatio;
        /// <summary>
        /// Starts as a fresh instance so the getter and XmlProcessUnit have an object on a new
        /// element. ValueAndPercentage must be a reference type because it is used with "as", so
        /// assignments elsewhere share this instance rather than copy it.
        /// </summary>
        private ValueAndPercentage pcSolids = new ValueAndPercentage();

        public ClarifierPinnedBed()
            : base()
        {
            // The default symbol is 1.0 inch wide and 1.5 inches high. DrawSymbol and
            // PositionConnectionPoints derive all their offsets from these bounds, so the worked
            // numbers below assume this size.
            Size = new Size2D(new MeasurementUnit(1.0, MeasurementUnitType.Inch), new MeasurementUnit(1.50, MeasurementUnitType.Inch));
        }

        /// <summary>
        /// Field initializers run before the base constructor, so pcSolids already holds a fresh
        /// instance before anything is read from the archive.
        /// </summary>
        [Description("Constructor.")]
        protected ClarifierPinnedBed(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 1);
            archive.WriteObject(pcSolids);
            archive.Write(backWashRatio);
        }
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            if (archive.ReadVersion(2, 0, 0, 1) > DottedVersion.BuildVersion(2, 0, 0, 0))
            {
                // The "as" cast yields null if the stored object is some other type, and the
                // getter and XmlProcessUnit would then see null.
                pcSolids = archive.ReadObject() as ValueAndPercentage;
                backWashRatio = archive.ReadDouble();
            }
        }
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // If the copy is not a ClarifierPinnedBed, only the base class state is cloned.
            if (!(shallowCopy is ClarifierPinnedBed the_copy))
                return;

            // Copies the reference, so the original and the clone share one ValueAndPercentage.
            // Changing its contents affects both, while assigning a new one through the setter
            // affects only that element.
            the_copy.pcSolids = pcSolids;
            the_copy.backWashRatio = backWashRatio;

        }
        [Description("The percentage solids in the ClarifierPinnedBed underflow.")]
        [CycadElement]
        public ValueAndPercentage UnderflowPercentSolids
        {
            get
            {
                return pcSolids;
            }
            set
            {
                // Events fire only when the type's != reports a difference, so setting the same
                // value again raises nothing. Listeners receive the name "Solids", not the
                // property name.
                if (pcSolids != value)
                {
                    RaisePropertyChangingEvent("Solids");
                    pcSolids = value;
                    RaisePropertyChangedEvent("Solids");
                }
            }
        }

        [Category("Calculation")]
        [Description("The ratio of wash water to feed.")]
        [CycadElement]
        public double BackWashRatio
        {
            get { return backWashRatio; }
            set
            {
                // An exact double comparison: NaN != NaN is true, so assigning NaN raises the
                // events every time. Listeners receive the name "Wash".
                if (backWashRatio != value)
                {
                    RaisePropertyChangingEvent("Wash");

                    backWashRatio = value;
                    RaisePropertyChangedEvent("Wash");
                }
            }
        }
        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is drawn only for the standard drawing selection. The base drawing
            // follows it, so anything the base draws lands on top of the symbol.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }
        private void DrawSymbol(IRenderEngine engine)
        {
            MeasurementUnit delta = new MeasurementUnit();
            // One tenth of the width insets the body from each side: at a width of 1 inch the
            // walls sit at 0.1 and 0.9 inches from the left.
            delta = BoundingRectangle.Width / 10.0;
            //Draw Outside Shape
            Point2D Point1 = new Point2D();
            Point1.Y = BoundingRectangle.Top;
            Point1.X = BoundingRectangle.Left + delta;
            Point2D Point2 = new Point2D();
            Point2.Y = BoundingRectangle.Top;
            Point2.X = BoundingRectangle.Right - delta;
            Point2D Point3 = new Point2D();
            Point3.Y = BoundingRectangle.Bottom;
            Point3.X = BoundingRectangle.Left + delta;
            Point2D Point4 = new Point2D();
            Point4.Y = BoundingRectangle.Bottom;
            Point4.X = BoundingRectangle.Right - delta;
            Point2D StartPoint = new Point2D();
            Point2D EndPoint = new Point2D();
            MeasurementUnit delta5 = new MeasurementUnit();
            // Half the width is applied vertically: the side walls stop this far above the bottom,
            // and the cone below them is this deep. At 1 x 1.5 inches the walls run 1.0 inch down
            // and the cone is 0.5 inch deep.
            delta5 = BoundingRectangle.Width / 2.0;
            Polyspline PS = new Polyspline();
            StartPoint.Y = Point1.Y;
            StartPoint.X = Point1.X;
            EndPoint.Y = Point2.Y;
            EndPoint.X = Point2.X;
            Line l1 = new Line(StartPoint, EndPoint);
            StartPoint.Y = Point2.Y;
            StartPoint.X = Point2.X;
            EndPoint.Y = Point4.Y - delta5;
            EndPoint.X = Point4.X;
            Line l2 = new Line(StartPoint, EndPoint);
            StartPoint.Y = Point4.Y - delta5;
            StartPoint.X = Point4.X;
            EndPoint.Y = Point4.Y;
            // Halfway between the inset walls, the cone apex sits at the horizontal center of the
            // body.
            EndPoint.X = Point4.X - (Point4.X - Point1.X) / 2;
            Line l3 = new Line(StartPoint, EndPoint);
            StartPoint.Y = Point4.Y;
            StartPoint.X = Point4.X - (Point4.X - Point1.X) / 2;
            EndPoint.Y = Point4.Y - delta5;
            EndPoint.X = Point1.X;
            Line l4 = new Line(StartPoint, EndPoint);
            StartPoint.Y = Point4.Y - delta5;
            StartPoint.X = Point1.X;
            EndPoint.Y = Point1.Y;
            EndPoint.X = Point1.X;
            Line l5 = new Line(StartPoint, EndPoint);
            // The five lines trace the top edge, the right wall, the right cone slope, the left
            // cone slope and the left wall, ending where l1 began.
            PS.AddToTail(l1);
            PS.AddToTail(l2);
            PS.AddToTail(l3);
            PS.AddToTail(l4);
            PS.AddToTail(l5);
            PS.CloseFigure();
            // The figure is filled first and then outlined, so the outline stays visible over the
            // fill.
            Rendering.FillGeometryPrimitive(engine, PS);
            Rendering.DrawGeometryPrimitive(engine, PS);

            ///////////////////////////////////////////////
            ////// Draw Upper Rectangle /////
            //////////////////////////////////////////////
            MeasurementUnit delta6 = new MeasurementUnit();
            // The upper band spans the full, un-inset width. Its right edge drops 2/15 of the
            // height and its left edge 1/15, giving 0.2 and 0.1 inch at a height of 1.5 inches.
            delta6 = BoundingRectangle.Height;
            StartPoint.Y = BoundingRectangle.Top;
            StartPoint.X = BoundingRectangle.Right;
            EndPoint.Y = BoundingRectangle.Top + delta6 / 15.0 * 2.0;
            EndPoint.X = BoundingRectangle.Right;
            Line l7 = new Line(StartPoint, EndPoint);
            StartPoint.Y = BoundingRectangle.Top + (delta6 / 15.0 * 2.0);
            StartPoint.X = BoundingRectangle.Right;
            EndPoint.Y = BoundingRectangle.Top + delta6 / 15.0;
            EndPoint.X = BoundingRectangle.Left;
            Line l8 = new Line(StartPoint, EndPoint);
            StartPoint.Y = BoundingRectangle.Top + delta6 / 15.0;
            StartPoint.X = BoundingRectangle.Left;
            EndPoint.Y = BoundingRectangle.Top;
            EndPoint.X = BoundingRectangle.Left;
            Line l9 = new Line(StartPoint, EndPoint);
            StartPoint.Y = BoundingRectangle.Top;
            StartPoint.X = BoundingRectangle.Left;
            EndPoint.Y = BoundingRectangle.Top;
            EndPoint.X = BoundingRectangle.Right;
            Line l10 = new Line(StartPoint, EndPoint);
            Polyspline upperR = new Polyspline();
            upperR.AddToTail(l7);
            upperR.AddToTail(l8);
            upperR.AddToTail(l9);
            upperR.AddToTail(l10);
            upperR.CloseFigure();
            Rendering.FillGeometryPrimitive(engine, upperR);
            Rendering.DrawGeometryPrimitive(engine, upperR);

            using (Style box = new Style())
            {
                // This style gives a 0.5 point outline and a black-to-white DiagonalQuarterBrick
                // hatch. The using block disposes it once the band is drawn.
                MeasurementUnit delta9 = new MeasurementUnit(0.5, MeasurementUnitType.Point);
                box.OutlineProperties.Weight = new LineWeight(delta9);
                box.FillProperties.Color = Color.Black;
                box.FillProperties.EndColor = Color.White;
                box.FillProperties.HatchType = HatchType.DiagonalQuarterBrick;
                engine.Graphics.SetStyle(box);
                // The band starts at the inset left wall, a quarter of the height down, spans the
                // inner width and is 1/20 of the height tall. At 1 x 1.5 inches that is x 0.1, y
                // 0.375, width 0.8 and height 0.075.
                Rectangle2D middleboxrectangle = new Rectangle2D(Point1.X, Point1.Y + (delta6 / 4), BoundingRectangle.Width - (delta * 2), delta6 / 20.0);
                Rendering.FillGeometryPrimitive(engine, middleboxrectangle);
                Rendering.DrawGeometryPrimitive(engine, middleboxrectangle);
            }

            using (Style miniDowncone = new Style())
            {
                MeasurementUnit lineThickness = new MeasurementUnit(0.5, MeasurementUnitType.Point);
                miniDowncone.OutlineProperties.Weight = new LineWeight(lineThickness);
                engine.Graphics.SetStyle(miniDowncone);
                MeasurementUnit delta10 = new MeasurementUnit();
                // This equals delta, one tenth of the width. The tube's half-width is delta10 / 2
                // and its flare's half-width is 1.25 * delta10.
                delta10 = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.1;
                EndPoint.Y = Point2.Y - delta10 / 2.0;
                // Point2.X equals Point4.X, so this X is the body center minus half the tube
                // width. The tube's end is offset from the top edge by half of delta10.
                EndPoint.X = Point2.X - (Point4.X - Point1.X) / 2.0 - (delta10 / 2.0);
                StartPoint.Y = Point2.Y + (delta6 * 2.0 / 3.0);
                StartPoint.X = Point2.X - (Point4.X - Point1.X) / 2.0 - (delta10 / 2.0);
                Line l11 = new Line(StartPoint, EndPoint);
                StartPoint.X = Point2.X - (Point4.X - Point1.X) / 2.0 - (delta10 / 2.0);
                StartPoint.Y = Point2.Y - delta10 / 2.0;
                EndPoint.X = Point2.X - (Point4.X - Point1.X) / 2.0 + (delta10 / 2.0);
                EndPoint.Y = Point2.Y - delta10 / 2.0;
                Line l12 = new Line(StartPoint, EndPoint);
                StartPoint.Y = Point2.Y - delta10 / 2.0;
                StartPoint.X = Point2.X - (Point4.X - Point1.X) / 2.0 + (delta10 / 2.0);
                EndPoint.Y = Point2.Y + (delta6 * 2.0 / 3.0);
                EndPoint.X = Point2.X - (Point4.X - Point1.X) / 2.0 + (delta10 / 2.0);
                Line l13 = new Line(StartPoint, EndPoint);
                StartPoint.Y = Point2.Y + (delta6 * 2.0 / 3.0);
                StartPoint.X = Point2.X - (Point4.X - Point1.X) / 2.0 + (delta10 / 2.0);
                // The tube runs to 2/3 of the height and then flares out to 0.72 of it. At 1 x 1.5
                // inches the tube is 0.1 inch wide down to 1.0 inch, then widens to 0.25 inch at
                // 1.08 inches.
                EndPoint.Y = Point2.Y + (delta6 * 0.72);
                EndPoint.X = Point2.X - (Point4.X - Point1.X) / 2.0 + (delta10 * 1.25);
                Line l14 = new Line(StartPoint, EndPoint);
                StartPoint.Y = Point2.Y + (delta6 * 0.72);
                StartPoint.X = Point2.X - (Point4.X - Point1.X) / 2.0 + (delta10 * 1.25);
                EndPoint.Y = Point2.Y + (delta6 * 0.72);
                EndPoint.X = Point2.X - (Point4.X - Point1.X) / 2.0 - (delta10 * 1.25);
                Line l15 = new Line(StartPoint, EndPoint);
                Polyspline miniDowncone2 = new Polyspline();
                StartPoint.Y = Point2.Y + (delta6 * 0.72);
                StartPoint.X = Point2.X - (Point4.X - Point1.X) / 2.0 - (delta10 * 1.25);
                EndPoint.Y = Point2.Y + (delta6 * 2.0 / 3.0);
                EndPoint.X = Point2.X - (Point4.X - Point1.X) / 2.0 - (delta10 / 2.0);
                Line l16 = new Line(StartPoint, EndPoint);
                // l11 to l16 trace the left tube wall, the tube top, the right tube wall, the
                // right flare, the flare base and the left flare, back to the start of l11.
                miniDowncone2.AddToTail(l11);
                miniDowncone2.AddToTail(l12);
                miniDowncone2.AddToTail(l13);
                miniDowncone2.AddToTail(l14);
                miniDowncone2.AddToTail(l15);
                miniDowncone2.AddToTail(l16);
                miniDowncone2.CloseFigure();
                Rendering.FillGeometryPrimitive(engine, miniDowncone2);
                Rendering.DrawGeometryPrimitive(engine, miniDowncone2);
            }
        }
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            // The renames run before positioning because PositionConnectionPoints looks the points
            // up only by the new names.
            ReplaceConnectionPointName("Cake", "Underflow");
            ReplaceConnectionPointName("Filtrate", "Overflow");
            ReplaceConnectionPointName("Wash", "Backwash");

            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }
        /// <summary>
        /// These fixed names and the code are hidden from the property grid by Browsable(false).
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return "Pinned Bed Clarifier";
            }
        }
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Pinned Bed Clarifier";
            }
        }
        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "PBC";
            }
        }
        protected override void PositionConnectionPoints()
        {
            // Without an "Inlet" point nothing is positioned, not even in block mode.
            if (ConnectionPoints.Contains("Inlet"))
            {
                MeasurementUnit polyheigh = new MeasurementUnit();

                if (DrawAsBlock)
                {
                    // In block mode the layout is delegated entirely, and polyheigh stays unused.
                    PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    polyheigh = BoundingRectangle.Height;
                    MeasurementUnit width = BoundingRectangle.Width;
                    Point2D offset = new Point2D();
                    // Five percent of the width, used as the top offset of the "Wash Water" point,
                    // for example 0.05 inch at a width of 1 inch.
                    MeasurementUnit delta = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.05;

                    if (ConnectionPoints.Contains("Inlet"))
                    {
                        ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Left;
                    }
                    if (ConnectionPoints.Contains("Underflow"))
                    {
                        // All offsets are reset to zero before each point is set, because the same
                        // offset object is reused for every point.
                        offset.Y = new MeasurementUnit(0, MeasurementUnitType.Inch);
                        offset.X = new MeasurementUnit(0, MeasurementUnitType.Inch);
                        ConnectionPoints["Underflow"].PositionType = ElementPointPositionType.Bottom;
                        ConnectionPoints["Underflow"].Offset = new Point2DExtended(offset);
                        ConnectionPoints["Underflow"].Product = "Clarifier Underflow";
                    }
                    if (ConnectionPoints.Contains("Overflow"))
                    {
                        offset.Y = new MeasurementUnit(0, MeasurementUnitType.Inch);
                        offset.X = new MeasurementUnit(0, MeasurementUnitType.Inch);
                        // An offset of 2/15 of the height lines up with the right end of the
                        // sloping upper band, 0.2 inch at a height of 1.5 inches.
                        offset.Y = offset.Y + polyheigh / 15 * 2;
                        ConnectionPoints["Overflow"].PositionType = ElementPointPositionType.Right;
                        ConnectionPoints["Overflow"].Offset = new Point2DExtended(offset);
                        ConnectionPoints["Overflow"].Product = "Clarifier Overflow";
                    }
                    // This point is positioned only if a point with this exact name exists; the
                    // "Wash" rename above produces "Backwash", not this name.
                    if (ConnectionPoints.Contains("Wash Water"))
                    {
                        offset.Y = new MeasurementUnit(0, MeasurementUnitType.Inch);
                        offset.X = new MeasurementUnit(0, MeasurementUnitType.Inch);
                        offset.Y = offset.Y + delta;
                        ConnectionPoints["Wash Water"].PositionType = ElementPointPositionType.Top;
                        ConnectionPoints["Wash Water"].Offset = new Point2DExtended(offset);
                    }
                    if (ConnectionPoints.Contains("Backwash"))
                    {
                        offset.Y = new MeasurementUnit(0, MeasurementUnitType.Inch);
                        offset.X = new MeasurementUnit(0, MeasurementUnitType.Inch);
                        // The offset is 2/3 of the height plus a tenth, about 0.767 of the height,
                        // and a quarter of the width to the left. At 1 x 1.5 inches that is 1.15
                        // inches down and -0.25 inch across.
                        offset.Y = offset.Y + polyheigh * 2.0 / 3.0 + polyheigh * 0.1;
                        offset.X = offset.X - width / 4.0;
                        ConnectionPoints["Backwash"].PositionType = ElementPointPositionType.Left;
                        ConnectionPoints["Backwash"].Offset = new Point2DExtended(offset);
                        ConnectionPoints["Backwash"].Product = "Clarifier BackWash";
                    }
                }
            }
        }
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);

            CycadXml cycadXml = new CycadXml();

            // The two parameters are appended to the "ParameterList" child of the node. The ratio
            // goes through double.ToString(), so it is formatted with the current culture and
            // given no unit.
            XmlNode parameterList = node.SelectSingleNode("ParameterList");
            cycadXml.AppendXmlParameterNode(parameterList, "Underflow Percent Solids", pcSolids.Percentage, pcSolids.Unit);
            cycadXml.AppendXmlParameterNode(parameterList, "Backwash Ratio", backWashRatio.ToString(), "");
        }
    }
}
