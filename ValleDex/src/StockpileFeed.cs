/*
 * Defines a diagram element drawn as a filled three-segment outline over a thicker baseline, with
 * its tag centred below and its description to the lower left, plus one outlet connection point at
 * the bottom middle. It stores stream-flag data: linked and connected stream numbers, an ID, a
 * connected flag, tag, description and direction. The serialization overrides save and restore
 * that data in a fixed order behind a version stamp. Most property setters act only when the value
 * changes: they raise changing and changed events and invalidate so the element redraws. The
 * outlet is attached when the element is added to a diagram.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Design;
using IxdaLio.Serialization;
using DorvoTec;

using System.Drawing.Design;

namespace ValleDex
{
	[CustomElementType("StockpileFeed", "Alex Example", "Steady State")]
	[TypeConverter(typeof(CycadElementTypeConverter))]
	[Description("StockpileFeed")]
	[CycadElementAttribute("Stream Flag")]
	public class StockpileFeed : Custom2DElement, IStreamFlagFeed
	{
		bool isConnected = false;
		/// <summary>
		/// Recomputed on every DrawShape call as 5% of the bounding width and never serialized.
		/// </summary>
		MeasurementUnit dent;
		/// <summary>
		/// The element's only outlet; this one instance is added to ConnectionPoints in
		/// OnAddToDiagram and repositioned by PositionConnectionPoints.
		/// </summary>
		ConnectionPoint output1 = new ConnectionPoint(ConnectionPointType.Outlet, ElementPointPositionType.BottomMiddle, "Feed Stream");

		/// <summary>
		/// -1 means no stream is set; connectedStream and streamFlagFeedID use the same default.
		/// </summary>
		int linkedProcessStream = -1;
		int connectedStream = -1;
		int streamFlagFeedID = -1;
		private string streamFlagTag = "";
		private string streamFlagDescription = "";
		/// <summary>
		/// Exposed as Direction and serialized as its int value.
		/// </summary>
		eFlipped flipped = eFlipped.Below;

		/// <summary>
		/// New elements get a 0.5 px outline and a 3 cm by 1.2 cm size.
		/// </summary>
		public StockpileFeed()
		{
			MeasurementUnit outlineThickness;
			outlineThickness = new MeasurementUnit(0.5, MeasurementUnitType.Pixel);
			Style.OutlineProperties.Weight = new LineWeight(outlineThickness);
			this.Size = new Size2D(new MeasurementUnit(3, MeasurementUnitType.Centimeter),
				new MeasurementUnit(1.2, MeasurementUnitType.Centimeter));
		}

		/// <summary>
		/// Sets nothing itself, so the declared field defaults stay until DeserializeObjectInfo
		/// assigns the saved values.
		/// </summary>
		[Description("Constructor.")]
		protected StockpileFeed(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			// Serialize object info
			base.SerializeObjectInfo(archive);

			// write version
			archive.WriteVersion((byte)2, (byte)0, (byte)0, (byte)2);

			// Fields follow the version stamp in this exact order; DeserializeObjectInfo reads
			// them in the same order and types, so both methods must change together or saved
			// diagrams will be misread.
			archive.Write(linkedProcessStream);
			archive.Write(connectedStream);
			archive.Write(streamFlagFeedID);
			archive.Write(isConnected);
			archive.Write(streamFlagTag);
			archive.Write(streamFlagDescription);
			archive.Write((int)flipped);
		}

		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			// Read object info
			base.DeserializeObjectInfo(archive);

			// Read version
			archive.ReadVersion((byte)2, (byte)0, (byte)0, (byte)2);

			linkedProcessStream = archive.ReadInt32();
			connectedStream = archive.ReadInt32();
			streamFlagFeedID = archive.ReadInt32();
			isConnected = archive.ReadBoolean();
			streamFlagTag = archive.ReadString();
			streamFlagDescription = archive.ReadString();
			// Cast back from the int written by SerializeObjectInfo.
			flipped = (eFlipped)archive.ReadInt32();
		}

		/// <summary>
		/// Grants every primary capability flag to this element.
		/// </summary>
		public override ElementCapabilities Capabilities
		{
			get
			{
				return	ElementCapabilities.AllPrimaryCapabilities;
			}
		}


		/// <summary>
		/// Re-declared to attach designer attributes. Assigning the current value does nothing;
		/// otherwise the order is changing event, store, invalidate, changed event.
		/// </summary>
		[Category("Appearance")]
		[Description("Visibility")]
		[Hookable(true)]
		[Recordable(true)]
		[InvalidateOnChanged(true)]
		[MergableProperty(false)]
		[CycadElementAttribute()]
		public new bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				if (base.Visible != value)
				{
					RaisePropertyChangingEvent("Visible", false);
					base.Visible = value;
					this.Invalidate();
					RaisePropertyChangedEvent("Visible", false);
				}
			}
		}



		/// <summary>
		/// Uses the same guarded pattern as Visible, passing true to the event helpers.
		/// </summary>
		[Category("Appearance")]
		[Description("Style")]
		[CycadElementAttribute()]
		public new Style Style
		{
			get
			{
				return base.Style;
			}
			set
			{
				if (this.Style != value)
				{
					RaisePropertyChangingEvent("Style", true);
					base.Style = value;
					this.Invalidate();
					RaisePropertyChangedEvent("Style", true);
				}
			}
		}



		/// <summary>
		/// Read-only; callers modify the base collection in place.
		/// </summary>
		[Category("Appearance")]
		[Description("Set the layer to which this drawing element belongs.")]
		[CycadElementAttribute()]
		public new ElementLayerCollection Layers
		{
			get
			{
				return base.Layers;
			}
		}



		/// <summary>
		/// Assigning a Display-unit size also triggers the reset in OnSizePositionChanged.
		/// </summary>
		[Category("Appearance")]
		[Description("Size")]
		[CycadElementAttribute()]
		public new Size2D Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				if (base.Size != value)
				{
					RaisePropertyChangingEvent("Size", false);
					base.Size = value;
					Invalidate();
					RaisePropertyChangedEvent("Size", false);
				}
			}
		}


		[Category("Appearance")]
		[Description("Opacity")]
		[CycadElementAttribute()]
		public new float Opacity
		{
			get
			{
				return base.Opacity;
			}
			set
			{
				if (base.Opacity != value)
				{
					RaisePropertyChangingEvent("Opacity", false);
					base.Opacity = value;
					this.Invalidate();
					RaisePropertyChangedEvent("Opacity", false);
				}
			}
		}


		[Category("Appearance")]
		[Description("Pinpoint")]
		[CycadElementAttribute()]
		public new ElementPinPoint PinPoint
		{
			get
			{
				return base.PinPoint;
			}
			set
			{
				if (base.PinPoint != value)
				{
					RaisePropertyChangingEvent("Pinpoint", false);
					base.PinPoint = value;
					Invalidate();
					RaisePropertyChangedEvent("Pinpoint", false);
				}
			}
		}

		/// <summary>
		/// Both overrides return fixed strings and are hidden from the property browser.
		/// </summary>
		[Browsable(false)]
		public override string FriendlyTypeName
		{
			get
			{
				return "StreamFlag NextPage";
			}
		}
		[Browsable(false)]
		public override string Description
		{
			get
			{
				return "StreamFlag PageNext";
			}
		}


		/// <summary>
		/// DrawShape draws this text centred under the shape, so the setter invalidates after the
		/// changed event.
		/// </summary>
		[Category("Properties")]
		[Description("Gets or sets the StreamFlag Tag value.")]
		[CycadElementAttribute()]
		[Editor(typeof(MultilineTextEditor), typeof(UITypeEditor))]
		public string StreamFlagTag
		{
			get
			{
				return streamFlagTag;
			}
			set
			{
				if (streamFlagTag != value)
				{
					RaisePropertyChangingEvent("StreamFlagTag", false);
					streamFlagTag = value;
					RaisePropertyChangedEvent("StreamFlagTag", false);
					this.Invalidate();
				}
			}
		}


		/// <summary>
		/// Repositions the outlet before invalidating, so the redraw uses the updated connection
		/// point.
		/// </summary>
		[Category("Properties")]
		[CycadElementAttribute()]
		public eFlipped Direction
		{
			get
			{
				return flipped;
			}
			set
			{
				if (flipped != value)
				{
					RaisePropertyChangingEvent("Direction");
					flipped = value;
					PositionConnectionPoints();
					this.Invalidate();
					RaisePropertyChangedEvent("Direction");
				}
			}
		}

		/// <summary>
		/// DrawText draws this text beside the lower-left corner of the element.
		/// </summary>
		[Category("Properties")]
		[Description("Enter a description for the stream flag.")]
		[CycadElementAttribute()]
		[Editor(typeof(MultilineTextEditor), typeof(UITypeEditor))]
		public string StreamFlagDescription
		{
			get
			{
				return streamFlagDescription;
			}
			set
			{
				if (streamFlagDescription != value)
				{
					RaisePropertyChangingEvent("StreamFlagDescription", false);
					streamFlagDescription = value;
					RaisePropertyChangedEvent("StreamFlagDescription", false);
					this.Invalidate();
				}
			}
		}


		/// <summary>
		/// The setter only stores the value, with no property events or invalidation; the value is
		/// still serialized.
		/// </summary>
		[Category("Stream Continuation Flag Properties")]
		[Description("Show whether a flag is connected to another stream flag..")]
		[ReadOnly(true)]
		public bool IsConnected
		{
			get
			{
				return isConnected;
			}
			set
			{
				if (isConnected != value)
				{
					isConnected = value;
				}
			}
		}


		/// <summary>
		/// The setter raises events but does not invalidate, since DrawShape and DrawText do not
		/// draw this value.
		/// </summary>
		[Category("Stream Flag Properties")]
		[Description("The stream that is connected to this Flag.")]
		[ReadOnly(true)]
		[CycadElementAttribute()]
		public int ConnectedStream
		{
			get
			{
				return connectedStream;
			}
			set
			{
				if (connectedStream != value)
				{
					RaisePropertyChangingEvent("ConnectedStream", true);
					connectedStream = value;
					RaisePropertyChangedEvent("ConnectedStream", true);
				}
			}
		}

		/// <summary>
		/// The events are raised under the name "StockpileFeedID", not the property name.
		/// </summary>
		[Category("Stream Continuation Flag Properties")]
		[Description("ID of this Flag.")]
		[ReadOnly(true)]
		[CycadElementAttribute()]
		public int StreamFlagFeedID
		{
			get
			{
				return streamFlagFeedID;
			}
			set
			{
				if (streamFlagFeedID != value)
				{
					RaisePropertyChangingEvent("StockpileFeedID", true);
					streamFlagFeedID = value;
					RaisePropertyChangedEvent("StockpileFeedID", true);
				}
			}
		}

		[Category("Stream Continuation Flag Properties")]
		[Description("Gets or sets the ProcessStream to which this Flag is linked.")]
		[ReadOnly(true)]
		[CycadElementAttribute()]
		public int LinkedProcessStream
		{
			get
			{
				return linkedProcessStream;
			}
			set
			{
				if (linkedProcessStream != value)
				{
					RaisePropertyChangingEvent("LinkedProcessStream");
					linkedProcessStream = value;
					RaisePropertyChangedEvent("LinkedProcessStream");
				}
			}
		}



		/// <summary>
		/// When the size is in Display units, it is replaced with 1.5 cm by 0.6 cm (half the
		/// constructor default) and the unit type becomes centimetres.
		/// </summary>
		protected override void OnSizePositionChanged(EventArgs e)
		{
			base.OnSizePositionChanged(e);
			if (base.Size.GetUnitType() == MeasurementUnitType.Display)
			{

				base.Size = new Size2D(new MeasurementUnit(1.5, MeasurementUnitType.Centimeter),
					new MeasurementUnit(0.6, MeasurementUnitType.Centimeter));
				UnitType = MeasurementUnitType.Centimeter;
			}
		}

		/// <summary>
		/// The outlet is added only when no connection points exist yet, so adding the element
		/// again does not duplicate it.
		/// </summary>
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
			if (ConnectionPoints.Count == 0)
			{
				ConnectionPoints.Add(output1);
			}
			PositionConnectionPoints();
		}

		/// <summary>
		/// Worked example: a 3 cm wide element gives dent = 0.15 cm. The first segment runs from
		/// the top centre to 0.15 cm inside the right edge at the bottom.
		/// </summary>
		protected override void DrawShape(IRenderEngine engine)
		{
			

			dent = 0.05 * this.BoundingRectangle.Width;
			Point2D topLeft;
			topLeft = new Point2D();
			topLeft.Y = this.BoundingRectangle.Top;
			topLeft.X = this.BoundingRectangle.Left;
			Point2D point1;
			point1 = new Point2D();
			Point2D point2 = new Point2D();
			Polyspline polyspline = new Polyspline();
			point1.X = topLeft.X + this.BoundingRectangle.Width / 2;
			point1.Y = topLeft.Y;
			point2.X = point1.X + this.BoundingRectangle.Width / 2 - dent;
			point2.Y = point1.Y + this.BoundingRectangle.Height;
			Line line1t = new Line(point1, point2);
			polyspline.AddToTail(line1t);
			point1 = point2;
			point2.X = topLeft.X + dent;
			point2.Y = point1.Y;
			line1t = new Line(point1, point2);
			polyspline.AddToTail(line1t);
			point1 = point2;			
			point2.X = topLeft.X + this.BoundingRectangle.Width/2;
			point2.Y = topLeft.Y;
			line1t = new Line(point1, point2);
			polyspline.AddToTail(line1t);
			// Joins the last point back to the start so the figure can be filled.
			polyspline.CloseFigure();
			// The baseline spans the full width of the bottom edge.
			point1.X = topLeft.X;
			point1.Y = topLeft.Y + this.BoundingRectangle.Height;
			point2.X = topLeft.X + this.BoundingRectangle.Width;
			point2.Y = topLeft.Y + this.BoundingRectangle.Height;
			Line line1 = new Line(point1, point2);

			string txt_s;
			Size2D txtSize;
			Point2D txtCoord;
			Rectangle2D txtRect;

			// Fill and outline use a fresh style with flat end caps. The element's own style is
			// restored before the temporary style is disposed.
			using (Style style = new Style())
			{
				style.OutlineProperties.EndCap = LineCap.Flat;
				engine.Graphics.SetStyle(style);
				Rendering.FillGeometryPrimitive(engine, polyspline);
				Rendering.DrawGeometryPrimitive(engine, polyspline);
				engine.Graphics.SetStyle(this.Style);
			}
			using (Style swStyle = new Style())
			{
				swStyle.OutlineProperties.EndCap = LineCap.Flat;
				// The baseline is drawn 1.25 px thick, heavier than the default 0.5 px outline.
				swStyle.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(1.25, MeasurementUnitType.Pixel));
				engine.Graphics.SetStyle(swStyle);
				Rendering.DrawGeometryPrimitive(engine, line1);
				engine.Graphics.SetStyle(this.Style);
			}
			txt_s = string.Format("{0}", streamFlagTag);
			// The measured size is set to centimetres and then read in millimetres to build the
			// label rectangle.
			txtSize = Rendering.MeasureString(engine, txt_s);
			txtSize.SetUnitType(MeasurementUnitType.Centimeter);
			txtCoord = new Point2D();
			txtCoord.Y = this.BoundingRectangle.Bottom;
			txtCoord.X = this.BoundingRectangle.Center.X;
			// Worked example: a label 20 mm wide and 5 mm high, with an inverted centre point X of
			// 50 mm, gives a rectangle from X 40 mm, 1 mm below the inverted bottom point.
			txtRect = new Rectangle2D(this.GetInvertedPoint(txtCoord).X.Millimeter- txtSize.Width.Millimeter/2, this.GetInvertedPoint(txtCoord).Y.Millimeter+(txtSize.Height.Millimeter * 0.2), txtSize.Width.Millimeter, txtSize.Height.Millimeter, MeasurementUnitType.Millimeter);
			ParagraphText para = new ParagraphText(txt_s, txtRect);
			para.RenderFill(engine.Graphics);
		}


		/// <summary>
		/// Runs the base text drawing first, then draws the description with middle vertical and
		/// near horizontal alignment.
		/// </summary>
		protected override void DrawText(IRenderEngine engine)
		{

			base.DrawText(engine);

			using (Style tmpStyle = new Style())
			{
				tmpStyle.TextProperties.VerticalAlignment = VerticalAlignment.Middle;
				tmpStyle.TextProperties.HorizontalAlignment = System.Drawing.StringAlignment.Near;
				// A new font is built from the element's font name, size and style, and it is
				// disposed when the block ends.
				using (Font tmpFont = new Font(this.Style.TextProperties.Font.Name, this.Style.TextProperties.Font.Size, this.Style.TextProperties.Font.Style))
				{
					tmpStyle.TextProperties.Font = tmpFont;
					engine.Graphics.SetStyle(tmpStyle);
					Point2D txtcoord;
					txtcoord = new Point2D();
					txtcoord.Y = this.BoundingRectangle.Bottom;
					txtcoord.X = this.BoundingRectangle.Left;
					string txt_s = "";
					txt_s = string.Format("{0}", streamFlagDescription);
					Size2D txtsize = Rendering.MeasureString(engine, txt_s);
					txtsize.SetUnitType(MeasurementUnitType.Centimeter);
					// Worked example: a description 10 mm wide starts 12 mm left of the inverted
					// left point and ends 2 mm before it. The rectangle sits one text height above
					// that point.
					Rectangle2D txtrec = new Rectangle2D(this.GetInvertedPoint(txtcoord).X.Millimeter - txtsize.Width.Millimeter * 1.2, this.GetInvertedPoint(txtcoord).Y.Millimeter - txtsize.Height.Millimeter, txtsize.Width.Millimeter, txtsize.Height.Millimeter, MeasurementUnitType.Millimeter);
					Rendering.DrawString(engine, txt_s, txtrec);
				}
			}
		}

		/// <summary>
		/// Called by OnAddToDiagram and the Direction setter; it sets bottom middle whatever the
		/// direction is.
		/// </summary>
		private void PositionConnectionPoints()
		{
			output1.PositionType = ElementPointPositionType.BottomMiddle;
		}

		/// <summary>
		/// After the base copy, only the tag and description are copied here. They go through the
		/// setters, so the copy raises change events.
		/// </summary>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);

			// Stop if this object is not of the expected type
			if (!(shallowCopy is StockpileFeed))
			{
				return;
			}

			((shallowCopy as StockpileFeed).StreamFlagTag) = streamFlagTag;
			((shallowCopy as StockpileFeed).StreamFlagDescription) = streamFlagDescription;
		}



		/// <summary>
		/// In-place text editing is turned off; the tag and description are set only through their
		/// properties.
		/// </summary>
		public override bool CanEditText()
		{
			return false;
		}

		/// <summary>
		/// Both connect and disconnect overrides only call the base implementation.
		/// </summary>
		protected override void OnConnectedToPlugPoint(ConnectionPoint connectionPoint, PlugPoint plugPoint)
		{
			base.OnConnectedToPlugPoint(connectionPoint, plugPoint);
		}

		protected override void OnDisconnectedFromPlugPoint(ConnectionPoint connectionPoint, PlugPoint plugPoint)
		{
			base.OnDisconnectedFromPlugPoint(connectionPoint, plugPoint);
		}

	}
}
