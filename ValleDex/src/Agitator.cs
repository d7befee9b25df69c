/*
 * Defines a diagram element that draws an agitator symbol. Its style comes from one enum setting,
 * which is also persisted and cloned. That setting lives in a single field. SerializeObjectInfo
 * writes it as an int after the base data and a version stamp, and DeserializeObjectInfo reads it
 * back in the same order. CloneInternals copies it, and the AgitationEquipment property raises
 * changing and changed events around each real change. DrawShape calls DrawSymbol, which switches
 * on the setting to build the blade geometry, delegates some blades to helpers, and finishes with
 * DrawMotor. The blade geometry is derived from BoundingRectangle, while DrawMotor uses fixed
 * meter constants. The size defaults to 0.5 by 1.5 meters, and two event overrides replace or
 * convert a size held in pixels.
 */
namespace ValleDex
{
	[IxdaLio.DrariRix.Library.CustomElementType(
		@"Agitator",  // Type
		@"Jane Doe",  // Author
		@"Steady State")]  // Modification
	[System.ComponentModel.TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]
	public class Agitator : PFDLibTagBase
	{
		#region Private members

		/// <summary>
		/// Selects the branch taken in DrawSymbol and, through DrawMotor, how far the shaft
		/// reaches. It is the only element-specific state that is serialized and cloned, and it
		/// starts as Propellor.
		/// </summary>
		private DorvoTec.eAgitatorType agitationEquipment = DorvoTec.eAgitatorType.Propellor;

		#endregion

		#region Contructor

		/// <summary>
		/// Sets the default size to 0.5 m wide by 1.5 m tall. If the bounding rectangle follows
		/// this size, the blade thickness Height / 10 comes to 0.15 m.
		/// </summary>
		public Agitator() :
			base()
		{
			// default settings
			Size = new IxdaLio.DrariRix.Geometry2D.Size2D(new IxdaLio.DrariRix.Measurement.MeasurementUnit(.5, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Meter), new IxdaLio.DrariRix.Measurement.MeasurementUnit(1.5, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Meter));
		}

		#endregion

		#region Serialization and deserialization

		/// <summary>
		/// Default constructor required for deserialization.
		/// </summary>
		[System.ComponentModel.Description(@"Constructor.")]
		protected Agitator(IxdaLio.Serialization.StructuredDeserializationArchive archive) :
			base(archive)
		{
		}

