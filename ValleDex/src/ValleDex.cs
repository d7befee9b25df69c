/*
 * Defines two process-diagram element types: a filter press and an apron feeder. Each constructor
 * sets a default size. Serialization writes a fixed version marker after the base data, and
 * reading expects the same marker. Drawing adds a symbol scaled to the bounding rectangle when the
 * standard drawing selection is active, then hands over to the base drawing. When the element is
 * added to a diagram, its named connection points are placed, but only if an "Inlet" point exists;
 * in block mode the base block layout is used instead.
 */
using System;
using System.Xml;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using System.ComponentModel;
using DorvoTec;

namespace ValleDex
{
	/// <summary>
	/// Filter press element. The symbol is an inlet bar, a plate box with vertical plate lines, an
	/// end-cap outline on the right and V-shaped legs underneath.
	/// </summary>
	[CustomElementType("FilterPress","JDO","Steady State")]
	[System.ComponentModel.TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]
	internal class FilterPress : FilterBase
	{
		#region Constructors

		public FilterPress():base()
		{
			// Default footprint is 2 cm wide by 1 cm tall. The symbol coordinates below are
			// fractions of the bounding rectangle, so they scale when the element is resized.
			Size = new Size2D(new MeasurementUnit(2.0, MeasurementUnitType.Centimeter),new MeasurementUnit(1.0, MeasurementUnitType.Centimeter));
		}

		#endregion

		#region Serialization methods

