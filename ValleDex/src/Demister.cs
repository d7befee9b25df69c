using System;
using System.Xml;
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

using System.Runtime.CompilerServices;

namespace ValleDex
{
	// The headers include the following:
	//		Serializable Attribute		Marking the unit as Serializable.
	//		Custom Attribute		      Returns the name of the unit, the vendor, and the type
	//		Process Element Attribute	Specifies the palette
	//		Type Converter Attribute	Specifies the custom type converter
	//		Process Unit inheritance	Inherits from CondensorBase because this extends the condenser
	[Serializable]
	[CustomElementType("Demister", "Sample Vendor", "Steady State")]
	[Description("Demister")]
	[CycadElement("Process Unit")]
	[TypeConverter(typeof(CycadElementTypeConverter))]
	public class Demister : CondensorBase, IProcessUnitResults
	{
		//-------------------------
		// Construction Operations
		//-------------------------
		public Demister() : 
			base()
		{
			// Default size is 0.5 m wide by 1 m tall, and DrawSymbol scales everything from the
			// width.
			this.Size = new Size2D(
				new MeasurementUnit(0.5, MeasurementUnitType.Meter),
				new MeasurementUnit(1, MeasurementUnitType.Meter));
		}
    
    #region Serialization

    // This constructor is used during deserialization
		[Description("Constructor.")]
		protected Demister(StructuredDeserializationArchive archive) : 
			base(archive)
		{
		}

		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			// The version written here must match the one read in DeserializeObjectInfo, or older
			// saved diagrams will not round-trip.
			archive.WriteVersion(2, 0, 0, 4);
		}

		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			archive.ReadVersion(2, 0, 0, 4);
		}

		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}
		#endregion

		#region Element Graphical Editor
		/// <summary>
		/// The custom symbol is drawn only for the Standard drawing selection, but the base drawing
		/// runs for every selection, after the symbol.
		/// </summary>
		protected override void DrawShape(IRenderEngine engine)
		{
      // This part is select option for different symbols
			if(this.DrawingSelection == eDrawingSelection.Standard)
			  DrawSymbol(engine);
   			base.DrawShape(engine);
		}

		private void DrawSymbol(IRenderEngine engine)
		{
			// Both radius and height derive from the width, not the height. For the default 0.5 m
			// by 1 m box, radius is 0.25 m and height is 0.5 m.
			MeasurementUnit radius = new MeasurementUnit(), height = new MeasurementUnit();
			radius = this.BoundingRectangle.Width / 2;
			height = this.BoundingRectangle.Width;

			Point2D LeftTop = new Point2D();
			LeftTop.Y = this.BoundingRectangle.Top;
			LeftTop.X = this.BoundingRectangle.Left;

			Point2D RightTop = new Point2D();
			RightTop.Y = this.BoundingRectangle.Top;
			RightTop.X = this.BoundingRectangle.Right;

			Point2D LeftBottom = new Point2D();
			LeftBottom.Y = this.BoundingRectangle.Bottom;
			LeftBottom.X = this.BoundingRectangle.Left;

			Point2D RightBottom = new Point2D();
			RightBottom.Y = this.BoundingRectangle.Bottom;
			RightBottom.X = this.BoundingRectangle.Right;
      
      // Rectangle2D(IMeasurement x, IMeasurement y, IMeasurement width, IMeasurement height)
      Rectangle2D rect = new Rectangle2D(LeftTop.X, LeftTop.Y, RightTop.X - LeftTop.X, height/3  );
			// Draw upper part
			Point2D Args1 = new Point2D(), Args2 = new Point2D();
			Polyspline spl1 = new Polyspline();
			
      // The arc spans the full width inside a band one third of "height" tall (about 0.167 m for
      // the default box), starting at 180 degrees and sweeping 180 degrees.
      Arc arc = new Arc(rect, 180.0f, 180.0f);

			Args1.X = RightTop.X;
			// The right side starts where the arc band ends (top + height/3) and runs down to
			// radius/2 above the bottom. For the default box that is top + 0.167 m down to top +
			// 0.875 m.
			Args1.Y = RightTop.Y + height / 3;
			Args2.X = RightBottom.X;
			Args2.Y = RightBottom.Y - radius/2;
			Line Line2 = new Line(Args1,Args2);

			Args1.X = RightBottom.X;
			Args1.Y = RightBottom.Y - radius/2;
			// The two lower lines meet at the bottom center, forming the pointed base.
			Args2.X = this.BoundingRectangle.Center.X;
			Args2.Y = this.BoundingRectangle.Bottom;
			Line Line3 = new Line(Args1,Args2);

			Args1.X = this.BoundingRectangle.Center.X;
			Args1.Y = this.BoundingRectangle.Bottom;
			Args2.X = LeftBottom.X;
			Args2.Y = LeftBottom.Y - radius/2;
			Line Line4 = new Line(Args1,Args2);

			Args1.X = LeftBottom.X;
			Args1.Y = LeftBottom.Y - radius/2;
			Args2.X = LeftTop.X;
			Args2.Y = LeftTop.Y + height / 3;
			Line Line5 = new Line(Args1,Args2);

			// Segments are appended in path order: arc, right side, the two bottom edges, then the
			// left side back up to the arc's start, so CloseFigure yields one closed outline.
			spl1.AddToTail(arc);
			spl1.AddToTail(Line2);
			spl1.AddToTail(Line3);
			spl1.AddToTail(Line4);
			spl1.AddToTail(Line5);

			spl1.CloseFigure();
			// Filled first and then outlined, so the stroke stays visible on top of the fill.
			Rendering.FillGeometryPrimitive(engine, spl1);
			Rendering.DrawGeometryPrimitive(engine, spl1);
		}
    #endregion

    #region Model Event Handling
    // This method is called when a process element is added to the process diagram
    protected override void OnAddToDiagram(Document document)
    {
      base.OnAddToDiagram(document);
      
      // The base condenser may carry heat-transfer points that a demister does not use, so they
      // are removed by name.
      if (this.ConnectionPoints.Contains("Heat Transfer Inlet"))
      {
        // The index is looked up through the name indexer and checked against the collection
        // bounds before RemoveAt, so a failed lookup removes nothing.
        int index = this.ConnectionPoints.IndexOf(this.ConnectionPoints["Heat Transfer Inlet"]);
        if (index >= 0 && index < this.ConnectionPoints.Count)
          this.ConnectionPoints.RemoveAt(index);
      }
			if (this.ConnectionPoints.Contains("Heat Transfer Outlet"))
			{
				int index = this.ConnectionPoints.IndexOf(this.ConnectionPoints["Heat Transfer Outlet"]);
				if (index >= 0 && index < this.ConnectionPoints.Count)
					this.ConnectionPoints.RemoveAt(index);
			}

			// Positioning runs after the removals so that only the points still present are laid
			// out, and coloring follows so the final set gets colored.
			this.PositionConnectionPoints();
      this.ColorAllConnectionPoints();
    }
    #endregion

		#region Behavior
		// Process Unit Properties
		[ System.ComponentModel.Browsable(false)]
		public override string FriendlyProcessName
		{ 
			get
			{
				return "Demister"; 
			}
		}
    
		[ System.ComponentModel.Browsable(false)]
		public override string FriendlyFullProcessName
		{
			get
			{
				return "Demister"; 
			}
		}
    
		[ System.ComponentModel.Browsable(false)]
		public override string EquipmentCode
		{
			get
			{
				return "DMT";
			}
		}
		#endregion

		#region Position ConnectionPoints
		protected override void PositionConnectionPoints()
		{
 			MeasurementUnit diameter = new MeasurementUnit(), radius = new MeasurementUnit();
			// Both sizes scale with the width: 15% and 5%. For a 0.5 m width, diameter is 0.075 m
			// and radius is 0.025 m.
			diameter = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.15;
			radius = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.05;

			Point2D offset = new Point2D();
			offset.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
			offset.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);

			Point2D input = new Point2D();
			input.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
			input.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);

			if (output1 != null)
			{
				offset.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
				offset.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
				// For a 0.5 m width this gives offset.X = 0.075 + 0.0375 = 0.1125 m and offset.Y =
				// -0.025 m.
				offset.X = offset.X + diameter + diameter / 2;
				offset.Y = offset.Y - radius;
				output1.PositionType = ElementPointPositionType.TopRight;
        // The outlet is placed at the top right and labelled as the off-gas product.
        output1.Product = "Demister Off-gas";
			}
			if (input1 != null)
			{
				input.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
				input.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
				input.X = input.X - diameter - diameter / 2;
				input.Y = input.Y + radius;
				// The inlet is placed at the bottom left.
				input1.PositionType = ElementPointPositionType.LeftBottom;
			}
			if (this.condensate != null)
			{
        // The condensate point is only repositioned when it is actually in the collection, which
        // the base adds during OnAddToDiagram.
        if (this.ConnectionPoints.Contains(this.condensate))
				{
					input.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
					input.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
					input.X = input.X + diameter + diameter / 2;
					input.Y = input.Y;
					condensate.PositionType = ElementPointPositionType.RightBottom;
					condensate.Product = "Demister Condensate";

				}

			}
		}
    #endregion

    #region Element Serialization to XML
    public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
    {
      base.XmlProcessUnit(node, doc);
    }
		#endregion

	}
}
