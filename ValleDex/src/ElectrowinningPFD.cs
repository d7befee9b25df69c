/*
 * Models an electrowinning tankhouse as a process unit on a flow diagram. It holds one
 * ElectrolysisCurrent parameter set, which is written and read with the element's serialized
 * state, deep-copied on clone and exported under the node's ParameterList by XmlProcessUnit. When
 * the element is added to a diagram it adds Vent and Cathode outlets, then positions and colors
 * the connection points. DrawSymbol builds the symbol from the bounding rectangle alone, so every
 * shape scales with the element's width and height.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
	/// <summary>
	/// Electrowinning process unit class which represents a Electrowinning on a process flow diagram.
	/// </summary>
	///
	[Serializable, CustomElementType("ElectrowinningPFD", "Morgan", "Steady State"), Description("ElectrowinningPFD"), CycadElement("Process Unit"), TypeConverter(typeof(CycadElementTypeConverter))]

	public class ElectrowinningPFD : PFDLibProcessUnitBase, IElectrowinning
	{
		/// <summary>
		/// Created once per element and added in OnAddToDiagram only if no point named Vent is
		/// already present, so re-adding the element does not duplicate it.
		/// </summary>
		private ConnectionPoint gasOut = new ConnectionPoint(ConnectionPointType.Outlet,ElementPointPositionType.Top,"Vent");
		private ConnectionPoint cathodeOut = new ConnectionPoint(ConnectionPointType.Outlet,ElementPointPositionType.Center,"Cathode");
		/// <summary>
		/// Holds the electrolysis inputs exported by XmlProcessUnit; it is serialized after the
		/// base data and cloned separately so copies never share it.
		/// </summary>
		private ElectrolysisCurrent electrolysisCurrent = new ElectrolysisCurrent();

		public ElectrowinningPFD()
		{
			// Default symbol is 3 m wide by 1.5 m high; the worked numbers in the comments below
			// assume this width.
			this.Size=new Size2D(new MeasurementUnit(3.0,MeasurementUnitType.Meter),new MeasurementUnit(1.5,MeasurementUnitType.Meter));
		}

		[Description("Constructor.")]protected ElectrowinningPFD(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		#region Serialization

		[Description("Serializes the object info part for the element.")]protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			// The write order here must match DeserializeObjectInfo exactly: base data, then the
			// version marker, then the ElectrolysisCurrent object.
			base.SerializeObjectInfo(archive);
			archive.WriteVersion(2,0,0,7);
			archive.WriteObject(electrolysisCurrent);
		}
		[Description("Deserializes the object info part for the element.")]protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			archive.ReadVersion(2,0,0,7);
			// The 'as' cast leaves the field null if the archive yields a different type, rather
			// than throwing.
			electrolysisCurrent=archive.ReadObject() as ElectrolysisCurrent;
		}
		#endregion

		protected override void CloneInternals(BaseObject shallowCopy,bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy,resetNontransferableData);

			// The base creates a shallow copy, so without this step the copy and the original
			// would share one ElectrolysisCurrent and editing one would change both.
			if(shallowCopy is ElectrowinningPFD)
			{
				(shallowCopy as ElectrowinningPFD).electrolysisCurrent=(ElectrolysisCurrent)this.electrolysisCurrent.Clone();
			}
		}

		[CycadElement, Category("Calculation")]
		public ElectrolysisCurrent ElectrolysisCurrent
		{
			get{return electrolysisCurrent;}
			// Assigns only when a different reference is given; there is no change notification or
			// other side effect.
			set {if(electrolysisCurrent!=value){electrolysisCurrent=value;}}
		}

		#region drawing routines
		protected override void DrawShape(IRenderEngine engine)
		{
			// Draw the main shape
			if (DrawingSelection == eDrawingSelection.Standard)
			{
				// The symbol is drawn only in the Standard drawing selection; the base drawing
				// runs afterwards in every case, so it is layered on top of the symbol.
				DrawSymbol(engine);
			}

			base.DrawShape(engine);
		}
		
		private void DrawSymbol(IRenderEngine engine)
		{
			MeasurementUnit radius=new MeasurementUnit();
			// One twelfth of the width, so six columns of two radii each fill the tank exactly;
			// for a 3 m width the radius is 0.25 m.
			radius = (this.BoundingRectangle.Right - this.BoundingRectangle.Left)/12;
			
			// let's work out some measurements that we will need later on
			MeasurementUnit tankWidth = new MeasurementUnit();
			// Five percent of the width (0.15 m for 3 m); it sets the launder depth, the side
			// spout length and the gap below the tank.
			tankWidth = (this.BoundingRectangle.Right - this.BoundingRectangle.Left)*0.05;
			Point2D leftpoint=new Point2D();
			leftpoint.Y=this.BoundingRectangle.Top+radius/2;
			leftpoint.X=this.BoundingRectangle.Left;
			Point2D rightpoint=new Point2D();
			rightpoint.Y=this.BoundingRectangle.Top+radius/2;
			rightpoint.X=this.BoundingRectangle.Right;

			//Draw Tank Walls 
			Point2D p1 = new Point2D(this.BoundingRectangle.Left,this.BoundingRectangle.Top);
			Point2D p4 =new Point2D();
			Point2D p2 =new Point2D();
			Polyspline polySpline = new Polyspline();
			Line line = new Line();
			
			p4.X = p1.X;
			p4.Y = p1.Y;
			p2.X = p1.X;
			p2.Y = this.BoundingRectangle.Bottom;
			line = new Line(p4,p2);
			// The three segments form an open-topped U (left wall, floor, right wall) that is
			// filled and then outlined as one shape.
			polySpline.AddToTail(line);		//left

			p4.X = p2.X;
			p4.Y = p2.Y;
			p2.X = this.BoundingRectangle.Right;
			p2.Y = this.BoundingRectangle.Bottom;
			line = new Line (p4,p2);			
			polySpline.AddToTail(line);		//bottom

			p4.X = p2.X;
			p4.Y = p2.Y;
			p2.X = this.BoundingRectangle.Right;
			p2.Y = this.BoundingRectangle.Top;
			line = new Line(p4,p2);			
			polySpline.AddToTail(line);		//right

			Rendering.FillGeometryPrimitive(engine, polySpline);
			Rendering.DrawGeometryPrimitive(engine, polySpline);

			//Draw Launders
			using (Style newStyle = new Style())
			{
				// Each temporary style starts as a copy of the element's style and is restored
				// with this.Style afterwards, so later drawing is not left with the dashed or
				// heavier line.
				this.Style.CopyValue(newStyle);
				newStyle.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.35,MeasurementUnitType.Point)); 
				newStyle.OutlineProperties.DashStyle = LineDashStyle.Dash;
				engine.Graphics.SetStyle(newStyle);

				p1.X = this.BoundingRectangle.Left;
				// The dashed line runs across the full tank width at one tankWidth below the top
				// edge.
				p1.Y = this.BoundingRectangle.Top+tankWidth;
				p2.X = this.BoundingRectangle.Right;
				p2.Y = this.BoundingRectangle.Top+tankWidth;
				line = new Line(p1,p2);
				Rendering.DrawGeometryPrimitive(engine, line);			//top

				engine.Graphics.SetStyle(this.Style);
			}
			
			//Supports
			Point2D p3 = new Point2D();
			Point2D p5 = new Point2D();
			p3.Y = this.BoundingRectangle.Top;
			p3.X = this.BoundingRectangle.Left + radius;
			// Vertical lines stop 1.5 radii short of the bottom edge, leaving a clear band above
			// the tank floor.
			p5.Y = this.BoundingRectangle.Bottom - radius*1.5;
			p5.X = this.BoundingRectangle.Left + radius;

			using (Style newStyle = new Style())
			{
				this.Style.CopyValue(newStyle);
				newStyle.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(1.5,MeasurementUnitType.Point)); 
				newStyle.OutlineProperties.DashStyle = LineDashStyle.Solid;
				engine.Graphics.SetStyle(newStyle);
				
				for (int i=0;i<6;i++)
				{
					// Lines fall at odd multiples of the radius: for a 3 m width, x = 0.25, 0.75,
					// 1.25, 1.75, 2.25 and 2.75 m from the left edge.
					p3.X = this.BoundingRectangle.Left + radius + (radius*2*i);
					p5.X = p3.X;
					Rendering.DrawLine(engine, p3,p5);			
				}
				engine.Graphics.SetStyle(this.Style);
			}

			//Tank feed	and out flows
			using (Style newStyle = new Style())
			{
				this.Style.CopyValue(newStyle);
				newStyle.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.35,MeasurementUnitType.Point)); 
				newStyle.OutlineProperties.DashStyle = LineDashStyle.Solid;
				engine.Graphics.SetStyle(newStyle);
				
				// p3.Y and p5.Y keep their values from the previous loop, so these lines have the
				// same vertical span; only X is reset to the left edge.
				p3.X=this.BoundingRectangle.Left;
				p5.X=this.BoundingRectangle.Left;
				
				for (int i=0;i<5;i++)
				{
					// X advances by two radii before each line, giving even multiples (0.5, 1.0 …
					// 2.5 m for 3 m) that fall between the thicker lines drawn above.
					p3.X= p3.X + radius*2;
					p5.X=p3.X;
					Rendering.DrawLine(engine, p3,p5);			
				}
				
				leftpoint.Y=this.BoundingRectangle.Top;
				leftpoint.X=this.BoundingRectangle.Left;
				rightpoint.Y=this.BoundingRectangle.Top;
				rightpoint.X=this.BoundingRectangle.Right;
				
				p1.Y = leftpoint.Y + tankWidth;
				p1.X = leftpoint.X;
				p2.Y = leftpoint.Y + tankWidth;
				// Each side spout runs tankWidth outward from the wall at launder depth, then
				// turns up to the level of the top edge.
				p2.X = leftpoint.X - tankWidth;
				Line left1 = new Line(p1,p2);
				Rendering.DrawGeometryPrimitive(engine, left1);			//left
				p1.Y = leftpoint.Y + tankWidth;
				p1.X = leftpoint.X - tankWidth;
				p2.Y = leftpoint.Y;
				p2.X = leftpoint.X - tankWidth;
				Line left2 = new Line(p1,p2);
				
				Polyspline lineleft =new Polyspline();
				lineleft.AddToTail(left1);
				lineleft.AddToTail(left2);
				Rendering.DrawGeometryPrimitive(engine, lineleft);						//left
				
				p1.Y = rightpoint.Y + tankWidth;
				p1.X = rightpoint.X;
				p2.Y = rightpoint.Y + tankWidth;
				p2.X = rightpoint.X + tankWidth;
				Line right1 = new Line(p1,p2);
				p1.Y = rightpoint.Y + tankWidth;
				p1.X = rightpoint.X + tankWidth;
				p2.Y = rightpoint.Y;
				p2.X = rightpoint.X + tankWidth;
				Line right2 = new Line(p1,p2);

				Polyspline lineright =new Polyspline();
				lineright.AddToTail(right1);
				lineright.AddToTail(right2);
				Rendering.DrawGeometryPrimitive(engine, lineright);						//right

				MeasurementUnit vent = new MeasurementUnit();
				// A quarter of the width (0.75 m for 3 m); the same fraction positions the Vent
				// connection point, so the point lands on the apex drawn here.
				vent = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.25;

				//Vent
				p1.X=this.BoundingRectangle.Center.X-vent/2;
				p1.Y=this.BoundingRectangle.Top-tankWidth;
				p2.X=this.BoundingRectangle.Center.X;
				// An inverted V above the tank: its ends sit tankWidth above the top edge and its
				// apex sits vent/2 above it, which is 0.15 m and 0.375 m for a 3 m width.
				p2.Y=this.BoundingRectangle.Top-(vent/2);
				Line linevent1 = new Line(p1,p2);

				p1.X=this.BoundingRectangle.Center.X;
				p1.Y=this.BoundingRectangle.Top-(vent/2);
				p2.X=this.BoundingRectangle.Center.X+vent/2;
				p2.Y=this.BoundingRectangle.Top-tankWidth;
				Line linevent2 = new Line(p1,p2);

				polySpline=new Polyspline();
				polySpline.AddToTail(linevent1);
				polySpline.AddToTail(linevent2);
				Rendering.DrawGeometryPrimitive(engine, polySpline);						// vent
				
				p1.X=this.BoundingRectangle.Center.X-vent/2;
				// A horizontal line vent wide, centred and tankWidth below the tank, where the
				// Cathode connection point is placed.
				p1.Y=this.BoundingRectangle.Bottom+tankWidth;
				p2.X=this.BoundingRectangle.Center.X+vent/2;
				p2.Y=this.BoundingRectangle.Bottom+tankWidth;
				Line box = new Line(p1,p2);
				Rendering.DrawGeometryPrimitive(engine, box);									//	box
				
				engine.Graphics.SetStyle(this.Style);			
			}
		}

		#endregion drawing routines

		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);

			// A point is added only if neither this instance nor any point with the same name
			// exists, so points restored with the element are not duplicated.
			if( !ConnectionPoints.Contains(gasOut) && !ConnectionPoints.Contains("Vent") )
			{
				ConnectionPoints.Add(gasOut);
			}
			if( !ConnectionPoints.Contains(cathodeOut) && !ConnectionPoints.Contains("Cathode") )
			{
				ConnectionPoints.Add(cathodeOut);
			}

			// Position the connection points appropriately
			PositionConnectionPoints();

			// Color the connection points appropriately
			ColorAllConnectionPoints();
		}

		protected override void OnSizePositionChanged(EventArgs e)
		{
			base.OnSizePositionChanged (e);
		}

		#region public properties

		/// <summary>
		/// Friendly name for the PFD, it may be different from the <b>ProcessName</b> as the <b>ProcessName</b> is used in the xml-file description of the process unit.
		/// </summary>
	
		[Browsable(false)]		
		public override string FriendlyProcessName
		{
			get
			{
				// Fixed display text and equipment code for every instance; Browsable(false) keeps
				// them out of the property grid.
				return "Electrowinning Tankhouse";
			}
		}

		[Browsable(false)]		
		public override string FriendlyFullProcessName
		{
			get
			{
				return "Electrowinning Tankhouse";
			}
		}

		[Browsable(false)]		
		public override string EquipmentCode
		{
			get
			{
				return "EWT";
			}
		}

		#endregion

		#region Manipulation of connection points

		protected override void PositionConnectionPoints()
		{
			MeasurementUnit connectionPointDistance= new MeasurementUnit();
			// Five percent of the width (0.15 m for 3 m), matching the tankWidth that DrawSymbol
			// uses for the spouts and the line below the tank.
			connectionPointDistance= (this.BoundingRectangle.Right - this.BoundingRectangle.Left)*0.05;	
			Point2D offset = new Point2D();
			MeasurementUnit tankWidth= new MeasurementUnit();
			// Unlike DrawSymbol's tankWidth, this is a quarter of the width, the same as the vent
			// size there; half of it puts the Vent point on the vent apex.
			tankWidth = (this.BoundingRectangle.Right - this.BoundingRectangle.Left)*0.25;

			offset.X = new MeasurementUnit(0,MeasurementUnitType.Meter);
			offset.Y = new MeasurementUnit(0,MeasurementUnitType.Meter);

			if(ConnectionPoints.Contains("Inlet"))
			{
				// The offset object is shared across all four branches, so each branch zeroes it
				// before applying its own shift.
				offset.Y = new MeasurementUnit(0,MeasurementUnitType.Meter);
				offset.X = new MeasurementUnit(0,MeasurementUnitType.Meter);
				offset.X = offset.X - connectionPointDistance;
				// For a 3 m width the inlet sits 0.15 m left of the left anchor and 0.075 m lower,
				// near the left spout.
				offset.Y = offset.Y + connectionPointDistance/2;
				((ElementPoint)ConnectionPoints["Inlet"]).PositionType = ElementPointPositionType.Left;
				((ElementPoint)ConnectionPoints["Inlet"]).Offset = new Point2DExtended(offset);
			}

			if (ConnectionPoints.Contains("Outlet"))
			{
				offset.Y = new MeasurementUnit(0,MeasurementUnitType.Meter);
				offset.X = new MeasurementUnit(0,MeasurementUnitType.Meter);
				offset.X = offset.X + connectionPointDistance;
				offset.Y = offset.Y + connectionPointDistance/2;
				((ElementPoint)ConnectionPoints["Outlet"]).PositionType = ElementPointPositionType.Right;
				((ElementPoint)ConnectionPoints["Outlet"]).Offset = new Point2DExtended(offset);
				// Points are looked up by name, so a missing point is skipped; the Inlet branch
				// sets no product, while the other three outlets are labelled here.
				ConnectionPoints["Outlet"].Product = "Electrolyte";
			}

			if(ConnectionPoints.Contains("Vent"))
			{
				offset.Y = new MeasurementUnit(0,MeasurementUnitType.Meter);
				offset.X = new MeasurementUnit(0,MeasurementUnitType.Meter);
				// Shifts the vent point up by 0.375 m for a 3 m width, onto the apex of the drawn
				// vent.
				offset.Y = offset.Y - tankWidth/2;
				((ElementPoint)ConnectionPoints["Vent"]).PositionType = ElementPointPositionType.Top;
				((ElementPoint)ConnectionPoints["Vent"]).Offset = new Point2DExtended(offset);
				ConnectionPoints["Vent"].Product = "Mist";
			}

			if(ConnectionPoints.Contains("Cathode"))
			{
				offset.Y = new MeasurementUnit(0,MeasurementUnitType.Meter);
				offset.X = new MeasurementUnit(0,MeasurementUnitType.Meter);
				// Puts the cathode point 0.15 m below the bottom anchor for a 3 m width, on the
				// line DrawSymbol draws under the tank.
				offset.Y = offset.Y + connectionPointDistance;
				((ElementPoint)ConnectionPoints["Cathode"]).PositionType = ElementPointPositionType.Bottom;
				((ElementPoint)ConnectionPoints["Cathode"]).Offset = new Point2DExtended(offset);
				ConnectionPoints["Cathode"].Product = "Cathode";
			}
		}
		#endregion

		#region XMLProcessUnit
		public override void XmlProcessUnit(XmlNode node,XmlDocument doc)
		{
			base.XmlProcessUnit(node,doc);
			
			CycadXml cycadXml = new CycadXml();
			XmlNode newNodeChild2;
			// Expects the node to contain a ParameterList child; SelectSingleNode returns null
			// otherwise and the next line would then throw.
			newNodeChild2 = node.SelectSingleNode("ParameterList");
			// Created from the ParameterList's own owner document so it can be appended there,
			// whichever document 'doc' is.
			XmlElement cChild4 = newNodeChild2.OwnerDocument.CreateElement("CurrentEfficiencyList");	
			CycadXml fXml = new CycadXml();
			fXml.AppendXmlParameterNode(cChild4, "Current Efficiency", this.electrolysisCurrent.CurrentEfficiency.Percentage, "%");
			fXml.AppendXmlParameterNode(cChild4, "Cell Voltage", this.electrolysisCurrent.CellVoltage.Voltage, this.electrolysisCurrent.CellVoltage.Unit);
			fXml.AppendXmlParameterNode(cChild4, "Conductivity", this.electrolysisCurrent.Conductivity.ElectricalConductivity, this.electrolysisCurrent.Conductivity.Unit);
			fXml.AppendXmlParameterNode(cChild4, "Electrode Gap", this.electrolysisCurrent.ElectrodeSpacing.Length, this.electrolysisCurrent.ElectrodeSpacing.Unit);
			fXml.AppendXmlParameterNode(cChild4, "Electrode Area", this.electrolysisCurrent.ElectrodeArea.Area, this.electrolysisCurrent.ElectrodeArea.Unit);
			// Counts and the component name are written with an empty unit; the measured values
			// take their unit from the ElectrolysisCurrent parts.
			fXml.AppendXmlParameterNode(cChild4, "Number Of Electrons", this.electrolysisCurrent.NumberOfElectrons.ToString(), "");
			fXml.AppendXmlParameterNode(cChild4, "Component", this.electrolysisCurrent.Component, "");
			newNodeChild2.AppendChild(cChild4);

		}

		#endregion XMLProcessUnit
	}
}
