/*
 * Draws a flotation-cell symbol for a diagram element and places its connection points, adding to
 * what the flotation base class provides. DrawShape paints the symbol only when the standard
 * drawing selection is active, then always runs the base drawing. The symbol is built from
 * fractions of the bounding rectangle: a tank, four mixer compartments with level gauges, and a
 * motor triangle underneath. Serialization writes a version marker after the base data and reads
 * it back in the same order. When the element is added to a diagram it gets a default size in
 * centimeters, and only then are its connection points positioned and colored.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Xml;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using DorvoTec;
using IxdaLio.Serialization;


namespace ValleDex
{
	/// <summary>
	/// Summary description for FlotationCell.
	/// </summary>
	[CustomElementTypeAttribute("FlotationCellAnglo", "Dorvan", "Steady State")]
	[TypeConverter(typeof(CycadElementTypeConverter))]
	internal class FlotationCellAnglo : FlotationBase
	{
		#region constructor
		/// <summary>
		/// Default constructor; all setup is left to the base class.
		/// </summary>
		public FlotationCellAnglo():base()
		{
		}
		
		#endregion
		#region serialization code

		///<summary>
		/// Constructor
		///</summary>
		[Description("Constructor.")]
		protected FlotationCellAnglo(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		///<summary>
		/// Clones the object with variable internals.  In-depth cloning is performed automatically in some cases when true.
		///</summary>
		///<param name="shallowCopy">new copy to be created</param>
		///<param name="resetNontransferableData">true to reset internals with potentially context dependent data</param>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			// Only the base cloning runs, so this class adds no copied state.
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}
		
		///<summary>
		/// Serializes the object info part for the element.
		///</summary>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			#region Version control
			// This is written after the base data, and DeserializeObjectInfo reads the same
			// version at the same point, so both numbers and their order must stay in step.
			archive.WriteVersion(2, 0, 0, 7);
		
			/*
			 * VERSIONING NOTES:
			 * 
			 * Version 2.0.0.7  Added anglo flotation cell 
			 */

			#endregion

		}

		///<summary>
		/// Deserializes the object info part for the element.
		///</summary>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			#region Version control
			archive.ReadVersion(2, 0, 0, 7);
		
			/*
			 * VERSIONING NOTES:
			 * 
			 * Version 2.0.0.7  Added anglo flotation cell 
			 */

			#endregion

		}
		#endregion

		protected override void DrawShape(IRenderEngine engine)
		{
			// Any other drawing selection skips the symbol, but base.DrawShape runs in every case
			// and draws after the symbol.
			if(DrawingSelection==eDrawingSelection.Standard) {
				DrawSymbol(engine);
			}
			base.DrawShape(engine);
		}

		private void DrawSymbol(IRenderEngine engine) {
			// Every point below is the rectangle's top-left corner plus a fraction of its width or
			// height, so the symbol scales with the element; for a 2 cm by 1 cm element, 0.61 *
			// height is 0.61 cm below the top.
			Point2D defaultPoint = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);            MeasurementUnit width = BoundingRectangle.Width;
			MeasurementUnit height = BoundingRectangle.Height;
			Point2D P1=new Point2D();
			Point2D P2 = new Point2D();
			Point2D P3 = new Point2D();
			Point2D P4 = new Point2D();
			Point2D LG_P1 = new Point2D();
			Point2D LG_P2 = new Point2D();
			Point2D LG_P3 = new Point2D();
			Point2D LG_P4 = new Point2D();
			Point2D LG_P5 = new Point2D();
			Point2D LG_P6 = new Point2D();
			Point2D MP1 = new Point2D();
			Point2D MP2 = new Point2D();
			Point2D MP3 = new Point2D();
			Point2D MP4 = new Point2D();
			Point2D MP5 = new Point2D();
			Point2D MP6 = new Point2D();
			Point2D MP7 = new Point2D();
			Point2D MP8 = new Point2D();
			Point2D MP9 = new Point2D();
			Point2D MP10 = new Point2D();
			Point2D MP11 = new Point2D();
			Point2D MP12 = new Point2D();
			Point2D MP13 = new Point2D();
			Point2D MP14 = new Point2D();
			Point2D MP15 = new Point2D();
			Point2D MP16 = new Point2D();
			Point2D MP17 = new Point2D();
			Point2D MP18 = new Point2D();
			Point2D MP19 = new Point2D();
			Point2D MP20 = new Point2D();
			Point2D MP21 = new Point2D();
			Point2D MP22 = new Point2D();
			Point2D MP23 = new Point2D();
			Point2D MP24 = new Point2D();
			Point2D MB07 = new Point2D();
			Point2D MB08 = new Point2D();
			Point2D MB11 = new Point2D();
			Point2D MB12 = new Point2D();

			// The tank rectangle spans the full width and the top 61% of the height, leaving the
			// lower part for the motor.
			P1.X = defaultPoint.X;
			P1.Y = defaultPoint.Y;

			P2.X = defaultPoint.X + width;
			P2.Y = defaultPoint.Y;

			P3.X = defaultPoint.X + width;
			P3.Y = defaultPoint.Y + height * 0.61;

			P4.X = defaultPoint.X;
			P4.Y = defaultPoint.Y + 0.61 * height;

			// Three vertical dividers at 25%, 50% and 75% of the width split the tank into four
			// equal compartments.
			LG_P1.X = defaultPoint.X + 0.25 * width;
			LG_P1.Y = defaultPoint.Y;

			LG_P2.X = defaultPoint.X + 0.25 * width;
			LG_P2.Y = defaultPoint.Y + 0.61 * height;

			LG_P3.X = defaultPoint.X + 0.50 * width;
			LG_P3.Y = defaultPoint.Y;

			LG_P4.X = defaultPoint.X + 0.50 * width;
			LG_P4.Y = defaultPoint.Y + 0.61 * height;

			LG_P5.X = defaultPoint.X + 0.75 * width;
			LG_P5.Y = defaultPoint.Y;

			LG_P6.X = defaultPoint.X + 0.75 * width;
			LG_P6.Y = defaultPoint.Y + 0.61 * height;

			// Each compartment gets an open outline of five points: down from near the top, in to
			// a V point at 0.47 height, back up, and out to the top. For the first compartment x
			// runs 0.02, 0.02, 0.125, 0.23, 0.23, centered in the 0 to 0.25 band; each later group
			// is shifted by 0.25 of the width.
			MP1.X = defaultPoint.X + 0.02 * width;
			MP1.Y = defaultPoint.Y + 0.025 * height;

			MP2.X = defaultPoint.X + 0.02 * width;
			MP2.Y = defaultPoint.Y + 0.17 * height;

			MP3.X = defaultPoint.X + 0.125 * width;
			MP3.Y = defaultPoint.Y + 0.47 * height;

			MP4.X = defaultPoint.X + 0.23 * width;
			MP4.Y = defaultPoint.Y + 0.17 * height;

			MP5.X = defaultPoint.X + 0.23 * width;
			MP5.Y = defaultPoint.Y + 0.025 * height;

			MP6.X = defaultPoint.X + 0.27 * width;
			MP6.Y = defaultPoint.Y + 0.025 * height;

			MP7.X = defaultPoint.X + 0.27 * width;
			MP7.Y = defaultPoint.Y + 0.17 * height;

			MP8.X = defaultPoint.X + 0.375 * width;
			MP8.Y = defaultPoint.Y + 0.47 * height;

			MP9.X = defaultPoint.X + 0.48 * width;
			MP9.Y = defaultPoint.Y + 0.17 * height;

			MP10.X = defaultPoint.X + 0.48 * width;
			MP10.Y = defaultPoint.Y + 0.025 * height;

			MP11.X = defaultPoint.X + 0.52 * width;
			MP11.Y = defaultPoint.Y + 0.025 * height;

			MP12.X = defaultPoint.X + 0.52 * width;
			MP12.Y = defaultPoint.Y + 0.17 * height;

			MP13.X = defaultPoint.X + 0.625 * width;
			MP13.Y = defaultPoint.Y + 0.47 * height;

			MP14.X = defaultPoint.X + 0.73 * width;
			MP14.Y = defaultPoint.Y + 0.17 * height;

			MP15.X = defaultPoint.X + 0.73 * width;
			MP15.Y = defaultPoint.Y + 0.025 * height;

			MP16.X = defaultPoint.X + 0.77 * width;
			MP16.Y = defaultPoint.Y + 0.025 * height;

			MP17.X = defaultPoint.X + 0.77 * width;
			MP17.Y = defaultPoint.Y + 0.17 * height;

			MP18.X = defaultPoint.X + 0.875 * width;
			MP18.Y = defaultPoint.Y + 0.47 * height;

			MP19.X = defaultPoint.X + 0.98 * width;
			MP19.Y = defaultPoint.Y + 0.17 * height;

			MP20.X = defaultPoint.X + 0.98 * width;
			MP20.Y = defaultPoint.Y + 0.025 * height;

			// A triangle below the tank, with its top edge at 0.83 height and its apex at the
			// bottom center, plus a vertical line from that apex up to the midpoint of its top
			// edge.
			MP21.X = defaultPoint.X + 0.07 * width;
			MP21.Y = defaultPoint.Y + 0.83 * height;

			MP22.X = defaultPoint.X + 0.93 * width;
			MP22.Y = defaultPoint.Y + 0.83 * height;

			MP23.X = defaultPoint.X + 0.50 * width;
			MP23.Y = defaultPoint.Y + height;

			MP24.X = defaultPoint.X + 0.50 * width;
			MP24.Y = defaultPoint.Y + 0.83 * height;

			Line Edge1= new Line(P1,P2);
			Line Edge2 = new Line(P2,P3);
			Line Edge3 = new Line(P3,P4);
			Line Edge4 = new Line(P4,P1);

			Line LG_Edge1 = new Line(LG_P1, LG_P2);
			Line LG_Edge2 = new Line(LG_P3, LG_P4);
			Line LG_Edge3 = new Line(LG_P5, LG_P6);

			Line EdgeMP1 = new Line(MP1, MP2);
			Line EdgeMP2 = new Line(MP2, MP3);
			Line EdgeMP3 = new Line(MP3, MP4);
			Line EdgeMP4 = new Line(MP4, MP5);
			Line EdgeMP5 = new Line(MP6, MP7);
			Line EdgeMP6 = new Line(MP7, MP8);
			Line EdgeMP7 = new Line(MP8, MP9);
			Line EdgeMP8 = new Line(MP9, MP10);
			Line EdgeMP9 = new Line(MP11, MP12);
			Line EdgeMP10 = new Line(MP12, MP13);
			Line EdgeMP11 = new Line(MP13, MP14);
			Line EdgeMP12 = new Line(MP14, MP15);
			Line EdgeMP13 = new Line(MP16, MP17);
			Line EdgeMP14 = new Line(MP17, MP18);
			Line EdgeMP15 = new Line(MP18, MP19);
			Line EdgeMP16 = new Line(MP19, MP20);
			Line EdgeMP17 = new Line(MP21, MP22);
			Line EdgeMP18 = new Line(MP22, MP23);
			Line EdgeMP19 = new Line(MP23, MP21);
			Line EdgeMotor = new Line (MP23, MP24);

			// Only the boundary and the motor are closed with CloseFigure; the four mixer outlines
			// stay open shapes.
			Polyspline boundary = new Polyspline();
			boundary.AddToTail(Edge1);
			boundary.AddToTail(Edge2);
			boundary.AddToTail(Edge3);
			boundary.AddToTail(Edge4);
			boundary.CloseFigure();

			Polyspline Mix1_Grid = new Polyspline();
			Mix1_Grid.AddToTail(EdgeMP1);
			Mix1_Grid.AddToTail(EdgeMP2);
			Mix1_Grid.AddToTail(EdgeMP3);
			Mix1_Grid.AddToTail(EdgeMP4);
			
			Polyspline Mix2_Grid = new Polyspline();
			Mix2_Grid.AddToTail(EdgeMP5);
			Mix2_Grid.AddToTail(EdgeMP6);
			Mix2_Grid.AddToTail(EdgeMP7);
			Mix2_Grid.AddToTail(EdgeMP8);

			Polyspline Mix3_Grid = new Polyspline();
			Mix3_Grid.AddToTail(EdgeMP9);
			Mix3_Grid.AddToTail(EdgeMP10);
			Mix3_Grid.AddToTail(EdgeMP11);
			Mix3_Grid.AddToTail(EdgeMP12);

			Polyspline Mix4_Grid = new Polyspline();
			Mix4_Grid.AddToTail(EdgeMP13);
			Mix4_Grid.AddToTail(EdgeMP14);
			Mix4_Grid.AddToTail(EdgeMP15);
			Mix4_Grid.AddToTail(EdgeMP16);

			Polyspline Motor = new Polyspline();
			Motor.AddToTail(EdgeMP17);
			Motor.AddToTail(EdgeMP18);
			Motor.AddToTail(EdgeMP19);
			Motor.CloseFigure();

			// The tank is filled first, and its outline, dividers and mixer outlines are then
			// drawn over the fill.
			Rendering.FillGeometryPrimitive(engine, boundary);
			Rendering.DrawGeometryPrimitive(engine, boundary);
			Rendering.DrawGeometryPrimitive(engine, LG_Edge1);
			Rendering.DrawGeometryPrimitive(engine, LG_Edge2);
			Rendering.DrawGeometryPrimitive(engine, LG_Edge3);
			Rendering.DrawGeometryPrimitive(engine, Mix1_Grid);
			Rendering.DrawGeometryPrimitive(engine, Mix2_Grid);
			Rendering.DrawGeometryPrimitive(engine, Mix3_Grid);
			Rendering.DrawGeometryPrimitive(engine, Mix4_Grid);

			// A temporary style copies the element's style, then sets a 0.4 pixel outline and a
			// black fill; the element's own Style is restored before the using block disposes the
			// copy.
			using(Style style=new Style()) {
				this.Style.CopyValue(style);
				style.OutlineProperties.Weight=new LineWeight(new MeasurementUnit(0.4, MeasurementUnitType.Pixel));
				style.FillProperties.Color=Color.Black;
				engine.Graphics.SetStyle(style);
				int i = 0;
				double j = 4;
				// Runs four times, once per compartment, with offset = i * 0.25 * width; for i = 2
				// the shaft x is 0.125 + 0.5 = 0.625 of the width, the same x as MP13. MP3 is
				// reassigned here only after Mix1_Grid has already been drawn.
				for (i = 0; i < j; i++) {
					MeasurementUnit ofset = i*0.25*width;
					MP3.X = defaultPoint.X + 0.125 * width + ofset;
					MP3.Y = defaultPoint.Y + 0.47 * height;

					// Each shaft runs from the V point at 0.47 height down to 0.83 height, the top
					// edge of the motor triangle.
					MB07.X = defaultPoint.X + 0.125 * width + ofset;
					MB07.Y = defaultPoint.Y + 0.83 * height;

					MB08.X = defaultPoint.X + 0.125 * width + ofset;
					MB08.Y = defaultPoint.Y + 0.81 * height;

					// A small downward triangle with its top edge at 0.75 height, from 0.1175 to
					// 0.1325 of the width (0.015 of the width wide) and its tip at 0.81, sits on
					// the shaft; it is outlined and then filled black.
					MB11.X = defaultPoint.X + 0.1175 * width + ofset;
					MB11.Y = defaultPoint.Y + 0.75 * height;

					MB12.X = defaultPoint.X + 0.1325 * width + ofset;
					MB12.Y = defaultPoint.Y + 0.75 * height;
					Line EdgeLG1 = new Line(MP3, MB07);
					Line EdgeLG2 = new Line(MB11, MB08);
					Line EdgeLG3 = new Line(MB08, MB12);
					Line EdgeLG4 = new Line(MB12, MB11);
					Rendering.DrawGeometryPrimitive(engine, EdgeLG1);

					Polyspline Level_Gauge2 = new Polyspline();
					Level_Gauge2.AddToTail(EdgeLG2);
					Level_Gauge2.AddToTail(EdgeLG3);
					Level_Gauge2.AddToTail(EdgeLG4);
					Level_Gauge2.CloseFigure();
					Rendering.DrawGeometryPrimitive(engine, Level_Gauge2);
					Rendering.FillGeometryPrimitive(engine, Level_Gauge2);
				}
				// Puts the element's own style back on the graphics before the next drawing.
				engine.Graphics.SetStyle(Style);
			}

			// A second temporary copy of the element's style with round line joins and a white
			// fill; only outlines are drawn with it, for the motor triangle and its vertical line.
			using(Style style1=new Style()) {
				this.Style.CopyValue(style1);
				style1.OutlineProperties.JoinStyle = LineJoinStyle.Round;
				style1.FillProperties.Color=Color.White;
				engine.Graphics.SetStyle(style1);
				Rendering.DrawGeometryPrimitive(engine, Motor);
				Rendering.DrawGeometryPrimitive(engine, EdgeMotor);
				engine.Graphics.SetStyle(Style);

			}

		}


		#region events
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);

			// A size still in display units gets a default of 2 cm wide by 1 cm high; connection
			// points are positioned afterward, so they use the final size.
			if (Size.GetUnitType() == MeasurementUnitType.Display)  {
				Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Centimeter), new MeasurementUnit(1, MeasurementUnitType.Centimeter));

			}
			PositionConnectionPoints();
			ColorAllConnectionPoints();
        }

		protected override void OnSizePositionChanged(EventArgs e)
		{
			base.OnSizePositionChanged(e);
			// After every size or position change, a display-unit size is switched to centimeters.
			if(Size.GetUnitType() == MeasurementUnitType.Display) {
				Size.SetUnitType(MeasurementUnitType.Centimeter);
			}
		}

		#endregion

		#region xml procesing
		public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
		{
			base.XmlProcessUnit(node, doc);

		}
		#endregion
		#region properties
		/// <summary>
		/// Hidden from property browsing; all three labels are fixed values.
		/// </summary>
		[Browsable(false)]
		public override string FriendlyProcessName
		{
			get
			{
				return "Flotation Cell";
			}
		}

		[Browsable(false)]
		public override string FriendlyFullProcessName
		{
			get
			{
				return "Flotation Cell";
			}
		}

		[Browsable(false)]
		public override string EquipmentCode
		{
			get
			{
				// The fixed equipment code reported for this element type.
				return "FTC";
			}
		}

		#endregion
		protected override void PositionConnectionPoints()
		{
			// Nothing is positioned unless a Feed point exists. In block mode, positioning is
			// handed off and the method returns early, so the product names below are not set
			// either.
			if(ConnectionPoints.Contains("Feed")) {

				if(DrawAsBlock) {
					PositionConnectionPointsDrawAsABlock();
					return;
				}

				Point2D stdPoint = new Point2D();

				MeasurementUnit Hig = BoundingRectangle.Height;

				if(ConnectionPoints.Contains("Feed")) {

					// X is the width times 0 / 120, so it evaluates to zero; Y is -0.195 of the
					// height, which is -0.195 cm for a 1 cm high element.
					stdPoint.X =- (BoundingRectangle.Right-BoundingRectangle.Left) * (0 / 120.0);

					stdPoint.Y =Hig * (-0.195);// top

					// Feed is placed with the Inline position type.
					ConnectionPoints["Feed"].PositionType=ElementPointPositionType.Inline;

					ConnectionPoints["Feed"].Offset=(Point2DExtended)(stdPoint);

																													
				}

				if(ConnectionPoints.Contains("Tailings")) {

					stdPoint.X =-(BoundingRectangle.Right-BoundingRectangle.Left)*(0 / 120.0); ;

					// Tailings uses the same offset values as Feed but the Bottom position type.
					stdPoint.Y = Hig * (-0.195);

					ConnectionPoints["Tailings"].PositionType=ElementPointPositionType.Bottom;

					ConnectionPoints["Tailings"].Offset=(Point2DExtended)(stdPoint);

					// Sets the product name carried by the tailings connection.
					ConnectionPoints["Tailings"].Product = "Flotation Tailings";
				}

				// Concentrate only gets a product name; its position is left as it is.
				if(ConnectionPoints.Contains("Concentrate")) {			

					ConnectionPoints["Concentrate"].Product = "Flotation Concentrate";
				}
			}
		}

	}
}
