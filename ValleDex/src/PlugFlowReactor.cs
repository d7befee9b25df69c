/*
 * Defines a plug flow reactor element for a process diagram. It gives the element a default size
 * in centimeters, tags its serialized data with a fixed version, and draws a capsule-shaped symbol
 * with end lines and crossed diagonals. When the element is added to a diagram, the size is
 * normalized and the equipment tag is moved below the shape. Connection points are then positioned
 * before they are colored. Most other members defer to the base reactor class or return constant
 * names.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;
using DorneNor.ImageProvider;

namespace ValleDex
{
	[CustomElementType("PlugFlowReactor", "Jordan", "Steady State")]
	[TypeConverter(typeof(CycadElementTypeConverter))]
	internal class PlugFlowReactor : PlugFlowReactorBase,
									 IProcessUnit,
									 IControllerPointContainer,
									 IDataPointContainer,
									 IDesignPointContainer,
									 IProcessUnitResults,
									 IProcessUnitDynamic,
									 IRoasterCocurrent
	{
		public PlugFlowReactor()
		{
			// The default size is 4.5 cm by 1.5 cm, a 3:1 shape that suits the horizontal capsule
			// drawn by DrawSymbol.
			Size = new Size2D(new MeasurementUnit(4.5, MeasurementUnitType.Centimeter), new MeasurementUnit(1.5, MeasurementUnitType.Centimeter));
		}

		#region Construction/Destruction/Cloning

		[Description("Constructor.")]
		protected PlugFlowReactor(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}

		/// <summary>Serializes the object info part for the element.</summary>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			// The version written here must match the one checked in DeserializeObjectInfo, so
			// change both together.
			archive.WriteVersion(2, 0, 0, 7);
		}

		/// <summary>Deserializes the object info part for the element.</summary>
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

		#endregion Construction/Destruction/Cloning

		protected override void DrawShape(IRenderEngine engine)
		{
			// The symbol is drawn only for the standard selection, and before the base drawing, so
			// the base output paints over it.
			if (DrawingSelection == eDrawingSelection.Standard)
			{
				DrawSymbol(engine);
			}

			base.DrawShape(engine);
		}

		private void DrawSymbol(IRenderEngine engine)
		{
			// Each end cap takes one sixth of the width. For a 6 cm wide element, the caps are 1
			// cm each and the straight section between TopLeft and TopRight is 4 cm.
			var w = BoundingRectangle.Right - BoundingRectangle.Left;

			var TopLeft = new Point2D {Y = BoundingRectangle.Top, X = BoundingRectangle.Left + w/6};

			var TopRight = new Point2D {Y = BoundingRectangle.Top, X = BoundingRectangle.Right - w/6};

			var BottomLeft = new Point2D {Y = BoundingRectangle.Bottom, X = BoundingRectangle.Left + w/6};

			var BottomRight = new Point2D {Y = BoundingRectangle.Bottom, X = BoundingRectangle.Right - w/6};

			// Both arc boxes are one sixth of the width wide and span the full height, one flush
			// with the left edge and one with the right.
			var LeftArcBounds = new Rectangle2D(TopLeft.X - w/6, TopLeft.Y, w/6, BottomLeft.Y - TopLeft.Y);
			var RightArcBounds = new Rectangle2D(TopRight.X, TopRight.Y, w/6, BottomLeft.Y - TopLeft.Y);

			var Spline = new Polyspline();
			var TopLine = new Line(TopLeft, TopRight);
			var RightArc = new Arc(RightArcBounds, 270, 180);
			var BottomLine = new Line(BottomRight, BottomLeft);
			var LeftArc = new Arc(LeftArcBounds, 90, 180);
			var BackLeft = new Line(TopLeft, BottomLeft);
			var BackRight = new Line(BottomRight, TopRight);

			// Segments are added in a loop around the outline, so each starts where the last
			// ended. CloseFigure joins the left arc back to the top line, giving a fillable shape.
			Spline.AddToTail(TopLine);
			Spline.AddToTail(RightArc);
			Spline.AddToTail(BottomLine);
			Spline.AddToTail(LeftArc);
			Spline.CloseFigure();

			// The fill comes before the outline so the fill does not cover the border.
			Rendering.FillGeometryPrimitive(engine, Spline);
			Rendering.DrawGeometryPrimitive(engine, Spline);
			Rendering.DrawGeometryPrimitive(engine, BackLeft);
			Rendering.DrawGeometryPrimitive(engine, BackRight);

			// These two lines are the diagonals of the straight section and cross in an X at its
			// centre.
			var InsideTopPerim = new Line(TopLeft, BottomRight);
			var InsideBottomPerim = new Line(BottomLeft, TopRight);

			Rendering.DrawGeometryPrimitive(engine, InsideTopPerim);
			Rendering.DrawGeometryPrimitive(engine, InsideBottomPerim);
		}

		protected override void OnSizePositionChanged(EventArgs e)
		{
			base.OnSizePositionChanged(e);

			// After each move or resize, a size held in display units is converted back to
			// centimeters.
			if (Size.GetUnitType() == MeasurementUnitType.Display)
			{
				Size.SetUnitType(MeasurementUnitType.Centimeter);
			}
		}

		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);

			if (Size.GetUnitType() == MeasurementUnitType.Display)
			{
				// A display-unit size at this point is replaced with a 1 cm by 1 cm square, not
				// the constructor's 4.5 by 1.5 cm default.
				Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Centimeter), new MeasurementUnit(1, MeasurementUnitType.Centimeter));
			}

			EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;

			PositionConnectionPoints();
			ColorAllConnectionPoints();
		}

		#region Properties

		#region Calculation

		[Category("Calculation"), Description("The length and diameter of the unit."), CycadElement]
		public new DimensionAndUnit Dimensions
		{
			get { return base.Dimensions; }
			set
			{
				// Events are raised only when the value differs. The changing event fires before
				// the assignment, while the old value is still in place.
				if (base.Dimensions != value)
				{
					RaisePropertyChangingEvent("Dimensions", false);
					base.Dimensions = value;
					RaisePropertyChangedEvent("Dimensions", false);
				}
			}
		}

		#endregion Calculation

		#region Design

		[Browsable(false)]
		public override string FriendlyProcessName
		{
			get { return "Plug Flow Reactor"; }
		}

		[Browsable(false)]
		public override string FriendlyFullProcessName
		{
			get { return "Plug Flow Reactor"; }
		}

		[Browsable(false)]
		public override string EquipmentCode
		{
			get { return "PFR"; }
		}

		#endregion Design

		#endregion Properties

		#region PositionConnectionPoints

		protected override void PositionConnectionPoints()
		{
			// Nothing is repositioned unless an Inlet point exists. Block mode hands the layout to
			// PositionConnectionPointsDrawAsABlock.
			if (ConnectionPoints.Contains("Inlet"))
			{
				if (DrawAsBlock)
				{
					PositionConnectionPointsDrawAsABlock();
				}
				else
				{
					var U = BoundingRectangle.Width;
					var V = BoundingRectangle.Height;

					var P = new Point2D();

					if (ConnectionPoints.Contains("Inlet"))
					{
						ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Explicit;

						// Both factors are zero, so the offset is the origin whatever the bounding
						// size.
						P.X = U*(0);
						P.Y = V*(0);

						ConnectionPoints["Inlet"].Offset = (Point2DExtended)(P);
					}

					if (ConnectionPoints.Contains("Outlet"))
					{
						P.X = U*(0);
						P.Y = V*(0);

						ConnectionPoints["Outlet"].Offset = (Point2DExtended)(P);

						ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.RightCenter;
						ConnectionPoints["Outlet"].Product = "Kiln Discharge";
					}
				}
			}

			// This runs after the branch above, so the Outlet product ends as "Reactor Product" in
			// every case.
			if (ConnectionPoints.Contains("Outlet"))
			{
				ConnectionPoints["Outlet"].Product = "Reactor Product";
			}
		}

		#endregion PositionConnectionPoints

		#region XML Import

		public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
		{
			// XML import adds nothing to the base handling.
			base.XmlProcessUnit(node, doc);
		}

		#endregion XML Import
	}
}
