using IxdaLio.DrariRix;
using static IxdaLio.DrariRix.Rendering;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorneNor.ImageProvider;
using DorvoTec;
using ValleDex;
using System;
using System.ComponentModel;
using System.Drawing;

namespace ZenleTor
{
    [CustomElementType("JALTELIN Tower Mill", "Robin Hale", "JALTELIN Library")]
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    public class JALTELINTowerMill : JALTELINProcessBase
    {
        #region Private variables
        private ImageProvider _imageProvider;
        #endregion

        #region Public Properties
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return ("Tower Mill"); }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return ("Tower Mill"); }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get { return ("MTW"); }
        }
        #endregion

        #region JALTELIN Properties
        int number_of_units = 1;
        #endregion

        #region Constructor
        public JALTELINTowerMill() : base()
        {
            // Size is set before BoundingRectangle is read below, so the picture covers 1.8 m by
            // 2.7 m; OnAddToDiagram later widens the element to 2.0 m.
            Size = new Size2D(new MeasurementUnit(1.8, MeasurementUnitType.Meter), new MeasurementUnit(2.7, MeasurementUnitType.Meter));
            DrawingSelection = eDrawingSelection.Both;

            _imageProvider = ImageProvider.GetInstance;
            Image image = _imageProvider.GetImage("JALTELIN_TowerMill.png");
            ElePicture = new Picture(new ImageDescriptor(image), this.BoundingRectangle, 1F);
        }
        #endregion

        #region Serialization methods
        [Description("Constructor.")]
        protected JALTELINTowerMill(StructuredDeserializationArchive archive) : base(archive)
        {
        }
        #endregion

        #region Serialization methods
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            // The version stamp is written after the base data. DeserializeObjectInfo reads it
            // back at the same point and reads the count only from 1.0.0.2 on.
            archive.WriteVersion(1, 0, 0, 2);
            archive.Write(number_of_units);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            int version = archive.ReadVersion(1, 0, 0, 2);
            if (version > DottedVersion.BuildVersion(1, 0, 0, 1))
            {
                number_of_units = archive.ReadInt32();
            }
            this.AssignPaternity();
        }
        #endregion

        #region Copy methods
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #endregion

        #region Tower mill properties
        #region NumberOfTowerMills

        [Category("Crusher Parameters")]
        [Description("Number of units.")]
        [CycadJALTELINElement]
        public int NumberOfTowerMills
        {
            get
            {
                return (number_of_units);
            }
            set
            {
                // Change events fire only when the value differs, Changing before the field is
                // updated and Changed after; no range is enforced, so zero or negative counts are
                // stored as given.
                if (number_of_units != value)
                {
                    this.RaisePropertyChangingEvent("NumberOfTowerMills");
                    number_of_units = value;
                    this.RaisePropertyChangedEvent("NumberOfTowerMills");
                }
            }
        }
        #endregion



        #endregion

        #region Drawing methods
        protected override void DrawShape(IRenderEngine engine)
        {
            // Only the Standard selection adds the vector symbol before base drawing; the
            // constructor's Both selection goes straight to base.DrawShape.
            if (DrawingSelection == eDrawingSelection.Standard)
                DrawSymbol(engine);
            base.DrawShape(engine);
        }

        /// <summary>
        /// Every coordinate comes from the bounding rectangle; with width 2.0 m and height 2.7 m,
        /// lidHeight = 1.0 m and legHeight = legHeight1 = 2.7 / 16 = 0.16875 m.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D location = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit width = BoundingRectangle.Width;
            MeasurementUnit height = BoundingRectangle.Height;
            Point2D startPoint = new Point2D(), endPoint = new Point2D();
            Line line;
            Polyspline psLeft = new Polyspline();

            MeasurementUnit lidHeight = width * 0.5, legHeight = height / 16;
            // With those numbers the lid is 1.0 m wide, centred horizontally and 0.16875 m tall,
            // starting at Bottom - 0.16875; the leg starts at Center.X - 1.0, which is the left
            // edge, spans the full 2.0 m and starts at Bottom - 0.3375.
            Rectangle2D lid = new Rectangle2D(BoundingRectangle.Center.X - lidHeight / 2, BoundingRectangle.Bottom - legHeight, lidHeight, legHeight);
            MeasurementUnit legWidth = width, legHeight1 = height / 16;
            Rectangle2D leg = new Rectangle2D(BoundingRectangle.Center.X - lidHeight, BoundingRectangle.Bottom - legHeight1 - legHeight, legWidth, legHeight1);
            // A full 0 to 360 degree arc in a width/2 square at Top gives a 1.0 m circle centred
            // horizontally, drawn and filled before the body.
            Arc top = new Arc(new Rectangle2D(BoundingRectangle.Center.X - width / 4, BoundingRectangle.Top, width / 2, width / 2), 0, 360);
            DrawGeometryPrimitive(engine, top);
            FillGeometryPrimitive(engine, top);
            // The four lines form the body: the left side from (Left + 0.25, Bottom - 0.3375) to
            // (Left, Top + 0.5), a bar at Top + 0.25 across the full width, the right side from
            // (Right, Top + 0.5) to (Right - 0.25, Bottom - 0.3375), and a bottom edge joining the
            // two lower ends.
            startPoint.X = location.X + width / 8;
            startPoint.Y = BoundingRectangle.Bottom - legHeight1 - legHeight1;

            endPoint.X = location.X;
            endPoint.Y = location.Y + lidHeight / 2;
            line = new Line(startPoint, endPoint);
            psLeft.AddToTail(line);

            startPoint.X = location.X;
            startPoint.Y = location.Y + lidHeight / 4;

            endPoint.X = location.X + width;
            endPoint.Y = location.Y + lidHeight / 4;

            line = new Line(startPoint, endPoint);
            psLeft.AddToTail(line);

            startPoint.X = location.X + width;
            startPoint.Y = location.Y + lidHeight / 2;

            endPoint.X = location.X + width - width/8;
            endPoint.Y = BoundingRectangle.Bottom - legHeight1 - legHeight1;

            line = new Line(startPoint, endPoint);
            psLeft.AddToTail(line);

            // endPoint still holds (Right - width/8, Bottom - 2 * legHeight1) from the right side,
            // so only startPoint is reset for the bottom edge.
            startPoint.X = location.X + width / 8;
            startPoint.Y = BoundingRectangle.Bottom - legHeight1 - legHeight1;
            
            line = new Line(startPoint, endPoint);
            psLeft.AddToTail(line);

            FillGeometryPrimitive(engine, psLeft);
            DrawGeometryPrimitive(engine, psLeft);

            psLeft.CloseFigure();
            // The temporary style gets an outline weight 1.5 times the element's own, e.g. 0.2 mm
            // becomes 0.3 mm, and is set on the graphics before the lid and leg are drawn; the
            // using block disposes it afterwards.
            using (Style style = new Style())
            {
                Style.CopyValue(style);
                LineWeight lineWeight = Style.OutlineProperties.Weight;
                MeasurementUnit newWidth = new MeasurementUnit(1.5 * lineWeight.Weight.Value, lineWeight.Weight.UnitType);
                LineWeight newweight = new LineWeight(newWidth);
                style.OutlineProperties.Weight = newweight;
                engine.Graphics.SetStyle(style);

                DrawGeometryPrimitive(engine, lid);
                FillGeometryPrimitive(engine, lid);
                DrawGeometryPrimitive(engine, leg);
                FillGeometryPrimitive(engine, leg);

            }




        }
        #endregion // Drawing

        #region Event Handling
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            AssignPaternity();
            // The width changes from the constructor's 1.8 m to 2.0 m before the points are
            // positioned against the new bounds.
            Size = new Size2D(new MeasurementUnit(2.0, MeasurementUnitType.Meter), new MeasurementUnit(2.7, MeasurementUnitType.Meter));

            this.PositionConnectionPoints();
            this.ColorAllConnectionPoints();
            this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.TopCenter;
        }

        protected override void PositionConnectionPoints()
        {
            // Placement runs only when an "Inlet" point exists, and DrawAsBlock hands over to the
            // base block layout and returns.
            if (this.ConnectionPoints.Contains("Inlet"))
            {
                if (DrawAsBlock)
                {
                    base.PositionConnectionPointsDrawAsABlock();
                    return;
                }
                Point2D newPoint = new Point2D();
                if (this.ConnectionPoints.Contains("Inlet"))
                {
                    // Both offsets evaluate to zero, e.g. (Top - Top) * 1 = 0, so Inlet sits
                    // exactly at the Top anchor and Outlet at the Bottom anchor.
                    newPoint.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0;
                    newPoint.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Top) * 1;
                    this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Top;
                    this.ConnectionPoints["Inlet"].Offset = (Point2DExtended)(newPoint);
                }

                if (this.ConnectionPoints.Contains("Outlet"))
                {
                    newPoint.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0;
                    newPoint.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0;
                    this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Bottom;
                    this.ConnectionPoints["Outlet"].Offset = (Point2DExtended)(newPoint);
                    // Only the Outlet point gets a product label here; any other point keeps
                    // whatever label it already had.
                    this.ConnectionPoints["Outlet"].Product = "Tower Mill Product";
                }

            }
        }

        #endregion //Event Handling

    }
}
