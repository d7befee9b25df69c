/*
 * Defines a filter-type diagram element that draws a centrifuge symbol scaled to its bounding
 * rectangle and arranges its connection points. When added to a diagram, it removes the "Wash"
 * point, renames "Filtrate" to "Centrate", then positions and colors the points. DrawShape draws
 * the symbol only in the standard drawing selection, then lets the base class draw the rest.
 * Serialization adds only a version stamp on top of the base class data, and cloning adds nothing
 * beyond the base.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;
using Rectangle2D=IxdaLio.DrariRix.Geometry2D.Rectangle2D;
namespace ValleDex
{
  [CustomElementType("CentrifugeSingle", "AM", "Steady State")]
  [TypeConverter(typeof(CycadElementTypeConverter))]
  class CentrifugeSingle : FilterBase
  {
    #region Constructors and deserialization
    /// <summary>
    /// Default Constructor
    /// </summary>
    public CentrifugeSingle()
    {
      // New elements start 2 cm wide by 1 cm high; every drawing and connection offset below is a
      // fraction of this box, so with the default size 0.1 of width is 0.2 cm and 0.1 of height is
      // 0.1 cm.
      this.Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Centimeter),new MeasurementUnit(1, MeasurementUnitType.Centimeter));
    }

    /// <summary>
    /// Deserialization constructor.
    /// </summary>
    [Description("Constructor.")]
    protected CentrifugeSingle(StructuredDeserializationArchive archive)
      : base(archive)
    {
    }

    /// <summary>
    /// Serializes the object info part for the element
    /// </summary>
    [Description("Serializes the object info part for the element.")]
    protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
    {
      base.SerializeObjectInfo(archive);
      // The version stamp is written after the base data, and DeserializeObjectInfo reads it back
      // at the same point; the two must keep the same order and numbers.
      archive.WriteVersion(1, 0,0,1);
    }

    /// <summary>
    /// Deserializes the data member
    /// </summary>
    [Description("Deserializes the object info part for the element.")]
    protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
    {
      base.DeserializeObjectInfo(archive);
      // Reads the same version numbers that SerializeObjectInfo writes; changing one side without
      // the other would misalign reading of saved elements.
      archive.ReadVersion(1,0,0,1);
    }

    /// <summary>
    /// Clone Internals
    /// </summary>
    /// <param name="shallowCopy"></param>
    /// <param name="resetNontransferableData"></param>
    protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
    {
      // CentrifugeSingle declares no fields of its own, so the base class copy is the whole clone.
      base.CloneInternals(shallowCopy, resetNontransferableData);
    }
    #endregion

    #region DrawShape functions


    /// <summary>
    /// Draws the "shape" of the component. This is the main of this class.
    /// </summary>
    protected override void DrawShape(IRenderEngine engine)
    {

      // Other drawing selections skip the symbol, and the base drawing runs in every case after
      // the symbol, so anything it draws lands on top.
      if(DrawingSelection==eDrawingSelection.Standard)
      {
        DrawSymbol(engine);
      }

      // Now call the base class to draw everything else
      base.DrawShape(engine);

    }

    private void DrawSymbol(IRenderEngine engine)
    {

      Point2D topLeft;
      topLeft=new Point2D();
      topLeft.Y=this.BoundingRectangle.Top;
      topLeft.X=this.BoundingRectangle.Left;

      Point2D topRight;
      topRight=new Point2D();
      topRight.Y=this.BoundingRectangle.Top;
      topRight.X=this.BoundingRectangle.Right;

      Point2D bottomRight;
      bottomRight=new Point2D();
      bottomRight.Y=this.BoundingRectangle.Bottom;
      bottomRight.X=this.BoundingRectangle.Right;

      Point2D bottomLeft;
      bottomLeft=new Point2D();
      bottomLeft.Y=this.BoundingRectangle.Bottom;
      bottomLeft.X=this.BoundingRectangle.Left;

      //Draw Centrifuge icon
      MeasurementUnit width;
      width=new MeasurementUnit();
      width=(MeasurementUnit)this.BoundingRectangle.Width;

      MeasurementUnit height;
      height=new MeasurementUnit();
      height=(MeasurementUnit)this.BoundingRectangle.Height;

      Point2D intPoint1=new Point2D();
      Point2D intPoint2=new Point2D();

      intPoint1.X=topLeft.X;
      intPoint1.Y=topLeft.Y + height / 2 + height * 0.3;

      intPoint2.X=topLeft.X;
      intPoint2.Y=topLeft.Y + height / 2 - height * 0.3;

      Line line1=new Line(intPoint1, intPoint2);

      intPoint1.X=topLeft.X;
      intPoint1.Y=topLeft.Y + height / 2 - height * 0.2;
      intPoint2.X=topLeft.X + width * 0.1;
      intPoint2.Y=topLeft.Y + height / 2 - height * 0.2;

      Line line2=new Line(intPoint1, intPoint2);

      intPoint1.X=topLeft.X + width * 0.1;
      intPoint1.Y=topLeft.Y + height / 2 - height * 0.2;
      intPoint2.X=topLeft.X + width * 0.1;
      intPoint2.Y=topLeft.Y + height / 2 + height * 0.2;

      Line line3=new Line(intPoint1, intPoint2);

      intPoint1.X=topLeft.X + width * 0.1;
      intPoint1.Y=topLeft.Y + height / 2 + height * 0.2;
      intPoint2.X=topLeft.X;
      intPoint2.Y=topLeft.Y + height / 2 + height * 0.2;

      Line line4=new Line(intPoint1, intPoint2);

      Polyspline polySpline=new Polyspline();
      polySpline.AddToTail(line1);
      polySpline.AddToTail(line2);
      polySpline.AddToTail(line3);
      polySpline.AddToTail(line4);

      // Each shape is filled first and then outlined, so the outline stays visible over the fill.
      Rendering.FillGeometryPrimitive(engine, polySpline);
      Rendering.DrawGeometryPrimitive(engine, polySpline);

      Rectangle2D rectangle;
      // Main body: x from 0.1w to 0.75w and y from 0.05h to 0.95h, which leaves a 0.05h margin at
      // top and bottom; with the default 2 by 1 cm that is a 1.3 cm by 0.9 cm box.
      rectangle=new Rectangle2D(topLeft.X + width * 0.1, topLeft.Y + 0.05 * height, 0.65 * width, height * 0.9);
      Rendering.FillGeometryPrimitive(engine, rectangle);
      Rendering.DrawGeometryPrimitive(engine, rectangle);

      Rectangle2D rectangle2;
      // Narrow bar 0.05w wide at x = 0.75w, spanning the full height; it adjoins the right side of
      // the main body.
      rectangle2=new Rectangle2D(topLeft.X + width * 0.75, topLeft.Y, 0.05 * width, height);
      Rendering.FillGeometryPrimitive(engine, rectangle2);
      Rendering.DrawGeometryPrimitive(engine, rectangle2);

      //draw basket
      using(Style newStyle=new Style())
      {
        MeasurementUnit newLineWeight;
        newLineWeight=new MeasurementUnit(0.5, MeasurementUnitType.Millimeter);
        newStyle.OutlineProperties.Weight=new LineWeight(newLineWeight);
        // The basket and nozzle below are drawn with a 0.5 mm outline set through this style.
        engine.Graphics.SetStyle(newStyle);


        // The basket outline runs (0.1w,0.2h), (0.4w,0.2h), slopes to (0.75w,0.45h), steps around
        // a 0.1w by 0.1h tip ending at (0.75w,0.55h), slopes back to (0.4w,0.8h), then
        // (0.2w,0.8h), and finishes with a left side from (0.1w,0.8h) up to (0.1w,0.2h).
        intPoint1.X=topLeft.X + width * 0.1;
        intPoint1.Y=topLeft.Y + height * 0.2;

        intPoint2.X=topLeft.X + width * 0.4;
        intPoint2.Y=topLeft.Y + height * 0.2;

        Line topLine=new Line(intPoint1, intPoint2);
        intPoint1.X=topLeft.X + width * 0.4;
        intPoint1.Y=topLeft.Y + height * 0.2;

        intPoint2.X=topLeft.X + width * 0.75;
        intPoint2.Y=topLeft.Y + height / 2 - height * 0.05;

        Line line5=new Line(intPoint1, intPoint2);

        intPoint1.X=topLeft.X + width * 0.75;
        intPoint1.Y=topLeft.Y + height / 2 - height * 0.05;

        intPoint2.X=topLeft.X + width * 0.85;
        intPoint2.Y=topLeft.Y + height / 2 - height * 0.05;

        Line line6=new Line(intPoint1, intPoint2);

        intPoint1.X=topLeft.X + width * 0.85;
        intPoint1.Y=topLeft.Y + height / 2 - height * 0.05;

        intPoint2.X=topLeft.X + width * 0.85;
        intPoint2.Y=topLeft.Y + height / 2 + height * 0.05;

        Line line7=new Line(intPoint1, intPoint2);

        intPoint1.X=topLeft.X + width * 0.85;
        intPoint1.Y=topLeft.Y + height / 2 + height * 0.05;

        intPoint2.X=topLeft.X + width * 0.75;
        intPoint2.Y=topLeft.Y + height / 2 + height * 0.05;

        Line line8=new Line(intPoint1, intPoint2);

        intPoint1.X=topLeft.X + width * 0.75;
        intPoint1.Y=topLeft.Y + height / 2 + height * 0.05;

        intPoint2.X=bottomLeft.X + width * 0.4;
        intPoint2.Y=bottomLeft.Y - height * 0.2;

        Line botDownLine=new Line(intPoint1, intPoint2);

        intPoint1.X=topLeft.X + width * 0.4;
        intPoint1.Y=bottomLeft.Y - height * 0.2;

        intPoint2.X=topLeft.X + width * 0.2;
        intPoint2.Y=bottomLeft.Y - height * 0.2;

        Line botLeftLine=new Line(intPoint1, intPoint2);


        intPoint1.X=topLeft.X + width * 0.1;
        intPoint1.Y=bottomLeft.Y - height * 0.2;

        intPoint2.X=topLeft.X + width * 0.1;
        intPoint2.Y=topLeft.Y + height * 0.2;

        Line leftLine=new Line(intPoint1, intPoint2);

        Polyspline polySpline2=new Polyspline();
        polySpline2.AddToTail(topLine);
        polySpline2.AddToTail(line5);
        polySpline2.AddToTail(line6);
        polySpline2.AddToTail(line7);
        polySpline2.AddToTail(line8);
        polySpline2.AddToTail(botDownLine);
        polySpline2.AddToTail(botLeftLine);
        polySpline2.AddToTail(leftLine);
        // CloseFigure is asked to join the last segment's end back to the first point, so the fill
        // covers the whole basket.
        polySpline2.CloseFigure();
        Rendering.FillGeometryPrimitive(engine, polySpline2);
        Rendering.DrawGeometryPrimitive(engine, polySpline2);

        MeasurementUnit lineUnit;
        lineUnit=new MeasurementUnit();
        // lineUnit is one thirtieth of the height, so with a 1 cm element one unit is about 0.33
        // mm, 7 units about 2.3 mm and 9 units 3 mm.
        lineUnit=this.BoundingRectangle.Height / 30;

        MeasurementUnit mainPtX;
        mainPtX=new MeasurementUnit();
        mainPtX=topRight.X;

        MeasurementUnit mainPtY;
        mainPtY=new MeasurementUnit();
        // The nozzle spans 0.35h to 0.65h, centred vertically and hanging inward from the right
        // edge (mainPtX).
        mainPtY=topLeft.Y + height / 2 - height * 0.15;

        MeasurementUnit mainPtBY;
        mainPtBY=new MeasurementUnit();
        mainPtBY=topLeft.Y + height / 2 + height * 0.15;

        intPoint1.X=mainPtX;
        intPoint1.Y=mainPtY;

        intPoint2.X=mainPtX;
        intPoint2.Y=mainPtBY;

        Line line25=new Line(intPoint1, intPoint2);

        intPoint1.X=mainPtX;
        intPoint1.Y=mainPtBY;
        // From the right edge the outline goes 7 units left, then angles 2 units left and 2 units
        // inward, runs straight, and angles back, which gives a nozzle with a chamfered left end.
        intPoint2.X=mainPtX - 7 * lineUnit;
        intPoint2.Y=mainPtBY;

        Line line26=new Line(intPoint1, intPoint2);

        intPoint1.X=mainPtX - 7 * lineUnit;
        intPoint1.Y=mainPtBY;
        intPoint2.X=mainPtX - 9 * lineUnit;
        intPoint2.Y=mainPtBY - 2 * lineUnit;

        Line line27=new Line(intPoint1, intPoint2);

        intPoint1.X=mainPtX - 9 * lineUnit;
        intPoint1.Y=mainPtBY - 2 * lineUnit;
        intPoint2.X=mainPtX - 9 * lineUnit;
        intPoint2.Y=mainPtY + 2 * lineUnit;

        Line line28=new Line(intPoint1, intPoint2);

        intPoint1.X=mainPtX - 9 * lineUnit;
        intPoint1.Y=mainPtY + 2 * lineUnit;
        intPoint2.X=mainPtX - 7 * lineUnit;
        intPoint2.Y=mainPtY;

        Line line29=new Line(intPoint1, intPoint2);

        intPoint1.X=mainPtX - 7 * lineUnit;
        intPoint1.Y=mainPtY;
        intPoint2.X=mainPtX;
        intPoint2.Y=mainPtY;

        Line line30=new Line(intPoint1, intPoint2);

        Polyspline polySpline3=new Polyspline();
        polySpline3.AddToTail(line25);
        polySpline3.AddToTail(line26);
        polySpline3.AddToTail(line27);
        polySpline3.AddToTail(line28);
        polySpline3.AddToTail(line29);
        polySpline3.AddToTail(line30);
        polySpline3.CloseFigure();

        Rendering.FillGeometryPrimitive(engine, polySpline3);
        Rendering.DrawGeometryPrimitive(engine, polySpline3);

        // Two straight cross lines divide the nozzle, one 1.5 units in from the right edge and one
        // at 7 units, where the chamfer starts.
        intPoint1.X=mainPtX - lineUnit * 1.5;
        intPoint1.Y=mainPtY;

        intPoint2.X=mainPtX - lineUnit * 1.5;
        intPoint2.Y=mainPtBY;

        Rendering.DrawLine(engine, intPoint1, intPoint2);

        intPoint1.X=mainPtX - 7 * lineUnit;
        intPoint1.Y=mainPtY;

        intPoint2.X=mainPtX - 7 * lineUnit;
        intPoint2.Y=mainPtBY;

        Rendering.DrawLine(engine, intPoint1, intPoint2);

      }

      #region first draw filter basket

      using(Style newStyle=new Style())
      {
        MeasurementUnit newLineWeight;
        newLineWeight=new MeasurementUnit(0.5, MeasurementUnitType.Millimeter);
        newStyle.OutlineProperties.Weight=new LineWeight(newLineWeight);
        engine.Graphics.SetStyle(newStyle);

        Rectangle2D rectangle3;
        // Thin bar 0.05w wide at x = 0.1w over the full height, drawn last with a 0.5 mm outline,
        // so it sits on top of the left side of the main body and basket.
        rectangle3=new Rectangle2D(topLeft.X + width * 0.1, topLeft.Y, 0.05 * width, height);
        Rendering.FillGeometryPrimitive(engine, rectangle3);
        Rendering.DrawGeometryPrimitive(engine, rectangle3);

      }

      #endregion
    }

    #endregion

    #region Public virtual functions overriding the base class functions


    /// <summary>
    /// Adjusts the connection points the base class leaves in place so the element exposes
    /// centrifuge streams rather than filter streams.
    /// </summary>
    protected override void OnAddToDiagram(Document document)
    {
      base.OnAddToDiagram(document);

      //combine filter and wash input as one connection point
      RemoveConnectionPointName("Wash");
      // The rename must come before positioning, because PositionConnectionPoints looks up
      // "Centrate" by name. Since "Wash" is removed first, its branch there finds nothing for
      // elements set up this way.
      ReplaceConnectionPointName("Filtrate", "Centrate");

      // Positioning runs after the name changes, and coloring runs after positioning.
      PositionConnectionPoints();
      ColorAllConnectionPoints();
    }

    #endregion

    #region Element Properties

    //description/tags
    /// <summary>
    /// The FriendlyProcessName member holds the description or Tag for the equipment item.
    /// </summary>
    [Browsable(false)]
    public override string FriendlyProcessName
    {
      // Fixed display name, hidden from the property grid; it does not depend on any element
      // state.
      get { return "Centrifuge"; }
    }

    [Browsable(false)]
    public override string FriendlyFullProcessName
    {
      get
      {
        return "Centrifuge";
      }
    }

    /// <summary>
    /// Fixed equipment code, hidden from the property grid.
    /// </summary>
    [Browsable(false)]
    public override string EquipmentCode
    {
      get { return "CFG"; }
    }
    #endregion Element Properties

    #region converter


    /// <summary>
    /// Positions the connection points around the element.
    /// </summary>
    protected override void PositionConnectionPoints()
    {
      // Nothing is positioned unless an "Inlet" point exists; block drawing then hands all
      // placement to the block routine.
      if(ConnectionPoints.Contains("Inlet"))
      {
        if(DrawAsBlock)
        {
          PositionConnectionPointsDrawAsABlock();
        }
        else
        {
          MeasurementUnit height1;
          height1=new MeasurementUnit();
          height1=this.BoundingRectangle.Height;

          MeasurementUnit width1;
          width1=new MeasurementUnit();
          width1=this.BoundingRectangle.Width;

          Point2D offsetPoint;
          offsetPoint=new Point2D();


          if(ConnectionPoints.Contains("Inlet"))
          {
            // Inlet is pinned to the middle of the left edge, which matches the left tab of the
            // drawn symbol.
            ConnectionPoints["Inlet"].PositionType=ElementPointPositionType.LeftEdgeCenter;
          }
          if(ConnectionPoints.Contains("Cake"))
          {
            offsetPoint.X=new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
            offsetPoint.Y=new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);

            // Offsets are relative to the element centre for a bottom position: Cake goes 0.3w
            // left and 0.05h up, so with 2 by 1 cm that is (-0.6 cm, -0.05 cm).
            offsetPoint.Y=offsetPoint.Y-height1 * 0.05;
            offsetPoint.X=offsetPoint.X-width1 * 0.3;

            ConnectionPoints["Cake"].Offset=new Point2DExtended(offsetPoint);
            ConnectionPoints["Cake"].PositionType=ElementPointPositionType.BottomOffsetFromElementCenter;

            ConnectionPoints["Cake"].Product="Filter Cake";
          }

          if(ConnectionPoints.Contains("Centrate"))
          {
            // offsetPoint is reset to zero before Centrate so the Cake offset does not carry over
            // into it.
            offsetPoint.X=new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);
            offsetPoint.Y=new MeasurementUnit(0.0, MeasurementUnitType.Centimeter);

            offsetPoint.Y=offsetPoint.Y-height1 * 0.05;
            // Centrate sits 0.2w right of centre, which is +0.4 cm for the default width, at the
            // same 0.05h vertical offset as Cake.
            offsetPoint.X=offsetPoint.X+width1 * 0.2;

            ConnectionPoints["Centrate"].Offset=new Point2DExtended(offsetPoint);
            ConnectionPoints["Centrate"].PositionType=ElementPointPositionType.BottomOffsetFromElementCenter;
            ConnectionPoints["Centrate"].Product="Centrate";
          }

          if(ConnectionPoints.Contains("Wash Water"))
          {
            // Wash Water uses a fixed top-edge position and needs no computed offset.
            ConnectionPoints["Wash Water"].PositionType=ElementPointPositionType.TopEdgeQuaterLeft;
          }
          if(ConnectionPoints.Contains("Wash"))
          {
            ConnectionPoints["Wash"].PositionType=ElementPointPositionType.TopOffsetFromElementCenter;
            ConnectionPoints["Wash"].Product="Filter Wash";

          }
        }
      }
    }

    #endregion

    #region XmlConverter

    /// <summary>
    /// Put the process information to the pns table
    /// </summary>
    /// <param name="node">Xml node</param>
    /// <param name="doc">Xml document</param>
    public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
    {
      // No process data is added beyond what the base class writes to the node.
      base.XmlProcessUnit(node, doc);
    }
    #endregion
  }
}
