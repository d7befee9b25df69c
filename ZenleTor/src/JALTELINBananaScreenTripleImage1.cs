/*
 * Defines a three-deck banana screen element for a flowsheet diagram, built on JALTELINScreenBase,
 * which adds deck 2 and deck 3 behaviour to what the base handles for deck 1. The constructor sets
 * size, picture and deck apertures. OnAddToDiagram adds the extra wash-water and deck connection
 * points and then places them through PositionConnectionPoints. Serialization writes only a
 * version stamp at this level and reads deck objects back only from older archives. XmlProcessUnit
 * exports the deck 2 and 3 parameters and partition curves, and XmlProcessUnitResults reads
 * per-deck efficiencies back from result nodes.
 */
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorneNor.ImageProvider;
using DorvoTec;
using ValleDex;
using System;
using System.ComponentModel;
using System.Xml;

namespace ZenleTor
{
    [CustomElementTypeAttribute("JALTELIN Banana Screen Triple", "Sam Taylor", "JALTELIN Library")]
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    public class JALTELINBananaScreenTripleImage1 : JALTELINScreenBase, IFLSScreen
    {
        /// <summary>
        /// Holds the shared image provider taken in the constructor; it is only used there to load
        /// the three-deck picture.
        /// </summary>
        ImageProvider _imageProvider;
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Banana Screen Triple Deck"; }
        }
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Banana Screen Triple Deck"; }
        }
        [Browsable(false)]
        public override string EquipmentCode
        {
            get { return "SCB"; }
        }
        /// <summary>
        /// These four points exist from construction but join ConnectionPoints only in
        /// OnAddToDiagram; the name strings given here must match the names that OnAddToDiagram and
        /// PositionConnectionPoints look up.
        /// </summary>
        public ConnectionPoint inputB = new ConnectionPoint(ConnectionPointType.Through, ElementPointPositionType.BottomLeft, "Wash Water Deck 2");
        public ConnectionPoint inputC = new ConnectionPoint(ConnectionPointType.Through, ElementPointPositionType.BottomLeft, "Wash Water Deck 3");
        public ConnectionPoint outputB = new ConnectionPoint(ConnectionPointType.Output, ElementPointPositionType.TopRight, "Deck2");
        public ConnectionPoint outputC = new ConnectionPoint(ConnectionPointType.Output, ElementPointPositionType.TopRight, "Deck3");

        public JALTELINBananaScreenTripleImage1()
        {
            // Size is set first because the picture below is sized from BoundingRectangle, so the
            // element starts as 3 m by 1.5 m.
            Size = new Size2D(new MeasurementUnit(3.0, MeasurementUnitType.Meter), new MeasurementUnit(1.5, MeasurementUnitType.Meter));
            DrawingSelection = eDrawingSelection.Block_Flow_Symbol;
            _imageProvider = ImageProvider.GetInstance;
            var image = _imageProvider.GetImage("JALTELIN_Vibrating Banana Screen_3 Deck.png");
            ElePicture = new Picture(new ImageDescriptor(image), this.BoundingRectangle, 1);
            // Only decks 2 and 3 get apertures here, stored as text (50.0 mm and 25.0 mm); deck 1
            // keeps whatever the base gives it.
            Parameters.NumberOfDecks = 3;
            ScreenDeck2.DeckAperture.Length = "50.0";
            ScreenDeck2.DeckAperture.Unit = "mm";
            ScreenDeck3.DeckAperture.Length = "25.0";
            ScreenDeck3.DeckAperture.Unit = "mm";
        }
        /// <summary>
        /// Constructor.
        /// </summary> 
        [Description("Constructor.")]
        protected JALTELINBananaScreenTripleImage1(StructuredDeserializationArchive archive) : base(archive) { }
        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        /// <param name="archive"></param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // Only a version stamp is written at this level; no deck objects follow it, which is
            // why DeserializeObjectInfo reads decks only from archives older than 2.0.0.2.
            archive.WriteVersion(2, 0, 0, 2);
        }
        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive"></param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // Older archives carry the deck 2 and deck 3 objects right after the version, so they
            // must be read in this order; an object of another type becomes null through the
            // as-cast.
            if (archive.ReadVersion(2, 0, 0, 2) < DottedVersion.BuildVersion(2, 0, 0, 2))
            {
                ScreenDeck2 = archive.ReadObject() as JALTELINScreenDeck;
                ScreenDeck3 = archive.ReadObject() as JALTELINScreenDeck;
            }
            // Runs after any deck replacement so that decks read from an older archive are also
            // linked back to this element.
            AssignPaternity();
        }
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
            // The base may pass a copy of another type, and then there is nothing specific to
            // copy.
            if (!(shallowCopy is JALTELINBananaScreenTripleImage1)) return;
            JALTELINBananaScreenTripleImage1 clonee = shallowCopy as JALTELINBananaScreenTripleImage1;
            // Only the model and two deck 1 values are copied here; the deck 1 values are cloned
            // so the copy does not share those objects, and a Clone result of another type becomes
            // null.
            clonee.Parameters.Model = Parameters.Model;
            clonee.ScreenDeck1.DeckMoistureInOversize = ScreenDeck1.DeckMoistureInOversize.Clone() as ValueAndPercentage;
            clonee.ScreenDeck1.DeckOversizePercentage= ScreenDeck1.DeckOversizePercentage.Clone() as ValueAndPercentage;
        }
        protected override void DrawShape(IRenderEngine engine)
        {
            base.DrawShape(engine);
        }

        /// <summary>
        /// Draws the symbol as a closed five-point outline taken from BoundingRectangle, with a
        /// dashed line across it. For a 3 m by 1.5 m element, p3 and p5 lie 0.375 m below the top
        /// and p4 lies 2.001 m from the left at the bottom edge.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D originPoint = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit l = BoundingRectangle.Width;
            MeasurementUnit h = BoundingRectangle.Height;

            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Point2D p3 = new Point2D();
            Point2D p4 = new Point2D();
            Point2D p5 = new Point2D();
            p1.X = originPoint.X;
            p1.Y = originPoint.Y;
            p2.X = originPoint.X + l;
            p2.Y = originPoint.Y;
            p3.X = originPoint.X + l;
            p3.Y = originPoint.Y + h * 0.25;
            p4.X = originPoint.X + l * 0.667;
            p4.Y = originPoint.Y + h;

            p5.X = originPoint.X;
            p5.Y = originPoint.Y + h * 0.25;

            Line l1 = new Line(p1, p2);
            Line l2 = new Line(p2, p3);
            Line l3 = new Line(p3, p4);
            Line l4 = new Line(p4, p5);
            Line l5 = new Line(p5, p1);

            // This line is not part of the outline; it is drawn dashed after the fill, across the
            // shape at quarter height.
            Line l6 = new Line(p5, p3);

            Polyspline polySpline = new Polyspline();
            polySpline.AddToTail(l1);
            polySpline.AddToTail(l2);
            polySpline.AddToTail(l3);
            polySpline.AddToTail(l4);
            polySpline.AddToTail(l5);
            // The five lines are added tail to tail so the outline runs p1, p2, p3, p4, p5 and
            // closes back at p1 before being filled and stroked.
            polySpline.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, polySpline);
            Rendering.DrawGeometryPrimitive(engine, polySpline);
            // The dash style is set on a temporary style inside a using block, so only the cross
            // line l6 is drawn dashed.
            using (var style = new Style { OutlineProperties = this.Style.OutlineProperties })
            {
                style.OutlineProperties.DashStyle = LineDashStyle.Dash;
                engine.Graphics.SetStyle(style);
                Rendering.DrawGeometryPrimitive(engine, l6);
            }
        }

        /// <summary>
        /// A new element starts with 50 mm and 25 mm apertures (constructor); adding it to a diagram
        /// keeps them.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            // Runs before the base call, so the decks are linked to this element before the base
            // sets up the diagram side.
            AssignPaternity();
            base.OnAddToDiagram(document);
            // Each point is added only when no point of that name exists yet, so calling this
            // again, or on an element that already has the points, adds no duplicates.
            if (!this.ConnectionPoints.Contains("Wash Water Deck 2"))
            {
                this.ConnectionPoints.Add(inputB);
            }
            if (!this.ConnectionPoints.Contains("Wash Water Deck 3"))
            {
                this.ConnectionPoints.Add(inputC);
            }
            if (!this.ConnectionPoints.Contains("Deck2"))
            {
                this.ConnectionPoints.Add(outputB);
            }
            if (!this.ConnectionPoints.Contains("Deck3"))
            {
                this.ConnectionPoints.Add(outputC);
            }
            // The single-deck name "Wash Water" is renamed so that the deck 1 input matches the
            // numbered deck 2 and 3 inputs.
            if (this.ConnectionPoints.Contains("Wash Water"))
            {
                base.ReplaceConnectionPointName("Wash Water", "Wash Water Deck 1");
            }
            // Placement and colouring come after all additions and the rename, so they cover the
            // full set of points.
            PositionConnectionPoints();
            base.ColorAllConnectionPoints();
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomLeft; // Default, each object can be changed what he wants.

        }
        /// <summary>
        /// Does nothing unless an "Inlet" point exists. In block mode it hands placement to
        /// PositionConnectionPointsDrawAsABlock; otherwise it sets a corner or side and an offset
        /// for each named point that is present.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            // Needs override, because connection point positions are not well placed
            if (this.ConnectionPoints.Contains("Inlet"))
            {
                if (this.DrawAsBlock)
                {
                    // Connection Points Position (ConvexHull) Drawn as Block [ + ] 
                    PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    // One offset object is reused for every point, and each branch sets both X and
                    // Y before assigning it.
                    Point2D offset = new Point2D();
                    if (this.ConnectionPoints.Contains("Inlet"))
                    {
                        offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0;
                        offset.Y = BoundingRectangle.Top - this.BoundingRectangle.Top;
                        ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.TopLeft;
                        ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
                    }
                    if (this.ConnectionPoints.Contains("Wash Water Deck 2"))
                    {
                        // For a 3 m wide element this gives X = -0.3 m; Y is Top minus Top, so
                        // always zero.
                        offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.1;
                        offset.Y = BoundingRectangle.Top - this.BoundingRectangle.Top;
                        ConnectionPoints["Wash Water Deck 2"].PositionType = ElementPointPositionType.BottomLeft;
                        ConnectionPoints["Wash Water Deck 2"].Offset = (Point2DExtended)(offset);
                    }
                    if (this.ConnectionPoints.Contains("Wash Water Deck 3"))
                    {
                        offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.1;
                        offset.Y = BoundingRectangle.Top - this.BoundingRectangle.Top;
                        ConnectionPoints["Wash Water Deck 3"].PositionType = ElementPointPositionType.LeftCenter;
                        ConnectionPoints["Wash Water Deck 3"].Offset = (Point2DExtended)(offset);
                    }
                    if (this.ConnectionPoints.Contains("Deck2"))
                    {
                        offset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0;
                        // Offsets are fractions of Top minus Bottom, so their sign follows the
                        // coordinate system; for a 1.5 m high element, Deck2 moves 0.75 m from its
                        // corner and Deck3 moves 0.375 m.
                        offset.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.5;
                        ConnectionPoints["Deck2"].PositionType = ElementPointPositionType.TopRight;
                        ConnectionPoints["Deck2"].Offset = (Point2DExtended)(offset);
                        // Besides placement, the product label and name are set on these output
                        // points each time this runs.
                        ConnectionPoints["Deck2"].Product = "Banana Screen Deck 1";
                        ConnectionPoints["Deck2"].Name = "Deck2";
                    }
                    if (this.ConnectionPoints.Contains("Deck3"))
                    {
                        offset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0;
                        offset.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.25;
                        ConnectionPoints["Deck3"].PositionType = ElementPointPositionType.TopRight;
                        ConnectionPoints["Deck3"].Offset = (Point2DExtended)(offset);
                        ConnectionPoints["Deck3"].Product = "Banana Screen Deck 2";
                        ConnectionPoints["Deck3"].Name = "Deck3";
                    }
                    if (this.ConnectionPoints.Contains("Undersize"))
                    {
                        // The 0.667 width factor puts Undersize at the same x as p4 in DrawSymbol
                        // (2.001 m on a 3 m element), one full height from the top-left corner.
                        offset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.667;
                        offset.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 1;
                        ConnectionPoints["Undersize"].PositionType = ElementPointPositionType.TopLeft;
                        ConnectionPoints["Undersize"].Offset = (Point2DExtended)(offset);
                        ConnectionPoints["Undersize"].Product = "Banana Screen Undersize";
                        ConnectionPoints["Undersize"].Name = "Undersize";
                    }
                    if (this.ConnectionPoints.Contains("Oversize"))
                    {
                        offset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0;
                        offset.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.25;
                        ConnectionPoints["Oversize"].PositionType = ElementPointPositionType.LeftCenter;
                        ConnectionPoints["Oversize"].Offset = (Point2DExtended)(offset);
                        ConnectionPoints["Oversize"].Product = "Banana Screen Oversize";
                        ConnectionPoints["Oversize"].Name = "Oversize";
                    }
                }
            }
        }
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            // Deck count is forced to 3 before the base call so the base export runs with three
            // decks set.
            this.Parameters.NumberOfDecks = 3;
            base.XmlProcessUnit(node, doc);
            CycadXml _CycadXml = new CycadXml();
            // Expects a ParameterList child under node; if there is none, SelectSingleNode returns
            // null and the calls below throw.
            XmlNode parameterListNode = node.SelectSingleNode("ParameterList");
            // Deck 2 values are appended before deck 3 in a fixed order: moisture, oversize
            // fraction, wash water ratio, then aperture length.
            _CycadXml.AppendXmlParameterNode(parameterListNode, "Deck 2 Oversize Moisture", this.ScreenDeck2.DeckMoistureInOversize.Percentage, "");
            _CycadXml.AppendXmlParameterNode(parameterListNode, "Deck 2 Oversize Fraction", this.ScreenDeck2.DeckOversizePercentage.Percentage, "");
            _CycadXml.AppendXmlParameterNode(parameterListNode, "Deck 2 Wash Water Ratio", this.ScreenDeck2.DeckWashWaterRatio.ToString(), "");
            _CycadXml.AppendXmlParameterNode(parameterListNode, "Deck 2 Aperture", this.ScreenDeck2.DeckAperture.Length.ToString(), "");
            _CycadXml.AppendXmlParameterNode(parameterListNode, "Deck 3 Oversize Moisture", this.ScreenDeck3.DeckMoistureInOversize.Percentage, "");
            _CycadXml.AppendXmlParameterNode(parameterListNode, "Deck 3 Oversize Fraction", this.ScreenDeck3.DeckOversizePercentage.Percentage, "");
            _CycadXml.AppendXmlParameterNode(parameterListNode, "Deck 3 Wash Water Ratio", this.ScreenDeck3.DeckWashWaterRatio.ToString(), "");
            _CycadXml.AppendXmlParameterNode(parameterListNode, "Deck 3 Aperture", this.ScreenDeck3.DeckAperture.Length.ToString(), "");
            //Overall
            XmlElement DeckPartitionCurveList2Node = parameterListNode.OwnerDocument.CreateElement("Deck2PartitionCurveList");
            XmlNode PartitionCurveNodeDeck2Overall = _CycadXml.AppendXmlPartitionCurveNode(DeckPartitionCurveList2Node, "Overall", "", this.ScreenDeck2.DeckPartitionCurve.PartitionCurveName, this.ScreenDeck2.DeckPartitionCurve.PartitionCurveVariable);
            // The four generic curve parameters map in order to d50, sharpness index, short
            // circuit factor and reference cutpoint, and only d50 carries the curve unit.
            _CycadXml.AppendXmlParameterNode(PartitionCurveNodeDeck2Overall, "d50", this.ScreenDeck2.DeckPartitionCurve.PartitionCurveParameter1.ToString(), this.ScreenDeck2.DeckPartitionCurve.PartitionCurveUnit);
            _CycadXml.AppendXmlParameterNode(PartitionCurveNodeDeck2Overall, "Sharpness Index", this.ScreenDeck2.DeckPartitionCurve.PartitionCurveParameter2.ToString(), "");
            _CycadXml.AppendXmlParameterNode(PartitionCurveNodeDeck2Overall, "Short Circuit Factor", this.ScreenDeck2.DeckPartitionCurve.PartitionCurveParameter3.ToString(), "");
            _CycadXml.AppendXmlParameterNode(PartitionCurveNodeDeck2Overall, "Reference Cutpoint", this.ScreenDeck2.DeckPartitionCurve.PartitionCurveParameter4.ToString(), "");
            parameterListNode.AppendChild(DeckPartitionCurveList2Node);
            XmlElement DeckPartitionCurveList3Node = parameterListNode.OwnerDocument.CreateElement("Deck3PartitionCurveList");
            XmlNode PartitionCurveNodeDeck3Overall = _CycadXml.AppendXmlPartitionCurveNode(DeckPartitionCurveList3Node, "Overall", "", this.ScreenDeck3.DeckPartitionCurve.PartitionCurveName, this.ScreenDeck3.DeckPartitionCurve.PartitionCurveVariable);
            _CycadXml.AppendXmlParameterNode(PartitionCurveNodeDeck3Overall, "d50", this.ScreenDeck3.DeckPartitionCurve.PartitionCurveParameter1.ToString(), this.ScreenDeck3.DeckPartitionCurve.PartitionCurveUnit);
            _CycadXml.AppendXmlParameterNode(PartitionCurveNodeDeck3Overall, "Sharpness Index", this.ScreenDeck3.DeckPartitionCurve.PartitionCurveParameter2.ToString(), "");
            _CycadXml.AppendXmlParameterNode(PartitionCurveNodeDeck3Overall, "Short Circuit Factor", this.ScreenDeck3.DeckPartitionCurve.PartitionCurveParameter3.ToString(), "");
            _CycadXml.AppendXmlParameterNode(PartitionCurveNodeDeck3Overall, "Reference Cutpoint", this.ScreenDeck3.DeckPartitionCurve.PartitionCurveParameter4.ToString(), "");
            parameterListNode.AppendChild(DeckPartitionCurveList3Node);
        }
        /// <summary>
        /// Handles one result node at a time: its Name text picks which deck's efficiency gets the
        /// Value text, and any other name is ignored. A node without Name or Value children gives
        /// null and throws when read.
        /// </summary>
        public void XmlProcessUnitResults(XmlNode nodeP)
        {
            XmlNode tagNodeP = nodeP.SelectSingleNode("Name");
            XmlNode valueNodeP = nodeP.SelectSingleNode("Value");
            // Names are compared exactly, case and spacing included, so "Screen Efficiency 1"
            // updates deck 1 and the others update decks 2 and 3.
            if (tagNodeP.InnerText == "Screen Efficiency 1")
            {
                this.ScreenDeck1.DeckEfficiency.Percentage = valueNodeP.InnerText;
            }
            if (tagNodeP.InnerText == "Screen Efficiency 2")
            {
                this.ScreenDeck2.DeckEfficiency.Percentage = valueNodeP.InnerText;
            }
            if (tagNodeP.InnerText == "Screen Efficiency 3")
            {
                this.ScreenDeck3.DeckEfficiency.Percentage = valueNodeP.InnerText;
            }
        }

    }
}
