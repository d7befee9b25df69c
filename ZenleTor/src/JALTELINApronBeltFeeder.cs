/*
 * Defines an apron belt feeder diagram element for the JALTELIN library, built on the process base
 * class, with one editable setting for the number of units. The constructor sets a 1.8 by 2.7 inch
 * footprint and loads a picture from the shared image provider. OnAddToDiagram replaces that with
 * 2.0 by 2.7 inches and then places and colors the connection points. DrawShape draws a vector
 * symbol only when the selection is Standard and then calls the base. The unit count is written
 * after a version stamp and read back only from archives stamped later than 1.0.0.1.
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
   /// Implements JALTELINApronBeltFeeder.  It represents one generic way of processing.
   /// </summary>
   /// 
   [CustomElementType("JALTELIN Apron Belt Feeder", "Rowan", "JALTELIN Library")]
   [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
   public class JALTELINApronBeltFeeder : JALTELINProcessBase
   {
      /// <summary>
      /// Shared instance taken from ImageProvider.GetInstance; the constructor uses it to load the
      /// symbol picture.
      /// </summary>
      private ImageProvider _imageProvider;

      /// <summary>
      /// The short name shown for the process; the full name at FriendlyFullProcessName adds the
      /// word Belt. Both are hidden from the property grid.
      /// </summary>
      [Browsable(false)]
      public override string FriendlyProcessName
      {
         get
         {
            return "Apron Feeder";
         }
      }

      [Browsable(false)]
      public override string FriendlyFullProcessName
      {
         get
         {
            {
               return "Apron Belt Feeder";
            }
         }
      }

      /// <summary>
      /// Fixed equipment code for this element type, hidden from the property grid.
      /// </summary>
      [Browsable(false)]
      public override string EquipmentCode
      {
         get
         {
            return "ABF";
         }
      }

      /// <summary>
      /// Count of feeder units, 1 by default. Field initializers run for both constructors, so when
      /// an archive holds no count the value stays at 1.
      /// </summary>
      int number_of_units = 1;
      /// <summary>
      /// Constructor.
      /// </summary>


      public JALTELINApronBeltFeeder()
      {
         // The starting footprint is 1.8 inches wide by 2.7 inches high; the symbol's proportions
         // are fractions of the bounding rectangle.
         this.Size = new Size2D(new MeasurementUnit(1.8, MeasurementUnitType.Inch), new MeasurementUnit(2.7, MeasurementUnitType.Inch));
         // With BlockAndDetailed, DrawShape leaves out the vector symbol until the selection is
         // Standard.
         this.DrawingSelection = eDrawingSelection.BlockAndDetailed;
         this._imageProvider = ImageProvider.GetInstance;
         System.Drawing.Image symbol_image = _imageProvider.GetImage("JALTELIN_ApronBeltFeeder.png");
         // The loaded picture is fitted to the current BoundingRectangle at a scale of 1.0.
         this.ElePicture = new Picture(new ImageDescriptor(symbol_image), BoundingRectangle, 1.0f);
      }

      /// <summary>
      /// Deserialization constructor.
      /// (Description inherited from DynamicTextLabel.)
      /// </summary>
      /// <param name="archive">Deserialization info.</param>
      [Description("Constructor.")]
      protected JALTELINApronBeltFeeder(StructuredDeserializationArchive archive)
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
         archive.WriteVersion(1, 0, 0, 2);
         // The count is written right after the version stamp, so DeserializeObjectInfo must read
         // it at the same position.
         archive.Write(number_of_units);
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
         int version = archive.ReadVersion(1, 0, 0, 2);
         if (version > DottedVersion.BuildVersion(1, 0, 0, 1))
         {
            number_of_units = archive.ReadInt32();
         }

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
      /// Shown in the property grid under Feeder Parameters. The setter has no range check, so zero
      /// or negative counts are stored as given.
      /// </summary>
      [Category("Feeder Parameters")]
      [Description("Number of units.")]
      [CycadJALTELINElement]
      public int NumberOfApronBeltFeeders
      {
         get
         {
            return number_of_units;
         }
         set
         {
            // Change events fire only on a real change; setting 3 when the value is already 3
            // raises neither event.
            if (number_of_units != value)
            {
               // The changing event is raised before the field is written and the changed event
               // after it, so listeners see the old value first and then the new one.
               RaisePropertyChangingEvent("NumberOfApronBeltFeeders");
               number_of_units = value;
               RaisePropertyChangedEvent("NumberOfApronBeltFeeders");
            }

         }
      }

      /// <summary>
      /// Implementation of IHasRenderableRepresentation.DrawShape.
      /// </summary>
      /// <param name="engine">The engine to draw onto.</param>

      protected override void DrawShape(IRenderEngine engine)
      {
         // The symbol is drawn first, and base.DrawShape then draws over it.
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
         // Origin is the top-left corner; the points below are measured from it or from the bottom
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

         // After OnAddToDiagram sets 2.0 by 2.7 inches, half the width is 1.0 in and each bar is
         // 2.7 / 16 = 0.16875 in high.
         MeasurementUnit SmallRectangleWidth = width * 0.5;
         MeasurementUnit SmallRectangleHeight = height / 16.0f;

         // The lower bar is centered on the bottom edge, spanning CenterX − 0.5 to CenterX + 0.5.
         Rectangle2D SmallRectangle_1 = new Rectangle2D(BoundingRectangle.Center.X - (SmallRectangleWidth / 2.0), BoundingRectangle.Bottom - SmallRectangleHeight, SmallRectangleWidth, SmallRectangleHeight);

         MeasurementUnit SmallRectangleWidth_2 = width;
         MeasurementUnit SmallRectangleHeight_2 = height / 16.0f;

         // Subtracting the full half width from CenterX puts this bar's left edge on the box's
         // left side, so it spans the whole 2.0 in width directly above the lower bar.
         Rectangle2D SmallRectangle_2 = new Rectangle2D(BoundingRectangle.Center.X - (SmallRectangleWidth / 1.0), BoundingRectangle.Bottom - SmallRectangleHeight - SmallRectangleHeight_2, SmallRectangleWidth_2, SmallRectangleHeight_2);

         // A complete circle inside a square of side width/2, centered horizontally and touching
         // the top edge, is 1.0 in across at 2.0 in wide. It is outlined, then filled.
         Arc arc = new Arc(new Rectangle2D(BoundingRectangle.Center.X - (width / 4.0), BoundingRectangle.Top, width / 2.0, width / 2.0), 0, 360);
         IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, arc);
         IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, arc);


         MeasurementUnit a = width * 0.75;
         MeasurementUnit b = height - SmallRectangleHeight - SmallRectangleHeight_2 - SmallRectangleWidth / 3.0f;

         // The left leg runs from width/8 (0.25 in) in from the left edge, on top of the upper
         // bar, to the left edge 0.5 in below the top.
         point1.X = origin.X + width / 8.0;
         point1.Y = BoundingRectangle.Bottom - SmallRectangleHeight - SmallRectangleHeight_2;
         point2.X = origin.X;
         point2.Y = origin.Y + (SmallRectangleWidth / 2.0);
         line = new Line(point1, point2);

         poly_spline.AddToTail(line);

         // A horizontal line across the full width, width/4 (0.25 in) below the top.
         point1.X = origin.X;
         point1.Y = origin.Y + (SmallRectangleWidth / 4.0);
         point2.X = origin.X + width;
         point2.Y = origin.Y + (SmallRectangleWidth / 4.0);
         line = new Line(point1, point2);
         poly_spline.AddToTail(line);


         // The right leg mirrors the left one and ends 0.25 in in from the right edge at the same
         // height as the left foot.
         point1.X = origin.X + width;
         point1.Y = origin.Y + (SmallRectangleWidth / 2.0);
         point2.X = origin.X + width - width / 8.0;
         point2.Y = BoundingRectangle.Bottom - SmallRectangleHeight - SmallRectangleHeight_2;
         line = new Line(point1, point2);
         poly_spline.AddToTail(line);

         point1.X = origin.X + width - width / 8.0;
         point1.Y = BoundingRectangle.Bottom - SmallRectangleHeight - SmallRectangleHeight_2;

         // The base segment joins the left foot to point2, which still holds the right foot from
         // the right leg.
         point1.X = origin.X + width / 8.0;
         point1.Y = BoundingRectangle.Bottom - SmallRectangleHeight - SmallRectangleHeight_2;
         line = new Line(point1, point2);
         poly_spline.AddToTail(line);

         // The outline shape is filled, then stroked, with the style in effect before the heavier
         // outline is set.
         IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, poly_spline);
         IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, poly_spline);
         poly_spline.CloseFigure();

         // Save & change graph paper.
         using (Style saveStyle = new Style())
         {
            Style.CopyValue(saveStyle);
            LineWeight outline_weight = this.Style.OutlineProperties.Weight;
            // The outline weight becomes 1.5 times the element's own in the same unit; for
            // example, 2 pt becomes 3 pt.
            MeasurementUnit newWeight = new MeasurementUnit(1.5 * outline_weight.Weight.Value, outline_weight.Weight.UnitType);
            saveStyle.OutlineProperties.Weight = new LineWeight(newWeight);
            // Only the two bars drawn after this call use the heavier outline; saveStyle is
            // disposed when the using block ends.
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
         // The base runs first, then AssignPaternity, which deserialization also calls.
         base.OnAddToDiagram(document);

         AssignPaternity();

         // The footprint is set to 2.0 by 2.7 inches before PositionConnectionPoints, which reads
         // BoundingRectangle.
         Size = new Size2D(new MeasurementUnit(2.0, MeasurementUnitType.Inch), new MeasurementUnit(2.7, MeasurementUnitType.Inch));

         PositionConnectionPoints();
         ColorAllConnectionPoints();
         EquipmentTagAndPosition.Position = eEquipmentTagPosition.TopCenter;
      }



      /// <summary>
      /// Overrridable implementation of PositionConnectionPoints.
      /// </summary>
      /// 

      protected override void PositionConnectionPoints()
      {
         // The whole placement depends on an Inlet point existing; if there is none, the Outlet is
         // not positioned either.
         if (ConnectionPoints.Contains("Inlet"))
         {
            if (DrawAsBlock == true)
            {
               // In block mode, placement is left to the base class.
               base.PositionConnectionPointsDrawAsABlock();
            }
            else
            {
               Point2D point = new Point2D();

               if (ConnectionPoints.Contains("Inlet"))
               {
                  // Both offsets evaluate to zero, so the inlet sits exactly on the top-right
                  // anchor.
                  point.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                  point.Y = BoundingRectangle.Top - BoundingRectangle.Top;
                  ((ElementPoint)ConnectionPoints["Inlet"]).PositionType = ElementPointPositionType.TopRight;
                  ((ElementPoint)ConnectionPoints["Inlet"]).Offset = (Point2DExtended)(point);

               }

               if (ConnectionPoints.Contains("Outlet"))
               {
                  // Both offsets are zero here too, which places the outlet on the bottom-right
                  // anchor; the same point object is reused from the inlet step.
                  point.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                  point.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.0;
                  ((ElementPoint)ConnectionPoints["Outlet"]).PositionType = ElementPointPositionType.BottomRight;
                  ((ElementPoint)ConnectionPoints["Outlet"]).Offset = (Point2DExtended)(point);
                  // The outlet also carries a fixed product label for its discharge.
                  ConnectionPoints["Outlet"].Product = "Belt Feeder Discharge";
               }
            }
         }
      }
   }
}
