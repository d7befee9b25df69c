/*
 * Represents a high-pressure grinding roll crusher on a flowsheet diagram. It carries three
 * crusher parameters: motor speed, roll speed and specific throughput. These are saved after the
 * base data under a version stamp, read back only from new enough archives, deep-copied on clone
 * and exposed as properties that raise change events. The public constructor gives a new element a
 * 2.7 m square size and a bitmap picture. When the element is added to a diagram, its height
 * becomes 2.9 m and its inlet and outlet connection points are placed on its box.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorneNor.ImageProvider;
using DorvoTec;
using ValleDex;

namespace ZenleTor
{
    [CustomElementType("JALTELIN Crusher HPGR", "Casey", "JALTELIN Library")]
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    public class JALTELINCrusherHPGR : JALTELINCrusherBase
    {
        /// <summary>
        /// Set in the public constructor from the provider's shared instance; the archive
        /// constructor leaves it null.
        /// </summary>
        private DorneNor.ImageProvider.ImageProvider _imageProvider;

        [Browsable(false)]
        public override string FriendlyProcessName => "HPGR";

        [Browsable(false)]
        public override string FriendlyFullProcessName => "High Pressure Grinding Roll";

        [Browsable(false)]
        public override string EquipmentCode => "CRH";

        private ValueAndPercentage motorSpeed = new ValueAndPercentage();

        private SpeedAndUnit rollSpeed = new SpeedAndUnit();

        private double mDot = 250;

        private int number_of_units=1;

        /// <summary>
        /// New elements start as a 2.7 m by 2.7 m box drawn as a bitmap; OnAddToDiagram later
        /// changes the height to 2.9 m.
        /// </summary>
        public JALTELINCrusherHPGR()
        {
            Size = new Size2D(new MeasurementUnit(2.7, MeasurementUnitType.Meter),
                              new MeasurementUnit(2.7, MeasurementUnitType.Meter));

            DrawingSelection = eDrawingSelection.Bitmap;

            _imageProvider = DorneNor.ImageProvider.ImageProvider.GetInstance;
            System.Drawing.Image _hpgrImage = _imageProvider.GetImage("JALTELIN_HPGR.png");
            // The picture is built from the bounding rectangle after Size is assigned above, at
            // scale 1.0.
            ElePicture = new Picture(new ImageDescriptor(_hpgrImage), BoundingRectangle, 1.0f); 
        }

        /// <summary>
        /// Fields start from their initializers here; the three crusher values are filled in by
        /// DeserializeObjectInfo.
        /// </summary>
        [Description("Constructor.")]
        protected JALTELINCrusherHPGR(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The base block goes first, then the version, motorSpeed, rollSpeed and mDot;
            // DeserializeObjectInfo reads them back in exactly this order.
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(1, 0, 0, 2);
            archive.WriteObject(motorSpeed);
            archive.WriteObject(rollSpeed);
            archive.Write(mDot);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            int version = archive.ReadVersion(1, 0, 0, 2);
            if (version > DottedVersion.BuildVersion(1, 0, 0, 1))
            {
                motorSpeed = (archive.ReadObject() as ValueAndPercentage);
                rollSpeed = archive.ReadObject() as SpeedAndUnit;
                mDot = archive.ReadDouble();
            }
            AssignPaternity();
        }

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
            // A copy target of another type gets only the base cloning. For an HPGR copy, both
            // speed objects are cloned so the copy does not share them, and mDot is copied by
            // value.
            if (!(shallowCopy is JALTELINCrusherHPGR)) return;

                (shallowCopy as JALTELINCrusherHPGR).rollSpeed = (SpeedAndUnit)rollSpeed.Clone();
                (shallowCopy as JALTELINCrusherHPGR).motorSpeed = (ValueAndPercentage)motorSpeed.Clone();
                (shallowCopy as JALTELINCrusherHPGR).mDot = mDot;
        }

        [Category("Crusher Parameters")]
        [Description("Specific Throughput in ts/hm3.")]
        [CycadJALTELINElement]
        public double MDot
        {
            get
            {
                return mDot;
            }
            set
            {
                // Events fire only when the value differs; assigning an equal value is silent.
                if (mDot != value)
                {
                    RaisePropertyChangingEvent("MDot");
                    mDot = value;
                    RaisePropertyChangedEvent("MDot");
                }
            }
        }

        [Category("Crusher Parameters")]
        [Description("Roll speed in m/s.")]
        [CycadJALTELINElement]
        public SpeedAndUnit RollSpeed
        {
            get
            {
                return rollSpeed;
            }
            set
            {
                // Same guard as MDot; equality here is whatever != means for SpeedAndUnit.
                if (rollSpeed != value)
                {
                    RaisePropertyChangingEvent("RollSpeed");
                    rollSpeed = value;
                    RaisePropertyChangedEvent("RollSpeed");
                }
            }
        }

        [Category("Crusher Parameters")]
        [Description("Mortor speed as a percentage.")]
        [CycadJALTELINElement]
        public ValueAndPercentage MotorSpeed
        {
            get
            {
                return motorSpeed;
            }
            set
            {
                if (motorSpeed != value)
                {
                    RaisePropertyChangingEvent("MotorSpeed");
                    motorSpeed = value;
                    RaisePropertyChangedEvent("MotorSpeed");
                }
            }
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            base.DrawShape(engine);
        }

        /// <summary>
        /// Builds a vector symbol inside the bounding box: a filled circle at the top, an outline
        /// of connected lines and two stacked bars at the bottom with a thicker outline. For a 2.7
        /// m square box, w1 is 1.35 m and each bar is 0.16875 m high.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D point1 = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            Point2D point2 = new Point2D(BoundingRectangle.Right, BoundingRectangle.Top);
            MeasurementUnit measurementUnit1 = BoundingRectangle.Width;
           
            MeasurementUnit measurementUnit2 = BoundingRectangle.Height;
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Polyspline symbol2 = new Polyspline();
            Line line = new Line();
            //rectangle across the top
            MeasurementUnit w1 = measurementUnit1 * 0.5;
            // One sixteenth of the height, so with a 2.7 m height the bottom bar is 0.16875 m tall
            // and half the box wide.
            MeasurementUnit h1 = measurementUnit2 / 16.0;
            Rectangle2D rect = new Rectangle2D(BoundingRectangle.Center.X - w1 / 2, BoundingRectangle.Bottom - h1, w1, h1);

            //Second rectangle
            MeasurementUnit w2 = measurementUnit1;
            MeasurementUnit h2 = measurementUnit2 / 16.0;
            Rectangle2D rect2 = new Rectangle2D(BoundingRectangle.Center.X - w1, BoundingRectangle.Bottom - h1 - h2, w2, h2);

            // A full 0 to 360 degree arc inside a square whose side is half the width, centred
            // horizontally and touching the top. For a 2.7 m width, this gives a 1.35 m circle.
            Arc upper_arc = new Arc(new Rectangle2D(BoundingRectangle.Center.X - measurementUnit1 / 4.0, BoundingRectangle.Top, measurementUnit1 / 2.0, measurementUnit1 / 2.0), 0, 360.0f);
            Rendering.DrawGeometryPrimitive(engine, upper_arc);
            Rendering.FillGeometryPrimitive(engine, upper_arc);

            MeasurementUnit measurementUnit1_mod = measurementUnit1 * 0.75;
            MeasurementUnit measurementUnit2_mod = measurementUnit2 - h1 - h2 - w1 / 3.0;
            // A slanted line runs from one eighth of the width in from the left, at the top of the
            // stacked bars, to the left edge at w1/2 below the top.
            p1.X = point1.X + measurementUnit1 / 8.0;
            p1.Y = BoundingRectangle.Bottom - h1 - h2;
            p2.X = point1.X;
            p2.Y = point1.Y + w1 / 2.0;
            line = new Line(p1, p2);
            symbol2.AddToTail(line);

            // A horizontal line spans the full width at w1/4 below the top.
            p1.X = point1.X;
            p1.Y = point1.Y + w1 / 4.0;
            p2.X = point1.X + measurementUnit1;
            p2.Y = point1.Y + w1 / 4.0;
            line = new Line(p1, p2);
            symbol2.AddToTail(line);


            // Mirrors the first slanted line on the right edge.
            p1.X = point1.X + measurementUnit1;
            p1.Y = point1.Y + w1 / 2.0;
            p2.X = point1.X + measurementUnit1 - measurementUnit1 / 8.0;
            p2.Y = BoundingRectangle.Bottom - h1 - h2;
            line = new Line(p1, p2);
            symbol2.AddToTail(line);

            p1.X = point1.X + measurementUnit1 - measurementUnit1 / 8.0;
            p1.Y = BoundingRectangle.Bottom - h1 - h2;
            p1.X = point1.X + measurementUnit1 / 8.0;
            p1.Y = BoundingRectangle.Bottom - h1 - h2;
            line = new Line(p1, p2);
            symbol2.AddToTail(line);
            //draw the lines
            
            Rendering.FillGeometryPrimitive(engine, symbol2);
            // The figure is filled first and then outlined, so the outline stays visible over the
            // fill.
            Rendering.DrawGeometryPrimitive(engine, symbol2);
            symbol2.CloseFigure();

            // A temporary copy of the element's style with its outline weight multiplied by 1.5 in
            // the same unit; a weight of 2 becomes 3. The using block disposes it afterwards.
            using (Style drawingStyle = new Style())
            {
                Style.CopyValue(drawingStyle);
                LineWeight lineWeight = Style.OutlineProperties.Weight;
                MeasurementUnit weight = new MeasurementUnit(1.5 * lineWeight.Weight.Value, lineWeight.Weight.UnitType);
                drawingStyle.OutlineProperties.Weight = new LineWeight(weight);

                // Only the two bottom bars are drawn with the thicker outline.
                engine.Graphics.SetStyle(drawingStyle);
                Rendering.DrawGeometryPrimitive(engine, rect);
                Rendering.FillGeometryPrimitive(engine, rect);

                Rendering.DrawGeometryPrimitive(engine, rect2);
                Rendering.FillGeometryPrimitive(engine, rect2);
            } 
        }

        #region Miscellaneous

        #region OnAddToDiagram(...)

        /// <summary>
        /// The size is set before PositionConnectionPoints, so the points are placed on the final
        /// 2.7 m by 2.9 m box.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            AssignPaternity();
            Size = new Size2D(new MeasurementUnit(2.7, MeasurementUnitType.Meter), new MeasurementUnit(2.9, MeasurementUnitType.Meter));
            PositionConnectionPoints();
            ColorAllConnectionPoints();
            // The equipment tag is placed at the bottom centre of the element.
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
        }

        #endregion

        //Overridden from PFDLibBase
        #region PositionConnectionPoints()

        protected override void PositionConnectionPoints()
        {
            // If there is no "Inlet" point, nothing is positioned, not even the outlet.
            if (ConnectionPoints.Contains("Inlet"))
            {
                // Block drawing uses its own layout and skips the offsets below.
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }

                Point2D connectionPointOffset;
                connectionPointOffset = new Point2D();
                if (ConnectionPoints.Contains("Inlet"))
                {
                    // Both terms evaluate to zero (width times 0.0, Top minus Top), so the inlet
                    // sits exactly on the TopRight anchor.
                    connectionPointOffset.X = (-(BoundingRectangle.Right - BoundingRectangle.Left)) * 0.0;
                    connectionPointOffset.Y = (BoundingRectangle.Top - BoundingRectangle.Top);

                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.TopRight;
                    ConnectionPoints["Inlet"].Offset = (Point2DExtended)connectionPointOffset;

                }

                if (ConnectionPoints.Contains("Outlet"))
                {

                    // Also zero in both directions, so the outlet sits on the MiddleLeft anchor.
                    // The same offset point is reused from the inlet.
                    connectionPointOffset.X = (-(BoundingRectangle.Right - BoundingRectangle.Left)) * 0.0;
                    connectionPointOffset.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.0;

                    ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.MiddleLeft;
                    ConnectionPoints["Outlet"].Offset = (Point2DExtended)connectionPointOffset;


                    // Labels the stream that leaves through the outlet.
                    ConnectionPoints["Outlet"].Product = "HPGR Product";
                }
            }
        }

        #endregion

        #endregion
    }
}
