/*
 * Fan unit built on the pump base. It has a fixed initial size of 0.75 m by 0.8 m and its
 * protection set to none. For the Standard drawing selection it draws a partial ring with a spout
 * and a triangular stand, and base drawing follows. Sizes that end up in millimeters are turned
 * back to meters when the unit is added to a diagram or resized. When an "Inlet" point exists, the
 * inlet goes on the left and the "Outlet" on top, unless block drawing hands positioning to the
 * block layout. Serialization writes and reads version 2.0.0.7.
 */
using System;
using System.Drawing;
using System.ComponentModel;               // Required for Custom Editor
using System.Diagnostics;
using IxdaLio.DrariRix;             // Required for Process Element
using IxdaLio.DrariRix.Geometry2D;  // Required for Rendering
using IxdaLio.DrariRix.Library;     // Required for Custom Element Attribute
using IxdaLio.DrariRix.Measurement; // Required for MeasurementUnits
using IxdaLio.Serialization;        // Required for serialization
using DorvoTec;                 // Required for Process Library
using System.Resources;

namespace ValleDex
{
	// The headers include the following:
	//		Custom Attribute		      Returns the name of the unit, the vendor, and the type
	//		Type Converter Attribute	Specifies the custom type converter
	//		Pump inheritance		      Inherits from PumpBase because this extends Pump
	[CustomElementType("Fan", "Sample Vendor", "Steady State")]
	[TypeConverter(typeof(CycadElementTypeConverter))]
	public class Fan : PumpBase, IProcessUnit, IControllerPointContainer, IDataPointContainer, IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
	{
		//-------------------------
		// Construction Operations
		//-------------------------

		// This constructor is used during creation from scratch.
		public Fan() : 
			base()
		{
			this.Size = new Size2D(
				new MeasurementUnit(0.75, MeasurementUnitType.Meter),
				new MeasurementUnit(0.8, MeasurementUnitType.Meter));

			this.Behavior.Protection = Protection.None;
		}

    #region Serialization

