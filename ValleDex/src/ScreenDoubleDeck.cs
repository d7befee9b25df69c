#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Serialization;

using DorvoTec;

#endregion

namespace ValleDex
{
	/// <summary>
	/// Summary description for Screen Double Deck.
	/// </summary>
	[CustomElementType("ScreenDoubleDeck", "Nardo", "Steady State")]
	[TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]
	[Serializable()]

	internal class ScreenDoubleDeck : ScreenMultiDeckBase
	{
		/// <summary>
		/// Only the lower deck values are kept here. The top deck values are stored in the base
		/// MoistureInOversize and Oversize.
		/// </summary>
		ValueAndPercentage
			overLowerSizeMoisture = new ValueAndPercentage(),
			overLowerSizeFraction = new ValueAndPercentage();
		/// <summary>
		/// TopDeck is a third outlet on top of the base class's outlets. It is added to the
		/// collection only in OnAddToDiagram.
		/// </summary>
		private ConnectionPoint outputT = new ConnectionPoint(ConnectionPointType.CPT_OUT, ElementPointPositionType.RelativeFractional, "TopDeck");

		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public ScreenDoubleDeck()
		{
			// Default symbol size is 1.5 by 0.75 metric units, so the width-to-height ratio is
			// 2:1.
			Size = new Size2D(new MeasurementUnit(1.5, MeasurementUnitType.Meter), new MeasurementUnit(0.75, MeasurementUnitType.Meter));
			Behavior.Protection = Protection.None;

			// The order of the decks matters. Index 0 is the top deck and index 1 is the lower
			// deck, and UpdateMoistureFromDeck reads them in that order.
			ScreenDeck decktop = new ScreenDeck();
			ScreenDecks.Add(decktop);
			ScreenDeck deckLower = new ScreenDeck();
			ScreenDecks.Add(deckLower);

		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="archive">The deserialization archive.</param>
		[Description("Constructor.")]
		protected ScreenDoubleDeck(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Serializes the object info part for the element.
		/// </summary>
		/// <param name="archive">The serialization archive.</param>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			//
			// Call 'SerializeObjectInfo' on the base class first.
			//
			base.SerializeObjectInfo(archive);

			//
			// Special code to write the stream version number.
			//
			archive.WriteVersion(2, 0, 0, 8);

			//
			// Serialize data members.
			//
			archive.WriteObject(overLowerSizeMoisture);
			// Objects are read back in the order they are written, so this order must match
			// DeserializeObjectInfo. The version number must match too.
			archive.WriteObject(overLowerSizeFraction);

		}

		/// <summary>
		/// Deserializes the object info part for the element.
		/// </summary>
		/// <param name="archive">The deserialization archive.</param>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			//
			// Call 'DeserializeObjectInfo' on the base class first.
			//
			base.DeserializeObjectInfo(archive);

			//
			// Special code to read the stream version number.
			//
			archive.ReadVersion(2, 0, 0, 8);

			//
			// Deserialize data members.
			//
			this.overLowerSizeMoisture = archive.ReadObject() as ValueAndPercentage;
			// The 'as' cast leaves a field null if the stored object is not a ValueAndPercentage.
			this.overLowerSizeFraction = archive.ReadObject() as ValueAndPercentage;


		}

		#endregion

		#region Cloning

		/// <summary>
		/// Allows the object to clone some custom parts.
		/// </summary>
		/// <param name="shallowCopy">The shallow copy of the object to be completed.</param>
		/// <param name="resetNontransferableData">If 'true', the clone method is being called indirectly by an undo/redo or copy/paste operation.</param>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);
			(shallowCopy as ScreenDoubleDeck).overLowerSizeMoisture = overLowerSizeMoisture.Clone() as ValueAndPercentage;
			(shallowCopy as ScreenDoubleDeck).overLowerSizeFraction = overLowerSizeFraction.Clone() as ValueAndPercentage;
		}

		#endregion


		#region IScreenMassAndMoistures properties

		/// <summary>
		/// Set the moisture in the top deck stream.
		/// </summary>
		[CycadElement, Category("Calculation"), Description("Set the moisture in the top deck stream.")]
		public ValueAndPercentage MoistureTopDeck
		{
			// The top deck shares storage with the base oversize members. Setting it also changes
			// MoistureInOversize, but the change event carries a different property name.
			get { return base.MoistureInOversize; }

			set
			{
				if (base.MoistureInOversize != value)
				{
					RaisePropertyChangingEvent("TopMoisture");

					base.MoistureInOversize = value;

					RaisePropertyChangedEvent("TopMoisture");

				}

			}

		}

