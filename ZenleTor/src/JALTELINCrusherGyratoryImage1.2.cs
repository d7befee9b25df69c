/*
 * Defines a crusher element for the library that is shown by a bundled picture. The constructor
 * fixes the size at 1.00 by 1.35 cm, enables the symbol and image drawing flags, and loads the
 * picture through the shared image provider. Serialization adds only a version record on top of
 * the base data. When the element is added to a diagram, its size is set again and then its
 * connection points are placed. The Inlet is anchored at the middle of the top edge and the Outlet
 * at the bottom centre, unless the element is drawn as a block.
 */
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using static IxdaLio.DrariRix.Rendering;

namespace ZenleTor
{
    [CustomElementType("JALTELINCrusherGyratoryImage1", "Halvard", "JALTELIN Library")]
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    class JALTELINCrusherGyratoryImage1 : JALTELINCrusherBase
    {
        /// <summary>
        /// Set once in the constructor from the provider's GetInstance property, and used there to
        /// fetch the picture.
        /// </summary>
        private DorneNor.ImageProvider.ImageProvider _imageProvider;
        public JALTELINCrusherGyratoryImage1()
        {
            // The element is 1.00 cm wide by 1.35 cm tall; OnAddToDiagram sets the same value
            // again.
            Size = new Size2D(new MeasurementUnit(1.00, MeasurementUnitType.Centimeter), new MeasurementUnit(1.35, MeasurementUnitType.Centimeter));
            
            // The two flags are combined with a bitwise OR, so both the symbol selection and the
            // image selection are set.
            DrawingSelection = ValleDex.eDrawingSelection.DrawSymbol | ValleDex.eDrawingSelection.DrawImage;
            _imageProvider = DorneNor.ImageProvider.ImageProvider.GetInstance;
            // The picture is looked up by file name. The ElementPicture below reads
            // BoundingRectangle only after Size has been assigned above.
            var image = _imageProvider.GetImage(@"JALTELIN_Gyratory.jpg");
            ElePicture = new ElementPicture(image: new ImageDescriptor(image: image),
                                        boundingRectangle: this.BoundingRectangle);
        }

        /// <summary>
        /// Used when loading a saved element; this class holds no state of its own, so the base
        /// constructor reads everything.
        /// </summary>
        [Description("Constructor.")]
        protected JALTELINCrusherGyratoryImage1(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            // Version of serialized data
            archive.WriteVersion(2, 0, 0, 8);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            // The base data is read first to mirror the write order in SerializeObjectInfo; the
            // version read must follow it.
            base.DeserializeObjectInfo(archive);

            // Version of serialized data
            archive.ReadVersion(2, 0, 0, 8);
        }

        /// <summary>
        /// The base class does all the copying, since nothing here needs its own clone step.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            // All rendering here is left to the base class.
            base.DrawShape(engine);
        }

        private void DrawSymbol(IRenderEngine engine)
        {
           
            Point2D startPoint = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);

            var width = BoundingRectangle.Width;
            var height = BoundingRectangle.Height;

            Point2D pt0 = new Point2D(), pt1 = new Point2D();
            Polyspline polyspline = new Polyspline();
            Line line = new Line();
            var roof = width * 0.5;
            var floor = height / 16.0;
            Rectangle2D floorPart1 = new Rectangle2D(BoundingRectangle.Center.X - roof / 2, BoundingRectangle.Bottom - floor, roof, floor);

            var roof1 = width;
            var floorPart2Height = height / 16.0;
            Rectangle2D floorPart2 = new Rectangle2D(BoundingRectangle.Center.X - roof, BoundingRectangle.Bottom - floor - floorPart2Height, roof1, floorPart2Height);
            Arc arc = new Arc(new Rectangle2D(BoundingRectangle.Center.X - width / 4.0, BoundingRectangle.Top, width / 2.0, width / 2.0), 0.0f, 360.0f);
            DrawGeometryPrimitive(engine, arc);
            FillGeometryPrimitive(engine, arc);
            pt0.X = startPoint.X + width / 8.0;
            pt0.Y = BoundingRectangle.Bottom - floor - floorPart2Height;

