/*
 * Defines a dam unit for a process flow diagram, built on SeparatorBase, which can be saved,
 * cloned, drawn and exported to XML, and which carries one extra setting: the moisture of the
 * tailings. When the unit is added to a diagram, its connection points are rebuilt so that it has
 * a tailings outlet, a run-off outlet and an evaporation outlet in place of three inherited
 * points. PositionConnectionPoints then places each point as a fraction of the bounding rectangle.
 * The tailingsMoisture field is shared by serialization, cloning, the property grid and the XML
 * export, so all four must change together.
 */
using System;
using System.Xml;
using System.Drawing;
using System.ComponentModel;

using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;

using DorvoTec;

namespace ValleDex
{
	/// <summary>
	/// The type converter and CustomElementType attribute register the dam with the element
	/// library; the class adds drawing, connection layout and a tailings moisture setting to
	/// SeparatorBase.
	/// </summary>
	[TypeConverter(typeof(CycadElementTypeConverter))]
	[CustomElementType("Dam1", "Jordan","Steady State")]

    internal class Dam1 : SeparatorBase, IProcessUnit, IControllerPointContainer, IDataPointContainer, IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
    {
        /// <summary>
        /// Each outlet's label doubles as its key in ConnectionPoints, and OnAddToDiagram and
        /// PositionConnectionPoints look it up by that string.
        /// </summary>
        public ConnectionPoint tailingsOut = new ConnectionPoint(ConnectionPointType.Outlet, ElementPointPositionType.Absolute, "Tailings");
        public ConnectionPoint runOff = new ConnectionPoint(ConnectionPointType.Outlet, ElementPointPositionType.Absolute, "Run Off");
        public ConnectionPoint evapRate = new ConnectionPoint(ConnectionPointType.Outlet, ElementPointPositionType.Absolute, "Evaporation");

        /// <summary>
        /// Starts as a fresh object, so the property getter and XML export never see null on a new
        /// unit.
        /// </summary>
        private ValueAndPercentage tailingsMoisture = new ValueAndPercentage();

		/// <summary>
		/// The new unit starts 7 inches by 1 inch; OnAddToDiagram may still replace this size.
		/// </summary>
		public Dam1()
		{
   			Size = new Size2D(new MeasurementUnit(7.0, MeasurementUnitType.Inch),
				new MeasurementUnit(1.0, MeasurementUnitType.Inch));
		}

		#region Serialization
		/// <summary>
		/// Deserialization constructor; the base reads the archive, which calls
		/// DeserializeObjectInfo below to restore tailingsMoisture.
		/// </summary>
		[Description("Constructor.")]
		protected Dam1(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		/// <summary>
		/// The base data is written first and then the version, then tailingsMoisture;
		/// DeserializeObjectInfo must read them back in the same order.
		/// </summary>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);

			// write version
			archive.WriteVersion(1, 0, 0, 1);


			// library specific data	
			archive.WriteObject(tailingsMoisture);
		
		}

		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);

			// read version
			archive.ReadVersion(1, 0, 0, 1);