		/// <summary>
		/// Set the percentage of solids reporting to the top deck stream. Used in Default model.
		/// </summary>
		[CycadElement, Category("Calculation"), Description("Set the percentage of solids reporting to the top deck stream. Used in Default model.")]
		public ValueAndPercentage FractionToTopDeck
		{
			// The top deck fraction is the same value as the base Oversize, so writing either one
			// changes both.
			get { return base.Oversize; }

			set
			{
				if (base.Oversize != value)
				{
					RaisePropertyChangingEvent("Oversize");

					base.Oversize = value;

					RaisePropertyChangedEvent("Oversize");

				}

			}
		}

		/// <summary>
		/// Set the moisture in the lower deck oversize stream.
		/// </summary>
		[CycadElement, Category("Calculation"), Description("Set the moisture in the lower deck oversize stream.")]
		public ValueAndPercentage MoistureLowerDeck
		{
			get { return overLowerSizeMoisture; }

			set
			{
				if (overLowerSizeMoisture != value)
				{
					RaisePropertyChangingEvent("LowerMoisture");

					overLowerSizeMoisture = value;

					RaisePropertyChangedEvent("LowerMoisture");

				}

			}

		}

		/// <summary>
		/// Set the percentage of solids reporting to the lower deck stream. Used in Default model.
		/// </summary>
		[CycadElement, Category("Calculation"), Description("Set the percentage of solids reporting to the lower deck stream. Used in Default model.")]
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

		/// <summary>
		/// Set the moisture in the oversize stream. 
		/// </summary>
		[Browsable(false), Category("Calculation"), Description("Set the moisture in the oversize stream. ")]
		new public ValueAndPercentage MoistureInOversize
		{
			get { return base.MoistureInOversize; }

			set
			{
				if (base.MoistureInOversize != value)
				{
					RaisePropertyChangingEvent("MoistureBase");

					base.MoistureInOversize = value;

					RaisePropertyChangedEvent("MoistureBase");

				}

			}

		}

		/// <summary>
		/// Set the percentage of solids reporting to the oversize stream. Used in Default model.
		/// </summary>
		[Browsable(false), Category("Calculation"), Description("Set the percentage of solids reporting to the oversize stream. Used in Default model.")]
		new public ValueAndPercentage Oversize
		{
			get { return base.Oversize; }

			set
			{
				if (base.Oversize != value)
				{
					RaisePropertyChangingEvent("OversizeBase");

					base.Oversize = value;

					RaisePropertyChangedEvent("OversizeBase");

				}

			}
		}
		#endregion

		#region Calculation methods
		/// <summary>
		/// Copies the oversize moisture percentages of the screen decks into the top and lower deck moistures.
		/// </summary>
		private void UpdateMoistureFromDeck()
		{
			// Each deck is read only if it exists, so a deck list with fewer than two entries does
			// not throw.
			if (ScreenDecks.Count > 0)
			{
				ScreenDeck decktop = ScreenDecks[0];
				// Only the percentage is copied. The ValueAndPercentage instance held by this
				// element is kept.
				this.MoistureInOversize.Percentage = decktop.DeckMoistureInOversize.Percentage;
			}
			if (ScreenDecks.Count > 1)
			{
				ScreenDeck decklower = ScreenDecks[1];
				overLowerSizeMoisture.Percentage = decklower.DeckMoistureInOversize.Percentage;
			}
		}
		#endregion

		#region Rendering methods

		/// <summary>
		/// Uses the given render engine to draw the object shape.
		/// </summary>
		/// <param name="engine">The render engine.</param>
		protected override void DrawShape(IRenderEngine engine)
		{
			// The vector symbol is drawn only when there is no picture. The base class draws
			// afterwards, so its output appears on top of the symbol.
			if (ElePicture == null || ElePicture.Image == null)
			{
				DrawSymbol(engine);
			}
			base.DrawShape(engine);
		}

