/*
 * Defines a steady-state storage tank element for a process flow diagram. It sets a default size,
 * versions its serialized data, draws a rounded-end tank symbol and places its connection points.
 * When the element is added to a diagram, its connection points are positioned and coloured. When
 * the standard drawing selection is active, the symbol is drawn before the base shape. Size
 * changes keep the size in centimetres rather than display units.
 */
using System;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using DorvoTec;

namespace ValleDex
{
	[CustomElementType("StorageTank", "Jordan", "Steady State")]
	[TypeConverter(typeof(CycadElementTypeConverter))]
	class StorageTank : TankBase,
		IProcessUnit, IControllerPointContainer, IDataPointContainer,
		IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
	{
		#region Constructors
		/// <summary>
		/// Default size is 2.0 cm by 0.75 cm. DrawSymbol derives every coordinate from the bounding
		/// rectangle, so changing these values only rescales the symbol.
		/// </summary>
		public StorageTank()
		{
			Size = new Size2D(
				new MeasurementUnit(2.0, MeasurementUnitType.Centimeter),
				new MeasurementUnit(0.75, MeasurementUnitType.Centimeter));
		}

		#region Serialization
		[Description("Constructor.")]
		protected StorageTank(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}

		/// <summary>
		/// The version marker is written after the base data, and DeserializeObjectInfo reads the
		/// same numbers at the same position, so the two must be kept identical.
		/// </summary>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			archive.WriteVersion(2, 0, 0, 8);
		}

		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			archive.ReadVersion(2, 0, 0, 8);
		}
		#endregion

		#region Clone and Reset
		/// <summary>
		/// The tank adds no state of its own to copy, so cloning relies entirely on the base class.
		/// </summary>
		protected override void CloneInternals(
			BaseObject shallowCopy,
			bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}
		#endregion
		#endregion

		#region Methods

		/// <summary>
		/// The symbol is drawn only for the standard drawing selection, and it is drawn first, so
		/// whatever the base class draws lands on top of it.
		/// </summary>
		protected override void DrawShape(IRenderEngine engine)
		{
			if (this.DrawingSelection == eDrawingSelection.Standard)
				DrawSymbol(engine);
			base.DrawShape(engine);
		}

		/// <summary>
		/// Builds a closed outline from the bounding rectangle: straight top and bottom edges inset
		/// by a sixth of the width at each end, joined by half-ellipse caps. At the default 2.0 cm
		/// by 0.75 cm, the edges run from 0.33 cm to 1.67 cm across, and each cap's box is 0.67 cm
		/// wide and 0.75 cm high.
		/// </summary>
		void DrawSymbol(IRenderEngine engine)
		{
			MeasurementUnit width = BoundingRectangle.Right - BoundingRectangle.Left;
			Point2D linepoint1 = new Point2D();
			linepoint1.Y = BoundingRectangle.Top;
			linepoint1.X = BoundingRectangle.Left + width / 6.0;
			Point2D linepoint2 = new Point2D();
			linepoint2.Y = BoundingRectangle.Top;
			linepoint2.X = BoundingRectangle.Right - width / 6.0;
			Point2D linepoint3 = new Point2D();
			linepoint3.Y = BoundingRectangle.Bottom;
			linepoint3.X = BoundingRectangle.Left + width / 6.0;
			Point2D linepoint4 = new Point2D();
			linepoint4.Y = BoundingRectangle.Bottom;
			linepoint4.X = BoundingRectangle.Right - width / 6.0;
			// Each cap's bounding box is one third wide, centred on the end of a straight edge, and
			// spans the full height, so the caps meet the straight edges exactly at their ends.
			Rectangle2D arc1 = new Rectangle2D(
				linepoint1.X - width / 6.0, linepoint1.Y,
				width / 3.0, linepoint3.Y - linepoint1.Y);
			Rectangle2D arc2 = new Rectangle2D(
				linepoint2.X - width / 6.0, linepoint2.Y,
				width / 3.0, linepoint3.Y - linepoint1.Y);
			Polyspline polystansk = new Polyspline();
			Line line1 = new Line(linepoint1, linepoint2);
			// Segments are added head to tail: the top edge left to right, then the right cap's
			// 180 degree sweep starting at 270. Next comes the bottom edge right to left, then the
			// left cap starting at 90, which brings the path back to the first point before
			// CloseFigure.
			Arc arc3 = new Arc(arc2, 270.0f, 180.0f);
			Line line3 = new Line(linepoint4, linepoint3);
			Arc arc4 = new Arc(arc1, 90.0f, 180.0f);
			Line linetemp = new Line(linepoint1, linepoint3);
			Line linetemp2 = new Line(linepoint4, linepoint2);
			polystansk.AddToTail(line1);
			polystansk.AddToTail(arc3);
			polystansk.AddToTail(line3);
			polystansk.AddToTail(arc4);

			polystansk.CloseFigure();
			// The outline is filled first and drawn second so the fill does not cover the outline.
			Rendering.FillGeometryPrimitive(engine, polystansk);
			Rendering.DrawGeometryPrimitive(engine, polystansk);
		}

		/// <summary>
		/// After the base handling, a size held in display units is switched to centimetres,
		/// matching the unit the constructor uses.
		/// </summary>
		protected override void OnSizePositionChanged(EventArgs e)
		{
			base.OnSizePositionChanged(e);
			if (Size.GetUnitType() == MeasurementUnitType.Display)
				Size.SetUnitType(MeasurementUnitType.Centimeter);
		}


		/// <summary>
		/// Connection points are placed and coloured only after the base handler has run for the
		/// new document.
		/// </summary>
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
			PositionConnectionPoints();
			this.ColorAllConnectionPoints();
		}

		#endregion

		#region Properties

		[Category("Process Unit")]
		[Description("The equipment number or tag.")]
		[CycadElementAttribute]
		public new EquipmentTagAndPositionNew EquipmentTagAndPosition
		{
			get { return base.EquipmentTagAndPosition; }
			set
			{
				// The setter does nothing when the value is unchanged. Otherwise it raises the
				// changing event before storing, repaints, and raises the changed event last, so
				// listeners are notified on both sides of the update.
				if (base.EquipmentTagAndPosition != value)
				{
					RaisePropertyChangingEvent("EquipmentTagAndPosition", false);
					base.EquipmentTagAndPosition = value;
					Invalidate();
					RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
				}
			}
		}

		[Browsable(false)]
		public override string FriendlyProcessName
		{
			get { return "Storage Tank"; }
		}
		[Browsable(false)]
		public override string FriendlyFullProcessName
		{
			get { return "Storage Tank"; }
		}

		[Browsable(false)]
		public override string EquipmentCode
		{
			get { return "STK"; }
		}
		#endregion
		/// <summary>
		/// All work happens only when an Inlet point exists; without one the method changes
		/// nothing. In block mode the block layout is used and nothing below runs. Otherwise Inlet
		/// and Inlet2 go to the left and right middles, and Outlet goes to the bottom middle with a
		/// fixed product label. Vent goes to the top middle, and any Outlet2 or GasIn point is
		/// removed.
		/// </summary>
		protected override void PositionConnectionPoints()
		{
			if (ConnectionPoints.Contains("Inlet"))
			{
				if (this.DrawAsBlock)
				{
					PositionConnectionPointsDrawAsABlock();
					return;
				}
							if (ConnectionPoints.Contains("Inlet"))
				(ConnectionPoints["Inlet"]).PositionType =
				ElementPointPositionType.LeftMiddle;
			if (ConnectionPoints.Contains("Inlet2"))
				(ConnectionPoints["Inlet2"]).PositionType =
							ElementPointPositionType.RightMiddle;
			if (ConnectionPoints.Contains("Outlet"))
			{
				(ConnectionPoints["Outlet"]).PositionType =
							ElementPointPositionType.BottomMiddle;
				ConnectionPoints["Outlet"].Product = "Storage Tank Discharge";

			}
			if (ConnectionPoints.Contains("Vent"))
				(ConnectionPoints["Vent"]).PositionType =
 							ElementPointPositionType.TopMiddle;
			if (ConnectionPoints.Contains("Outlet2"))
				ConnectionPoints.Remove(ConnectionPoints["Outlet2"]);
			if (ConnectionPoints.Contains("GasIn"))
				ConnectionPoints.Remove(ConnectionPoints["GasIn"]);
		}

		}
	}
}