    // This constructor is used during deserialization
		[Description("Constructor.")]
		protected Fan(StructuredDeserializationArchive archive) : 
			base(archive)
		{
		}

		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			// Must match the version read in DeserializeObjectInfo.
			archive.WriteVersion(2, 0, 0, 7);
		}

		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			archive.ReadVersion(2, 0, 0, 7);
		}

		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}
		#endregion

		#region Element Graphical Editor
		protected override void DrawShape(IRenderEngine engine)
		{
			if (DrawingSelection == eDrawingSelection.Standard)
				DrawSymbol(engine);
			base.DrawShape(engine);
		}

		protected void DrawSymbol(IRenderEngine engine)
		{
			Point2D Location = new Point2D(
				this.BoundingRectangle.Left, this.BoundingRectangle.Top);
			// Unit size
			MeasurementUnit diameter = new MeasurementUnit();
			// Width acts as the diameter of the round body, and height drives the stand. For the
			// default 0.75 m by 0.8 m, diameter is 0.75 m and height is 0.8 m.
			diameter = this.BoundingRectangle.Width;
			MeasurementUnit height = new MeasurementUnit();
			height = this.BoundingRectangle.Height;

			// handling point
			Point2D argv1 = new Point2D();
			Point2D argv2 = new Point2D();
			Point2D argv3 = new Point2D();
			Point2D argv4 = new Point2D();
			Point2D argv5 = new Point2D();
			Point2D argv6 = new Point2D();
			Point2D argv7 = new Point2D();

			// Design of needle
			argv1.X = Location.X + diameter/2;
			argv1.Y = Location.Y;
			argv2.X = Location.X + diameter;
			argv2.Y = Location.Y;
			argv3.X = Location.X + diameter;
			// The spout runs from the top center to the top right corner and down to 45% of the
			// height (0.36 m for the default box).
			argv3.Y = Location.Y + height * 0.45;
			argv4.X = Location.X + diameter / 2;
			// The stand is a triangle with its apex at the center, at half the height (0.4 m), and
			// its base spanning 10% to 90% of the width along the bottom: 0.075 m to 0.675 m for a
			// 0.75 m width.
			argv4.Y = Location.Y + height * 0.5;
			argv5.X = Location.X + diameter * 0.1;
			argv5.Y = Location.Y + height;
			argv6.X = Location.X + diameter * 0.9;
			argv6.Y = Location.Y + height;
			argv7.X = Location.X + diameter / 2;
			argv7.Y = Location.Y + height * 0.5;

			// Draw rectangle frame
			Rectangle2D rect = new Rectangle2D(
        this.BoundingRectangle.Left, this.BoundingRectangle.Top,diameter, diameter);

			// The inner circle is inset by 15% of the diameter on each side and is 70% of it
			// across. For 0.75 m that is an inset of 0.1125 m and a 0.525 m circle.
			Arc circle = new Arc(new Rectangle2D(
				new Point2D(Location.X + diameter * 0.3 / 2, Location.Y + diameter * 0.3 / 2),
				new Size2D(diameter * 0.7, diameter * 0.7)), 0, 360);

			// The outer arc uses a square of diameter by diameter, so it stays round even though
			// the box is taller than it is wide.
			Arc args = new Arc(rect, 0, 270);

			Line Line1 = new Line(argv1, argv2);
			Line Line2 = new Line(argv2, argv3);
			Line Line3 = new Line(argv4, argv5);
			Line Line4 = new Line(argv5, argv6);
			Line Line5 = new Line(argv6, argv7);

			Polyspline pp1 = new Polyspline();
			Polyspline pp2 = new Polyspline();

			pp1.AddToTail(Line1);
			pp1.AddToTail(Line2);
			// The arc goes at the head so the path runs arc, then the two spout lines, and
			// CloseFigure joins the spout end back to the arc's start.
			pp1.AddToHead(args);
			pp1.CloseFigure();

			pp2.AddToTail(Line3);
			pp2.AddToTail(Line4);
			pp2.AddToTail(Line5);
			pp2.CloseFigure();


			// Draw order sets the layering: stand first, then body and spout over it, then the
			// inner circle on top.
			Rendering.FillGeometryPrimitive(engine, pp2);
			Rendering.DrawGeometryPrimitive(engine, pp2);
			Rendering.FillGeometryPrimitive(engine, pp1);
			Rendering.DrawGeometryPrimitive(engine, pp1);
			Rendering.FillGeometryPrimitive(engine, circle);
			Rendering.DrawGeometryPrimitive(engine, circle);

		}
    #endregion

    #region Model Event Handling
    // This method is called when a process element is added to the process diagram
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
			// A fan whose size arrives in millimeters is reset to 0.5 m by 0.75 m, which is not
			// the constructor's default size.
			if (this.Size.GetUnitType() == MeasurementUnitType.Millimeter)
			{
				this.Size = new Size2D(
					new MeasurementUnit(0.5, MeasurementUnitType.Meter),
					new MeasurementUnit(0.75, MeasurementUnitType.Meter));
			}

      // Points are positioned before coloring, and the equipment tag is moved to the middle left.
      this.PositionConnectionPoints();
      this.ColorAllConnectionPoints();

			EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleLeft;
		}
    

    protected override void OnSizePositionChanged(EventArgs e)
    {
      base.OnSizePositionChanged(e);

      // After any resize or move, a millimeter size has its unit type switched to meters.
      if (this.Size.GetUnitType() == MeasurementUnitType.Millimeter)
        this.Size.SetUnitType(MeasurementUnitType.Meter);
    }
		#endregion
    
    #region Behavior
    // Process Unit Properties
    [ System.ComponentModel.Browsable(false)]
    public override string FriendlyProcessName
    { 
      get
      {
        return "Fan"; 
      }
    }
    
    [ System.ComponentModel.Browsable(false)]
    public override string FriendlyFullProcessName
    {
      get
      {
        return "Fan"; 
      }
    }
    
    [ System.ComponentModel.Browsable(false)]
    public override string EquipmentCode
    {
      get
      {
        return "FAN";
      }
    }
    #endregion

    #region Position ConnectionPoints
    protected override void PositionConnectionPoints()
    {
			// Nothing is positioned unless an "Inlet" point exists. In block mode the block layout
			// takes over and the method returns.
			if (this.ConnectionPoints.Contains("Inlet")) {
				if (this.DrawAsBlock){
					this.PositionConnectionPointsDrawAsABlock();
					return;
				}
				
				var diameter = this.BoundingRectangle.Right - this.BoundingRectangle.Left;

				Point2D offset = new Point2D();

				if (this.ConnectionPoints.Contains("Inlet"))
				{
					// Inlet Point
					offset.X = (this.BoundingRectangle.Left - this.BoundingRectangle.Left) * 0;
					// The inlet sits on the left edge, offset down by half the width: 0.375 m for
					// a 0.75 m fan.
					offset.Y = diameter / 2;
					((ElementPoint)this.ConnectionPoints["Inlet"]).PositionType = ElementPointPositionType.Left;
					((ElementPoint)this.ConnectionPoints["Inlet"]).Offset = (Point2DExtended)(offset);
				}

				// Outlet point

				offset.X = (this.BoundingRectangle.Left - this.BoundingRectangle.Left) * 0;
				// The outlet sits on the top edge, offset by 12.5% of the height: 0.1 m for a 0.8
				// m fan.
				offset.Y = this.BoundingRectangle.Height * 0.125;

				if (this.ConnectionPoints.Contains("Outlet"))
				{
					((ElementPoint)this.ConnectionPoints["Outlet"]).PositionType = ElementPointPositionType.Top;
					((ElementPoint)this.ConnectionPoints["Outlet"]).Offset = (Point2DExtended)(offset);
          // Only the outlet gets a product name.
          this.ConnectionPoints["Outlet"].Product = "Fan Discharge";
				}
			}
		}
		#endregion
	}
}