		/// <summary>
		/// Draw the main symbol of the screen.
		/// </summary>
		/// <param name="engine">The render engine.</param>		
		private void DrawSymbol(IRenderEngine engine)
		{
			// The body is a five-sided outline: a rectangle across the top 40% of the height that
			// narrows to a point at the bottom. For the default 1.5 by 0.75 size, the sides end at
			// y = 0.3 and the point is at x = 1.0, y = 0.75 from the top-left corner.
			Point2D ptLeft = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
			MeasurementUnit width, heigth;
			width = BoundingRectangle.Width;
			heigth = BoundingRectangle.Height;
			Point2D pt0 = new Point2D(), pt1 = new Point2D(), pt2 = new Point2D(), pt3 = new Point2D(), pt4 = new Point2D(), pt5 = new Point2D(), pt6 = new Point2D();


			pt0.X = ptLeft.X;
			pt0.Y = ptLeft.Y;
			pt1.X = ptLeft.X + width;
			pt1.Y = ptLeft.Y;
			pt2.X = ptLeft.X + width;
			pt2.Y = ptLeft.Y + heigth * 0.4;
			pt3.X = ptLeft.X + width * 0.667;
			pt3.Y = ptLeft.Y + heigth;
			pt4.X = ptLeft.X;
			pt4.Y = ptLeft.Y + heigth * 0.4;
			pt5.X = ptLeft.X;
			// pt5 and pt6 mark the line between the decks at 20% of the height, which is 0.15 for
			// the default size.
			pt5.Y = ptLeft.Y + heigth * 0.2;
			pt6.X = ptLeft.X + width;
			pt6.Y = ptLeft.Y + heigth * 0.2;

			Line line0 = new Line(pt0, pt1);
			Line line1 = new Line(pt1, pt2);
			Line line2 = new Line(pt2, pt3);
			Line line3 = new Line(pt3, pt4);
			Line line4 = new Line(pt4, pt0);
			Line line5 = new Line(pt4, pt2);
			Line line6 = new Line(pt5, pt6);
			Polyspline line7 = new Polyspline();
			line7.AddToTail(line0);
			line7.AddToTail(line1);
			line7.AddToTail(line2);
			line7.AddToTail(line3);
			line7.AddToTail(line4);
			// The figure is closed before it is filled so that the fill covers the whole outline.
			line7.CloseFigure();
			Rendering.FillGeometryPrimitive(engine, line7);
			Rendering.DrawGeometryPrimitive(engine, line7);
			// The dotted line at 40% and the dash-dot line at 20% are drawn after the fill so they
			// stay visible on top of it.
			using (Style lineStyle = new Style())
			{
				lineStyle.OutlineProperties = Style.OutlineProperties;
				lineStyle.OutlineProperties.DashStyle = LineDashStyle.Dot;
				engine.Graphics.SetStyle(lineStyle);
				Rendering.DrawGeometryPrimitive(engine, line5);
				lineStyle.OutlineProperties.DashStyle = LineDashStyle.DashDot;
				engine.Graphics.SetStyle(lineStyle);
				Rendering.DrawGeometryPrimitive(engine, line6);
			}
		}

		#endregion

		#region PropertyChanged events

		/// <summary>
		/// Called after the element has been added to the diagram.
		/// </summary>
		/// <param name="document">The document.</param>
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
			// The outlets inherited from the base are renamed before TopDeck is added and before
			// positioning, because PositionConnectionPoints looks them up by their new names.
			ReplaceConnectionPointName("Outlet", "Undersize");
			ReplaceConnectionPointName("Oversize", "LowerDeck");

