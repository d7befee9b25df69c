using System;
using System.ComponentModel;
using System.Security.Cryptography.X509Certificates;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using ValleDex;
using IxdaLio.DrariRix.Rendering;
using IxdaLio.DrariRix.Layout;
using IxdaLio.Mathematics;
using System.Diagnostics;
using System.Xml;
using DorneNor.ImageProvider;
using System.Reflection.Emit;
using DorvoTec;
using IxdaLio.DrariRix.Graphics;
using System.Linq;

namespace ZenleTor
{
	/// <summary>
	/// Diagram element for a triple-deck banana screen. It adds two middlings outputs to the points
	/// supplied by the base class and exposes the first deck's parameters.
	/// </summary>
	[CustomElementType("JALTELINBananaScreenTripleImage1", "Pat Ellery", "JALTELIN Library")]
	[TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
	internal class JALTELINBananaScreenTripleImage1 : JALTELINScreenBase
	{
		private ImageProvider _imageProvider;

		/// <summary>
		/// These are instance fields, so each element owns its own middlings points. OnAddToDiagram
		/// adds them only once.
		/// </summary>
		public ConnectionPoint outputB = new ConnectionPoint(ConnectionPointType.Output, ElementPointPositionType.BorderLeft, "Middlings1");
		public ConnectionPoint outputC = new ConnectionPoint(ConnectionPointType.Output, ElementPointPositionType.BorderLeft, "Middlings2");

		#region Constructors
		/// <summary>
		/// The element is created at half the single-deck size. It must be sized before the picture
		/// copies the bounding rectangle.
		/// </summary>
		public JALTELINBananaScreenTripleImage1()
			: base()
		{
			// Size of Screen Graphics
			// This size of screen graphics define the size to which the screen symbol is resized , when graphics is inserted.
			this.Size = new Size2D(
				new MeasurementUnit(1.5, MeasurementUnitType.Length),     //Width : 1.5 m
				new MeasurementUnit(0.75, MeasurementUnitType.Length));   //Length : 0.75 m

			DrawingSelection = eDrawingSelection.NominalDrawing; //type= 3

			// Image from Resource file
			_imageProvider = ImageProvider.GetInstance;
			System.Drawing.Image imageBananaScreen = _imageProvider.GetImage("JALTELIN_Vibrating Banana Screen_3 Deck.png");

			// Creation of current ElementPicture
			// with the loaded image located at the top left coordinate of the bounding rectangle and having its default size
			this.ElePicture = new ElementPicture(new ImageDescriptor(imageBananaScreen), this.BoundingRectangle);
		}

		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		/// <param name="archive">Deserialization member.</param>
		[Description("Constructor.")]
		protected JALTELINBananaScreenTripleImage1(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}

		#endregion

		#region Serialization/deserialization methods
		/// <summary>
		/// Serializes the object info part for the element.
		/// </summary>
		/// <param name="archive">Serialization member.</param>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			// Call the serialization of the base class.
			base.SerializeObjectInfo(archive);

			archive.WriteVersion(2, 0, 0, 1);

		}

		/// <summary>
		/// Deserializes the object info part for the element.
		/// </summary>
		/// <param name="archive">Deserialization member.</param>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			// Call the deserialization of the base class.
			base.DeserializeObjectInfo(archive);

			// The read version differs from the written one, as in the single-deck element.
			archive.ReadVersion(2, 0, 0, 8);

		}
		#endregion
		#region basic elelement definition methods

		/// <summary>
		/// Clones the current instance into the argument.
		/// </summary>
		/// <param name="shallowCopy">The clone instance.</param>
		/// <param name="resetNontransferableData">True for a complete removal
		/// of nontransferable data (when the clone is added to another document definition,
		/// reset nontransferable data should always be true)</param>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			// Call the base class method
			base.CloneInternals(shallowCopy, resetNontransferableData);

