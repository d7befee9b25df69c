using System;
using DorneNor.ImageProvider;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using DorvoTec;
using System.ComponentModel;
using System.Drawing;

namespace ValleDex
{
    /// <summary>
    /// Sizer-type Crusher
    /// </summary>
    [CustomElementType("CrusherSizer", "Syterix", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class CrusherSizer : CrusherBase, IGradationCurves
    {
        /// <summary>
        /// default constructor.
        /// </summary>
        public CrusherSizer()
        {
            // Same 1.65 by 1.0 default footprint as the grinding roll; all symbol dimensions scale
            // from it.
            Size = new Size2D(new MeasurementUnit(1.65, MeasurementUnitType.Meter), new MeasurementUnit(1.0, MeasurementUnitType.Meter));
            // Rotation is blocked, so connection anchors stay fixed to the unrotated box.
            Behavior.Protection = Protection.FromRotation;
        }
        #region Codus Element specific

        #region CycadRender specific constructors

        /// <summary>
        /// Deserializing constructor.
        /// </summary>
        /// <param name="archive">object on which to deserialize</param>
        [Description("Constructor.")]
        protected CrusherSizer(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        #endregion CycadRender specific constructors

        #region ICycadElement specific

        /// <summary>
        ///  Serializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The archive.</param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // Base data is written first; DeserializeObjectInfo must read in this same order with
            // matching version arguments.
            base.SerializeObjectInfo(archive);

            // Identify which version of the serialization this is
            // 1 - inital version
            // 2 - Changed PowerScaleIndex to PowerScaleIndexBond
            // 3 - Changed the gradation curves to have just one target and 3 products
            // 4 - Changed the gradation curves so they are fully intigrated
            // 5 - Changed ProductMoisture to be ProductLiquidFraction
            // 6 - Added CloneWithConnectedLinks to base class
            // 7 - Set DefineOperationalRange to True
            archive.WriteVersion(2, 0, 0, 8);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The archive.</param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            // Must mirror SerializeObjectInfo: base part first, then the same version record.
            base.DeserializeObjectInfo(archive);

            // Identify which version of the serialization this is
            // 1 - inital version
            // 2 - Changed PowerScaleIndex to PowerScaleIndexBond
            // 3 - Changed the gradation curves to have just one target and 3 products
            // 4 - Changed the gradation curves so they are fully intigrated
            // 5 - Changed ProductMoisture to be ProductLiquidFraction
            // 6 - Added CloneWithConnectedLinks to base class
            // 7 - Set DefineOperationalRange to True
            archive.ReadVersion(2, 0, 0, 8);
        }

        /// <summary>
        /// Clones the internals.
        /// </summary>
        /// <param name="shallowCopy">The shallow copy.</param>
        /// <param name="resetNontransferableData">if set to <c>true</c> [reset nontransferable data].</param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        #endregion ICycadElement specific

        #region Drawing related

        /// <summary>
        /// Draws the shape.
        /// </summary>
        /// <param name="engine">The engine.</param>
        protected override void DrawShape(IRenderEngine engine)
        {
            // The roll symbol appears only for the standard drawing selection; the boundary box is
            // always drawn.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
            // Always draw the boundary box
            base.DrawShape(engine);
        }

        private void DrawSymbol(IRenderEngine engine)
        {
            // Top-left corner of the bounding rectangle, not its centre; teeth are built and
            // rotated about it.
            Point2D center = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);

            MeasurementUnit width = BoundingRectangle.Width;
            MeasurementUnit height = BoundingRectangle.Height;

            //outer Box
            Rendering.FillGeometryPrimitive(engine, BoundingRectangle);
            Rendering.DrawGeometryPrimitive(engine, BoundingRectangle);

            #region left gear
            MeasurementUnit teethWidth = width * .1;
            // Roll diameter is half the height, so with a 1.0 height each roll box is 0.5 square.
            MeasurementUnit radius = height / 2.0;
            // Left roll starts at 0.19 minus 0.1 of the width, 0.09 of the width, and a quarter of
            // the height down, which centres it vertically.
            Rectangle2D Circle1 = new Rectangle2D(BoundingRectangle.Left + width * .19 - teethWidth, BoundingRectangle.Top + height * .25, radius, radius);
            Arc arcCircle1 = new Arc(Circle1, 0, 360);

            Rendering.FillGeometryPrimitive(engine, arcCircle1);
            Rendering.DrawGeometryPrimitive(engine, arcCircle1);

            Point2D arcCenter = Circle1.Center;
            Point2D translateCenter = new Point2D((arcCenter.X - center.X) / 1.0, (arcCenter.Y - center.Y) / 1.0);

            // Eight teeth at 45 degree steps go once around the roll.
            for (int i = 0; i < 8; i++)
            {
                Angle angle = new Angle(i * 45, AngleUnitType.Degree);

                TransformOperationQueue transformQueue = new TransformOperationQueue();
                // Rotating about the corner before moving to the roll centre keeps each tooth
                // pointing along its angle; the queue order matters.
                transformQueue.Enqueue(new TransformRotate(angle, center));
                transformQueue.Enqueue(new TransformTranslate(translateCenter));
                // Moves the tooth out along its angle by half the radius, with the millimetre
                // value divided by ten.
                transformQueue.Enqueue(new TransformTranslate(new Point2D(radius.Millimeter / 10.0 / 2.0 * Math.Cos(angle.Radian), radius.Millimeter / 10.0 / 2.0 * Math.Sin(angle.Radian), MeasurementUnitType.Meter)));

                Polyspline toothCopy = Tooth(engine);

                using (Style style = new Style())
                {
                    // Copies the element style so the teeth keep its outline and only the fill
                    // becomes solid gray.
                    Style.CopyValue(style);
                    style.FillProperties.Type = FillType.Solid;
                    style.FillProperties.Color = Color.Gray;
                    engine.Graphics.SetStyle(style);

                    Rendering.FillGeometryPrimitive(engine, toothCopy.Transform(transformQueue));
                    Rendering.DrawGeometryPrimitive(engine, toothCopy.Transform(transformQueue));
                    // Restores the element style inside the using block, before the temporary
                    // style is disposed.
                    engine.Graphics.SetStyle(Style);
                }
            }

            // Right roll starts at 0.6 of the width, the middle plus teethWidth, and is the same
            // size as the left roll.
            Rectangle2D Circle2 = new Rectangle2D(BoundingRectangle.Left + width * .5 + teethWidth, BoundingRectangle.Top + height * .25, height / 2.0, height / 2.0);
            Arc arcCircle2 = new Arc(Circle2, 0, 360);

            Rendering.FillGeometryPrimitive(engine, arcCircle2);
            Rendering.DrawGeometryPrimitive(engine, arcCircle2);

            arcCenter = Circle2.Center;
            translateCenter = new Point2D((arcCenter.X - center.X) / 1.0, (arcCenter.Y - center.Y) / 1.0);

            for (int i = 0; i < 8; i++)
            {
                // The 22.5 degree offset, half a tooth step, staggers the right roll's teeth
                // against the left roll's.
                Angle angle = new Angle((i * 45) + 22.5, AngleUnitType.Degree);

                TransformOperationQueue transformQueue = new TransformOperationQueue();
                transformQueue.Enqueue(new TransformRotate(angle, center));
                transformQueue.Enqueue(new TransformTranslate(translateCenter));
                transformQueue.Enqueue(new TransformTranslate(new Point2D(radius.Millimeter / 10.0 / 2.0 * Math.Cos(angle.Radian), radius.Millimeter / 10.0 / 2.0 * Math.Sin(angle.Radian), MeasurementUnitType.Meter)));

                Polyspline toothCopy = Tooth(engine);
                using (Style style = new Style())
                {
                    Style.CopyValue(style);
                    style.FillProperties.Type = FillType.Solid;
                    style.FillProperties.Color = Color.Gray;
                    engine.Graphics.SetStyle(style);

                    Rendering.FillGeometryPrimitive(engine, toothCopy.Transform(transformQueue));
                    Rendering.DrawGeometryPrimitive(engine, toothCopy.Transform(transformQueue));
                    engine.Graphics.SetStyle(Style);
                }
            }

            #endregion
        }

        /// <summary>
        /// Builds a closed triangle at the top-left corner, sized from the height only; the caller
        /// rotates and places it.
        /// </summary>
        private Polyspline Tooth(IRenderEngine engine)
        {
            Point2D center = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);

            MeasurementUnit height = BoundingRectangle.Height;

            Point2D p1 = new Point2D();
            Polyspline poly = new Polyspline();

            Point2D p2 = new Point2D();
            Line line = new Line();

            p1.X = center.X;
            p1.Y = center.Y;
            // With a 1.0 height the base edge is 0.1 long.
            p2.X = p1.X + height * .1;
            p2.Y = p1.Y + height * 0.0;
            line = new Line(p1, p2);
            poly.AddToTail(line);
            p1 = p2;
            // The apex sits 0.015 of the height left of the corner and 0.1 above it, measured from
            // the corner, not from p1.
            p2.X = center.X - (.015 * height);
            p2.Y = p1.Y - (.1 * height);
            line = new Line(p1, p2);
            poly.AddToTail(line);
            p1 = p2;
            p2.X = center.X;
            p2.Y = center.Y;
            line = new Line(p1, p2);
            poly.AddToTail(line);
            // Closing the figure lets the triangle be filled.
            poly.CloseFigure();

            return poly;
        }

        #endregion

        /// <summary>
        /// Called by the overloaded AddToDiagram after the element has be added to a Document.
        /// </summary>
        /// <param name="document">The Document that the element is being added to.</param>
        protected override void OnAddToDiagram(Document document)
        {
            // The base add runs before the connection points are positioned and coloured.
            base.OnAddToDiagram(document);

            // Position the connections points on the element

            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }

        #endregion

        #region IProcess Properties

        /// <summary>
        /// Indicates friendly process name of the instance.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                // Short name; FriendlyFullProcessName gives the longer form.
                return "Sizer";
            }
        }

        /// <summary>
        /// Indicates the full friendly process name of the instance.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Sizer-type Crusher"; }
        }

        /// <summary>
        /// Indicates the equipment code of the element.
        /// </summary>
        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "SZR";
            }
        }

        #endregion

        #region BCycadElement

        #region Positioning

        /// <summary>
        /// Positions the connection points.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            // value of 0.2 for outside the box 
            // value of 0.5 for right in the middle of the symbol

            if (ConnectionPoints.Contains("Inlet"))
            {
                // Block drawing hands placement to the shared block layout and returns.
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }

                Point2D offset = new Point2D();

                if (ConnectionPoints.Contains("Inlet"))
                {
                    // Every factor is 0.0, so offsets are zero and the points sit on their
                    // anchors.
                    offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                    offset.Y = (BoundingRectangle.Top - BoundingRectangle.Top) * 0.0;
                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.BottomLeft;
                    ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
                }
                if (ConnectionPoints.Contains("Outlet"))
                {
                    offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                    offset.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.0;
                    ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.BottomCenter;
                    ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);
                    // Labels the stream leaving this element.
                    ConnectionPoints["Outlet"].Product = "Sizer Product";
                }
            }
        }
        #endregion

        #endregion
    }

}
