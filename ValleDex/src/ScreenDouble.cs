/*
 * Models a double deck screen as a diagram element. It keeps four ValueAndPercentage parameters:
 * moisture and solids fraction for the top deck product and for the lower deck product. These are
 * written to the structured archive after the base data, read back in the same order, deep-copied
 * on clone, and exported as percentages to an XML parameter list. When added to a diagram, it
 * renames two inherited connection points, adds a TopDeck outlet and positions every point
 * relative to the bounding rectangle. Without a picture and when not drawn as a block, it paints
 * its own screen symbol before the base drawing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using IxdaLio.DrariRix;
using DorvoTec;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Geometry2D;

namespace ValleDex
{
	/// <summary>
	/// Represents a double deck screen.
	/// </summary>
	[TypeConverter(typeof(CycadElementTypeConverter))]
	[CustomElementType("ScreenDouble", "Syterix", "Steady State")]
	internal class ScreenDouble : ScreenBase
	{
		/// <summary>
		/// Each parameter starts as a fresh instance, so the getters, Clone and XML export have an
		/// object to use before any set or deserialization replaces it.
		/// </summary>
		private ValueAndPercentage overTopSizeMoisture = new ValueAndPercentage();
		private ValueAndPercentage overTopSizeFraction = new ValueAndPercentage();
		private ValueAndPercentage overLowerSizeMoisture = new ValueAndPercentage();
		private ValueAndPercentage overLowerSizeFraction = new ValueAndPercentage();
		/// <summary>
		/// The TopDeck outlet is created once per instance, but OnAddToDiagram adds it to
		/// ConnectionPoints only when no point of that name is already there.
		/// </summary>
		private ConnectionPoint outputT = new ConnectionPoint(ConnectionPointType.Out, ElementPointPositionType.BottomCenter, "TopDeck");
		/// <summary>
		/// Standard constructor.
		/// </summary>

		public ScreenDouble()
			: base()
		{
			// The default size is 1.5 m by 0.75 m. The symbol and the connection point offsets are
			// all fractions of the bounding rectangle, so resizing keeps their proportions.
			Size = new Size2D(new MeasurementUnit(1.5, MeasurementUnitType.Meter),
				new MeasurementUnit(0.75, MeasurementUnitType.Meter));
			Behavior.Protection = Protection.FromDeletion;
		}

		#region Serialization/Deserialization/Clone
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="archive"></param>
		[Description("Constructor.")]
		protected ScreenDouble(IxdaLio.Serialization.StructuredDeserializationArchive archive)
			: base(archive)
		{
		}

		/// <summary>
		/// Serializes the object info part for the element.
		/// </summary>
		/// <param name="archive"></param>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(IxdaLio.Serialization.StructuredSerializationArchive archive)
		{
			// The base data goes first, then the version stamp, then the four parameters;
			// DeserializeObjectInfo reads in exactly this order, so any change here must be
			// mirrored there.
			base.SerializeObjectInfo(archive);

			// ReadVersion is passed the same numbers, so a change to the field layout means
			// changing both calls together.
			archive.WriteVersion(2, 0, 0, 8);

			archive.WriteObject(overTopSizeMoisture);
			archive.WriteObject(overTopSizeFraction);
			archive.WriteObject(overLowerSizeMoisture);
			archive.WriteObject(overLowerSizeFraction);
		}

		/// <summary>
		/// Deserializes the object info part for the element.
		/// </summary>
		/// <param name="archive"></param>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(IxdaLio.Serialization.StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);

			archive.ReadVersion(2, 0, 0, 8);

			// The casts use "as", so an archive entry of another type leaves the field null rather
			// than throwing here.
			overTopSizeMoisture = archive.ReadObject() as ValueAndPercentage;
			overTopSizeFraction = archive.ReadObject() as ValueAndPercentage;
			overLowerSizeMoisture = archive.ReadObject() as ValueAndPercentage;
			overLowerSizeFraction = archive.ReadObject() as ValueAndPercentage;
		}

		/// <summary>
		/// Clones the object.
		/// </summary>
		/// <param name="shallowCopy"></param>
		/// <param name="resetNontransferableData"></param>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			// Base state is copied first; each parameter is then replaced with its own clone so
			// the copy and the source never share a parameter object. shallowCopy must be a
			// ScreenDouble, otherwise the cast yields null and the assignments throw.
			base.CloneInternals(shallowCopy, resetNontransferableData);

			(shallowCopy as ScreenDouble).overTopSizeMoisture = overTopSizeMoisture.Clone() as ValueAndPercentage;
			(shallowCopy as ScreenDouble).overTopSizeFraction = overTopSizeFraction.Clone() as ValueAndPercentage;
			(shallowCopy as ScreenDouble).overLowerSizeMoisture = overLowerSizeMoisture.Clone() as ValueAndPercentage;
			(shallowCopy as ScreenDouble).overLowerSizeFraction = overLowerSizeFraction.Clone() as ValueAndPercentage;
		}

		#endregion
		/// <summary>The Moisture in the top deck</summary>
		[Description("Set the moisture in the top deck stream.")]
		[CycadElement, Category("Calculation")]
		public ValueAndPercentage MoistureOfTopDeckProduct
		{
			get { return overTopSizeMoisture; }
			set
			{
				// Events are raised only when != reports a change; assigning the current value
				// raises nothing. The event name "TopMoisture" differs from the property name.
				if (overTopSizeMoisture != value)
				{
					RaisePropertyChangingEvent("TopMoisture");
					overTopSizeMoisture = value;
					RaisePropertyChangedEvent("TopMoisture");
				}
			}
		}

		/// <summary>The Fraction of stream going to top deck</summary>
		[Description("Set the percentage of solids reporting to the top deck stream.")]
		[CycadElement, Category("Calculation")]
		public ValueAndPercentage FractionToTopDeck
		{
			get { return overTopSizeFraction; }
			set
			{
				if (overTopSizeFraction != value)
				{
					// FractionToTopDeck and FractionToLowerDeck both raise "Oversize", so a
					// listener cannot tell from the name which deck fraction changed.
					RaisePropertyChangingEvent("Oversize");
					overTopSizeFraction = value;
					RaisePropertyChangedEvent("Oversize");
				}
			}
		}

		/// <summary>The Moisture in the lower deck</summary>
		[Description("Set the moisture in the lower deck oversize stream.")]
		[CycadElement, Category("Calculation")]
		public ValueAndPercentage MoistureOfLowerDeckProduct
		{
			get { return overLowerSizeMoisture; }
			set
			{
				if (overLowerSizeMoisture != value)
				{
					// The lower deck moisture reports its change under the name "LowerMoisture".
					RaisePropertyChangingEvent("LowerMoisture");
					overLowerSizeMoisture = value;
					RaisePropertyChangedEvent("LowerMoisture");
				}
			}
		}

		/// <summary>The Fraction of stream going to lower deck</summary>
		[Description("Set the percentage of solids reporting to the lower deck stream.")]
		[CycadElement, Category("Calculation")]
		public ValueAndPercentage FractionToLowerDeck
		{
			get { return overLowerSizeFraction; }
			set
			{
				if (overLowerSizeFraction != value)
				{
					RaisePropertyChangingEvent("Oversize");
					overLowerSizeFraction = value;
					RaisePropertyChangedEvent("Oversize");
				}
			}
		}
		/// <summary>Sets the moisture in the oversize stream</summary>
		[Browsable(false), Category("Calculation")]
		[Description("Set the moisture in the oversize stream.")]
		public ValueAndPercentage MoistureInOversize { set { } }
		/// <summary>Set the Fraction of Oversize</summary>
		[Browsable(false), Category("Calculation")]
		[Description("Set the percentage of solids reporting to the oversize stream.")]
		public ValueAndPercentage Oversize { set { } }

		/// <summary>
		/// The naked element shape.
		/// </summary>
		/// <param name="engine"></param>

		protected override void DrawShape(IRenderEngine engine)
		{
			// The symbol is drawn only when there is no picture image and DrawAsBlock is false;
			// base.DrawShape runs in every case afterwards, on top of the symbol.
			if ((ElePicture == null) || (ElePicture.Image == null))
			{
				if (DrawAsBlock == false)
					DrawSymbol(engine);
			}
			base.DrawShape(engine);
		}

		private void DrawSymbol(IRenderEngine engine)
		{
			// Points are laid out from the top-left corner as fractions of W and H. With the
			// default 1.5 by 0.75 m, pB is 0.3 m down the right side, pC is about 1.0 m across at
			// the full 0.75 m, and the deck line at 0.2H sits 0.15 m down.
			Point2D p1 = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
			MeasurementUnit W = new MeasurementUnit();
			W = BoundingRectangle.Width;
			MeasurementUnit H = new MeasurementUnit();
			H = BoundingRectangle.Height;
			Point2D p = new Point2D();
			Point2D pA = new Point2D();
			Point2D pB = new Point2D();
			Point2D pC = new Point2D();
			Point2D pD = new Point2D();
			Point2D pE = new Point2D();
			Point2D pF = new Point2D();

			p.X = p1.X; p.Y = p1.Y;
			pA.X = p1.X + W; pA.Y = p1.Y;
			pB.X = p1.X + W; pB.Y = p1.Y + H * 0.4;
			pC.X = p1.X + W * 0.667; pC.Y = p1.Y + H;
			pD.X = p1.X; pD.Y = p1.Y + H * 0.4;
			pE.X = p1.X; pE.Y = p1.Y + H * 0.2;
			pF.X = p1.X + W; pF.Y = p1.Y + H * 0.2;

			// l1 to l5 form the closed outline of the screen. l6 (at 0.4H) and l7 (at 0.2H) are
			// drawn separately as the two deck lines and are left out of the filled figure.
			Line l1 = new Line(p, pA);
			Line l2 = new Line(pA, pB);
			Line l3 = new Line(pB, pC);
			Line l4 = new Line(pC, pD);
			Line l5 = new Line(pD, p);
			Line l6 = new Line(pD, pB);
			Line l7 = new Line(pE, pF);

			Polyspline pl = new Polyspline();

			pl.AddToTail(l1);
			pl.AddToTail(l2);
			pl.AddToTail(l3);
			pl.AddToTail(l4);
			pl.AddToTail(l5);
			pl.CloseFigure();

			// Fill comes before the outline so the outline is not painted over.
			Rendering.FillGeometryPrimitive(engine, pl);
			Rendering.DrawGeometryPrimitive(engine, pl);

			using (Style s = new Style())
			{
				// The deck lines take the element's outline properties, with only the dash style
				// changed: dashed for the lower deck line, dotted for the upper one. The Style is
				// disposed when the using block ends.
				s.OutlineProperties = Style.OutlineProperties;
				s.OutlineProperties.DashStyle = LineDashStyle.Dash;
				engine.Graphics.SetStyle(s);
				Rendering.DrawGeometryPrimitive(engine, l6);

				s.OutlineProperties.DashStyle = LineDashStyle.Dot;
				engine.Graphics.SetStyle(s);
				Rendering.DrawGeometryPrimitive(engine, l7);
			}
		}


		/// <summary>
		/// Called by the client when the object has been added to a design.
		/// </summary>
		/// <param name="document"></param>

		protected override void OnAddToDiagram(Document document)
		{
			// The renames come after the base call and before positioning, because
			// PositionConnectionPoints looks points up by the names "Undersize" and "LowerDeck".
			base.OnAddToDiagram(document);

			ReplaceConnectionPointName("Outlet", "Undersize");

			ReplaceConnectionPointName("Oversize", "LowerDeck");

			// Both the instance and the name are checked, so an element that already has a point
			// named TopDeck does not gain a second one.
			if (ConnectionPoints.Contains(outputT) == false && ConnectionPoints.Contains("TopDeck") == false)
			{
				ConnectionPoints.Add(outputT);
			}

			PositionConnectionPoints();

			ColorAllConnectionPoints();
		}
		/// <summary>
		/// Gets a short name for the object.
		/// </summary>

		[Browsable(false)]
		public override string FriendlyProcessName
		{
			get { return "Double Deck Screen"; }
		}

		/// <summary>
		/// Gets the full name for the object.
		/// </summary>

		[Browsable(false)]
		public override string FriendlyFullProcessName
		{
			get { return "Double Deck Screen"; }
		}
		/// <summary>
		/// The short name of the element.  This is returned by engines in component lists and by the Library Explorer.
		/// </summary>
		[Browsable(false)]
		public override string EquipmentCode { get { return "SCD"; } }

		/// <summary>
		/// Set the position of the connection points based on all drawing properties.
		/// </summary>
		protected override void PositionConnectionPoints()
		{
			// Nothing is positioned unless an Inlet exists; the inner Inlet check repeats this
			// same test. The single pos value is reused, but each branch sets both X and Y before
			// assigning it, so no values carry over between points.
			if (this.ConnectionPoints.Contains("Inlet"))
			{
				if (this.DrawAsBlock)
				{
					this.PositionConnectionPointsDrawAsABlock();
				}
				else
				{
					Point2D pos = new Point2D();
					if (this.ConnectionPoints.Contains("Inlet"))
					{
						// Both terms evaluate to zero, so the Inlet sits at the absolute offset
						// (0, 0), the top-left corner where the symbol outline starts.
						pos.X = -((this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0);
						pos.Y = this.BoundingRectangle.Top - this.BoundingRectangle.Top;
						this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Absolute;
						this.ConnectionPoints["Inlet"].Offset = (Point2DExtended)(pos);
					}

					if (this.ConnectionPoints.Contains("Undersize"))
					{
						// Top minus Bottom, negated, is the full height. Undersize therefore lands
						// at (0.667W, H), the lower apex pC of the drawn symbol, for example (1.0,
						// 0.75) m at the default size.
						pos.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.667;
						pos.Y = -((this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 1);
						this.ConnectionPoints["Undersize"].PositionType = ElementPointPositionType.Absolute;
						this.ConnectionPoints["Undersize"].Offset = (Point2DExtended)(pos);
						// Product name kept unique per outlet
						this.ConnectionPoints["Undersize"].Product = "Screen Undersize";
					}

					if (this.ConnectionPoints.Contains("TopDeck"))
					{
						// TopDeck is positioned relative to the centre with a Y offset of 0.1H,
						// which is 0.075 m at the default height.
						pos.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0;
						pos.Y = -((this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.1);
						this.ConnectionPoints["TopDeck"].PositionType = ElementPointPositionType.Center;
						this.ConnectionPoints["TopDeck"].Offset = (Point2DExtended)(pos);
						// Product name kept unique per outlet
						this.ConnectionPoints["TopDeck"].Product = "Screen TopDeck Product";
					}

					if (this.ConnectionPoints.Contains("LowerDeck"))
					{
						// LowerDeck uses the same centre positioning but with 0.3H, which is 0.225
						// m at the default height, so it sits below TopDeck.
						pos.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0;
						pos.Y = -((this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.3);
						this.ConnectionPoints["LowerDeck"].PositionType = ElementPointPositionType.Center;
						this.ConnectionPoints["LowerDeck"].Offset = (Point2DExtended)(pos);
						// Product name kept unique per outlet
						this.ConnectionPoints["LowerDeck"].Product = "Screen LowerDeck Product";
					}
				}
			}
		}
		#region Children

		/// <summary>
		/// Serializes the object into a Xml sub-tree.
		/// </summary>
		/// <param name="node"></param>
		/// <param name="doc"></param>
		public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
		{
			// After the base export, four entries are appended under the node's ParameterList
			// child. Only the Percentage part of each ValueAndPercentage is written, each with an
			// empty final argument.
			base.XmlProcessUnit(node, doc);

			CycadXml cx = new CycadXml();
			System.Xml.XmlNode xnParameterList = node.SelectSingleNode("ParameterList");
			cx.AppendXmlParameterNode(xnParameterList, "TopDeck Moisture", overTopSizeMoisture.Percentage, "");
			cx.AppendXmlParameterNode(xnParameterList, "TopDeck Fraction", overTopSizeFraction.Percentage, "");
			cx.AppendXmlParameterNode(xnParameterList, "LowerDeck Moisture", overLowerSizeMoisture.Percentage, "");
			cx.AppendXmlParameterNode(xnParameterList, "LowerDeck Fraction", overLowerSizeFraction.Percentage, "");
		}



		#endregion //Children
	}
}