			// If the copy is not a triple-deck screen, only the base state is copied.
			if (!(shallowCopy is JALTELINBananaScreenTripleImage1)) return;
			JALTELINBananaScreenTripleImage1 jalteLinScreenBase1 = shallowCopy as JALTELINBananaScreenTripleImage1;
			jalteLinScreenBase1.Model = this.Model;
			JALTELINBananaScreenTripleImage1 screen = shallowCopy as JALTELINBananaScreenTripleImage1;
			// Only these two deck values are deep-copied. The rest of the deck is left as the base
			// clone set it.
			screen.ScreenDeck1.DeckMoistureInOversize = ScreenDeck1.DeckMoistureInOversize.Clone() as ValueAndPercentage;
			screen.ScreenDeck1.DeckOversizePercentage = ScreenDeck1.DeckOversizePercentage.Clone() as ValueAndPercentage;
		}
		#endregion
		#region Presentation methods
		/// <summary>
		/// Draws the shape.
		/// </summary>
		/// <param name="engine">The rendering engine.</param>
		protected override void DrawShape(IRenderEngine engine)
		{
			// Only the base drawing runs, and DrawSymbol is not called from here.
			base.DrawShape(engine);
		}

		/// <summary>
		/// Draws the same outline as the single-deck symbol, scaled to this element's bounding
		/// rectangle.
		/// </summary>
		private void DrawSymbol(IRenderEngine engine)
		{
			Point2D origin = new Point2D(
				BoundingRectangle.Left,
				BoundingRectangle.Top);


			MeasurementUnit width = new MeasurementUnit();
			width = BoundingRectangle.Width;


			MeasurementUnit height = new MeasurementUnit();
			height = BoundingRectangle.Height;

			Point2D p1 = new Point2D();
			Point2D p2 = new Point2D();
			Point2D p3 = new Point2D();
			Point2D p4 = new Point2D();
			Point2D p5 = new Point2D();

			p1.X = origin.X;
			p1.Y = origin.Y;

			p2.X = origin.X + width;
			p2.Y = origin.Y;

			p3.X = origin.X + width;
			p3.Y = origin.Y + height * 0.25;

			p4.X = origin.X + width * 0.667;
			p4.Y = origin.Y + height;

			p5.X = origin.X;
			p5.Y = origin.Y + height * 0.25;

			// Lines that delimit the body of the screen
			Line line1 = new Line(p1, p2);
			Line line2 = new Line(p2, p3);
			Line line3 = new Line(p3, p4);
			Line line4 = new Line(p4, p5);
			Line line5 = new Line(p5, p1);
			Line line6 = new Line(p5, p3);


			Polyspline pol = new Polyspline();
			pol.AddToTail(line1);
			pol.AddToTail(line2);
			pol.AddToTail(line3);
			pol.AddToTail(line4);
			pol.AddToTail(line5);
			pol.CloseFigure();



			Rendering.FillGeometryPrimitive(engine, pol);
			Rendering.DrawGeometryPrimitive(engine, pol);

			using (Style style = new Style())
			{
				style.OutlineProperties = Style.OutlineProperties;
				style.OutlineProperties.DashStyle = LineDashStyle.Solid;
				engine.Graphics.SetStyle(style);

				Rendering.DrawGeometryPrimitive(engine, line6);
			}




		}
		#endregion
		#region PFD Settable Properties

		[Category("Calculation")]
		[Description("Choose the model type for the calculation of the screen.")]
		[CycadJALTELINElement]
		public new eScreenModel Model 
		{ 
			get => base.Model;
			set
			{
				if (base.Model != value)
				{
					RaisePropertyChangingEvent("Model");
					base.Model = value;
					RaisePropertyChangedEvent("Model");
				}
			}
		}
		
		/// <summary>
		/// This exposes the base ScreenDeck under the name ScreenDeck1. The change events carry
		/// "ScreenDeck1", not "ScreenDeck".
		/// </summary>
		[Category("Deck 1 Parameters")]
		[Description("Parameters for Deck 1.")]
		[CycadJALTELINElement]
		public ScreenDeck ScreenDeck1 
		{ 
			get => base.ScreenDeck;
			set
			{
				if (base.ScreenDeck != value)
				{
					RaisePropertyChangingEvent("ScreenDeck1");
					base.ScreenDeck = value;
					RaisePropertyChangedEvent("ScreenDeck1");
				}
			}
		}

		#endregion

		/// <summary>
		/// The checks by name stop duplicate points when the element is added again, for example
		/// after loading. Colouring runs after the points are added so the middlings points are
		/// coloured too, and positioning runs last.
		/// </summary>
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);

			// add Middlings1 connection point
			if (!ConnectionPoints.Contains("Middlings1"))
				ConnectionPoints.Add(outputB);

			// add Middlings2 connection point
			if (!ConnectionPoints.Contains("Middlings2"))
				ConnectionPoints.Add(outputC);
			
			// color connection points
			base.ColorConnectionPoints();

			// position all connection points
			PositionConnectionPoints();
		}
		/// <summary>
		/// Both middlings points sit on the left border. The Y values here are not negated, unlike
		/// the oversize point, so they are half and a quarter of a negative height. The undersize Y
		/// is negated, as in the single-deck element.
		/// </summary>
		protected override void PositionConnectionPoints()
		{
			if (ConnectionPoints.Contains("Inlet"))
			{
				if (DrawAsBlock)
				{
					base.PositionConnectionPointsDrawAsABlock();
				}
				else
				{
					Point2D newPoint = new Point2D();
				
					if (ConnectionPoints.Contains("Middlings1")) //outputB
					{
						newPoint.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
						newPoint.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.5;

						ConnectionPoints["Middlings1"].PositionType = ElementPointPositionType.BorderLeft;
						ConnectionPoints["Middlings1"].Offset = newPoint;

						(ConnectionPoints["Middlings1"] as ConnectionPoint).Name = "Middlings1";
					}
					if (ConnectionPoints.Contains("Middlings2")) //outputC
					{
						newPoint.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
						newPoint.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.25;

						ConnectionPoints["Middlings2"].PositionType = ElementPointPositionType.BorderLeft;
						ConnectionPoints["Middlings2"].Offset = newPoint;

						(ConnectionPoints["Middlings2"] as ConnectionPoint).Name = "Middlings2";
					}
					if (ConnectionPoints.Contains("Undersize"))
					{
						newPoint.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.667;
						newPoint.Y = -((BoundingRectangle.Top - BoundingRectangle.Bottom) * 1.0);

						ConnectionPoints["Undersize"].PositionType = ElementPointPositionType.Global;
						ConnectionPoints["Undersize"].Offset = newPoint;
					}
					if (ConnectionPoints.Contains("Oversize"))
					{
						newPoint.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
						newPoint.Y = -((BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.25);

						ConnectionPoints["Oversize"].PositionType = ElementPointPositionType.BorderBottom;
						ConnectionPoints["Oversize"].Offset = newPoint;
					}
				}
			}
			
		}
		// XML Process Unit
		public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
		{
			base.XmlProcessUnit(node, doc);
		}
	}
}
