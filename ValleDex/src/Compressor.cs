/*
 * Defines a compressor process unit for a flowsheet diagram, built on the pump base class and
 * carrying its process-unit interfaces. It starts with a 0.75 m square default size. When placed
 * on a diagram it replaces inch sizes, positions its inlet and outlet connection points and puts
 * its tag at bottom center. In standard drawing mode it renders a casing circle with two
 * converging lines before the base drawing. Serialization adds only a version tag after the base
 * object info.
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
	[CustomElementType("Compressor", "Alex Morgan", "Steady State")]
	[TypeConverter(typeof(CycadElementTypeConverter))]
	public class Compressor: PumpBase, IProcessUnit, IControllerPointContainer, IDataPointContainer, IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
	{
		#region Constructor

		/// <summary>
		/// Every new compressor starts as a 0.75 m by 0.75 m square, and the symbol geometry below
		/// is scaled from this size.
		/// </summary>
		public Compressor() : base()
		{
			Size = new Size2D(new MeasurementUnit(0.75, MeasurementUnitType.Meter), new MeasurementUnit(0.75, MeasurementUnitType.Meter));
		}

		#endregion

		#region Initialization

		#region Serialization

		/// <summary>
		/// Used when loading from an archive; stored state is read by the base constructor, so the
		/// default Size from the public constructor is not applied here.
		/// </summary>
		[Description("Constructor.")]
		protected Compressor(StructuredDeserializationArchive archive)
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
		/// The compressor holds no fields of its own, so cloning is left entirely to the base.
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
		protected void DrawSymbol(IRenderEngine engine)
		{
			// Every point is placed as a fraction of the bounding rectangle, so the symbol scales
			// with the element; for the default 0.75 m square, the top line runs from (0.075,
			// 0.15) to (0.75, 0.325) relative to the top-left corner.
			Point2D origin = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);

			MeasurementUnit width = default(MeasurementUnit);
			width = BoundingRectangle.Width;

			MeasurementUnit height = default(MeasurementUnit);
			height = BoundingRectangle.Height;

			// bounding rectangle points
			Point2D topLeftPoint = default(Point2D);
			Point2D topRightPoint = default(Point2D);
			Point2D botLeftPoint = default(Point2D);
			Point2D botRightPoint = default(Point2D);

			// top left point
			topLeftPoint.X = origin.X + width * 0.1;
			// The lines start 20% and 80% down, 10% in from the left, and reach the right edge at
			// 43.33% and 56.67%, so they narrow toward the east side where the outlet is placed.
			topLeftPoint.Y = origin.Y + height * 0.2000;
			// top right point
			topRightPoint.X = origin.X + width;
			topRightPoint.Y = origin.Y + height * 0.4333;
			// bot left point
			botLeftPoint.X = origin.X + width * 0.1;
			botLeftPoint.Y = origin.Y + height * 0.8000;
			// bot right point
			botRightPoint.X = origin.X + width;
			botRightPoint.Y = origin.Y + height * 0.5667;

			// shape geometry
			Arc arcBody = new Arc(new Rectangle2D(BoundingRectangle.Left, BoundingRectangle.Top, width, height), 0f, 360f);

			Line lineTop = new Line(topLeftPoint, topRightPoint);

			Line lineBottom = new Line(botLeftPoint, botRightPoint);

			Polyspline polyLine = new Polyspline();			
			polyLine.AddToTail(lineTop);
			polyLine.AddToTail(lineBottom);

			// draw shape
			Rendering.FillGeometryPrimitive(engine, arcBody);
			// The casing is filled and outlined first, and the two lines are drawn afterwards so
			// the fill does not cover them.
			Rendering.DrawGeometryPrimitive(engine, arcBody);
			Rendering.DrawGeometryPrimitive(engine, lineTop);
			Rendering.DrawGeometryPrimitive(engine, lineBottom);
		}

		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);

			// An inch-based size is replaced outright by 0.5 m wide by 0.75 m high; metric sizes,
			// including the constructor default, are left unchanged.
			if (Size.GetUnitType() == MeasurementUnitType.Inch)
			{
				Size = new Size2D(new MeasurementUnit(0.5, MeasurementUnitType.Meter), new MeasurementUnit(0.75, MeasurementUnitType.Meter));
			}

			// Position the connection points.
			PositionConnectionPoints();
			ColorAllConnectionPoints();
			
			// The tag position is assigned each time the element joins a diagram, replacing any
			// position it had before.
			EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
			
		}

		/// <summary>
		/// Event for when the element size/position/angle are modified:
		/// switches the size from inches to meters.
		/// </summary>
		protected override void OnSizePositionChanged(System.EventArgs e)
		{
			base.OnSizePositionChanged(e);
			// Only the unit type is switched here through SetUnitType, whereas OnAddToDiagram
			// builds a whole new Size.
			if (Size.GetUnitType() == MeasurementUnitType.Inch)
				Size.SetUnitType(MeasurementUnitType.Meter);
		}

		#endregion

		#region Public Members

		/// <summary>
		/// Process Unit description
		/// </summary>
		[Browsable(false)]
		public override string FriendlyProcessName { get { return "Compressor"; } }

		/// <summary>
		/// Process Unit description (long)
		/// </summary>
		[Browsable(false)]
		public override string FriendlyFullProcessName { get { return "Compressor"; } }

		/// <summary>
		/// Process Unit ID
		/// </summary>
		[Browsable(false)]
		public override string EquipmentCode { get { return "CMP"; } }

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
					// Block mode uses the shared block layout and returns early, so the west/east
					// placement and the outlet product label below are skipped.
					PositionConnectionPointsDrawAsABlock();
					return;
				}
				if (ConnectionPoints.Contains("Inlet"))
					((ElementPoint)ConnectionPoints["Inlet"]).PositionType = ElementPointPositionType.West;
				if (ConnectionPoints.Contains("Outlet"))
				{
					((ElementPoint)ConnectionPoints["Outlet"]).PositionType = ElementPointPositionType.East;
					// The outlet gets a fixed product name whenever it is positioned in non-block
					// mode.
					ConnectionPoints["Outlet"].Product = "Compressor Discharge";
				}
			}
		}

		#endregion
	}
}
