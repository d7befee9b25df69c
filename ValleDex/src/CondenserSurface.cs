/*
 * Defines a process-unit diagram element with a fixed default size. When drawing is set to
 * Standard, it draws a symbol made of four filled outlines and nine evenly spaced horizontal lines
 * inside its bounding rectangle. When the element is added to a diagram, it places up to five
 * connection points and tags each with a product label. Drawing and placement both scale from the
 * bounding rectangle width, through xg (15% of the width) and yg (5% of the width), so the symbol
 * and its connection offsets stay in proportion. Serialization adds one version marker after the
 * base data, and the read side must consume it in the same order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;
using System.Xml.Serialization;
using System.Xml;

namespace ValleDex
{
    /// <summary>
    /// Registers the class as a steady-state process-unit element type, which the attributes below
    /// expose to the element catalogue and the property type converter.
    /// </summary>
    [Serializable]
	[CustomElementTypeAttribute("CondenserSurface", "FKC", "Steady State")]
	[Description("CondenserSurface")]
	[CycadElementAttribute("Process Unit")]
	[TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]
	
	public class CondenserSurface : CondensorBase, IProcessUnitResults
	{

		public CondenserSurface()
		{
			this.Size = new Size2D(new MeasurementUnit(1.5, MeasurementUnitType.Inch), new MeasurementUnit(0.75, MeasurementUnitType.Inch));
		}

		#region Serialization and deserialization and clone

		/// <summary>
		/// Reads back what SerializeObjectInfo wrote; this class keeps no extra fields, so all
		/// state comes from the base constructor.
		/// </summary>
		[Description("Constructor.")]
		protected CondenserSurface(StructuredDeserializationArchive archive)
			: base(archive)
		{
		}

		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			// Written after the base info, so DeserializeObjectInfo must read the base part first
			// and this version second to stay aligned with the archive.
			archive.WriteVersion(2, 0, 0, 4);
		}

		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			// Read in the same order it was written, which keeps the archive position correct for
			// any data that follows.
			int storageVersion = archive.ReadVersion(2, 0, 0, 4);			
		}

		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			// Adds no fields of its own to copy, so cloning is left entirely to the base class.
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}

		#endregion		

		protected override void DrawShape(IRenderEngine engine)
		{
			// The custom symbol appears only in the Standard drawing selection, and it is drawn
			// before the base shape so the base output lands on top of it.
			if (DrawingSelection == eDrawingSelection.Standard)
				DrawSymbol(engine);

			base.DrawShape(engine);
		}


		/// <summary>
		/// Builds every coordinate from the bounding rectangle corners plus fractions of xg and yg,
		/// so the whole symbol rescales with the element. It draws a left end cap, a right end cap,
		/// a top run and a bottom run, then nine horizontal lines between x = Left + xg and x =
		/// Right - xg.
		/// </summary>
		private void DrawSymbol(IRenderEngine engine)		
		{			
			Point2D pointL1 = new Point2D();			
			pointL1.Y = this.BoundingRectangle.Top;			
			pointL1.X = this.BoundingRectangle.Left;			
			Point2D pointR1 = new Point2D();			
			pointR1.Y = this.BoundingRectangle.Top;			
			pointR1.X = this.BoundingRectangle.Right;			
			Point2D pointL2 = new Point2D();			
			pointL2.Y = this.BoundingRectangle.Bottom;			
			pointL2.X = this.BoundingRectangle.Left;			
			Point2D pointR2 = new Point2D();			
			pointR2.Y = this.BoundingRectangle.Bottom;			
			pointR2.X = this.BoundingRectangle.Right;			
			Point2D point1 = new Point2D();			
			Point2D point2 = new Point2D();			
			MeasurementUnit xg = new MeasurementUnit();			
			// Both spacing units come from the width, not the height: at 1.5 in wide, xg = 0.225
			// in and yg = 0.075 in.
			xg = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.15;			
			MeasurementUnit yg = new MeasurementUnit();			
			yg = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.05;			
			// Each end-cap ellipse rectangle is 7·xg/12 wide and spans the full height. rect1
			// starts xg/3 outside Left and reaches xg/4 inside it; rect2 mirrors this at Right
			// (from Right - xg/4 to Right + xg/3).
			Rectangle2D rect1 = new Rectangle2D(pointL1.X - xg / 3, pointL1.Y, xg / 4 + xg / 3, pointL2.Y - pointL1.Y);			
			Rectangle2D rect2 = new Rectangle2D(pointR1.X - xg / 4, pointR1.Y, xg / 4 + xg / 3, pointL2.Y - pointL1.Y);			
			Polyspline shape1 = new Polyspline();			
			// The left cap outline starts xg/6 beyond the bottom edge at x = Left + xg and runs
			// back toward Left along the bottom edge. It steps out by yg to form a nozzle centred
			// at Left + xg/2, then joins the half-ellipse.
			point1.Y = pointL2.Y + xg / 6;			
			point1.X = pointL2.X + xg;			
			point2.Y = pointL2.Y;			
			point2.X = pointL2.X + xg;			
			Line line1 = new Line(point1, point2);			
			point1.Y = pointL2.Y;			
			point1.X = pointL2.X + xg;			
			point2.Y = pointL2.Y;			
			point2.X = pointL2.X + xg / 2 + yg / 2;			
			Line line2 = new Line(point1, point2);			
			point1.Y = pointL2.Y;			
			point1.X = pointL2.X + xg / 2 + yg / 2;			
			point2.Y = pointL2.Y + yg;			
			point2.X = pointL2.X + xg / 2 + yg / 2;			
			Line line3 = new Line(point1, point2);			
			point1.Y = pointL2.Y + yg;			
			// The lip extends yg/3 past each side of the yg-wide nozzle, for 5·yg/3 in total; at
			// the default width that is 0.125 in, centred at Left + 0.1125 in.
			point1.X = pointL2.X + xg / 2 + yg / 2 + yg / 3;			
			point2.Y = pointL2.Y + yg;			
			point2.X = pointL2.X + xg / 2 - yg / 2 - yg / 3;			
			Line line4 = new Line(point1, point2);			
			point1.Y = pointL2.Y + yg;			
			point1.X = pointL2.X + xg / 2 - yg / 2;			
			point2.Y = pointL2.Y;			
			point2.X = pointL2.X + xg / 2 - yg / 2;			
			Line line5 = new Line(point1, point2);			
			point1.Y = pointL2.Y;			
			point1.X = pointL2.X + xg / 2 - yg / 2;			
			point2.Y = pointL2.Y;			
			point2.X = pointL2.X + xg / 4;			
			Line line6 = new Line(point1, point2);			
			// Sweeps 180 degrees starting at 90, giving the half of rect1's ellipse that links the
			// bottom-edge point at Left + xg/4 to the top-edge point where line7 begins.
			Arc arc1 = new Arc(rect1, 90, 180);			
			point1.Y = pointL1.Y;			
			point1.X = pointL1.X + xg / 4;			
			point2.Y = pointL1.Y;			
			point2.X = pointL1.X + xg;			
			Line line7 = new Line(point1, point2);			
			point1.Y = pointL1.Y;			
			point1.X = pointL1.X + xg;			
			// Rises xg/6 past the top edge, mirroring line1's extension past the bottom, so the
			// left cap overhangs both edges at x = Left + xg.
			point2.Y = pointL1.Y - xg / 6;			
			point2.X = pointL1.X + xg;			
			Line line8 = new Line(point1, point2);			
			point1.Y = pointL1.Y - xg / 6;			
			point1.X = pointL1.X + xg;			
			point2.Y = pointL2.Y;			
			point2.X = pointL1.X + xg;			
			Line line9 = new Line(point1, point2);			
			shape1.AddToTail(line1);			
			shape1.AddToTail(line2);			
			shape1.AddToTail(line3);			
			shape1.AddToTail(line4);			
			shape1.AddToTail(line5);			
			shape1.AddToTail(line6);			
			shape1.AddToTail(arc1);			
			shape1.AddToTail(line7);			
			shape1.AddToTail(line8);			
			shape1.AddToTail(line9);			
			// Filled before it is outlined, so the fill does not cover the outline.
			Rendering.FillGeometryPrimitive(engine, shape1);			
			Rendering.DrawGeometryPrimitive(engine, shape1);						
			Polyspline shape2 = new Polyspline();			
			Point2D pointShape20 = new Point2D();			
			pointShape20.Y = pointR1.Y;			
			// The right cap mirrors the left one about the vertical centre: its nozzle sits at
			// Right - xg/2 and opens past the top edge by yg, where the left nozzle opens past the
			// bottom edge.
			pointShape20.X = pointR1.X - xg;			
			point1.Y = pointShape20.Y - xg / 6;			
			point1.X = pointShape20.X;			
			point2.Y = pointShape20.Y;			
			point2.X = pointShape20.X;			
			Line line10 = new Line(point1, point2);			
			point1.Y = pointShape20.Y;			
			point1.X = pointShape20.X;			
			point2.Y = pointShape20.Y;			
			point2.X = pointShape20.X + xg / 2 - yg / 2;			
			Line line11 = new Line(point1, point2);			
			point1.Y = pointShape20.Y;			
			point1.X = pointShape20.X + xg / 2 - yg / 2;			
			point2.Y = pointShape20.Y - yg;			
			point2.X = pointShape20.X + xg / 2 - yg / 2;			
			Line line12 = new Line(point1, point2);			
			point1.Y = pointShape20.Y - yg;			
			point1.X = pointShape20.X + xg / 2 - yg / 2 - yg / 3;			
			point2.Y = pointShape20.Y - yg;			
			point2.X = pointShape20.X + xg / 2 + yg / 2 + yg / 3;			
			Line line13 = new Line(point1, point2);			
			point1.Y = pointShape20.Y - yg;			
			point1.X = pointShape20.X + xg / 2 + yg / 2;			
			point2.Y = pointShape20.Y;			
			point2.X = pointShape20.X + xg / 2 + yg / 2;			
			Line line14 = new Line(point1, point2);			
			point1.Y = pointShape20.Y;			
			point1.X = pointShape20.X + xg / 2 + yg / 2;			
			point2.Y = pointShape20.Y;			
			point2.X = pointR2.X - xg / 4;			
			Line line15 = new Line(point1, point2);			
			// Sweeps 180 degrees starting at 270, the opposite half of its ellipse from arc1,
			// closing the right cap.
			Arc arc2 = new Arc(rect2, 270, 180);			
			point1.Y = pointR2.Y;			
			point1.X = pointR2.X - xg / 4;			
			point2.Y = pointR2.Y;			
			point2.X = pointShape20.X;			
			Line line16 = new Line(point1, point2);			
			point1.Y = pointR2.Y + xg / 6;			
			point1.X = pointShape20.X;			
			point2.Y = pointShape20.Y;			
			point2.X = pointShape20.X;
			Line line17 = new Line(point1, point2);
			shape2.AddToTail(line10);
			shape2.AddToTail(line11);
			shape2.AddToTail(line12);
			shape2.AddToTail(line13);
			shape2.AddToTail(line14);
			shape2.AddToTail(line15);
			shape2.AddToTail(arc2);
			shape2.AddToTail(line16);
			shape2.AddToTail(line17);
			Rendering.FillGeometryPrimitive(engine, shape2);
			Rendering.DrawGeometryPrimitive(engine, shape2);
			Point2D pointUR1 = new Point2D();
			pointUR1.Y = pointL1.Y;
			// pointUR1 and pointUR2 mark the inner edges of the two caps, at Left + xg on the top
			// edge and Right - xg on the bottom edge; the top and bottom runs and the grid lines
			// span between these x values.
			pointUR1.X = pointL1.X + xg;
			Point2D pointUR2 = new Point2D();
			pointUR2.Y = pointR2.Y;
			pointUR2.X = pointR2.X - xg;
			MeasurementUnit dummyXS1 = new MeasurementUnit();
			// At the default width these are 1.05 in and 0.375 in. The top run places a
			// dummyXS2-wide nozzle centred at Left + xg + dummyXS1/2, which is Left + 0.75 in,
			// from Left + 0.5625 to Left + 0.9375 in.
			dummyXS1 = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.7;
			MeasurementUnit dummyXS2 = new MeasurementUnit();
			dummyXS2 = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.25;
			Polyspline shape3 = new Polyspline();
			point1.Y = pointUR1.Y;
			point1.X = pointUR1.X;
			point2.Y = pointUR1.Y;
			point2.X = pointUR1.X + dummyXS1 / 2 - dummyXS2 / 2;
			Line line18 = new Line(point1, point2);
			point1.Y = pointUR1.Y;
			point1.X = pointUR1.X + dummyXS1 / 2 - dummyXS2 / 2;
			point2.Y = pointUR1.Y - yg;
			point2.X = pointUR1.X + dummyXS1 / 2 - dummyXS2 / 2;
			Line line19 = new Line(point1, point2);
			point1.Y = pointUR1.Y - yg;
			point1.X = pointUR1.X + dummyXS1 / 2 - dummyXS2 / 2 - yg / 3;
			point2.Y = pointUR1.Y - yg;
			point2.X = pointUR1.X + dummyXS1 / 2 + dummyXS2 / 2 + yg / 3;
			Line line20 = new Line(point1, point2);
			point1.Y = pointUR1.Y - yg;
			point1.X = pointUR1.X + dummyXS1 / 2 + dummyXS2 / 2;
			point2.Y = pointUR1.Y;
			point2.X = pointUR1.X + dummyXS1 / 2 + dummyXS2 / 2;
			Line line21 = new Line(point1, point2);
			point1.Y = pointUR1.Y;
			point1.X = pointUR1.X + dummyXS1 / 2 + dummyXS2 / 2;
			point2.Y = pointUR1.Y;
			// The second, yg-wide top nozzle is centred at Right - 1.5·xg, which is Right - 0.3375
			// in at the default width.
			point2.X = pointUR2.X - xg / 2 - yg / 2;
			Line line22 = new Line(point1, point2);
			point1.Y = pointUR1.Y;
			point1.X = pointUR2.X - xg / 2 - yg / 2;
			point2.Y = pointUR1.Y - yg;
			point2.X = pointUR2.X - xg / 2 - yg / 2;
			Line line23 = new Line(point1, point2);
			point1.Y = pointUR1.Y - yg;
			point1.X = pointUR2.X - xg / 2 - yg / 2 - yg / 3;
			point2.Y = pointUR1.Y - yg;
			point2.X = pointUR2.X - xg / 2 + yg / 2 + yg / 3;
			Line line24 = new Line(point1, point2);
			point1.Y = pointUR1.Y - yg;
			point1.X = pointUR2.X - xg / 2 + yg / 2;
			point2.Y = pointUR1.Y;
			point2.X = pointUR2.X - xg / 2 + yg / 2;
			Line line25 = new Line(point1, point2);
			point1.Y = pointUR1.Y;
			point1.X = pointUR2.X - xg / 2 + yg / 2;
			point2.Y = pointUR1.Y;
			point2.X = pointUR2.X;
			Line line26 = new Line(point1, point2);
			shape3.AddToTail(line18);
			shape3.AddToTail(line19);
			shape3.AddToTail(line20);
			shape3.AddToTail(line21);
			shape3.AddToTail(line22);
			shape3.AddToTail(line23);
			shape3.AddToTail(line24);
			shape3.AddToTail(line25);
			shape3.AddToTail(line26);			
			Rendering.FillGeometryPrimitive(engine, shape3);
			Rendering.DrawGeometryPrimitive(engine, shape3);			
			Polyspline shape4 = new Polyspline();
			// The bottom run ramps by yg over 1.5·yg at each end. It carries a yg-wide nozzle
			// centred at Left + xg + dummyXS1/2 that reaches 2·yg beyond the bottom edge, the same
			// 2·yg used for the condensate offset.
			point1.Y = pointUR2.Y;
			point1.X = pointUR1.X;
			point2.Y = pointUR2.Y + yg;
			point2.X = pointUR1.X + yg * 1.5;
			Line line27 = new Line(point1, point2);
			point1.Y = pointUR2.Y + yg;
			point1.X = pointUR1.X + yg * 1.5;
			point2.Y = pointUR2.Y + yg;
			point2.X = pointUR1.X + dummyXS1 / 2 - yg / 2;
			Line line28 = new Line(point1, point2);
			point1.Y = pointUR2.Y + yg;
			point1.X = pointUR1.X + dummyXS1 / 2 - yg / 2;
			point2.Y = pointUR2.Y + yg * 2;
			point2.X = pointUR1.X + dummyXS1 / 2 - yg / 2;
			Line line29 = new Line(point1, point2);
			point1.Y = pointUR2.Y + yg * 2;
			point1.X = pointUR1.X + dummyXS1 / 2 - yg / 2 - yg / 3;
			point2.Y = pointUR2.Y + yg * 2;
			point2.X = pointUR1.X + dummyXS1 / 2 + yg / 2 + yg / 3;
			Line line30 = new Line(point1, point2);
			point1.Y = pointUR2.Y + yg * 2;
			point1.X = pointUR1.X + dummyXS1 / 2 + yg / 2;
			point2.Y = pointUR2.Y + yg;
			point2.X = pointUR1.X + dummyXS1 / 2 + yg / 2;
			Line line31 = new Line(point1, point2);
			point1.Y = pointUR2.Y + yg;
			point1.X = pointUR1.X + dummyXS1 / 2 + yg / 2;
			point2.Y = pointUR2.Y + yg;
			point2.X = pointUR2.X - yg * 1.5;
			Line line32 = new Line(point1, point2);
			point1.Y = pointUR2.Y + yg;
			point1.X = pointUR2.X - yg * 1.5;
			point2.Y = pointUR2.Y;
			point2.X = pointUR2.X;
			Line line33 = new Line(point1, point2);			
			shape4.AddToTail(line27);
			shape4.AddToTail(line28);
			shape4.AddToTail(line29);
			shape4.AddToTail(line30);
			shape4.AddToTail(line31);
			shape4.AddToTail(line32);
			shape4.AddToTail(line33);
			Rendering.FillGeometryPrimitive(engine, shape4);
			Rendering.DrawGeometryPrimitive(engine, shape4);			
			// The height is divided into ten equal gaps and the nine inner boundaries are drawn:
			// with a height of 0.75 in, the lines fall at Top + 0.075, 0.15, … 0.675 in. These
			// lines are outlined only, not filled.
			for (int i = 0; i < 9; i++) 
			{
				point1.Y = pointUR1.Y + (i + 1) * (pointR2.Y - pointL1.Y) / (9 + 1);
				point1.X = pointUR1.X;
				point2.Y = point1.Y;
				point2.X = pointUR2.X;
				Line line = new Line(point1, point2);
				Rendering.DrawGeometryPrimitive(engine, line);
			}
		}


		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram (document);

			// Connection points are placed only after the base call returns, and then coloured, so
			// colouring sees the final positions.
			PositionConnectionPoints();
			ColorAllConnectionPoints();
		}


		/// <summary>
		/// The names and code below are constants and are hidden from the property browser.
		/// </summary>
		[Browsable(false)]
		public override string FriendlyProcessName
		{
			get
			{
				return "Condenser";
			}
		}

		[Browsable(false)]		
		public override string FriendlyFullProcessName
		{
			get
			{
				return "Condenser";
			}
		}

		[Browsable(false)]
		public override string EquipmentCode
		{
			get
			{
				return "CND";
			}
		}


		/// <summary>
		/// Recomputes xg and yg from the current width on each call, so offsets follow a resize
		/// only when this runs again. Each of the five points is configured only when it is
		/// non-null, and a missing point is simply skipped.
		/// </summary>
		protected override void PositionConnectionPoints()
		{
			MeasurementUnit xg = new MeasurementUnit();
			xg = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.15;
			MeasurementUnit yg = new MeasurementUnit();
			yg = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.05;

			//Default positions
			Point2D offsetIn1 = new Point2D();
			offsetIn1.X = new MeasurementUnit(0.0, MeasurementUnitType.Inch);
			offsetIn1.Y = new MeasurementUnit(0.0, MeasurementUnitType.Inch);
			Point2D offsetOut1 = new Point2D();
			offsetOut1.X = new MeasurementUnit(0.0, MeasurementUnitType.Inch);
			offsetOut1.Y = new MeasurementUnit(0.0, MeasurementUnitType.Inch);


			if (output1 != null)
			{
				offsetOut1.Y = new MeasurementUnit(0.0, MeasurementUnitType.Inch);
				offsetOut1.X = new MeasurementUnit(0.0, MeasurementUnitType.Inch);
				// At the default width the output offset is (-0.3375 in, -0.075 in), the same
				// -1.5·xg horizontal figure used for the small top nozzle in DrawSymbol.
				offsetOut1.X = offsetOut1.X - xg - xg / 2;
				offsetOut1.Y = offsetOut1.Y - yg;
				output1.PositionType = ElementPointPositionType.ExactlyAtPositionWithFreeOffset;
				output1.Offset = new Point2DExtended(offsetOut1);
				output1.Product = "Condenser Product";
			}

			if (input1 != null)
			{
				offsetIn1.Y = new MeasurementUnit(0.0, MeasurementUnitType.Inch);
				offsetIn1.X = new MeasurementUnit(0.0, MeasurementUnitType.Inch);
				offsetIn1.X = offsetIn1.X;
				offsetIn1.Y = offsetIn1.Y - yg;
				// Unlike the other points, the input keeps only a -yg vertical offset and is set
				// to RouteAround.
				input1.PositionType = ElementPointPositionType.RouteAround;
				input1.Offset = new Point2DExtended(offsetIn1);
			}

			if (heatTransferPtIn != null)
			{
				// offsetOut1 is reused here, so it is zeroed first; otherwise the output's offset
				// would be added to this one.
				offsetOut1.Y = new MeasurementUnit(0.0, MeasurementUnitType.Inch);
				offsetOut1.X = new MeasurementUnit(0.0, MeasurementUnitType.Inch);
				offsetOut1.X = offsetOut1.X + xg / 2;
				offsetOut1.Y = offsetOut1.Y + yg;
				heatTransferPtIn.PositionType = ElementPointPositionType.ExactlyAtTop;
				heatTransferPtIn.Offset = new Point2DExtended(offsetOut1);
				heatTransferPtIn.Product = "Cooling Fluid In";
			}

			if (heatTransferPtOut != null)
			{
				// offsetIn1 is reset for the same reason before receiving the cooling-out offset
				// of (-xg/2, -yg).
				offsetIn1.Y = new MeasurementUnit(0.0, MeasurementUnitType.Inch);
				offsetIn1.X = new MeasurementUnit(0.0, MeasurementUnitType.Inch);
				offsetIn1.X = offsetIn1.X - xg / 2;
				offsetIn1.Y = offsetIn1.Y - yg;
				heatTransferPtOut.PositionType = ElementPointPositionType.ExactlyAtPositionWithFreeOffset;
				heatTransferPtOut.Offset = new Point2DExtended(offsetIn1);
				heatTransferPtOut.Product = "Cooling Fluid Out";
			}

			if (condensate != null)
			{
				offsetIn1.Y = new MeasurementUnit(0.0, MeasurementUnitType.Inch);
				offsetIn1.X = new MeasurementUnit(0.0, MeasurementUnitType.Inch);
				offsetIn1.X = offsetIn1.X;
				// The +2·yg drop matches the depth of the bottom-centre nozzle drawn in
				// DrawSymbol.
				offsetIn1.Y = offsetIn1.Y + yg * 2;
				condensate.PositionType = ElementPointPositionType.ExactlyAtBottom;
				condensate.Offset = new Point2DExtended(offsetIn1);
				condensate.Product = "Condensate";
			}
		}


		#region Xml

        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            // Adds no XML of its own beyond what the base class writes for the node.
            base.XmlProcessUnit(node, doc);
        }

		#endregion Xml



	}

}
