/*
 * Defines a sizer diagram element for the JALTELIN library, built on the crusher base class. The
 * constructor sets a 2.7 by 2.0 inch footprint and loads a picture from the shared image provider.
 * OnAddToDiagram sets that size again and then places and colors the connection points. DrawShape
 * adds a vector symbol of a circle, a hopper outline and two base bars only when the drawing
 * selection is Standard, and then lets the base class draw. Serialization adds only a version
 * stamp after the base data, and both loading and adding to a diagram call AssignPaternity.
 */
namespace ZenleTor
{
using System;
using System.ComponentModel;

using ValleDex;
using DorneNor.ImageProvider;
using DorvoTec;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;
using System.Linq;
using ZenleTor;

   /// <summary>
   /// Implements JALTELINAbonSizer.  It represents one generic way of processing.
   /// </summary>
   /// 
[CustomElementType("JALTELIN Abon Sizer", "Rowan", "JALTELIN Library")]
[TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
public class JALTELINAbonSizer : JALTELINCrusherBase
{
   /// <summary>
   /// Shared instance taken from ImageProvider.GetInstance; the constructor uses it to fetch the
   /// symbol picture.
   /// </summary>
   private ImageProvider _imageProvider;

   /// <summary>
   /// Browsable(false) keeps this fixed name out of the property grid; the short and full names are
   /// the same string for this element.
   /// </summary>
   [Browsable(false)]
   public override string FriendlyProcessName
   {
      get
      {
         return "Abon Sizer";
      }
   }

   [Browsable(false)]
   public override string FriendlyFullProcessName
   {
      get
      {
         {
            return "Abon Sizer";
         }
      }
   }

   /// <summary>
   /// Fixed equipment code for this element type, also hidden from the property grid.
   /// </summary>
   [Browsable(false)]
   public override string EquipmentCode
   {
      get
      {
         return "SZA";
      }
   }

   /// <summary>
   /// Constructor.
   /// </summary>
   public JALTELINAbonSizer()
   {
      // The default footprint is 2.7 inches wide by 2.0 inches high; every proportion in
      // DrawSymbol is a fraction of the bounding rectangle.
      this.Size = new Size2D(new MeasurementUnit(2.7, MeasurementUnitType.Inch), new MeasurementUnit(2.0, MeasurementUnitType.Inch));
      // With BlockAndDetailed, DrawShape skips the vector symbol until the selection is changed to
      // Standard.
      this.DrawingSelection = eDrawingSelection.BlockAndDetailed;
      this._imageProvider = ImageProvider.GetInstance;
      System.Drawing.Image symbol_image = _imageProvider.GetImage("JALTELIN_ABONSizer.png");
      // The picture is fitted to the current BoundingRectangle at a scale of 1.0.
      this.ElePicture = new Picture(new ImageDescriptor(symbol_image), BoundingRectangle, 1.0f);
   }

   /// <summary>
   /// Deserialization constructor.
   /// (Description inherited from DynamicTextLabel.)
   /// </summary>
   /// <param name="archive">Deserialization info.</param>
   [Description("Constructor.")]
   protected JALTELINAbonSizer(StructuredDeserializationArchive archive)
   : base(archive)
   {
   }

   /// <summary>
   /// Serializes the object info part for the element.
   /// </summary>
   /// <param name="archive">the archive to serialize to.</param>
   [Description("Serializes the object info part for the element.")]
   protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
   {
      // first serialize the base class
      base.SerializeObjectInfo(archive);

      // then the class itself
      archive.WriteVersion(1, 0, 0, 1);
   }

   /// <summary>
   /// Deserializes the object info part for the element.
   /// </summary>
   /// <param name="archive">the archive to deserialize from.</param>
   [Description("Deserializes the object info part for the element.")]
   protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
   {
      // first deserialize the base class
      base.DeserializeObjectInfo(archive);

      // then the class itself
      archive.ReadVersion(1, 0, 0, 1);
      
      // Add connection points
      AssignPaternity();
   }

   /// <summary>
   /// Adds no copying of its own and defers entirely to the base class.
   /// </summary>
   protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
   {
      // Clone parts
      base.CloneInternals(shallowCopy, resetNontransferableData);
   }

   /// <summary>
   /// Implementation of IHasRenderableRepresentation.DrawShape.
   /// </summary>
   /// <param name="engine">The engine to draw onto.</param>

   protected override void DrawShape(IRenderEngine engine)
   {
      // The symbol is drawn first and base.DrawShape second, so whatever the base draws lands on
      // top of it.
      if (DrawingSelection == eDrawingSelection.Standard)
         DrawSymbol(engine);
      base.DrawShape(engine);
}


      /// <summary>
      /// Draws custom shape for this type of process.(Description inherited from JALTELINProcessBase).
      /// </summary>
      /// <param name="engine">The engine to draw onto.</param>
   private void DrawSymbol(IRenderEngine engine)
   {
      // Origin is the top-left corner; every point below is an offset from it or from the bottom
      // edge.
      Point2D origin = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
      Point2D bounding_rectangle_top_right = new Point2D(this.BoundingRectangle.Right, this.BoundingRectangle.Top);

      MeasurementUnit width = new MeasurementUnit();
      width = BoundingRectangle.Width;
      MeasurementUnit height = BoundingRectangle.Height;

      Point2D point1 = new Point2D();
      Point2D point2 = new Point2D();

      Polyspline poly_spline = new Polyspline();
      Line line = new Line();

      // For the default 2.7 by 2.0 inch box, half the width is 1.35 in and each bar is 2.0 / 16 =
      // 0.125 in high.
      MeasurementUnit SmallRectangleWidth = width * 0.5;
      MeasurementUnit SmallRectangleHeight = height / 16.0f;

      // The lower bar is centered and sits on the bottom edge, running from CenterX − 0.675 to
      // CenterX + 0.675 with its top at Bottom − 0.125.
      Rectangle2D SmallRectangle_1 = new Rectangle2D(BoundingRectangle.Center.X - (SmallRectangleWidth / 2.0), BoundingRectangle.Bottom - SmallRectangleHeight, SmallRectangleWidth, SmallRectangleHeight);

      MeasurementUnit SmallRectangleWidth_2 = width;
      MeasurementUnit SmallRectangleHeight_2 = height / 16.0f;

      // Subtracting half the width from CenterX puts the upper bar's left edge on the left side of
      // the box, so it spans the full 2.7 in directly above the lower bar, with its top at Bottom
      // − 0.25.
      Rectangle2D SmallRectangle_2 = new Rectangle2D(BoundingRectangle.Center.X - (SmallRectangleWidth / 1.0), BoundingRectangle.Bottom - SmallRectangleHeight - SmallRectangleHeight_2, SmallRectangleWidth_2, SmallRectangleHeight_2);

      // A full 0 to 360 degree arc inside a square of side width/2, centered horizontally and
      // touching the top edge, gives a 1.35 in circle for the default size. It is outlined first
      // and then filled.
      Arc arc = new Arc(new Rectangle2D(BoundingRectangle.Center.X - (width / 4.0), BoundingRectangle.Top, width / 2.0, width / 2.0), 0, 360);
      IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, arc);
      IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, arc);


      MeasurementUnit a = width * 0.75;
      MeasurementUnit b = height - SmallRectangleHeight - SmallRectangleHeight_2 - SmallRectangleWidth / 3.0f;

      // The first segment runs from the left foot, width/8 (0.3375 in) in from the left edge and
      // resting on the upper bar, up to the left edge at 0.675 in below the top.
      point1.X = origin.X + width / 8.0;
      point1.Y = BoundingRectangle.Bottom - SmallRectangleHeight - SmallRectangleHeight_2;
      point2.X = origin.X;
      point2.Y = origin.Y + (SmallRectangleWidth / 2.0);
      line = new Line(point1, point2);

      poly_spline.AddToTail(line);

      // The second segment is a horizontal line across the full width, 0.3375 in below the top.
      point1.X = origin.X;
      point1.Y = origin.Y + (SmallRectangleWidth / 4.0);
      point2.X = origin.X + width;
      point2.Y = origin.Y + (SmallRectangleWidth / 4.0);
      line = new Line(point1, point2);
      poly_spline.AddToTail(line);


      // The third segment mirrors the first on the right side and ends at the right foot, width/8
      // in from the right edge.
      point1.X = origin.X + width;
      point1.Y = origin.Y + (SmallRectangleWidth / 2.0);
      point2.X = origin.X + width - width / 8.0;
      point2.Y = BoundingRectangle.Bottom - SmallRectangleHeight - SmallRectangleHeight_2;
      line = new Line(point1, point2);
      poly_spline.AddToTail(line);

      point1.X = origin.X + width - width / 8.0;
      point1.Y = BoundingRectangle.Bottom - SmallRectangleHeight - SmallRectangleHeight_2;

      // The closing segment runs along the feet line from the left foot to point2, which still
      // holds the right foot from the previous segment.
      point1.X = origin.X + width / 8.0;
      point1.Y = BoundingRectangle.Bottom - SmallRectangleHeight - SmallRectangleHeight_2;
      line = new Line(point1, point2);
      poly_spline.AddToTail(line);

      // The four segments are filled and then outlined with the style in effect before the heavier
      // outline below is set.
      IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, poly_spline);
      IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, poly_spline);
      poly_spline.CloseFigure();

      // Save & change graph paper.
      using (Style saveStyle = new Style())
      {
         Style.CopyValue(saveStyle);
         LineWeight outline_weight = this.Style.OutlineProperties.Weight;
         // The new weight is 1.5 times the element's outline weight in the same unit, so a 2 pt
         // outline becomes 3 pt.
         MeasurementUnit newWeight = new MeasurementUnit(1.5 * outline_weight.Weight.Value, outline_weight.Weight.UnitType);
         saveStyle.OutlineProperties.Weight = new LineWeight(newWeight);
         // The heavier style is set on the engine just before the two bars, so the bars are the
         // parts drawn with it. saveStyle is disposed when the using block ends.
         engine.Graphics.SetStyle(saveStyle);


         // Draw the rectangle
         IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, SmallRectangle_1);
         IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, SmallRectangle_1);

         // Draw the rectangle
         IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, SmallRectangle_2);
         IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, SmallRectangle_2);
      }
   }

   /// <summary>
   /// Implementation of IHasPFDPresentation.OnAddToDiagram.
   /// </summary>
   /// <param name="document">The document that owns the element.</param>
   protected override void OnAddToDiagram(Document document)
   {
      // Base setup runs first, then AssignPaternity, the same call that runs after
      // deserialization.
      base.OnAddToDiagram(document);

      AssignPaternity();

      // The default 2.7 by 2.0 inch footprint is set again before PositionConnectionPoints, which
      // reads BoundingRectangle.
      Size = new Size2D(new MeasurementUnit(2.7, MeasurementUnitType.Inch), new MeasurementUnit(2.0, MeasurementUnitType.Inch));

      PositionConnectionPoints();
      ColorAllConnectionPoints();
      EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
   }

   /// <summary>
   /// Overrridable implementation of PositionConnectionPoints.
   /// </summary>
   /// 

   protected override void PositionConnectionPoints()
   {
      // Nothing is positioned unless an Inlet point exists; without one, the Outlet is left
      // untouched as well.
      if (ConnectionPoints.Contains("Inlet"))
      {
         if (DrawAsBlock == true)
         {
            // In block mode the base class places the points and the corner placement below is
            // skipped.
            base.PositionConnectionPointsDrawAsABlock();
         }
         else
         {
            Point2D point = new Point2D();

            if (ConnectionPoints.Contains("Inlet"))
            {
               // Both offsets work out to zero (the width times 0.0, and Top minus Top), so the
               // inlet sits exactly on the top-left anchor.
               point.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
               point.Y = BoundingRectangle.Top - BoundingRectangle.Top;
               ((ElementPoint)ConnectionPoints["Inlet"]).PositionType = ElementPointPositionType.TopLeft;
               ((ElementPoint)ConnectionPoints["Inlet"]).Offset = (Point2DExtended)(point);

            }

            if (ConnectionPoints.Contains("Outlet"))
            {
               // Both offsets are zero again, which puts the outlet on the bottom-left anchor; the
               // same point object is reused from the inlet step.
               point.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
               point.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.0;
               ((ElementPoint)ConnectionPoints["Outlet"]).PositionType = ElementPointPositionType.BottomLeft;
               ((ElementPoint)ConnectionPoints["Outlet"]).Offset = (Point2DExtended)(point);
               // The outlet also receives a fixed product label.
               ConnectionPoints["Outlet"].Product = "Abon Sizer Product";
            }
         }
      }
   }
}
}