            pt1.X = startPoint.X;
            pt1.Y = startPoint.Y + roof / 2;

            line = new Line(pt0, pt1);
            polyspline.AddToTail(line);

            pt0.X = startPoint.X;
            pt0.Y = startPoint.Y + roof / 4;

            pt1.X = startPoint.X + width;
            pt1.Y = startPoint.Y + roof / 4;
            line = new Line(pt0, pt1);
            polyspline.AddToTail(line);

            pt0.X = startPoint.X + width;
            pt0.Y = startPoint.Y + roof / 2;

            pt1.X = startPoint.X + width - width / 8.0;
            pt1.Y = BoundingRectangle.Bottom - floor - floorPart2Height;
            line = new Line(pt0, pt1);
            polyspline.AddToTail(line);

            pt0.X = startPoint.X + width - width / 8.0;
            pt0.Y = BoundingRectangle.Bottom - floor - floorPart2Height;

            pt0.X = startPoint.X + width / 8.0;
            pt0.Y = BoundingRectangle.Bottom - floor - floorPart2Height;
            line = new Line(pt0, pt1);
            polyspline.AddToTail(line);

            FillGeometryPrimitive(engine, polyspline);
            DrawGeometryPrimitive(engine, polyspline);
            polyspline.CloseFigure();

            using (var drawingStyle = new Style())
            {
                Style.CopyValue(drawingStyle);
                var lineWeight = Style.OutlineProperties.Weight;
                var lineWeight1 = new MeasurementUnit(1.5 * lineWeight.Weight.Value, MeasurementUnitType.Percent);
                drawingStyle.OutlineProperties.Weight = new LineWeight(lineWeight1);
                engine.Graphics.SetStyle(drawingStyle);
                DrawGeometryPrimitive(engine, floorPart1);
                FillGeometryPrimitive(engine, floorPart1);
                DrawGeometryPrimitive(engine, floorPart2);
                FillGeometryPrimitive(engine, floorPart2);
            }
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            // The size is set again each time the element is added, so connection points are
            // always laid out against a 1.00 by 1.35 cm box; it must come before
            // PositionConnectionPoints.
            this.Size = new Size2D(new MeasurementUnit(1.00, MeasurementUnitType.Centimeter), new MeasurementUnit(1.35, MeasurementUnitType.Centimeter));
            this.PositionConnectionPoints();
        }

        protected override void PositionConnectionPoints()
        {
            // The whole layout depends on an Inlet point existing; without it nothing is
            // repositioned, not even the Outlet.
            if (ConnectionPoints.Contains("Inlet"))
            {

                // In block mode the base layout is used, and the early return skips the anchor
                // settings below.
                if (DrawAsBlock)
                {
                    base.PositionConnectionPointsDrawAsABlock();
                    return;
                }

                Point2D deltaStart = new Point2D();

                if (ConnectionPoints.Contains("Inlet"))
                {
                    // Both parts come out as zero: the width is multiplied by 0, and Top minus Top
                    // is 0. The Inlet therefore sits exactly at the middle of the top edge.
                    deltaStart.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0;
                    deltaStart.Y = BoundingRectangle.Top - BoundingRectangle.Top;
                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.MiddleOnTop;
                    ConnectionPoints["Inlet"].Offset = deltaStart;
                }

                if (ConnectionPoints.Contains("Outlet"))
                {
                    // These also come out as zero: for example, a 1.0 cm width times 0.00 gives 0.
                    // The Outlet therefore sits exactly at the bottom centre, and the reused
                    // deltaStart carries no leftover Inlet value.
                    deltaStart.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.00;
                    deltaStart.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.00;
                    ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.CenterOnBottom;
                    ConnectionPoints["Outlet"].Offset = deltaStart;
                }
            }
        }
    }
}
