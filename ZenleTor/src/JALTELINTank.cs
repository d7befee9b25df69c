/*
 * Defines a tank element that carries a solids percentage alongside the base process data. The
 * constructor sets a 2 m by 1 m size, block drawing mode and an image. OnAddToDiagram adds the
 * Water input, links solids to this tank, places and colours connection points, hides data and
 * design points, and caps connection counts. The solids value travels through binary serialization
 * behind a version stamp, through cloning as a new object, and through verbose and parameter XML
 * as its Percentage text. After deserialization replaces solids, AssignPaternity points its Parent
 * back at this tank; cloning sets Parent directly.
 */
using System;
using System.ComponentModel;
using System.Xml ;
using DorneNor.ImageProvider ;
using System.Drawing;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;

using IxdaLio.Serialization;

//EXCLUDE_START
using DorvoTec ;
using ValleDex;
//EXCLUDE_END

using System.Runtime.Remoting.Channels;

namespace ZenleTor
{
	[CustomElementType("JALTELIN Tank", "Tobin", "JALTELIN Library")]
	[TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
	public class JALTELINTank : JALTELINProcessBase
	{
		#region STATIC DATA
			private DorneNor.ImageProvider.ImageProvider _imageProvider ;
			private int number_of_units = 1;
			private ValueAndPercentage solids = new ValueAndPercentage("30.0") ;
		#endregion

		#region PROPERTIES
			/// <summary>
			/// RefreshProperties.All makes the property grid re-query every property after Solids
			/// changes.
			/// </summary>
			[Category("Process Unit")]
			[Description("The percentage solids in the discharge.")]
			[Hookable(true)]
			[Recordable(true)]
			[InvalidateOnChanged(true)]
			[RefreshProperties(RefreshProperties.All)]
			[CycadJALTELINElement()]
			public ValueAndPercentage Solids
			{
				get { return solids; }
				set
				{
					// Events fire only when != reports a difference, with Changing before the
					// field is replaced and Changed after.
					if (value != solids)
					{
						RaisePropertyChangingEvent("Solids", false);
						solids = value;
						RaisePropertyChangedEvent("Solids", false);
					}
				}
			}

			[Browsable(false)]
			public override string FriendlyProcessName { get { return "Tank"; } }
			[Browsable(false)]
			public override string FriendlyFullProcessName { get { return "Tank"; } }
			[Browsable(false)]
			public override string EquipmentCode { get { return "TNK" ; } }
		#endregion

		#region CONNECTION POINTS
			/// <summary>
			/// Each tank has its own Water input; it joins ConnectionPoints only in OnAddToDiagram,
			/// and its third argument matches the Water key that PositionConnectionPoints looks up.
			/// </summary>
			public ConnectionPoint inputA = new ConnectionPoint(ConnectionPointType.INPUT, ElementPointPositionType.ARC, "Water");
		#endregion

		#region CONSTRUCTOR
			//Constructor.			
			public JALTELINTank ()
			{
				// OnAddToDiagram does not resize the tank, so this 2 m by 1 m size stays as the
				// default footprint.
				Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Meter), new MeasurementUnit(1, MeasurementUnitType.Meter));
				DrawingSelection = (eDrawingSelection.BLOCK_ENG_PLOT_OUTPUT);

				_imageProvider = DorneNor.ImageProvider.ImageProvider.GetInstance;
				System.Drawing.Image image = _imageProvider.GetImage("JALTELIN_Tank.png");
				ElePicture = new Picture(new ImageDescriptor(image), BoundingRectangle, 1);			
			}

			//Deserialization constructor.
			[Description("Constructor.")]
			protected JALTELINTank (StructuredDeserializationArchive archive) : base(archive)
			{
			}
		#endregion

		#region SERIALIZATION METHODS
			//Serializes the object info part for the element.
			[Description("Serializes the object info part for the element.")]
			protected override void SerializeObjectInfo (StructuredSerializationArchive archive)
			{
				// The order must match DeserializeObjectInfo: base data, then the version stamp,
				// then the solids object.
				base.SerializeObjectInfo(archive);
				archive.WriteVersion(2, 0, 0, 2);
				archive.WriteObject(solids);
			}

			//Deserializes the object info part for the element.
			[Description("Deserializes the object info part for the element.")]
			protected override void DeserializeObjectInfo (StructuredDeserializationArchive archive)
			{
				//Deserialize the base.
				base.DeserializeObjectInfo(archive);

				int dotted_version = archive.ReadVersion(2, 0, 0, 2);
				if (dotted_version > DottedVersion.BuildVersion(2, 0, 0, 1))
				{
					this.solids = archive.ReadObject() as ValueAndPercentage;
				} 

				// Needed because ReadObject supplies a new solids object whose Parent has to be
				// set back to this tank.
				AssignPaternity();
			}
		#endregion

