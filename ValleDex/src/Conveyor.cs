/*
 * Defines a belt conveyor process unit on the same pump base and interfaces as the compressor,
 * drawn as a long belt loop over rollers. It defaults to 5 m by 0.25 m. In standard drawing mode
 * it builds a closed belt outline from two end arcs and four lines. It then draws rollers, axles
 * and an optional middle bearing with a 0.35 mm outline weight before restoring the element's
 * style. On joining a diagram it places the inlet at a fixed offset, puts the outlet on the east
 * side and sets the tag to bottom center.
 */
using IxdaLio.DrariRix;

using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;

using IxdaLio.Serialization;

using DorvoTec;

using System;
using System.Drawing;
using System.ComponentModel;
using System.Linq;

namespace ValleDex
{
	[CustomElementType("Conveyor", "Alex Morgan", "Steady State")]
	[TypeConverter(typeof(CycadElementTypeConverter))]
	public class Conveyor: PumpBase, IProcessUnit, IControllerPointContainer, IDataPointContainer, IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
	{
		#region Constructor

		/// <summary>
		/// The 20:1 default shape matters for the symbol: the rim size is 2.5 × height, so with a
		/// height of 0.25 m each belt end takes 0.625 m and leaves 3.75 m between them.
		/// </summary>
		public Conveyor() : base()
		{
			Size = new Size2D(new MeasurementUnit(5.0, MeasurementUnitType.Meter), new MeasurementUnit(0.25, MeasurementUnitType.Meter));
		}

		#endregion

		#region Initialization

		#region Serialization

		/// <summary>
		/// Used when loading from an archive; stored state is read by the base constructor, so the
		/// default Size from the public constructor is not applied here.
		/// </summary>
		[Description("Constructor.")]
		protected Conveyor(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}

		#region Writing

		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			// Written after the base info, so DeserializeObjectInfo must read the same version
			// numbers at the same point in the stream.
			archive.WriteVersion(2, 0, 0, 7);
		}

		#endregion

