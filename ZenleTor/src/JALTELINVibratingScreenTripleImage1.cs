/*
 * Three-deck vibrating screen element for a process flow diagram that builds on the shared screen
 * base. The constructor fixes the size, the icon picture and three decks. Adding the element to a
 * diagram attaches the extra deck 2 and deck 3 wash-water inlets and outlets, then positions and
 * colours every connection point. Drawing adds a pentagon symbol only in standard drawing mode.
 * Archive reading restores decks 2 and 3 only from older archive versions. XML export appends deck
 * 2 and deck 3 parameters and partition curves after the base export, and XML results write screen
 * efficiencies back into the matching deck.
 */
using System;
using System.ComponentModel;
using System.Linq;

using System.Windows.Forms;
using System.Xml;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

using DorvoTec;
using ValleDex;
using DorneNor.ImageProvider;

namespace ZenleTor
{
    /// <summary>
    /// Screen element with three decks; decks 1 to 3 and the parameters come from
    /// JALTELINScreenBase, and this class adds the deck 2 and 3 connection points, symbol, archive
    /// versioning and XML deck data.
    /// </summary>
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    [CustomElementType("JALTELIN Vibrating Screen Triple", "Jordan", "JALTELIN Library")]

    public class JALTELINVibratingScreenTripleImage1 : JALTELINScreenBase, IFLSScreen
    {
        /// <summary>
        /// Shared provider obtained in the constructor through ImageProvider.GetInstance; it is
        /// used there to load the three-deck PNG.
        /// </summary>
        private ImageProvider _imageProvider;
        #region Basic Placeholder information override
        /// <summary>
        /// Fixed display names and equipment code returned for every instance; Browsable(false)
        /// keeps them out of the property grid so they cannot be edited there.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return "Vibrating Screen Triple Deck";
            }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Vibrating Screen Triple Deck";
            }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "SCV";
            }
        }

        #endregion

        #region Connection Points (Consists of Inlet, Underflow(Undersize, Undersize2, Underflow), Overflow(Oversize)

        /// <summary>
        /// Extra inlets and outlets for decks 2 and 3, created with each instance but only added to
        /// ConnectionPoints in OnAddToDiagram; their names are the keys that OnAddToDiagram and
        /// PositionConnectionPoints look up, so a renamed point would no longer be found there.
        /// </summary>
        public ConnectionPoint inputB = new ConnectionPoint(ConnectionPointType.Inlet,
                                                         ElementPointPositionType.Left,
                                                         "Wash Water Deck 2");
        public ConnectionPoint inputC = new ConnectionPoint(ConnectionPointType.Inlet,
                                                         ElementPointPositionType.Left,
                                                         "Wash Water Deck 3");
        /// <summary>
        /// Deck 2 and deck 3 outlets on the right side; PositionConnectionPoints later sets their
        /// offsets and product names.
        /// </summary>
        public ConnectionPoint outputB = new ConnectionPoint(ConnectionPointType.Outlet,
                                                         ElementPointPositionType.Right,
                                                         "Deck2");
        public ConnectionPoint outputC = new ConnectionPoint(ConnectionPointType.Outlet,
                                                         ElementPointPositionType.Right,
                                                         "Deck3");                
            
        #endregion


        /// <summary>
        /// Default element: 3 m by 1.5 m, drawn as both symbol and icon, with a picture from the
        /// image provider and three decks set in the parameters.
        /// </summary>
        public JALTELINVibratingScreenTripleImage1()
            : base()
        {
            // Create new size
            Size = new Size2D(new MeasurementUnit(3, MeasurementUnitType.Meter),
                          new MeasurementUnit(1.5, MeasurementUnitType.Meter));

            // Drawing Selection of Icon/Symbol
            DrawingSelection = eDrawingSelection.BothSymbolAndIcon;

            // Instantiate the image provider
            _imageProvider = ImageProvider.GetInstance;

            // General rule: Image supplied in Png format.  Drawing them with picture will allow
            // better scalability.
            System.Drawing.Image imgDouble1 = _imageProvider.GetImage("JALTELIN_Vibrating Horizontal Screen _3 Deck.png");

            // The picture is fitted to the bounding rectangle as it stands after Size is set, at
            // scale 1.0.
            ElePicture = new Picture(new ImageDescriptor(imgDouble1),
                                           BoundingRectangle,
                                           1.0f);

            // Set new default parameters
            Parameters.NumberOfDecks = 3;
            
        }

        /// <summary>
        /// Constructor: 
        /// 
        /// Create an instance and get preserved information from the archive.
        /// </summary>
        /// <param name="archive"></param>
        [Description("Constructor.")]
        protected JALTELINVibratingScreenTripleImage1(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        #region Serialization
        #region Serialize
        /// <summary>
        /// Serialize object info
        /// </summary>
        /// <param name="archive"></param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The base object info is written first and the version stamp after it, so
            // DeserializeObjectInfo must read in the same order.
            base.SerializeObjectInfo(archive);
            // Only a version stamp is written here, with no deck objects; the extra deck reads
            // below run only for archives stamped before 2.0.0.2.
            archive.WriteVersion(2, 0, 0, 2);
        }
        #endregion

        #region Deserialize
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            // Base data is read before the version, matching the write order in
            // SerializeObjectInfo.
            base.DeserializeObjectInfo(archive);

            // The returned value is compared against DottedVersion.BuildVersion, so both use the
            // same encoded integer form of the dotted version.
            int object_info_version = archive.ReadVersion(2, 0, 0, 2);

            if (object_info_version < DottedVersion.BuildVersion(2, 0, 0, 2))
            {
                // The "as" cast leaves a deck null if the stored object is not a
                // JALTELINScreenDeck, and AssignPaternity then runs with that null.
                ScreenDeck2 = archive.ReadObject() as JALTELINScreenDeck;
                ScreenDeck3 = archive.ReadObject() as JALTELINScreenDeck;
            }
            
            // All deserialized now assign paternity
            AssignPaternity();
        }
        #endregion
        #endregion


        #region Clone    
        /// <summary>
        /// Clone its self internals
        /// </summary>
        /// <param name="shallowCopy"></param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // The base copy runs first; the lines below then replace only two deck 1 values on the
            // copy with cloned objects.
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // If the object passed in was not a VibratingScreen then there is nothing to do
            if (!(shallowCopy is JALTELINVibratingScreenTripleImage1))
            {
                // A copy of another type receives only what the base clone did.
                return;
            }

            JALTELINVibratingScreenTripleImage1 VibrationalScreen = (shallowCopy as JALTELINVibratingScreenTripleImage1);
            // Deck 1 moisture in oversize and oversize percentage are cloned so the copy does not
            // keep this screen's objects; the "as" cast gives null if Clone returns a different
            // type.
            VibrationalScreen.ScreenDeck1.DeckMoistureInOversize = this.ScreenDeck1.DeckMoistureInOversize.Clone() as ValueAndPercentage;
            VibrationalScreen.ScreenDeck1.DeckOversizePercentage = this.ScreenDeck1.DeckOversizePercentage.Clone() as ValueAndPercentage;

        }
        #endregion

        #region Behaviours
        /// <summary>
        /// Draw shape method overrides
        /// Derives from PFDLib 
        /// </summary>
        /// <param name="engine"></param>
        protected override void DrawShape(IRenderEngine engine)
        {
            // With the constructor default BothSymbolAndIcon this branch is skipped, so the
            // pentagon is drawn only when the selection is changed to Standard; the base drawing
            // still runs afterwards in every mode.
            if (DrawingSelection == eDrawingSelection.Standard)
                DrawSymbol(engine);
            // Draw icon on top
            base.DrawShape(engine);
        }

        /// <summary>
        /// 
        /// Function to Draw the element symbol
        /// 
        /// By specification, 
        /// 
        /// Pentagon shape with the base (bottom parallel line of the pentagon) 4 to 5:1 length by the height HE.  
        /// Lines with room for hatch lines on bottom four sides about 1/2 inch. The top of the pentagon is  5/16 inch 
        /// below the top of the symbol.
        /// 
        /// Component Position Notes are Expression based: 
        ///         ~Distance to Edge of Symbol DtES = ROUND(.25Hk,0), where k = 3 (VScreenEnlargementFactor)
        ///         ~Vertical Distance to Top VDtT = ROUND(VScreenRatioTop * HE, 0), where VScreenRatioTop = 0.25 in spec.         
        /// </summary>
        /// <param name="engine"></param>
        private void DrawSymbol(IRenderEngine engine)
        {

            // Corners are computed from the bounding rectangle with Y growing downward, because
            // heights are added to Top to reach the lower points.
            var ptTopLeft = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit width = BoundingRectangle.Width;
            MeasurementUnit height = BoundingRectangle.Height;

            // Five vertices of the outline, traced clockwise from the top left.
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Point2D p3 = new Point2D();
            Point2D p4 = new Point2D();
            Point2D p5 = new Point2D();


            // Set position of the element location             
            p1.X = ptTopLeft.X; // Top Left
            p1.Y = ptTopLeft.Y;

            p2.X = ptTopLeft.X + width; // Top Right
            p2.Y = ptTopLeft.Y;

            p3.X = ptTopLeft.X + width; // Right, end of first chamfer
            // The right edge drops a quarter of the height; for a 3 m by 1.5 m rectangle p3 is 3 m
            // right and 0.375 m down from the top left.
            p3.Y = ptTopLeft.Y + height * 0.25;

            // The bottom point sits about two thirds across; with a 3 m width that is 2.001 m
            // right and 1.5 m down.
            p4.X = ptTopLeft.X + width * (0.667); // Bottom Right, end of second chamfer
            p4.Y = ptTopLeft.Y + height;

            p5.X = ptTopLeft.X; // Bottom Left
            // p5 mirrors p3 on the left edge, so lines6 from p5 to p3 is horizontal at a quarter
            // of the height.
            p5.Y = ptTopLeft.Y + height * 0.25;



            // Surrounding the vibration screen
            Line lines1 = new Line(p1, p2);
            // Consecutive lines share end points, so the five lines form one closed outline when
            // added to the polyspline in this order.
            Line lines2 = new Line(p2, p3);
            Line lines3 = new Line(p3, p4);
            Line lines4 = new Line(p4, p5);
            Line lines5 = new Line(p5, p1);

            // Horizontal Line inside the boundaries
            Line lines6 = new Line(p5, p3);

            // Create overall Polyspline
            Polyspline polySpline = new Polyspline();
            polySpline.AddToTail(lines1);
            polySpline.AddToTail(lines2);
            polySpline.AddToTail(lines3);
            polySpline.AddToTail(lines4);
            polySpline.AddToTail(lines5);
            // Closing the figure gives a closed shape for the fill call that follows.
            polySpline.CloseFigure();

            // Fill
            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, polySpline);
            // Fill comes before the outline so the border is drawn on top of the fill.
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, polySpline);


            // Write Horizontal Dotted Line
            using (Style dottedLineStyle = new Style())
            {

                // Copy out styles from the body's outline
                dottedLineStyle.OutlineProperties = Style.OutlineProperties;

                // Change dash style to indicate that it is considered downstream flow
                dottedLineStyle.OutlineProperties.DashStyle = LineDashStyle.Dot;

                // The dotted style applies only to the line drawn next inside this using block,
                // and the style object is disposed at the end of the block.
                engine.Graphics.SetStyle(dottedLineStyle);

                // The inner horizontal line from p5 to p3 is drawn dotted and is kept out of the
                // filled outline.
                IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, lines6);

            }


            
        }

        #endregion

        #region Connection Point

        /// <summary>
        /// 
        /// Add Connection Points byRef
        /// 
        /// </summary>
        /// <param name="document"></param>
        protected override void OnAddToDiagram(Document document)
        {
            // Base setup runs first, then paternity is assigned before the connection points are
            // checked and added.
            base.OnAddToDiagram(document);

            // All deserialized now assign paternity
            this.AssignPaternity();

            // Each point is added only if no point with that name exists, so loading a saved
            // element or adding it again does not create duplicates.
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

            // A point still called "Wash Water" is renamed to "Wash Water Deck 1", so the deck 1
            // inlet follows the same naming as decks 2 and 3.
            if (this.ConnectionPoints.Contains("Wash Water")) {
                ReplaceConnectionPointName("Wash Water", "Wash Water Deck 1");
            }
            

            // Positioning needs all the points added above; colouring and the bottom-centre tag
            // placement follow.
            this.PositionConnectionPoints();
            this.ColorAllConnectionPoints();
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
        }

        /// <summary>
        /// Revised expression for all position types
        /// 
        /// Sol: position by the ratio of its connection point and the entities' bounding rectangle
        /// 
        /// </summary>
        protected override void PositionConnectionPoints()
        {


            // Nothing is repositioned unless an "Inlet" point exists, and block drawing uses its
            // own layout and returns before any offset below is set.
            if (ConnectionPoints.Contains("Inlet"))
            {

                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }

                Point2D newOffset = new Point2D();



                /*
                 *
                 * Input Feed
                 * 
                 */

                if (ConnectionPoints.Contains("Inlet"))
                {
                    // Offsets are fractions of the rectangle width and height; the inlet gets zero
                    // offset and position type None.
                    newOffset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * (0.0);
                    newOffset.Y = BoundingRectangle.Top - BoundingRectangle.Top;
                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.None;
                    ConnectionPoints["Inlet"].Offset = (Point2DExtended)newOffset;
                }

                if (ConnectionPoints.Contains("Wash Water Deck 2"))
                {
                    // With a 3 m width the deck 2 wash-water inlet sits 0.3 m left of its Left
                    // anchor at zero vertical offset; deck 3 uses the same offset from a Top
                    // anchor.
                    newOffset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * (0.1);
                    newOffset.Y = BoundingRectangle.Top - BoundingRectangle.Top;
                    ConnectionPoints["Wash Water Deck 2"].PositionType = ElementPointPositionType.Left;
                    ConnectionPoints["Wash Water Deck 2"].Offset = (Point2DExtended)newOffset;
                }

                if (ConnectionPoints.Contains("Wash Water Deck 3"))
                {
                    newOffset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * (0.1);
                    newOffset.Y = BoundingRectangle.Top - BoundingRectangle.Top;
                    ConnectionPoints["Wash Water Deck 3"].PositionType = ElementPointPositionType.Top;
                    ConnectionPoints["Wash Water Deck 3"].Offset = (Point2DExtended)newOffset;
                }

                /*
                 * 
                 * Deck2 Screen Flow Positioning
                 * 
                 */

                // Deck2 Screen
                if (ConnectionPoints.Contains("Deck2"))
                {
                    // Top minus Bottom is the negative height when Bottom lies below Top; for 1.5
                    // m the Deck2 outlet is raised 0.75 m from its Right anchor.
                    newOffset.X = (BoundingRectangle.Right - BoundingRectangle.Left) * (0.0);
                    newOffset.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * (0.5);
                    ConnectionPoints["Deck2"].PositionType = ElementPointPositionType.Right;
                    ConnectionPoints["Deck2"].Offset = (Point2DExtended)newOffset;
                    // Product and name are written each time positioning runs, so they remain set
                    // however the point was created.
                    ConnectionPoints["Deck2"].Product = "Vibratory Screen Deck 2";
                    ConnectionPoints["Deck2"].Name = "Deck2";
                }

                /*
                 * 
                 * Deck3 Screen Flow Positioning
                 * 
                 */

                // Deck3 Screen
                if (ConnectionPoints.Contains("Deck3"))
                {
                    newOffset.X = (BoundingRectangle.Right - BoundingRectangle.Left) * (0.0);
                    // Deck3 uses a quarter of the height; for 1.5 m it is raised 0.375 m, below
                    // Deck2.
                    newOffset.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * (0.25);
                    ConnectionPoints["Deck3"].PositionType = ElementPointPositionType.Right;
                    ConnectionPoints["Deck3"].Offset = (Point2DExtended)newOffset;
                    ConnectionPoints["Deck3"].Product = "Vibratory Screen Deck 3";
                    ConnectionPoints["Deck3"].Name = "Deck3";
                }

                /*
                 * 
                 * Output Fraction
                 * 
                 */

                if (ConnectionPoints.Contains("Undersize"))
                {
                    // Undersize goes to the lower vertex of the pentagon: 0.667 of the width
                    // across and a full height down, which is 2.001 m and 1.5 m for a 3 m by 1.5 m
                    // rectangle.
                    newOffset.X = (BoundingRectangle.Right - BoundingRectangle.Left) * (0.667);
                    newOffset.Y = -(BoundingRectangle.Top - BoundingRectangle.Bottom) * (1.0);
                    ConnectionPoints["Undersize"].PositionType = ElementPointPositionType.None;
                    ConnectionPoints["Undersize"].Offset = (Point2DExtended)newOffset;
                    ConnectionPoints["Undersize"].Product = "Vibratory Screen Undersize";
                }

                if (ConnectionPoints.Contains("Oversize"))
                {
                    newOffset.X = (BoundingRectangle.Right - BoundingRectangle.Left) * (0.0);
                    // Oversize is moved down a quarter of the height from its Top anchor, 0.375 m
                    // for a 1.5 m height.
                    newOffset.Y = -(BoundingRectangle.Top - BoundingRectangle.Bottom) * (0.25);
                    ConnectionPoints["Oversize"].PositionType = ElementPointPositionType.Top;
                    ConnectionPoints["Oversize"].Offset = (Point2DExtended)newOffset;
                    ConnectionPoints["Oversize"].Product = "Vibratory Screen Oversize";
                }

            }
        }
        #endregion

        #region Import and Export
        /// <summary>
        /// Import Information From XML Data (This will be read from the licensed Industrial Spreadsheets Users)
        /// </summary>
        /// <param name="node"></param>
        /// <param name="doc"></param>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            // Set to 3 decks for this unit proces
            Parameters.NumberOfDecks = 3;
            // The deck count is set to three before the base export runs; the deck 2 and 3
            // parameters are then appended to the ParameterList child of the same node.
            base.XmlProcessUnit(node, doc);

            // Each value is written as text with an empty unit, except d50, which carries the
            // partition curve unit.
            var cxml = new CycadXml();
            var parameterNode = node.SelectSingleNode("ParameterList");

            // Deck2
            cxml.AppendXmlParameterNode(parameterNode, "Deck 2 Oversize Moisture", ScreenDeck2.DeckMoistureInOversize.Percentage, "");
            cxml.AppendXmlParameterNode(parameterNode, "Deck 2 Oversize Fraction", ScreenDeck2.DeckOversizePercentage.Percentage, "");
            cxml.AppendXmlParameterNode(parameterNode, "Deck 2 Wash Water Ratio", ScreenDeck2.DeckWashWaterRatio.ToString(), "");
            cxml.AppendXmlParameterNode(parameterNode, "Deck 2 Aperture", ScreenDeck2.DeckAperture.Length.ToString(), "");

            // Deck3
            cxml.AppendXmlParameterNode(parameterNode, "Deck 3 Oversize Moisture", ScreenDeck3.DeckMoistureInOversize.Percentage, "");
            cxml.AppendXmlParameterNode(parameterNode, "Deck 3 Oversize Fraction", ScreenDeck3.DeckOversizePercentage.Percentage, "");
            cxml.AppendXmlParameterNode(parameterNode, "Deck 3 Wash Water Ratio", ScreenDeck3.DeckWashWaterRatio.ToString(), "");
            cxml.AppendXmlParameterNode(parameterNode, "Deck 3 Aperture", ScreenDeck3.DeckAperture.Length.ToString(), "");           

            // Deck2 Partition Curve (In Framework this is unit element, but for the xml schema in PFD library it is a list)

            var Deck2PartitionCurveList = parameterNode.OwnerDocument.CreateElement("Deck2PartitionCurveList");
            // Each partition curve is built in its own list element created from the parameter
            // node's document; the helper returns the node that receives the four curve
            // parameters.
            var Deck2PartitionCurveListInfo = cxml.AppendXmlPartitionCurveNode(Deck2PartitionCurveList,
                                          "Overall",
                                           "",
                                           ScreenDeck2.DeckPartitionCurve.PartitionCurveName,
                                           ScreenDeck2.DeckPartitionCurve.PartitionCurveVariable);

            // PartitionCurveParameter1 to 4 are written as d50, Sharpness Index, Short Circuit
            // Factor and Reference Cutpoint, in that order.
            cxml.AppendXmlParameterNode(Deck2PartitionCurveListInfo, "d50", ScreenDeck2.DeckPartitionCurve.PartitionCurveParameter1.ToString(),
                                          ScreenDeck2.DeckPartitionCurve.PartitionCurveUnit);

            cxml.AppendXmlParameterNode(Deck2PartitionCurveListInfo, "Sharpness Index", ScreenDeck2.DeckPartitionCurve.PartitionCurveParameter2.ToString(), "");
            cxml.AppendXmlParameterNode(Deck2PartitionCurveListInfo, "Short Circuit Factor", ScreenDeck2.DeckPartitionCurve.PartitionCurveParameter3.ToString(), "");
            cxml.AppendXmlParameterNode(Deck2PartitionCurveListInfo, "Reference Cutpoint", ScreenDeck2.DeckPartitionCurve.PartitionCurveParameter4.ToString(), "");

            // The deck 2 list is attached only after its children are filled, then deck 3 is built
            // the same way.
            parameterNode.AppendChild(Deck2PartitionCurveList);


            // Deck3 Partition Curve (In Framework this is unit element, but for the xml schema in PFD library it is a list)

            var Deck3PartitionCurveList = parameterNode.OwnerDocument.CreateElement("Deck3PartitionCurveList");
            var Deck3PartitionCurveListInfo = cxml.AppendXmlPartitionCurveNode(Deck3PartitionCurveList,
                                          "Overall",
                                           "",
                                           ScreenDeck3.DeckPartitionCurve.PartitionCurveName,
                                           ScreenDeck3.DeckPartitionCurve.PartitionCurveVariable);

            cxml.AppendXmlParameterNode(Deck3PartitionCurveListInfo, "d50", ScreenDeck3.DeckPartitionCurve.PartitionCurveParameter1.ToString(),
                                          ScreenDeck3.DeckPartitionCurve.PartitionCurveUnit);

            cxml.AppendXmlParameterNode(Deck3PartitionCurveListInfo, "Sharpness Index", ScreenDeck3.DeckPartitionCurve.PartitionCurveParameter2.ToString(), "");
            cxml.AppendXmlParameterNode(Deck3PartitionCurveListInfo, "Short Circuit Factor", ScreenDeck3.DeckPartitionCurve.PartitionCurveParameter3.ToString(), "");
            cxml.AppendXmlParameterNode(Deck3PartitionCurveListInfo, "Reference Cutpoint", ScreenDeck3.DeckPartitionCurve.PartitionCurveParameter4.ToString(), "");

            // The deck 3 curve list goes after the deck 2 list under the parameter node.
            parameterNode.AppendChild(Deck3PartitionCurveList);
            
        }

        /// <summary>
        /// Read screen efficiency results back into the decks
        /// </summary>
        /// <param name="nodeP">Result node holding a Name and a Value</param>
        public void XmlProcessUnitResults(XmlNode nodeP)
        {
            // Get unique node (not filtered) reference
            XmlNode nameNameNode = nodeP.SelectSingleNode("Name");
            // Both Name and Value children must exist, since InnerText is read from each without a
            // null check.
            XmlNode valueValueNode = nodeP.SelectSingleNode("Value");

            // Names are compared as exact, case-sensitive strings; "Screen Efficiency 1" to "3" go
            // to decks 1 to 3, and any other name changes nothing.
            if (nameNameNode.InnerText == "Screen Efficiency 1")
            {
                // The value text is assigned to Percentage as it stands.
                ScreenDeck1.DeckEfficiency.Percentage = valueValueNode.InnerText;
            }

            if (nameNameNode.InnerText == "Screen Efficiency 2")
            {
                ScreenDeck2.DeckEfficiency.Percentage = valueValueNode.InnerText;
            }

            if (nameNameNode.InnerText == "Screen Efficiency 3")
            {
                ScreenDeck3.DeckEfficiency.Percentage = valueValueNode.InnerText;
            }
        }
        #endregion
    }
}