			// The check covers both the instance and the name. An element that was loaded or
			// cloned may already have a TopDeck point that is a different object, and this check
			// stops a duplicate from being added.
			if ((!ConnectionPoints.Contains(outputT)) && (!ConnectionPoints.Contains("TopDeck")))
				ConnectionPoints.Add(outputT);
			PositionConnectionPoints();
			ColorAllConnectionPoints();
		}
		#endregion

		#region IScreen methods

		/// <summary>
		/// Returns the friendly localized name of the screen.
		/// </summary>
		[Browsable(false)]
		public override string FriendlyProcessName
		{
			get { return "Double Deck Screen"; }
		}

		[Browsable(false)]
		public override string FriendlyFullProcessName
		{
			get { return "Double Deck Screen"; }
		}

		/// <summary>
		/// Gets the element code.
		/// </summary>
		[Browsable(false)]
		public override string EquipmentCode
		{
			get { return "SCD"; }
		}

		/// <summary>
		/// Position the output connection points.
		/// </summary>
		protected override void PositionConnectionPoints()
		{

			// Nothing is positioned until an Inlet exists.
			if (ConnectionPoints.Contains("Inlet"))
			{
				if (DrawAsBlock == true)
				{
					PositionConnectionPointsDrawAsABlock();
					return;
				}
				IxdaLio.DrariRix.Geometry2D.Point2D position = new Point2D();
				//position connect inlet
				if (ConnectionPoints.Contains("Inlet"))
				{
					// The inlet sits at the top-left corner, which is an offset of 0, 0.
					position.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0;
					position.Y = this.BoundingRectangle.Top - this.BoundingRectangle.Top;
					ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Absolute;
					ConnectionPoints["Inlet"].Offset = (Point2DExtended)(position);
				}

				if (ConnectionPoints.Contains("Undersize"))
				{
					// The undersize outlet is placed at the lowest point of the symbol: 0.667 of
					// the width across and the full height down. For the default size that is 1.0,
					// 0.75.
					position.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.667;
					position.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 1.0;
					ConnectionPoints["Undersize"].PositionType = ElementPointPositionType.Absolute;
					ConnectionPoints["Undersize"].Offset = (Point2DExtended)(position);
					ConnectionPoints["Undersize"].Product = "Screen Undersize";
				}
				//position connect topdeck
				if (ConnectionPoints.Contains("TopDeck"))
				{
					// The top deck outlet is on the left edge at 10% of the height. Unlike the
					// inlet and undersize outlet, it uses AbsoluteFractional positioning.
					position.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0;
					position.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.1;
					ConnectionPoints["TopDeck"].PositionType = ElementPointPositionType.AbsoluteFractional;
					ConnectionPoints["TopDeck"].Offset = (Point2DExtended)(position);
					ConnectionPoints["TopDeck"].Product = "Screen TopDeck Product";
				}
				//position connect lower deck
				if (ConnectionPoints.Contains("LowerDeck"))
				{

					// The lower deck outlet is on the left edge at 30% of the height, which is
					// below the deck line drawn at 20%.
					position.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0;
					position.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.3;
					ConnectionPoints["LowerDeck"].PositionType = ElementPointPositionType.AbsoluteFractional;
					ConnectionPoints["LowerDeck"].Offset = (Point2DExtended)(position);
					ConnectionPoints["LowerDeck"].Product = "Screen LowerDeck Product";
				}
			}
		}

		#endregion

		#region IXmlProcessUnit Members
		/// <summary>
		///  Generate XML node of processunit.
		/// </summary>
		/// <param name="node">node parent of the processunit.</param>
		/// <param name="doc">Xml document.</param>
		public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
		{
			base.XmlProcessUnit(node, doc);
			CycadXml cycadXml = new CycadXml();
			XmlNode subNode = node.SelectSingleNode("ParameterList");
			// The parameters are written with the names "TopDeck ..." and "LowerDeck ...". The top
			// deck values come from the base oversize members.
			cycadXml.AppendXmlParameterNode(subNode, "TopDeck Moisture", MoistureInOversize.Percentage, "");
			cycadXml.AppendXmlParameterNode(subNode, "TopDeck Fraction", Oversize.Percentage, "");

			cycadXml.AppendXmlParameterNode(subNode, "LowerDeck Moisture", overLowerSizeMoisture.Percentage, "");
			cycadXml.AppendXmlParameterNode(subNode, "LowerDeck Fraction", overLowerSizeFraction.Percentage, "");
		}

		/// <summary>
		/// Processing result data from node Results.
		/// </summary>
		/// <param name="nodeP">node "Results".</param>
		public override void XmlProcessUnitResults(System.Xml.XmlNode nodeP)
		{
			base.XmlProcessUnitResults(nodeP);
			// Results are formatted with four decimal places.
			int exP = 4;
			string sFormat = "{0:f" + exP.ToString() + "}";
			XmlNode subNode = nodeP.SelectSingleNode("ParameterList");
			if (subNode != null)
			{
				// Get nodelist from node ParameterList.
				XmlNodeList list = subNode.ChildNodes;
				if (list != null)
					for (int i = 0; i < list.Count; i++)
					{
						XmlNode itemNode = list.Item(i);
						// Get a childnode from ParameterList.
						XmlNode nameNode = itemNode.SelectSingleNode("Name");
						XmlNode valueNode = itemNode.SelectSingleNode("Value");
						// Names are matched exactly, ignoring case. A result whose name
						// does not match leaves its value unchanged.
						if (nameNode != null && string.Equals(nameNode.InnerText, "TopDeck Moisture", StringComparison.OrdinalIgnoreCase))
						{
							this.MoistureInOversize.Percentage = string.Format(sFormat, valueNode.InnerText);
						}
						if (nameNode != null && string.Equals(nameNode.InnerText, "TopDeck Fraction", StringComparison.OrdinalIgnoreCase))
						{
							this.Oversize.Percentage = string.Format(sFormat, valueNode.InnerText);
						}
						if (nameNode != null && string.Equals(nameNode.InnerText, "LowerDeck Moisture", StringComparison.OrdinalIgnoreCase))
						{
							this.overLowerSizeMoisture.Percentage = string.Format(sFormat, valueNode.InnerText);
						}
						if (nameNode != null && string.Equals(nameNode.InnerText, "LowerDeck Fraction", StringComparison.OrdinalIgnoreCase))
						{
							this.overLowerSizeFraction.Percentage = string.Format(sFormat, valueNode.InnerText);
						}
					}
			}

		}
		#endregion
	}
}
