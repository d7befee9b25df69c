using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;
using System.Xml.Serialization;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
	/// <summary>
	/// Simple Chamber which allows liquids and vapors to separate.
	/// </summary>
	[CustomElementTypeAttribute("FlashDrum", "Kim Vale", "Steady State")]
	[TypeConverter(typeof(CycadElementTypeConverter))]
	public class FlashDrum : PFDLibProcessUnitBase
	{
		/// <summary>
		/// Heat loss.
		/// </summary>
		private EnergyLoss heatloss = new EnergyLoss();

		public ConnectionPoint outlet2 = new ConnectionPoint(ConnectionPointType.OUTPUT, 
			ElementPointPositionType.SOUTHWEST, "Bottoms");

		public FlashDrum()
			: base()
		{
			// Default symbol is 0.75 m wide by 1.5 m tall, so the drum is drawn upright with a
			// height twice its width.
			this.Size = new Size2D(new MeasurementUnit(0.75, MeasurementUnitType.Meter), new MeasurementUnit(1.5, MeasurementUnitType.Meter));
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		protected FlashDrum(StructuredDeserializationArchive archive)
			: base(archive)
		{ }


		/// <summary>
		/// Serializes the object info part for the element.
		/// </summary>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			// Call the base class's implementation of this method
			base.SerializeObjectInfo(archive);

			// Write the version info.
			archive.WriteVersion(2, 0, 0, 8);

			// Heat loss is the only field written after the version stamp; DeserializeObjectInfo
			// must read it back at the same position.
			archive.WriteObject(this.heatloss);
		}

		/// <summary>
		/// Deserializes the object info part for the element.
		/// </summary>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			// Call the base class's implementation of this method
			base.DeserializeObjectInfo(archive);

			// The version read here must match the one written in SerializeObjectInfo, or the
			// stored heat loss would be read from the wrong place.
			archive.ReadVersion(2, 0, 0, 8);

			// The "as" cast leaves heatloss null rather than throwing when the stored object is
			// not an EnergyLoss.
			this.heatloss = archive.ReadObject() as EnergyLoss;
		}

		/// <summary>
		/// Copies the internals of the current object into the given copy.
		/// </summary>
		/// <param name="shallowCopy">The copy to fill.</param>
		/// <param name="resetNontransferableData">Indicates whether to reset non-transferable data in the object.</param>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}

		/// <summary>
		/// User friendly description of the process unit.
		/// </summary>
		[Browsable(false)]
		public override string Description
		{
			get
			{
				return "FlashDrum";
			}
		}

		/// <summary>
		/// User friendly name of the process unit, like "Cattle Dip Tank" instead of the programmatically used "DipTank".
		/// </summary>
		[Browsable(false)]
		public override string FriendlyProcessName
		{
			get
			{
				return "Flash Drum";
			}
		}

		/// <summary>
		/// User friendly name of the process unit, like "Cattle Dip Tank" instead of the programmatically used "DipTank".
		/// </summary>
		[Browsable(false)]
		public override string FriendlyFullProcessName
		{
			get
			{
				return "Flash Drum";
			}
		}
		/// <summary>
		/// Code denoting the type of equipment. 
		/// </summary>
		[Browsable(false)]
		public override string EquipmentCode
		{
			get
			{
				return "FLD";
			}
		}
		/// <summary>
		/// Sets the amount or returns the calculated amount of done by or to the unit by a rotating shaft (stirring).
		/// </summary>
		[Category("EnergyBalance")]
		[Browsable(false)]
		[Description("Sets the amount or returns the calculated amount of done by or to the unit by a rotating shaft (stirring).")]
		public new Shaftwork ShaftWork
		{
			get { return base.ShaftWork; }
			set
			{
				if (this.ShaftWork != value)
				{
					this.RaisePropertyChangingEvent("ShaftWork");

					base.ShaftWork = value;

					this.RaisePropertyChangedEvent("ShaftWork");
				}
			}
		}
		/// <summary>
		/// Set the rate of evaporation.
		/// </summary>
		[Category("Calculation")]
		[Description("Set the rate of evaporation.")]
		[Browsable(false)]
		public new EvaporationRateAndUnit EvaporationRate
		{
			get { return base.EvaporationRate; }
			set
			{
				if (this.EvaporationRate != value)
				{
					this.RaisePropertyChangingEvent("EvaporationRate");

					base.EvaporationRate = value;

					this.RaisePropertyChangedEvent("EvaporationRate");
				}
			}
		}
		
		#region PFD specific logic

		/// <summary>
		/// The base call runs first so that the "Inlet" and "Outlet" points exist before they are
		/// renamed to "Feed" and "Vent".
		/// </summary>
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);

			// Inlet point named... Feed.
			this.ReplaceConnectionPointName("Inlet", "Feed");

			// Outlet point named... Vent.
			this.ReplaceConnectionPointName("Outlet", "Vent");

			// Add additional connection point.
			if (!this.ConnectionPoints.Contains(this.outlet2) && this.ConnectionPoints.Contains("Bottoms") == false)
			{
				// The check by instance and by name stops a second "Bottoms" point from being
				// added when the unit is added to a diagram again or when it already holds a point
				// of that name.
				this.ConnectionPoints.Add(this.outlet2);
			}

			// Points are positioned after the rename and the add, because positioning looks them
			// up by the names "Feed", "Vent" and "Bottoms".
			this.PositionConnectionPoints();

			// Make sure the right products are used for the connection point streams.
			this.ColorAllConnectionPoints();

			// Place the equipment tag in the centre of the unit.
			this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleCentre;
		}

		protected override void PositionConnectionPoints()
		{
			// Nothing is positioned until the rename to "Feed" has happened.
			if (this.ConnectionPoints.Contains("Feed"))
			{
				if (this.DrawAsBlock)
				{
					PositionConnectionPointsDrawAsABlock();
					return;
				}

				Point2D op = new Point2D();

				// Both factors are zero, so op is always (0, 0) and every point keeps its compass
				// position with no offset.
				op.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.00;
				op.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Top) * 0.00;

				if (this.ConnectionPoints.Contains("Feed"))
				{
					this.ConnectionPoints["Feed"].PositionType = ElementPointPositionType.WEST;
					this.ConnectionPoints["Feed"].Offset = (Point2DExtended)(op);
				}

				if (this.ConnectionPoints.Contains("Bottoms"))
				{
					this.ConnectionPoints["Bottoms"].PositionType = ElementPointPositionType.SOUTHWEST;
					this.ConnectionPoints["Bottoms"].Offset = (Point2DExtended)(op);
					// The product names set here are what ColorAllConnectionPoints later uses for
					// the stream colours.
					this.ConnectionPoints["Bottoms"].Product = "Flash Drum Discharge";
				}

				if (this.ConnectionPoints.Contains("Vent"))
				{
					this.ConnectionPoints["Vent"].PositionType = ElementPointPositionType.NORTHWEST;
					this.ConnectionPoints["Vent"].Offset = (Point2DExtended)(op);
					this.ConnectionPoints["Vent"].Product = "Flash Drum Vent";
				}
			}
		}

		protected override void DrawShape(IRenderEngine engine)
		{
			if (this.DrawingSelection == eDrawingSelection.Standard)
			{
				this.DrawSymbol(engine);
			}

			base.DrawShape(engine);
		}

		private void DrawSymbol(IRenderEngine engine)
		{
			MeasurementUnit cv = new MeasurementUnit();

			// cv is half the drum width and is used as the height of each end cap; for a 0.75 m
			// wide drum, cv is 0.375 m.
			cv = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) / 2.0;

			Point2D p			= new Point2D();
			p.X					= this.BoundingRectangle.Left;
			// p and p1 lie cv/2 below the top edge, which is the middle of the top cap; p2 and p3
			// lie cv/2 above the bottom edge.
			p.Y					= this.BoundingRectangle.Top + cv / 2.0;

			Point2D p1			= new Point2D();
			p1.X				= this.BoundingRectangle.Right;
			p1.Y				= this.BoundingRectangle.Top + cv / 2.0;

			Point2D p2			= new Point2D();
			p2.X				= this.BoundingRectangle.Left;
			p2.Y				= this.BoundingRectangle.Bottom - cv / 2.0;

			Point2D p3			= new Point2D();
			p3.X				= this.BoundingRectangle.Right;
			p3.Y				= this.BoundingRectangle.Bottom - cv / 2.0;

			// Both cap rectangles span the full width and are cv tall, centred on the lines
			// through p and p2, so each arc meets the straight side walls.
			Rectangle2D rect1	= new Rectangle2D(p.X, p.Y - cv / 2.0, p1.X - p.X, cv);
			Rectangle2D rect2	= new Rectangle2D(p2.X, p2.Y - cv / 2.0, p1.X - p.X, cv);

			Point2D pp1			= new Point2D();
			Line l				= new IxdaLio.DrariRix.Geometry2D.Line();
			Polyspline ps		= new IxdaLio.DrariRix.Geometry2D.Polyspline();

			pp1 = p;
			l = new Line(p2, pp1);
			ps.AddToTail(l);

			// The path runs up the left wall, over the top cap from 180 degrees through 180
			// degrees, down the right wall, then under the bottom cap from 0 degrees, so the
			// segments join end to end before the figure is closed.
			Arc a = new Arc(rect1, 180f, 180f);
			ps.AddToTail(a);

			pp1 = p1;
			l = new Line(pp1, p3);
			ps.AddToTail(l);

			a = new Arc(rect2, Convert.ToSingle(0.0), Convert.ToSingle(180.0));
			ps.AddToTail(a);

			ps.CloseFigure();

			// Filling comes before outlining so that the outline is drawn on top of the fill.
			Rendering.FillGeometryPrimitive(engine, ps);
			Rendering.DrawGeometryPrimitive(engine, ps);

			// These two horizontal lines are drawn after the fill, so they stay visible where the
			// caps meet the walls.
			pp1 = p3;
			l = new Line(p2, pp1);
			Rendering.DrawGeometryPrimitive(engine, l);
			pp1 = p1;
			l = new Line(p, pp1);
			Rendering.DrawGeometryPrimitive(engine, l);
		}

		public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
		{
			base.XmlProcessUnit(node, doc);

			CycadXml cx = new CycadXml();
			XmlNode xn = node.SelectSingleNode("ParameterList");
		}

		#endregion
	}
}