		/// <summary>
		/// Serializes the object info part for the element.
		/// </summary>
		[System.ComponentModel.Description(@"Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(IxdaLio.Serialization.StructuredSerializationArchive archive)
		{
			// always call base class implementation
			base.SerializeObjectInfo(archive);

			// write version
			archive.WriteVersion(2, 0, 0, 7);

			// serialize settings
			archive.Write((int)agitationEquipment);

		}

		/// <summary>
		/// Deserializes the object info part for the element.
		/// </summary>
		[System.ComponentModel.Description(@"Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(IxdaLio.Serialization.StructuredDeserializationArchive archive)
		{
			// always call base class implementation
			base.DeserializeObjectInfo(archive);

			// read version 2
			archive.ReadVersion(2, 0, 0, 7);

			// deserialize settings
			agitationEquipment = (DorvoTec.eAgitatorType)((short)archive.ReadInt32());
		}

		#endregion

		#region Cloning

		/// <summary>
		/// Runs the base clone first, then copies the agitator kind onto the copy through the
		/// public property rather than the field.
		/// </summary>
		protected override void CloneInternals(IxdaLio.DrariRix.BaseObject shallowCopy, bool resetNontransferableData)
		{
			// always call base class implementation
			base.CloneInternals(shallowCopy, resetNontransferableData);

			// When the copy is not an Agitator, only the base data is transferred and the kind is
			// left alone.
			if (shallowCopy as Agitator == null)
				return;

			(shallowCopy as Agitator).AgitationEquipment = agitationEquipment;
		}

		#endregion

		#region Agitator specific getters and setters

		/// <summary>
		/// Gets or sets the type of agitator for this object.
		/// </summary>
		[System.ComponentModel.Category(@"Equipment")]
		[DorvoTec.CycadElement()]
		public DorvoTec.eAgitatorType AgitationEquipment
		{
			// Returns the stored kind unchanged; DrawSymbol and DrawMotor read the field directly
			// rather than this getter.
			get { return agitationEquipment; }
			set
			{
				// Assigning the value already held does nothing, so no change events fire and
				// listeners only hear about real changes.
				if (agitationEquipment != value)
				{
					// Raised before the field changes, so handlers of this event still read the
					// old kind.
					RaisePropertyChangingEvent(@"AgitationEquipment");

					agitationEquipment = value;

					// Raised after the assignment, so handlers read the new kind.
					RaisePropertyChangedEvent(@"AgitationEquipment");
				}
			}
		}

		#endregion

		#region Drawing

		/// <summary>
		/// Draws the element.
		/// </summary>
		///<param name="engine">The drawing engine.</param>
		protected override void DrawShape(IxdaLio.DrariRix.IRenderEngine engine)
		{
			// Draws the agitator only when the drawing selection is Standard; otherwise only the
			// base class output appears. The symbol is issued before the base drawing.
			if (DrawingSelection == eDrawingSelection.Standard)
				DrawSymbol(engine);

			// always call base class implementation
			base.DrawShape(engine);
		}

		/// <summary>
		/// Draws the actual symbol.
		/// </summary>
		///<param name="engine">The drawing engine.</param>
		private void DrawSymbol(IxdaLio.DrariRix.IRenderEngine engine)
		{
			// The four bounding corners: start is top-left, point1 top-right, point2 bottom-left
			// and point3 bottom-right. Only start and point3 are read later.
			IxdaLio.DrariRix.Geometry2D.Point2D start = new IxdaLio.DrariRix.Geometry2D.Point2D();
			start.Y = BoundingRectangle.Top;
			start.X = BoundingRectangle.Left;
			IxdaLio.DrariRix.Geometry2D.Point2D point1 = new IxdaLio.DrariRix.Geometry2D.Point2D();
			point1.Y = BoundingRectangle.Top;
			point1.X = BoundingRectangle.Right;
			IxdaLio.DrariRix.Geometry2D.Point2D point2 = new IxdaLio.DrariRix.Geometry2D.Point2D();
			point2.Y = BoundingRectangle.Bottom;
			point2.X = BoundingRectangle.Left;

			IxdaLio.DrariRix.Geometry2D.Point2D point3 = new IxdaLio.DrariRix.Geometry2D.Point2D();
			point3.Y = BoundingRectangle.Bottom;
			point3.X = BoundingRectangle.Right;

			IxdaLio.DrariRix.Geometry2D.Point2D pointM = new IxdaLio.DrariRix.Geometry2D.Point2D();

			IxdaLio.DrariRix.Geometry2D.Point2D pointN = new IxdaLio.DrariRix.Geometry2D.Point2D();

			IxdaLio.DrariRix.Measurement.MeasurementUnit height = new IxdaLio.DrariRix.Measurement.MeasurementUnit();
			IxdaLio.DrariRix.Measurement.MeasurementUnit width = new IxdaLio.DrariRix.Measurement.MeasurementUnit();
			// Copies of the bounding size; the Squirrel and Paddle branches overwrite both with
			// their own scaled values.
			height = BoundingRectangle.Height;
			width = BoundingRectangle.Width;
			// middle
			IxdaLio.DrariRix.Measurement.MeasurementUnit middle = new IxdaLio.DrariRix.Measurement.MeasurementUnit();
			// Half the bounding width, e.g. 0.25 m for a 0.5 m wide element; only the Squirrel and
			// Paddle branches read it.
			middle = (BoundingRectangle.Right - BoundingRectangle.Left) / 2;

			IxdaLio.DrariRix.Measurement.MeasurementUnit BladeDimension = new IxdaLio.DrariRix.Measurement.MeasurementUnit();
			// Thickness of a blade and side of the square boxes for its rounded ends, e.g. 1.5 m /
			// 10 = 0.15 m.
			BladeDimension = BoundingRectangle.Height / 10;

			IxdaLio.DrariRix.Geometry2D.Point2D pointStart = new IxdaLio.DrariRix.Geometry2D.Point2D();
			IxdaLio.DrariRix.Geometry2D.Point2D pointEnd = new IxdaLio.DrariRix.Geometry2D.Point2D();
			IxdaLio.DrariRix.Geometry2D.Point2D shaftEnd = new IxdaLio.DrariRix.Geometry2D.Point2D();

			// The shaft ends at the horizontal centre, half a blade thickness in from the bottom
			// edge. With Top 0 and Bottom 1.5 m that is Y = 1.425, so a 0.15 m blade centred on it
			// touches the bottom edge.
			shaftEnd.X = BoundingRectangle.Center.X;
			shaftEnd.Y = BoundingRectangle.Bottom - BladeDimension / 2;

			IxdaLio.DrariRix.Geometry2D.Point2D shaftStart = new IxdaLio.DrariRix.Geometry2D.Point2D();
			// Averaging the left and right X values gives the same centre as
			// BoundingRectangle.Center.X; the shaft starts at the top edge.
			shaftStart.X = (start.X + point3.X) / 2;
			shaftStart.Y = BoundingRectangle.Top;

			IxdaLio.DrariRix.Geometry2D.Polyspline spline;
			IxdaLio.DrariRix.Geometry2D.Rectangle2D rect1, rect2;
			IxdaLio.DrariRix.Geometry2D.Arc arc1, arc2;
			IxdaLio.DrariRix.Geometry2D.Line line1, line2, line3, line4, line5;
			IxdaLio.DrariRix.Geometry2D.Polyspline shaft;

			// Each case draws its blade and then the motor. A kind without a case here draws
			// neither, leaving only the base output.
			switch (agitationEquipment)
			{
				case DorvoTec.eAgitatorType.Propellor:
					// Propellor builds the same closed blade as DrawBlade with zero offset, but
					// inline. The shaft line is drawn first and the blade outline after it.
					spline = new IxdaLio.DrariRix.Geometry2D.Polyspline();
					IxdaLio.DrariRix.Rendering.DrawLine(engine, shaftStart, shaftEnd);
					// Two squares of side BladeDimension sit flush against the left and right
					// edges, vertically centred on the shaft end. They hold the rounded ends of
					// the blade.
					rect1 = new IxdaLio.DrariRix.Geometry2D.Rectangle2D(start.X, shaftEnd.Y - BladeDimension / 2, BladeDimension, BladeDimension);
					rect2 = new IxdaLio.DrariRix.Geometry2D.Rectangle2D(point3.X - BladeDimension, shaftEnd.Y - BladeDimension / 2, BladeDimension, BladeDimension);
					// Both arcs start at 90 degrees with opposite sweeps, so the left and right
					// ends mirror each other.
					arc1 = new IxdaLio.DrariRix.Geometry2D.Arc(rect1, 90, 180);
					arc2 = new IxdaLio.DrariRix.Geometry2D.Arc(rect2, 90, -180);

					// line1 runs from the upper centre of the left box to the lower centre of the
					// right box. With Left 0, Right 0.5 and BladeDimension 0.15, X goes from 0.075
					// to 0.425.
					pointStart.X = start.X + BladeDimension / 2;
					pointStart.Y = shaftEnd.Y - BladeDimension / 2;
					pointEnd.X = point3.X - BladeDimension / 2;
					pointEnd.Y = shaftEnd.Y + BladeDimension / 2;
					line1 = new IxdaLio.DrariRix.Geometry2D.Line(pointStart, pointEnd);

					// line2 runs the other way, from upper right to lower left, so the two lines
					// cross at the shaft end.
					pointStart.X = point3.X - BladeDimension / 2;
					pointStart.Y = shaftEnd.Y - BladeDimension / 2;
					pointEnd.X = start.X + BladeDimension / 2;
					pointEnd.Y = shaftEnd.Y + BladeDimension / 2;
					line2 = new IxdaLio.DrariRix.Geometry2D.Line(pointStart, pointEnd);

					// The segments are added in outline order (left end, crossing line, right end,
					// crossing line), and CloseFigure then joins the last segment back to the
					// first.
					spline.AddToTail(arc1);
					spline.AddToTail(line1);
					spline.AddToTail(arc2);
					spline.AddToTail(line2);
					spline.CloseFigure();
					IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, spline);
					// The motor is drawn after the blade; it also draws the vertical shaft from
					// the motor downward.
					DrawMotor(engine);
					break;
				case DorvoTec.eAgitatorType.Anchor:
					// Anchor draws two blades. The first sits at the bottom; the second is raised
					// by a quarter of the height (0.375 m at 1.5 m tall), and each draws its own
					// shaft line from the top.
					DrawBlade(engine, new IxdaLio.DrariRix.Measurement.MeasurementUnit(0, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Meter));
					DrawBlade(engine, BoundingRectangle.Height / 4);
					DrawMotor(engine);
					break;
				case DorvoTec.eAgitatorType.FlatBlade:
					// FlatBlade draws a full-width bar at the bottom edge. DrawMotor sees this
					// kind and runs its shaft all the way to the bottom.
					DrawFlatBlade(engine, new IxdaLio.DrariRix.Measurement.MeasurementUnit(0, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Meter));
					DrawMotor(engine);
					break;
				case DorvoTec.eAgitatorType.PitchBlade:
					// DrawPitchBlade draws no shaft of its own, so this case draws the shaft line
					// separately.
					DrawPitchBlade(engine, new IxdaLio.DrariRix.Measurement.MeasurementUnit(0, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Meter));
					IxdaLio.DrariRix.Rendering.DrawLine(engine, shaftStart, shaftEnd);
					DrawMotor(engine);
					break;
				case DorvoTec.eAgitatorType.Squirrel:
					// Squirrel records pointM and pointN at the original shaft end, then moves the
					// shaft end to the very bottom. It doubles the working width and uses a fifth
					// of the height as the housing height. At 0.5 by 1.5 m this gives width 1.0,
					// so width / 4 = 0.25 reaches both edges, and BladeDimension is 0.3 m.
					pointM.X = shaftEnd.X - middle / 4;
					pointM.Y = shaftEnd.Y;
					pointN.X = shaftEnd.X + middle / 4;
					pointN.Y = shaftEnd.Y;
					// This has to follow the pointM and pointN assignments, which use the earlier
					// shaft end height.
					shaftEnd.Y = BoundingRectangle.Bottom;
					width = BoundingRectangle.Width * 2;
					height = BoundingRectangle.Height;
					BladeDimension = height / 5;
					pointStart.X = shaftEnd.X - width / 4;
					pointStart.Y = shaftEnd.Y - BladeDimension;
					pointEnd.X = shaftEnd.X + width / 4;
					pointEnd.Y = shaftEnd.Y - BladeDimension;
					// Top edge of the housing, spanning the full bounding width one BladeDimension
					// above the bottom.
					line1 = new IxdaLio.DrariRix.Geometry2D.Line(pointStart, pointEnd);
					pointStart.X = shaftEnd.X + width / 4;
					pointStart.Y = shaftEnd.Y - BladeDimension;
					pointEnd.X = shaftEnd.X + width / 6;
					pointEnd.Y = shaftEnd.Y - BladeDimension / 2;
					// Right shoulder, slanting inward from the top corner to width / 6 from centre
					// at half the housing height.
					line2 = new IxdaLio.DrariRix.Geometry2D.Line(pointStart, pointEnd);
					pointStart.X = shaftEnd.X + width / 6;
					pointStart.Y = shaftEnd.Y - BladeDimension / 2;
					pointEnd.X = shaftEnd.X + width / 6;
					pointEnd.Y = shaftEnd.Y;
					// Right leg dropping straight down to the bottom edge.
					line3 = new IxdaLio.DrariRix.Geometry2D.Line(pointStart, pointEnd);

					pointStart.X = shaftEnd.X - width / 6;
					pointStart.Y = shaftEnd.Y;
					pointEnd.X = shaftEnd.X - width / 6;
					pointEnd.Y = shaftEnd.Y - BladeDimension / 2;
					// Left leg rising from the bottom edge at width / 6 left of centre, mirroring
					// line3.
					line4 = new IxdaLio.DrariRix.Geometry2D.Line(pointStart, pointEnd);
					pointStart.X = shaftEnd.X - width / 6;
					pointStart.Y = shaftEnd.Y - BladeDimension / 2;
					pointEnd.X = shaftEnd.X - width / 4;
					pointEnd.Y = shaftEnd.Y - BladeDimension;
					// Left shoulder, slanting out to the top-left corner, mirroring line2.
					line5 = new IxdaLio.DrariRix.Geometry2D.Line(pointStart, pointEnd);
					shaft = new IxdaLio.DrariRix.Geometry2D.Polyspline();
					// Creating spline to draw squirrel drive
					shaft.AddToTail(line4);
					// The order line4, line5, line1, line2, line3 traces the outline from the
					// bottom-left leg around to the bottom-right leg; CloseFigure is not called on
					// this figure.
					shaft.AddToTail(line5);
					shaft.AddToTail(line1);
					shaft.AddToTail(line2);
					shaft.AddToTail(line3);
					// The fill is issued before the outline, so the outline is drawn after the
					// filled area.
					IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, shaft);
					IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, shaft);
					pointEnd.X = shaftEnd.X;
					pointEnd.Y = shaftEnd.Y - BladeDimension / 2;
					// The shaft stops at mid-height of the housing, BladeDimension / 2 above the
					// bottom, e.g. 0.15 m above it for a 1.5 m element.
					IxdaLio.DrariRix.Rendering.DrawLine(engine, shaftStart, pointEnd);
					pointStart.X = shaftEnd.X - width / 8;
					pointStart.Y = shaftEnd.Y - BladeDimension / 2;
					pointEnd.X = shaftEnd.X + width / 8;
					pointEnd.Y = shaftEnd.Y - BladeDimension / 2;
					// Horizontal bar across the housing at the shaft tip, width / 8 to each side
					// of centre, e.g. 0.125 m each way.
					IxdaLio.DrariRix.Rendering.DrawLine(engine, pointStart, pointEnd);
					DrawMotor(engine);
					break;
				case DorvoTec.eAgitatorType.Paddle:
					// Paddle scales the width and height alike from 1.5 × the bounding width, 0.75
					// m for a 0.5 m element. The arc boxes are then stacked upward from the shaft
					// end.
					pointM.X = shaftEnd.X - middle / 4;
					pointM.Y = shaftEnd.Y;
					pointN.X = shaftEnd.X + middle / 4;
					pointN.Y = shaftEnd.Y;
					width = BoundingRectangle.Width * 1.5;
					height = BoundingRectangle.Width * 1.5;
					BladeDimension = BoundingRectangle.Height / 10;
					// Large boxes are height / 2.5 wide and width / 4 tall, e.g. 0.3 by 0.1875 m.
					// Their tops sit height / 4, / 2.5, × 0.55 and × 0.7 above the shaft end.
					IxdaLio.DrariRix.Geometry2D.Rectangle2D rect1Motor = new IxdaLio.DrariRix.Geometry2D.Rectangle2D((shaftEnd.X) - (width / 6), (shaftEnd.Y) - (height / 4), height / 2.5, width / 4);
					IxdaLio.DrariRix.Geometry2D.Arc arc1Motor = new IxdaLio.DrariRix.Geometry2D.Arc(rect1Motor, 75, 250);
					// Each small box sits width / 13.5 right of centre and width / 60 below its
					// large box's top, paired with the large box at the same level.
					IxdaLio.DrariRix.Geometry2D.Rectangle2D rect2Motor = new IxdaLio.DrariRix.Geometry2D.Rectangle2D((shaftEnd.X) + ((width / 13.5)), (shaftEnd.Y) - (height / 4) + (width / 60), height / 10.0, width / 15);
					IxdaLio.DrariRix.Geometry2D.Arc arc2Motor = new IxdaLio.DrariRix.Geometry2D.Arc(rect2Motor, 330, 60);
					IxdaLio.DrariRix.Geometry2D.Rectangle2D rect3Motor = new IxdaLio.DrariRix.Geometry2D.Rectangle2D((shaftEnd.X) - ((width) / 6), (shaftEnd.Y) - (height / 2.5), height / 2.5, width / 4);
					IxdaLio.DrariRix.Geometry2D.Arc arc3Motor = new IxdaLio.DrariRix.Geometry2D.Arc(rect3Motor, 35, 290);
					IxdaLio.DrariRix.Geometry2D.Rectangle2D rect4Motor = new IxdaLio.DrariRix.Geometry2D.Rectangle2D((shaftEnd.X) + ((width / 13.5)), (shaftEnd.Y) - (height / 2.5) + (width / 60), height / 10.0, width / 15);
					IxdaLio.DrariRix.Geometry2D.Arc arc4Motor = new IxdaLio.DrariRix.Geometry2D.Arc(rect4Motor, 330, 60);
					IxdaLio.DrariRix.Geometry2D.Rectangle2D rect5Motor = new IxdaLio.DrariRix.Geometry2D.Rectangle2D((shaftEnd.X) - ((width / 6)), (shaftEnd.Y) - (height * 0.55), (height / 2.5), (width / 4));
					IxdaLio.DrariRix.Geometry2D.Arc arc5Motor = new IxdaLio.DrariRix.Geometry2D.Arc(rect5Motor, 35, 290);
					IxdaLio.DrariRix.Geometry2D.Rectangle2D rect6Motor = new IxdaLio.DrariRix.Geometry2D.Rectangle2D((shaftEnd.X) + ((width / 13.5)), (shaftEnd.Y) - (height * 0.55) + (width / 60), (height / 10), (width / 15));
					IxdaLio.DrariRix.Geometry2D.Arc arc6Motor = new IxdaLio.DrariRix.Geometry2D.Arc(rect6Motor, 330, 60);
					IxdaLio.DrariRix.Geometry2D.Rectangle2D rect7Motor = new IxdaLio.DrariRix.Geometry2D.Rectangle2D((shaftEnd.X) - (width / 6), (shaftEnd.Y) - (height * 0.7), height / 2.5, width / 4);
					IxdaLio.DrariRix.Geometry2D.Arc arc7Motor = new IxdaLio.DrariRix.Geometry2D.Arc(rect7Motor, 35, 180);
					IxdaLio.DrariRix.Geometry2D.Polyspline polyspline = new IxdaLio.DrariRix.Geometry2D.Polyspline();
					polyspline.AddToTail(arc1Motor);
					polyspline.AddToTail(arc2Motor);
					polyspline.AddToTail(arc3Motor);
					polyspline.AddToTail(arc4Motor);
					polyspline.AddToTail(arc5Motor);
					polyspline.AddToTail(arc6Motor);
					polyspline.AddToTail(arc7Motor);
					// Every arc is drawn directly from its box and angles rather than as one
					// connected figure.
					IxdaLio.DrariRix.Rendering.DrawArc(engine, rect1Motor, 150, 175);
					IxdaLio.DrariRix.Rendering.DrawArc(engine, rect2Motor, 330, 60);
					IxdaLio.DrariRix.Rendering.DrawArc(engine, rect3Motor, 35, 290);
					IxdaLio.DrariRix.Rendering.DrawArc(engine, rect4Motor, 330, 60);
					IxdaLio.DrariRix.Rendering.DrawArc(engine, rect5Motor, 35, 290);
					IxdaLio.DrariRix.Rendering.DrawArc(engine, rect6Motor, 330, 60);
					IxdaLio.DrariRix.Rendering.DrawArc(engine, rect7Motor, 35, 180);
					// The shaft runs from the top edge to the shaft end, through the stacked arcs.
					IxdaLio.DrariRix.Rendering.DrawLine(engine, shaftStart, shaftEnd);
					DrawMotor(engine);
					break;
			}
		}

		/// <summary>
		/// Draws a blade with an optional offset distance from the bottom of the element.
		/// </summary>
		///<param name="engine">The drawing engine.</param>
		private void DrawBlade(IxdaLio.DrariRix.IRenderEngine engine,
			IxdaLio.DrariRix.Measurement.MeasurementUnit offset)
		{
			// Builds the same closed blade as the Propellor case. It lifts the blade and the end
			// of its own shaft line by offset, and draws that shaft line first.
			IxdaLio.DrariRix.Geometry2D.Point2D point1 = new IxdaLio.DrariRix.Geometry2D.Point2D(BoundingRectangle.Left, BoundingRectangle.Bottom);
			IxdaLio.DrariRix.Geometry2D.Point2D point2 = new IxdaLio.DrariRix.Geometry2D.Point2D(BoundingRectangle.Right, BoundingRectangle.Bottom);
			IxdaLio.DrariRix.Measurement.MeasurementUnit dimension = new IxdaLio.DrariRix.Measurement.MeasurementUnit();
			// One tenth of the height, e.g. 0.15 m, used for both the blade thickness and the
			// end-box size.
			dimension = BoundingRectangle.Height / 10;  // arbitrary
			IxdaLio.DrariRix.Geometry2D.Point2D start = new IxdaLio.DrariRix.Geometry2D.Point2D();
			IxdaLio.DrariRix.Geometry2D.Point2D end = new IxdaLio.DrariRix.Geometry2D.Point2D();
			IxdaLio.DrariRix.Geometry2D.Point2D shaftEnd = new IxdaLio.DrariRix.Geometry2D.Point2D();
			shaftEnd.X = BoundingRectangle.Center.X;
			// Subtracting moves the blade toward Top. With Bottom 1.5, dimension 0.15 and offset
			// 0.375, the shaft end lands at Y = 1.05.
			shaftEnd.Y = BoundingRectangle.Bottom - dimension / 2 - offset;
			IxdaLio.DrariRix.Geometry2D.Point2D shaftStart = new IxdaLio.DrariRix.Geometry2D.Point2D();
			shaftStart.X = (point1.X + point2.X) / 2;
			shaftStart.Y = BoundingRectangle.Top;
			IxdaLio.DrariRix.Geometry2D.Polyspline spline = new IxdaLio.DrariRix.Geometry2D.Polyspline();
			IxdaLio.DrariRix.Rendering.DrawLine(engine, shaftStart, shaftEnd);
			// The end boxes are flush with the left and right edges and centred on the shaft end
			// height.
			IxdaLio.DrariRix.Geometry2D.Rectangle2D rect1 = new IxdaLio.DrariRix.Geometry2D.Rectangle2D(point1.X, shaftEnd.Y - dimension / 2, dimension, dimension);
			IxdaLio.DrariRix.Geometry2D.Rectangle2D rect2 = new IxdaLio.DrariRix.Geometry2D.Rectangle2D(point2.X - dimension, shaftEnd.Y - dimension / 2, dimension, dimension);
			IxdaLio.DrariRix.Geometry2D.Arc arc1 = new IxdaLio.DrariRix.Geometry2D.Arc(rect1, 90, 180);
			IxdaLio.DrariRix.Geometry2D.Arc arc2 = new IxdaLio.DrariRix.Geometry2D.Arc(rect2, 90, -180);
			start.X = point1.X + dimension / 2;
			start.Y = shaftEnd.Y - dimension / 2;
			end.X = point2.X - dimension / 2;
			end.Y = shaftEnd.Y + dimension / 2;
			// Crossing lines join the centres of the end boxes, upper left to lower right and
			// upper right to lower left.
			IxdaLio.DrariRix.Geometry2D.Line line1 = new IxdaLio.DrariRix.Geometry2D.Line(start, end);
			start.X = point2.X - dimension / 2;
			start.Y = shaftEnd.Y - dimension / 2;
			end.X = point1.X + dimension / 2;
			end.Y = shaftEnd.Y + dimension / 2;
			IxdaLio.DrariRix.Geometry2D.Line line2 = new IxdaLio.DrariRix.Geometry2D.Line(start, end);
			// Segments are added in outline order before the figure is closed.
			spline.AddToTail(arc1);
			spline.AddToTail(line1);
			spline.AddToTail(arc2);
			spline.AddToTail(line2);
			spline.CloseFigure();
			IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, spline);
		}

