/*
 * Models a process unit on a flow diagram that splits one feed between two outlet streams. It
 * holds a split fraction, clamped to 0..1 when set through its property, and the ID of the stream
 * wired to "Stream Out 2". When placed on a diagram it adds that second outlet and lays the points
 * out: inlet right, outlet 1 left, outlet 2 bottom. Connect and disconnect hooks keep the stream
 * ID current, and the versioned archive and the XML export carry both values. With no picture
 * image it draws a T-shaped symbol and puts an arrow on the inlet side.
 */
using System;
using System.ComponentModel;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing.Imaging;

using System.Drawing.Design;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;

using IxdaLio.Serialization;

using DorvoTec;

namespace ValleDex
{
	[
	CustomElementType("Stream Split2","Robin","Steady State"),
	Description("StreamSplit2PFD"),
	CycadElement("StreamSplit2PFD"),
	TypeConverter(typeof(CycadElementTypeConverter))
	]
	public class StreamSplit2PFD : PFDLibProcessUnitBase,IStreamSplit
	{
		/// <summary>
		/// Fraction of the feed sent to the second outlet. Only the SplitFraction setter clamps it;
		/// deserialization and cloning write it directly.
		/// </summary>
		private double	splitFraction;
		/// <summary>
		/// ProcessStreamID of the stream on "Stream Out 2". The plug hooks set it without change
		/// events, and it is -1 after that stream disconnects.
		/// </summary>
		private int    streamOut;
		
		/// <summary>
		/// Each instance has its own second outlet. OnAddToDiagram adds it only when no point with
		/// that name exists yet, so a collection restored from an archive keeps its existing point.
		/// </summary>
		private ConnectionPoint      output2 = new ConnectionPoint(ConnectionPointType.Outlet, ElementPointPositionType.Bottom, "Stream Out 2");
		
