/*
 * Defines a single-hydrocyclone element for a process diagram: it sets a default symbol size of
 * 0.75 by 1.5 cm, draws its own cyclone symbol when the standard drawing selection is active, and
 * lays out its connection points. When the element is added to a diagram, the inherited outlet and
 * separated-stream points are renamed to Overflow and Underflow and then positioned and colored.
 * Any wash points are hidden and their names removed. DrawSymbol and PositionConnectionPoints both
 * take their sizes from the current bounding rectangle and use one eighth of its height as a pipe
 * height, so the symbol and its points scale with the element. Serialization adds a fixed version
 * stamp after the base class data and reads it back in the same order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
  /// <summary>
  /// This represents a hydrocyclone in a process diagram
  /// </summary>
  [CustomElementType("HydrocycloneSingle", "Syterix", "Steady State")]
  [TypeConverter(typeof(CycadElementTypeConverter))]
  public class HydrocycloneSingle : HydrocycloneBase
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="HydrocycloneSingle"/> class.
    /// </summary>
    public HydrocycloneSingle()
    {
      // define default size for this symbol
      Size = new Size2D(new MeasurementUnit(0.75, MeasurementUnitType.Centimeter), new MeasurementUnit(1.5, MeasurementUnitType.Centimeter));
    }

    /// <summary>
    /// Deserializing constructor.
    /// </summary>
    /// <param name='archive'>Holds the serialized information.</param>
    [Description("Constructor.")]
    protected HydrocycloneSingle(StructuredDeserializationArchive archive)
      : base(archive)
    {
    }

    #endregion

    #region serialization

    /// <summary>
    /// Serializes the object info part for the element.
    /// </summary>
    /// <param name='archive'>Holds the serialized information.</param>
    [Description("Serializes the object info part for the element.")]
    protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
    {
      // The base data is written first and the four-byte version stamp after it;
      // DeserializeObjectInfo reads in the same order with the same four bytes, so the two methods
      // must be changed together.
      base.SerializeObjectInfo(archive);
      archive.WriteVersion((Byte)2, (Byte)0, (Byte)0, (Byte)8);
    }

    /// <summary>
    /// Deserializes the object info part for the element.
    /// </summary>
    /// <param name='archive'>Holds the serialized information.</param>
    [Description("Deserializes the object info part for the element.")]
    protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
    {
      // Mirrors SerializeObjectInfo: the base part is read before the version stamp.
      base.DeserializeObjectInfo(archive);
      archive.ReadVersion((Byte)2, (Byte)0, (Byte)0, (Byte)8);
    }

    #endregion

    #region operations

    /// <summary>
    /// Clones the specified element.
    /// </summary>
    /// <param name='shallowCopy'>Reference to object in the entity graph.</param>
    /// <param name='resetNontransferableData'>Indicating whether to reset non-transferable data.</param>
    protected override void CloneInternals(BaseObject shallowCopy, Boolean resetNontransferableData)
    {
      // Adds nothing to the base clone; both arguments are only passed on.
      base.CloneInternals(shallowCopy, resetNontransferableData);
    }
    #endregion

    #region drawing

    /// <summary>
    /// Draws the shape.
    /// </summary>
    /// <param name='engine'>Reference to drawn engine.</param>
    protected override void DrawShape(IRenderEngine engine)
    {
      // The custom symbol is drawn only for the standard drawing selection. The base drawing runs
      // afterwards in every case, so anything it paints lands on top of the symbol.
      if (DrawingSelection == eDrawingSelection.Standard)
        DrawSymbol(engine);
      base.DrawShape(engine);
    }

    /// <summary>
    /// Draws the cyclone.
    /// </summary>
    /// <param name='engine'>Reference to drawn engine.</param>
    protected void DrawSymbol(IRenderEngine engine)
    {
      // The four corners of the bounding rectangle; every coordinate below comes from them or from
      // the rectangle's center, so the symbol stretches with the element size.
      Point2D topLeft;
      topLeft = new Point2D();
      topLeft.Y = BoundingRectangle.Top;
      topLeft.X = BoundingRectangle.Left;

      Point2D topRight;
      topRight = new Point2D();
      topRight.Y = BoundingRectangle.Top;
      topRight.X = BoundingRectangle.Right;

      Point2D bottomLeft;
      bottomLeft = new Point2D();
      bottomLeft.Y = BoundingRectangle.Bottom;
      bottomLeft.X = BoundingRectangle.Left;

      Point2D bottomRight;
      bottomRight = new Point2D();
      bottomRight.Y = BoundingRectangle.Bottom;
      bottomRight.X = BoundingRectangle.Right;

      Point2D startPoint;
      startPoint = new Point2D();

      Point2D endPoint;
      endPoint = new Point2D();

      MeasurementUnit squareToCylinderX;
      squareToCylinderX = new MeasurementUnit();
      // Half-width of the cylindrical body, which spans the center plus or minus 30 percent of the
      // width. With the default 0.75 cm width this is 0.225 cm, so the body is 0.45 cm wide.
      squareToCylinderX = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.3;

      MeasurementUnit squareToCylinderY;
      squareToCylinderY = new MeasurementUnit();
      // Depth from the rectangle top to where the cylinder meets the cone, 40 percent of the
      // height; 0.6 cm for the default 1.5 cm height.
      squareToCylinderY = (BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.4;

      MeasurementUnit width;
      width = BoundingRectangle.Left - BoundingRectangle.Right;

      MeasurementUnit height;
      height = BoundingRectangle.Bottom - BoundingRectangle.Top;

      MeasurementUnit baseHeight;
      baseHeight = new MeasurementUnit();
      // Height of the straight spout under the cone, one fifth of the height (0.3 cm by default).
      baseHeight = (BoundingRectangle.Bottom - BoundingRectangle.Top) / 5.0;

      MeasurementUnit overflowPipeHeight;
      overflowPipeHeight = new MeasurementUnit();
      // Gap between the rectangle top and the body's top edge, one eighth of the height (0.1875 cm
      // by default). The arrow at the top, the left-hand rectangle and its crossing line all scale
      // from this value.
      overflowPipeHeight = (BoundingRectangle.Bottom - BoundingRectangle.Top) / 8.0;

      // The body outline is built from eight lines going clockwise from the cylinder's top-left
      // corner, each starting where the previous one ended: top edge, right cylinder wall, right
      // cone side, right spout, bottom edge, left spout, left cone side and left cylinder wall.
      startPoint.Y = topLeft.Y + overflowPipeHeight;
      startPoint.X = BoundingRectangle.Center.X - squareToCylinderX;
      endPoint.Y = topRight.Y + overflowPipeHeight;
      endPoint.X = BoundingRectangle.Center.X + squareToCylinderX;
      Line topLine = new Line(startPoint, endPoint);

      startPoint.Y = topRight.Y + overflowPipeHeight;
      startPoint.X = BoundingRectangle.Center.X + squareToCylinderX;
      endPoint.Y = topRight.Y + squareToCylinderY;
      endPoint.X = BoundingRectangle.Center.X + squareToCylinderX;
      Line rightVer = new Line(startPoint, endPoint);

      startPoint.Y = topRight.Y + squareToCylinderY;
      startPoint.X = BoundingRectangle.Center.X + squareToCylinderX;
      endPoint.Y = bottomRight.Y - baseHeight;
      // The cone narrows to one third of the cylinder half-width, so by default the spout spans
      // the center plus or minus 0.075 cm.
      endPoint.X = BoundingRectangle.Center.X + squareToCylinderX / 3.0;
      Line rightCone = new Line(startPoint, endPoint);

      startPoint.Y = bottomRight.Y - baseHeight;
      startPoint.X = BoundingRectangle.Center.X + squareToCylinderX / 3.0;
      endPoint.Y = bottomRight.Y;
      endPoint.X = BoundingRectangle.Center.X + squareToCylinderX / 3.0;
      Line rightVerDown = new Line(startPoint, endPoint);

      startPoint.Y = bottomRight.Y;
      startPoint.X = BoundingRectangle.Center.X + squareToCylinderX / 3.0;
      endPoint.Y = bottomRight.Y;
      endPoint.X = BoundingRectangle.Center.X - squareToCylinderX / 3.0;
      Line bottonHor = new Line(startPoint, endPoint);

      startPoint.Y = bottomRight.Y;
      startPoint.X = BoundingRectangle.Center.X - squareToCylinderX / 3.0;
      endPoint.Y = bottomRight.Y - baseHeight;
      endPoint.X = BoundingRectangle.Center.X - squareToCylinderX / 3.0;
      Line leftVerDown = new Line(startPoint, endPoint);

      startPoint.Y = bottomRight.Y - baseHeight;
      startPoint.X = BoundingRectangle.Center.X - squareToCylinderX / 3.0;
      endPoint.Y = topRight.Y + squareToCylinderY;
      endPoint.X = BoundingRectangle.Center.X - squareToCylinderX;
      Line leftCone = new Line(startPoint, endPoint);

      startPoint.Y = topRight.Y + squareToCylinderY;
      startPoint.X = BoundingRectangle.Center.X - squareToCylinderX;
      endPoint.Y = topRight.Y + overflowPipeHeight;
      endPoint.X = BoundingRectangle.Center.X - squareToCylinderX;
      Line leftVer = new Line(startPoint, endPoint);

      Polyspline bodyPoly = new Polyspline();
      bodyPoly.AddToTail(topLine);
      bodyPoly.AddToTail(rightVer);
      bodyPoly.AddToTail(rightCone);
      bodyPoly.AddToTail(rightVerDown);
      bodyPoly.AddToTail(bottonHor);
      bodyPoly.AddToTail(leftVerDown);
      bodyPoly.AddToTail(leftCone);
      bodyPoly.AddToTail(leftVer);
      // Closing the figure joins the last line back to the first so the body can be filled as one
      // shape.
      bodyPoly.CloseFigure();

      MeasurementUnit overflowY;
      overflowY = (squareToCylinderY - overflowPipeHeight) / 2.0;

      startPoint.Y = topLeft.Y + overflowPipeHeight + overflowY;
      // The upper band lines reach 1.3 times the cylinder half-width, so they stick out past both
      // walls (plus or minus 0.2925 cm by default).
      startPoint.X = BoundingRectangle.Center.X - squareToCylinderX * 1.3;
      endPoint.Y = topLeft.Y + overflowPipeHeight + overflowY;
      endPoint.X = BoundingRectangle.Center.X + squareToCylinderX * 1.3;
      Line overFlowTop = new Line(startPoint, endPoint);

      startPoint.Y = topLeft.Y + squareToCylinderY;
      startPoint.X = BoundingRectangle.Center.X - squareToCylinderX * 1.3;
      endPoint.Y = topLeft.Y + squareToCylinderY;
      endPoint.X = BoundingRectangle.Center.X + squareToCylinderX * 1.3;
      Line overFlowBottom = new Line(startPoint, endPoint);

      startPoint.Y = bottomRight.Y - baseHeight;
      // The lower band lines span 1.75 times the spout half-width (plus or minus 0.13125 cm by
      // default). One lies at the top of the spout and the next one halfway down it.
      startPoint.X = BoundingRectangle.Center.X - squareToCylinderX / 3.0 * 1.75;
      endPoint.Y = bottomRight.Y - baseHeight;
      endPoint.X = BoundingRectangle.Center.X + squareToCylinderX / 3.0 * 1.75;
      Line underFlowTop = new Line(startPoint, endPoint);

      startPoint.Y = bottomRight.Y - baseHeight / 2.0;
      startPoint.X = BoundingRectangle.Center.X - squareToCylinderX / 3.0 * 1.75;
      endPoint.Y = bottomRight.Y - baseHeight / 2.0;
      endPoint.X = BoundingRectangle.Center.X + squareToCylinderX / 3.0 * 1.75;
      Line underFlowBottom = new Line(startPoint, endPoint);

      MeasurementUnit overflowWaterX;
      overflowWaterX = new MeasurementUnit();
      overflowWaterX = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.1;

      startPoint.Y = topRight.Y + overflowPipeHeight;
      // topRight.X minus half the width is the horizontal center, so these coordinates are the
      // center plus or minus multiples of a quarter pipe height. Every piece of this outline is
      // sized from overflowPipeHeight alone, so it grows with the element's height, not its width.
      startPoint.X = topRight.X - (bottomRight.X - topLeft.X) / 2.0 + overflowPipeHeight / 4.0;
      endPoint.Y = topRight.Y + overflowPipeHeight / 4.0 * 3.0;
      endPoint.X = topRight.X - (bottomRight.X - topLeft.X) / 2.0 + overflowPipeHeight / 4.0;
      Line arrowAcross = new Line(startPoint, endPoint);

      Arc arcArrow = new Arc(
        new Rectangle2D(BoundingRectangle.Center.X + overflowPipeHeight / 4.0,
        topRight.Y + overflowPipeHeight - overflowPipeHeight / 4.0 * 2.0,
        overflowPipeHeight / 4.0 * 2.0,
        overflowPipeHeight / 4.0 * 2.0), 180, 90);

      startPoint.Y = topRight.Y + overflowPipeHeight - overflowPipeHeight / 4.0 * 2.0;
      startPoint.X = topRight.X - (bottomRight.X - topLeft.X) / 2.0 + overflowPipeHeight / 4.0 * 2.0;
      endPoint.Y = topRight.Y + overflowPipeHeight - overflowPipeHeight / 4.0 * 2.0;
      endPoint.X = topRight.X - overflowPipeHeight / 4.0 * 2.0;
      Line arrowHorDown = new Line(startPoint, endPoint);

      startPoint.Y = topRight.Y + overflowPipeHeight - overflowPipeHeight / 4.0 * 2.0;
      startPoint.X = topRight.X - overflowPipeHeight / 4.0 * 2.0;
      endPoint.Y = topRight.Y;
      endPoint.X = topRight.X - overflowPipeHeight / 4.0 * 2.0;
      Line arrowHor = new Line(startPoint, endPoint);

      startPoint.Y = topRight.Y;
      startPoint.X = topRight.X - overflowPipeHeight / 4.0 * 2.0;
      endPoint.Y = topRight.Y;
      // Center minus a quarter plus four quarters of a pipe height reduces to the center plus
      // three quarters of a pipe height.
      endPoint.X = BoundingRectangle.Center.X - overflowPipeHeight / 4.0 + overflowPipeHeight / 4.0 * 4.0;
      Line arrowHorLeft = new Line(startPoint, endPoint);

      Arc arc34 = new Arc(
        new Rectangle2D(BoundingRectangle.Center.X - overflowPipeHeight / 4.0,
        topRight.Y,
        overflowPipeHeight * 1.5,
        overflowPipeHeight * 1.5), 270, -90);

      startPoint.Y = topRight.Y + overflowPipeHeight / 5.0 * 4.0;
      startPoint.X = topRight.X - (bottomRight.X - topLeft.X) / 2.0 - overflowPipeHeight / 4.0;
      endPoint.Y = topRight.Y + overflowPipeHeight;
      endPoint.X = topRight.X - (bottomRight.X - topLeft.X) / 2.0 - overflowPipeHeight / 4.0;
      Line arrowUp = new Line(startPoint, endPoint);

      startPoint.Y = topRight.Y + overflowPipeHeight;
      startPoint.X = topRight.X - (bottomRight.X - topLeft.X) / 2.0 - overflowPipeHeight / 4.0;
      endPoint.Y = topRight.Y + overflowPipeHeight;
      endPoint.X = topRight.X - (bottomRight.X - topLeft.X) / 2.0 + overflowPipeHeight / 4.0;
      Line arrowResume = new Line(startPoint, endPoint);

      // The eight pieces are chained in this order without CloseFigure and then filled and
      // outlined.
      Polyspline upArrow = new Polyspline();
      upArrow.AddToTail(arrowAcross);
      upArrow.AddToTail(arcArrow);
      upArrow.AddToTail(arrowHorDown);
      upArrow.AddToTail(arrowHor);
      upArrow.AddToTail(arrowHorLeft);
      upArrow.AddToTail(arc34);
      upArrow.AddToTail(arrowUp);
      upArrow.AddToTail(arrowResume);

      Rendering.FillGeometryPrimitive(engine, upArrow);
      Rendering.DrawGeometryPrimitive(engine, upArrow);

      // Reduces to a vertical line at the center plus three quarters of a pipe height. It runs
      // from three quarters of a pipe height below the top to a quarter pipe height above it, so
      // its upper end lies outside the bounding rectangle.
      startPoint.Y = topRight.Y + overflowPipeHeight - overflowPipeHeight / 2.0 + overflowPipeHeight / 2.0 * 0.5;

      startPoint.X = topRight.X - (bottomRight.X - topLeft.X) / 2.0 - overflowPipeHeight / 4.0 + overflowPipeHeight;
      endPoint.Y = topRight.Y - overflowPipeHeight / 2.0 * 0.5;

      endPoint.X = topRight.X - (bottomRight.X - topLeft.X) / 2.0 - overflowPipeHeight / 4.0 + overflowPipeHeight;
      Line arrowDown = new Line(startPoint, endPoint);

      Rendering.DrawGeometryPrimitive(engine, arrowDown);

      // Runs from the left edge to the body's left wall, one pipe height below the top and half a
      // pipe height tall. By default it is 0.375 - 0.225 = 0.15 cm wide and 0.09375 cm tall.
      Rectangle2D rectangle = new Rectangle2D(topLeft.X,
                                       topLeft.Y + overflowPipeHeight,
                                       BoundingRectangle.Center.X - squareToCylinderX - topLeft.X,
                                       overflowPipeHeight / 2.0);

      Rendering.FillGeometryPrimitive(engine, rectangle);
      Rendering.DrawGeometryPrimitive(engine, rectangle);

      // Vertical line a third of a pipe height in from the left edge, from 0.75 to 1.75 pipe
      // heights below the top. It crosses the rectangle above, which spans 1 to 1.5 pipe heights,
      // and sticks out a quarter pipe height on each side.
      startPoint.Y = topRight.Y + overflowPipeHeight - overflowPipeHeight / 2.0 * 0.5;
      startPoint.X = topLeft.X + overflowPipeHeight / 3.0;
      endPoint.Y = topRight.Y + overflowPipeHeight * 1.5 + overflowPipeHeight / 2.0 * 0.5;
      endPoint.X = topLeft.X + overflowPipeHeight / 3.0;
      Line overflowLine = new Line(startPoint, endPoint);

      Rendering.DrawGeometryPrimitive(engine, overflowLine);

      // The body is filled and outlined after the arrow and the rectangle, so it covers them where
      // they overlap. The four band lines are drawn last so they lie on top of the body fill.
      Rendering.FillGeometryPrimitive(engine, bodyPoly);
      Rendering.DrawGeometryPrimitive(engine, bodyPoly);
      // Only the four band lines are drawn after this 1.25 point outline weight is set on the
      // engine. The style is disposed when the block ends.
      using (Style pointStyle = new Style())
      {
        pointStyle.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(1.25, MeasurementUnitType.Point));
        engine.Graphics.SetStyle(pointStyle);
        Rendering.DrawGeometryPrimitive(engine, overFlowTop);
        Rendering.DrawGeometryPrimitive(engine, overFlowBottom);
        Rendering.DrawGeometryPrimitive(engine, underFlowTop);
        Rendering.DrawGeometryPrimitive(engine, underFlowBottom);
      }
    }

    #endregion

    #region properties

    /// <summary>
    /// Gets the friendly name of the process.
    /// </summary>
    /// <value>The friendly name of the process.</value>
    [Browsable(false)]
    public override String FriendlyProcessName
    {
      // Fixed string, hidden from property grids by Browsable(false).
      get
      {
        return "Hydrocyclone";
      }
    }

    /// <summary>
    /// Gets the friendly process name.
    /// </summary>
    /// <value>The friendly type of the equipment.</value>
    [Browsable(false)]
    public override String FriendlyFullProcessName
    {
      // Returns the same text as FriendlyProcessName.
      get
      {
        return "Hydrocyclone";
      }
    }

    /// <summary>
    /// Gets the Equipment Code that appears in the Project Explorer when Create Grouping Based on Equipment Type.
    /// </summary>
    /// <value>The Equipment Code that appears in the tree.</value>
    [Browsable(false)]
    public override String EquipmentCode
    {
      get
      {
        // Fixed short code for this equipment type.
        return "CYC";
      }
    }

    #endregion



    /// <summary>
    /// Positions the connection points.
    /// </summary>
    protected override void PositionConnectionPoints()
    {
      MeasurementUnit hor;
      hor = new MeasurementUnit();
      hor = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.05;

      MeasurementUnit ver;
      ver = new MeasurementUnit();
      ver = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.1;

      Point2D pos;
      pos = new Point2D();

      MeasurementUnit pipeHeight;
      pipeHeight = new MeasurementUnit();
      // Same one-eighth-of-height pipe height that DrawSymbol uses as overflowPipeHeight, so the
      // offsets below keep the drawn symbol's proportions. Change both together.
      pipeHeight = (BoundingRectangle.Bottom - BoundingRectangle.Top) / 8.0;

      pos.X = new MeasurementUnit(0, MeasurementUnitType.Centimeter);
      pos.Y = new MeasurementUnit(0, MeasurementUnitType.Centimeter);

      // The feed point gets no horizontal shift and a downward offset of 1.25 pipe heights. By
      // default that is 0.1875 × 1.25 = 0.234375 cm, the mid-height of the left-hand rectangle
      // drawn in DrawSymbol, which spans 1 to 1.5 pipe heights below the top.
      if (input1 != null)
      {
        pos.Y = new MeasurementUnit(0, MeasurementUnitType.Centimeter);
        pos.X = new MeasurementUnit(0, MeasurementUnitType.Centimeter);
        pos.Y = pos.Y + pipeHeight + pipeHeight / 4.0;
        input1.PositionType = ElementPointPositionType.Straight;
        input1.Offset = new Point2DExtended(pos);
      }

      // Each named point is set up only if it exists, so a missing point is skipped rather than
      // indexed. The shared pos is reset to zero first in each branch. The overflow offset is half
      // a pipe height to the left and a quarter pipe height down, which is (-0.09375, 0.046875) cm
      // by default.
      if (ConnectionPoints.Contains("Overflow"))
      {
        pos.Y = new MeasurementUnit(0, MeasurementUnitType.Centimeter);
        pos.X = new MeasurementUnit(0, MeasurementUnitType.Centimeter);
        pos.Y = pos.Y + pipeHeight / 4.0;
        pos.X = pos.X - (pipeHeight / 2.0);
        ConnectionPoints["Overflow"].Offset = (Point2DExtended)pos;
        ConnectionPoints["Overflow"].PositionType = ElementPointPositionType.Left;
        ConnectionPoints["Overflow"].Product = "Cyclone Overflow";
      }
      if (ConnectionPoints.Contains("Underflow"))
      {
        pos.Y = new MeasurementUnit(0, MeasurementUnitType.Centimeter);
        pos.X = new MeasurementUnit(0, MeasurementUnitType.Centimeter);
        // Both terms are multiplied by zero, so the underflow offset is always (0, 0) and the
        // point relies on its Bottom position type with no extra shift.
        pos.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
        pos.Y = (BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.0;
        ConnectionPoints["Underflow"].Offset = (Point2DExtended)pos;
        ConnectionPoints["Underflow"].PositionType = ElementPointPositionType.Bottom;
        ConnectionPoints["Underflow"].Product = "Cyclone Underflow";
      }
      // Wash points are hidden if present, and then their names are removed whether or not such
      // points existed.
      if (ConnectionPoints.Contains("Wash"))
        ConnectionPoints["Wash"].SetVisibility(false);
      if (ConnectionPoints.Contains("Wash Water"))
        ConnectionPoints["Wash Water"].SetVisibility(false);

      RemoveConnectionPointName("Wash");
      RemoveConnectionPointName("Wash Water");
    }

    /// <summary>
    /// Sets the properties from XML
    /// </summary>
    /// <param name="node">Indirect reference to the data object.</param>
    /// <param name="doc">The node is part of this XML document.</param>
    public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
    {
      // Adds nothing to the base XML handling.
      base.XmlProcessUnit(node, doc);
    }

    /// <summary>
    /// Called when [add to diagram].
    /// </summary>
    /// <param name='document'>The document the element is added to.</param>
    protected override void OnAddToDiagram(Document document)
    {
      // Base setup runs first. The renames must come before PositionConnectionPoints, whose
      // lookups use the names Overflow and Underflow, so points still called Outlet or Separated
      // would be skipped. Coloring comes last, once every point has its final name and position.
      base.OnAddToDiagram(document);
      ReplaceConnectionPointName("Outlet", "Overflow");
      ReplaceConnectionPointName("Separated", "Underflow");
      PositionConnectionPoints();
      ColorAllConnectionPoints();
    }

  }
}
