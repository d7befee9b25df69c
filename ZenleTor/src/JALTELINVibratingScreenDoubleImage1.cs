using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Xml;

using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

using DorvoTec;
using ValleDex;
using DorneNor.ImageProvider;

namespace ZenleTor
{
    [CustomElementType("JALTELIN Vibrating Screen Double", "Alex", "JALTELIN Library")]
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    public class JALTELINVibratingScreenDoubleImage1 : JALTELINScreenBase, IFLSScreen
    {
        /// <summary>
        /// Shared provider instance fetched in the constructor and used there only to load the
        /// element picture.
        /// </summary>
        private ImageProvider _imageProvider;

        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Vibrating Screen Double Deck"; }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Screen Vibrating Double Deck"; }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get { return "SCV"; }
        }

        /// <summary>
        /// Both points are created with the object, but they join ConnectionPoints only in
        /// OnAddToDiagram, and only when no point with the same name exists.
        /// </summary>
        public ConnectionPoint inputB = new ConnectionPoint(ConnectionPointType.InPoint, ElementPointPositionType.ExactPoint, "Wash Water Deck 2");
        public ConnectionPoint outputB = new ConnectionPoint(ConnectionPointType.OutPoint, ElementPointPositionType.ExactPoint, "Deck2");

        public JALTELINVibratingScreenDoubleImage1()
            : base()
        {
            this.Size = new Size2D(new MeasurementUnit(3.0, MeasurementUnitType.Meter), new MeasurementUnit(1.5, MeasurementUnitType.Meter));
            this.DrawingSelection = eDrawingSelection.PFD | eDrawingSelection.BFD;
            _imageProvider = ImageProvider.GetInstance;
            Image image = _imageProvider.GetImage("JALTELIN_Vibrating Horizontal Screen _2 Deck.png");
            this.ElePicture = new Picture(new ImageDescriptor(image), this.BoundingRectangle, 1.0f);
            // Two decks, matching the picture; ScreenDeck2 is configured just below.
            Parameters.NumberOfDecks = 2;
            // A new element starts with a 50 mm deck 2 aperture.
            ScreenDeck2.DeckAperture.Length = "50.0";
            // Length and unit are set separately as strings; together they give 50.0 mm.
            ScreenDeck2.DeckAperture.Unit = "mm";
        }
		
        /// <summary>
        /// Default deserializing constructor
        /// </summary>
        /// <param name="archive">archive from which to deserialize</param>
        [Description("Constructor.")]
        protected JALTELINVibratingScreenDoubleImage1(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The archive to serialize to.</param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // The stamp comes before ScreenDeck2, so a reader can tell from it whether a deck
            // object follows.
            archive.WriteVersion(2, 0, 0, 2);
            // ScreenDeck2 is written as a whole object after the stamp; DeserializeObjectInfo
            // reads it back with ReadObject.
            archive.WriteObject(ScreenDeck2);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The archive to deserialize from.</param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // The stored version is compared with 2.0.0.2. Archives stamped lower hold no deck
            // object, and then this method leaves ScreenDeck2 unchanged. A read object of another
            // type becomes null through the as cast.
            if (archive.ReadVersion(2, 0, 0, 2) >= DottedVersion.BuildVersion(2, 0, 0, 2))
            {
                ScreenDeck2 = archive.ReadObject() as JALTELINScreenDeck;
            }
            // Runs last, after ScreenDeck2 may have been replaced by the loaded object.
            AssignPaternity();
        }

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // The base copy always runs; the deck 1 values below are handled only when the target
            // is the same type.
            if (!(shallowCopy is JALTELINVibratingScreenDoubleImage1))
                return;

            JALTELINVibratingScreenDoubleImage1 tShallowCopy = shallowCopy as JALTELINVibratingScreenDoubleImage1;
            // Both deck 1 oversize values go through Clone(); the as cast yields null for a result
            // of another type.
            tShallowCopy.ScreenDeck1.DeckMoistureInOversize = ScreenDeck1.DeckMoistureInOversize.Clone() as ValueAndPercentage;
            tShallowCopy.ScreenDeck1.DeckOversizePercentage = ScreenDeck1.DeckOversizePercentage.Clone() as ValueAndPercentage;
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            // All drawing is left to the base class.
            base.DrawShape(engine);
        }

        /// <summary>
        /// Internal method to draw a double vibrating horizontal screen.
        /// </summary>
        /// <param name="engine">The render engine to use for drawing.</param>
        private void DrawSymbol(IRenderEngine engine)
        {
            // Draws the same outline as the single-deck element: top edge, right side down to 25%
            // of the height, a diagonal to a bottom point at 66.7% of the width, then up to the
            // left side. At 3 m by 1.5 m the bottom point is about 2.0 m across and 1.5 m down.
            Point2D ptTL = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
            MeasurementUnit width = this.BoundingRectangle.Width;
            MeasurementUnit height = this.BoundingRectangle.Height;

            Point2D ptTopLeft = new Point2D();
            Point2D ptTopRight = new Point2D();
            Point2D ptBottomRight = new Point2D();
            Point2D ptBottomMiddle = new Point2D();
            Point2D ptBottomLeft = new Point2D();

            ptTopLeft.X = ptTL.X;
            ptTopLeft.Y = ptTL.Y;

            ptTopRight.X = ptTL.X + width;
            ptTopRight.Y = ptTL.Y;

            ptBottomRight.X = ptTL.X + width;
            ptBottomRight.Y = ptTL.Y + (height * 0.25);

            ptBottomMiddle.X = ptTL.X + (width * 0.667);
            ptBottomMiddle.Y = ptTL.Y + height;

            ptBottomLeft.X = ptTL.X;
            ptBottomLeft.Y = ptTL.Y + (height * 0.25);

            Line line1 = new Line(ptTopLeft, ptTopRight);
            Line line2 = new Line(ptTopRight, ptBottomRight);
            Line line3 = new Line(ptBottomRight, ptBottomMiddle);
            Line line4 = new Line(ptBottomMiddle, ptBottomLeft);
            Line line5 = new Line(ptBottomLeft, ptTopLeft);
            // Drawn separately from the polyspline, as a dashed line across the 25% height level.
            Line line6 = new Line(ptBottomLeft, ptBottomRight);

            Polyspline polySpline = new Polyspline();
            polySpline.AddToTail(line1);
            polySpline.AddToTail(line2);
            polySpline.AddToTail(line3);
            polySpline.AddToTail(line4);
            polySpline.AddToTail(line5);
            polySpline.CloseFigure();

            // The fill comes first, so the outline is drawn over it.
            Rendering.FillGeometryPrimitive(engine, polySpline);
            Rendering.DrawGeometryPrimitive(engine, polySpline);

            // The temporary style takes the element's outline properties and sets a dash style
            // before the crossing line is drawn. It is disposed at the end of the block.
            using (Style tempStyle = new Style())
            {
                tempStyle.OutlineProperties = this.Style.OutlineProperties;
                tempStyle.OutlineProperties.DashStyle = LineDashStyle.Dash;
                engine.Graphics.SetStyle(tempStyle);
                Rendering.DrawGeometryPrimitive(engine, line6);
            }
        }

        protected override void OnAddToDiagram(Document document)
        {
            // Order matters here: the base step runs first, then missing points are added and
            // renamed, and only then is everything positioned and coloured.
            base.OnAddToDiagram(document);
            this.AssignPaternity();

            // The check is by name, so a diagram that already has "Deck2" or "Wash Water Deck 2"
            // keeps its own points, and the fields are not added twice.
            if (!ConnectionPoints.Contains("Deck2"))
                ConnectionPoints.Add(outputB);

            if (!ConnectionPoints.Contains("Wash Water Deck 2"))
                ConnectionPoints.Add(inputB);

            // A point with the plain "Wash Water" name is renamed to "Wash Water Deck 1",
            // alongside the deck 2 wash-water point.
            if (ConnectionPoints.Contains("Wash Water"))
                ReplaceConnectionPointName("Wash Water", "Wash Water Deck 1");

            // Runs after the points are added and renamed, so the new points also receive offsets.
            PositionConnectionPoints();
            this.ColorAllConnectionPoints();
            this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomLeft;
        }

        protected override void PositionConnectionPoints()
        {
            // Nothing is positioned unless an "Inlet" point exists.
            if (ConnectionPoints.Contains("Inlet"))
            {
                // If drawing as a block call new method
                if (DrawAsBlock == true)
                {
                    base.PositionConnectionPointsDrawAsABlock();
                }
                // Else drawing without block - set all points to exact positions
                else
                {
                    // Variable to set ElementPoints
                    Point2D tempPositionSet = new Point2D();
                    // Setting up inlet
                    if (ConnectionPoints.Contains("Inlet"))
                    {
                        // Both terms evaluate to zero, so the inlet sits at offset (0, 0).
                        tempPositionSet.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0;
                        tempPositionSet.Y = (BoundingRectangle.Top - BoundingRectangle.Top);

                        ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.ExactPoint;
                        ConnectionPoints["Inlet"].Offset = (Point2DExtended)(tempPositionSet);     // Set ElementPoint
                    }

                    // Setting up Wash Water for the top deck
                    if (ConnectionPoints.Contains("Wash Water Deck 2"))
                    {
                        // Anchored at RightTop, with X at minus 10% of the width and Y at 0. At 3
                        // m wide this gives -0.3 m.
                        tempPositionSet.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.1;
                        tempPositionSet.Y = (BoundingRectangle.Top - BoundingRectangle.Top);

                        ConnectionPoints["Wash Water Deck 2"].PositionType = ElementPointPositionType.RightTop;
                        ConnectionPoints["Wash Water Deck 2"].Offset = (Point2DExtended)(tempPositionSet);     // Set ElementPoint
                    }

                    // Setting up Deck2
                    if (ConnectionPoints.Contains("Deck2"))
                    {
                        // Anchored at RightCenter. Y is Top minus Bottom times 0.20, which is
                        // minus 20% of the height (-0.3 m for 1.5 m), and X is 0.
                        tempPositionSet.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0;
                        tempPositionSet.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.20;

                        ConnectionPoints["Deck2"].PositionType = ElementPointPositionType.RightCenter;
                        ConnectionPoints["Deck2"].Offset = (Point2DExtended)(tempPositionSet);     // Set ElementPoint
                        // The deck 2 output gets the middle-deck product, and its name is reset to
                        // "Deck2".
                        ConnectionPoints["Deck2"].Product = "Vibratory Screen Middle Deck";
						ConnectionPoints["Deck2"].Name = "Deck2";
                    }

                    // Setting up Undersize
                    if (ConnectionPoints.Contains("Undersize"))
                    {
                        // X is at 66.7% of the width and Y at the full height, which is the bottom
                        // point of the outline.
                        tempPositionSet.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.667;
                        tempPositionSet.Y = -(BoundingRectangle.Top - BoundingRectangle.Bottom) * 1.0;

                        ConnectionPoints["Undersize"].PositionType = ElementPointPositionType.ExactPoint;
                        ConnectionPoints["Undersize"].Offset = (Point2DExtended)(tempPositionSet);     // Set ElementPoint
                        ConnectionPoints["Undersize"].Product = "Vibratory Screen Undersize";
                    }

                    // Setting up Oversize
                    if (ConnectionPoints.Contains("Oversize"))
                    {
                        // Anchored at RightTop, 25% of the height down, where the right side of
                        // the outline ends.
                        tempPositionSet.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0;
                        tempPositionSet.Y = -(BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.25;

                        ConnectionPoints["Oversize"].PositionType = ElementPointPositionType.RightTop;
                        ConnectionPoints["Oversize"].Offset = (Point2DExtended)(tempPositionSet);     // Set ElementPoint
                        ConnectionPoints["Oversize"].Product = "Vibratory Screen Oversize";
                    }
                }

            }
            
        }

        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            // Set before the base call, so any use of NumberOfDecks inside the base handler reads
            // 2.
            Parameters.NumberOfDecks = 2;
            base.XmlProcessUnit(node, doc);
            CycadXml xml = new CycadXml();

            // The deck 2 entries are appended into the existing ParameterList child of the same
            // node.
            XmlNode parameterListNode = node.SelectSingleNode("ParameterList");
            // Each deck 2 value is written as a string with an empty unit.
            xml.AppendXmlParameterNode(parameterListNode, "Deck 2 Oversize Moisture", ScreenDeck2.DeckMoistureInOversize.Percentage, "");
            xml.AppendXmlParameterNode(parameterListNode, "Deck 2 Oversize Fraction", ScreenDeck2.DeckOversizePercentage.Percentage, "");
            xml.AppendXmlParameterNode(parameterListNode, "Deck 2 Wash Water Ratio", ScreenDeck2.DeckWashWaterRatio.ToString(), "");
            xml.AppendXmlParameterNode(parameterListNode, "Deck 2 Aperture", ScreenDeck2.DeckAperture.Length.ToString(), "");

            XmlElement partitionCurveListNodeScreen2 = parameterListNode.OwnerDocument.CreateElement("Deck2PartitionCurveList");
            // A single curve node named "Overall" carries the deck 2 curve name and variable.
            XmlNode screen2CurveNode = xml.AppendXmlPartitionCurveNode(partitionCurveListNodeScreen2, "Overall", "",
                    ScreenDeck2.DeckPartitionCurve.PartitionCurveName, ScreenDeck2.DeckPartitionCurve.PartitionCurveVariable);
            // d50 takes the curve's unit; the other three curve parameters are written without
            // one.
            xml.AppendXmlParameterNode(screen2CurveNode, "d50", ScreenDeck2.DeckPartitionCurve.PartitionCurveParameter1.ToString(),
                ScreenDeck2.DeckPartitionCurve.PartitionCurveUnit);
            xml.AppendXmlParameterNode(screen2CurveNode, "Sharpness Index", ScreenDeck2.DeckPartitionCurve.PartitionCurveParameter2.ToString(),
                "");
            xml.AppendXmlParameterNode(screen2CurveNode, "Short Circuit Factor", ScreenDeck2.DeckPartitionCurve.PartitionCurveParameter3.ToString(),
                "");
            xml.AppendXmlParameterNode(screen2CurveNode, "Reference Cutpoint", ScreenDeck2.DeckPartitionCurve.PartitionCurveParameter4.ToString(),
                "");
            // The filled deck 2 curve list is attached after the flat parameters, so it appears
            // after them in ParameterList.
            parameterListNode.AppendChild(partitionCurveListNodeScreen2);
        }

        /// <summary>
        /// Reads the Name and Value children. The two names are checked independently, and any
        /// other name is ignored. A missing child makes SelectSingleNode return null, and reading
        /// InnerText on it then throws.
        /// </summary>
        public void XmlProcessUnitResults(XmlNode nodeP)
        {

            XmlNode nameNode = nodeP.SelectSingleNode("Name");
            XmlNode resultValueNode = nodeP.SelectSingleNode("Value");

            if (nameNode.InnerText == "Screen Efficiency 1")
                ScreenDeck1.DeckEfficiency.Percentage = resultValueNode.InnerText;
            // Deck 2's efficiency is set from the same Value text when the name is "Screen
            // Efficiency 2".
            if (nameNode.InnerText == "Screen Efficiency 2")
                ScreenDeck2.DeckEfficiency.Percentage = resultValueNode.InnerText;
        }
    }
}
