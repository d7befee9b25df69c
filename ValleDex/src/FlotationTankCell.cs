/*
 * Draws and sets up a flotation tank cell element on a diagram. New cells start at 1.5 by 1.5
 * feet; when added to a diagram, a size still in Display units is replaced by a size in feet
 * before the connection points are placed and colored. In Standard drawing mode, DrawShape draws a
 * symbol before the base drawing: an open shell, side port lines and a filled launder, each
 * computed from BoundingRectangle. Serialization writes and reads a version marker after the base
 * class data.
 */
using IxdaLio.DrariRix;
using System;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using DorvoTec;
using IxdaLio.Serialization;
using System.Xml;
using IxdaLio.DrariRix.Design;

namespace ValleDex
{
	[CustomElementType("FlotationTankCell", "Jordan", "Steady State")]
	[TypeConverter(typeof(CycadElementTypeConverter))]
	class FlotationTankCell : FlotationBase
	{
		public FlotationTankCell()
		{
      // The default is 1.5 feet square, so later offsets that are fractions of the bounding
      // rectangle start from known sizes.
      Size = new Size2D(new MeasurementUnit(1.5,MeasurementUnitType.Foot),new MeasurementUnit(1.5,MeasurementUnitType.Foot));
    }
		
		[Description("Constructor.")]
		protected FlotationTankCell(StructuredDeserializationArchive archive) : base(archive)
		{
		}
		
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}

    [Description("Serializes the object info part for the element.")]
    protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
    {
      base.SerializeObjectInfo(archive);

      // The version is written after the base object info. Keep it in step with the ReadVersion
      // call in DeserializeObjectInfo, because both sides must use the same order.
      archive.WriteVersion(2, 0, 0, 7);
    }

		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{      
      base.DeserializeObjectInfo(archive);

			archive.ReadVersion(2, 0, 0, 7);
		}
		
		protected override void DrawShape(IRenderEngine engine)
		{
			// The symbol is drawn only in Standard mode. The base call runs after it, so the base
			// drawing is painted over the symbol.
			if (DrawingSelection == eDrawingSelection.Standard)
				DrawSymbol(engine);
			
			base.DrawShape(engine);
		}

    private void DrawSymbol(IRenderEngine engine)
    {
      Point2D pos = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
      MeasurementUnit width = BoundingRectangle.Width;

      MeasurementUnit height = BoundingRectangle.Height;

      // The launder is filled and drawn last, so its fill covers the top of the shell outline
      // where the two meet.
      DrawShell(engine);
      DrawSidePorts(engine);
      DrawLaunder(engine);
    }

    private void DrawLaunder(IRenderEngine engine)
    {
      // The launder is a closed five-point figure along the top edge. It runs from top-left to
      // top-right, down 15% of the height on the right, to a center point at 25%, up to 15% on the
      // left, and back to top-left. With a height of 1.5 ft, the sides drop 0.225 ft and the
      // center point sits 0.375 ft down.
      Point2D pos = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
      MeasurementUnit height = BoundingRectangle.Bottom - BoundingRectangle.Top;
      MeasurementUnit width = BoundingRectangle.Right - BoundingRectangle.Left;
      Point2D p1 = new Point2D();
      Point2D p2 = new Point2D();
      Polyspline p = new Polyspline();
      Line l = new Line();

      p1.X = pos.X;
      p1.Y = pos.Y;
      p2.X = pos.X + width;
      p2.Y = pos.Y;
      l = new Line(p1, p2);
      p.AddToTail(l);

      p1 = p2;
      p2.X = p1.X;
      p2.Y = p1.Y + 0.15 * height;
      l = new Line(p1, p2);
      p.AddToTail(l);

      p1 = p2;
      p2.X = pos.X+ width/2;
      p2.Y = pos.Y + 0.25 * height;
      l = new Line(p1, p2);
      p.AddToTail(l);

      p1 = p2;
      p2.X = pos.X;
      p2.Y = pos.Y + 0.15 * height;
      l = new Line(p1, p2);
      p.AddToTail(l);

      p1 = p2;
      p2.X = pos.X;
      p2.Y = pos.Y;
      l = new Line(p1, p2);
      p.AddToTail(l);

      // The figure is closed so it can be filled; the shell polyline below is left open and is
      // only drawn.
      p.CloseFigure();

      Rendering.FillGeometryPrimitive(engine, p);
      Rendering.DrawGeometryPrimitive(engine, p);
    }