		/// <summary>
		/// Restores state through the base archive constructor. This class reads no fields of its
		/// own.
		/// </summary>
		[Description("Constructor.")]
		protected FilterPress(StructuredDeserializationArchive archive):base(archive)
		{
		}
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			archive.WriteVersion(1,0,0,1);
		}
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			archive.ReadVersion(1,0,0,1);
		}

        #endregion

        #region Cloning methods

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // Adds no state of its own, so cloning is left entirely to the base.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        #endregion

        #region Public properties

        #endregion

        #region DOM related methods

        protected override void DrawShape(IRenderEngine engine)
        {
            // Draw the symbol if required
            if (this.DrawingSelection == eDrawingSelection.Standard)
            {
                this.DrawSymbol(engine);
            }

			// The base drawing runs after the symbol, so anything it draws lands on top of the
			// symbol.
			base.DrawShape(engine);
			
		}
		/// <summary>
		/// Corner points come from the bounding rectangle: p is top-left, pp top-right, ppp
		/// bottom-right and pCorner bottom-left. Every shape is measured from these corners in
		/// fractions of width and height.
		/// </summary>
		private void DrawSymbol(IRenderEngine engine)
		{
			MeasurementUnit height = new MeasurementUnit();
			height = this.BoundingRectangle.Height;
			MeasurementUnit width = new MeasurementUnit();
			width = this.BoundingRectangle.Width;

			Point2D p = new Point2D();
			p.Y = this.BoundingRectangle.Top;
			p.X = this.BoundingRectangle.Left;

			Point2D pp = new Point2D();
			pp.Y = this.BoundingRectangle.Top;
			pp.X = this.BoundingRectangle.Right;

			Point2D ppp = new Point2D();
			ppp.Y = this.BoundingRectangle.Bottom;
			ppp.X = this.BoundingRectangle.Right;

			Point2D pCorner = new Point2D();
			pCorner.Y = this.BoundingRectangle.Bottom;
			pCorner.X = this.BoundingRectangle.Left;

			Polyspline  endCap = new Polyspline();

			Point2D pLine1 = new Point2D();
			Point2D pLine2 = new Point2D();

			// Inlet bar covers the left 10% of the width and the top 80% of the height. At the
			// default 2 by 1 cm, that is 0.2 cm by 0.8 cm.
			Rectangle2D rectInlet = new Rectangle2D(p.X,p.Y,width*0.1,height*0.8);
			Rendering.FillGeometryPrimitive(engine, rectInlet);
			Rendering.DrawGeometryPrimitive(engine, rectInlet);

			// Plate box spans x from 10% to 85% of the width and y from 7.5% to 72.5% of the
			// height. At 2 by 1 cm, that is x 0.2–1.7 cm and y 0.075–0.725 cm.
			Rectangle2D rectBox = new Rectangle2D(p.X+width*0.1,p.Y+height*0.075,width*0.75,height*0.65);
			Rendering.FillGeometryPrimitive(engine, rectBox);
			Rendering.DrawGeometryPrimitive(engine, rectBox);

			// The six lines trace the end-cap outline: along the top from 85% to 95% of the width,
			// a slant to the right edge at 32% of the height (0.4 × 0.8), straight down to 48%, a
			// slant back to 95% of the width at 80% height, left to 85%, and up to the start.
			pLine1.X = p.X+width*0.85;
			pLine1.Y = p.Y;
			pLine2.X = pp.X-width*0.05;
			pLine2.Y = pp.Y;

			Line line1 = new Line(pLine1,pLine2);

			pLine1.X = pp.X-width*0.05;
			pLine1.Y = pp.Y;
			pLine2.X = pp.X;
			pLine2.Y = pp.Y+height*0.4*0.8;

			Line line2 = new Line(pLine1,pLine2);

			pLine1.X = pp.X;
			pLine1.Y = pp.Y+height*0.4*0.8;
			pLine2.X = pp.X;
			pLine2.Y = pp.Y+height*0.6*0.8;

			Line line3 = new Line(pLine1,pLine2);

			pLine1.X = pp.X;
			pLine1.Y = pp.Y+height*0.6*0.8;
			pLine2.X = ppp.X-width*0.05;
			pLine2.Y = pp.Y+height*0.8;

			Line line4 = new Line(pLine1,pLine2);

			pLine1.X = ppp.X-width*0.05;
			pLine1.Y = pp.Y+height*0.8;
			pLine2.X = p.X+width*0.85;
			pLine2.Y = pp.Y+height*0.8;

			Line line5 = new Line(pLine1,pLine2);
      
			pLine1.X = p.X+width*0.85;
			pLine1.Y = pp.Y+height*0.8;
			pLine2.X = p.X+width*0.85;
			pLine2.Y = p.Y;

			Line line6 = new Line(pLine1,pLine2);
      
			// Segments are appended in tracing order, so each starts where the previous one ends.
			// CloseFigure then closes the outline before it is filled.
			endCap.AddToTail(line1);
			endCap.AddToTail(line2);
			endCap.AddToTail(line3);
			endCap.AddToTail(line4);
			endCap.AddToTail(line5);
			endCap.AddToTail(line6);

			endCap.CloseFigure();

			Rendering.FillGeometryPrimitive(engine, endCap);
			Rendering.DrawGeometryPrimitive(engine, endCap);

			// Legs form a V from (10% width, 87.5% height) down to the bottom centre and back up
			// to (85% width, 87.5% height). The figure is not closed.
			pLine1.X = p.X+width*0.1;
			pLine1.Y = p.Y+height*0.875;
			pLine2.X = p.X+width*0.5;
			pLine2.Y = pCorner.Y;

			Line line7 = new Line(pLine1,pLine2);

			pLine1.X = p.X+width*0.5;
			pLine1.Y = pCorner.Y;
			pLine2.X = pp.X-width*0.15;
			pLine2.Y = p.Y+height*0.875;

			Line line8 = new Line(pLine1,pLine2);

			Polyspline  baseMember = new Polyspline();
			
			baseMember.AddToTail(line7);
			baseMember.AddToTail(line8);

			Rendering.FillGeometryPrimitive(engine, baseMember);
			Rendering.DrawGeometryPrimitive(engine, baseMember);

			// A temporary style with a 0.5 mm outline is applied for the plate lines. The using
			// block disposes it when the loop ends.
			using (Style	newStyle = new Style()) 
			{
				MeasurementUnit	tmpUnit = new MeasurementUnit(0.5,MeasurementUnitType.Millimeter);

				newStyle.OutlineProperties.Weight = new LineWeight(tmpUnit);
				engine.Graphics.SetStyle(newStyle);

				MeasurementUnit idealSpacings = new MeasurementUnit();
				// The box's 75% of the width is split into 10 gaps, and the loop draws the 9
				// interior dividers. At 2 cm wide the spacing is 0.15 cm, giving lines at 0.35,
				// 0.50 … 1.55 cm from the left edge, each running from 10% to 70% of the height.
				idealSpacings = (width*0.75)/10;

				for (int i=0;i<9;i++)
				{
					pLine1.X = p.X+idealSpacings*(i+1)+width*0.1;
					pLine1.Y = p.Y+0.1*height;
					pLine2.X = pCorner.X+idealSpacings*(i+1)+width*0.1;
					pLine2.Y = ppp.Y-0.3*height;

					Rendering.DrawLine(engine,pLine1,pLine2);
				}
			}
		}


		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
			// Connection points are positioned and then coloured once the element has joined a
			// diagram.
			PositionConnectionPoints();
			ColorAllConnectionPoints();
		}

		#endregion DOM related methods

		#region Methods

       
    
		#endregion

		#region Properties

		[Browsable(false)]
		public override String FriendlyProcessName
		{
			get
			{
				// Display name, hidden from the property browser by Browsable(false).
				return "Filter Press";
			}
		}

		[Browsable(false)]
		public override String FriendlyFullProcessName
		{
			get
			{
				return "Filter Press";
			}
		}

		[Browsable(false)]
		public override String EquipmentCode
		{
			get
			{
				// Fixed equipment code string, also hidden from the property browser.
				return "FLP";
			}
		}
	
	
		#endregion

		#region Overidden member functions and properties

		/// <summary>
		/// PositionConnectionPoints
		/// </summary>
		protected override void PositionConnectionPoints()
		{
			// All placement depends on an "Inlet" point existing; without one, nothing is changed.
			// In block mode the base block layout is applied and the method returns early.
			if (ConnectionPoints.Contains("Inlet"))
			{
				if (DrawAsBlock)
				{
					PositionConnectionPointsDrawAsABlock();
					return;
				}
				Point2D tmpOffset = new Point2D();
				MeasurementUnit tmpVerticalSpacing = new MeasurementUnit();
				// Wash connections are raised by 20% of the height; the negative Y moves them
				// toward Top. At 1 cm tall the shift is 0.2 cm.
				tmpVerticalSpacing = BoundingRectangle.Height*0.2;

				if (ConnectionPoints.Contains("Inlet"))
				{
					this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.ept_Left;
				}
				if (ConnectionPoints.Contains("Cake"))
				{
					this.ConnectionPoints["Cake"].PositionType = ElementPointPositionType.ept_Bottom;
					// Only the outlet-side points get a Product label here; Inlet keeps whatever
					// it already has.
					this.ConnectionPoints["Cake"].Product = "Filter Cake";
				}
				if (ConnectionPoints.Contains("Filtrate"))
				{
					this.ConnectionPoints["Filtrate"].PositionType = ElementPointPositionType.ept_Right;
					this.ConnectionPoints["Filtrate"].Product = "Filtrate";
				}
				if (ConnectionPoints.Contains("Wash Water"))
				{
					// Both wash points reuse tmpOffset, but each sets X and Y again before
					// building its own Point2DExtended. The order between them therefore does not
					// matter.
					tmpOffset.X = new MeasurementUnit(0, MeasurementUnitType.Centimeter);
					tmpOffset.Y = -tmpVerticalSpacing;
					this.ConnectionPoints["Wash Water"].PositionType = ElementPointPositionType.ept_Left;
					this.ConnectionPoints["Wash Water"].Offset = new Point2DExtended(tmpOffset);
				}
				if (ConnectionPoints.Contains("Wash"))
				{
					tmpOffset.Y = -tmpVerticalSpacing;
					tmpOffset.X = new MeasurementUnit(0, MeasurementUnitType.Centimeter);
					this.ConnectionPoints["Wash"].PositionType = ElementPointPositionType.ept_Right;
					this.ConnectionPoints["Wash"].Offset = new Point2DExtended(tmpOffset);
					this.ConnectionPoints["Wash"].Product = "Filter Wash";
				}
			}
		}


		#endregion

		#region Methods required for PFD only 
		public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
		{
			base.XmlProcessUnit(node,doc);
		}
		#endregion

	}

    /// <summary>
    /// Apron feeder element built on PumpBase. Its default size is 2 cm by 0.25 cm, and it is drawn
    /// as a belt with circular ends and a row of seven grey markers.
    /// </summary>
    [CustomElementType("ApronFeeder", "Jane Doe", "Steady State")]
    [System.ComponentModel.TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]
    public class ApronFeeder : PumpBase, IProcessUnit, IControllerPointContainer, IDataPointContainer, IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
    {
        #region Constructors
        
        public ApronFeeder() : base()
		{
			Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Centimeter),new MeasurementUnit(0.25, MeasurementUnitType.Centimeter));
        }
        #endregion

        #region Serialization methods

        [Description("Constructor.")]
        protected ApronFeeder(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 7);
        }
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 7);
        }

        #endregion

        #region Cloning methods

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        #endregion

        #region Dom methods

        protected override void DrawShape(IRenderEngine engine)
        {
            // Draw the symbol if required
            if (this.DrawingSelection == eDrawingSelection.Standard)
            {
                this.DrawSymbol(engine);
            }

            base.DrawShape(engine);
        }
        /// <summary>
        /// Each end circle has a diameter equal to the height. The straight belt edges run between
        /// the circle centres, half a height in from each side.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D point = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit width = BoundingRectangle.Width;
            MeasurementUnit height = BoundingRectangle.Height;

            Point2D p1 = new Point2D(); // top left (not corner)
            Point2D p2 = new Point2D();   // top right (not corner)
            Point2D p3 = new Point2D();   // bottom left (not corner)
            Point2D p4 = new Point2D();   // bottom right (not corner)


            // At 2 by 0.25 cm, p1.X and p3.X sit at 0.125 cm and p2.X and p4.X at 1.875 cm.
            p1.X = point.X + (height * 0.5);
            p1.Y = point.Y;
            p2.X = point.X + width - (height * 0.5);
            p2.Y = point.Y;
            p3.X = point.X + (height * 0.5);
            p3.Y = point.Y + height;
            p4.X = point.X + width - (height * 0.5);
            p4.Y = point.Y + height;

            // left end cap
            Rectangle2D rectLeft = new Rectangle2D(BoundingRectangle.Left, BoundingRectangle.Top, height, height);
            Arc arcLeft = new Arc(rectLeft, 0, 360);

            // right end cap
            Rectangle2D rectRight = new Rectangle2D(BoundingRectangle.Right - height, BoundingRectangle.Top, height, height);
            Arc arcRight = new Arc(rectRight, 0, 360);


            // endcap
            Rectangle2D rectEndCap = new Rectangle2D(BoundingRectangle.Left, BoundingRectangle.Top, height, height);
            // Half-circle arcs on the left and right end boxes are joined by the top and bottom
            // lines to form one closed belt outline.
            Arc endCapUpper = new Arc(rectEndCap, 90, 180);
            Rectangle2D rectEndCap2 = new Rectangle2D(BoundingRectangle.Right - height, BoundingRectangle.Top, height, height);
            Arc endCapLower = new Arc(rectEndCap2, 270, 180);

            
            Line line = new Line(p1, p2);
            // The bottom line runs from p4 back to p3, so the outline continues around from the
            // right arc to the left.
            Line line5 = new Line(p4, p3);

 
            Polyspline endCap = new Polyspline();

            endCap.AddToTail(endCapUpper);
            endCap.AddToTail(line);
            endCap.AddToTail(endCapLower);
            endCap.AddToTail(line5);
            endCap.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, endCap);
            Rendering.DrawGeometryPrimitive(engine, endCap);
            // Full end circles are filled after the outline, so they sit over its rounded ends.
            Rendering.FillGeometryPrimitive(engine, arcLeft);
            Rendering.DrawGeometryPrimitive(engine, arcLeft);

            Rendering.FillGeometryPrimitive(engine, arcRight);
            Rendering.DrawGeometryPrimitive(engine, arcRight);


            double i = 0;
            MeasurementUnit spacer = new MeasurementUnit(0, MeasurementUnitType.Centimeter);
            using (Style	myStyle = new Style())
            {
                myStyle.FillProperties.Color = System.Drawing.Color.Gray;
                engine.Graphics.SetStyle(myStyle);
                for (i = 0; i < 7; i++)
                {
                    // small circles
                    spacer = (width - (2 * height) - height / 4) / 6;

                    Rectangle2D rect = new Rectangle2D(point.X + height + spacer * i, point.Y, height / 4, height / 4);

                    Rendering.FillGeometryPrimitive(engine, rect);
                    Rendering.DrawGeometryPrimitive(engine, rect);


                }
                // The element's own style is restored before the temporary grey style is disposed.
                engine.Graphics.SetStyle(this.Style);
            }
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            PositionConnectionPoints();
            ColorAllConnectionPoints();

            // The equipment tag is moved to bottom centre after the base add and point setup.
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
        }
        /// <summary>
        /// PositionConnectionPoints
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            if (ConnectionPoints.Contains("Inlet"))
            {
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }

                MeasurementUnit boundingWidth = new MeasurementUnit();
                MeasurementUnit boundingHeight = new MeasurementUnit();


                boundingWidth = BoundingRectangle.Right - BoundingRectangle.Left;
                boundingHeight = BoundingRectangle.Bottom - BoundingRectangle.Top;

                Point2D ptOffset = new Point2D();
                // Offset to adjust the inlet centerline location.
                ptOffset.X = (boundingWidth/6);
                // The Y offset is zero, so only the horizontal position changes. At 2 cm wide, X
                // is 2/6 ≈ 0.33 cm.
                ptOffset.Y = (boundingHeight * (0));


                if (ConnectionPoints.Contains("Inlet"))
                {
                    // Inlet takes the enum's default position value together with the
                    // sixth-of-width offset.
                    this.ConnectionPoints["Inlet"].PositionType = default(ElementPointPositionType);
                    this.ConnectionPoints["Inlet"].Offset = (Point2DExtended)ptOffset;
                }

                if (ConnectionPoints.Contains("Outlet"))
                {
                    this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.ept_Right;
                    // Outlet goes on the right edge with its discharge product label.
                    this.ConnectionPoints["Outlet"].Product = "Apron Feeder Discharge";
                }

            }
        }


        #endregion

		#region Properties

		[Browsable(false)]
		public override String FriendlyProcessName
		{
			get
			{
				// Short name, which differs from the full name returned below.
				return "Belt Feeder";
			}
		}

		[Browsable(false)]
		public override String FriendlyFullProcessName
		{
			get
			{
				return "Apron Belt Feeder";
			}
		}
		[Browsable(false)]
		public override String EquipmentCode
		{
			get
			{
				// Fixed equipment code string, hidden from the property browser.
				return "ABF";
			}
		}


		#endregion
	}
}
