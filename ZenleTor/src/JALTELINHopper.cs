using IxdaLio.DrariRix;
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
    /// <summary>
    /// Hopper.
    /// </summary>
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    [CustomElementType("JALTELIN Hopper", "Taryn", "JALTELIN Library")]
    public class JALTELINHopper : JALTELINProcessBase
    {
        #region private fields
        /// <summary>
        /// Set only by the public constructor; the archive constructor leaves it null.
        /// </summary>
        private ImageProvider _imageProvider;
        private int number_of_units = 1;
        #endregion

        #region properties
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Hopper"; }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Hopper"; }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get { return "HPR"; }
        }

        /// <summary>
        /// Any int is accepted, including zero or negatives. Assigning the current value raises no
        /// events; otherwise the changing event fires before the store and the changed event after
        /// it.
        /// </summary>
        [Category("Feeder Parameters")]
        [Description("Number of units.")]
        [CycadJALTELINElement()]
        public int NumberOfHoppers
        {
            get { return number_of_units; }
            set
            {
                if (this.number_of_units != value)
                {
                    this.RaisePropertyChangingEvent("NumberOfHoppers");
                    this.number_of_units = value;
                    this.RaisePropertyChangedEvent("NumberOfHoppers");
                }
            }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public JALTELINHopper()
            : base()
        {
            // Default footprint is 1.8 m by 2.7 m; OnAddToDiagram widens it to 2.0 m.
            this.Size = new Size2D(new MeasurementUnit(1.8, MeasurementUnitType.Meter), new MeasurementUnit(2.7, MeasurementUnitType.Meter));
            DrawingSelection = eDrawingSelection.SYMBOL | eDrawingSelection.ICON;
            _imageProvider = ImageProvider.GetInstance;
            // The picture below is sized to BoundingRectangle after the Size assignment, so that
            // order is needed.
            Image image = _imageProvider.GetImage("JALTELIN_Hopper.png");
            this.ElePicture = new Picture(new ImageDescriptor(image), this.BoundingRectangle, 1.0f);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="archive">The structured deserialization archive.</param>
        [Description("Constructor.")]
        protected JALTELINHopper(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }
        #endregion

        #region Serialization / Deserialization
        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        /// <param name="archive"></param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(1, 0, 0, 2);
            archive.Write(number_of_units);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive"></param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            int version = archive.ReadVersion(1, 0, 0, 2);
            if (version > DottedVersion.BuildVersion(1, 0, 0, 1))
            {
                number_of_units = archive.ReadInt32();
            }
            // Parentage is reassigned after loading, matching OnAddToDiagram.
            AssignPaternity();
        }
        #endregion
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // Adds nothing beyond the base copy.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #region Override drawing methods.
        protected override void DrawShape(IRenderEngine engine)
        {
            base.DrawShape(engine);       // need to redraw the name
        }

        /// <summary>
        /// Builds the same figure as the Grizzly symbol from the bounding rectangle. At 1.8 m by
        /// 2.7 m, the circle is 0.9 m across, the base bar is 0.9 m wide, and both bars are 0.16875
        /// m tall.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            // bounding rect elements
            Point2D tl = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit matlWidth = BoundingRectangle.Width;
            MeasurementUnit matlHeight = BoundingRectangle.Height;

            // The bounding square is half the width, centred and touching the top; it is drawn,
            // then filled.
            Arc hopperTopRoll = new Arc(new Rectangle2D(BoundingRectangle.Center.X - matlWidth / 4, BoundingRectangle.Top, matlWidth / 2, matlWidth / 2), 0, 360);      // arc for hopper top
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, hopperTopRoll);
            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, hopperTopRoll);

            // Draw the line-ish hopper shape
            Point2D hFrom = new Point2D();
            Point2D hTo = new Point2D();

            Polyspline hopperPolyline = new Polyspline();

            Line hopperLine = new Line();

            // Half the width, 0.9 m at 1.8 m: the base bar's width, the full-width bar's left
            // offset, and the source of the vertical offsets below.
            MeasurementUnit feederXOffsetHorzLineRight = matlWidth * 0.5;
            MeasurementUnit feederXOffsetHorzLineLeft = matlWidth * 0.5 / 2;

            MeasurementUnit grizzlyFeederBaseHeight = matlHeight / 16;
            Rectangle2D grizzlyFeederBase = new Rectangle2D(BoundingRectangle.Center.X - feederXOffsetHorzLineLeft, BoundingRectangle.Bottom - grizzlyFeederBaseHeight, feederXOffsetHorzLineRight, grizzlyFeederBaseHeight);

            MeasurementUnit grizzlyFeederHorzLineWidthAndHeight = matlWidth;
            // The second bar sits directly on top of the base bar because both heights are
            // subtracted from Bottom.
            MeasurementUnit grizzlyFeederHorzLineHeight = matlHeight / 16;
            Rectangle2D grizzlyFeederHorzLine = new Rectangle2D(BoundingRectangle.Center.X - feederXOffsetHorzLineRight, BoundingRectangle.Bottom - grizzlyFeederBaseHeight - grizzlyFeederHorzLineHeight, grizzlyFeederHorzLineWidthAndHeight, grizzlyFeederHorzLineHeight);

            // Lines
            hFrom.X = tl.X + matlWidth / 8;
            hFrom.Y = BoundingRectangle.Bottom - grizzlyFeederBaseHeight - grizzlyFeederHorzLineHeight;
            hTo.X = tl.X;
            // A quarter of the width below the top, 0.45 m at 1.8 m width.
            hTo.Y = tl.Y + feederXOffsetHorzLineRight / 2;
            hopperLine = new Line(hFrom, hTo); hopperPolyline.AddToTail(hopperLine);

            hFrom.X = tl.X;
            hFrom.Y = tl.Y + feederXOffsetHorzLineRight / 4;
            hTo.X = tl.X + matlWidth;
            hTo.Y = tl.Y + feederXOffsetHorzLineRight / 4;
            hopperLine = new Line(hFrom, hTo); hopperPolyline.AddToTail(hopperLine);

            hFrom.X = tl.X + matlWidth;
            hFrom.Y = tl.Y + feederXOffsetHorzLineRight / 2;
            hTo.X = tl.X + matlWidth - matlWidth / 8;
            hTo.Y = BoundingRectangle.Bottom - grizzlyFeederBaseHeight - grizzlyFeederHorzLineHeight;
            hopperLine = new Line(hFrom, hTo); hopperPolyline.AddToTail(hopperLine);

            hFrom.X = tl.X + matlWidth - matlWidth / 8;
            hFrom.Y = BoundingRectangle.Bottom - grizzlyFeederBaseHeight - grizzlyFeederHorzLineHeight;
            // hTo still holds the previous segment's end, so this line joins the two sloped lines
            // along the bar top.
            hFrom.X = tl.X + matlWidth / 8;
            hFrom.Y = BoundingRectangle.Bottom - grizzlyFeederBaseHeight - grizzlyFeederHorzLineHeight;
            hopperLine = new Line(hFrom, hTo); hopperPolyline.AddToTail(hopperLine);

            // Uses the engine's current style; the thicker style is applied only to the two bars
            // afterwards.
            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, hopperPolyline);
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, hopperPolyline);
            hopperPolyline.CloseFigure();

            using (Style grizzlyFillStyle = new Style())
            {
                this.Style.CopyValue(grizzlyFillStyle);

                LineWeight lineWeight = Style.OutlineProperties.Weight;
                // 1.5 times the element's outline weight in the same unit, so 2 becomes 3.
                MeasurementUnit lineWeightNew = new MeasurementUnit(1.5 * lineWeight.Weight.Value, lineWeight.Weight.UnitType);

                grizzlyFillStyle.OutlineProperties.Weight = new LineWeight(lineWeightNew);
                engine.Graphics.SetStyle(grizzlyFillStyle);
                IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, grizzlyFeederBase);
                IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, grizzlyFeederBase);
                IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, grizzlyFeederHorzLine);
                IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, grizzlyFeederHorzLine);
            }
        }
        #endregion

        #region Override connection point methods.
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            AssignPaternity();
            // The width changes from 1.8 m to 2.0 m before the ports are positioned, since their
            // layout reads BoundingRectangle.
            this.Size = new Size2D(new MeasurementUnit(2.0, MeasurementUnitType.Meter), new MeasurementUnit(2.7, MeasurementUnitType.Meter));
            PositionConnectionPoints();
            ColorAllConnectionPoints();
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleLeft;  // Changing the equipment tag position for JALTELIN Hopper
        }

        /// <summary>
        /// Position the equipment ports
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            // Set Up initial Connection Points
            if (ConnectionPoints.Contains("Inlet"))
                if (DrawAsBlock)   // IF drawing as a Block
                    PositionConnectionPointsDrawAsABlock();
                else
                {
                    // Reached only when Inlet exists and DrawAsBlock is false. Every term below
                    // multiplies by 0.0 or cancels, so each port sits exactly on its anchor.
                    Point2D c = new Point2D();  // New Offset
                    if (this.ConnectionPoints.Contains("Inlet"))   // Process Stream portion
                    {
                        c.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0;
                        c.Y = BoundingRectangle.Top - BoundingRectangle.Top;
                        // Inlet anchored at END_LEFT.
                        this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.END_LEFT;
                        this.ConnectionPoints["Inlet"].Offset = (Point2DExtended)(c);
                    }

                    if (this.ConnectionPoints.Contains("Outlet"))   // Process Stream portion
                    {
                        c.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0;
                        c.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.0;
                        // Outlet anchored at START_BOTTOM; its Product text is reset on every
                        // layout call.
                        this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.START_BOTTOM;
                        this.ConnectionPoints["Outlet"].Offset = (Point2DExtended)(c);
                        this.ConnectionPoints["Outlet"].Product = "Hopper Discharge";
                    }
                }
        }
        #endregion
    }
}