    private void DrawShell(IRenderEngine engine)
    {
      Point2D pos = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
      MeasurementUnit height = BoundingRectangle.Bottom - BoundingRectangle.Top;
      MeasurementUnit width = BoundingRectangle.Right - BoundingRectangle.Left;
      // bw is 5% of the width and sets the outward lip and the wall inset. For a width of 1.5 ft,
      // bw is 0.075 ft and the bottom run is 1.5 - 2*0.075 = 1.35 ft.
      MeasurementUnit bw = (BoundingRectangle.Right - BoundingRectangle.Left)*0.05f;
      Point2D p1 = new Point2D();
      Point2D p2 = new Point2D();
      Polyspline p = new Polyspline();
      Line l = new Line();

      // The shell is a U shape: a top-left lip, down the full height, across the bottom, up the
      // full height, then an outward lip that ends at the right edge.
      p1.X = pos.X;
      p1.Y = pos.Y;
      p2.X = pos.X+bw;
      p2.Y = pos.Y;
      l = new Line(p1, p2);
      p.AddToTail(l);

      p1 = p2;
      p2.X = p1.X;
      p2.Y = p1.Y + height;
      l = new Line(p1, p2);
      p.AddToTail(l);

      p1 = p2;
      p2.X = p1.X + width - 2*bw;
      p2.Y = p1.Y;
      l = new Line(p1, p2);
      p.AddToTail(l);

      p1 = p2;
      p2.X = p1.X;
      p2.Y = p1.Y - height;
      l = new Line(p1, p2);
      p.AddToTail(l);

      p1 = p2;
      p2.X = p1.X + bw;
      p2.Y = p1.Y;
      l = new Line(p1, p2);
      p.AddToTail(l);

      Rendering.DrawGeometryPrimitive(engine, p);
    }