		/// <summary>
		/// Draws a flat blade with an optional offset distance from the bottom of the element.
		/// </summary>
		///<param name="engine">The drawing engine.</param>
		private void DrawFlatBlade(IxdaLio.DrariRix.IRenderEngine engine,
			IxdaLio.DrariRix.Measurement.MeasurementUnit offset)
		{
			IxdaLio.DrariRix.Geometry2D.Point2D point1 = new IxdaLio.DrariRix.Geometry2D.Point2D(BoundingRectangle.Left, BoundingRectangle.Bottom);
			IxdaLio.DrariRix.Geometry2D.Point2D point2 = new IxdaLio.DrariRix.Geometry2D.Point2D(BoundingRectangle.Right, BoundingRectangle.Bottom);
			IxdaLio.DrariRix.Measurement.MeasurementUnit dimension = new IxdaLio.DrariRix.Measurement.MeasurementUnit();
			dimension = BoundingRectangle.Height / 10;  // arbitrary
			// The bar spans the full width and one tenth of the height, with its bottom on the
			// bounding bottom edge. At 0.5 by 1.5 m it is 0.5 by 0.15 m.
			IxdaLio.DrariRix.Geometry2D.Rectangle2D rect1 = new IxdaLio.DrariRix.Geometry2D.Rectangle2D(point1.X, BoundingRectangle.Bottom - dimension, BoundingRectangle.Width, dimension);
			IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, rect1);
		}

