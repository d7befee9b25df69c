using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using static IxdaLio.DrariRix.Rendering;

namespace ZenleTor
{
    [CustomElementType("JALTELINCrusherGyratory", "Halvard", "JALTELIN Library")]
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    class JALTELINCrusherGyratory : JALTELINCrusherBase
    {
        public JALTELINCrusherGyratory()
        {
            Size = new Size2D(new MeasurementUnit(1.00, MeasurementUnitType.Centimeter), new MeasurementUnit(1.35, MeasurementUnitType.Centimeter));
        }

        [Description("Constructor.")]
        protected JALTELINCrusherGyratory(StructuredDeserializationArchive archive) : base(archive)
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
            base.DeserializeObjectInfo(archive);

            // Version of serialized data
            archive.ReadVersion(2, 0, 0, 8);
        }

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            // Draw symbolic crusher

            base.DrawShape(engine);

            if (ElePicture.Image == null && !DrawAsBlock)
                DrawSymbol(engine);
                
        }

        private void DrawSymbol(IRenderEngine engine)
        {
            Style.ResetOutlineProperties();
            engine.Graphics.SetStyle(Style);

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

            polyspline.CloseFigure();
            FillGeometryPrimitive(engine, polyspline);
            DrawGeometryPrimitive(engine, polyspline);

            using (var drawingStyle = new Style())
            {
                Style.CopyValue(drawingStyle);
                var lineWeight = Style.OutlineProperties.Weight;
                var lineWeight1 = new MeasurementUnit(1.5 * lineWeight.Weight.Value, MeasurementUnitType.Percent);
                drawingStyle.OutlineProperties.Weight = new LineWeight(lineWeight1);
                engine.Graphics.SetStyle(drawingStyle);
                DrawRectangle(engine, floorPart1);
                FillGeometryPrimitive(engine, floorPart1);
                DrawRectangle(engine, floorPart2);
                FillGeometryPrimitive(engine, floorPart2);
                engine.Graphics.SetStyle(Style);
            }
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            this.Size = new Size2D(new MeasurementUnit(1.00, MeasurementUnitType.Centimeter), new MeasurementUnit(1.35, MeasurementUnitType.Centimeter));
            this.PositionConnectionPoints();
        }

        protected override void PositionConnectionPoints()
        {
            if (ConnectionPoints.Contains("Inlet"))
            {

                if (DrawAsBlock)
                {
                    base.PositionConnectionPointsDrawAsABlock();
                    return;
                }

                Point2D deltaStart = new Point2D();

                if (ConnectionPoints.Contains("Inlet"))
                {
                    deltaStart.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0;
                    deltaStart.Y = BoundingRectangle.Top - BoundingRectangle.Top;
                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.MiddleOnTop;
                    ConnectionPoints["Inlet"].Offset = deltaStart;
                }

                if (ConnectionPoints.Contains("Outlet"))
                {
                    deltaStart.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.00;
                    deltaStart.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.00;
                    ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.CenterOnBottom;
                    ConnectionPoints["Outlet"].Offset = deltaStart;
                }
            }
        }
    }
}
