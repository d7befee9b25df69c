/*
 * Defines a vacuum pump element drawn as a filled circle over an outlined triangle, with a smaller
 * circle inside near the top. Its default size is 0.5 m square, and that size is restored when it
 * is added with a display-unit size. DrawShape draws the symbol only when the standard drawing
 * selection is active. OnAddToDiagram places the Inlet at the left and the Outlet at the top
 * centre, colours the points and puts the tag at the bottom centre. Serialization appends only a
 * version stamp.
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
	/// The vacuum pump unit, drawn as a circle on a triangular base.
	///	</summary>
	[CustomElementType("PumpVacuum", "Alex Marlow", "Steady State")]
	[TypeConverter(typeof(CycadElementTypeConverter))]
	public class PumpVacuum : PumpBase, IProcessUnit
	{
		public PumpVacuum()
			: base()
		{
			Size = new Size2D(new MeasurementUnit(0.5, MeasurementUnitType.Meter),
				new MeasurementUnit(0.5, MeasurementUnitType.Meter));
		}

		#region Construction / Serialization

			#region Construction
		[Description("Constructor.")]
		protected PumpVacuum(StructuredDeserializationArchive archive) : base(archive)
		{
		}

			#region Serialization
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);
			// The stamp follows the base data and must be read back in the same order.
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

		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}
		#endregion


		#region EmbeddedElement -  implementation

		protected override void DrawShape(IRenderEngine engine)
		{
			// Other drawing selections leave the drawing to base.DrawShape alone.
			if (DrawingSelection == eDrawingSelection.Standard)
			{
				DrawSymbol(engine);
			}
			base.DrawShape(engine);
		}

		private void DrawSymbol(IRenderEngine engine)
		{
			Point2D ZeroCoord = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
			MeasurementUnit SymbolHeight = BoundingRectangle.Bottom - BoundingRectangle.Top;
			MeasurementUnit SymbolWidth = BoundingRectangle.Right - BoundingRectangle.Left;
			Point2D SymTopCenter = new Point2D();
			Point2D SymBottomLeft = new Point2D();
			Point2D SymBottomRight = new Point2D();
			SymTopCenter.X = ZeroCoord.X + (SymbolWidth / 2.0);
			// The triangle's apex is 10% of the height below the top, and its base spans the two
			// bottom corners. For 0.5 m that puts the apex 0.05 m down.
			SymTopCenter.Y = ZeroCoord.Y + (SymbolHeight * 0.1);
			SymBottomLeft.X = ZeroCoord.X;
			SymBottomLeft.Y = ZeroCoord.Y + SymbolHeight;
			SymBottomRight.X = ZeroCoord.X + SymbolWidth ;
			SymBottomRight.Y = ZeroCoord.Y + SymbolHeight ;
			Line Side1 = new Line(SymTopCenter, SymBottomLeft);
			Line Side2 = new Line(SymBottomLeft, SymBottomRight);
			Line Side3 = new Line(SymBottomRight, SymTopCenter);
			Polyspline GeoP = new Polyspline();
			GeoP.AddToTail(Side1);
			GeoP.AddToTail(Side2);
			GeoP.AddToTail(Side3);
			GeoP.CloseFigure();
			// The triangle is only stroked, and the filled circle drawn after it covers part of
			// it.
			Rendering.DrawGeometryPrimitive(engine, GeoP);
			// Both circle diameters come from the width. The outer circle's box starts at the
			// top-left, so it fills a square box and reaches past the bottom when the box is wider
			// than it is tall.
			Arc Arc1 = new Arc(new Rectangle2D(ZeroCoord.X, ZeroCoord.Y, SymbolWidth, SymbolWidth), 0.0f, 360.0f);
			// The inner circle is half the width across, centred horizontally and touching the
			// top. For 0.5 m it spans x from 0.125 m to 0.375 m.
			Arc Arc2 = new Arc(new Rectangle2D(ZeroCoord.X + SymbolWidth / 4.0, ZeroCoord.Y, SymbolWidth / 2.0, SymbolWidth / 2.0), 0.0f, 360.0f);
			Polyspline GeoP2 = new Polyspline();
			GeoP2.AddToTail(Arc1);
			Rendering.FillGeometryPrimitive(engine, GeoP2);
			Rendering.DrawGeometryPrimitive(engine, GeoP2);
			Rendering.DrawGeometryPrimitive(engine, Arc2);
		}

		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
			if (Size.GetUnitType() == MeasurementUnitType.Display)
			{
				Size = new Size2D(new MeasurementUnit(0.5, MeasurementUnitType.Meter),
					new MeasurementUnit(0.5, MeasurementUnitType.Meter));
			}
			PositionConnectionPoints();
			ColorAllConnectionPoints();
			EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
		}

		protected override void OnSizePositionChanged(EventArgs e)
		{
			base.OnSizePositionChanged(e);
			if (Size.GetUnitType() == MeasurementUnitType.Display)
			{
				Size.SetUnitType(MeasurementUnitType.Meter);
			}
		}
		#endregion
		#region IProcessUnit implementation


		[Browsable(false)]
		public override string FriendlyProcessName { get { return "Vacuum Pump"; } }
		[Browsable(false)]
		public override string FriendlyFullProcessName { get { return "Vacuum Pump"; } }
		[Browsable(false)]
		public override string EquipmentCode { get { return "PMV"; } }

		override protected void PositionConnectionPoints()
		{
			if (ConnectionPoints.Contains("Inlet"))
			{
				if (DrawAsBlock == true)
				{
					PositionConnectionPointsDrawAsABlock();
				}
				else
				{
					// Inlet and Outlet are placed only when an Inlet exists and the element is not
					// drawn as a block.
					MeasurementUnit unitWidth = BoundingRectangle.Right - BoundingRectangle.Left;
					MeasurementUnit unitHeight = BoundingRectangle.Bottom - BoundingRectangle.Top;
					Point2D TPointL = new Point2D();

					TPointL.X = BoundingRectangle.Left - BoundingRectangle.Left;
					// The offset moves the Inlet from mid-height up to the outer circle's centre,
					// which is half the width below the top. A 0.5 m square gives 0, while a 0.5 m
					// wide, 1.0 m tall box gives −0.25 m.
					TPointL.Y = -unitHeight / 2.0 + unitWidth / 2.0;

					if (ConnectionPoints.Contains("Inlet"))
					{
						((ElementPoint)(ConnectionPoints["Inlet"])).PositionType =
							ElementPointPositionType.MiddleLeft;
						((ElementPoint)(ConnectionPoints["Inlet"])).Offset = (Point2DExtended)(TPointL);
					}

					// Both differences are zero, so the Outlet sits exactly at the top centre.
					TPointL.X = BoundingRectangle.Left - BoundingRectangle.Left;
					TPointL.Y = BoundingRectangle.Left - BoundingRectangle.Left;

					if (ConnectionPoints.Contains("Outlet"))
					{

						((ElementPoint)(ConnectionPoints["Outlet"])).PositionType = ElementPointPositionType.TopCenter;
						((ElementPoint)(ConnectionPoints["Outlet"])).Offset = (Point2DExtended)(TPointL);
						ConnectionPoints["Outlet"].Product = "Vacuum Pump Discharge";
					}
				}
			}
		}
		#endregion
	}
}
