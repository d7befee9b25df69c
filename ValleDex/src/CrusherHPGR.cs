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
    /// High Pressure Grinding Roll
    /// </summary>
    [CustomElementType("CrusherHPGR", "Syterix", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class CrusherHPGR : CrusherBase, IGradationCurves
    {
        /// <summary>
        /// default constructor.
        /// </summary>
        public CrusherHPGR()
        {
            // Default footprint is 1.65 by 1.0 metric units, a width-to-height ratio of 1.65;
            // every symbol dimension below is a fraction of the bounding rectangle, so the drawing
            // scales with this size.
            Size = new Size2D(new MeasurementUnit(1.65, MeasurementUnitType.Meter), new MeasurementUnit(1.0, MeasurementUnitType.Meter));
            // Rotation is blocked, so the connection point positions below never have to account
            // for a turned symbol.
            Behavior.Protection = Protection.FromRotation;
        }
        #region Codus Element specific

        #region CycadRender specific constructors

        /// <summary>
        /// Deserializing constructor.
        /// </summary>
        /// <param name="archive">object on which to deserialize</param>
        [Description("Constructor.")]
        protected CrusherHPGR(StructuredDeserializationArchive archive)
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
            // The base part is written first and read first in DeserializeObjectInfo, so both
            // methods must keep the same order.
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
            // Must mirror SerializeObjectInfo exactly: base first, then the version record written
            // with the same arguments.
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
            // Only the standard drawing selection gets the roll symbol; every selection still gets
            // the boundary box from the base call.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
            // Always draw the boundary box
            base.DrawShape(engine);
        }

        private void DrawSymbol(IRenderEngine engine)
        {
            // Despite the name this is the top-left corner of the bounding rectangle; rotations
            // and tooth offsets are measured from it.
            Point2D center = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);

            MeasurementUnit width = BoundingRectangle.Width;
            MeasurementUnit height = BoundingRectangle.Height;

            //outer Box
            Rendering.FillGeometryPrimitive(engine, BoundingRectangle);
            Rendering.DrawGeometryPrimitive(engine, BoundingRectangle);

            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();

            #region Gear wheels

            // With the default 1.65 width, teethWidth is about 0.18 and shifts the left roll
            // inward from the 0.19 width mark.
            MeasurementUnit teethWidth = width * .11;
            // Roll diameter is two thirds of the height, so with a 1.0 height each roll box is
            // about 0.67 square.
            MeasurementUnit radius = height / 1.5;
            // Left roll box starts at 0.19 minus 0.11 of the width, that is 0.08 of the width, and
            // 0.1 of the height down.
            Rectangle2D Circle1 = new Rectangle2D(BoundingRectangle.Left + width * .19 - teethWidth, BoundingRectangle.Top + height * .1, radius, radius);
            Arc arcCircle1 = new Arc(Circle1, 0, 360);

            Rendering.FillGeometryPrimitive(engine, arcCircle1);
            Rendering.DrawGeometryPrimitive(engine, arcCircle1);

            Point2D arcCenter = Circle1.Center;
            // Offset from the top-left corner to the roll centre; each tooth is built at the
            // corner and moved by this offset.
            Point2D translateCenter = new Point2D((arcCenter.X - center.X) / 1.0, (arcCenter.Y - center.Y) / 1.0);

            // Twenty teeth at 18 degree steps cover the full 360 degrees once.
            for (int i = 0; i < 20; i++)
            {
                Angle angle = new Angle(i * 18, AngleUnitType.Degree);

                TransformOperationQueue transformQueue = new TransformOperationQueue();
                // Rotation happens about the corner where Tooth builds its square, before the move
                // to the roll centre; swapping the queued steps would swing the tooth about a
                // different point.
                transformQueue.Enqueue(new TransformRotate(angle, center));
                transformQueue.Enqueue(new TransformTranslate(translateCenter));
                // Pushes the tooth outward along its angle by half the radius, with the millimetre
                // value divided by ten; changing the unit here changes how far teeth sit from the
                // centre.
                transformQueue.Enqueue(new TransformTranslate(new Point2D(radius.Millimeter / 10.0 / 2.0 * Math.Cos(angle.Radian), radius.Millimeter / 10.0 / 2.0 * Math.Sin(angle.Radian), MeasurementUnitType.Meter)));

                // A fresh tooth is built each pass so the transformed copy is never reused between
                // angles.
                Polyspline toothCopy = Tooth(engine);
                using (Style style = new Style())
                {
                    // Starts from the element's current style so only fill and outline weight
                    // differ for the teeth.
                    Style.CopyValue(style);
                    style.FillProperties.Type = FillType.Solid;
                    style.FillProperties.Color = Color.Gray;
                    style.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.4, MeasurementUnitType.Millimeter));
                    engine.Graphics.SetStyle(style);

                    Rendering.FillGeometryPrimitive(engine, toothCopy.Transform(transformQueue));
                    Rendering.DrawGeometryPrimitive(engine, toothCopy.Transform(transformQueue));
                    // The element style is restored inside the using block, before the temporary
                    // style is disposed, so later drawing does not use it.
                    engine.Graphics.SetStyle(Style);
                }
            }

            // Right roll box starts at 0.51 of the width; with the default size the two rolls sit
            // side by side near the middle.
            Rectangle2D Circle2 = new Rectangle2D(BoundingRectangle.Left + width * .5 + .01 * width, BoundingRectangle.Top + height * .1, radius, radius);
            Arc arcCircle2 = new Arc(Circle2, 0, 360);

            Rendering.FillGeometryPrimitive(engine, arcCircle2);
            Rendering.DrawGeometryPrimitive(engine, arcCircle2);

            arcCenter = Circle2.Center;
            translateCenter = new Point2D((arcCenter.X - center.X) / 1.0, (arcCenter.Y - center.Y) / 1.0);

            for (int i = 0; i < 20; i++)
            {
                // The 9 degree offset, half a tooth step, staggers the right roll's teeth against
                // the left roll's.
                Angle angle = new Angle((i * 18) + 9, AngleUnitType.Degree);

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
                    style.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.4, MeasurementUnitType.Millimeter));
                    engine.Graphics.SetStyle(style);

                    Rendering.FillGeometryPrimitive(engine, toothCopy.Transform(transformQueue));
                    Rendering.DrawGeometryPrimitive(engine, toothCopy.Transform(transformQueue));
                    engine.Graphics.SetStyle(Style);
                }
            }

            p1.X = center.X;
            // Horizontal line at 0.875 of the height spans the full width below both rolls.
            p1.Y = center.Y + (.875 * height);
            p2.X = center.X + width;
            p2.Y = center.Y + (.875 * height);
            Line line = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, line);

            #endregion

        }

        /// <summary>
        /// Builds a small closed square at the top-left corner; the caller rotates and moves it
        /// into place.
        /// </summary>
        private Polyspline Tooth(IRenderEngine engine)
        {
            Point2D center = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);

            // Tooth size is 1.5 percent of each side, so with the default size a tooth is about
            // 0.025 by 0.015.
            MeasurementUnit width = BoundingRectangle.Width * .015;
            MeasurementUnit height = BoundingRectangle.Height * .015;

            Point2D p1 = new Point2D();
            Polyspline poly = new Polyspline();

            Point2D p2 = new Point2D();
            Line line = new Line();

            p1.X = center.X;
            p1.Y = center.Y;
            p2.X = p1.X + width;
            p2.Y = p1.Y;
            line = new Line(p1, p2);
            poly.AddToTail(line);
            // Point2D is assigned and then its fields changed; the Line built just above keeps the
            // earlier coordinates only if Point2D is copied by value, which the drawn square shape
            // relies on.
            p1 = p2;
            p2.X = p1.X;
            p2.Y = p1.Y + height;
            line = new Line(p1, p2);
            poly.AddToTail(line);
            p1 = p2;
            p2.X = p1.X - width;
            p2.Y = p1.Y;
            line = new Line(p1, p2);
            poly.AddToTail(line);
            p1 = p2;
            p2.X = p1.X;
            p2.Y = p1.Y - height;
            line = new Line(p1, p2);
            poly.AddToTail(line);
            // Closing the figure lets the square be filled, not only outlined.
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
            // Connection points are placed only after the base has added the element, and
            // colouring follows placement.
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
                // The short and full names are the same for this element.
                return "High Pressure Grinding Roll";
            }
        }

        /// <summary>
        /// Indicates the full friendly process name of the instance.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "High Pressure Grinding Roll"; }
        }

        /// <summary>
        /// Indicates the equipment code of the element.
        /// </summary>
        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "CRH";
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
                // Block drawing uses the shared block layout and skips the placements below.
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }

                Point2D offset = new Point2D();

                if (ConnectionPoints.Contains("Inlet"))
                {
                    // Every factor here is 0.0, so both offsets are zero and the points sit
                    // exactly at their anchor positions.
                    offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                    offset.Y = (BoundingRectangle.Top - BoundingRectangle.Top) * 0.0;
                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.BottomLeft;
                    ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
                }
                if (ConnectionPoints.Contains("Outlet"))
                {
                    offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                    // offset is shared with the inlet; it is reassigned before use so the outlet
                    // does not inherit inlet values.
                    offset.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.0;
                    ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.BottomCenter;
                    ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);
                    // Labels the stream leaving this element.
                    ConnectionPoints["Outlet"].Product = "HPGR Product";
                }
            }
        }
        #endregion

        #endregion
    }
}
