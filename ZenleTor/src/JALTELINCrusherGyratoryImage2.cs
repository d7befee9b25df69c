/*
 * Defines a gyratory crusher diagram element. On creation it gets a fixed 2.0 m by 1.35 m size, a
 * block-and-symbol drawing selection and a picture built from an image fetched through the shared
 * image provider. Serialization adds only a version stamp after the base data, and cloning is left
 * entirely to the base. Rendering goes through DrawShape, which adds the line-art symbol from
 * DrawSymbol only under the standard drawing selection and then runs the base drawing. When the
 * element joins a diagram its size is set again and its inlet and outlet connection points are
 * placed at the top and bottom.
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
    [CustomElementType("JALTELINCrusherGyratoryImage2", "Morgan", "JALTELIN Library")]
    [TypeConverter(typeof (CycadJALTELINElementTypeConverter))]
    internal class JALTELINCrusherGyratoryImage2 : JALTELINCrusherBase
    {
        /// <summary>
        /// Holds the instance returned by ImageProvider.GetInstance; the constructor uses it to
        /// load the element's picture.
        /// </summary>
        private ImageProvider _imageProvider;

        public JALTELINCrusherGyratoryImage2()
        {
            // Size is set before the picture is built, so the picture is sized from a
            // BoundingRectangle that already spans 2.0 m by 1.35 m.
            Size = new Size2D(new MeasurementUnit(2.0, MeasurementUnitType.Meter), new MeasurementUnit(1.35, MeasurementUnitType.Meter));
            DrawingSelection = eDrawingSelection.BlockAndSymbol;
            _imageProvider = ImageProvider.GetInstance;
            var image = _imageProvider.GetImage("JALTELIN_gyratory-model-cutouts.jpg");
            ElePicture = new Picture(new ImageDescriptor(image), BoundingRectangle, 1.0f);
        }
        /// <summary>
        /// Deserialization constructor; all restoring of state is left to the base constructor that
        /// takes the same archive.
        /// </summary>
        [Description("Constructor.")]
        protected JALTELINCrusherGyratoryImage2(StructuredDeserializationArchive archive)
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
            // Mirrors SerializeObjectInfo: base data first, then the version stamp written after
            // them.
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 8);
        }

        /// <summary>Performs the actual copying.</summary>
        /// <remarks>Do NOT call this method directly. Instead, call Clone.</remarks>
        /// <param name="shallowCopy">Another object that will receive the data from this object.</param>
        /// <param name="resetNontransferableData">True, if the non transferable data should be reset.</param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // No state of its own is added here, so the base copy is the whole transfer.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }


        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is drawn only when the selection is Standard; with the BlockAndSymbol
            // value set in the constructor, only the base drawing runs.
            if (DrawingSelection == eDrawingSelection.Standard)
                DrawSymbol(engine);
            base.DrawShape(engine);
        }

        /// <summary>
        /// Line-art symbol built from the bounds, drawn by DrawShape for the standard drawing.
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
            // The base is half the bounds' width and a sixteenth of their height, centered on the
            // bottom edge; at the default size it is 1.0 m wide and about 0.084 m tall.
            var baseWidth = width * 0.5;
            var baseHeight = height / 16.0;
            var baseRectangle = new Rectangle2D(
            BoundingRectangle.Center.X - baseWidth / 2.0, BoundingRectangle.Bottom - baseHeight,
            baseWidth, baseHeight);
            var plinthWidth = width;
            var plinthHeight = height / 16.0;
            // Center.X minus half the width is the left edge, so the plinth spans the full width
            // and sits directly on top of the base.
            var plinthRectangle = new Rectangle2D(BoundingRectangle.Center.X - baseWidth,
                BoundingRectangle.Bottom - baseHeight - plinthHeight, plinthWidth, plinthHeight);
            // A full 360-degree circle whose diameter is half the width, touching the top edge and
            // centered horizontally; at the default size it is 1.0 m across.
            var arc = new Arc(new Rectangle2D(BoundingRectangle.Center.X - width / 4.0, BoundingRectangle.Top, width / 2.0, width / 2.0), 0.0f, 360f);
            Rendering.DrawGeometryPrimitive(engine, arc);
            Rendering.FillGeometryPrimitive(engine, arc);
            // First slanted side: from an eighth of the width in from the left at the plinth top,
            // up to the left edge half the base width below the top.
            startPoint.X = topLeft.X + width / 8.0;
            startPoint.Y = BoundingRectangle.Bottom - baseHeight - plinthHeight;
            endPoint.X = topLeft.X;
            endPoint.Y = topLeft.Y + baseWidth / 2.0;
            line = new Line(startPoint, endPoint);
            polyspline.AddToTail(line);
            // A horizontal line across the whole width, a quarter of the base width below the top,
            // which is 0.25 m at the default size.
            startPoint.X = topLeft.X;
            startPoint.Y = topLeft.Y + baseWidth / 4.0;
            endPoint.X = topLeft.X + width;
            endPoint.Y = topLeft.Y + baseWidth / 4.0;
            line = new Line(startPoint, endPoint);
            polyspline.AddToTail(line);
            // Mirrors the first side on the right, ending an eighth of the width in from the right
            // at the plinth top.
            startPoint.X = topLeft.X + width;
            startPoint.Y = topLeft.Y + baseWidth / 2.0;
            endPoint.X = topLeft.X + width - width / 8.0;
            endPoint.Y = BoundingRectangle.Bottom - baseHeight - plinthHeight;
            line = new Line(startPoint, endPoint);
            polyspline.AddToTail(line);
            // Only the start point moves here; endPoint still holds the previous line's end, so
            // this line is the bottom edge joining both slanted sides along the plinth top.
            startPoint.X = topLeft.X + width / 8.0;
            startPoint.Y = BoundingRectangle.Bottom - baseHeight - plinthHeight;
            line = new Line(startPoint, endPoint);
            polyspline.AddToTail(line);
            Rendering.FillGeometryPrimitive(engine, polyspline);
            Rendering.DrawGeometryPrimitive(engine, polyspline);
            polyspline.CloseFigure();
            // The thick style copies the element style with the outline weight scaled by 1.5 in
            // the same unit, so 0.5 mm becomes 0.75 mm. It is set on the engine so the base and
            // plinth get heavier outlines, and it is disposed when the block ends.
            using (var thickStyle = new Style())
              {
                Style.CopyValue(thickStyle);
                var weight = Style.OutlineProperties.Weight;
                var thickWeight = new MeasurementUnit(1.5 * weight.Weight.Value, weight.Weight.UnitType);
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
      // The size is set again after the base call, so the element is 2.0 m by 1.35 m on entering a
      // diagram; connection points are then placed against those bounds.
      Size = new Size2D(new MeasurementUnit(2.0, MeasurementUnitType.Meter), new MeasurementUnit(1.35, MeasurementUnitType.Meter));
      PositionConnectionPoints();
    }
    protected override void PositionConnectionPoints()
    {
      // If there is no Inlet point, nothing is positioned, and that includes any Outlet point.
      if (!ConnectionPoints.Contains("Inlet"))
        return;
      if (DrawAsBlock)
      {
        // When drawn as a block, placement is left entirely to the base helper.
        PositionConnectionPointsDrawAsABlock();
      }
      else
      {
        var offset = new Point2D();
        if (ConnectionPoints.Contains("Inlet"))
        {
          // Both offset parts come to zero (the width times 0.0, and Top minus Top), so the inlet
          // sits exactly at the top entry position.
          offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
          offset.Y = BoundingRectangle.Top - BoundingRectangle.Top;
          ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.TopIn;
          ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
        }
        // An element that has an Inlet but no Outlet stops here.
        if (!ConnectionPoints.Contains("Outlet"))
          return;
        // Both parts are again multiplied by 0.0, so the outlet sits exactly at the bottom exit
        // position.
        offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
        offset.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.0;
        ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.BottomOut;
        ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);
      }
    }
  }
}
