/*
 * Defines a diagram element that draws a coil symbol: a polyline made of a vertical line, seven
 * half-circle arcs and a second vertical line, all scaled to the element's bounding rectangle. It
 * keeps one coil-position value, which it serializes after the base data, copies on clone, and
 * exposes through a property that raises change events. Its size starts in millimetres. Sizes left
 * in display units are replaced when the element is added to a diagram, or converted when the size
 * changes.
 */
using System;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
  [CustomElementType("Coils", "Alex Sample", "Steady State")]
  [TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]
  public class Coils : PFDLibTagBase
  {
    /// <summary>
    /// Starts as Middle; the serializer and CloneInternals carry it along.
    /// </summary>
    private eCoilPosition coilPosition = eCoilPosition.Middle;
    #region Constructors
    public Coils()
    {
      Size = new Size2D(new MeasurementUnit(0.4, MeasurementUnitType.Millimeter), new MeasurementUnit(0.25, MeasurementUnitType.Millimeter));
    }

    #region Constructors for serialization/deserialization
    [Description("Constructor.")]
    protected Coils(StructuredDeserializationArchive archive)
      : base(archive)
    {
    }

    [Description("Serializes the object info part for the element.")]
    protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
    {
      base.SerializeObjectInfo(archive);

      // Readers must pass the same version numbers as this call.
      archive.WriteVersion(2, 0, 0, 7);

      // Written as an Int32 after the base data, so the read order must match.
      archive.Write((int)this.coilPosition);
    }

    [Description("Deserializes the object info part for the element.")]
    protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
    {
      base.DeserializeObjectInfo(archive);

      archive.ReadVersion(2, 0, 0, 7);

      // The Int32 is narrowed to short before the enum cast, so values outside the short range do
      // not round-trip.
      coilPosition = (eCoilPosition)(short)archive.ReadInt32();
    }
    #endregion
    #endregion
    #region Copy support
    protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
    {
      base.CloneInternals(shallowCopy, resetNontransferableData);

      // Copies the coil position only when the target is also a Coils; for other targets only the
      // base state is cloned.
      if (!(shallowCopy is Coils))
        return;

      (shallowCopy as Coils).coilPosition = this.coilPosition;
    }
    #endregion
    #region Rendering
    protected override void DrawShape(IRenderEngine engine)
    {
      // The coil is drawn only for the Standard selection; the base shape is drawn in every case.
      if (DrawingSelection == eDrawingSelection.Standard)
      {
        DrawSymbol(engine);
      }
      base.DrawShape(engine);
    }

    void DrawSymbol(IRenderEngine engine)
    {
      DrawCoils(engine);
    }

    void DrawCoils(IRenderEngine engine)
    {
      #region object definitions for amendment
      var sizeOfCloud = new MeasurementUnit();
      // The width sets the scale: one unit u is width/7. For example, a width of 0.4 mm gives u ≈
      // 0.057 mm.
      sizeOfCloud = this.BoundingRectangle.Right - this.BoundingRectangle.Left;
      var bottomRight = new Point2D();
      bottomRight.Y = BoundingRectangle.Bottom;
      bottomRight.X = BoundingRectangle.Right;
      var centerBottom = new Point2D(bottomRight.X, bottomRight.Y);
      // The first line runs from the bottom-right corner up to Bottom − Height + u, which is one u
      // below the top edge.
      var centerTop = new Point2D(centerBottom.X, centerBottom.Y - (BoundingRectangle.Height - (sizeOfCloud / 7)));

      // Each point steps u to the left, and the points alternate between y = Top and y = Top + u.
      // centre4 lands at Right − 7u, which is the left edge.
      var centre1 = new Point2D(centerTop.X - (sizeOfCloud / 7), centerTop.Y - (sizeOfCloud / 7));
      var rad1 = new Point2D(centre1.X - (sizeOfCloud / 7), centerTop.Y);
      var centre2 = new Point2D(rad1.X - (sizeOfCloud / 7), centerTop.Y - (sizeOfCloud / 7));
      var rad2 = new Point2D(centre2.X - (sizeOfCloud / 7), centerTop.Y);
      var centre3 = new Point2D(rad2.X - (sizeOfCloud / 7), centerTop.Y - (sizeOfCloud / 7));
      var rad3 = new Point2D(centre3.X - (sizeOfCloud / 7), centerTop.Y);
      var centre4 = new Point2D(rad3.X - (sizeOfCloud / 7), centerTop.Y - (sizeOfCloud / 7));

      var centreCTbarRT = new Point2D(centre4.X, centerTop.Y);
      var centreCTbarRB = new Point2D(centreCTbarRT.X, centerBottom.Y);

      // The seven u-by-u boxes sit side by side across the full width, one for each arc.
      var rect1 = new Rectangle2D(centre1.X, centre1.Y, (sizeOfCloud / 7), (sizeOfCloud / 7));
      var rect2 = new Rectangle2D(rad1.X, rad1.Y, (sizeOfCloud / 7), (sizeOfCloud / 7));
      var rect3 = new Rectangle2D(centre2.X, centre2.Y, (sizeOfCloud / 7), (sizeOfCloud / 7));
      var rect4 = new Rectangle2D(rad2.X, rad2.Y, (sizeOfCloud / 7), (sizeOfCloud / 7));
      var rect8 = new Rectangle2D(centre3.X, centre3.Y, (sizeOfCloud / 7), (sizeOfCloud / 7));
      var rect9 = new Rectangle2D(rad3.X, rad3.Y, (sizeOfCloud / 7), (sizeOfCloud / 7));
      var rect10 = new Rectangle2D(centre4.X, centre4.Y, (sizeOfCloud / 7), (sizeOfCloud / 7));

      var polyline = new Polyspline();
      var l1 = new Line(centerBottom, centerTop);
      // Arcs alternate between a −180 and a +180 sweep, which makes the wave. The order they are
      // added to the polyline must follow the right-to-left point order.
      var a = new Arc(rect1, 0, -180);
      var a2 = new Arc(rect2, 0, 180);
      var a3 = new Arc(rect3, 0, -180);
      var a4 = new Arc(rect4, 0, 180);
      var a5 = new Arc(rect8, 0, -180);
      var a6 = new Arc(rect9, 0, 180);
      var a7 = new Arc(rect10, 0, -180);
      var l2 = new Line(centreCTbarRT, centreCTbarRB);
      #endregion
      polyline.AddToTail(l1);
      polyline.AddToTail(a);
      polyline.AddToTail(a2);
      polyline.AddToTail(a3);
      polyline.AddToTail(a4);
      polyline.AddToTail(a5);
      polyline.AddToTail(a6);
      polyline.AddToTail(a7);
      polyline.AddToTail(l2);
      using (Style style = new Style())
      {

        style.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.4, MeasurementUnitType.Point));
        engine.Graphics.SetStyle(style);
        Rendering.DrawGeometryPrimitive(engine, polyline);
        // Puts back the element's own style after drawing with the temporary 0.4-point outline.
        engine.Graphics.SetStyle(this.Style);
      }

    }

    public eCoilPosition CoilPosition {
      get { 
        return coilPosition;
      }
      set {
        // Events are raised only on a real change, with the changing event before the field is
        // set.
        if (value != coilPosition) {
          RaisePropertyChangingEvent("CoilPosition");
          coilPosition = value;
          RaisePropertyChangedEvent("CoilPosition");
        }
      }
    }
    #endregion
    #region Notification support
    protected override void OnAddToDiagram(Document document)
    {
      base.OnAddToDiagram(document);

      // Adjust from generalized element
      if (this.Size.GetUnitType() == MeasurementUnitType.Display)
      {
        // An element whose size is still in display units gets a 0.5 × 1.5 mm size when it is
        // added.
        Size = new Size2D(new MeasurementUnit(0.5, MeasurementUnitType.Millimeter),
                            new MeasurementUnit(1.5, MeasurementUnitType.Millimeter));
      }
    }

    protected override void OnSizePositionChanged(EventArgs e)
    {
      base.OnSizePositionChanged(e);

      // If size is set, we can no longer have a generalized unit type.

      if (Size.GetUnitType() == MeasurementUnitType.Display)
        Size.SetUnitType(MeasurementUnitType.Millimeter);
    }
    #endregion
  }
}
