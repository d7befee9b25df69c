/*
 * Defines a diagram element for a reciprocating compressor, built on PumpBase, that starts at 0.5
 * cm square. When the element is added to a diagram, a size in display units is replaced with 0.5
 * cm before the connection points are placed and coloured, and the tag moves to bottom centre. The
 * standard symbol is a triangle, a filled circle as wide as the element, and two smaller circles,
 * all drawn inside the bounding rectangle before the base shape. The connection layout puts the
 * inlet at the centre of that circle and the outlet on the top anchor.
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
	[CustomElementType("PumpReciprocatingCompressor", "Jordan Ellery", "Steady State")]
	[TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]
	public class PumpReciprocatingCompressor : PumpBase, IProcessUnit, IControllerPointContainer, IDataPointContainer, IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
    {
		public PumpReciprocatingCompressor()
		{
			this.Size = new Size2D(new MeasurementUnit(0.5, MeasurementUnitType.Centimeter), new MeasurementUnit(0.5, MeasurementUnitType.Centimeter));
		}

		#region Construction, Destruction, Cloning, and Serialization  
		[Description("Constructor.")]
		protected PumpReciprocatingCompressor(StructuredDeserializationArchive archive)
			: base(archive)
		{ }

		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			// The same four version numbers are read back in DeserializeObjectInfo after the base
			// data, so any change here must be mirrored there in the same order.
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
		#endregion

		#region Diagramming

		/// <summary>
		/// The symbol is drawn first and only for the Standard selection; whatever the base shape
		/// renders is drawn after it.
		/// </summary>
		protected override void DrawShape(IRenderEngine engine)
		{
			if (this.DrawingSelection == eDrawingSelection.Standard)
				this.DrawSymbol(engine);
			base.DrawShape(engine);
		}

		/// <summary>
		/// All geometry comes from the current bounding rectangle. For a 0.5 cm square, the
		/// triangle apex sits 0.25 cm right and 0.05 cm down from the top-left corner, and its base
		/// runs along the bottom edge.
		/// </summary>
		private void DrawSymbol(IRenderEngine engine)
		{
			Point2D pt1 = new Point2D(base.BoundingRectangle.Left, base.BoundingRectangle.Top);

			MeasurementUnit height = new MeasurementUnit();
			height = base.BoundingRectangle.Bottom - base.BoundingRectangle.Top;

			MeasurementUnit width = new MeasurementUnit();
			width = base.BoundingRectangle.Right - base.BoundingRectangle.Left;

			Point2D pt2 = new Point2D();
			Point2D pt3 = new Point2D();
			Point2D pt4 = new Point2D();

			pt2.X = pt1.X + width / 2;
			pt2.Y = pt1.Y + height * 0.1;

			pt3.X = pt1.X;
			pt3.Y = pt1.Y + height;

			pt4.X = pt1.X + width;
			pt4.Y = pt1.Y + height;

			Line line1 = new Line(pt2, pt3);
			Line line2 = new Line(pt3, pt4);
			Line line3 = new Line(pt4, pt2);

			Polyspline polyspline = new Polyspline();
			polyspline.AddToTail(line1);
			polyspline.AddToTail(line2);
			polyspline.AddToTail(line3);
			polyspline.CloseFigure();
			Rendering.DrawGeometryPrimitive(engine, polyspline);

			// The square uses width for both sides, so the circle's diameter equals the element
			// width and it starts at the top-left corner; on a taller element it stays in the
			// upper part.
			Rectangle2D rectangle = new Rectangle2D(pt1.X, pt1.Y, width, width);
			Arc arc = new Arc(rectangle, 0, 360);
			Polyspline polysplineCylinder = new Polyspline();
			polysplineCylinder.AddToTail(arc);
			// The circle is filled, then outlined, and both happen after the triangle, so the
			// circle is drawn over the triangle lines inside it.
			Rendering.FillGeometryPrimitive(engine, polysplineCylinder);
			Rendering.DrawGeometryPrimitive(engine, polysplineCylinder);

			Point2D point = new Point2D();

			point.X = pt1.X + width / 4 - (width / 4) * Math.Acos(Math.PI / 4);
			point.Y = pt1.Y + width / 4 - (width / 4) * Math.Acos(Math.PI / 4);

			// Both inner circles have diameter width/2; the first is placed from the top-left
			// corner, the second from the centre of the outer circle's square.
			Arc arcExtended = new Arc(new Rectangle2D(point.X, point.Y, width / 2, width / 2), 0, 360);

			point.X = rectangle.Center.X - (width / 8) * Math.Acos(Math.PI / 4);
			point.Y = rectangle.Center.Y - (width / 8) * Math.Acos(Math.PI / 4);

			Arc arcContracted = new Arc(new Rectangle2D(point.X, point.Y, width / 2, width / 2), 0, 360);

			Rendering.DrawGeometryPrimitive(engine, arcExtended);
			Rendering.DrawGeometryPrimitive(engine, arcContracted);
		}
		#endregion

		#region EventHandling and RuleMechanism
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);

			// Only a size in display units is reset to 0.5 cm, and sizes already in physical units
			// are kept. The reset happens before PositionConnectionPoints, which reads the
			// bounding rectangle.
			if (this.Size.GetUnitType() == MeasurementUnitType.Display)
			{
				this.Size = new Size2D(new MeasurementUnit(0.5, MeasurementUnitType.Centimeter), new MeasurementUnit(0.5, MeasurementUnitType.Centimeter));
			}

			this.PositionConnectionPoints();
			this.ColorAllConnectionPoints();
			this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
		}

		protected override void OnSizePositionChanged(EventArgs e)
		{
			base.OnSizePositionChanged(e);
			// After every move or resize, a size still typed as Display is switched to
			// centimetres, so Size no longer reports the Display unit type.
			if (this.Size.GetUnitType() == MeasurementUnitType.Display)
			{
				this.Size.SetUnitType(MeasurementUnitType.Centimeter);
			}
		}
		#endregion

		#region Custom Properties
		[Browsable(false)]
		public override string FriendlyProcessName
		{
			get
			{
				return "Reciprocating Compressor";
			}
		}

		[Browsable(false)]
		public override string FriendlyFullProcessName
		{
			get
			{
				return "Reciprocating Compressor";
			}
		}

		[Browsable(false)]
		public override string EquipmentCode
		{
			get
			{
				return "CMP";
			}
		}
		#endregion
		#region Connection Points
		protected override void PositionConnectionPoints()
		{
			// Nothing is positioned unless an Inlet point exists, and block drawing hands off to
			// the shared block layout and returns early.
			if (this.ConnectionPoints.Contains("Inlet") == true)
			{
				if (this.DrawAsBlock == true)
				{
					this.PositionConnectionPointsDrawAsABlock();
					return;
				}
				MeasurementUnit width = new MeasurementUnit();
				width = base.BoundingRectangle.Right - base.BoundingRectangle.Left;

				MeasurementUnit height = new MeasurementUnit();
				height = base.BoundingRectangle.Bottom - base.BoundingRectangle.Top;

				Point2D offset = new Point2D();
				offset.X = base.BoundingRectangle.Left - base.BoundingRectangle.Left;
				// X is zero. Y moves the inlet from the element centre to the centre of the circle
				// of diameter width drawn from the top: for 0.5 cm wide and 1 cm tall, -0.5 + 0.25
				// gives -0.25 cm, and for a square element it is zero.
				offset.Y = -1 * height / 2 + width / 2;


				if (this.ConnectionPoints.Contains("Inlet") == true)
				{
					this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Center;
					this.ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
				}

				// Both coordinates evaluate to zero, so the outlet sits exactly on the Top anchor.
				offset.X = base.BoundingRectangle.Left - base.BoundingRectangle.Left;
				offset.Y = base.BoundingRectangle.Left - base.BoundingRectangle.Left;

				if (this.ConnectionPoints.Contains("Outlet") == true)
				{
					this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Top;
					this.ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);
					this.ConnectionPoints["Outlet"].Product = "Reciprocating Pump Discharge";
				}
			}
		}
		#endregion
	}
}