		/// <summary>
		/// Default symbol size is 1 cm wide by 0.5 cm high.
		/// </summary>
		public StreamSplit2PFD()
		{
			// set initial values
			Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Centimeter), new MeasurementUnit(0.5, MeasurementUnitType.Centimeter)); 
		}

		#region Serialization
		//--------------------
		[Description("Constructor.")]
		protected StreamSplit2PFD(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		/// <summary>
		/// Writes the fraction and then the stream ID. DeserializeObjectInfo reads them back in the
		/// same order, so both methods must change together.
		/// </summary>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			// serialize the parent
			base.SerializeObjectInfo(archive);

			// write version counter
			archive.WriteVersion(2, 0, 0, 3);

			// serialize
			archive.Write(splitFraction);
			archive.Write(streamOut);
		}

		/// <summary>
		/// Reads the fields in the order SerializeObjectInfo wrote them and converts the fraction
		/// from older archives.
		/// </summary>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			// deserialize the base class
			base.DeserializeObjectInfo(archive);

			// read version counter
			int version = archive.ReadVersion(2, 0, 0, 3);
			
			// deserialize
			splitFraction = archive.ReadDouble();
			streamOut = archive.ReadInt32();
			if(version < DottedVersion.BuildVersion(2, 0, 0, 3))
			{
				splitFraction = 1.0-splitFraction;
			}
		}
		//----------------------
		#endregion

		#region ICloneable

		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			// let the parent do the cloning first
			base.CloneInternals(shallowCopy, resetNontransferableData);

			// only clone into objects of this type
			if(!(shallowCopy is StreamSplit2PFD))
				return;

			// clone own objects
			// property
			(shallowCopy as StreamSplit2PFD).splitFraction = splitFraction;
		}

		#endregion

		#region IStreamSplit implementations

		/// <summary>
		/// Edits made in the property grid pass through this setter, so values outside 0..1 are
		/// clamped here.
		/// </summary>
		[Category("Process Unit"),Description("The fraction of the feed stream that reports to the Output 2 stream."),CycadElement]
		public double SplitFraction
		{
			get {return splitFraction;}
			set
			{
				// The check uses the incoming value before it is clamped. Setting 1.5 when the
				// fraction is already 1 still raises both events, even though the stored value
				// stays 1.
				if(splitFraction != value)
				{
					RaisePropertyChangingEvent("SplitFraction");
					// Clamping example: 1.5 is stored as 1 and -0.2 is stored as 0.
					if(value>1) value = 1;
					if(value<0) value =0;
					splitFraction = value;
					RaisePropertyChangedEvent("SplitFraction");
				}
			}
		}
		/// <summary>
		/// Usually filled in automatically by OnConnectedToPlugPoint, but it can also be set by
		/// hand. Events are raised only when the value changes.
		/// </summary>
		[Category("Process Unit"),Description("The stream ID the the split fraction refers to, usually this is the stream connected to 'Output 2'."),CycadElement]
		public int StreamIDForSplit
		{
			get {return streamOut;}
			set
			{
				if(streamOut != value)
				{
					RaisePropertyChangingEvent("StreamIDForSplit");
					streamOut = value;
					RaisePropertyChangedEvent("StreamIDForSplit");
				}
			}
		}

		#endregion

		#region IProcessElementBasic Members

		/// <summary>
		/// Hidden from the property grid, and the getter returns an empty string.
		/// </summary>
		[Browsable(false),Editor(typeof(UIReactionEventEditor), typeof(UITypeEditor))]
		public override string Reactions
		{
			get
			{
				return "";
			}
		}

		[Browsable(false)]
		public override ReactionExtList ReactionList
		{
			get
			{
				// Returns the base list whenever it is non-null, so the result is the same as
				// base.ReactionList.
				if((base.ReactionList) != null)
					return base.ReactionList;
				return null;
			}
			set
			{
				if(base.ReactionList != value)
				{
					RaisePropertyChangingEvent("ReactionList", true);
					base.ReactionList = value;
					RaisePropertyChangedEvent("ReactionList", true);
				}
			}
		}

		/// <summary>
		/// This and the following energy, volume and work overrides hide the base property from the
		/// grid. They raise changing and changed events only when the new value differs from the
		/// current one.
		/// </summary>
		[Browsable(false)]
		public override eEnergyBalance EnergyBalance
		{
			get
			{
				return base.EnergyBalance;
			}
			set
			{
				if(base.EnergyBalance != value)
				{
					RaisePropertyChangingEvent("EnergyBalance");
					base.EnergyBalance = value;
					RaisePropertyChangedEvent("EnergyBalance");
				}
			}
		}

		[Browsable(false)]
		public override EnergyRateAndUnit  HeatTransferDuty
		{
			get
			{
				return base.HeatTransferDuty;
			}
			set
			{
				if(base.HeatTransferDuty != value)
				{
					RaisePropertyChangingEvent("HeatTransferDuty");
					base.HeatTransferDuty = value;
					RaisePropertyChangedEvent("HeatTransferDuty");
				}
			}
		}

		[Browsable(false)]
		public override EvaporationRateAndUnit EvaporationRate
		{
			get
			{
				return base.EvaporationRate;
			}
			set
			{
				if(base.EvaporationRate != value)
				{
					RaisePropertyChangingEvent("EvaporationRate");
					base.EvaporationRate = value;
					RaisePropertyChangedEvent("EvaporationRate");
				}
			}
		}

		[Browsable(false)]
		public override VolumeAndUnit Volume
		{
			get
			{
				return base.Volume;
			}
			set
			{
				if(base.Volume != value)
				{
					RaisePropertyChangingEvent("Volume", true);
					base.Volume = value;
					RaisePropertyChangedEvent("Volume", true);
				}
			}
		}

		[Browsable(false)]
		public override EnergyLoss HeatLoss
		{
			get
			{
				return base.HeatLoss;
			}
			set
			{
				if(base.HeatLoss != value)
				{
					RaisePropertyChangingEvent("HeatLoss");
					base.HeatLoss = value;
					RaisePropertyChangedEvent("HeatLoss");
				}
			}
		}

		[Browsable(false)]
		public override Shaftwork ShaftWork
		{
			get
			{
				return base.ShaftWork;
			}
			set
			{
				if(base.ShaftWork != value)
				{
					RaisePropertyChangingEvent("ShaftWork");
					base.ShaftWork = value;
					RaisePropertyChangedEvent("ShaftWork");
				}
			}
		}

		/// <summary>The datapoints object for this processstream.</summary>
		[Browsable(false)]
		public override ConnectionPointCollection Datapoints
		{
			// The three point-collection setters assign to the base without raising property
			// events.
			get
			{
				return base.Datapoints;
			}
			set
			{
				if (base.Datapoints != value)
				{
					base.Datapoints = value;
				}
			}
		}

		/// <summary>The controller datapoints object for this process unit.</summary>
		[Browsable(false)]
		public override ConnectionPointCollection ControllerPoints
		{
			get
			{
				return base.ControllerPoints;
			}
			set
			{
				if (base.ControllerPoints != value)
				{
					base.ControllerPoints = value;
				}
			}
		}

		/// <summary>The design connection point object for this process unit.</summary>
		[Browsable(false)]
		public override ConnectionPointCollection DesignPoints
		{
			get
			{
				return base.DesignPoints;
			}
			set
			{
				if (base.DesignPoints != value)
				{
					base.DesignPoints = value;
				}
			}
		}

		/// <summary>The ID, tag and position of the equipment in the process system.</summary>
		[Browsable(false)]
		public override EquipmentTagAndPositionNew EquipmentTagAndPosition
		{
			get
			{
				// Reading this property has a side effect: it copies the tag into EquipmentTag
				// before returning the base object.
				this.EquipmentTag = base.EquipmentTagAndPosition.EquipmentTag;
				return base.EquipmentTagAndPosition;
			}
			set
			{
				// Raises events under the name "EquipmentTag" on every assignment, with no
				// equality check. Invalidate between the events makes the symbol redraw with the
				// new tag.
				RaisePropertyChangingEvent("EquipmentTag");
                base.EquipmentTagAndPosition = value;
                Invalidate();
				RaisePropertyChangedEvent("EquipmentTag");
			}
		}

		/// <summary>The description and type of the equipment in the process system.</summary>
		[Browsable(false)]
		public override EquipmentDescriptionAndTypeNew EquipmentDescriptionAndType
		{
			get
			{
				// As with the tag, a read refreshes EquipmentDescription from the base object.
				EquipmentDescription = base.EquipmentDescriptionAndType.EquipmentDescription;
				return base.EquipmentDescriptionAndType;
			}
			set
			{
				RaisePropertyChangingEvent("EquipmentDescriptionAndType");
				base.EquipmentDescriptionAndType = value;
                Invalidate();
				RaisePropertyChangedEvent("EquipmentDescriptionAndType");
			}
		}

		[Browsable(false)]
		public override int NumberOf
		{
			get
			{
				return base.NumberOf;
			}
			set
			{
				// Raises events on every assignment, even when the value has not changed.
				RaisePropertyChangingEvent("NumberOf");
				base.NumberOf = value;
				RaisePropertyChangedEvent("NumberOf");
			}
		}

		#endregion
      

		#region ICycadDrawable Members

		protected override void DrawShape(IRenderEngine engine)
		{
			// The built-in symbol is drawn only when no picture image is set. base.DrawShape runs
			// in every case afterwards.
			if(ElePicture == null || ElePicture.Image == null)
				DrawSymbol(engine);
			base.DrawShape(engine);
			
		}

		#endregion
		
		/// <summary>
		/// Builds two half-lines along the top edge and a vertical line from bottom center to top
		/// center. All three end at the top center point, so every arrow tip lands there.
		/// </summary>
		protected void DrawSymbol(IRenderEngine engine)
		{
			Point2D start   = new Point2D(0, 0);
			Point2D end   = new Point2D(0, 0);

			start.X   = BoundingRectangle.Left;
			start.Y   = BoundingRectangle.Top;
			end.X     = BoundingRectangle.Center.X;
			end.Y     = BoundingRectangle.Top;
			Line line1 = new Line(start, end); 

			start.X   = BoundingRectangle.Right;
			start.Y   = BoundingRectangle.Top;
			end.X     = BoundingRectangle.Center.X;
			end.Y     = BoundingRectangle.Top;
			Line line2 = new Line(start, end); 
		
			start.X   = BoundingRectangle.Center.X;
			start.Y   = BoundingRectangle.Bottom;
			end.X     = BoundingRectangle.Center.X;
			end.Y     = BoundingRectangle.Top;
			Line line3 = new Line(start, end); 

			Rendering.DrawGeometryPrimitive(engine, line1);
			Rendering.DrawGeometryPrimitive(engine, line2);
			Rendering.DrawGeometryPrimitive(engine, line3);

				
			// The arrow is 32/12 ≈ 2.667 pixels long and a quarter of that, about 0.667 pixels, to
			// each side of its axis.
			MeasurementUnit arrowLeng = new MeasurementUnit((double)32 / (double)(3*4), MeasurementUnitType.Pixel);
			MeasurementUnit arrowLeng1 = new MeasurementUnit(arrowLeng.Value/4, MeasurementUnitType.Pixel);
			
			Polyspline arrow = new Polyspline();	
			Point2D start1 = new Point2D(0, 0);
			Point2D end1   = new Point2D(0, 0);

			bool isDrawLine = false;
			ConnectionPoint plugPointDrawArrow = null;
			// The first connection point of type Inlet decides where the arrow goes. If there is
			// no inlet, nothing beyond the T is drawn.
			foreach (ConnectionPoint connectionpoint in this.ConnectionPoints)
			{
				if(connectionpoint.Type == ConnectionPointType.Inlet)
				{
					isDrawLine = true;
					plugPointDrawArrow = connectionpoint;
					break;
				}
			}

			if(isDrawLine)
			{
				// Left inlet: the base of the triangle sits arrowLeng left of the tip, spanning
				// arrowLeng1 above and below it. The arrow points right, toward the junction.
				if(plugPointDrawArrow.PositionType == ElementPointPositionType.Left)
				{
					start1 = line1.EndPoint;
					end1.X = start1.X - arrowLeng;
					end1.Y = start1.Y + arrowLeng1; 
					Line arrow1 = new Line(start1, end1); 
					start1.X = end1.X;
					start1.Y = start1.Y - arrowLeng1; 
					Line arrow2 = new Line(end1, start1); 
					Line arrow3 = new Line(start1, line1.EndPoint); 

					arrow.AddToTail(arrow1);
					arrow.AddToTail(arrow2);
					arrow.AddToTail(arrow3);
					arrow.CloseFigure();
				}		
			
				// Right inlet is the same shape mirrored. The base is arrowLeng to the right of
				// the tip, so the arrow points left. This is the usual case after
				// PositionConnectionPoints.
				if(plugPointDrawArrow.PositionType == ElementPointPositionType.Right)
				{
					start1 = line2.EndPoint;
					end1.X = start1.X + arrowLeng;
					end1.Y = start1.Y + arrowLeng1; 
					Line arrow1 = new Line(start1, end1); 
					start1.X = end1.X;
					start1.Y = start1.Y - arrowLeng1; 
					Line arrow2 = new Line(end1, start1); 
					Line arrow3 = new Line(start1, line2.EndPoint); 
					arrow.AddToTail(arrow1);
					arrow.AddToTail(arrow2);
					arrow.AddToTail(arrow3);
					arrow.CloseFigure();
				}

				// Bottom inlet: the base is offset arrowLeng in Y along the vertical line,
				// spanning arrowLeng1 to each side in X.
				if(plugPointDrawArrow.PositionType == ElementPointPositionType.Bottom)
				{
					start1 = line3.EndPoint;
					end1.X = start1.X + arrowLeng1;
					end1.Y = start1.Y + arrowLeng; 
					Line arrow1 = new Line(start1, end1); 
					start1.X = start1.X - arrowLeng1;
					start1.Y = end1.Y; 
					Line arrow2 = new Line(end1, start1); 
					Line arrow3 = new Line(start1, line3.EndPoint); 
					arrow.AddToTail(arrow1);
					arrow.AddToTail(arrow2);
					arrow.AddToTail(arrow3);
					arrow.CloseFigure();
				}
			
				// A temporary style fills the arrow with the outline color and uses a flat cap and
				// normal weight. The using block disposes it once the arrow is filled and
				// outlined.
				using (Style actl = new Style())
				{
					actl.FillProperties = this.Style.FillProperties;
					actl.FillProperties.Color = this.Style.OutlineProperties.Color;
					actl.OutlineProperties = this.Style.OutlineProperties;
					actl.OutlineProperties.EndCap = LineCap.Flat;
					actl.OutlineProperties.Weight = new LineWeight(IxdaLio.DrariRix.LineWeightType.Normal);

					engine.Graphics.SetStyle(actl);

					Rendering.FillGeometryPrimitive(engine, arrow);
					Rendering.DrawGeometryPrimitive(engine, arrow);  
				}
			}
		}

        /// <summary>
        /// The second outlet is added before PositionConnectionPoints so that it gets placed at the
        /// bottom in the same pass. The tag label is then hidden.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);

			if (!ConnectionPoints.Contains(output2.Name))
				ConnectionPoints.Add(output2);
			PositionConnectionPoints();
			this.ColorAllConnectionPoints();
			this.EquipmentTagAndPosition.DisplayTag = false;
		}

		protected override void PositionConnectionPoints()
		{
			// Renames the base outlet "Outlet" to "Stream Out 1", which the placement code below
			// looks up by name.
			if (this.ConnectionPoints.Contains(this.output1))
			{
				this.ReplaceConnectionPointName("Outlet", "Stream Out 1");
			}
			// Placement runs only when a point named "Inlet" or "Inlet1" exists. In symbol mode
			// only "Inlet" is repositioned.
			if ((this.ConnectionPoints.Contains("Inlet"))  || (this.ConnectionPoints.Contains("Inlet1")))
			{
				if (this.DrawAsBlock)
					PositionConnectionPointsDrawAsABlock();
				else
				{
					if ((this.ConnectionPoints.Contains("Inlet")))
						this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Right;
					if (this.ConnectionPoints.Contains("Stream Out 1"))
                        this.ConnectionPoints["Stream Out 1"].PositionType = ElementPointPositionType.Left;
                    if (this.ConnectionPoints.Contains("Stream Out 2"))
                        this.ConnectionPoints["Stream Out 2"].PositionType = ElementPointPositionType.Bottom;               
					this.PinPoint.PositionType = ElementPointPositionType.Top;
				}
			}
		}

		/// <summary>
		/// Returns the fixed flag value 0x0001 for every instance.
		/// </summary>
		public int ProcessDesignCriteria()
		{
			return 0x0001;
		}

		protected override void OnConnectedToPlugPoint(ConnectionPoint connectionPoint, PlugPoint plugPoint)
		{
			base.OnConnectedToPlugPoint(connectionPoint, plugPoint);
			// An inlet stream's line end cap is set to Flat. OnDisconnectedFromPlugPoint restores
			// ArrowFilled when that stream is unplugged.
			if ((plugPoint != null) && ( connectionPoint.Type == ConnectionPointType.Inlet))
			{
				plugPoint.Owner.Style.OutlineProperties.EndCap = LineCap.Flat;
			}
			if ((plugPoint != null) && ( connectionPoint.Type == ConnectionPointType.Outlet) && connectionPoint.Name == "Stream Out 2")
			{
				// The cast requires the plug's owner to be a ProcessStream; any other owner throws
				// InvalidCastException. The ID is stored without change events.
				streamOut = ((ProcessStream)plugPoint.Owner).ProcessStreamID;
			}
			
		}

		protected override void OnDisconnectedFromPlugPoint(ConnectionPoint connectionPoint, PlugPoint plugPoint)
		{
			base.OnDisconnectedFromPlugPoint(connectionPoint, plugPoint);
			if ((plugPoint != null) && ( connectionPoint.Type == ConnectionPointType.Outlet) && connectionPoint.Name == "Stream Out 2")
			{
				// Resets the stored ID to -1, which marks that no stream is linked to the second
				// outlet.
				streamOut = -1;
			}
			if ((plugPoint != null) && ( connectionPoint.Type == ConnectionPointType.Inlet))
			{
				plugPoint.Owner.Style.OutlineProperties.EndCap = LineCap.ArrowFilled;
			}

		}

		#region  for generating XML
		/// <summary>
		/// Adds the fraction and the stream ID, both formatted with ToString and with empty units,
		/// to the ParameterList node that the base method filled.
		/// </summary>
		public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
		{
            base.XmlProcessUnit(node, doc);

			// add xml data		
            CycadXml cycadXml = new CycadXml();
            XmlNode xmlParameterNode = node.SelectSingleNode("ParameterList");
            cycadXml.AppendXmlParameterNode(xmlParameterNode, "Split Fraction", splitFraction.ToString(), "");
            cycadXml.AppendXmlParameterNode(xmlParameterNode, "Stream", streamOut.ToString(), "");
			// The node is already a child of node, so AppendChild moves it to the end of node's
			// children.
			node.AppendChild(xmlParameterNode);
		}
		#endregion
	}
}