		/// <summary>
		/// Draws a pitched blade with an optional offset distance from the bottom of the element.
		/// </summary>
		///<param name="engine">The drawing engine.</param>
		private void DrawPitchBlade(IxdaLio.DrariRix.IRenderEngine engine,
			IxdaLio.DrariRix.Measurement.MeasurementUnit offset)
		{
			IxdaLio.DrariRix.Geometry2D.Point2D point1 = new IxdaLio.DrariRix.Geometry2D.Point2D(BoundingRectangle.Left, BoundingRectangle.Bottom);
			IxdaLio.DrariRix.Geometry2D.Point2D point2 = new IxdaLio.DrariRix.Geometry2D.Point2D(BoundingRectangle.Right, BoundingRectangle.Bottom);
			IxdaLio.DrariRix.Measurement.MeasurementUnit dimension = new IxdaLio.DrariRix.Measurement.MeasurementUnit();
			dimension = BoundingRectangle.Height / 10;  // arbitrary
			IxdaLio.DrariRix.Geometry2D.Point2D start = new IxdaLio.DrariRix.Geometry2D.Point2D();
			IxdaLio.DrariRix.Geometry2D.Point2D end = new IxdaLio.DrariRix.Geometry2D.Point2D();
			IxdaLio.DrariRix.Geometry2D.Point2D shaftEnd = new IxdaLio.DrariRix.Geometry2D.Point2D();
			shaftEnd.X = BoundingRectangle.Center.X;
			shaftEnd.Y = BoundingRectangle.Bottom - dimension / 2 - offset;
			IxdaLio.DrariRix.Geometry2D.Point2D shaftStart = new IxdaLio.DrariRix.Geometry2D.Point2D();
			shaftStart.X = (point1.X + point2.X) / 2;
			shaftStart.Y = BoundingRectangle.Top;
			IxdaLio.DrariRix.Geometry2D.Polyspline spline = new IxdaLio.DrariRix.Geometry2D.Polyspline();
			// line1 runs from the left edge half a thickness above the shaft end to the right edge
			// half a thickness below it. The two lines cross at the centre to form an X with no
			// rounded ends.
			start.X = point1.X;
			start.Y = shaftEnd.Y - dimension / 2;
			end.X = point2.X;
			end.Y = shaftEnd.Y + dimension / 2;
			IxdaLio.DrariRix.Geometry2D.Line line1 = new IxdaLio.DrariRix.Geometry2D.Line(start, end);
			// line2 mirrors line1, running from the right edge to the left.
			start.X = point2.X;
			start.Y = shaftEnd.Y - dimension / 2;
			end.X = point1.X;
			end.Y = shaftEnd.Y + dimension / 2;
			IxdaLio.DrariRix.Geometry2D.Line line2 = new IxdaLio.DrariRix.Geometry2D.Line(start, end);
			spline.AddToTail(line1);
			spline.AddToTail(line2);
			// Closing the figure connects the end of line2 back to the start of line1; no shaft is
			// drawn here.
			spline.CloseFigure();
			IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, spline);
		}

		/// <summary>
		/// Draws a motor above the mixing symbol
		/// </summary>
		///<param name="engine">The drawing engine.</param>
		private void DrawMotor(IxdaLio.DrariRix.IRenderEngine engine)
		{
			// The motor is sized in fixed meters rather than scaled to the element. The unit is
			// 0.03 m, so the box is 0.18 m wide and 0.15 m deep, tapering to a 0.12 m base 0.195 m
			// below the top.
			IxdaLio.DrariRix.Measurement.MeasurementUnit height = new IxdaLio.DrariRix.Measurement.MeasurementUnit();
			IxdaLio.DrariRix.Measurement.MeasurementUnit width = new IxdaLio.DrariRix.Measurement.MeasurementUnit();
			height = BoundingRectangle.Height;
			width = BoundingRectangle.Width;

			IxdaLio.DrariRix.Geometry2D.Point2D start = new IxdaLio.DrariRix.Geometry2D.Point2D();
			start.Y = BoundingRectangle.Top;
			start.X = BoundingRectangle.Left;
			IxdaLio.DrariRix.Geometry2D.Point2D point1 = new IxdaLio.DrariRix.Geometry2D.Point2D();
			point1.Y = BoundingRectangle.Top;
			point1.X = BoundingRectangle.Right;
			IxdaLio.DrariRix.Geometry2D.Point2D point2 = new IxdaLio.DrariRix.Geometry2D.Point2D();
			point2.Y = BoundingRectangle.Bottom;
			point2.X = BoundingRectangle.Left;
			IxdaLio.DrariRix.Geometry2D.Point2D point3 = new IxdaLio.DrariRix.Geometry2D.Point2D();
			point3.Y = BoundingRectangle.Bottom;
			point3.X = BoundingRectangle.Right;
			IxdaLio.DrariRix.Geometry2D.Point2D pointN = new IxdaLio.DrariRix.Geometry2D.Point2D();
			pointN.X = BoundingRectangle.Center.X;
			// Top centre of the element, where the motor hangs from.
			pointN.Y = BoundingRectangle.Top;
			IxdaLio.DrariRix.Geometry2D.Point2D pointMotor1 = new IxdaLio.DrariRix.Geometry2D.Point2D();
			IxdaLio.DrariRix.Geometry2D.Point2D pointMotor2 = new IxdaLio.DrariRix.Geometry2D.Point2D();
			IxdaLio.DrariRix.Measurement.MeasurementUnit shaftMotorOutside = new IxdaLio.DrariRix.Measurement.MeasurementUnit(0.03, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Meter);
			IxdaLio.DrariRix.Measurement.MeasurementUnit shaftMotorInside = new IxdaLio.DrariRix.Measurement.MeasurementUnit(0.03, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Meter);
			// Every motor point is measured from the top edge, adding multiples of the unit.
			IxdaLio.DrariRix.Measurement.MeasurementUnit unitY = pointN.Y;
			pointMotor1.X = (pointN.X) - 3 * shaftMotorOutside;
			pointMotor1.Y = unitY;
			pointMotor2.X = pointN.X + 3 * shaftMotorOutside;
			pointMotor2.Y = unitY;
			// line1 is the top edge; line2 to line6 continue clockwise down the right side, inward
			// along the taper, across the base, back out and up the left side.
			IxdaLio.DrariRix.Geometry2D.Line line1 = new IxdaLio.DrariRix.Geometry2D.Line(pointMotor1, pointMotor2);
			pointMotor1.X = (pointN.X) + 3 * shaftMotorOutside;
			pointMotor1.Y = unitY;
			pointMotor2.X = pointN.X + 3 * shaftMotorOutside;
			pointMotor2.Y = (unitY) + 5 * shaftMotorInside;
			IxdaLio.DrariRix.Geometry2D.Line line2 = new IxdaLio.DrariRix.Geometry2D.Line(pointMotor1, pointMotor2);
			pointMotor1.X = (pointN.X) + 3 * shaftMotorOutside;
			pointMotor1.Y = (unitY) + 5 * shaftMotorInside;
			pointMotor2.X = (pointN.X) + 2 * shaftMotorOutside;
			pointMotor2.Y = (unitY) + 6.5 * shaftMotorInside;
			IxdaLio.DrariRix.Geometry2D.Line line3 = new IxdaLio.DrariRix.Geometry2D.Line(pointMotor1, pointMotor2);
			pointMotor1.X = pointN.X + 2 * shaftMotorOutside;
			pointMotor1.Y = (unitY) + 6.5 * shaftMotorInside;
			pointMotor2.X = pointN.X - 2 * shaftMotorOutside;
			pointMotor2.Y = (unitY) + 6.5 * shaftMotorInside;
			IxdaLio.DrariRix.Geometry2D.Line line4 = new IxdaLio.DrariRix.Geometry2D.Line(pointMotor1, pointMotor2);
			pointMotor1.X = pointN.X - 2 * shaftMotorOutside;
			pointMotor1.Y = (unitY) + 6.5 * shaftMotorInside;
			pointMotor2.X = pointN.X - 3 * shaftMotorOutside;
			pointMotor2.Y = (unitY) + 5 * shaftMotorInside;
			IxdaLio.DrariRix.Geometry2D.Line line5 = new IxdaLio.DrariRix.Geometry2D.Line(pointMotor1, pointMotor2);
			pointMotor1.X = pointN.X - 3 * shaftMotorOutside;
			pointMotor1.Y = (unitY) + 5 * shaftMotorInside;
			pointMotor2.X = (pointN.X) - 3 * shaftMotorOutside;
			pointMotor2.Y = unitY;
			IxdaLio.DrariRix.Geometry2D.Line line6 = new IxdaLio.DrariRix.Geometry2D.Line(pointMotor1, pointMotor2);
			IxdaLio.DrariRix.Geometry2D.Polyspline spline = new IxdaLio.DrariRix.Geometry2D.Polyspline();
			spline.AddToTail(line1);
			spline.AddToTail(line2);
			spline.AddToTail(line3);
			spline.AddToTail(line4);
			spline.AddToTail(line5);
			spline.AddToTail(line6);
			// The outline is closed, filled and then stroked so its edge is drawn after the fill.
			spline.CloseFigure();
			IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, spline);
			IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, spline);
			pointMotor1.X = (pointN.X) - 3 * shaftMotorOutside;
			pointMotor1.Y = (unitY) + 1 * shaftMotorInside;
			pointMotor2.X = (pointN.X) + 3 * shaftMotorOutside;
			pointMotor2.Y = (unitY) + 1 * shaftMotorInside;
			// Two horizontal bands across the box, one unit (0.03 m) and five units (0.15 m) below
			// the top.
			IxdaLio.DrariRix.Rendering.DrawLine(engine, pointMotor1, pointMotor2);
			pointMotor1.X = (pointN.X) - 3 * shaftMotorOutside;
			pointMotor1.Y = (unitY) + 5 * shaftMotorInside;
			pointMotor2.X = (pointN.X) + 3 * shaftMotorOutside;
			pointMotor2.Y = (unitY) + 5 * shaftMotorInside;
			IxdaLio.DrariRix.Rendering.DrawLine(engine, pointMotor1, pointMotor2);
			// The shaft stops Height × f above the bottom, e.g. 0.225 m for 1.5 m. FlatBlade sets
			// f to 0 so the shaft reaches the bar lying on the bottom edge.
			double f = 0.15;
			if (agitationEquipment == DorvoTec.eAgitatorType.FlatBlade)
				f = 0;
			// The shaft starts at the narrow base of the motor, 6.5 units (0.195 m) below the top.
			pointMotor1.X = (pointN.X);
			pointMotor1.Y = (unitY) + 6.5 * shaftMotorInside;
			pointMotor2.X = (pointN.X);
			pointMotor2.Y = point2.Y - height * f;
			IxdaLio.DrariRix.Rendering.DrawLine(engine, pointMotor1, pointMotor2);
		}

		#endregion

		#region Events

		/// <summary>
		/// After the base handling, a size held in pixels is replaced by the same 0.5 by 1.5 m
		/// default the constructor sets.
		/// </summary>
		protected override void OnAddToDiagram(IxdaLio.DrariRix.Document document)
		{
			// always call base class implementation
			base.OnAddToDiagram(document);

			// Only the unit type of Size is checked, not its numbers, so any pixel size is
			// discarded here.
			if (Size.GetUnitType() == IxdaLio.DrariRix.Measurement.MeasurementUnitType.Pixel)
				Size = new IxdaLio.DrariRix.Geometry2D.Size2D(new IxdaLio.DrariRix.Measurement.MeasurementUnit(.5, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Meter), new IxdaLio.DrariRix.Measurement.MeasurementUnit(1.5, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Meter));
		}

		/// <summary>
		/// On any size or position change, a pixel size has its unit type switched to meters on the
		/// existing Size object instead of being replaced.
		/// </summary>
		protected override void OnSizePositionChanged(System.EventArgs e)
		{
			// always call base class implementation
			base.OnSizePositionChanged(e);

			if (Size.GetUnitType() == IxdaLio.DrariRix.Measurement.MeasurementUnitType.Pixel)
				Size.SetUnitType(IxdaLio.DrariRix.Measurement.MeasurementUnitType.Meter);
		}
		#endregion
	}
}
