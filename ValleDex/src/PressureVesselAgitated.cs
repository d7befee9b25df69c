using System;
using System.ComponentModel;
using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
using DorvoTec;

namespace ValleDex
{
	#region PressureVesselAgitated
	/// <summary>
	/// This class represents an agitated pressure vessel Process Unit drawing object.
	/// </summary>
	[CustomElementType("PressureVesselAgitated", "Harlow", "Steady State")]
	[TypeConverter(typeof(CycadElementTypeConverter))]
	internal class PressureVesselAgitated
		: PressureVessel, IProcessUnit
	{
		/// <summary>
		/// The agitator belongs to this vessel alone; it is replaced when deserializing and when
		/// cloning, and AgitatorTagAndPosition and AgitatorType read and write through it.
		/// </summary>
		private Agitator agitator = new Agitator();

		public PressureVesselAgitated()
		{
			agitator.Behavior.ConnectorRouting = ConnectorRouting.All;
			// The default size is 1.5 m wide by 1.75 m high, which sets the agitator's size in
			// DrawAgitator to 0.75 m by 1.575 m.
			Size = new Size2D(new MeasurementUnit(1.5, MeasurementUnitType.Meter), new MeasurementUnit(1.75, MeasurementUnitType.Meter));
		}

		/// <summary>
		/// Field initializers still run on this path, so the agitator starts as a new Agitator, but
		/// the ConnectorRouting and default Size from the parameterless constructor are not applied
		/// here.
		/// </summary>
		[Description("Constructor.")]
		protected PressureVesselAgitated(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}

		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			// The version marker and the agitator object are written after the base data, so
			// DeserializeObjectInfo must read them in exactly this order.
			archive.WriteVersion(2,0,0,7);
            archive.WriteObject(agitator);
		}

		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			archive.ReadVersion(2,0,0,7);
            // The 'as' cast leaves the field null if the stored object is not an Agitator.
            agitator = archive.ReadObject() as Agitator;
		}

		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);

			// Only a PumpBox-style type check: a copy that is not a PressureVesselAgitated keeps
			// the base cloning only; otherwise the copy gets the agitator's Clone() result instead
			// of sharing this reference.
			if (!(shallowCopy is PressureVesselAgitated))
				return;

            (shallowCopy as PressureVesselAgitated).agitator = (Agitator)agitator.Clone();
		}
        
		protected override void DrawShape(IRenderEngine engine)
		{
			if (this.DrawingSelection == eDrawingSelection.Standard)
				DrawSymbol(engine);

            // The base shape is drawn before the agitator, so the agitator appears on top of the
            // vessel outline.
            base.DrawShape(engine);

            DrawAgitator(engine);
		}

		private void DrawSymbol(IRenderEngine engine)
		{

		}

        private void DrawAgitator(IRenderEngine engine)
        {
            double xRatio = 1.0;
            double yRatio = 1.0;

            // The ratios are the raw width and height values divided by 1.0, so the agitator is
            // 0.5 of the vessel's width value and 0.9 of its height value, and these are always
            // treated as meters.
            xRatio = this.BoundingRectangle.Width.Value / 1.0;
            yRatio = this.BoundingRectangle.Height.Value / 1.0;

            agitator.Size = new Size2D(new MeasurementUnit(0.5 * xRatio, MeasurementUnitType.Meter), new MeasurementUnit(0.90 * yRatio, MeasurementUnitType.Meter));
            
            Point2D P;
            P = new Point2D();
            // The agitator starts at the vessel's Location and is moved only in Y, by minus 0.2 of
            // the height; at 1.75 m high that is an offset of -0.35, while the X offset is always
            // zero.
            P = this.Location;
            P.Offset(new Point2D() { X = ((this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0), Y = -((this.BoundingRectangle.Bottom - this.BoundingRectangle.Top) * 0.2) });
            agitator.Location = P;

            // A temporary style takes its values through Style.CopyValue and gets a 0.35 mm
            // outline. The agitator and its tag text are drawn with it, and then the element's own
            // Style is set back on the graphics before the temporary style is disposed.
            using (Style style = new Style())
            {
                Style.CopyValue(style);
                style.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.35, MeasurementUnitType.Millimeter));
                engine.Graphics.SetStyle(style);
                agitator.Render(engine);
                agitator.DrawTagText(engine);
                engine.Graphics.SetStyle(this.Style);
            }
        }

        /// <summary>
        /// Unlike OnAddToDiagram, which swaps a display-unit size for a fixed 1 m square, this path
        /// keeps the size values and only changes their unit type.
        /// </summary>
        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);

            // Position connection points come out wanky if actual dimensions not set
            if (this.Size.GetUnitType() == MeasurementUnitType.Display)
                this.Size.SetUnitType(MeasurementUnitType.Meter);
		}

		/// <summary>
		/// The order matters: first the base setup, then the size fix, and only then are points
		/// positioned from the bounding rectangle, colored, and the tag placed.
		/// </summary>
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);

			// Position connection points come out wanky if actual dimensions not set
			if (this.Size.GetUnitType() == MeasurementUnitType.Display)
				this.Size = new Size2D(new MeasurementUnit(1.0, MeasurementUnitType.Meter), new MeasurementUnit(1.0, MeasurementUnitType.Meter));

            PositionConnectionPoints();
            ColorAllConnectionPoints();
            // The getter returns the base tag object, so this assignment changes its Position
            // directly and skips the change events in the setter.
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleRight;

        }
      
        /// <summary>
        /// Sets the pipe point positions relative to location on the blocks
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            // With no "Inlet" point, nothing is repositioned; block drawing hands the whole layout
            // to PositionConnectionPointsDrawAsABlock.
            if (ConnectionPoints.Contains("Inlet"))
            {
                if (this.DrawAsBlock == true)
                {
                    this.PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    // PTemp is shared by every branch, but each branch sets both X and Y before
                    // using it, so no values carry over from one point to the next.
                    Point2D PTemp;
                    PTemp = new Point2D();
                    if (ConnectionPoints.Contains("Inlet") == true)
                    {
                        // Inlet sits at -0.45 of the width with Y zero (Top minus Top); for a 1.5
                        // m width that is an X offset of -0.675.
                        PTemp.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.45;
                        PTemp.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Top);
                        ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Absolute;
                        ConnectionPoints["Inlet"].Offset = (Point2DExtended)(PTemp);
                    }

                    if (ConnectionPoints.Contains("Inlet2") == true)
                    {
                        // Inlet2 sits at -0.35 of the width, -0.525 for a 1.5 m width, just inside
                        // Inlet.
                        PTemp.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.35;
                        PTemp.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Top);
                        ConnectionPoints["Inlet2"].PositionType = ElementPointPositionType.Absolute;
                        ConnectionPoints["Inlet2"].Offset = (Point2DExtended)(PTemp);
                    }

                    if (ConnectionPoints.Contains("Outlet") == true)
                    {
                        // A Top port puts Outlet at +0.45 of the width as an absolute offset,
                        // mirroring Inlet. A Bottom port uses the Center position type with a zero
                        // offset. For any other PortPosition the offset is left unchanged, but the
                        // Product is still set.
                        if (PortPosition == eTankPortPosition.Top)
                        {
                            PTemp.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.44999999999999996;
                            PTemp.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.0;
                            ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Absolute;
                            ConnectionPoints["Outlet"].Offset = (Point2DExtended)(PTemp);
                        }
                        else if (PortPosition == eTankPortPosition.Bottom)
                        {
                            PTemp.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0;
                            PTemp.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.0;
                            ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Center;
                            ConnectionPoints["Outlet"].Offset = (Point2DExtended)(PTemp);
                        }
                        ConnectionPoints["Outlet"].Product = "Pressure Vessel Product";
                    }

                    if (ConnectionPoints.Contains("Vent") == true)
                    {
                        // Vent mirrors Inlet2 at +0.35 of the width.
                        PTemp.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.35;
                        PTemp.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.0;
                        ConnectionPoints["Vent"].PositionType = ElementPointPositionType.Absolute;
                        ConnectionPoints["Vent"].Offset = (Point2DExtended)(PTemp);
                        ConnectionPoints["Vent"].Product = "Pressure Vessel Vent";
                    }

                    if (ConnectionPoints.Contains("Outlet2") == true)
                    {
                        PTemp.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0;
                        PTemp.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.0;
                        // Outlet2 and Gas In use the East and West position types with zero
                        // offsets, so where they land depends on the position type alone.
                        ConnectionPoints["Outlet2"].PositionType = ElementPointPositionType.East;
                        ConnectionPoints["Outlet2"].Offset = (Point2DExtended)(PTemp);
                        ConnectionPoints["Outlet2"].Product = "Pressure Vessel Flash";
                    }

                    if (ConnectionPoints.Contains("Gas In") == true)
                    {
                        PTemp.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0;
                        PTemp.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.0;
                        ConnectionPoints["Gas In"].PositionType = ElementPointPositionType.West;
                        ConnectionPoints["Gas In"].Offset = (Point2DExtended)(PTemp);
                    }
                }
            }
        }

		[Browsable(false)]
		public override string FriendlyProcessName
		{
			get { return "Agitated Pressure Vessel"; }
        }

        [Browsable(false)]
		public override string FriendlyFullProcessName
		{
			get { return  "Agitated Pressure Vessel"; }
        }

        /// <summary>
        /// Gets the short name for the elmement.
        /// </summary>
		[Browsable(false)]
        public override string EquipmentCode
		{
			get { return  "PVA"; }
        }

        /// <summary>
        /// The 'new' property hides the base one so these attributes apply. The setter only does
        /// its work when '!=' reports a difference, and it invalidates between the changing and
        /// changed events.
        /// </summary>
        [Category("Process Unit"), Description("The equipment number or tag."), CycadElement()]
        public new EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            get
            {
                return base.EquipmentTagAndPosition;
            }
            set
            {
                if (this.EquipmentTagAndPosition != value)
                {
                    RaisePropertyChangingEvent("EquipmentTagAndPosition");
                    base.EquipmentTagAndPosition = value;
                    Invalidate();
                    RaisePropertyChangedEvent("EquipmentTagAndPosition");
                }
            }
        }       

        [Category("Process Unit"), Description("The equipment number or tag."), CycadElement()]
        public EquipmentTagAndPositionNew AgitatorTagAndPosition
        {
            get
            {
                // The tag is the agitator's own, separate from the vessel's
                // EquipmentTagAndPosition.
                return agitator.EquipmentTagAndPosition;
            }
            set
            {
                if (agitator.EquipmentTagAndPosition != value)
                {
                    RaisePropertyChangingEvent("EquipmentTagAndPosition");
                    agitator.EquipmentTagAndPosition = value;
                    Invalidate();
                    RaisePropertyChangedEvent("EquipmentTagAndPosition");
                }
            }
        }

        [Category("Process Unit"), Description("The equipment number or tag."), CycadElement()]
        public eAgitatorType AgitatorType
        {
            get
            {
                // AgitatorType stores its value in the agitator's AgitationEquipment, and
                // Invalidate makes the next draw pick up the change.
                return agitator.AgitationEquipment;
            }
            set
            {
                if (agitator.AgitationEquipment != value)
                {
                    RaisePropertyChangingEvent("EquipmentTagAndPosition");
                    agitator.AgitationEquipment = value;
                    Invalidate();
                    RaisePropertyChangedEvent("EquipmentTagAndPosition");
                }
            }
        }
    }
	#endregion
}