			// library specific data
			tailingsMoisture = archive.ReadObject() as ValueAndPercentage;
 		}

		#endregion

		#region ICloneable interface

		/// <summary>
		/// After the base copy, the clone receives the result of tailingsMoisture.Clone() instead
		/// of the same reference.
		/// </summary>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals (shallowCopy, resetNontransferableData);
			if (shallowCopy is Dam1)  
			{
				(shallowCopy as Dam1).tailingsMoisture = (tailingsMoisture.Clone() as ValueAndPercentage);
			}
		}

		#endregion

		#region drawing



        /// <summary>
        /// The dam symbol is drawn only in the Standard drawing mode; the base drawing is done in
        /// every mode.
        /// </summary>
        protected override void DrawShape(IRenderEngine engine)
        {
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }

            base.DrawShape(engine);
        }

        /// <summary>
        /// Every coordinate is a fraction of the bounding rectangle, so the symbol scales with the
        /// element; for example, with a 7 by 1 inch box, p5 lies 1.7325 in right of and 0.75 in
        /// below the top-left corner.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            using (Style fillStyle = new Style())
            {
                Style.CopyValue(fillStyle);
                fillStyle.FillProperties.Color = Color.White;
                Rendering.FillGeometryPrimitive(engine, BoundingRectangle);
            }
            // p0 is the top-left corner, and every point below is offset from it.
            Point2D p0 = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit width = new MeasurementUnit();
            width = BoundingRectangle.Width;
            MeasurementUnit height = new MeasurementUnit();
            height = BoundingRectangle.Height;

            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Point2D p3 = new Point2D();
            Point2D p4 = new Point2D();
            Point2D p5 = new Point2D();
            Point2D p6 = new Point2D();
            Point2D p7 = new Point2D();
            Point2D p8 = new Point2D();
            Point2D p9 = new Point2D();
            Point2D pA = new Point2D();
            Point2D pB = new Point2D();
            Point2D pC = new Point2D();
            Point2D pD = new Point2D();
            Point2D pE = new Point2D();
            Point2D pF = new Point2D();
            Point2D pG = new Point2D();

            // p1 to pA trace the dam profile from the middle of the left edge (p1) to the
            // bottom-right corner (pA), dipping to p6 at 90% of the height; pB to pG are the ends
            // of three short horizontal lines inside it.
            p1.X = p0.X;
            p1.Y = p0.Y + height / 2;
            p2.X = p0.X + width * .075;
            p2.Y = p0.Y + height / 2;
            p3.X = p0.X + width * .1;
            p3.Y = p0.Y;
            p4.X = p0.X + width * .185;
            p4.Y = p0.Y;
            p5.X = p0.X + width * .2475;
            p5.Y = p0.Y + height * .75;
            p6.X = p0.X + width * .7;
            p6.Y = p0.Y + height * .90;
            p7.X = p0.X + width * .775;
            p7.Y = p0.Y + height * .1;
            p8.X = p0.X + width * .86;
            p8.Y = p0.Y + height * .1;
            p9.X = p0.X + width * .91;
            p9.Y = p0.Y + height;
            pA.X = p0.X + width * 1;
            pA.Y = p0.Y + height;
            pB.X = p0.X + width * 0.35;
            pB.Y = p0.Y + height * 0.35;
            pC.X = p0.X + width * 0.65;
            pC.Y = p0.Y + height * 0.35;
            pD.X = p0.X + width * 0.45;
            pD.Y = p0.Y + height * 0.45;
            pE.X = p0.X + width * 0.55;
            pE.Y = p0.Y + height * 0.45;
            pF.X = p0.X + width * 0.205;
            pF.Y = p0.Y + height * 0.25;
            pG.X = p0.X + width * 0.76;
            pG.Y = p0.Y + height * 0.25;

            Line l1 = new Line(p1, p2);
            Line l2 = new Line(p2, p3);
            Line l3 = new Line(p3, p4);
            Line l4 = new Line(p4, p5);
            Line l5 = new Line(p5, p6);
            Line l6 = new Line(p6, p7);
            Line l7 = new Line(p7, p8);
            Line l8 = new Line(p8, p9);
            Line l9 = new Line(p9, pA);
            Line l10 = new Line(pB, pC);
            Line l11 = new Line(pD, pE);
            Line l12 = new Line(pF, pG);

            // Only l1 to l9 go into the polyspline, so it is the filled outline; l10 to l12 are
            // drawn separately.
            Polyspline outline = new Polyspline();
            outline.AddToTail(l1);
            outline.AddToTail(l2);
            outline.AddToTail(l3);
            outline.AddToTail(l4);
            outline.AddToTail(l5);
            outline.AddToTail(l6);
            outline.AddToTail(l7);
            outline.AddToTail(l8);
            outline.AddToTail(l9);

            // The fill is drawn before the outline so the outline's stroke stays visible.
            Rendering.FillGeometryPrimitive(engine, outline);
            Rendering.DrawGeometryPrimitive(engine, outline);

            // l12 is drawn before the dotted style is set, so it keeps the element's normal line
            // style.
            Rendering.DrawGeometryPrimitive(engine, l12);

            // The style's outline properties are copied from the element and then changed to dots,
            // so l10 and l11 come out dotted.
            using (Style newStyle = new Style())
            {
                newStyle.OutlineProperties = Style.OutlineProperties;
                newStyle.OutlineProperties.DashStyle = LineDashStyle.Dot;
                engine.Graphics.SetStyle(newStyle);

                Rendering.DrawGeometryPrimitive(engine, l10);
                Rendering.DrawGeometryPrimitive(engine, l11);
            }
        }

        /// <summary>
        /// After any move or resize, a size left in Display units is switched back to inches.
        /// </summary>
        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);
            if (Size.GetUnitType() == MeasurementUnitType.Display)
            {
                Size.SetUnitType(MeasurementUnitType.Inch);
            }
        }

        /// <summary>
        /// A Display-unit size is taken to mean the unit is being added for the first time, and the
        /// size is replaced with 1 and 7 inch dimensions.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            if (Size.GetUnitType() == MeasurementUnitType.Display)  // is first time
            {
                Size = new Size2D(new MeasurementUnit(1.0, MeasurementUnitType.Inch),
                    new MeasurementUnit(7.0, MeasurementUnitType.Inch));
            }

            // make sure the outlet is added correctly
           if (!ConnectionPoints.Contains("Tailings")) ConnectionPoints.Add(tailingsOut);
           // Every add or remove is guarded by Contains, so running this again on a unit that is
           // already set up leaves its point list unchanged.
           if (!ConnectionPoints.Contains("Run Off")) ConnectionPoints.Add(runOff);
           // The inherited Outlet, Separated and Wash Water points are removed; the dam keeps only
           // its inlet and the three outlets declared above.
           if (ConnectionPoints.Contains("Outlet")) ConnectionPoints.Remove(output1);
           if (ConnectionPoints.Contains("Separated")) ConnectionPoints.Remove(outputA);
           if (ConnectionPoints.Contains("Wash Water")) ConnectionPoints.Remove(inputA);
           if (!ConnectionPoints.Contains("Evaporation")) ConnectionPoints.Add(evapRate);

            // The points are positioned and colored after the list has been rebuilt, so the new
            // outlets are included.
            PositionConnectionPoints();
            ColorAllConnectionPoints();
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
        }
        #endregion

		#region GeneralProperties
        /// <summary>
        /// The name "Dam" is shown to users, and the equipment code "DAM" is used for tags; both
        /// are hidden from the property grid.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return "Dam";
            }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Dam";
            }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "DAM";
            }
        }

        /// <summary>
        /// Offsets are fractions of the bounding width and height, applied only to points that are
        /// present. In block mode, the block layout is used and the custom offsets below are
        /// skipped.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            // position connection points
            if (ConnectionPoints.Contains("Inlet"))  // have to have this test because the connection points
            {
                                            // are also initialized from clone which circumvents serialization
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }

                Point2D p = new Point2D();

                if (ConnectionPoints.Contains("Inlet"))
                {
                    // For example, a 7 by 1 inch box puts the inlet 2.1 in across and 0.25 in
                    // down.
                    p.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.3;
                    p.Y = (BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.25;
                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Relative;
                    ConnectionPoints["Inlet"].Offset = (Point2DExtended)(p);
                }
                if (ConnectionPoints.Contains("Run Off"))
                {
                    p.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.7 ;
                    p.Y = (BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.25 ;
                    ConnectionPoints["Run Off"].PositionType = ElementPointPositionType.Relative;
                    ConnectionPoints["Run Off"].Offset = (Point2DExtended)(p);
                    ConnectionPoints["Run Off"].Product = "Dam Run Off";
                }
                // Evaporation and Vent get the same offset at the left edge, but use the Auto
                // position type, so the offset may not set their final place.
                if (ConnectionPoints.Contains("Evaporation"))
                {
                    p.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                    p.Y = (BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.25 ;
                    ConnectionPoints["Evaporation"].PositionType = ElementPointPositionType.Auto;
                    ConnectionPoints["Evaporation"].Offset = (Point2DExtended)(p);
                    ConnectionPoints["Evaporation"].Product = "Dam Evaporation";
                }
                // A Vent point, if present, is tagged with the same "Dam Evaporation" product as
                // the Evaporation outlet.
                if (ConnectionPoints.Contains("Vent"))
                {
                    p.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                    p.Y = (BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.25;
                    ConnectionPoints["Vent"].PositionType = ElementPointPositionType.Auto;
                    ConnectionPoints["Vent"].Offset = (Point2DExtended)(p);
                    ConnectionPoints["Vent"].Product = "Dam Evaporation";
                }
                if (ConnectionPoints.Contains("Tailings"))
                {
                    p.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.8 ;
                    p.Y = (BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.75 ;
                    ConnectionPoints["Tailings"].PositionType = ElementPointPositionType.Relative;
                    ConnectionPoints["Tailings"].Offset = (Point2DExtended)(p);
                    ConnectionPoints["Tailings"].Product = "Dam Tailings";
                }
                
            }

        }

        /// <summary>
        /// The CycadElement attribute, the Calculation category and the description expose the
        /// moisture as an editable calculation input.
        /// </summary>
        [CycadElement]
        [Description("The moisture of the tailings.")]
        [Category("Calculation")]
        public ValueAndPercentage TailingsMoisture
        {
            get
            {
                return tailingsMoisture;
            }
            set
            {
                // Change events are raised only when the new value is different by the != test,
                // and the changing event is raised before the field is updated.
                if (tailingsMoisture != value)
                {
                    RaisePropertyChangingEvent("Tailings Moisture");
                    tailingsMoisture = value;
                    RaisePropertyChangedEvent("Tailings Moisture");
                }
            }
        }

		#endregion





		#region XML
		/// <summary>
		/// The base writes its parameters first; the dam then appends its own entry to the node's
		/// ParameterList child.
		/// </summary>
		public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
		{
			base.XmlProcessUnit (node, doc);
			CycadXml xml = new CycadXml();

			// process unit parameter list


			System.Xml.XmlNode parameterList = node.SelectSingleNode("ParameterList");
			// Only the percentage and unit of the moisture are exported, not its absolute value.
			xml.AppendXmlParameterNode(parameterList, "Tailings Moisture", tailingsMoisture.Percentage, tailingsMoisture.Unit);
		}

		#endregion

	}
}
