using System;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;
namespace ValleDex
{
    [CustomElementType("FilterGenericSL", "FKC", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    class FilterGenericSL : FilterBase
    {
        public FilterGenericSL()
            : base()
        {
            // A new element starts at one pixel by one pixel. The base constructor has already run
            // when this size is set.
            this.Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Pixel),
                new MeasurementUnit(1, MeasurementUnitType.Pixel));
        }

        [Description("Constructor.")]
        protected FilterGenericSL(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // The version is written after the base object info. DeserializeObjectInfo reads it
            // back in that same position.
            archive.WriteVersion(1, 0, 0, 1);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(
            StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // This must follow the base read and use the same four numbers written in
            // SerializeObjectInfo, so the archive stays aligned.
            archive.ReadVersion(1, 0, 0, 1);

        }

        protected override void CloneInternals(BaseObject shallowCopy,
            bool resetNontransferableData)
        {
            // There is no subclass state to copy, so cloning is left entirely to the base class.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is drawn only for the Standard drawing selection. The base shape is drawn
            // afterwards, so its output lies on top of the symbol.
            if (this.DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }
        /// <summary>
        /// For example, if the bounds are Left 0, Top 0, Width 40 and Height 20, the diagonal runs
        /// from (0,0) to (40,20). point19 is then (10,15), in the lower-left half, and point20 is
        /// (30,5), in the upper-right half.
        /// </summary>
        void DrawSymbol(IRenderEngine engine)
        {
            Point2D point1 = new Point2D();
            point1.Y = this.BoundingRectangle.Top;
            point1.X = this.BoundingRectangle.Left;
            Point2D point3 = new Point2D();
            point3.Y = this.BoundingRectangle.Bottom;
            point3.X = this.BoundingRectangle.Right;

            Rendering.DrawRectangle(engine, this.BoundingRectangle);
            Rendering.DrawLine(engine, point1, point3);
            Point2D point19 = new Point2D();
            point19.X = this.BoundingRectangle.Left + this.BoundingRectangle.Width * 1 / 4;
            point19.Y = this.BoundingRectangle.Top + this.BoundingRectangle.Height * 3 / 4;
            Point2D point20 = new Point2D();
            point20.X = this.BoundingRectangle.Left + this.BoundingRectangle.Width * 3 / 4;
            point20.Y = this.BoundingRectangle.Top + this.BoundingRectangle.Height * 1 / 4;

            // The rotation is zero degrees about each label's center, so the labels are drawn
            // upright.
            Angle rotateAngle = new Angle(0, AngleUnitType.Degree);
            TransformOperationQueue transformQueue = new TransformOperationQueue();
            Point2D centerPoint = new Point2D();

            ParagraphText text1 = new ParagraphText("L", this.BoundingRectangle);
            if (text1 != null)
            {
                IRenderGraphics graphics = engine.Graphics;
                // The graphics state is saved so the rotation transform set below is undone by
                // RestoreState once the label is filled.
                IRenderGraphicsState state = graphics.SaveState();

                text1 = new ParagraphText("L", this.BoundingRectangle);
                Size2D size = Rendering.MeasureString(engine, text1.Text);

                // This centers the "L" box on point20. With a measured size of 8 by 10 at (30,5),
                // the bounds become (26,0,8,10).
                Rectangle2D bounds = new Rectangle2D(point20.X - size.Width / 2, point20.Y - size.Height / 2, size.Width,
                    size.Height);
                text1.BoundingRectangle = bounds;

                centerPoint = text1.BoundingRectangle.Center;
                transformQueue.Enqueue(new TransformRotate(rotateAngle, centerPoint));
                graphics.Transform = transformQueue.GetCompositeMatrix(graphics.UnitType);

                Point2D centerPoint2 = new Point2D();
                centerPoint2.X = text1.BoundingRectangle.Center.X;
                centerPoint2.Y = text1.BoundingRectangle.Center.Y;
                // The label center is passed through GetTransformedPoint, and the box is then
                // re-centered on the result, keeping the measured size.
                centerPoint2 = GetTransformedPoint(centerPoint2);

                bounds = new Rectangle2D(centerPoint2.X - size.Width / 2, centerPoint2.Y - size.Height / 2, size.Width,
                    size.Height);
                text1.BoundingRectangle = bounds;

                // The label is converted from world to page coordinates before it is filled.
                IGeometryPrimitive textBox = CoordinateConverter.WorldToPage(this, text1);
                textBox.RenderFill(graphics);
                graphics.RestoreState(state);


                IRenderGraphics graphics2 = engine.Graphics;
                IRenderGraphicsState state2 = graphics2.SaveState();

                // The "S" label repeats the same steps around point19. The queue is reused, so its
                // composite matrix now holds both rotations that were enqueued.
                text1 = new ParagraphText("S", this.BoundingRectangle);
                size = Rendering.MeasureString(engine, text1.Text);

                Rectangle2D bounds2 = new Rectangle2D(point19.X - size.Width / 2, point19.Y - size.Height / 2, size.Width,
                    size.Height);
                text1.BoundingRectangle = bounds2;

                centerPoint = text1.BoundingRectangle.Center;
                transformQueue.Enqueue(new TransformRotate(rotateAngle, centerPoint));
                graphics.Transform = transformQueue.GetCompositeMatrix(graphics2.UnitType);

                centerPoint2 = new Point2D();
                centerPoint2.X = text1.BoundingRectangle.Center.X;
                centerPoint2.Y = text1.BoundingRectangle.Center.Y;
                centerPoint2 = GetTransformedPoint(centerPoint2);

                bounds2 = new Rectangle2D(centerPoint2.X - size.Width / 2, centerPoint2.Y - size.Height / 2, size.Width,
                    size.Height);
                text1.BoundingRectangle = bounds2;

                textBox = CoordinateConverter.WorldToPage(this, text1);
                textBox.RenderFill(graphics2);
                graphics.RestoreState(state2);

            }
        }
        protected override void OnAddToDiagram(Document document)
        {
            // The base setup runs first. Points are positioned before they are colored.
            base.OnAddToDiagram(document);

            this.PositionConnectionPoints();
            this.ColorAllConnectionPoints();
        }

        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return "Filter";
            }
        }
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Filter";
            }
        }
        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "FLR";
            }
        }



        protected override void PositionConnectionPoints()
        {
            // Nothing is laid out unless an Inlet point exists. Block mode hands the layout off to
            // the block method.
            if (this.ConnectionPoints.Contains("Inlet"))
            {
                if (this.DrawAsBlock == true)
                {
                    this.PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    // Each named point is set only if it exists, and missing names are skipped.
                    // Inlet goes on the left, Wash Water on the top, Filtrate on the right, Cake
                    // on the bottom and Wash at the bottom right. Only the three outlets get
                    // product labels.
                    if (this.ConnectionPoints.Contains("Inlet"))
                    {
                        this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Left;
                    }
                    if (this.ConnectionPoints.Contains("Cake"))
                    {
                        this.ConnectionPoints["Cake"].PositionType = ElementPointPositionType.Bottom;
                        this.ConnectionPoints["Cake"].Product = "Filter Cake";
                    }
                    if (this.ConnectionPoints.Contains("Filtrate"))
                    {
                        this.ConnectionPoints["Filtrate"].PositionType = ElementPointPositionType.Right;
                        this.ConnectionPoints["Filtrate"].Product = "Filtrate";
                    }
                    if (this.ConnectionPoints.Contains("Wash Water"))
                    {
                        this.ConnectionPoints["Wash Water"].PositionType = ElementPointPositionType.Top;
                    }
                    if (this.ConnectionPoints.Contains("Wash"))
                    {
                        this.ConnectionPoints["Wash"].PositionType = ElementPointPositionType.BottomRight;
                        this.ConnectionPoints["Wash"].Product = "Filter Wash";
                    }
                }
            }
        }

        /// <summary>
        /// No filter-specific XML is processed; all of the work is done by the base implementation.
        /// </summary>
        public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
        }
    }
}
