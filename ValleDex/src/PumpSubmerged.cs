/*
 * Defines a submerged pump element for process diagrams, sized 1.0 m by 1.5 m in the constructor
 * and again when added with display-unit size. DrawShape draws a vector symbol only when no
 * picture image is set: an optional motor outline at the top, a shaft down the centre line, and a
 * rounded impeller strip along the bottom edge. OnAddToDiagram restores the metre size, places the
 * Inlet and Outlet connection points, colours them and puts the equipment tag at the bottom
 * centre. Serialization adds only a version stamp after the base data.
 */
using System;
using System.Collections;   // for IEnumerator
using System.ComponentModel;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
	/// <summary>
	/// The submerged pump unit, drawn with an optional motor above the impeller.
	///	</summary>
	[CustomElementType("PumpSubmerged", "Alex Marlow", "Steady State")]
	[TypeConverter(typeof(CycadElementTypeConverter))]
	public class PumpSubmerged : PumpBase, IProcessUnit
	{
		/// <summary>
		/// When false, DrawSymbol skips only the filled motor outline; the two horizontal bands,
		/// the shaft and the impeller are still drawn.
		/// </summary>
		public bool addMotor = true;
		public PumpSubmerged()
			: base()
		{           
			Size = new Size2D(new MeasurementUnit(1.0, MeasurementUnitType.Meter),
				new MeasurementUnit(1.5, MeasurementUnitType.Meter));
		}

		#region Construction / Serialization

		#region Construction
		[Description("Constructor.")]
		protected PumpSubmerged(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		#region Serialization
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			// The version is written after the base data, so DeserializeObjectInfo must read it
			// back at the same point in the stream.
			archive.WriteVersion(2, 0, 0, 7);
		}

		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);
			archive.ReadVersion(2, 0, 0, 7);
		}

		#endregion
		#endregion

		/// <summary>
		/// Adds nothing to the base clone.
		/// </summary>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}

		protected override void DrawShape(IRenderEngine engine)
		{
			// A picture with a loaded image takes the place of the vector symbol; base.DrawShape
			// runs in both cases.
			if ((ElePicture == null) || (ElePicture.Image == null))
			{
				DrawSymbol(engine);
			}

			base.DrawShape(engine);
		}
		
		private void DrawSymbol(IRenderEngine engine)
		{

			// The corner points hold the bounding rectangle's corners. The impeller code uses only
			// TopLeft, TopRight and BottomLeft, and the shaft uses BottomLeft.Y as the bottom
			// edge.
			Point2D SymTopLeft = new Point2D();
			SymTopLeft.Y = BoundingRectangle.Top;
			SymTopLeft.X = BoundingRectangle.Left;

			Point2D SymTopRight = new Point2D();
			SymTopRight.Y = BoundingRectangle.Top;
			SymTopRight.X = BoundingRectangle.Right;

			Point2D SymBottomLeft = new Point2D();
			SymBottomLeft.Y = BoundingRectangle.Bottom;
			SymBottomLeft.X = BoundingRectangle.Left;

			Point2D SymBottomRight = new Point2D();
			SymBottomRight.Y = BoundingRectangle.Bottom;
			SymBottomRight.X = BoundingRectangle.Right;

			Point2D SymTopCenter = new Point2D();
			SymTopCenter.X = BoundingRectangle.Center.X;
			SymTopCenter.Y = BoundingRectangle.Top;

			Point2D SymTopCenterL = new Point2D();
			Point2D SymTopCenterR = new Point2D();
			MeasurementUnit YKernal;

			// The style is copied from the element's own style, with the outline weight changed to
			// 0.4 pt, and is disposed when this block ends; the impeller below is drawn after
			// that.
			using (Style pumpUnitStyle = new Style())
			{
				MeasurementUnit outlineWeight = new MeasurementUnit(0.4, MeasurementUnitType.Point);
				Style.CopyValue(pumpUnitStyle);
				pumpUnitStyle.OutlineProperties.Weight = new LineWeight(outlineWeight);
				engine.Graphics.SetStyle(pumpUnitStyle);

				MeasurementUnit KernalYPercentage;
				// Both units come from the width, so the motor's height also scales with width and
				// not with height. For the default 1.0 m width one unit is about 0.0667 m.
				KernalYPercentage = BoundingRectangle.Width / 15.0;
				YKernal = BoundingRectangle.Width / 15.0;

				MeasurementUnit CenterX = SymTopCenter.X;
				MeasurementUnit YLine = SymTopCenter.Y;

				// The motor outline is traced clockwise from the top edge at centre ±3 units, down
				// 5 units on each side, then in to ±2 units at 6.5 units. For a 1.0 m width that
				// is ±0.2 m, 0.333 m and ±0.133 m at 0.433 m.
				SymTopCenterL.X =  CenterX - (3 * YKernal);
				SymTopCenterL.Y = YLine;

				SymTopCenterR.X = CenterX + (3 * YKernal);
				SymTopCenterR.Y = YLine;
				Line TopMotorLine = new Line(SymTopCenterL, SymTopCenterR);

				// SymTopCenterL and SymTopCenterR are reused for every segment; each Line takes
				// the points' values at the moment it is built.
				SymTopCenterL.X = CenterX + (3 * YKernal);
				SymTopCenterL.Y = YLine;
				SymTopCenterR.X = CenterX + (3 * YKernal);
				SymTopCenterR.Y = YLine + (5 * KernalYPercentage);
				Line RightMotorLine_1 = new Line(SymTopCenterL, SymTopCenterR);
				
				SymTopCenterL.X = CenterX + (3 * YKernal);
				SymTopCenterL.Y = YLine + (5 * KernalYPercentage);
				SymTopCenterR.X = CenterX + (2 * YKernal);
				SymTopCenterR.Y = YLine + (6.5 * KernalYPercentage);
				Line RightMotorLine_2 = new Line(SymTopCenterL, SymTopCenterR);

				SymTopCenterL.X = CenterX + (2 * YKernal);
				SymTopCenterL.Y = YLine + (6.5 * KernalYPercentage);
				SymTopCenterR.X = CenterX - (2 * YKernal);
				SymTopCenterR.Y = YLine + (6.5 * KernalYPercentage);
				Line BottomLine = new Line(SymTopCenterL, SymTopCenterR);

				SymTopCenterL.X = CenterX - (2 * YKernal);
				SymTopCenterL.Y = YLine + (6.5 * KernalYPercentage);
				SymTopCenterR.X = CenterX - (3 * YKernal);
				SymTopCenterR.Y = YLine + (5 * KernalYPercentage);
				Line LeftMotorLine_1 = new Line(SymTopCenterL, SymTopCenterR);

				SymTopCenterL.X = CenterX - (3 * YKernal);
				SymTopCenterL.Y = YLine + (5 * KernalYPercentage);
				SymTopCenterR.X = CenterX - (3 * YKernal);
				SymTopCenterR.Y = YLine;
				Line LeftMotorLine = new Line(SymTopCenterL, SymTopCenterR);

				Polyspline MotorGeoP = new Polyspline();
				MotorGeoP.AddToTail(TopMotorLine);
				MotorGeoP.AddToTail(RightMotorLine_1);
				MotorGeoP.AddToTail(RightMotorLine_2);
				MotorGeoP.AddToTail(BottomLine);
				MotorGeoP.AddToTail(LeftMotorLine_1);
				MotorGeoP.AddToTail(LeftMotorLine);
				MotorGeoP.CloseFigure();
				// The outline is always built but is filled and stroked only when addMotor is set.
				if (addMotor)
				{
					Rendering.FillGeometryPrimitive(engine, MotorGeoP);
					Rendering.DrawGeometryPrimitive(engine, MotorGeoP);
				}

				// Horizontal bands at 1 and 5 units below the top span the full ±3-unit motor
				// width.
				SymTopCenterL.X = CenterX - (3 * YKernal);
				SymTopCenterL.Y = YLine + KernalYPercentage;
				SymTopCenterR.X = CenterX + (3 * YKernal);
				SymTopCenterR.Y = YLine + KernalYPercentage;
				Rendering.DrawLine(engine, SymTopCenterL, SymTopCenterR);

				SymTopCenterL.X = CenterX - (3 * YKernal);
				SymTopCenterL.Y = YLine + (5 * KernalYPercentage);
				SymTopCenterR.X = CenterX + (3 * YKernal);
				SymTopCenterR.Y = YLine + (5 * KernalYPercentage);
				Rendering.DrawLine(engine, SymTopCenterL, SymTopCenterR);

				// The shaft runs down the centre from the bottom of the motor outline (6.5 units)
				// to the bottom edge of the bounding rectangle.
				SymTopCenterL.X = CenterX;
				SymTopCenterL.Y = YLine + (6.5 * KernalYPercentage);
				SymTopCenterR.X = CenterX;
				SymTopCenterR.Y = SymBottomLeft.Y;
				Rendering.DrawLine(engine, SymTopCenterL, SymTopCenterR);
				
			}


		//	Impeller - DrawPump
			YKernal = new MeasurementUnit(0.1, MeasurementUnitType.Meter);
			// The impeller uses a fixed 0.1 m unit, not a width-based one, so its height stays 0.1
			// m at any element size. The two 0.1 m squares sit in the bottom-left and bottom-right
			// corners and hold the end arcs.
			Rectangle2D rectngleL = new Rectangle2D(SymTopLeft.X, SymBottomLeft.Y - YKernal, YKernal, YKernal);
			Rectangle2D rectangleR = new Rectangle2D(SymTopRight.X - YKernal, SymBottomLeft.Y - YKernal, YKernal, YKernal);
			// The arcs are stroked on their own here, and then again as part of the outline built
			// below.
			Rendering.DrawArc(engine, rectangleR, 270.0f, 180.0f);
			Rendering.DrawArc(engine, rectngleL, 90.0f, 180.0f);


			// The straight edges start and end at half a square (0.05 m) in from each side, the
			// horizontal centre of each corner square. They join the arcs along y = bottom − 0.1 m
			// and y = bottom.
			SymTopCenterL.X = SymTopLeft.X + (YKernal / 2.0);
			SymTopCenterL.Y = SymBottomLeft.Y - YKernal;
			SymTopCenterR.X = SymTopRight.X - (YKernal / 2.0);
			SymTopCenterR.Y = SymBottomLeft.Y - YKernal;
			Line rectangle1Line = new Line(SymTopCenterL, SymTopCenterR);

			SymTopCenterL.X = SymTopRight.X - (YKernal / 2.0);
			SymTopCenterL.Y = SymBottomLeft.Y;
			SymTopCenterR.X = SymTopLeft.X + (YKernal / 2.0);
			SymTopCenterR.Y = SymBottomLeft.Y;
			Line rectangle2Line = new Line(SymTopCenterL, SymTopCenterR);
			
			Arc rectangle1Arc = new Arc(rectngleL, 90.0f, 180.0f);
			Arc rectangle2Arc = new Arc(rectangleR, 270.0f, 180.0f);

			// The order arc, top line, arc, bottom line lets the edges meet end to end around the
			// shape before CloseFigure.
			Polyspline GeometryPolyspline = new Polyspline();
			GeometryPolyspline.AddToTail(rectangle1Arc);
			GeometryPolyspline.AddToTail(rectangle1Line);
			GeometryPolyspline.AddToTail(rectangle2Arc);
			GeometryPolyspline.AddToTail(rectangle2Line);
			GeometryPolyspline.CloseFigure();

			Rendering.FillGeometryPrimitive(engine, GeometryPolyspline);
			Rendering.DrawGeometryPrimitive(engine, GeometryPolyspline);


		}

		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);

			// If the size is still in display units, it is replaced with the 1.0 m by 1.5 m
			// default before the connection points are placed, because their positions depend on
			// BoundingRectangle.
			if (Size.GetUnitType() == MeasurementUnitType.Display)
			{
				Size = new Size2D(new MeasurementUnit(1.0, MeasurementUnitType.Meter),
					new MeasurementUnit(1.5, MeasurementUnitType.Meter));
			}

			PositionConnectionPoints();

			ColorAllConnectionPoints();

			EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
		}

		protected override void OnSizePositionChanged(EventArgs e)
		{
			base.OnSizePositionChanged(e);
			// Only the unit type changes to metres after a resize or move; the numeric values are
			// not reset.
			if (Size.GetUnitType() == MeasurementUnitType.Display)
			{
				Size.SetUnitType(MeasurementUnitType.Meter);
			}
		}

		#endregion
		#region IProcessUnit implementation


		[Browsable(false)]
		public override string FriendlyProcessName { get { return "Submerged Pump"; } }
		[Browsable(false)]
		public override string FriendlyFullProcessName { get { return "Submerged Pump"; } }
		[Browsable(false)]
		public override string EquipmentCode { get { return "PMT"; } }

		override protected void PositionConnectionPoints()
		{
			

			// Nothing is placed unless an Inlet point exists; an Outlet without an Inlet keeps its
			// position.
			if (ConnectionPoints.Contains("Inlet"))
			{
				if (DrawAsBlock == true)
				{
					PositionConnectionPointsDrawAsABlock();
				}
				else
				{

					Point2D TPointL = new Point2D();
					MeasurementUnit YKernal;

					// For the default 1.5 m height, 0.15 × height gives 0.225 m. The Inlet then
					// sits 0.225 m right of and 0.225 m above the bottom-left corner, since
					// negative Y moves up.
					YKernal = BoundingRectangle.Height * 0.15;

					TPointL.X = YKernal;
					TPointL.Y = -YKernal;

					if (ConnectionPoints.Contains("Inlet"))
					{
						((ElementPoint)(ConnectionPoints["Inlet"])).PositionType =
							ElementPointPositionType.BottomLeft;
						((ElementPoint)(ConnectionPoints["Inlet"])).Offset = (Point2DExtended)(TPointL);
					}

					// Bottom − Bottom is zero, so the Outlet stays on the right edge and is raised
					// by half that unit, 0.1125 m for the default height.
					TPointL.X = BoundingRectangle.Bottom - BoundingRectangle.Bottom;
					TPointL.Y = -YKernal / 2.0;

					if (ConnectionPoints.Contains("Outlet"))
					{

						((ElementPoint)(ConnectionPoints["Outlet"])).PositionType = ElementPointPositionType.BottomRight;
						((ElementPoint)(ConnectionPoints["Outlet"])).Offset = (Point2DExtended)(TPointL);
						// The discharge label is set on each call, so it follows the outlet even
						// after it has been changed elsewhere.
						ConnectionPoints["Outlet"].Product = "Submerged Pump Discharge";
					}
				}
			}
		}


		#endregion
	}
}
