/*
 * Defines an internal diagram element for a pump set, built on PumpBase, that starts at 1 cm
 * square. The standard symbol is a white-filled frame holding two stacked impeller symbols, each a
 * circle with a triangle, plus a small arrowhead on the right side. The arrowhead is rendered only
 * when the element is at least 0.75 cm tall, and the tag text is drawn last. When the element is
 * added to a diagram, its connection points are positioned, a display-unit size is normalised to 1
 * cm, the points are coloured and the tag goes to bottom centre. The inlet and outlet anchor at
 * the bottom corners, offset by a sixth of the height.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
	[CustomElementType("PumpSet", "Casey Linden", "Steady State")]
	[TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]
	internal class PumpSet : PumpBase, IProcessUnit, IControllerPointContainer, IDataPointContainer, IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
    {
		public PumpSet()
		{
			this.Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Centimeter), new MeasurementUnit(1, MeasurementUnitType.Centimeter));
		}

		#region Construction, Destruction, Cloning, and Serialization

		[Description("Constructor.")]
		protected PumpSet(StructuredDeserializationArchive archive)
			: base(archive)
		{ }

		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			// The same four version numbers are read back in DeserializeObjectInfo after the base
			// data, so the two must change together.
			archive.WriteVersion(2, 0, 0, 7);
		}

		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			archive.ReadVersion(2, 0, 0, 7);
		}

		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}

		/// <summary>
		/// The symbol is drawn first and only for the Standard selection; the base shape is drawn
		/// after it.
		/// </summary>
		protected override void DrawShape(IRenderEngine engine)
		{
			if (this.DrawingSelection == eDrawingSelection.Standard)
			{
				this.DrawSymbol(engine);
			}
			base.DrawShape(engine);
		}

		/// <summary>
		/// Works in thirds: height here is one third of the bounding height, and every vertical
		/// position is a multiple of it. For a 1 cm element, h is about 0.333 cm, the top frame
		/// line is h/2 (about 0.167 cm) down, and the lower section starts h + 5h/6 (about 0.611
		/// cm) below the top.
		/// </summary>
		private void DrawSymbol(IRenderEngine engine)
		{
			Point2D origin = new Point2D(base.BoundingRectangle.Left, base.BoundingRectangle.Top);

			MeasurementUnit height = new MeasurementUnit();

			height = (base.BoundingRectangle.Bottom - base.BoundingRectangle.Top) / 3;

			MeasurementUnit width = new MeasurementUnit();
			width = base.BoundingRectangle.Right - base.BoundingRectangle.Left;

			Point2D point1 = new Point2D();
			Point2D point2 = new Point2D();
			Point2D point3 = new Point2D();

			//Upper triangle
			point1.X = origin.X;
			point1.Y = origin.Y + height / 2;

			point2.X = origin.X + width;
			point2.Y = origin.Y + height / 2;

			Line line1 = new Line(point1, point2);

			//Lower Triangle
			Point2D triangleLower = new Point2D(origin.X, origin.Y + height + height * 5 / 6);

			//Connecting lines

			//Line parallel to the top line of the upper triangle
			point1.X = triangleLower.X + width;
			// The bottom frame line sits h/2 below the lower section's origin, about 0.778 cm down
			// on a 1 cm element, matching the top line's h/2 offset.
			point1.Y = triangleLower.Y + height / 2;

			point2.X = triangleLower.X;
			point2.Y = triangleLower.Y + height / 2;

			Line parallelline = new Line(point1, point2);

			//Line up on left side
			point1.X = origin.X;
			point1.Y = origin.Y + height / 2;

			point2.X = origin.X;
			point2.Y = triangleLower.Y + height / 2;

			Line lineUpLeft = new Line(point2, point1);

			//Line up right side
			point1.X = origin.X + width;
			point1.Y = origin.Y + height / 2;

			point2.X = origin.X + width;
			point2.Y = triangleLower.Y + height / 2;

			Line lineUpRight = new Line(point2, point1);

			// The segments run top, right side, bottom, left side, closing a rectangle across the
			// full width between the two horizontal lines.
			Polyspline triangles = new Polyspline();
			triangles.AddToTail(line1);
			triangles.AddToTail(lineUpRight);
			triangles.AddToTail(parallelline);
			triangles.AddToTail(lineUpLeft);

			triangles.CloseFigure();

			MeasurementUnit arrowLength = new MeasurementUnit();
			MeasurementUnit arrowHeadWidth = new MeasurementUnit();
			Polyspline arrowPolyspline = new Polyspline();
			Point2D arrowPoint = new Point2D();
			Point2D arrowPointTip = new Point2D();
			Line arrowLine1 = null;
			Line arrowLine2 = null;
			Line arrowLine3 = null;

			// The frame is drawn with a temporary style set to a 0.3 pt outline and a white fill,
			// and the using block disposes that style once the frame is rendered.
			using (Style styleClone = new Style())
			{
				Style.CopyValue(styleClone);

				MeasurementUnit thinnerLineWeight = new MeasurementUnit(0.3, MeasurementUnitType.Point);
				styleClone.OutlineProperties.Weight = new LineWeight(thinnerLineWeight);
				styleClone.FillProperties.Color = Color.White;
				engine.Graphics.SetStyle(styleClone);
				Rendering.FillGeometryPrimitive(engine, triangles);
				Rendering.DrawGeometryPrimitive(engine, triangles);
			}

			// These are fixed physical sizes that do not scale with the element; the head width is
			// a quarter of the length, about 0.667 mm.
			arrowLength = new MeasurementUnit(2.66666666666666666666666666666667, MeasurementUnitType.Millimeter);
			arrowHeadWidth = new MeasurementUnit(arrowLength.Value / 4, MeasurementUnitType.Millimeter);

			arrowPolyspline = new Polyspline();

			// The arrowhead is a closed triangle with its apex at lineUpRight's end point and its
			// base arrowLength further toward the bottom edge, spanning arrowHeadWidth to either
			// side. It is only built here and is drawn in the last style block.
			arrowPoint = lineUpRight.EndPoint;

			arrowPointTip.X = arrowPoint.X - arrowHeadWidth;
			arrowPointTip.Y = arrowPoint.Y + arrowLength;

			arrowLine1 = new Line(arrowPoint, arrowPointTip);

			arrowPoint.X = arrowPoint.X + arrowHeadWidth;
			arrowPoint.Y = arrowPoint.Y + arrowLength;
			arrowLine2 = new Line(arrowPointTip, arrowPoint);

			arrowLine3 = new Line(arrowPoint, lineUpRight.EndPoint);

			arrowPolyspline.AddToTail(arrowLine1);
			arrowPolyspline.AddToTail(arrowLine2);
			arrowPolyspline.AddToTail(arrowLine3);
			arrowPolyspline.CloseFigure();

			//draws impellers
			using (Style styleClone = new Style())
			{
				Style.CopyValue(styleClone);
				engine.Graphics.SetStyle(styleClone);

				// Each impeller is a circle of diameter h, centred horizontally, holding a
				// triangle whose apex is h/6 below the circle's top. The triangle's base is h wide
				// and lies h/6 below the circle's bottom, at 7h/6.
				point1.X = origin.X + width / 2;
				point1.Y = origin.Y + height / 2 / 3;
				point2.X = origin.X + width / 2 - height / 2;
				point2.Y = origin.Y + height + height / 6;
				point3.X = origin.X + width / 2 + height / 2;
				point3.Y = origin.Y + height + height / 6;

				Line line = new Line(point1, point2);
				Line line2 = new Line(point2, point3);
				Line line3 = new Line(point3, point1);

				Polyspline polyspline = new Polyspline();
				polyspline.AddToTail(line);
				polyspline.AddToTail(line2);
				polyspline.AddToTail(line3);
				polyspline.CloseFigure();
				Rendering.DrawGeometryPrimitive(engine, polyspline);

				// The circle is filled and outlined after the triangle, so it is drawn over the
				// part of the triangle inside it.
				Arc arc = new Arc(new Rectangle2D(origin.X + width / 2 - height / 2, origin.Y, height, height), 0, 360);
				Polyspline polysplineCylinder = new Polyspline();
				polysplineCylinder.AddToTail(arc);
				Rendering.FillGeometryPrimitive(engine, polysplineCylinder);
				Rendering.DrawGeometryPrimitive(engine, polysplineCylinder);

				// The same construction is shifted to the lower section's origin, so the two
				// impellers are h + 5h/6 apart vertically.
				point1.X = triangleLower.X + width / 2;
				point1.Y = triangleLower.Y + height / 2 / 3;
				point2.X = triangleLower.X + width / 2 - height / 2;
				point2.Y = triangleLower.Y + height + height / 6;
				point3.X = triangleLower.X + width / 2 + height / 2;
				point3.Y = triangleLower.Y + height + height / 6;

				line = new Line(point1, point2);
				line2 = new Line(point2, point3);
				line3 = new Line(point3, point1);

				Polyspline polysplineLower = new Polyspline();
				polysplineLower.AddToTail(line);
				polysplineLower.AddToTail(line2);
				polysplineLower.AddToTail(line3);
				polysplineLower.CloseFigure();
				Rendering.DrawGeometryPrimitive(engine, polysplineLower);

				Arc arcLower = new Arc(new Rectangle2D(triangleLower.X + width / 2 - height / 2, triangleLower.Y, height, height), 0, 360);
				Polyspline polysplineCylinderLower = new Polyspline();
				polysplineCylinderLower.AddToTail(arcLower);
				Rendering.FillGeometryPrimitive(engine, polysplineCylinderLower);
				Rendering.DrawGeometryPrimitive(engine, polysplineCylinderLower);
			}

			using (Style styleClone = new Style())
			{
				// The arrow uses a black fill with the element's outline properties, given a flat
				// end cap and a thin weight.
				styleClone.FillProperties.Color = Color.Black;
				styleClone.OutlineProperties = this.Style.OutlineProperties;
				styleClone.OutlineProperties.EndCap = LineCap.Flat;
				styleClone.OutlineProperties.Weight = new LineWeight(LineWeightType.Thin);

				engine.Graphics.SetStyle(styleClone);

				// Too small to draw and leads to weird artifacts
				MeasurementUnit arrowMinHeight = new MeasurementUnit(0.75, MeasurementUnitType.Centimeter);
				// With the default 1 cm size the arrow is drawn; at 0.5 cm it is skipped, while
				// the frame and impellers are still rendered.
				if (this.BoundingRectangle.Height >= arrowMinHeight)
				{
					Rendering.FillGeometryPrimitive(engine, arrowPolyspline);
					Rendering.DrawGeometryPrimitive(engine, arrowPolyspline);
				}
			}

			// Text needs to be at the end, otherwise clamping the equipment height leads to weird offsets
			DrawTagText(engine);
		}

				

		#endregion

		#region EventHandling and RuleMechanism

		protected override void OnSizePositionChanged(EventArgs e)
		{
			base.OnSizePositionChanged(e);
			// After every move or resize, a size still typed as Display is switched to
			// centimetres.
			if (this.Size.GetUnitType() == MeasurementUnitType.Display)
			{
				this.Size.SetUnitType(MeasurementUnitType.Centimeter);
			}
		}

		/// <summary>
		/// Connection points are positioned from the bounding rectangle before the display-unit
		/// size reset below.
		/// </summary>
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
			this.PositionConnectionPoints();
			if (this.Size.GetUnitType() == MeasurementUnitType.Display)
			{
				this.Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Centimeter), new MeasurementUnit(1, MeasurementUnitType.Centimeter));
			}
			this.ColorAllConnectionPoints();
			this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
		}
		#endregion
		#region Custom Properties


		[Category("Process Unit")]
		[Description("The equipment number or tag.")]
		[CycadElement]
		public new EquipmentTagAndPositionNew EquipmentTagAndPosition
		{
			get
			{
				return base.EquipmentTagAndPosition;
			}
			set
			{
				// Events and the redraw happen only when the new value differs by !=; the changing
				// event is raised before the store, and the changed event after Invalidate.
				if (base.EquipmentTagAndPosition != value)
				{
					base.RaisePropertyChangingEvent("EquipmentTagAndPosition", false);
					base.EquipmentTagAndPosition = value;
					this.Invalidate();
					base.RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
				}
			}
		}

		[Browsable(false)]
		public override string FriendlyProcessName
		{
			get
			{
				return "Pump";
			}
		}

		[Browsable(false)]
		public override string FriendlyFullProcessName
		{
			get
			{
				return "Pump Set";
			}
		}

		[Browsable(false)]
		public override string EquipmentCode
		{
			get
			{
				return "PMP";
			}
		}
		#endregion
		#region Connection Points
		/// <summary>
		/// Nothing happens without an Inlet point, and block mode hands off to the shared block
		/// layout.
		/// </summary>
		protected override void PositionConnectionPoints()
		{
			if (this.ConnectionPoints.Contains("Inlet") == true)
			{
				if (this.DrawAsBlock == true)
				{
					this.PositionConnectionPointsDrawAsABlock();
					return;
				}

				MeasurementUnit height = new MeasurementUnit();
				// A sixth of the bounding height. The Top, Left and Right differences below are
				// zero, so each offset is (0, H/6), for example (0, 0.167 cm) for a 1 cm element,
				// applied from the BottomLeft and BottomRight anchors.
				height = (base.BoundingRectangle.Bottom - base.BoundingRectangle.Top)/6;

				Point2D offset = new Point2D();
				offset.X = base.BoundingRectangle.Left - base.BoundingRectangle.Left;
				offset.Y = height + (base.BoundingRectangle.Top - base.BoundingRectangle.Top);

				if (this.ConnectionPoints.Contains("Inlet") == true)
				{
					this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.BottomLeft;
					this.ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
				}

				offset.X = base.BoundingRectangle.Right - base.BoundingRectangle.Right;
				offset.Y = height + (base.BoundingRectangle.Top - base.BoundingRectangle.Top);

				if (this.ConnectionPoints.Contains("Outlet") == true)
				{
					this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.BottomRight;
					this.ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);
					this.ConnectionPoints["Outlet"].Product = "Pump Discharge";
				}
			}
		}
		#endregion
	}
}
