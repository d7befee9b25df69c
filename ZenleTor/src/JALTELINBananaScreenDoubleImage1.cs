/*
 * Models a two-deck banana screen as a diagram element, building on the shared screen base with a
 * second deck's ports, a picture drawing, versioned archive reading and XML export. The
 * parameterless constructor sets deck 2 defaults, the 3 by 1.5 m size, the picture and a deck
 * count of two. When the element is placed on a diagram, it adds the deck 2 wash water and product
 * ports, renames the first deck's wash water port, and then positions and colours every port by
 * name. For export, XmlProcessUnit appends deck 2 parameters and its partition curve.
 * XmlProcessUnitResults then copies per-deck efficiencies back from result nodes matched by name.
 */
using System;
using System.Xml;
using System.ComponentModel;
using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using DorneNor.ImageProvider;
using DorvoTec;
using ValleDex;

namespace ZenleTor
{
	#region JALTELINBananaScreenDoubleImage1
	[CustomElementType("JALTELIN Banana Screen Double", "Alex", "JALTELIN Library")]
	[TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
	public class JALTELINBananaScreenDoubleImage1 : JALTELINScreenBase, IFLSScreen
	{
		/// <summary>
		/// Only the parameterless constructor assigns this; an element built from an archive leaves
		/// it null.
		/// </summary>
		private ImageProvider _imageProvider;

		#region 0 Member Variables

		/// <summary>
		/// This port exists only on the element until OnAddToDiagram adds it to ConnectionPoints;
		/// PositionConnectionPoints finds it by the name "Wash Water Deck 2", so renaming it here
		/// would leave it unpositioned.
		/// </summary>
		public ConnectionPoint inputB = new ConnectionPoint((ConnectionPointType) ConnectionPointType.Input, (ElementPointPositionType) ElementPointPositionType.Top, "Wash Water Deck 2");
		/// <summary>
		/// Added to ConnectionPoints in OnAddToDiagram and found by the name "Deck2" in
		/// PositionConnectionPoints, where its offset, product and name are set.
		/// </summary>
		public ConnectionPoint outputB = new ConnectionPoint((ConnectionPointType) ConnectionPointType.Output, (ElementPointPositionType) ElementPointPositionType.RightTop, "Deck2");
		
		#endregion

		#region 1 Properties

		[Browsable(false)]
		public override string FriendlyProcessName
		{
			get { return "Banana Screen Double Deck"; }
		}

		[Browsable(false)]
		public override string FriendlyFullProcessName
		{
			get { return "Banana Screen Double Deck"; }
		}

		[Browsable(false)]
		public override string EquipmentCode
		{
			get { return "SCB"; }
		}

		#endregion

		#region 2 Constructors and Destructors

		/// <summary>
		/// Sets the defaults for a newly created element; the archive constructor does not run
		/// this, so loaded elements take these values from the archive instead.
		/// </summary>
		public JALTELINBananaScreenDoubleImage1()
		{
			//set the aperture value of the outer deck
			ScreenDeck2.DeckAperture.Length = "50.0";
			// The aperture is held as a text length plus a text unit, so this default is 50.0 mm
			// for the outer deck.
			ScreenDeck2.DeckAperture.Unit = "mm";
			// The element is 3 m wide and 1.5 m high; the connection point offsets below are
			// fractions of these extents.
			this.Size = new Size2D(new MeasurementUnit(3, MeasurementUnitType.Meter), new MeasurementUnit(1.5, MeasurementUnitType.Meter));

            this.DrawingSelection = eDrawingSelection.Picture;

            // Put pictures into element's ElePicture
            _imageProvider = ImageProvider.GetInstance;
            // The picture is fetched by file name from the shared provider instance and stretched
            // to the bounding rectangle current at construction.
            System.Drawing.Image img = _imageProvider.GetImage("JALTELIN_Vibrating Banana Screen_2 Deck.png");
            this.ElePicture = new Picture(new ImageDescriptor(img), this.BoundingRectangle,1.0f);

            // set the default number of screen decks for this element to 2
            Parameters.NumberOfDecks = 2;

        }

		/// <summary>
		/// Runs only the base archive constructor; deck count, size and picture are not reset here.
		/// </summary>
		[Description("Constructor.")]
		protected JALTELINBananaScreenDoubleImage1(StructuredDeserializationArchive archive)
			: base(archive)
		{

		}

		#endregion

        #region 4 Overridables

        #region 4.1 Serialization & Deserialization

       
        [Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			
            //base class
			base.SerializeObjectInfo(archive);
			// This version must match the one passed to ReadVersion in DeserializeObjectInfo; this
			// override writes nothing else itself.
			archive.WriteVersion((byte) 2, (byte) 0, (byte) 0, (byte) 3);

		}

		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{

			//base class
			base.DeserializeObjectInfo(archive);
			// versionL is the archive's stored version, compared below against versions built with
			// DottedVersion.BuildVersion.
			int versionL = archive.ReadVersion((byte) 2, (byte) 0, (byte) 0, (byte) 3);

            // Add backward compatibility for versions before 2.0.0.2
            if (versionL < DottedVersion.BuildVersion(2, 0, 0, 2))
            {
                ScreenDeck2.DeckMoistureInOversize = archive.ReadObject() as ValueAndPercentage;
                ScreenDeck2.DeckOversizePercentage = archive.ReadObject() as ValueAndPercentage;
                ScreenDeck2.DeckWashWaterRatio = archive.ReadDouble();
                ScreenDeck2.DeckMaterialType = archive.ReadString();
                ScreenDeck2.DeckAperture = archive.ReadObject() as LengthAndUnit;
                ScreenDeck2.DeckPercentPassing = archive.ReadObject() as ValueAndPercentage;
                ScreenDeck2.DeckPercentPassingHalf = archive.ReadObject() as ValueAndPercentage;
                ScreenDeck2.DeckPercentOpenArea = archive.ReadObject() as ValueAndPercentage;
                ScreenDeck2.DeckSlotRatio = archive.ReadDouble();
                ScreenDeck2.DeckTransmissionEfficiency = archive.ReadBoolean();

                ScreenDeck2.DeckFeedEndBedDepth = archive.ReadObject() as LengthAndUnit;
                ScreenDeck2.DeckDischargeEndBedDepth = archive.ReadObject() as LengthAndUnit;
                ScreenDeck2.DeckDesignFactor = archive.ReadDouble();
                ScreenDeck2.DeckUseSimulationFeedrate = archive.ReadBoolean();

                ScreenDeck2.DeckBasicCapacity = archive.ReadDouble();
                ScreenDeck2.DeckAdjustedCapacity = archive.ReadDouble();
                ScreenDeck2.DeckSelectedArea = archive.ReadObject() as AreaAndUnit;
                ScreenDeck2.DeckPartitionCurve = archive.ReadObject() as PartitionCurve;
                
                if (versionL > DottedVersion.BuildVersion(2, 0, 0, 1))
                {
                    ScreenDeck2 = archive.ReadObject() as JALTELINScreenDeck;
                }

            }

            // Runs after reading for every version, as it does again in OnAddToDiagram.
            AssignPaternity();

        }

        #endregion

        /// <summary>
        /// After the base copy, gives the copy its own Clone() of deck 1's moisture and oversize
        /// percentage values instead of sharing this element's objects; deck 2 is not touched here.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
            //base class
            base.CloneInternals(shallowCopy, resetNontransferableData);

			// A copy of another type gets only the base cloning.
			if (!(shallowCopy is JALTELINBananaScreenDoubleImage1))
			{
				return;
			}

			JALTELINBananaScreenDoubleImage1 doubleImage1 = shallowCopy as JALTELINBananaScreenDoubleImage1;
            doubleImage1.ScreenDeck1.DeckMoistureInOversize = ScreenDeck1.DeckMoistureInOversize.Clone() as ValueAndPercentage;
            doubleImage1.ScreenDeck1.DeckOversizePercentage = ScreenDeck1.DeckOversizePercentage.Clone() as ValueAndPercentage;
        }

        #endregion

        #region 6 Drawings

        protected override void DrawShape(IRenderEngine engine)
		{
			

            //call the base class to draw the rectangle
            base.DrawShape(engine);

			
		}

		/// <summary>
		/// For a 3 by 1.5 m rectangle, Pt3 is 3 m right of the top-left corner, Pt4 and Pt6 sit
		/// 0.375 m (a quarter height) from Top on the right and left edges, and Pt5 is about 2.0 m
		/// across (0.667 of width) one full height from Top, giving a five-sided outline.
		/// </summary>
		private void DrawSymbol(IRenderEngine engine)
		{
			//compute the coordinates of the vertices
			Point2D lPt1 = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
			MeasurementUnit lWidth = BoundingRectangle.Width;
			MeasurementUnit lHeight = BoundingRectangle.Height;

			Point2D lPt2 = new Point2D();
			Point2D lPt3 = new Point2D();
			Point2D lPt4 = new Point2D();
			Point2D lPt5 = new Point2D();

			lPt2.X = lPt1.X;
			lPt2.Y = lPt1.Y;

			lPt3.X = lPt1.X + lWidth;
			lPt3.Y = lPt1.Y;

			lPt4.X = lPt1.X + lWidth;
			lPt4.Y = lPt1.Y + lHeight * 0.25;

			lPt5.X = lPt1.X + lWidth * 0.667;
			lPt5.Y = lPt1.Y + lHeight;

			Point2D lPt6 = new Point2D();
			lPt6.X = lPt1.X;
			lPt6.Y = lPt1.Y + lHeight * 0.25;

			//draw the sides
			Line lLine1 = new Line(lPt2, lPt3);
			Line lLine2 = new Line(lPt3, lPt4);
			Line lLine3 = new Line(lPt4, lPt5);
			Line lLine4 = new Line(lPt5, lPt6);
			Line lLine5 = new Line(lPt6, lPt2);

			//draw the deck edge
			Line lLine6 = new Line(lPt6, lPt4);

			Polyspline lPolyspline = new Polyspline();
			lPolyspline.AddToTail(lLine1);
			lPolyspline.AddToTail(lLine2);
			lPolyspline.AddToTail(lLine3);
			lPolyspline.AddToTail(lLine4);
			lPolyspline.AddToTail(lLine5);

			// The figure is closed, filled and then outlined, so the outline stays on top of the
			// fill.
			lPolyspline.CloseFigure();

			Rendering.FillGeometryPrimitive(engine, lPolyspline);
			Rendering.DrawGeometryPrimitive(engine, lPolyspline);

			//draw the deck edge
			using (var lStyle1 = new Style())
			{
				// The deck edge from Pt6 to Pt4 starts from the element's outline properties and
				// is drawn dotted; the style is disposed when the using block ends.
				lStyle1.OutlineProperties = Style.OutlineProperties;
				lStyle1.OutlineProperties.DashStyle = LineDashStyle.Dot;

				engine.Graphics.SetStyle(lStyle1);
				Rendering.DrawGeometryPrimitive(engine, lLine6);
			}
		}

		

		#endregion

		#region 8 Event Handling

		/// <summary>
		/// Ports are added only when no port of that name exists, so adding the element again does
		/// not duplicate them; the rename and positioning must follow the additions because they
		/// look ports up by name.
		/// </summary>
		protected override void OnAddToDiagram(Document document)
		{
            AssignPaternity();

            base.OnAddToDiagram(document);

			if (!ConnectionPoints.Contains(outputB.Name))
			{
				ConnectionPoints.Add(outputB);
			}
			
			if (!ConnectionPoints.Contains(inputB.Name))
			{
				ConnectionPoints.Add(inputB);
			}

			//change the name of the wash wate point of the first deck
			this.ReplaceConnectionPointName("Wash Water", "Wash Water Deck 1");

            PositionConnectionPoints();
            ColorAllConnectionPoints();

            //set the equipment tag position 
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.TopCenter;
        }

		/// <summary>
		/// Nothing is positioned until the base "Inlet" port exists, and block drawing uses its own
		/// layout instead of the offsets below.
		/// </summary>
		protected override void PositionConnectionPoints()
		{
			if (!ConnectionPoints.Contains("Inlet"))
			{
				return;
			}

			if (DrawAsBlock)
			{
				PositionConnectionPointsDrawAsABlock();
				return;
			}

			// lPoint is reused for each port; every branch sets both X and Y, and Top minus Top
			// gives a zero Y offset.
			Point2D lPoint = new Point2D();
			if (ConnectionPoints.Contains("Inlet"))
			{
				lPoint.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
				lPoint.Y = BoundingRectangle.Top - BoundingRectangle.Top;

				ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Left;
				ConnectionPoints["Inlet"].Offset = (Point2DExtended)(lPoint);
			}

            if (ConnectionPoints.Contains("Wash Water Deck 2"))
            {
                // With a 3 m width the deck 2 wash water offset is -0.3 m in X.
                lPoint.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.10;
                lPoint.Y = BoundingRectangle.Top - BoundingRectangle.Top;

                ConnectionPoints["Wash Water Deck 2"].PositionType = ElementPointPositionType.Right;
                ConnectionPoints["Wash Water Deck 2"].Offset = (Point2DExtended)(lPoint);
            }

            if (ConnectionPoints.Contains("Deck2"))
            {
                lPoint.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                // With a 1.5 m height this Y offset is 0.2 of Top minus Bottom, a magnitude of 0.3
                // m.
                lPoint.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.2;

                ConnectionPoints["Deck2"].PositionType = ElementPointPositionType.RightTop;
                ConnectionPoints["Deck2"].Offset = (Point2DExtended)(lPoint);
                // The product label is set here each time, and Name is set back to the value used
                // for the lookup.
                ConnectionPoints["Deck2"].Product = "Banana Screen Deck2";
                ConnectionPoints["Deck2"].Name = "Deck2";
            }
			
			//position the undersize and the oversize
			if (ConnectionPoints.Contains("Undersize"))
			{
				// The 0.667 width fraction matches the apex of the outline in DrawSymbol: about
				// 2.0 m across for a 3 m element, with a Y offset of one full height.
				lPoint.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.667;
				lPoint.Y = -(BoundingRectangle.Top - BoundingRectangle.Bottom) * 1;
				ConnectionPoints["Undersize"].PositionType = ElementPointPositionType.Left;
				ConnectionPoints["Undersize"].Offset = (Point2DExtended)(lPoint);
				ConnectionPoints["Undersize"].Product = "Banana Screen Undersize";
			}

			if (ConnectionPoints.Contains("Oversize"))
			{
				lPoint.X = (BoundingRectangle.Right - BoundingRectangle.Left)*0.0;
				// The quarter-height Y offset matches the height of the dotted deck edge in
				// DrawSymbol.
				lPoint.Y = -(BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.25;
				ConnectionPoints["Oversize"].PositionType = ElementPointPositionType.Right;
				ConnectionPoints["Oversize"].Offset = (Point2DExtended)(lPoint);
				ConnectionPoints["Oversize"].Product = "Banana Screen Oversize";
			}
			
		}

		public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
		{
            // Setting the number of decks, else the Review Data shows only the results of the first deck even with two decks.
            Parameters.NumberOfDecks = 2;

            //call base to write the standard nodes and parameters
            base.XmlProcessUnit(node, doc);

			//create the parameter nodes for the second deck
			CycadXml cycadXmlL = new CycadXml();
			// Deck 2 entries go into the node's ParameterList child, with values written as text
			// and an empty unit.
			XmlNode parameterNode = node.SelectSingleNode("ParameterList");
			cycadXmlL.AppendXmlParameterNode(parameterNode, "Deck 2 Oversize Moisture", ScreenDeck2.DeckMoistureInOversize.Percentage, "");
			cycadXmlL.AppendXmlParameterNode(parameterNode, "Deck 2 Oversize Fraction", ScreenDeck2.DeckOversizePercentage.Percentage, "");
			cycadXmlL.AppendXmlParameterNode(parameterNode, "Deck 2 Wash Water Ratio", ScreenDeck2.DeckWashWaterRatio.ToString(), "");
			cycadXmlL.AppendXmlParameterNode(parameterNode, "Deck 2 Aperture", ScreenDeck2.DeckAperture.Length.ToString(), "");

			// Connect to XML syntax
			XmlElement crend = parameterNode.OwnerDocument.CreateElement("Deck2PartitionCurveList");
			// The "Overall" curve node records deck 2's curve name and variable. Only d50 carries
			// the curve unit; the other three parameters are written without a unit.
			XmlNode cd1 = cycadXmlL.AppendXmlPartitionCurveNode(crend, "Overall", "", ScreenDeck2.DeckPartitionCurve.PartitionCurveName, ScreenDeck2.DeckPartitionCurve.PartitionCurveVariable);
			cycadXmlL.AppendXmlParameterNode(cd1, "d50", ScreenDeck2.DeckPartitionCurve.PartitionCurveParameter1.ToString(), ScreenDeck2.DeckPartitionCurve.PartitionCurveUnit);
			cycadXmlL.AppendXmlParameterNode(cd1, "Sharpness Index", ScreenDeck2.DeckPartitionCurve.PartitionCurveParameter2.ToString(), "");
			cycadXmlL.AppendXmlParameterNode(cd1, "Short Circuit Factor", ScreenDeck2.DeckPartitionCurve.PartitionCurveParameter3.ToString(), "");
			cycadXmlL.AppendXmlParameterNode(cd1, "Reference Cutpoint", ScreenDeck2.DeckPartitionCurve.PartitionCurveParameter4.ToString(), "");
			parameterNode.AppendChild(crend);
		}

        /// <summary>
        /// This function gathers the result from the solved graph and past it to our templates
        /// </summary>
        /// <param name="nodeP"></param>
        public void XmlProcessUnitResults(XmlNode nodeP)
        {
            // Each result node is expected to have Name and Value children.
            XmlNode Name_Node = nodeP.SelectSingleNode("Name");
            XmlNode Value_Node = nodeP.SelectSingleNode("Value");

            // Only these two exact names are used; any other result name leaves both decks
            // unchanged, and the value is stored as raw text.
            if (Name_Node.InnerText == "Screen Efficiency 1")
            {
                ScreenDeck1.DeckEfficiency.Percentage = Value_Node.InnerText;
            }

            if (Name_Node.InnerText == "Screen Efficiency 2")
            {
                ScreenDeck2.DeckEfficiency.Percentage = Value_Node.InnerText;
            }
        }


        #endregion
    }
	#endregion
}