		#region CLONE METHODS
			protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
			{
				// Replacing the field rather than reusing it keeps edits to either tank's solids
				// separate. The 30.0 argument is only a seed, overwritten at once with this tank's
				// percentage, and Parent points at the copy, not at this tank.
				base.CloneInternals(shallowCopy, resetNontransferableData);
				// The copy receives its own solids object with the same percentage as this tank.
				if (shallowCopy is JALTELINTank)
				{
					JALTELINTank copy = shallowCopy as JALTELINTank;
					copy.solids = new ValueAndPercentage("30.0");
					copy.solids.Percentage = solids.Percentage;
					copy.solids.Parent = copy;
				}
			}
		#endregion

		#region DRAW METHODS
			protected override void DrawShape(IRenderEngine engine)
			{
				base.DrawShape(engine);

				//JALTELINProcessBase has figured out what symbol to draw based on DrawingSelection
			}

			/// <summary>
			/// Uses the same geometry as the conveyor symbol. With the 2 m by 1 m default, feet = 1
			/// m and minih = 0.0625 m, and the circle's 1 m diameter equals the full height.
			/// </summary>
			private void DrawSymbol(IRenderEngine engine)
			{
				MeasurementUnit height = BoundingRectangle.Height;
				MeasurementUnit width = BoundingRectangle.Width;

				Point2D p1 = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);

				Point2D p = new Point2D() ;
				Point2D p3 = new Point2D() ;
				Point2D p4 = new Point2D() ;
				Rectangle2D rect ;
				Rectangle2D rect2 ;
				Line line ;
				Arc arc ;

				Polyspline polyspline = new Polyspline() ;
				MeasurementUnit feet = (MeasurementUnit)(width * 0.5) ;
				MeasurementUnit minih = (MeasurementUnit)(height / 16);
				rect = new Rectangle2D(
						BoundingRectangle.Center.X - (MeasurementUnit)(feet /2), BoundingRectangle.Bottom - minih, feet, minih);

