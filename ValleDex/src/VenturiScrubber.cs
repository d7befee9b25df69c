/*
 * Defines a steady-state diagram element that draws a venturi scrubber symbol scaled to its
 * bounding rectangle and manages two extra gas connection points. The default size is 2 m by 3 m.
 * DrawShape paints the symbol from fractions of the current width and height, so resizing reshapes
 * the symbol without any stored geometry. OnAddToDiagram registers 'Gas In' and 'Gas Out' once,
 * then PositionConnectionPoints places them alongside any 'Inlet' and 'Outlet' points already in
 * the collection. Serialization adds only a version stamp on top of the base state.
 */
using System;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;

namespace ValleDex {
	/// <summary>
	/// The class adds only a drawn symbol, two gas connection points and fixed process labels to
	/// ReactorBase.
	/// </summary>
	[CustomElementType("VenturiScrubber", "Dana", "Steady State")]
	[System.ComponentModel.TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]
	internal class VenturiScrubber : ReactorBase {
		#region Private fields.
		/// <summary>
		/// Each instance gets its own point. It joins ConnectionPoints only in OnAddToDiagram, and
		/// both points start at the center position until PositionConnectionPoints moves 'Gas Out'.
		/// </summary>
		ConnectionPoint		gasIn = new ConnectionPoint(ConnectionPointType.Input,	ElementPointPositionType.Center, "Gas In");
		ConnectionPoint		gasOut = new ConnectionPoint(ConnectionPointType.Output,	ElementPointPositionType.Center, "Gas Out");
		#endregion
		