		#region Reading

		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			archive.ReadVersion(2, 0, 0, 7);
		}

		#endregion

		#region Cloning

		/// <summary>
		/// The conveyor holds no fields of its own, so cloning is left entirely to the base.
		/// </summary>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}

		#endregion // Cloning

		#endregion // Serialization

		#endregion

		#region Custom Render
		/// <summary>
		/// Render/draw the background
		/// </summary>
		protected override void DrawShape(IRenderEngine engine)
		{
			// Draw this element based on the current Drawing Selection type.
			if (DrawingSelection == eDrawingSelection.Standard)
				DrawSymbol(engine);	

			// Call base method
			base.DrawShape(engine);
		}


		/// <summary>
		/// "PFD Symbol"
		/// </summary>
		private void DrawSymbol(IRenderEngine engine)
		{
			// origin is the top-left corner and origin2 the top-right, so right-hand points are
			// measured inward from the right edge.
			Point2D origin = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
			Point2D origin2 = new Point2D(BoundingRectangle.Right, BoundingRectangle.Top);
			
			MeasurementUnit width = default(MeasurementUnit);
			width = BoundingRectangle.Width;

			MeasurementUnit height = default(MeasurementUnit);
			height = BoundingRectangle.Height;

			MeasurementUnit rimSize = default(MeasurementUnit);
			MeasurementUnit lineLength = default(MeasurementUnit);
			
			// belt outline points
			Point2D topLeftPoint = default(Point2D);
			Point2D topRightPoint = default(Point2D);
			Point2D botRightPoint = default(Point2D);
			Point2D innerRightPoint = default(Point2D);
			Point2D innerLeftPoint = default(Point2D);
			Point2D botLeftPoint = default(Point2D);

			// rimsize needs to scale with height to make belt look more belt-like.
			rimSize = height * 2.5;
			
			// lineLength is the span left between the two rims; at default size it is 5 − 2 ×
			// 0.625 = 3.75 m, and it later decides whether the middle bearing is drawn.
			lineLength = width - 2 * rimSize;

			// All these ratios scale height, except that topRightRatio is also applied to width to
			// find the horizontal middle for the bearing.
			double topRightRatio = 0.5;
			double midleftRatio = 0.575;
			double innerPct = 0.3;
			double pct = 0.8;
			double midRate = 0.585;

			// top left point
			topLeftPoint.X = origin.X + height * topRightRatio;
			topLeftPoint.Y = origin.Y;
			// top right point
			topRightPoint.X = origin2.X - height * topRightRatio;
			topRightPoint.Y = origin.Y;
			// bot right point
			botRightPoint.X = origin2.X - height * topRightRatio;
			botRightPoint.Y = origin.Y + height;
			// inner right point
			innerRightPoint.X = origin2.X - rimSize;
			// The inner belt edge sits 57.5% of height down and rimSize in from each end; at
			// default size that is 0.14375 m below the top and 0.625 m from each side.
			innerRightPoint.Y = origin.Y + height * midleftRatio;
			// inner left point
			innerLeftPoint.X = origin.X + rimSize;
			innerLeftPoint.Y = origin.Y + height * midleftRatio;
			// bot left point
			botLeftPoint.X = origin.X + height * topRightRatio;
			botLeftPoint.Y = origin.Y + height;
			
			// shape geometry
			Line lineTop = new Line(topLeftPoint, topRightPoint);
			Line lineRight = new Line(botRightPoint, innerRightPoint);
			Line lineBottom = new Line(innerRightPoint, innerLeftPoint);
			Line lineLeft = new Line(innerLeftPoint, botLeftPoint);
			// bounds and bounds1 are height-by-height squares at the left and right ends, used for
			// the rounded belt ends.
			Rectangle2D bounds = new Rectangle2D(BoundingRectangle.Left, BoundingRectangle.Top, height, height);

			// Each end roller is a circle 80% of height across, inset by 10% of height on each
			// side so it is centered in its end square; at default size that is 0.2 m across with
			// a 0.025 m inset.
			Arc arcLeftMid = new Arc(new Rectangle2D(BoundingRectangle.Left + height * (1 - pct) / 2.0, BoundingRectangle.Top + height * (1 - pct) / 2.0, height * pct, height * pct), 0f, 360f);

			Rectangle2D bounds1 = new Rectangle2D(BoundingRectangle.Right - height, BoundingRectangle.Top, height, height);

			Arc arcRightMid = new Arc(new Rectangle2D(BoundingRectangle.Right + height * (1 - pct) / 2.0 - height, BoundingRectangle.Top + height * (1 - pct) / 2.0, height * pct, height * pct), 0f, 360f);

			// main axle
			Arc arcLeftInner = new Arc(new Rectangle2D(BoundingRectangle.Left + rimSize, BoundingRectangle.Top + height * midRate, height * innerPct, height * innerPct), 0f, 360f);
			
			// The axles are 30% of height across with their top 58.5% down, just under the inner
			// belt line at 57.5%. The right axle is shifted left by its own width so it mirrors
			// the left one. Because the sweep is a full 360 degrees, the 90 degree start still
			// gives a whole circle.
			Arc arcRightInner = new Arc(new Rectangle2D(BoundingRectangle.Right - rimSize - height * innerPct, BoundingRectangle.Top + height * midRate, height * innerPct, height * innerPct), 90f, 360f);
			
			// middle bearing
			Arc arcBearing = new Arc(new Rectangle2D((BoundingRectangle.Left + width * topRightRatio) - height * 0.15, BoundingRectangle.Top + height * midRate, height * innerPct, height * innerPct), 90f, 360f);
			
			// belt ends
			Arc arcLeftShortener = new Arc(bounds, 90f, 180f);
			// The left end sweeps 180 degrees from 90 and the right end 180 degrees from 270,
			// giving the outer halves of the end squares as the belt's rounded ends.
			Arc arcRightShortener = new Arc(bounds1, 270f, 180f);

			// belt outline
			Polyspline bPoly = new Polyspline();
			// Segments are added in outline order: left end, top, right end, up to the inner line,
			// across, and back down. CloseFigure then joins the last point to the start so the
			// outline can be filled.
			bPoly.AddToTail(arcLeftShortener);
			bPoly.AddToTail(lineTop);
			bPoly.AddToTail(arcRightShortener);
			bPoly.AddToTail(lineRight);
			bPoly.AddToTail(lineBottom);
			bPoly.AddToTail(lineLeft);
			bPoly.CloseFigure();
			
			// draw shape

			Rendering.FillGeometryPrimitive(engine, bPoly);
			// The belt is filled and outlined with the element's current style, before the
			// temporary style below is applied.
			Rendering.DrawGeometryPrimitive(engine, bPoly);

			// The temporary style applies only to the rollers, axles and bearing; the element's
			// own Style is set back on the graphics before the using block disposes the temporary
			// one.
			using (Style style = new Style())
			{
				MeasurementUnit adSize = new MeasurementUnit(0.35, MeasurementUnitType.Millimeter);
				style.OutlineProperties.Weight = new LineWeight(adSize);
				engine.Graphics.SetStyle(style);
				Rendering.FillGeometryPrimitive(engine, arcLeftMid);
				Rendering.DrawGeometryPrimitive(engine, arcLeftMid);
				Rendering.FillGeometryPrimitive(engine, arcRightMid);
				Rendering.DrawGeometryPrimitive(engine, arcRightMid);
				Rendering.FillGeometryPrimitive(engine, arcLeftInner);
				Rendering.DrawGeometryPrimitive(engine, arcLeftInner);
				Rendering.FillGeometryPrimitive(engine, arcRightInner);
				Rendering.DrawGeometryPrimitive(engine, arcRightInner);
				// The bearing is centered on the width, its left edge at width/2 − 0.15 × height.
				// It is drawn only when width − 2 × rimSize > 2 × rimSize, that is width > 10 ×
				// height. The default 5 m by 0.25 m passes, with 3.75 m against 1.25 m, while a 2
				// m conveyor of the same height would omit it.
				if (lineLength > 2*rimSize)
				{
					Rendering.FillGeometryPrimitive(engine, arcBearing);
					Rendering.DrawGeometryPrimitive(engine, arcBearing);
				}
				// Sets the element's own style back on the graphics so that later drawing,
				// including the base DrawShape, does not use the 0.35 mm roller outline.
				engine.Graphics.SetStyle(Style);
			}
		}

		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);

			// Position the connection points.
			PositionConnectionPoints();
			ColorAllConnectionPoints();
			
			// The tag position is assigned each time the element joins a diagram, replacing any
			// position it had before.
			EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
		}

		#endregion

		#region Public Members

		/// <summary>
		/// Process Unit description
		/// </summary>
		[Browsable(false)]
		public override string FriendlyProcessName { get { return "Conveyor"; } }

		/// <summary>
		/// Process Unit description (long)
		/// </summary>
		[Browsable(false)]
		public override string FriendlyFullProcessName { get { return "Belt Conveyor"; } }

		/// <summary>
		/// Process Unit ID
		/// </summary>
		[Browsable(false)]
		public override string EquipmentCode { get { return "BCV"; } }

		#endregion

		#region Private/virtual Members

		protected override void PositionConnectionPoints()
		{
			// Nothing is positioned unless an Inlet point exists; without one, all connection
			// points keep their current placement.
			if (ConnectionPoints.Contains("Inlet"))
			{
				if (DrawAsBlock)
				{
					// Block mode uses the shared block layout and returns early, so the inlet
					// offset and the outlet placement below are skipped.
					PositionConnectionPointsDrawAsABlock();
					return;
				}

				MeasurementUnit height = default(MeasurementUnit);
				height = BoundingRectangle.Height;

				Point2D point = default(Point2D);

				if (ConnectionPoints.Contains("Inlet"))
				{
					// The inlet offset is one height along X and zero along Y, which is (0.25 m,
					// 0) at default size. PositionType is set to Undefined alongside this explicit
					// offset, whereas the outlet uses a fixed east side.
					point.X = height;
					point.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
					((ElementPoint)ConnectionPoints["Inlet"]).PositionType = ElementPointPositionType.Undefined;
					((ElementPoint)ConnectionPoints["Inlet"]).Offset = (Point2DExtended)(point);
				}
				if (ConnectionPoints.Contains("Outlet"))
				{
					((ElementPoint)ConnectionPoints["Outlet"]).PositionType = ElementPointPositionType.East;
					// The outlet gets a fixed product name whenever it is positioned in non-block
					// mode.
					ConnectionPoints["Outlet"].Product = "Conveyor Discharge";
				}
			}
		}

		#endregion
	}
}
