/*
 * Defines a jaw crusher diagram element created 1.0 m wide by 1.35 m tall, with a block-and-symbol
 * drawing selection and a picture made from an image loaded through the shared image provider.
 * Serialization writes only a version stamp after the base data, and cloning goes straight to the
 * base. DrawShape renders only the base drawing. Adding the element to a diagram restores its size
 * and then places the inlet at the top and the outlet at the bottom, or leaves placement to the
 * block helper when the element is drawn as a block.
 */
using System;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorneNor.ImageProvider;
using ValleDex;

namespace ZenleTor
{
    [CustomElementType("JALTELINCrusherJawImage1", "Morgan", "JALTELIN Library")]
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    internal class JALTELINCrusherJawImage1 : JALTELINCrusherBase
    {
        /// <summary>
        /// Holds the instance returned by ImageProvider.GetInstance, which the constructor uses to
        /// fetch the jaw crusher image.
        /// </summary>
        private ImageProvider _imageProvider;

        public JALTELINCrusherJawImage1()
        {
            // Size comes first because the picture below takes its bounds from BoundingRectangle.
            Size = new Size2D(new MeasurementUnit(1d, MeasurementUnitType.Meter), new MeasurementUnit(1.35, MeasurementUnitType.Meter));
            DrawingSelection = eDrawingSelection.BlockAndSymbol;
            _imageProvider = ImageProvider.GetInstance;
            var image = _imageProvider.GetImage("JALTELIN_Jaw_Crusher.jpg");
            ElePicture = new ElementPicture(new ImageDescriptor(image), BoundingRectangle);
        }
        /// <summary>
        /// Deserialization constructor; the base constructor that takes the archive does all the
        /// restoring.
        /// </summary>
        [Description("Constructor.")]
        protected JALTELINCrusherJawImage1(StructuredDeserializationArchive archive)
      : base(archive)
        {
        }

        /// <summary>Serializes the object info part for the element.</summary>
        /// <param name="archive">The archive where the object's data are serialized to.</param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 8);
        }