		/// Default constructor.
		public VenturiScrubber() : base() {
			// Every drawing fraction below works from this size. For example, a sixteenth of the
			// width is 0.125 m, and the narrow section starts 0.65 × 3 = 1.95 m below the top.
			Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Meter), new MeasurementUnit(3, MeasurementUnitType.Meter));
		}
		
		/// Constructor.
		[System.ComponentModel.Description("Constructor.")]
		protected VenturiScrubber(StructuredDeserializationArchive archive) : base(archive) { }
		
		/// Serializes the object info part for the element.
		[System.ComponentModel.Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive) {
			// Base state is written first, then the version stamp, and DeserializeObjectInfo must
			// read them in that same order.
			base.SerializeObjectInfo(archive);
			// The four numbers must equal the ones passed to ReadVersion in DeserializeObjectInfo,
			// so change both together.
			archive.WriteVersion(2, 0, 0, 8);  // last change: 8) need FriendlyProcessName, FriendlyFullProcessName, EquipmentCode
		}
		
		/// Deserializes the object info part for the element.
		[System.ComponentModel.Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive) {
			base.DeserializeObjectInfo(archive);
			// Mirrors SerializeObjectInfo: base state, then the same version, with no
			// element-specific fields after it.
			archive.ReadVersion(2, 0, 0, 8);
		}
		
		/// Provides a deep (by default) copy of "this" BaseObject.
		protected override void  CloneInternals(BaseObject shallowCopy, bool resetNontransferableData) {
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}

		protected override void DrawShape(IRenderEngine engine) {
			// The symbol is painted only in the Standard selection; other selections leave just
			// the base drawing.
			if(DrawingSelection == eDrawingSelection.Standard) {
				DrawSymbol(engine);
			}
			// Base drawing comes after the symbol, so whatever it paints lands on top.
			base.DrawShape(engine);
		}

		private void DrawSymbol(IRenderEngine engine) {
			// ptTop is the top-left corner of the bounding rectangle, and almost every offset
			// below is measured from it. The right dash uses ptRight, the top-right corner.
			Point2D		ptTop		= new Point2D();
			ptTop.Y		= BoundingRectangle.Top;
			ptTop.X		= BoundingRectangle.Left;
			Point2D		ptRight		= new Point2D();
			ptRight.Y	= BoundingRectangle.Top;
			ptRight.X	= BoundingRectangle.Right;
			Point2D		ptLeft		= new Point2D();
			ptLeft.Y	= BoundingRectangle.Bottom;
			ptLeft.X	= BoundingRectangle.Left;
			Point2D		ptBottom	= new Point2D();
			ptBottom.Y	= BoundingRectangle.Bottom;
			ptBottom.X	= BoundingRectangle.Right;
			#region Simple calcs.
			// Fractions of the current size, recomputed on every draw. For the default 2 m by 3 m
			// they are: sixteenthWidth 0.125 m, quarterWidth 0.5 m, d1Height 0.075 m,
			// twentiethHeight 0.15 m, four5xHeight 1.35 m and quarterHeight 0.75 m.
			MeasurementUnit		fWidth				= BoundingRectangle.Width;
			MeasurementUnit		sixteenthWidth		= BoundingRectangle.Width * 0.0625;
			MeasurementUnit		quarterWidth			= BoundingRectangle.Width * 0.25;
			MeasurementUnit		fHeight				= BoundingRectangle.Height;
			MeasurementUnit		d1Height			= fHeight * 0.025;
			MeasurementUnit		twentiethHeight		= fHeight * 0.05;
			MeasurementUnit		four5xHeight		= fHeight * 0.45;
			MeasurementUnit		quarterHeight		= fHeight * 0.25;
			#endregion
			#region Piped outlet polyline.
			// ptBegin and ptEnd are reused so that each segment starts where the last one ended,
			// giving 21 connected lines. Positions below are fractions of width W and height H
			// from the top-left corner.
			Point2D			ptBegin		= new Point2D();
			Point2D			ptEnd		= new Point2D();
			// The outline starts at (W/2, 0.025H), which lies under the drain rectangle filled
			// later, and l1 heads left and down to (W/16, 0.075H).
			ptBegin.X	= ptTop.X + fWidth/2;
			ptBegin.Y	= ptTop.Y + d1Height;
			ptEnd.X		= ptTop.X + sixteenthWidth;
			ptEnd.Y		= ptTop.Y + d1Height + twentiethHeight;
			Line	l1	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptEnd.X;
			ptBegin.Y	= ptEnd.Y;
			ptEnd.X		= ptEnd.X;
			ptEnd.Y		= ptTop.Y + d1Height + twentiethHeight + twentiethHeight;
			Line	l2	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptEnd.X;
			ptBegin.Y	= ptEnd.Y;
			ptEnd.X		= ptTop.X;
			ptEnd.Y		= ptTop.Y + d1Height + twentiethHeight + twentiethHeight;
			// l2 to l5 step out to the left edge and back in to W/16, forming a flange between
			// 0.125H and 0.175H.
			Line	l3	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptEnd.X;
			ptBegin.Y	= ptEnd.Y;
			ptEnd.X		= ptTop.X;
			ptEnd.Y		= ptTop.Y + d1Height + twentiethHeight + twentiethHeight + twentiethHeight;
			Line	l4	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptEnd.X;
			ptBegin.Y	= ptEnd.Y;
			ptEnd.X		= ptTop.X + sixteenthWidth;
			ptEnd.Y		= ptTop.Y + d1Height + twentiethHeight + twentiethHeight + twentiethHeight;
			Line	l5	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptEnd.X;
			ptBegin.Y	= ptEnd.Y;
			ptEnd.X		= ptTop.X + sixteenthWidth;
			ptEnd.Y		= ptTop.Y + d1Height + twentiethHeight + twentiethHeight + twentiethHeight + d1Height;
			// l6 drops to 0.2H, then l7 slopes inward to (3W/8, 0.65H). That height is 0.025 + 3 ×
			// 0.05 + 0.025 + 0.45 = 0.65, or 1.95 m by default.
			Line	l6	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptEnd.X;
			ptBegin.Y	= ptEnd.Y;
			ptEnd.X		= ptTop.X + sixteenthWidth + quarterWidth + sixteenthWidth;
			ptEnd.Y		= ptTop.Y + d1Height + twentiethHeight + twentiethHeight + twentiethHeight + d1Height + four5xHeight;
			Line	l7	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptEnd.X;
			ptBegin.Y	= ptEnd.Y;
			ptEnd.X		= ptTop.X + sixteenthWidth + quarterWidth + sixteenthWidth;
			ptEnd.Y		= ptTop.Y + d1Height + twentiethHeight + twentiethHeight + twentiethHeight + d1Height + four5xHeight + twentiethHeight;
			// l8 and l9 form the narrow section between 0.65H and 0.75H, at x = 3W/8 and then
			// 5W/16, before l10 runs straight down to the bottom edge.
			Line	l8	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptEnd.X;
			ptBegin.Y	= ptEnd.Y;
			ptEnd.X		= ptTop.X + sixteenthWidth + quarterWidth;
			ptEnd.Y		= ptTop.Y + d1Height + twentiethHeight + twentiethHeight + twentiethHeight + d1Height + four5xHeight + twentiethHeight + twentiethHeight;
			Line	l9	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptEnd.X;
			ptBegin.Y	= ptEnd.Y;
			ptEnd.X		= ptTop.X + sixteenthWidth + quarterWidth;
			ptEnd.Y		= ptTop.Y + fHeight;
			Line	l10	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptEnd.X;
			ptBegin.Y	= ptEnd.Y;
			ptEnd.X		= ptTop.X + fWidth;
			ptEnd.Y		= ptTop.Y + fHeight;
			// l11 to l13 trace the bottom box: across the bottom to the right edge, up to 0.75H,
			// then back left to 11W/16.
			Line	l11	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptEnd.X;
			ptBegin.Y	= ptEnd.Y;
			ptEnd.X		= ptTop.X + fWidth;
			ptEnd.Y		= ptTop.Y + fHeight - quarterHeight;
			Line	l12	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptEnd.X;
			ptBegin.Y	= ptEnd.Y;
			ptEnd.X		= ptTop.X + fWidth - sixteenthWidth - quarterWidth;
			ptEnd.Y		= ptTop.Y + fHeight - quarterHeight;
			Line	l13	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptEnd.X;
			ptBegin.Y	= ptEnd.Y;
			ptEnd.X		= ptTop.X + fWidth - sixteenthWidth - quarterWidth - sixteenthWidth;
			ptEnd.Y		= ptTop.Y + fHeight - quarterHeight - twentiethHeight;
			// l14 to l16 climb the right wall, mirroring l9 to l7, through (5W/8, 0.70H) and
			// (5W/8, 0.65H) and out to (15W/16, 0.20H).
			Line	l14	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptEnd.X;
			ptBegin.Y	= ptEnd.Y;
			ptEnd.X		= ptTop.X + fWidth - sixteenthWidth - quarterWidth - sixteenthWidth;
			ptEnd.Y		= ptTop.Y + fHeight - quarterHeight - twentiethHeight - twentiethHeight;
			Line	l15	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptEnd.X;
			ptBegin.Y	= ptEnd.Y;
			ptEnd.X		= ptTop.X + fWidth - sixteenthWidth;
			ptEnd.Y		= ptTop.Y + fHeight - quarterHeight - twentiethHeight - twentiethHeight - four5xHeight;
			Line	l16	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptEnd.X;
			ptBegin.Y	= ptEnd.Y;
			ptEnd.X		= ptTop.X + fWidth - sixteenthWidth;
			ptEnd.Y		= ptTop.Y + fHeight - quarterHeight - twentiethHeight - twentiethHeight - four5xHeight - d1Height;
			Line	l17	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptEnd.X;
			ptBegin.Y	= ptEnd.Y;
			ptEnd.X		= ptTop.X + fWidth;
			ptEnd.Y		= ptTop.Y + fHeight - quarterHeight - twentiethHeight - twentiethHeight - four5xHeight - d1Height;
			// l17 to l20 add the right flange one twentieth of the height higher than the left
			// one, reaching x = W between 0.125H and 0.175H. l21 then returns to the start point.
			Line	l18	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptEnd.X;
			ptBegin.Y	= ptEnd.Y;
			ptEnd.X		= ptTop.X + fWidth;
			ptEnd.Y		= ptTop.Y + fHeight - quarterHeight - twentiethHeight - twentiethHeight - four5xHeight - d1Height - twentiethHeight;
			Line	l19	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptEnd.X;
			ptBegin.Y	= ptEnd.Y;
			ptEnd.X		= ptTop.X + fWidth - sixteenthWidth;
			ptEnd.Y		= ptTop.Y + fHeight - quarterHeight - twentiethHeight - twentiethHeight - four5xHeight - d1Height - twentiethHeight - twentiethHeight;
			Line	l20	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptEnd.X;
			ptBegin.Y	= ptEnd.Y;
			ptEnd.X		= ptTop.X + fWidth/2;
			ptEnd.Y		= ptTop.Y + d1Height;
			Line	l21	= new Line(ptBegin, ptEnd);
			Polyspline	bsLinedOut	= new Polyspline();
			bsLinedOut.AddToTail(l1);
			bsLinedOut.AddToTail(l2);
			bsLinedOut.AddToTail(l3);
			bsLinedOut.AddToTail(l4);
			bsLinedOut.AddToTail(l5);
			bsLinedOut.AddToTail(l6);
			bsLinedOut.AddToTail(l7);
			bsLinedOut.AddToTail(l8);
			bsLinedOut.AddToTail(l9);
			bsLinedOut.AddToTail(l10);
			bsLinedOut.AddToTail(l11);
			bsLinedOut.AddToTail(l12);
			bsLinedOut.AddToTail(l13);
			bsLinedOut.AddToTail(l14);
			bsLinedOut.AddToTail(l15);
			bsLinedOut.AddToTail(l16);
			bsLinedOut.AddToTail(l17);
			bsLinedOut.AddToTail(l18);
			bsLinedOut.AddToTail(l19);
			bsLinedOut.AddToTail(l20);
			bsLinedOut.AddToTail(l21);
			// The figure is closed before filling so it encloses a region, and the outline is
			// drawn after the fill so its edges stay visible.
			bsLinedOut.CloseFigure();
			Rendering.FillGeometryPrimitive(engine, bsLinedOut);
			Rendering.DrawGeometryPrimitive(engine, bsLinedOut);
			#endregion
			#region Drain rectangle.
			// The drain rectangle is centred on W/2 and is W/8 wide, reaching from the top down to
			// 0.15H (0.025 + 0.05 + 0.05 + 0.025). It is only filled, so its two sides are drawn
			// as separate lines.
			ptBegin.X	= ptTop.X + fWidth/2 - sixteenthWidth;
			ptBegin.Y	= ptTop.Y;
			Rectangle2D		bsRect1	= new Rectangle2D(ptBegin.X, ptBegin.Y, sixteenthWidth*2, d1Height + twentiethHeight + twentiethHeight + twentiethHeight/2);
			Rendering.FillGeometryPrimitive(engine, bsRect1);
			ptEnd.X		= ptBegin.X;
			ptEnd.Y		= ptTop.Y + d1Height + twentiethHeight + twentiethHeight + twentiethHeight/2;
			Line	l1a	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptTop.X + fWidth/2 + sixteenthWidth;
			ptBegin.Y	= ptTop.Y;
			ptEnd.X		= ptBegin.X;
			ptEnd.Y		= ptTop.Y + d1Height + twentiethHeight + twentiethHeight + twentiethHeight/2;
			Line	l2a	= new Line(ptBegin, ptEnd);
			Rendering.DrawGeometryPrimitive(engine, l1a);
			Rendering.DrawGeometryPrimitive(engine, l2a);
			// A cap line along the top edge, 3W/16 wide, so it overhangs each side of the
			// rectangle by W/32.
			ptBegin.X	= ptTop.X + fWidth/2 - sixteenthWidth*1.5;
			ptBegin.Y	= ptTop.Y;
			ptEnd.X		= ptTop.X + fWidth/2 + sixteenthWidth*1.5;
			ptEnd.Y		= ptTop.Y;
			Line	l3a	= new Line(ptBegin, ptEnd);
			Rendering.DrawGeometryPrimitive(engine, l3a);
			#endregion
			#region Boxish.
			#region Left dash.
			// The left dash is a chevron from (3W/8, 0.65H) inward to (3W/8 + W/32, 0.675H) and
			// back to (3W/8, 0.70H), sitting on the wall drawn by l8.
			ptBegin.X	= ptTop.X + sixteenthWidth + quarterWidth + sixteenthWidth;
			ptBegin.Y	= ptTop.Y + d1Height + twentiethHeight + twentiethHeight + twentiethHeight + d1Height + four5xHeight;
			ptEnd.X		= ptTop.X + sixteenthWidth + quarterWidth + sixteenthWidth + sixteenthWidth/2;
			ptEnd.Y		= ptTop.Y + d1Height + twentiethHeight + twentiethHeight + twentiethHeight + d1Height + four5xHeight + twentiethHeight/2;
			Line	b1	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptTop.X + sixteenthWidth + quarterWidth + sixteenthWidth + sixteenthWidth/2;
			ptBegin.Y	= ptTop.Y + d1Height + twentiethHeight + twentiethHeight + twentiethHeight + d1Height + four5xHeight + twentiethHeight/2;
			ptEnd.X		= ptTop.X + sixteenthWidth + quarterWidth + sixteenthWidth;
			ptEnd.Y		= ptTop.Y + d1Height + twentiethHeight + twentiethHeight + twentiethHeight + d1Height + four5xHeight + twentiethHeight;
			Line	b1b	= new Line(ptBegin, ptEnd);
			// An open polyspline that is drawn but neither closed nor filled.
			Polyspline	bsTL	= new Polyspline();
			bsTL.AddToTail(b1);
			bsTL.AddToTail(b1b);
			Rendering.DrawGeometryPrimitive(engine, bsTL);
			#endregion
			#region Right dash.
			// Mirrors the left dash about the centre: ptRight.X minus 3W/8 is 5W/8, and the tip
			// points left by W/32.
			ptBegin.X	= ptRight.X - (sixteenthWidth + quarterWidth + sixteenthWidth);
			ptBegin.Y	= ptRight.Y + d1Height + twentiethHeight + twentiethHeight + twentiethHeight + d1Height + four5xHeight;
			ptEnd.X		= ptRight.X - (sixteenthWidth + quarterWidth + sixteenthWidth + sixteenthWidth/2);
			ptEnd.Y		= ptRight.Y + d1Height + twentiethHeight + twentiethHeight + twentiethHeight + d1Height + four5xHeight + twentiethHeight/2;
			Line	b2	= new Line(ptBegin, ptEnd);
			ptBegin.X	= ptRight.X - (sixteenthWidth + quarterWidth + sixteenthWidth + sixteenthWidth/2);
			ptBegin.Y	= ptRight.Y + d1Height + twentiethHeight + twentiethHeight + twentiethHeight + d1Height + four5xHeight + twentiethHeight/2;
			ptEnd.X		= ptRight.X - (sixteenthWidth + quarterWidth + sixteenthWidth);
			ptEnd.Y		= ptRight.Y + d1Height + twentiethHeight + twentiethHeight + twentiethHeight + d1Height + four5xHeight + twentiethHeight;
			Line	b2b	= new Line(ptBegin, ptEnd);
			Polyspline	bsTR	= new Polyspline();
			bsTR.AddToTail(b2);
			bsTR.AddToTail(b2b);
			Rendering.DrawGeometryPrimitive(engine, bsTR);
			#endregion
			#region Bottom gripe.
			// A vertical line at 11W/16 from the bottom edge up to 0.75H, splitting the bottom box
			// at the corner reached by l13.
			ptBegin.X	= ptTop.X + fWidth - sixteenthWidth - quarterWidth;
			ptBegin.Y	= ptTop.Y + fHeight;
			ptEnd.X		= ptTop.X + fWidth - sixteenthWidth - quarterWidth;
			ptEnd.Y		= ptTop.Y + fHeight - quarterHeight;
			Line	b3	= new Line(ptBegin, ptEnd);
			Rendering.DrawGeometryPrimitive(engine, b3);
			#endregion
			#endregion
		}

		#region IElement2 Members.

		protected override void OnAddToDiagram(Document document) {
			// Base setup runs first, so any points it adds are already in the collection when the
			// checks below run.
			base.OnAddToDiagram(document);

			// The check covers both the instance and the name, so a different point already named
			// 'Gas In' does not get a second point with the same name.
			if(!this.ConnectionPoints.Contains(gasIn) && !this.ConnectionPoints.Contains("Gas In")) {
				this.ConnectionPoints.Add(gasIn);
			}
			if(!this.ConnectionPoints.Contains(gasOut) && !this.ConnectionPoints.Contains("Gas Out")) {
				this.ConnectionPoints.Add(gasOut);
			}
			// Positioning runs after the additions so the new points get placed, and all points
			// are coloured afterwards.
			PositionConnectionPoints();
			ColorAllConnectionPoints();
		}

		#endregion

		#region UnitProcess Members.

		/// <summary>
		/// Fixed labels; Browsable(false) keeps them out of the property grid.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public override string FriendlyProcessName {
			get {
				return "Venturi Scrubber";	// short
			}
		}
		[System.ComponentModel.Browsable(false)]
		public override string FriendlyFullProcessName {
			get {
				return "Venturi Scrubber";	// long
			}
		}
		[System.ComponentModel.Browsable(false)]
		public override string EquipmentCode {
			get {
				// The same equipment code is returned for every instance.
				return "SBV";
			}
		}
		#endregion

		#region ElementWithConnectionPoints Members.
		protected override void PositionConnectionPoints() {
			// Nothing is moved unless a point named 'Inlet' exists. When it does, block mode hands
			// all placement to the base.
			if(this.ConnectionPoints.Contains("Inlet")) {
				if(DrawAsBlock) {
					base.PositionConnectionPointsDrawAsABlock();
				}
				else {
					// One offset variable is shared by every branch below and changed in turn, so
					// later points inherit components set by earlier branches.
					Point2D				ptUnitOffset	= new Point2D(new MeasurementUnit(0.0, MeasurementUnitType.Meter), new MeasurementUnit(0.0, MeasurementUnitType.Meter));
					// These locals reuse DrawSymbol's names with different values: d1Height here
					// is 0.15H (0.45 m at 3 m), and four5xHeight is 0.25H (0.75 m).
					MeasurementUnit		d1Height		= BoundingRectangle.Height * 0.05 * 3;
					MeasurementUnit		four5xHeight	= BoundingRectangle.Height * 0.25;
					if(ConnectionPoints.Contains("Inlet")) {
						ptUnitOffset.Y		= d1Height;
						// Inlet gets offset (0, 0.15H) from its Standard position.
						ConnectionPoints["Inlet"].PositionType		= ElementPointPositionType.Standard;
						ConnectionPoints["Inlet"].Offset			= new Point2DExtended(ptUnitOffset);
					}
					if(ConnectionPoints.Contains("Outlet")) {
						// Outlet gets offset (0.3125W, -0.125H) from the right middle, which is
						// (0.625 m, -0.375 m) at the default size.
						ptUnitOffset.Y		= -four5xHeight/2;
						ptUnitOffset.X		= BoundingRectangle.Width * 0.3125;
						ConnectionPoints["Outlet"].PositionType		= ElementPointPositionType.RightMiddle;
						ConnectionPoints["Outlet"].Offset			= new Point2DExtended(ptUnitOffset);
						ConnectionPoints["Outlet"].Product			= "Venturi Product Gas";
					}
					if(ConnectionPoints.Contains("Gas In")) {
						// Resets X to zero. 'Gas In' keeps the Center position and is given no
						// offset here.
						ptUnitOffset.X		= four5xHeight*0;
						ConnectionPoints["Gas In"].PositionType		= ElementPointPositionType.Center;
					}
					if(ConnectionPoints.Contains("Gas Out")) {
						// Gas Out reuses the shared X: 0 when 'Gas In' exists, otherwise 0.3125W
						// if 'Outlet' set it. Y is -0.125H again, measured from the bottom middle.
						ptUnitOffset.Y		= -four5xHeight/2;
						ConnectionPoints["Gas Out"].PositionType	= ElementPointPositionType.BottomMiddle;
						ConnectionPoints["Gas Out"].Offset			= new Point2DExtended(ptUnitOffset);
						// Both outlet points carry the same product label.
						ConnectionPoints["Gas Out"].Product			= "Venturi Product Gas";
					}
				}
			}
		}
		#endregion
	}
}