    private void DrawSidePorts(IRenderEngine engine)
    {
      Point2D pos = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
      MeasurementUnit height = BoundingRectangle.Bottom - BoundingRectangle.Top;
      MeasurementUnit width = BoundingRectangle.Right - BoundingRectangle.Left;
      MeasurementUnit bw = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.05f;
      // d offsets the inner flange tick of each port from the bounding edge. At zero feet, the
      // inner and outer ticks of each port share the same x.
      MeasurementUnit d = new MeasurementUnit(0, MeasurementUnitType.Foot);
      Point2D p1 = new Point2D();
      Point2D p2 = new Point2D();
      Line l = new Line();

      // The right port is a horizontal line at 90% of the height, from the inner wall (width - bw)
      // to the right edge. Its flange ticks span 85% to 95%.
      p1.X = pos.X + width - bw;
      p1.Y = pos.Y + height * 0.9;
      p2.X = pos.X + width - d;
      p2.Y = p1.Y;
      l = new Line(p1, p2);
      Rendering.DrawGeometryPrimitive(engine, l);

      p1.X = pos.X + width - d;
      p1.Y = pos.Y + height * 0.95;
      p2.X = p1.X;
      p2.Y = pos.Y + height * 0.85;
      l = new Line(p1, p2);
      Rendering.DrawGeometryPrimitive(engine, l);

      p1.X = pos.X + width;
      p1.Y = pos.Y + height * 0.95;
      p2.X = p1.X;
      p2.Y = pos.Y + height * 0.85;
      l = new Line(p1, p2);
      Rendering.DrawGeometryPrimitive(engine, l);

      // The left port mirrors the right one but sits higher: its line is at 80% of the height and
      // its ticks span 75% to 85%.
      p1.X = pos.X + bw;
      p1.Y = pos.Y + height * 0.8;
      p2.X = pos.X + d;
      p2.Y = p1.Y;
      l = new Line(p1, p2);
      Rendering.DrawGeometryPrimitive(engine, l);

      p1.X = pos.X + d;
      p1.Y = pos.Y + height * 0.85;
      p2.X = p1.X;
      p2.Y = pos.Y + height * 0.75;
      l = new Line(p1, p2);
      Rendering.DrawGeometryPrimitive(engine, l);

      p1.X = pos.X ;
      p1.Y = pos.Y + height * 0.85;
      p2.X = p1.X;
      p2.Y = pos.Y + height * 0.75;
      l = new Line(p1, p2);
      Rendering.DrawGeometryPrimitive(engine, l);
    }

		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
      // This runs after the base call. A size still in Display units is replaced by 1 ft wide by
      // 1.5 ft high before the points are positioned, because their offsets come from
      // BoundingRectangle.
      if (Size.GetUnitType() == MeasurementUnitType.Display)
      {
        Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Foot), new MeasurementUnit(1.5, MeasurementUnitType.Foot));
      }

      PositionConnectionPoints();
      ColorAllConnectionPoints();
    }

    protected override void OnSizePositionChanged(EventArgs e)
    {
      base.OnSizePositionChanged(e);

      // Any size change that leaves Display units is switched to feet, so the size keeps a
      // physical unit.
      if (Size.GetUnitType() == MeasurementUnitType.Display)
      {
        Size.SetUnitType(MeasurementUnitType.Foot);
      }
    }
    #region [Xml PFD and Unit Test]
    public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
    {
      base.XmlProcessUnit(node, doc);
    }
		#endregion

		[Browsable(false)]
		public override string FriendlyProcessName
		{
			get { return "Flotation Tank Cell"; }
		}

		[Browsable(false)]
		public override string FriendlyFullProcessName
		{
			get { return "Flotation Tank Cell"; }
		}

    [Browsable(false)]
    public override string EquipmentCode
    {
      get { return "FTC"; }
    }
    protected override void PositionConnectionPoints()
    {
      ConnectionPointCollection pts = this.ConnectionPoints;
      // Positioning happens only when a Feed point exists. In block mode, positioning is handed to
      // the block layout and the custom offsets below are skipped.
      if (pts.Contains("Feed"))
      {
        if (DrawAsBlock)
        {
          PositionConnectionPointsDrawAsABlock();
          return;
        }

        Point2D offset = new Point2D();
        MeasurementUnit unit;

        // Y offsets scale with the height and every X offset is zero. With a height of 1.5 ft,
        // Feed sits on the left at 0.45 ft, Tailings on the bottom at 0.6 ft, and Concentrate on
        // the right at -1.125 ft.
        unit = this.BoundingRectangle.Height;
        if (ConnectionPoints.Contains("Feed"))
        {
          offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.00;
          offset.Y = unit * 0.3;
          ConnectionPoints["Feed"].PositionType = ElementPointPositionType.Left;
          ConnectionPoints["Feed"].Offset = (Point2DExtended)(offset);
        }

        if (ConnectionPoints.Contains("Tailings"))
        {
          offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.00;
          offset.Y = unit * 0.4;
          ConnectionPoints["Tailings"].PositionType = ElementPointPositionType.Bottom;
          ConnectionPoints["Tailings"].Offset = (Point2DExtended)(offset);
          // Besides placing the outlet points, this sets the product label each one carries.
          ConnectionPoints["Tailings"].Product = "Flotation Tailings";
        }

        if (ConnectionPoints.Contains("Concentrate"))
        {
          offset.Y = -0.75 * unit;
          offset.X = this.BoundingRectangle.Width * -0.00;
          ConnectionPoints["Concentrate"].PositionType = ElementPointPositionType.Right;
          ConnectionPoints["Concentrate"].Offset = (Point2DExtended)(offset);
          ConnectionPoints["Concentrate"].Product = "Flotation Concentrate";
        }
      }
    }
  }
}