				MeasurementUnit biggerfeet = (MeasurementUnit)width ;
				MeasurementUnit biggerminih = (MeasurementUnit)(height / 16);
				rect2 = new Rectangle2D(
						BoundingRectangle.Center.X - feet, BoundingRectangle.Bottom - minih - biggerminih, biggerfeet, biggerminih);
				arc  = new Arc(new Rectangle2D(BoundingRectangle.Center.X - width / 4, BoundingRectangle.Top, width / 2, width / 2), 0, 360) ;
				IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, arc);
				IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, arc);

				p.X = p1.X + width / 8 ;
				p.Y = BoundingRectangle.Bottom - minih - biggerminih ;

				p3.X = p1.X ;
				p3.Y = p1.Y + feet / 2 ;

				line = new Line (p, p3) ;
				polyspline.AddToTail(line) ;

				p.X = p1.X ;
				p.Y = p1.Y + feet / 4 ;

				p4.X = p1.X + width ;
				p4.Y = p1.Y + feet / 4 ;

				line = new Line (p, p4) ;
				polyspline.AddToTail(line) ;

				p.X = p1.X + width ;
				p.Y = p1.Y + feet / 2 ;

				p3.X = p1.X + width - width / 8 ;
				p3.Y = BoundingRectangle.Bottom - minih - biggerminih ;
				line = new Line (p, p3) ;
				polyspline.AddToTail(line) ;

				p.X = p1.X + width / 8 ;
				p.Y = BoundingRectangle.Bottom - minih - biggerminih ;
				line = new Line (p, p3) ;
				polyspline.AddToTail(line) ;
				IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, polyspline);
				IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, polyspline);
				polyspline.CloseFigure();
				// Both rectangles use a style copy with 1.5 times the outline weight in the same
				// unit, so 0.4 mm becomes 0.6 mm.
				using (Style style = new IxdaLio.DrariRix.Style())
				{
					base.Style.CopyValue(style);
					LineWeight originalWeight = base.Style.OutlineProperties.Weight;
					MeasurementUnit newWeight = new MeasurementUnit(1.5 * originalWeight.Weight.Value, originalWeight.Weight.UnitType);
					style.OutlineProperties.Weight = new LineWeight(newWeight);
					engine.Graphics.SetStyle(style);
					IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, rect) ;
					IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, rect) ;
					IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, rect2) ;
					IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, rect2) ;
				}
			}
		#endregion
		
		#region EVENT METHODS
			//Event handler for handling the adding to diagram process. 
			protected override void OnAddToDiagram (Document document)
			{
				// inputA is added before positioning so the Water point gets placed, and before
				// the loop below so it receives the input limit.
				base.OnAddToDiagram (document);

				//Set up defaults.
				this.ConnectionPoints.Add(inputA);
				AssignPaternity();
				this.PositionConnectionPoints();
				this.ColorAllConnectionPoints();

				EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter ;

				// Data and design points are hidden whatever their type. Every other point gets a
				// cap by direction: up to 10 links on an input and 1 on an output, with no cap set
				// here for other types.
				foreach (ConnectionPoint cp in this.ConnectionPoints)
				{
					if (cp is DataPoint || cp is DesignPoint)
					{
						cp.SetVisibility(false);
					}
					else
					{
						if (cp.Type == ConnectionPointType.INPUT)
							cp.ConnectionsLimit = new MaxLimit(10) ;
						else if (cp.Type == ConnectionPointType.OUTPUT)
							cp.ConnectionsLimit = new MaxLimit(1) ;					
					}
				}
		}

			/// <summary>
			/// Extends the base linking with the solids object; OnAddToDiagram calls it, and so
			/// does DeserializeObjectInfo after reading.
			/// </summary>
			public override void AssignPaternity()
			{
				base.AssignPaternity();

				this.solids.Parent = this;
			}
		#endregion

		#region CONNECTION POINT POSITIONS
			/// <summary>
			/// Placement happens only when an Inlet point exists, and block mode defers to
			/// PositionConnectionPointsDrawAsABlock.
			/// </summary>
			protected override void PositionConnectionPoints()
			{
				//If the connection points are present, place them in the correct locations.
				if (ConnectionPoints.Contains("Inlet"))
				{
					if (this.DrawAsBlock)
					{
						PositionConnectionPointsDrawAsABlock();
					}
					else
					{
						Point2D offset = new Point2D() ;
						if (ConnectionPoints.Contains("Inlet"))
						{
							// X offsets are fractions of the width: on a 2 m tank, Inlet moves 0.1
							// m and Water 0.7 m in the negative X direction from the ARC anchor. Y
							// is zero (Top − Top).
							offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.05;
							offset.Y = BoundingRectangle.Top - BoundingRectangle.Top;
	
							ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.ARC;
							ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
						}

						if (ConnectionPoints.Contains("Water"))
						{
							offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.35;
							offset.Y = BoundingRectangle.Top - BoundingRectangle.Top;

							ConnectionPoints["Water"].PositionType = ElementPointPositionType.ARC;
							ConnectionPoints["Water"].Offset = (Point2DExtended)(offset);
						}

						if (ConnectionPoints.Contains("Outlet"))
						{
							offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0 ;
							// Outlet sits at BOTTOM_CENTER, shifted along Y by 35% of the height
							// (0.35 m for the 1 m default), and is labelled Tank Outlet.
							offset.Y = (BoundingRectangle.Bottom  - BoundingRectangle.Top) * 0.35 ;
							ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.BOTTOM_CENTER ;
							ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);

							ConnectionPoints["Outlet"].Product = "Tank Outlet";
						}
					}
				}
			}
		#endregion

		#region VERBOSE XML VIEW
			/// <summary>
			/// Reads the Solids node text into the percentage of the existing solids object, so its
			/// Parent is left unchanged.
			/// </summary>
			public override void XmlProcessUnitReadVerbose(XmlNode node)
			{
				base.XmlProcessUnitReadVerbose(node);
				CycadXml readXml = new CycadXml();

				this.solids.Percentage = readXml.ReadXmlNode(node, "Solids");
			}

			/// <summary>
			/// Writes Percentage through ToString, the form XmlProcessUnitReadVerbose reads back
			/// under the same Solids name.
			/// </summary>
			public override void XmlProcessUnitWriteVerbose(XmlNode node, XmlDocument doc)
			{
				base.XmlProcessUnitWriteVerbose(node, doc);
				CycadXml writeXml = new CycadXml();

				writeXml.AppendXmlNode(node, "Solids", this.solids.Percentage.ToString());
			}
		#endregion

		#region XML
			/// <summary>
			/// Appends Solids under the ParameterList child of node, looked up after the base call;
			/// SelectSingleNode returns null if there is no such child.
			/// </summary>
			public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
			{
				base.XmlProcessUnit(node, doc);
				CycadXml writeXml = new CycadXml();
				XmlNode processUnitNode = node.SelectSingleNode("ParameterList");

				writeXml.AppendXmlParameterNode(processUnitNode, "Solids", this.solids.Percentage.ToString());
			}
		#endregion
	}
}