        /// <summary>Deserializes the object info part for the element.</summary>
        /// <param name="archive">The archive where the object's data are deserialized from.</param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            // Reads in the order SerializeObjectInfo wrote: base data, then the version stamp.
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 8);
        }

        /// <summary>Performs the actual copying.</summary>
        /// <remarks>Do NOT call this method directly. Instead, call Clone.</remarks>
        /// <param name="shallowCopy">Another object that will receive the data from this object.</param>
        /// <param name="resetNontransferableData">True, if the non transferable data should be reset.</param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // The class has no cloned fields of its own, so the base copy is the full transfer.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }


        protected override void DrawShape(IRenderEngine engine)
        {
            // Only the base drawing is rendered; DrawSymbol is not called from here.
            base.DrawShape(engine);
        }

        /// <summary>
        /// Builds a line-art symbol inside the bounds: a centered circle at the top, a four-sided
        /// body whose sides slant inward, a horizontal line across the top, and a base on a
        /// full-width plinth.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D topLeft = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            var width = new MeasurementUnit();
            width = BoundingRectangle.Width;
            var height = BoundingRectangle.Height;
            var startPoint = new Point2D();
            var endPoint = new Point2D();
            var polyspline = new Polyspline();
            var line = new Line();
            // Base: half the width and a sixteenth of the height, centered on the bottom; at 1.0 m
            // by 1.35 m it is 0.5 m wide and about 0.084 m tall.
            var baseWidth = width * 0.5;
            var baseHeight = height / 16.0;
            var baseRectangle = new Rectangle2D(
            BoundingRectangle.Center.X - baseWidth / 2.0, BoundingRectangle.Bottom - baseHeight,
            baseWidth, baseHeight);
            var plinthWidth = width;
            var plinthHeight = height / 16.0;
            // Center.X minus half the width equals the left edge, so the full-width plinth starts
            // at the left side and rests on the base.
            var plinthRectangle = new Rectangle2D(BoundingRectangle.Center.X - baseWidth,
                BoundingRectangle.Bottom - baseHeight - plinthHeight, plinthWidth, plinthHeight);
            // Circle with a diameter of half the width, centered and touching the top; 0.5 m
            // across at the default size.
            var arc = new Arc(new Rectangle2D(BoundingRectangle.Center.X - width / 4.0, BoundingRectangle.Top, width / 2.0, width / 2.0), 0.0f, 360f);
            Rendering.DrawGeometryPrimitive(engine, arc);
            Rendering.FillGeometryPrimitive(engine, arc);
            // Left side: from an eighth of the width inside the left edge at the plinth top, up to
            // the left edge half the base width below the top.
            startPoint.X = topLeft.X + width / 8.0;
            startPoint.Y = BoundingRectangle.Bottom - baseHeight - plinthHeight;
            endPoint.X = topLeft.X;
            endPoint.Y = topLeft.Y + baseWidth / 2.0;
            line = new Line(startPoint, endPoint);
            polyspline.AddToTail(line);
            startPoint.X = topLeft.X;
            startPoint.Y = topLeft.Y + baseWidth / 4.0;
            endPoint.X = topLeft.X + width;
            endPoint.Y = topLeft.Y + baseWidth / 4.0;
            line = new Line(startPoint, endPoint);
            polyspline.AddToTail(line);
            startPoint.X = topLeft.X + width;
            startPoint.Y = topLeft.Y + baseWidth / 2.0;
            endPoint.X = topLeft.X + width - width / 8.0;
            endPoint.Y = BoundingRectangle.Bottom - baseHeight - plinthHeight;
            line = new Line(startPoint, endPoint);
            polyspline.AddToTail(line);
            // endPoint keeps the right side's lower end, so this line closes the body along the
            // plinth top.
            startPoint.X = topLeft.X + width / 8.0;
            startPoint.Y = BoundingRectangle.Bottom - baseHeight - plinthHeight;
            line = new Line(startPoint, endPoint);
            polyspline.AddToTail(line);
            Rendering.FillGeometryPrimitive(engine, polyspline);
            Rendering.DrawGeometryPrimitive(engine, polyspline);
            polyspline.CloseFigure();

              // The outline weight is scaled by 1.5, but the unit is always set to millimeters
              // whatever the original unit was, so a weight of 0.5 gives 0.75 mm. The style is set
              // on the engine for the base and plinth, then disposed.
              using (var thickStyle = new Style())
              {
                Style.CopyValue(thickStyle);
                var weight = Style.OutlineProperties.Weight;
                var thickWeight = new MeasurementUnit(1.5 * weight.Weight.Value, MeasurementUnitType.Millimeter);
                thickStyle.OutlineProperties.Weight = new LineWeight(thickWeight);
                engine.Graphics.SetStyle(thickStyle);
                Rendering.DrawGeometryPrimitive(engine, baseRectangle);
                Rendering.FillGeometryPrimitive(engine, baseRectangle);
                Rendering.DrawGeometryPrimitive(engine, plinthRectangle);
                Rendering.FillGeometryPrimitive(engine, plinthRectangle);
              }
	}

    protected override void OnAddToDiagram(Document document)
    {
      base.OnAddToDiagram(document);
      // Restores the 1.0 m by 1.35 m size after the base call, so connection points are placed
      // against those bounds.
      Size = new Size2D(new MeasurementUnit(1.0, MeasurementUnitType.Meter), new MeasurementUnit(1.35, MeasurementUnitType.Meter));
      PositionConnectionPoints();
    }
    protected override void PositionConnectionPoints()
    {
      // If there is no Inlet point, nothing is positioned, including any Outlet point.
      if (!ConnectionPoints.Contains("Inlet"))
        return;
      if (DrawAsBlock)
      {
        PositionConnectionPointsDrawAsABlock();
      }
      else
      {
        var offset = new Point2D();
         // Both offset parts are zero (a width times 0.0, and Top minus Top), placing the inlet
         // exactly at the top entry position.
         if (ConnectionPoints.Contains("Inlet"))
        {
          offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
          offset.Y = BoundingRectangle.Top - BoundingRectangle.Top;
          ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.TopIn;
          ConnectionPoints["Inlet"].Offset = offset;
        }
        if (!ConnectionPoints.Contains("Outlet"))
          return;
        // Both parts are multiplied by 0.0, so the outlet sits exactly at the bottom exit
        // position.
        offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
        offset.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.0;
        ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.BottomOut;
        ConnectionPoints["Outlet"].Offset = offset;
      }
    }
  }
}
