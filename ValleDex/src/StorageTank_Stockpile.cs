/*
 * Provides a storage base element with a square default size and versioned serialization, plus a
 * stockpile element built on it with its own size, symbol, names and connection points.
 * StorageBase's overrides pass straight through to the process unit base, so the stockpile's
 * behaviour comes from its own drawing and connection-point logic. When added to a diagram, the
 * stockpile positions and colours its connection points. In the standard drawing selection it
 * draws a mound, a hatched band and a funnel before the base shape.
 */
using System.ComponentModel;
using System.Xml;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
	#region StorageBase
	/// <summary>
	/// Shared base for storage elements. It adds a 2.5 cm square default size and a version marker
	/// but no fields of its own.
	/// </summary>
	[TypeConverter(typeof(CycadElementTypeConverter))]
	public class StorageBase : PFDLibProcessUnitBase
	{
		#region Constructors

		public StorageBase()
		{
			Size = new Size2D(
				new MeasurementUnit(2.5, MeasurementUnitType.Centimeter),
				new MeasurementUnit(2.5, MeasurementUnitType.Centimeter));
		}
		#region Serialization
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="archive">The structured deserialization archive that restores this
		/// instance from a previous serialization state.</param>
		[Description("Constructor.")]
		protected StorageBase(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}

		/// <summary>
		/// Serializes the object info part for the element.
		/// </summary>
		/// <param name="archive">The structured serialization archive to which this instance
		/// should write its state.</param>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			// The version marker follows the base data and must match the numbers
			// DeserializeObjectInfo reads back at the same position.
			base.SerializeObjectInfo(archive);
			archive.WriteVersion(2, 0, 0, 8);
		}

		/// <summary>
		/// Deserializes the object info part for the element.
		/// </summary>
		/// <param name="archive">The structured deserialzation archive to which this instance
		/// should read its previous state.</param>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			archive.ReadVersion(2, 0, 0, 8);
		}
		#endregion

		#region Clone and Reset
		/// <summary>
		/// The base has no state of its own, so cloning is left to its parent class.
		/// </summary>
		protected override void CloneInternals(
			BaseObject shallowCopy,
			bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}
		#endregion

		#endregion
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);

		}

		protected override void DrawShape(IRenderEngine engine)
		{
			base.DrawShape(engine);
		}



		/// <summary>
		/// Adds nothing to the XML the process unit base writes for this node.
		/// </summary>
		public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
		{
			base.XmlProcessUnit(node,  doc);

		}
	}
	#endregion

	#region Stockpile

	/// <summary>
	/// Stockpile element whose 5.0 cm by 2.5 cm default size replaces the base's square. It adds
	/// its own symbol and connection-point layout.
	/// </summary>
	[CustomElementType("Stockpile", "Jordan", "Steady State")]
	[TypeConverter(typeof(CycadElementTypeConverter))]
	class Stockpile : StorageBase
	{
		#region Constructors
		public Stockpile()
		{
			Size = new Size2D(
				new MeasurementUnit(5.0, MeasurementUnitType.Centimeter),
				new MeasurementUnit(2.5, MeasurementUnitType.Centimeter));
		}

		#region Serialization
		[Description("Constructor.")]
		protected Stockpile(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}

		/// <summary>
		/// Called after StorageBase has written its own marker, so the archive carries two version
		/// markers, which DeserializeObjectInfo reads back in the same order.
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
		/// the base class's drawing lands on top of it.
		/// </summary>
		protected override void DrawShape(IRenderEngine engine)
		{
			if (this.DrawingSelection == eDrawingSelection.Standard)
				DrawSymbol(engine);
			base.DrawShape(engine);
		}

		/// <summary>
		/// Every point is a fraction of the bounding rectangle measured from its top-left corner.
		/// At the default 5.0 cm by 2.5 cm, the mound meets the band 1.625 cm down at x 0.375 cm
		/// and 4.625 cm, with its flat top at the top edge from 2.25 cm to 2.75 cm. The band spans
		/// 1.625 cm to 1.875 cm down. The funnel narrows from 1.5–3.5 cm at the band to 2.0–3.0 cm
		/// at 2.105 cm down, then runs to the bottom edge.
		/// </summary>
		void DrawSymbol(IRenderEngine engine)
		{
			Point2D tlConerFp = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
			var width = BoundingRectangle.Width;
			var height = BoundingRectangle.Height;

			var arcWidth = width * 0.7;

			Point2D originFp = new Point2D();
			Point2D arcEndLeft = new Point2D();
			Point2D arcEndRight = new Point2D();
			Point2D point1 = new Point2D();
			Point2D point2 = new Point2D();
			Point2D point3 = new Point2D();
			Point2D point4 = new Point2D();
			Point2D point5 = new Point2D();
			Point2D point6 = new Point2D();
			Point2D point7 = new Point2D();
			Point2D point8 = new Point2D();
			Point2D point9 = new Point2D();
			Point2D point10 = new Point2D();
			Point2D point11 = new Point2D();
			Point2D point12 = new Point2D();
			Point2D point13 = new Point2D();
			Point2D point14 = new Point2D();
			Point2D point15 = new Point2D();

			originFp.X = tlConerFp.X;
			originFp.Y = tlConerFp.Y + height * 0.65;

			point1.X = tlConerFp.X + width * 0.3;
			point1.Y = tlConerFp.Y + height * 0.65;

			point2.X = tlConerFp.X + width * 0.4;
			point2.Y = tlConerFp.Y + height * 0.842;

			point3.X = tlConerFp.X + width * 0.4;
			point3.Y = tlConerFp.Y + height;

			point4.X = tlConerFp.X + width * 0.6;
			point4.Y = tlConerFp.Y + height;

			point5.X = tlConerFp.X + width * 0.6;
			point5.Y = tlConerFp.Y + height * 0.842;

			point6.X = tlConerFp.X + width * 0.7;
			point6.Y = tlConerFp.Y + height * 0.65;

			point7.X = tlConerFp.X + width;
			point7.Y = tlConerFp.Y + height * 0.65;

			point8.X = tlConerFp.X + width * 0.3;
			point8.Y = tlConerFp.Y + height * 0.842;

			point9.X = tlConerFp.X + width * 0.7;
			point9.Y = tlConerFp.Y + height * 0.842;

			arcEndLeft.X = tlConerFp.X + (width * 0.075);
			arcEndLeft.Y = tlConerFp.Y + (height * 0.65);

			point10.X = tlConerFp.X + width * 0.2;
			point10.Y = tlConerFp.Y + height * 0.45;

			point11.X = tlConerFp.X + width * 0.35;
			point11.Y = tlConerFp.Y + height * 0.1;

			point12.X = tlConerFp.X + width * 0.45;
			point12.Y = tlConerFp.Y;

			point13.X = tlConerFp.X + width * 0.55;
			point13.Y = tlConerFp.Y;

			point14.X = tlConerFp.X + width * 0.65;
			point14.Y = tlConerFp.Y + height * 0.2;

			point15.X = tlConerFp.X + width * 0.7;
			point15.Y = tlConerFp.Y + height * 0.3;

			arcEndRight.X = tlConerFp.X + width * 0.925;
			arcEndRight.Y = tlConerFp.Y + height * 0.65;

			// Full-width band between 65% and 75% of the height, filled below with its own hatch
			// style.
			Rectangle2D arc1 = new Rectangle2D(
				BoundingRectangle.Left,
				BoundingRectangle.Top + height * 0.65,
				width,
				height * 0.1);

			Arc uparc = new Arc(
				new Rectangle2D(
				BoundingRectangle.Left,
				BoundingRectangle.Top,
				width * 0.916,
				height * 0.889), 0.0f, 180.0f);

			Arc arcc = new Arc(
				new Rectangle2D(
				BoundingRectangle.Left + width * 0.056,
				BoundingRectangle.Top,
				width * 0.815,
				height * 0.815), 0.0f, 360.0f);
			Arc cir1 = new Arc(
				new Rectangle2D(
				BoundingRectangle.Left + width * 0.435,
				BoundingRectangle.Top + height * 0.405,
				height * 1.0 / 15,
				height * 1.0 / 15), 0.0f, 360.0f);
			Arc cir2 = new Arc(
				new Rectangle2D(
				BoundingRectangle.Left + width * 0.38,
				BoundingRectangle.Top + height * 0.50,
				height * 0.1,
				height * 0.1), 0.0f, 360.0f);

			Line line1 = new Line(originFp, point1);
			Line line2 = new Line(point1, point2);
			Line line3 = new Line(point2, point3);
			Line line4 = new Line(point3, point4);
			Line line5 = new Line(point4, point5);
			Line line6 = new Line(point5, point6);
			Line line7 = new Line(point6, point7);
			Line line8 = new Line(point8, point9);

			Line lineWater1 = new Line(arcEndLeft, point10);
			Line lineWater2 = new Line(point10, point11);
			Line lineWater3 = new Line(point11, point12);
			Line lineWater4 = new Line(point12, point13);
			Line lineWater5 = new Line(point13, point14);
			Line lineWater6 = new Line(point14, point15);
			Line lineWater7 = new Line(point15, arcEndRight);

			// The funnel path starts with line2, which begins at point1. It therefore runs point1
			// to point6: sloping inward, down to the bottom edge, across, then back up and outward
			// to the band's top edge.
			Polyspline polystan = new Polyspline();
			polystan.AddToTail(line2);
			polystan.AddToTail(line3);
			polystan.AddToTail(line4);
			polystan.AddToTail(line5);
			polystan.AddToTail(line6);

			// Smooth curve through the mound's eight points, rising from arcEndLeft at the band's
			// top edge to the top of the rectangle and falling back to arcEndRight.
			CardinalCurve waterCi = new CardinalCurve();
			waterCi.Add(arcEndLeft);
			waterCi.Add(point10);
			waterCi.Add(point11);
			waterCi.Add(point12);
			waterCi.Add(point13);
			waterCi.Add(point14);
			waterCi.Add(point15);
			waterCi.Add(arcEndRight);
			Polyspline polyWaterAll = new Polyspline();
			polyWaterAll.AddToTail(lineWater1);
			polyWaterAll.AddToTail(lineWater2);
			polyWaterAll.AddToTail(lineWater3);
			polyWaterAll.AddToTail(lineWater4);
			polyWaterAll.AddToTail(lineWater5);
			polyWaterAll.AddToTail(lineWater6);
			polyWaterAll.AddToTail(lineWater7);

			// The mound is filled and outlined with the element's current style, before the band
			// and the funnel are drawn.
			Rendering.FillGeometryPrimitive(engine, waterCi);
			Rendering.DrawGeometryPrimitive(engine, waterCi);

			// Each temporary style is disposed by its using block. The element's own Style is set
			// back before the block ends, so later drawing, including base.DrawShape, uses it
			// again.
			using (Style style1 = new Style())
			{
				// A gray-to-white backward-diagonal hatch marks the band.
				style1.FillProperties.Color = System.Drawing.Color.Gray;
				style1.FillProperties.EndColor = System.Drawing.Color.White;
				style1.FillProperties.HatchType = HatchType.BackwardDiagonal;
				engine.Graphics.SetStyle(style1);
				Rendering.FillGeometryPrimitive(engine, arc1);
				Rendering.DrawGeometryPrimitive(engine, arc1);
				engine.Graphics.SetStyle(Style);
			}
			using (Style style2 = new Style())
			{
				// A heavier 0.5 mm outline is used for the funnel and for line8, a crossbar at
				// 84.2% of the height between 30% and 70% of the width.
				style2.OutlineProperties.Weight = new LineWeight(
					new MeasurementUnit(0.5, MeasurementUnitType.Millimeter));
				engine.Graphics.SetStyle(style2);
				Rendering.FillGeometryPrimitive(engine, polystan);
				Rendering.DrawGeometryPrimitive(engine, polystan);
				Rendering.DrawGeometryPrimitive(engine, line8);
				engine.Graphics.SetStyle(Style);
			}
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

		[Browsable(false)]
		public override string FriendlyProcessName
		{
			get { return "Stockpile"; }
		}
		[Browsable(false)]
		public override string FriendlyFullProcessName
		{
			get { return "Stockpile"; }
		}

		[Browsable(false)]
		public override string EquipmentCode
		{
			get { return "STP"; }
		}
		#endregion
		/// <summary>
		/// The method acts only when an Inlet point exists. In block mode the block layout is used
		/// and nothing else changes. Otherwise Inlet goes to the top middle and Outlet to the right
		/// middle with a fixed product label, while other connection points are left as they are.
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

				if (ConnectionPoints.Contains("Inlet"))
					(ConnectionPoints["Inlet"]).PositionType =
					ElementPointPositionType.TopMiddle;
				if (ConnectionPoints.Contains("Outlet"))
				{
					(ConnectionPoints["Outlet"]).PositionType =
								ElementPointPositionType.RightMiddle;
					ConnectionPoints["Outlet"].Product = "Stockpile Discharge";

				}
			}
		}
    }
	#endregion
}
