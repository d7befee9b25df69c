/*
 * Defines a two-deck vibrating screen element for a process diagram. It holds moisture and
 * solids-fraction settings for a top deck and a lower deck, draws its own symbol, and places its
 * inlet and outlet connection points. The top-deck values live in base-class properties reached
 * through wrapper properties, and the lower-deck values are fields kept here; all four pass
 * through serialization, cloning and the XML parameter list. The symbol and the connection point
 * offsets both use a grid of 100 steps across and 60 steps down the bounding rectangle, so ports
 * scale with the drawing. When the element joins a diagram, inherited ports are renamed, a TopDeck
 * output is added at most once, and every port is repositioned.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using DorvoTec;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;

namespace ValleDex
{
  /// <summary>
  /// Registers the screen as a custom element in the "Steady State" group. It adds a lower deck and
  /// a third outlet on top of the multi-deck base.
  /// </summary>
  [CustomElementType("ScreenVibratingDouble", "Alex Example", "Steady State")]
  [TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]
  class ScreenVibratingDouble : ScreenMultiDeckBase, DorvoTec.IScreenDecks, DorvoTec.IScreen, DorvoTec.IXmlProcessUnitResults
  {
    /// <summary>
    /// Lower-deck moisture. It is stored here and not in the base, so this class must serialize,
    /// clone and export it itself.
    /// </summary>
    private ValueAndPercentage overLowerSizeMoisture = new ValueAndPercentage();
    /// <summary>
    /// Lower-deck solids fraction. It is handled the same way as the lower-deck moisture field.
    /// </summary>
    private ValueAndPercentage overLowerSizeFraction = new ValueAndPercentage();
    /// <summary>
    /// Extra output for the top-deck product. It starts at LowerLeft, but PositionConnectionPoints
    /// moves it to UpperRight with an offset once the element is on a diagram.
    /// </summary>
    private ConnectionPoint outputT = new ConnectionPoint(
      ConnectionPointType.ConnectionPointOutput,
      ElementPointPositionType.LowerLeft,
      "TopDeck");

    public ScreenVibratingDouble()
    {
      // Default symbol size is 2 cm by 1.2 cm. On the 100 by 60 drawing grid, one horizontal step
      // and one vertical step are then both 0.2 mm.
      Size = new Size2D(new MeasurementUnit(2.0, MeasurementUnitType.Centimeter),
        new MeasurementUnit(1.2, MeasurementUnitType.Centimeter));
      Behavior.Protection = Protection.None;

      // Post-initialization
      ScreenDeck deck = new ScreenDeck();
      // The two ScreenDeck instances added here make up the top and lower decks of a new element.
      ScreenDecks.Add(deck);
      deck = new ScreenDeck();
      ScreenDecks.Add(deck);
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="archive"></param>
    protected ScreenVibratingDouble(StructuredDeserializationArchive archive)
      : base(archive)
    {
    }

    /// <summary>
    /// Serializes the object info part for the element.
    /// </summary>
    /// <param name="archive"></param>
    protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
    {
      base.SerializeObjectInfo(archive);

      // The version tag and the two objects after it must match DeserializeObjectInfo exactly:
      // same order, after the base data. The top-deck values belong to base properties and are not
      // written here.
      archive.WriteVersion(2, 0, 0, 1);
      archive.WriteObject(overLowerSizeMoisture);
      archive.WriteObject(overLowerSizeFraction);
    }

    /// <summary>
    /// Deserializes the object info part for the element.
    /// </summary>
    /// <param name="archive"></param>
    protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
    {
      base.DeserializeObjectInfo(archive);

      archive.ReadVersion(2, 0, 0, 1);
      // With "as", an object of another type comes back null rather than throwing, and the field
      // is left null.
      overLowerSizeMoisture = archive.ReadObject() as ValueAndPercentage;
      overLowerSizeFraction = archive.ReadObject() as ValueAndPercentage;
    }

    protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
    {
      base.CloneInternals(shallowCopy, resetNontransferableData);

      // The base clone step may hand over a copy of another type. In that case only the base part
      // is copied.
      if (!(shallowCopy is ScreenVibratingDouble))
      {
        return;
      }
      (shallowCopy as ScreenVibratingDouble).Model = Model;
      (shallowCopy as ScreenVibratingDouble).MoistureInOversize = MoistureInOversize.Clone() as ValueAndPercentage;
      (shallowCopy as ScreenVibratingDouble).Oversize = Oversize.Clone() as ValueAndPercentage;
      (shallowCopy as ScreenVibratingDouble).overLowerSizeMoisture = overLowerSizeMoisture.Clone() as ValueAndPercentage;
      (shallowCopy as ScreenVibratingDouble).overLowerSizeFraction = overLowerSizeFraction.Clone() as ValueAndPercentage;
    }

    [Category("Calculation")]
    [Description("Set the moisture in the top deck stream.")]
    [DorvoTec.CycadElement]
    public ValueAndPercentage MoistureTopDeck
    {
      // Visible alias for the hidden MoistureInOversize wrapper. A set raises "TopMoisture" events
      // around the wrapper's own "MoistureBase" events, so listeners see nested change
      // notifications.
      get { return MoistureInOversize; }
      set
      {
        if (MoistureInOversize != value)
        {
          RaisePropertyChangingEvent("TopMoisture");
          MoistureInOversize = value;
          RaisePropertyChangedEvent("TopMoisture");
        }
      }
    }

    [Category("Calculation")]
    [Description("Set the percentage of solids reporting to the top deck stream. Used in Default model.")]
    [DorvoTec.CycadElement]
    public ValueAndPercentage FractionToTopDeck
    {
      // Visible alias for the hidden Oversize wrapper. A set nests the "Oversize" events around
      // the wrapper's "OversizeBase" events.
      get { return Oversize; }
      set
      {
        if (Oversize != value)
        {
          RaisePropertyChangingEvent("Oversize");
          Oversize = value;
          RaisePropertyChangedEvent("Oversize");
        }
      }
    }

    [Category("Calculation")]
    [Description("Set the moisture in the lower deck oversize stream.")]
    [DorvoTec.CycadElement]
    public ValueAndPercentage MoistureLowerDeck
    {
      get { return overLowerSizeMoisture; }
      set
      {
        // Events fire only when != reports a difference. Assigning the same instance again raises
        // nothing.
        if (overLowerSizeMoisture != value)
        {
          RaisePropertyChangingEvent("LowerMoisture");
          overLowerSizeMoisture = value;
          RaisePropertyChangedEvent("LowerMoisture");
        }
      }
    }

    [Category("Calculation")]
    [Description("Set the percentage of solids reporting to the lower deck stream. Used in Default model.")]
    [DorvoTec.CycadElement]
    public ValueAndPercentage FractionToLowerDeck
    {
      get { return overLowerSizeFraction; }
      set
      {
        if (overLowerSizeFraction != value)
        {
          RaisePropertyChangingEvent("Oversize");
          overLowerSizeFraction = value;
          RaisePropertyChangedEvent("Oversize");
        }
      }
    }

    [Category("Calculation")]
    [Description("Set the moisture in the oversize stream. ")]
    [Browsable(false)]
    public ValueAndPercentage MoistureInOversize
    {
      // Hidden wrapper that routes to the base storage for top-deck moisture. Both the visible
      // MoistureTopDeck alias and the serialization, clone and XML code go through it.
      get { return base.MoistureInOversize; }
      set
      {
        if (base.MoistureInOversize != value)
        {
          RaisePropertyChangingEvent("MoistureBase");
          base.MoistureInOversize = value;
          RaisePropertyChangedEvent("MoistureBase");
        }
      }
    }


    [Category("Calculation")]
    [Description("Set the percentage of solids reporting to the oversize stream. Used in Default model.")]
    [Browsable(false)]
    public ValueAndPercentage Oversize
    {
      // Hidden wrapper over the base top-deck fraction. FractionToTopDeck, cloning and the XML
      // export and import reach the base value through here.
      get { return base.Oversize; }
      set
      {
        if (base.Oversize != value)
        {
          RaisePropertyChangingEvent("OversizeBase");
          base.Oversize = value;
          RaisePropertyChangedEvent("OversizeBase");
        }
      }
    }


    #region Drawing
    /// <summary>
    /// Draws itself onto the canvas.
    /// </summary>
    /// <param name="engine"></param>
    protected override void DrawShape(IRenderEngine engine)
    {
      // The custom symbol is drawn only in the Standard drawing mode. The base drawing runs
      // afterwards in every mode, so it paints over the symbol.
      if (DrawingSelection == eDrawingSelection.Standard)
      {
        DrawSymbol(engine);
      }
      base.DrawShape(engine);
    }

    private void DrawSymbol(IRenderEngine engine)
    {
      Point2D pt1 = new Point2D();
      Point2D pt2 = new Point2D();

      pt1 = new Point2D(BoundingRectangle.Left,
        BoundingRectangle.Top);
      pt2 = new Point2D(BoundingRectangle.Right,
        BoundingRectangle.Top);

      MeasurementUnit width = BoundingRectangle.Width;
      MeasurementUnit height = BoundingRectangle.Height;
      MeasurementUnit step;

      // Horizontal step is 1/100 of the width and vertical step is 1/60 of the height. Every
      // helper places points as multiples of these, so the symbol stretches with the element.
      step = width / 100.0;
      MeasurementUnit stepY;
      stepY = height / 60.0;

      using (Style clonedStyle = new Style())
      {
        // Each block copies the element style into a temporary one, changes only the outline, then
        // sets the element style back. Later shapes therefore start from the normal style.
        Style.CopyValue(clonedStyle);

        MeasurementUnit m1;
        m1 = new MeasurementUnit(0.75, MeasurementUnitType.Millimeter);
        clonedStyle.OutlineProperties.Weight = new LineWeight(m1);
        engine.Graphics.SetStyle(clonedStyle);

        // Shapes drawn later paint over earlier ones. The filled body comes after the top,
        // vibrator and undersize chute, so it covers where they overlap.
        DrawTop(engine, pt1, pt2, step, stepY);
        DrawVibrator(engine, pt1, pt2, step, stepY);
        DrawUndersizeChute(engine, pt1, pt2, step, stepY);
        engine.Graphics.SetStyle(Style);
      }

      // The body uses the element's own style, between the heavy 0.75 mm outlines before it and
      // the dashed deck lines after it.
      DrawBody(engine, pt1, pt2, step, stepY);
      using (Style clonedStyle = new Style())
      {
        Style.CopyValue(clonedStyle);
        clonedStyle.OutlineProperties.DashStyle = LineDashStyle.Dash;
        clonedStyle.OutlineProperties.Color = Color.DarkGray;
        engine.Graphics.SetStyle(clonedStyle);

        DrawScreenDeck(engine, pt1, pt2, step, stepY);
        engine.Graphics.SetStyle(Style);
      }

      using (Style clonedStyle = new Style())
      {
        Style.CopyValue(clonedStyle);
        MeasurementUnit m1;
        m1 = new MeasurementUnit(0.35, MeasurementUnitType.Millimeter);
        clonedStyle.OutlineProperties.Weight = new LineWeight(m1);

        engine.Graphics.SetStyle(clonedStyle);
        DrawSecondDeckChute(engine, pt1, pt2, step, stepY);
        DrawSpray(engine, pt1, pt2, step, stepY);
        engine.Graphics.SetStyle(Style);
      }
    }

    private void DrawSpray(IRenderEngine engine, Point2D tl, Point2D tr, MeasurementUnit d, MeasurementUnit s)
    {
      TransformOperationQueue tQueue = new TransformOperationQueue();
      // The offset is built from Millimeter values but tagged as centimetres, which makes it 15 d
      // across and 10 s down. At the default size, d is 0.2 mm, so 0.3 cm is 3 mm, which is 15
      // steps.
      tQueue.Enqueue(new TransformTranslate(new Point2D(15.0 / 10.0 * d.Millimeter, 10.0 / 10.0 * s.Millimeter, MeasurementUnitType.Centimeter)));

      Point2D pt1 = new Point2D();
      Point2D pt2 = new Point2D();
      Line line = new Line();

      // This Style is new and not copied from the element style, so only the weight set below
      // applies before the element style is set back.
      using (Style clonedStyle = new Style())
      {
        MeasurementUnit m1;
        m1 = new MeasurementUnit(0.35, MeasurementUnitType.Millimeter);

        clonedStyle.OutlineProperties.Weight = new LineWeight(m1);
        engine.Graphics.SetStyle(clonedStyle);

        pt1.X = tl.X;
        pt1.Y = tl.Y;
        // The circle is 4 d across and drawn from the top-left corner before the shared
        // translation. Its bottom-centre point (2 d, 4 d) is where all three dotted lines start.
        Arc arc = new Arc(new Rectangle2D(pt1.X, pt1.Y, 4 * d, 4 * d), 180.0F, 360.0F);
        Rendering.DrawGeometryPrimitive(engine, arc.Transform(tQueue));

        engine.Graphics.SetStyle(Style);
      }

      using (Style clonedStyle = new Style())
      {
        MeasurementUnit m1;
        m1 = new MeasurementUnit(0.35, MeasurementUnitType.Millimeter);

        clonedStyle.OutlineProperties.Weight = new LineWeight(m1);
        clonedStyle.OutlineProperties.DashStyle = LineDashStyle.Dot;
        engine.Graphics.SetStyle(clonedStyle);

        // The spray lines use d on both axes: one straight down 6 d, and two spread 2.75 d left
        // and right over 4.5 d.
        pt1.X = tl.X + 2 * d;
        pt1.Y = tl.Y + 4 * d;
        pt2.X = pt1.X;
        pt2.Y = pt1.Y + 6 * d;
        line = new Line(pt1, pt2);
        Rendering.DrawGeometryPrimitive(engine, line.Transform(tQueue));

        pt1.X = tl.X + 2 * d;
        pt1.Y = tl.Y + 4 * d;
        pt2.X = pt1.X - 2.75 * d;
        pt2.Y = pt1.Y + 4.5 * d;
        line = new Line(pt1, pt2);
        Rendering.DrawGeometryPrimitive(engine, line.Transform(tQueue));

        pt1.X = tl.X + 2 * d;
        pt1.Y = tl.Y + 4 * d;
        pt2.X = pt1.X + 2.75 * d;
        pt2.Y = pt1.Y + 4.5 * d;
        line = new Line(pt1, pt2);
        Rendering.DrawGeometryPrimitive(engine, line.Transform(tQueue));

        engine.Graphics.SetStyle(Style);
      }
    }

    private void DrawSecondDeckChute(IRenderEngine engine, Point2D tl, Point2D tr, MeasurementUnit d, MeasurementUnit s)
    {
      Point2D pt1 = new Point2D();
      Point2D pt2 = new Point2D();
      Polyspline spline = new Polyspline();
      Line line = new Line();

      // Open two-segment path from (87 d, 43 s) to (95 d, 44 s), then down to (95 d, 48 s). It is
      // stroked only, not filled.
      pt1.X = tl.X + 87 * d;
      pt1.Y = tl.Y + 43 * s;
      pt2.X = tl.X + 95 * d;
      pt2.Y = tl.Y + 44 * s;
      line = new Line(pt1, pt2);
      spline.AddToTail(line);

      pt1 = pt2;
      pt2.X = tl.X + 95 * d;
      pt2.Y = tl.Y + 48 * s;
      line = new Line(pt1, pt2);
      spline.AddToTail(line);


      Rendering.DrawGeometryPrimitive(engine, spline);
    }

    private void DrawVibrator(IRenderEngine engine, Point2D tl, Point2D tr, MeasurementUnit d, MeasurementUnit s)
    {
      Polyspline spline = new Polyspline();
      Point2D pt1 = new Point2D();
      Point2D pt2 = new Point2D();

      // The outline is a capsule. It has a left half-arc 10 d across starting at 68 d, a top edge
      // from 73 d to 83 d, a right half-arc, and a bottom edge back at 10 d down. Both axes use d,
      // so it keeps its proportions whatever the height.
      pt1.X = tl.X + 68 * d;
      pt1.Y = tl.Y;
      Arc arc = new Arc(new Rectangle2D(pt1.X, pt1.Y, 10 * d, 10 * d), 90.0F, 180.0F);
      spline.AddToTail(arc);

      pt1.X = pt1.X + 5 * d;
      pt1.Y = pt1.Y;
      pt2.X = pt1.X + 10 * d;
      pt2.Y = pt1.Y;
      Line line = new Line(pt1, pt2);
      spline.AddToTail(line);

      pt1.X = pt2.X - 5 * d;
      pt1.Y = pt2.Y;
      arc = new Arc(new Rectangle2D(pt1.X, pt1.Y, 10 * d, 10 * d), -90.0F, 180.0F);
      spline.AddToTail(arc);

      pt1.X = pt2.X;
      pt1.Y = pt2.Y + 10 * d;
      pt2.X = pt1.X - 10 * d;
      pt2.Y = pt1.Y;
      line = new Line(pt1, pt2);
      spline.AddToTail(line);

      pt1.X = tl.X + 72 * d;
      pt1.Y = tl.Y + 10 * d;
      // Two bars 3 d wide hang 10 d below the top edge, at 72 d and 80 d. They are 60 d and 50 d
      // long.
      Rectangle2D rect1 = new Rectangle2D(pt1.X, pt1.Y, 3 * d, 60 * d);
      pt1.X = tl.X + 80 * d;
      pt1.Y = tl.Y + 10 * d;
      Rectangle2D rect2 = new Rectangle2D(pt1.X, pt1.Y, 3 * d, 50 * d);

      pt1.X = tl.X + 68 * d + 7.5 * d;
      pt1.Y = tl.Y + 5 * d;

      TransformOperationQueue tQueue = new TransformOperationQueue();
      // The whole vibrator is rotated 56 degrees about (75.5 d, 5 d). It is then shifted -2 d
      // across and 4 s down, using the same millimetre-to-centimetre scaling as the spray.
      tQueue.Enqueue(new TransformRotate(new Angle(56.0, AngleUnitType.Degree), pt1));
      tQueue.Enqueue(new TransformTranslate(new Point2D(-2 / 10.0 * d.Millimeter, 4 / 10.0 * s.Millimeter, MeasurementUnitType.Centimeter)));

      // Each shape is transformed once for the fill and again for the outline. Fill comes first so
      // the outline stays visible on top.
      Rendering.FillGeometryPrimitive(engine, rect1.Transform(tQueue));
      Rendering.DrawGeometryPrimitive(engine, rect1.Transform(tQueue));

      Rendering.FillGeometryPrimitive(engine, rect2.Transform(tQueue));
      Rendering.DrawGeometryPrimitive(engine, rect2.Transform(tQueue));

      Rendering.FillGeometryPrimitive(engine, spline.Transform(tQueue));
      Rendering.DrawGeometryPrimitive(engine, spline.Transform(tQueue));
    }

    private void DrawTop(IRenderEngine engine, Point2D tl, Point2D tr, MeasurementUnit d, MeasurementUnit s)
    {

      Point2D pt1 = new Point2D();
      Point2D pt2 = new Point2D();
      Polyspline spline = new Polyspline();
      Line line = new Line();

      // Open outline of the feed hopper and top deck. It runs through (0, 28 s), (5 d, 28 s), (64
      // d, 5 s), (80 d, 28 s), (100 d, 33 s) and down to (100 d, 48 s). It is filled as well as
      // stroked.
      pt1.X = tl.X;
      pt1.Y = tl.Y + 28 * s;
      pt2.X = tl.X + 5 * d;
      pt2.Y = pt1.Y;
      line = new Line(pt1, pt2);
      spline.AddToTail(line);

      pt1 = pt2;
      pt2.X = tl.X + 64 * d;
      pt2.Y = tl.Y + 5 * s;
      line = new Line(pt1, pt2);
      spline.AddToTail(line);

      pt1 = pt2;
      pt2.X = pt1.X + 16 * d;
      pt2.Y = pt1.Y + 23 * s;
      line = new Line(pt1, pt2);
      spline.AddToTail(line);

      pt1 = pt2;
      pt2.X = tl.X + 100 * d;
      pt2.Y = tl.Y + 33 * s;
      line = new Line(pt1, pt2);
      spline.AddToTail(line);

      pt1 = pt2;
      pt2.X = pt1.X;
      pt2.Y = pt1.Y + 15 * s;
      line = new Line(pt1, pt2);
      spline.AddToTail(line);

      Rendering.FillGeometryPrimitive(engine, spline);
      Rendering.DrawGeometryPrimitive(engine, spline);
    }

    private void DrawScreenDeck(IRenderEngine engine, Point2D tl, Point2D tr, MeasurementUnit d, MeasurementUnit s)
    {
      Point2D pt1 = new Point2D();
      Point2D pt2 = new Point2D();
      Line line = new Line();

      // The two deck lines both drop 8 s over 90 d. The top deck starts at 32 s and the lower deck
      // at 38 s, so they run parallel and 6 s apart.
      pt1.X = tl.X + 0 * d;
      pt1.Y = tl.Y + 32 * s;
      pt2.X = tl.X + 90 * d;
      pt2.Y = tl.Y + 40 * s;
      line = new Line(pt1, pt2);
      Rendering.DrawGeometryPrimitive(engine, line);

      pt1.X = tl.X + 0 * d;
      pt1.Y = tl.Y + 38 * s;
      pt2.X = tl.X + 90 * d;
      pt2.Y = tl.Y + 46 * s;
      line = new Line(pt1, pt2);
      Rendering.DrawGeometryPrimitive(engine, line);
    }

    private void DrawBody(IRenderEngine engine, Point2D tl, Point2D tr, MeasurementUnit d, MeasurementUnit s)
    {
      Point2D pt1 = new Point2D();
      Point2D pt2 = new Point2D();
      Line line = new Line();
      Polyspline spline = new Polyspline();

      // Closed frame through (0, 45 s), (90 d, 53 s), (90 d, 36 s), (0, 28 s), (0, 32 s) and back
      // to (0, 45 s). CloseFigure makes the fill a single shape.
      pt1.X = tl.X + 0 * d;
      pt1.Y = tl.Y + 45 * s;
      pt2.X = tl.X + 90 * d;
      pt2.Y = tl.Y + 53 * s;
      line = new Line(pt1, pt2);
      spline.AddToTail(line);

      pt1 = pt2;
      pt2.X = pt1.X;
      pt2.Y = pt1.Y - 17 * s;
      line = new Line(pt1, pt2);
      spline.AddToTail(line);

      pt1 = pt2;
      pt2.X = tl.X;
      pt2.Y = tl.Y + 28 * s;
      line = new Line(pt1, pt2);
      spline.AddToTail(line);

      pt1 = pt2;
      pt2.X = tl.X + 0 * d;
      pt2.Y = tl.Y + 32 * s;
      line = new Line(pt1, pt2);
      spline.AddToTail(line);

      pt1 = pt2;
      pt2.X = tl.X + 0 * d;
      pt2.Y = tl.Y + 45 * s;
      line = new Line(pt1, pt2);
      spline.AddToTail(line);
      spline.CloseFigure();

      Rendering.FillGeometryPrimitive(engine, spline);
      Rendering.DrawGeometryPrimitive(engine, spline);
    }

    private void DrawUndersizeChute(IRenderEngine engine, Point2D tl, Point2D tr, MeasurementUnit d, MeasurementUnit s)
    {
      Point2D pt1 = new Point2D();
      Point2D pt2 = new Point2D();
      Line line = new Line();
      Polyspline spline = new Polyspline();

      // Closed chute through (0, 45 s), (60 d, 60 s), (72 d, 60 s), (90 d, 53 s) and (0, 44 s).
      // Its flat bottom at 60 s sits on the bottom edge of the bounding rectangle.
      pt1.X = tl.X + 0 * d;
      pt1.Y = tl.Y + 45 * s;
      pt2.X = tl.X + 60 * d;
      pt2.Y = tl.Y + 60 * s;
      line = new Line(pt1, pt2);
      spline.AddToTail(line);

      pt1 = pt2;
      pt2.X = pt1.X + 12 * d;
      pt2.Y = tl.Y + 60 * s;
      line = new Line(pt1, pt2);
      spline.AddToTail(line);

      pt1 = pt2;
      pt2.X = pt1.X + 18 * d;
      pt2.Y = pt1.Y - 7 * s;
      line = new Line(pt1, pt2);
      spline.AddToTail(line);

      pt1 = pt2;
      pt2.X = pt1.X - 90 * d;
      pt2.Y = tl.Y + 44 * s;
      line = new Line(pt1, pt2);
      spline.AddToTail(line);
      spline.CloseFigure();

      Rendering.FillGeometryPrimitive(engine, spline);
      Rendering.DrawGeometryPrimitive(engine, spline);
    }

    protected override void OnAddToDiagram(Document document)
    {
      base.OnAddToDiagram(document);

      // The renames turn the base outlets into Undersize and LowerDeck. Together with the added
      // TopDeck, the screen then has three product outlets.
      ReplaceConnectionPointName("Outlet", "Undersize");
      ReplaceConnectionPointName("Oversize", "LowerDeck");
      // TopDeck is added only when neither this point object nor any point named "TopDeck" is
      // present. This stops a second one appearing when the element is added again.
      if (!ConnectionPoints.Contains(outputT))
      {
        if (!ConnectionPoints.Contains("TopDeck"))
        {
          ConnectionPoints.Add(outputT);
        }
      }

      // Positions are set before coloring, so the new and renamed points are already placed.
      PositionConnectionPoints();
      ColorAllConnectionPoints();
    }

    #endregion

    #region IProcessUnit
    [Browsable(false)]
    public override string FriendlyProcessName
    {
      get { return "Double Deck Screen"; }
    }

    [Browsable(false)]
    public override string FriendlyFullProcessName
    {
      get { return "Double Deck Screen"; }
    }

    [Browsable(false)]
    public override string EquipmentCode
    {
      // Short code reported as this equipment's identifier.
      get { return "SCV"; }
    }
    #endregion

    #region IConnectable

    protected override void PositionConnectionPoints()
    {
      // Without an Inlet nothing is positioned, and any "Wash" point is left in place.
      if (!ConnectionPoints.Contains("Inlet"))
        return;
      // "Wash" is removed every time the points are positioned. "Wash Water" is a separate name
      // and is kept and placed below.
      if (ConnectionPoints.Contains("Wash"))
      {
        ConnectionPoints.Remove(ConnectionPoints["Wash"]);
      }

      if (DrawAsBlock)
      {
        PositionConnectionPointsDrawAsABlock();
        return;
      }

      // One offset is reused for every port. Each branch sets both X and Y, so no value carries
      // over.
      Point2D offset = new Point2D();

      if (ConnectionPoints.Contains("Inlet"))
      {
        offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.00;
        // Offsets use the drawing's 100 by 60 grid. The inlet sits 26 of 60 steps down from the
        // top-left corner, which is 5.2 mm at the default 1.2 cm height.
        offset.Y = BoundingRectangle.Height / 60.0 * 26.0;
        ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.TopLeft;
        ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
      }

      if (ConnectionPoints.Contains("TopDeck"))
      {
        // From the upper-right corner, 2.5 steps left and 50 steps down. At the default size that
        // is 0.5 mm left and 10 mm down.
        offset.X = -BoundingRectangle.Width / 100.0 * 2.5;
        offset.Y = BoundingRectangle.Height / 60.0 * 50.0;
        ConnectionPoints["TopDeck"].PositionType = ElementPointPositionType.UpperRight;
        ConnectionPoints["TopDeck"].Offset = (Point2DExtended)(offset);
        ConnectionPoints["TopDeck"].Product = "Vibrating Screen TopDeck Product";
      }

      if (ConnectionPoints.Contains("LowerDeck"))
      {
        offset.X = -BoundingRectangle.Width / 100.0 * 7.5;
        // 60 of 60 steps puts the lower-deck outlet level with the bottom edge, 7.5 steps left of
        // the right side.
        offset.Y = BoundingRectangle.Height / 60.0 * 60.0;
        ConnectionPoints["LowerDeck"].PositionType = ElementPointPositionType.UpperRight;
        ConnectionPoints["LowerDeck"].Offset = (Point2DExtended)(offset);
        ConnectionPoints["LowerDeck"].Product = "Vibrating Screen LowerDeck Product";

        if (ConnectionPoints.Contains("Undersize"))
        {
          // Undersize is placed only when LowerDeck exists. It sits 0.667 of the width from the
          // left, which is 1.334 cm at the default 2 cm, and one full height span from the top.
          offset.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.667;
          offset.Y = -(BoundingRectangle.Top - BoundingRectangle.Bottom) * 1.00;
          ConnectionPoints["Undersize"].PositionType = ElementPointPositionType.TopLeft;
          ConnectionPoints["Undersize"].Offset = (Point2DExtended)(offset);
          ConnectionPoints["Undersize"].Product = "Vibrating Screen Undersize";
        }
      }

      if (ConnectionPoints.Contains("Wash Water"))
      {
        // Wash Water is placed 17 steps across and 10 steps down from the top-left corner.
        offset.X = BoundingRectangle.Width / 100.0 * 17.0;
        offset.Y = BoundingRectangle.Height / 60.0 * 10.0;
        ConnectionPoints["Wash Water"].PositionType = ElementPointPositionType.TopLeft;
        ConnectionPoints["Wash Water"].Offset = (Point2DExtended)(offset);
      }
    }

    public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
    {
      base.XmlProcessUnit(node, doc);
      CycadXml cycadXml = new CycadXml();
      XmlNode xmlNodeParameterList = node.SelectSingleNode("ParameterList");
      // The four names written here are the ones XmlProcessUnitResults looks for. The match there
      // ignores case, so "TopDeck" and "Topdeck" are treated as the same.
      cycadXml.AppendXmlParameterNode(xmlNodeParameterList, "TopDeck Moisture", MoistureInOversize.Percentage, "");
      cycadXml.AppendXmlParameterNode(xmlNodeParameterList, "TopDeck Fraction", Oversize.Percentage, "");

      cycadXml.AppendXmlParameterNode(xmlNodeParameterList, "LowerDeck Moisture", overLowerSizeMoisture.Percentage, "");
      cycadXml.AppendXmlParameterNode(xmlNodeParameterList, "LowerDeck Fraction", overLowerSizeFraction.Percentage, "");
    }

    protected override void OnMouseHover(DiagramMouseEventArgs e)
    {
      base.OnMouseHover(e);
    }

    public override void XmlProcessUnitResults(XmlNode nodeP)
    {
      base.XmlProcessUnitResults(nodeP);
      int significantDigits = 4;
      // With 4 digits this builds "{0:f4}". InnerText is a string, and a string argument ignores
      // the f4 specifier, so each percentage gets the text as read.
      string format = "{0:f" + significantDigits.ToString() + "}";

      XmlNode nodeParameterList = nodeP.SelectSingleNode("ParameterList");
      // With no ParameterList node, the results call only runs the base step and leaves all four
      // values unchanged.
      if (nodeParameterList != null)
      {
        XmlNodeList xmlNodes = nodeParameterList.ChildNodes;
        if (xmlNodes != null)
        {
          for (int i = 0; i < xmlNodes.Count; i++)
          {
            XmlNode node = xmlNodes.Item(i);
            XmlNode nodeName = node.SelectSingleNode("Name");
            XmlNode nodeValue = node.SelectSingleNode("Value");
            // Every child is tested against all four names. A name that appears twice is applied
            // twice, and the last value wins.
            if ((nodeName != null) && string.Equals(nodeName.InnerText, "Topdeck Moisture", StringComparison.OrdinalIgnoreCase))
            {
              MoistureInOversize.Percentage = string.Format(format, nodeValue.InnerText);
            }
            if ((nodeName != null) && string.Equals(nodeName.InnerText, "Topdeck Fraction", StringComparison.OrdinalIgnoreCase))
            {
              Oversize.Percentage = string.Format(format, nodeValue.InnerText);
            }
            if ((nodeName != null) && string.Equals(nodeName.InnerText, "Lowerdeck Moisture", StringComparison.OrdinalIgnoreCase))
            {
              overLowerSizeMoisture.Percentage = string.Format(format, nodeValue.InnerText);
            }
            if ((nodeName != null) && string.Equals(nodeName.InnerText, "Lowerdeck Fraction", StringComparison.OrdinalIgnoreCase))
            {
              overLowerSizeFraction.Percentage = string.Format(format, nodeValue.InnerText);
            }
          }
        }
      }
    }

    #endregion
  }
}
