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
	#region PumpBox
	/// <summary>
	/// This class represents a Pump Box Process Unit drawing object.
	/// </summary>
	[CustomElementType("PumpBox", "Harlow", "Steady State")]
	[TypeConverter(typeof(CycadElementTypeConverter))]
    internal class PumpBox
		: TankBase, IProcessUnit
	{
        /// <summary>
        /// These initializers run for both constructors, so a model of Default and an empty solids
        /// object are the values kept when an archive has neither.
        /// </summary>
        ePumpBoxModel model = ePumpBoxModel.Default;
        private ValueAndPercentage solids = new ValueAndPercentage();

		public PumpBox()
		{
			// The default size is 1.5 m by 1.0 m; the worked numbers in DrawSymbol and
			// PositionConnectionPoints use this size.
			Size = new Size2D(new MeasurementUnit(1.5, MeasurementUnitType.Meter), new MeasurementUnit(1.0, MeasurementUnitType.Meter));
		}

		[Description("Constructor.")]
		protected PumpBox(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}

		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			archive.WriteVersion(2,0,0,8);
            // The model is stored as an int and followed by the solids object;
            // DeserializeObjectInfo reads them back in that order.
            archive.Write((int)model);
            archive.WriteObject(solids);
        }

		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
            int dotVer = archive.ReadVersion(2,0,0,8);
            if (dotVer > IxdaLio.Serialization.DottedVersion.BuildVersion(2,0,0,7))
            {
                model = (ePumpBoxModel)((short)archive.ReadInt32());
                // The 'as' cast leaves solids null if the stored object is not a
                // ValueAndPercentage.
                solids = archive.ReadObject() as ValueAndPercentage;
            }
        }

		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);

			if (!(shallowCopy is PumpBox))
				return;

			// Only the Percentage goes into a new ValueAndPercentage for the copy. If solids is
			// null, the copy keeps whatever the shallow copy already holds. The model is copied as
			// a value.
			if (this.solids != null)
			{
				(shallowCopy as PumpBox).solids = new ValueAndPercentage();
				(shallowCopy as PumpBox).solids.Percentage = this.solids.Percentage;
			}
            (shallowCopy as PumpBox).model = this.model;
        }
        
		protected override void DrawShape(IRenderEngine engine)
		{
			// The symbol is drawn before the base shape, and only when Standard drawing is
			// selected.
			if (this.DrawingSelection == eDrawingSelection.Standard)
				DrawSymbol(engine);

            base.DrawShape(engine);
		}

		/// <summary>
		/// Used by the drawing engine to draw pump box
		/// </summary>
		/// <param name="engine"></param>
		private void DrawSymbol(IRenderEngine engine)
        {
            Point2D location;
            location = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit width;
            width = new MeasurementUnit();
            width = BoundingRectangle.Width;
            MeasurementUnit height;
            height = new MeasurementUnit();
            height = BoundingRectangle.Height;
            Point2D P1;
            P1 = new Point2D();
            Point2D P2;
            P2 = new Point2D();
            Point2D P3;
            P3 = new Point2D();
            Point2D P4;
            P4 = new Point2D();
            Point2D P5;
            P5 = new Point2D();
            Point2D P6;
            P6 = new Point2D();
            Point2D P7;
            P7 = new Point2D();
            Point2D P8;
            P8 = new Point2D();
            Point2D P9;
            P9 = new Point2D();

            // The outline goes from P1 at the left along the location row to 5% of the width, then
            // through the full height to P3, and on to P4 at 40% of the width. Next it runs
            // diagonally to P5 at 82.5% of the width and 40% of the height, then to P6 at 11.5% of
            // the height, across to P7 at 95% of the width, back to the location row at P8, and on
            // to P9 at the full width.
            P1.X = location.X;
            P1.Y = location.Y;

            P2.X = location.X + width * 0.05;
            P2.Y = location.Y;

            P3.X = location.X + width * 0.05;
            P3.Y = location.Y + height;

            P4.X = location.X + width * 0.4;
            P4.Y = location.Y + height;

            // With a 1.5 m by 1.0 m box, P5 is at Left+1.2375 and Top+0.4, P6 at Top+0.115, and P7
            // at Left+1.425.
            P5.X = location.X + width * 0.825;
            P5.Y = location.Y + height * 0.4;

            P6.X = location.X + width * 0.825;
            P6.Y = location.Y + height * 0.115;

            P7.X = location.X + width * 0.95;
            P7.Y = location.Y + height * 0.115;

            P8.X = location.X + width *0.95;
            P8.Y = location.Y;

            P9.X = location.X + width;
            P9.Y = location.Y;

            // P10 is on the location row directly in line with P5 and P6, so Line9 closes the
            // small compartment formed by P6, P7, P8 and P10.
            Point2D P10;
            P10 = new Point2D();
            P10.X = location.X + width * 0.825;
            P10.Y = location.Y;

            Line Line1 = new Line(P1, P2);
            Line Line2 = new Line(P2, P3);
            Line Line3 = new Line(P3, P4);
            Line Line4 = new Line(P4, P5);
            Line Line5 = new Line(P5, P6);
            Line Line6 = new Line(P6, P7);
            Line Line7 = new Line(P7, P8);
            Line Line8 = new Line(P8, P9);
            Line Line9 = new Line(P6, P10);
            

            // Line1 to Line8 are added in path order so each end meets the next start and one
            // connected outline is drawn; Line9 branches off P6 and is drawn by itself.
            Polyspline polyspline1 = new Polyspline();
            polyspline1.AddToTail(Line1);
            polyspline1.AddToTail(Line2);
            polyspline1.AddToTail(Line3);
            polyspline1.AddToTail(Line4);
            polyspline1.AddToTail(Line5);
            polyspline1.AddToTail(Line6);
            polyspline1.AddToTail(Line7);
            polyspline1.AddToTail(Line8);
            
            Rendering.DrawGeometryPrimitive(engine, polyspline1);
            Rendering.DrawGeometryPrimitive(engine, Line9);
		}

		/// <summary>
		/// Sets the pipe point positions relative to location on the blocks.
		/// </summary>
		protected override void PositionConnectionPoints()
		{
            // The whole layout is skipped when there is no "Inlet" point. Block drawing hands the
            // positions to PositionConnectionPointsDrawAsABlock.
            if (ConnectionPoints.Contains("Inlet") == true)
            {
                if (this.DrawAsBlock == true)
                {
                    this.PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    Point2D PTemp;
                    PTemp = new Point2D();
                    if (ConnectionPoints.Contains("Inlet") == true)
                    {
                        // Inlet sits at a zero X offset (minus zero is still 0) and a zero Y
                        // offset.
                        PTemp.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0;
                        PTemp.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Top);
                        ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Absolute;
                        ConnectionPoints["Inlet"].Offset = (Point2DExtended)(PTemp);
                    }

                    if (ConnectionPoints.Contains("Outlet") == true)
                    {
                        // Outlet is measured from the West position: 0.05 of the width and 0.3 of
                        // the height, which gives (0.075, 0.3) for a 1.5 m by 1.0 m box.
                        PTemp.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.05;
                        PTemp.Y = (this.BoundingRectangle.Bottom - this.BoundingRectangle.Top) * 0.3;
                        ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.West;
                        ConnectionPoints["Outlet"].Offset = (Point2DExtended)(PTemp);
                        ConnectionPoints["Outlet"].Product = "Pumpbox Discharge";
                    }

                    if (ConnectionPoints.Contains("Water") == true)
                    {
                        // Water sits at -0.25 of the width, -0.375 for a 1.5 m width.
                        PTemp.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.25;
                        PTemp.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Top);
                        ConnectionPoints["Water"].PositionType = ElementPointPositionType.Absolute;
                        ConnectionPoints["Water"].Offset = (Point2DExtended)(PTemp);
                    }
                }
            }
		}

		/// <summary>
		/// Unlike OnAddToDiagram, which replaces a display-unit size with a 1 m square, this only
		/// changes the unit type of the existing size.
		/// </summary>
		protected override void OnSizePositionChanged(EventArgs e)
		{
			base.OnSizePositionChanged(e);

            // Position connection points come out wanky if actual dimensions not set
            if (this.Size.GetUnitType() == MeasurementUnitType.Display)
                this.Size.SetUnitType(MeasurementUnitType.Meter);
		}

		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
            
            // The rename runs first, so the "Water" branch in PositionConnectionPoints finds the
            // point that was Inlet2.
            ReplaceConnectionPointName("Inlet2", "Water");

            // Each removal is checked by point name but takes the inherited field for that point,
            // leaving only Inlet, Water and Outlet for the later steps.
            if (ConnectionPoints.Contains("Gas In") == true)
            {
                ConnectionPoints.Remove(gasIn);
            }

            if (ConnectionPoints.Contains("Vent") == true)
            {
                ConnectionPoints.Remove(gasOut);
            }

            
            if (ConnectionPoints.Contains("Outlet2") == true)
            {
                ConnectionPoints.Remove(flashOut);
            }

            // Points are colored once after the trimming, and then again with
            // ColorAllConnectionPoints after positioning.
            ColorConnectionPoints();

			// Position connection points come out wanky if actual dimensions not set
			if (this.Size.GetUnitType() == MeasurementUnitType.Display)
				this.Size = new Size2D(new MeasurementUnit(1.0, MeasurementUnitType.Meter), new MeasurementUnit(1.0, MeasurementUnitType.Meter));

            // Positioning runs only after the size fix, because every offset is worked out from
            // the bounding rectangle.
            PositionConnectionPoints();

            ColorAllConnectionPoints();

             // This goes through the getter to the base tag object, so no change events are
             // raised.
             EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleRight;
		}

        /// <summary>
        /// The 'new' property hides the base one so these attributes apply. The setter acts only
        /// when '!=' reports a difference and invalidates between the changing and changed events.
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

        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Pumpbox"; }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Pumpbox"; }
        }

        /// <summary>
        /// Gets the short name for the elmement.
        /// </summary>
        [Browsable(false)]
        public override string EquipmentCode
        {
            get { return "PMB"; }
        }
    
        [Category("Calculation"), Description("The percentage solids in the discharge. Controlled by controlled stream connected to the 'Water' connection point."), HookableAttribute(true), Recordable(true), InvalidateOnChanged(true), RefreshProperties(RefreshProperties.All), CycadElement()]
		public ValueAndPercentage Solids
		{
			get { return this.solids; }
			// The setter stores the given reference itself, and it raises events only when the new
			// value differs by '!=' from the current one.
			set
			{
                if (value != this.solids)
                {
                    RaisePropertyChangingEvent("Solids");
                    solids = value;
                    RaisePropertyChangedEvent("Solids");
                }
			}
        }

        [Category("Calculation"), Description("The pumpbox model. 'Default' means no control for solids in discharge, 'Solids' means control % solids in discharge."), HookableAttribute(true), Recordable(true), InvalidateOnChanged(true), RefreshProperties(RefreshProperties.All), CycadElement()]
        public ePumpBoxModel Model
        {
            get { return this.model; }
            set
            {
                if (value != this.model)
                {
                    RaisePropertyChangingEvent("Model");
                    model = value;
                    RaisePropertyChangedEvent("Model");
                }
            }
        }
        
        [Browsable(false)]
        public override string Reactions
        {
            get { return "Reactions"; }
        }

        [Browsable(false)]
        public override ValueAndPercentage SplitToSecondOutlet
        {
            // Each read returns a new ValueAndPercentage built from "0.0", so changes made to the
            // returned object are not kept.
            get { return new ValueAndPercentage("0.0"); }
        }
        
        #region XML Custom

        public override void XmlProcessUnitReadVerbose(System.Xml.XmlNode node)
        {
            base.XmlProcessUnitReadVerbose(node);


            CycadXml cycadXml = new CycadXml();
            // Any Model text other than exactly "Default" selects Solids; for example "default" in
            // lower case becomes Solids, because the comparison is case-sensitive.
            if (cycadXml.ReadXmlNode(node, "Model") == "Default")
            {
                model = ePumpBoxModel.Default;
            }
            else
            {
                model = ePumpBoxModel.Solids;
            }
            // Only the percentage is read in, and it goes into the existing solids object.
            solids.Percentage = cycadXml.ReadXmlNode(node, "Solids");
        }

        public override void XmlProcessUnitWriteVerbose(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
        {
            base.XmlProcessUnitWriteVerbose(node, doc);

            CycadXml cycadXml = new CycadXml();

            // The enum's ToString gives its member name, so a model written here as "Default" is
            // read back as Default by XmlProcessUnitReadVerbose.
            cycadXml.AppendXmlNode(node, "Model", model.ToString());
            cycadXml.AppendXmlNode(node, "Solids", solids.Percentage.ToString());
        }

        public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);

            
            CycadXml Xml = new CycadXml();
            // Get the name 'ParameterList' node
            System.Xml.XmlNode pListNode = node.SelectSingleNode("ParameterList");

            Xml.AppendXmlParameterNode(pListNode, "Solids", solids.Percentage.ToString());
            Xml.AppendXmlParameterNode(pListNode, "Model", model.ToString());
        }
        #endregion
    }
    #endregion
}
