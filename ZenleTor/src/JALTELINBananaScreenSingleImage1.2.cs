/*
 * Defines a single-deck banana screen element for a flowsheet diagram, built on
 * JALTELINScreenBase. The constructor gives it a 3 by 1.5 size and a picture loaded by name from
 * the shared ImageProvider, fitted to the bounding rectangle. Most settable properties re-declare
 * a base property under the "Screen Parameters" or "Deck Parameters" category and raise changing
 * and changed events only when the new value differs. When the element is added to a diagram, the
 * base runs first and then the Inlet, Outlet/Undersize and Oversize connection points are placed.
 * Cloning copies the model and replaces two deck values with clones, and serialization writes a
 * version record after the base data.
 */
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
	[CustomElementType("JALTELINBananaScreenSingleImage1", "Pat Ellery", "JALTELIN Library")]
	[TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
	public class JALTELINBananaScreenSingleImage1 : JALTELINScreenBase
	{
		/// <summary>
		/// Assigned and read only in the constructor, where it supplies the element picture.
		/// </summary>
		private ImageProvider _imageProvider;

		#region Constructors
		/// <summary>
		/// Size is assigned before the picture is created, so the ElementPicture takes the bounding
		/// rectangle as it stands after the 3 by 1.5 size is applied.
		/// </summary>
		public JALTELINBananaScreenSingleImage1()
			: base()
		{
			// Size of Screen Graphics
			// This size of screen graphics define the size to which the screen symbol is resized , when graphics is inserted.
			this.Size = new Size2D(
				new MeasurementUnit(3, MeasurementUnitType.Length),     //Width : 3 m
				new MeasurementUnit(1.5, MeasurementUnitType.Length));   //Length : 1.5 m

			DrawingSelection = eDrawingSelection.NominalDrawing; // 3

			// Image from Resource file
			_imageProvider = ImageProvider.GetInstance;
			// Loads the one-deck image; the triple-deck element loads a different file name, and
			// this name is the only thing that picks the picture.
			System.Drawing.Image imageBananaScreen = _imageProvider.GetImage("JALTELIN_Vibrating Banana Screen_1 Deck.png");

			// Creation of current ElementPicture
			// with the loaded image located at the top left coordinate of the bounding rectangle and having its default size
			this.ElePicture = new ElementPicture(new ImageDescriptor(imageBananaScreen), this.BoundingRectangle);
		}

		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		/// <param name="archive">Deserialization member.</param>
		[Description("Constructor.")]
		protected JALTELINBananaScreenSingleImage1(StructuredDeserializationArchive archive)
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

			// Written after the base class data, so a reader must consume the base data before
			// reading this version record.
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

			// Read after the base data, in the same order as SerializeObjectInfo writes it.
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

			// If the target is some other element type, only the base class copy is done and the
			// screen-specific values are left as they are.
			if (!(shallowCopy is JALTELINBananaScreenSingleImage1)) return;
			JALTELINBananaScreenSingleImage1 jalteLinScreenBase1 = shallowCopy as JALTELINBananaScreenSingleImage1;
			// Goes through the Model setter on the clone, so property events fire only if the
			// clone's model differs from this one.
			jalteLinScreenBase1.Model = this.Model;
			JALTELINBananaScreenSingleImage1 screen = shallowCopy as JALTELINBananaScreenSingleImage1;
			// Assigns clones of the two deck values instead of the source's references, read
			// through each element's ScreenDeck getter.
			screen.ScreenDeck.DeckMoistureInOversize = ScreenDeck.DeckMoistureInOversize.Clone() as ValueAndPercentage;
			screen.ScreenDeck.DeckOversizePercentage = ScreenDeck.DeckOversizePercentage.Clone() as ValueAndPercentage;
		}
		#endregion

		#region Presentation methods
		/// <summary>
		/// Draws the shape.
		/// </summary>
		/// <param name="engine">The rendering engine.</param>
		protected override void DrawShape(IRenderEngine engine)
		{
			// Drawing is left entirely to the base class; DrawSymbol is not called from here.
			base.DrawShape(engine);
		}
		/// <summary>
		/// Builds a five-point outline from the bounding rectangle. With a top-left origin of
		/// (0,0), a width of 3 and a height of 1.5, the points are p1 (0,0), p2 (3,0), p3
		/// (3,0.375), p4 (2.001,1.5) and p5 (0,0.375).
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
			// The right and left sides drop a quarter of the height before the outline slopes in
			// to p4.
			p3.Y = origin.Y + height * 0.25;

			// The apex sits at 0.667 of the width, the same fraction PositionConnectionPoints uses
			// for the X offset of the Outlet and Undersize points.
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
			// Joins p5 to p3 at quarter height. It is kept out of the closed figure and drawn on
			// its own with a solid style.
			Line line6 = new Line(p5, p3);


			// Lines one to five are added in order around the outline, p1 to p2 to p3 to p4 to p5
			// and back to p1, so CloseFigure closes a continuous path.
			Polyspline pol = new Polyspline();
			pol.AddToTail(line1);
			pol.AddToTail(line2);
			pol.AddToTail(line3);
			pol.AddToTail(line4);
			pol.AddToTail(line5);
			pol.CloseFigure();

			// Fills before drawing so the outline lies on top of the fill.
			Rendering.FillGeometryPrimitive(engine, pol);
			Rendering.DrawGeometryPrimitive(engine, pol);

			// The style starts from the element's outline properties with only the dash style
			// forced to solid, and the using block disposes it once the divider line is drawn.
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
		/// <summary>
		/// Gets or sets the connection points.
		/// </summary>
		[Category("Screen Parameters")]
		[Description("Connection points for the connection of input and output streams to the unit")]
		[CycadJALTELINElement]
		public new ConnectionPointCollection ConnectionPoints
		{
			// Getter only, so this re-declaration adds category and description attributes but
			// cannot replace the collection.
			get => base.ConnectionPoints;
		}

		/// <summary>
		/// Each setter below follows the same pattern: compare with the base value, raise the
		/// changing event, assign, then raise the changed event. Setting an equal value raises
		/// nothing.
		/// </summary>
		[Category("Screen Parameters")]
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
		[Category("Screen Parameters")]
		[Description("Number of decks.")]
		[CycadJALTELINElement]
		public new int NumberOfDecks
		{
			get => base.NumberOfDecks;
			set
			{
				if (base.NumberOfDecks != value)
				{
					RaisePropertyChangingEvent("NumberOfDecks");
					base.NumberOfDecks = value;
					RaisePropertyChangedEvent("NumberOfDecks");
				}
			}
		}

		[Category("Screen Parameters")]
		[Description("Use simulation results for design and sizing.")]
		[CycadJALTELINElement]
		public new bool UseSimulationForDesign
		{
			get => base.UseSimulationForDesign;
			set
			{
				if (base.UseSimulationForDesign != value)
				{
					RaisePropertyChangingEvent("UseDeckSimulationForDesign");
					base.UseSimulationForDesign = value;
					RaisePropertyChangedEvent("UseDeckSimulationForDesign");
				}
			}
		}
		[Category("Screen Parameters")]
		[Description("Number of screen units.")]
		[CycadJALTELINElement]
		public new int NumberOfScreens
		{
			get => base.NumberOfScreens;
			set
			{
				if (base.NumberOfScreens != value)
				{
					RaisePropertyChangingEvent("NumberOfScreens");
					base.NumberOfScreens = value;
					RaisePropertyChangedEvent("NumberOfScreens");
				}
			}
		}
		[Category("Screen Parameters")]
		[Description("Design feed rate to screen for capacity calculation.")]
		[CycadJALTELINElement]
		public new MassFlowAndUnit DesignFeedrate
		{
			get => base.DesignFeedrate;
			set
			{
				if (base.DesignFeedrate != value)
				{
					RaisePropertyChangingEvent("DesignFeedrate");
					base.DesignFeedrate = value;
					RaisePropertyChangedEvent("DesignFeedrate");
				}
			}
		}
		[Category("Screen Parameters")]
		[Description("Design bulk density for capacity calculation.")]
		[CycadJALTELINElement]
		public new DensityAndUnit DesignBulkDensity
		{
			get => base.DesignBulkDensity;
			set
			{
				if (base.DesignBulkDensity != value)
				{
					RaisePropertyChangingEvent("DesignBulkDensity");
					base.DesignBulkDensity = value;
					RaisePropertyChangedEvent("DesignBulkDensity");
				}
			}
		}
		[Category("Screen Parameters")]
		[Description("Design feed moisture for capacity calculation.")]
		[CycadJALTELINElement]
		public new ValueAndPercentage DesignFeedMoisture
		{
			get => base.DesignFeedMoisture;
			set
			{
				if (base.DesignFeedMoisture != value)
				{
					RaisePropertyChangingEvent("DesignFeedMoisture");
					base.DesignFeedMoisture = value;
					RaisePropertyChangedEvent("DesignFeedMoisture");
				}
			}
		}
		[Category("Screen Parameters")]
		[Description("Design screen width for capacity calculation.")]
		[CycadJALTELINElement]
		public new LengthAndUnit DesignWidth
		{
			get => base.DesignWidth;
			set
			{
				if (base.DesignWidth != value)
				{
					RaisePropertyChangingEvent("DesignWidth");
					base.DesignWidth = value;
					RaisePropertyChangedEvent("DesignWidth");
				}
			}
		}
		[Category("Screen Parameters")]
		[Description("Design discharge angle for capacity calculation.")]
		[CycadJALTELINElement]
		public new DegreeAndUnit DesignDischargeAngle
		{
			get => base.DesignDischargeAngle;
			set
			{
				if (base.DesignDischargeAngle != value)
				{
					RaisePropertyChangingEvent("DesignDischargeAngle");
					base.DesignDischargeAngle = value;
					RaisePropertyChangedEvent("DesignDischargeAngle");
				}
			}
		}
		[Category("Screen Parameters")]
		[Description("Design travel speed for capacity calculation.")]
		[CycadJALTELINElement]
		public new SpeedAndUnit DesignTravelSpeed
		{
			get => base.DesignTravelSpeed;
			set
			{
				if (base.DesignTravelSpeed != value)
				{
					RaisePropertyChangingEvent("DesignTravelSpeed");
					base.DesignTravelSpeed = value;
					RaisePropertyChangedEvent("DesignTravelSpeed");
				}
			}
		}
		/// <summary>
		/// String inequality compares content, so assigning equal text raises no events.
		/// </summary>
		[Category("Screen Parameters")]
		[Description("Design material shape for capacity calculation.")]
		[CycadJALTELINElement]
		public new string DesignMaterialShape
		{
			get => base.DesignMaterialShape;
			set
			{
				if (base.DesignMaterialShape != value)
				{
					RaisePropertyChangingEvent("DesignMaterialShape");
					base.DesignMaterialShape = value;
					RaisePropertyChangedEvent("DesignMaterialShape");
				}
			}
		}
		[Category("Screen Parameters")]
		[Description("Design wet screening for capacity calculation.")]
		[CycadJALTELINElement]
		public new bool DesignWetScreening
		{
			get => base.DesignWetScreening;
			set
			{
				if (base.DesignWetScreening != value)
				{
					RaisePropertyChangingEvent("DesignWetScreening");
					base.DesignWetScreening = value;
					RaisePropertyChangedEvent("DesignWetScreening");
				}
			}
		}
		/// <summary>
		/// CloneInternals reads the deck values through this property on both the source and the
		/// clone.
		/// </summary>
		[Category("Deck Parameters")]
		[Description("Deck parameters.")]
		[CycadJALTELINElement]
		public new ScreenDeck ScreenDeck
		{
			get => base.ScreenDeck;
			set
			{
				if (base.ScreenDeck != value)
				{
					RaisePropertyChangingEvent("ScreenDeck");
					base.ScreenDeck = value;
					RaisePropertyChangedEvent("ScreenDeck");
				}
			}
		}
		#endregion
		#region PFD Non - Settable Properties
		/// <summary>
		/// Both names are fixed strings and are marked as not browsable.
		/// </summary>
		[Browsable(false)]
		public override string FriendlyTypeName
		{
			get { return "Banana Screen"; }
		}
		[Browsable(false)]
		public override string Description
		{
			get { return "Banana Screen Single Deck"; }
		}
		#endregion

		/// <summary>
		/// The base is called first so that the connection points exist before they are positioned.
		/// The positioning is then done by the override below.
		/// </summary>
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
			PositionConnectionPoints();
		}

		/// <summary>
		/// Places nothing unless an "Inlet" point exists. In block mode, placement is handed to the
		/// base class.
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
					// One point object serves every branch, and each branch sets both X and Y
					// before assigning the offset.
					Point2D newPoint = new Point2D();
					if (ConnectionPoints.Contains("Inlet"))
					{
						// Both coordinates work out to zero: X is the width times 0.0, and Y is
						// Top minus Top.
						newPoint.X = -((BoundingRectangle.Right - BoundingRectangle.Left) * 0.0);
						newPoint.Y = BoundingRectangle.Top - BoundingRectangle.Top;

						ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Global;
						ConnectionPoints["Inlet"].Offset = newPoint;
					}
					// Outlet gets the same offset as Undersize below and is then renamed to
					// "Undersize". If Bottom is Top plus 1.5, Y is -(-1.5) = 1.5, the full height,
					// and X is 3 × 0.667 = 2.001, matching the outline's apex p4.
					if (ConnectionPoints.Contains("Outlet"))
					{
						newPoint.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.667;
						newPoint.Y = -((BoundingRectangle.Top - BoundingRectangle.Bottom) * 1.0);

						ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Global;
						ConnectionPoints["Outlet"].Offset = newPoint;

						(ConnectionPoints["Outlet"] as ConnectionPoint).Name = "Undersize";
					}
					if (ConnectionPoints.Contains("Undersize"))
					{
						newPoint.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.667;
						newPoint.Y = -((BoundingRectangle.Top - BoundingRectangle.Bottom) * 1.0);

						ConnectionPoints["Undersize"].PositionType = ElementPointPositionType.Global;
						ConnectionPoints["Undersize"].Offset = newPoint;
					}
					// Oversize is the only point here with BorderBottom instead of Global
					// placement. Its Y is a quarter of the height, the level of p5 in the outline,
					// and its X is zero.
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
		public void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
		{
			// Adds nothing to the XML beyond what the base class writes.
			base.XmlProcessUnit(node, doc);
		}
	}
}
