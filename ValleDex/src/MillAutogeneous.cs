/*
 * Defines an autogenous mill element for a process diagram. On top of the shared mill behaviour in
 * MillBase, it sets a default size, tags its serialized data with a fixed version, draws its own
 * vector symbol and places its inlet and outlet connection points. When the diagram is drawn,
 * DrawShape adds the symbol only in the standard drawing mode and then lets the base draw. Adding
 * the element to a document runs the base handling, then positions the connection points before
 * colouring them and moves the equipment tag to the middle left. All symbol geometry is given as
 * fractions of the bounding rectangle, so it scales with the element's size.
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

namespace ValleDex
{
	/// <summary>
	/// Autogenous mill
	/// </summary>
	[CustomElementType("MillAutogeneous", "Jordan Lee", "Steady State")]
	[TypeConverterAttribute(typeof(CycadElementTypeConverter))]
	class MillAutogeneous: MillBase
	{
		#region CONSTRUCTION

		public MillAutogeneous()
		{
			// Default size is a 1 m by 1 m square, so each fraction used in the symbol below reads
			// directly in metres at this size.
			Size = new Size2D(new MeasurementUnit(1.0, MeasurementUnitType.Meter),
				new MeasurementUnit(1.0, MeasurementUnitType.Meter));
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		protected MillAutogeneous(StructuredDeserializationArchive archive)
			: base(archive)
		{
			// Serialized in base class
		}

		#endregion


		#region SERIALIZATION AND CLONING

		/// <summary>
		/// Serializes the object info part for the element.
		/// </summary>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			// The base writes its part first. The four version bytes that follow match the ones
			// DeserializeObjectInfo reads, so a change to one must be made in both.
			base.SerializeObjectInfo(archive);

			// Serialization version handling
			archive.WriteVersion((byte)2,
				/* ValleDex */(byte)0,
				/* DorvoTec    */(byte)0,
				/* CycadLibrary           */(byte)8);
		}

		/// <summary>
		/// Deserializes the object info part for the element.
		/// </summary>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			// Reads in the same order that SerializeObjectInfo writes: the base part first, then
			// the version bytes 2, 0, 0 and 8.
			base.DeserializeObjectInfo(archive);
			// Deserialization version handling
			archive.ReadVersion((byte)2,
				/* ValleDex */(byte)0,
				/* DorvoTec    */(byte)0,
				/* CycadLibrary           */(byte)8);
		}

		/// <summary>
		/// Clone
		/// </summary>
		/// <param name="shallowCopy"></param>
		/// <param name="resetNontransferableData"></param>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			// The class has no fields of its own to copy, so cloning is left wholly to the base.
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}

		#endregion


		#region OPERATIONS

		/// <summary>
		/// Draw this element.
		/// </summary>
		/// <param name="engine"></param>
		protected override void DrawShape(IRenderEngine engine)
		{
			// In any other drawing selection the mill symbol is skipped and only the base drawing
			// is produced.
			if (DrawingSelection == eDrawingSelection.Standard)
			{
				DrawSymbol(engine);
			}
			// Called after the symbol, so the base output is issued on top of it.
			base.DrawShape(engine);
		}

		/// <summary>
		/// Builds the symbol from fractions of BoundingRectangle: a closed 20-point body outline,
		/// three rectangles and one divider line, then a grid of ten vertical and ten horizontal
		/// lines inside the seal rectangle at the right edge.
		/// </summary>
		private void DrawSymbol(IRenderEngine engine)
		{
			// draw a shape which looks like a Autogenous Mill for the drawing
			Point2D TopLeft = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
			MeasurementUnit Width = BoundingRectangle.Width;
            MeasurementUnit Height = BoundingRectangle.Height;

            // pt21 and pt22 get no position here; the horizontal-line loop further down reuses
            // them for every line it draws.
            Point2D pt1 = new Point2D();
            Point2D pt2 = new Point2D();
            Point2D pt3 = new Point2D();
            Point2D pt4 = new Point2D();
            Point2D pt5 = new Point2D();
            Point2D pt6 = new Point2D();
            Point2D pt7 = new Point2D();
            Point2D pt8 = new Point2D();
            Point2D pt9 = new Point2D();
            Point2D pt10 = new Point2D();
            Point2D pt11 = new Point2D();
            Point2D pt12 = new Point2D();
            Point2D pt13 = new Point2D();
            Point2D pt14 = new Point2D();
            Point2D pt15 = new Point2D();
            Point2D pt16 = new Point2D();
            Point2D pt17 = new Point2D();
            Point2D pt18 = new Point2D();
            Point2D pt19 = new Point2D();
            Point2D pt20 = new Point2D();
            Point2D pt21 = new Point2D();
            Point2D pt22 = new Point2D();
            // Outline points as (x, y) fractions of width and height. The left nose runs (0.1,
            // 0.6), (0, 0.4), (0.2, 0.4). The body then rises through (0.2, 0.3) and (0.3, 0.3) to
            // the top edge at 0.4 to 0.6 and drops to (0.7, 0.3) and (0.8, 0.3). It reaches the
            // right edge between 0.35 and 0.65, then mirrors back through the bottom edge at 0.6
            // to 0.4 and ends at (0.2, 0.6).
            pt1.X = TopLeft.X + Width * 1.0/10.0;
            pt1.Y = TopLeft.Y + Height * 6.0 / 10.0;
            pt2.X = TopLeft.X + Width * 0.0;
            pt2.Y = TopLeft.Y + Height * 4.0 / 10.0;
            pt3.X = TopLeft.X + Width * 2.0 / 10.0;
            pt3.Y = TopLeft.Y + Height * 4.0 / 10.0;
            pt4.X = TopLeft.X + Width * 2.0 / 10.0;
            pt4.Y = TopLeft.Y + Height * 3.0 / 10.0;
            pt5.X = TopLeft.X + Width * 3.0 / 10.0;
            pt5.Y = TopLeft.Y + Height * 3.0 / 10.0;
            pt6.X = TopLeft.X + Width * 2.0 / 5.0;
            pt6.Y = TopLeft.Y + Height * 0.0 / 10.0;
            pt7.X = TopLeft.X + Width * 3.0 / 5.0;
            pt7.Y = TopLeft.Y + Height * 0.0 / 10.0;
            pt8.X = TopLeft.X + Width * 7.0 / 10.0;
            pt8.Y = TopLeft.Y + Height * 3.0 / 10.0;
            pt9.X = TopLeft.X + Width * 8.0 / 10.0;
            pt9.Y = TopLeft.Y + Height * 3.0 / 10.0;
            pt10.X = TopLeft.X + Width * 8.0 / 10.0;
            pt10.Y = TopLeft.Y + Height * 7.0/ 20.0;
            pt11.X = TopLeft.X + Width * 10.0 / 10.0;
            pt11.Y = TopLeft.Y + Height * 7.0 / 20.0;
            pt12.X = TopLeft.X + Width * 10.0 / 10.0;
            pt12.Y = TopLeft.Y + Height * 13.0 / 20.0;
            pt13.X = TopLeft.X + Width * 8.0 / 10.0;
            pt13.Y = TopLeft.Y + Height * 13.0 / 20.0;
            pt14.X = TopLeft.X + Width * 8.0 / 10.0;
            pt14.Y = TopLeft.Y + Height * 7.0 / 10.0;
            pt15.X = TopLeft.X + Width * 7.0 / 10.0;
            pt15.Y = TopLeft.Y + Height * 7.0 / 10.0;
            pt16.X = TopLeft.X + Width * 3.0 / 5.0;
            pt16.Y = TopLeft.Y + Height * 10 / 10.0;
            pt17.X = TopLeft.X + Width * 2.0 / 5.0;
            pt17.Y = TopLeft.Y + Height * 10.0 / 10.0;
            pt18.X = TopLeft.X + Width * 3.0 / 10.0;
            pt18.Y = TopLeft.Y + Height * 7.0/ 10.0;
            pt19.X = TopLeft.X + Width * 2.0 / 10.0;
            pt19.Y = TopLeft.Y + Height * 7.0 / 10.0;
            pt20.X = TopLeft.X + Width * 2.0 / 10.0;
            pt20.Y = TopLeft.Y + Height * 6.0 / 10.0;

            // Right to inclined end to momentary points and drum internals
            Line Line2 = new Line(pt1, pt2);
            Line Line3 = new Line(pt2, pt3);
            Line Line4 = new Line(pt3, pt4);
            Line Line5 = new Line(pt4, pt5);
            Line Line6 = new Line(pt5, pt6);
            // Inclined end to taper end. Note, the base of this taper is rectangular
            Line Line8 = new Line(pt6, pt7);
            Line Line9 = new Line(pt7, pt8);
            Line Line10 = new Line(pt8, pt9);
            Line Line11 = new Line(pt9, pt10);
            Line Line12 = new Line(pt10, pt11);
            Line Line13 = new Line(pt11, pt12);
            Line Line14 = new Line(pt12, pt13);
            Line Line15 = new Line(pt13, pt14);
            Line Line16 = new Line(pt14, pt15);
            Line Line17 = new Line(pt15, pt16);
            Line Line18 = new Line(pt16, pt17);
            Line Line19 = new Line(pt17, pt18);
            Line Line20 = new Line(pt18, pt19);
            Line Line21 = new Line(pt19, pt20);
            Line Line22 = new Line(pt20, pt1);
            // lines to separate the taper end and rotary seal
            Line Line23 = new Line(pt8, pt15);
            // Polyspline for the body
            Polyspline polyLine = new Polyspline();
            // Lines are appended in point order from pt1 to pt20 and back to pt1, so the segments
            // join head to tail into one outline, which CloseFigure then closes.
            polyLine.AddToTail(Line2);
            polyLine.AddToTail(Line3);
            polyLine.AddToTail(Line4);
            polyLine.AddToTail(Line5);
            polyLine.AddToTail(Line6);
            polyLine.AddToTail(Line8);
            polyLine.AddToTail(Line9);
            polyLine.AddToTail(Line10);
            polyLine.AddToTail(Line11);
            polyLine.AddToTail(Line12);
            polyLine.AddToTail(Line13);
            polyLine.AddToTail(Line14);
            polyLine.AddToTail(Line15);
            polyLine.AddToTail(Line16);
            polyLine.AddToTail(Line17);
            polyLine.AddToTail(Line18);
            polyLine.AddToTail(Line19);
            polyLine.AddToTail(Line20);
            polyLine.AddToTail(Line21);
            polyLine.AddToTail(Line22);
            polyLine.CloseFigure();
            // Support structures
            Rectangle2D Supports = new Rectangle2D(BoundingRectangle.Left + BoundingRectangle.Width * 2.0 / 5.0,
                BoundingRectangle.Top, BoundingRectangle.Width * 1.0 / 5.0, BoundingRectangle.Height);
            // Rotary Seal
            Rectangle2D Seal = new Rectangle2D(BoundingRectangle.Left + BoundingRectangle.Width * 8.0 / 10.0,
               BoundingRectangle.Top + BoundingRectangle.Height * 7.0 / 20.0,
               BoundingRectangle.Width * 2.0 / 10.0, BoundingRectangle.Height * 3.0 / 10.0);
            // Support to mill body structure
            Rectangle2D Support = new Rectangle2D(BoundingRectangle.Left + BoundingRectangle.Width * 2.0 / 10.0,
               BoundingRectangle.Top + BoundingRectangle.Height * 3.0 / 10.0,
               BoundingRectangle.Width * 1.0 / 10.0, BoundingRectangle.Height * 4.0 / 10.0);
            // Draw the alluvial drum and its internals
            Rendering.FillGeometryPrimitive(engine, polyLine);
            // The outline is filled first and then stroked, so its border stays visible over the
            // fill.
            Rendering.DrawGeometryPrimitive(engine, polyLine);
            // The tall rectangle spans 0.4 to 0.6 of the width over the full height. The small one
            // covers 0.2 to 0.3 of the width and 0.3 to 0.7 of the height, matching the step in
            // the outline.
            Rendering.DrawRectangle(engine, Supports);
            Rendering.DrawRectangle(engine, Support);
            // Draw the taper end
            Rendering.DrawGeometryPrimitive(engine, Line23);
            // Line23, drawn just before this, is the vertical at 0.7 of the width from 0.3 to 0.7
            // of the height. The seal rectangle, 0.8 to 1.0 wide and 0.35 to 0.65 high, is filled
            // and then outlined, and the grid below is drawn over it.
            Rendering.FillGeometryPrimitive(engine, Seal);
            Rendering.DrawRectangle(engine, Seal);
            
            // Draw momentary points
            MeasurementUnit MaxRight = TopLeft.X + Width;
            MeasurementUnit RotaryLeftLimit = TopLeft.X + Width * 8.0 / 10.0;
            // Spacing is a tenth of the seal width: for a 1 m wide element, (1.0 - 0.8) / 10 =
            // 0.02 m.
            MeasurementUnit MomVertRange = (MaxRight - RotaryLeftLimit) / 10.0;
            // Draw vertical lines separating each momentary point
            double i = 0.0;
            // i runs from 0 to 9, so for a 1 m width the ten verticals sit at 0.80, 0.82 and so on
            // up to 0.98, each from 0.35 to 0.65 of the height. No vertical lands on the right
            // edge itself, which the seal outline already draws.
            for (i = 0.0; i < 10.0; i++)
            {
                Point2D pt26 = new Point2D();
                Point2D pt27 = new Point2D();
                pt26.X = TopLeft.X + Width * 8.0 / 10.0 + MomVertRange * i;
                pt26.Y = TopLeft.Y + Height * 3.5 / 10.0;
                pt27.X = TopLeft.X + Width * 8.0 / 10.0 + MomVertRange * i;
                pt27.Y = TopLeft.Y + Height * 6.5 / 10.0;
                Line Momentaryvertical = new Line(pt26, pt27);
                Rendering.DrawGeometryPrimitive(engine, Momentaryvertical);
            }

            // Draw horizontal lines separating each momentary point
            MeasurementUnit MaxBottom = TopLeft.X + Height * 0.65;
            MeasurementUnit RotaryTopLimit = TopLeft.X + Height * 3.5 / 10.0;
            // Both limits carry the same TopLeft.X term, so only their difference counts: 0.65H -
            // 0.35H = 0.3H, giving ten steps of 0.03H.
            MeasurementUnit MomHorizRange = (MaxBottom - RotaryTopLimit) / 10.0;
            // For a 1 m tall element, ten horizontals run from 0.8 of the width to the right edge
            // at heights 0.35, 0.38 and so on up to 0.62. The first coincides with the seal's top
            // edge, and the seal's bottom edge at 0.65 is left to the seal outline.
            for (i = 0.0; i < 10.0; i++)
            {
                // pt21 and pt22 are reassigned on each pass before the Line is built from them.
                pt21.X = TopLeft.X + Width * 8.0 / 10.0;
                pt21.Y = TopLeft.Y + Height * 3.5 / 10.0 + MomHorizRange * i;
                pt22.X = TopLeft.X + Width;
                pt22.Y = TopLeft.Y + Height * 3.5 / 10.0 + MomHorizRange * i;
                Line Momentaryhorizontal = new Line(pt21, pt22);
                Rendering.DrawGeometryPrimitive(engine, Momentaryhorizontal);
            }
        }

        /// <summary>
		/// Object is being added into Diagram Document.
		/// </summary>
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
			PositionConnectionPoints();
			ColorAllConnectionPoints();

			EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleLeft;
		}

		#endregion


		#region PARAMETERS AND OPTIONS

		/// <summary>
		/// Friendly Process Name.
		/// </summary>
		[Browsable(false)]
		public override String FriendlyProcessName
		{
			// Both friendly names return the same fixed text.
			get
			{
				return "Autogeneous Mill";
			}
		}

		/// <summary>
		/// Friendly Full Process Name.
		/// </summary>
		[Browsable(false)]
		public override String FriendlyFullProcessName
		{
			get
			{
				return "Autogeneous Mill";
			}
		}

		/// <summary>
		/// Equipment Code.
		/// </summary>
		[Browsable(false)]
		public override String EquipmentCode { get { return "MAG"; } }

		/// <summary>
		/// All placement depends on an Inlet point existing; without one, neither point is touched,
		/// even if an Outlet exists.
		/// </summary>
		protected override void PositionConnectionPoints()
		{
			if (ConnectionPoints.Contains("Inlet"))
			{
				// Block drawing hands placement to PositionConnectionPointsDrawAsABlock and
				// returns before any offsets or products are set.
				if (DrawAsBlock)
				{
					PositionConnectionPointsDrawAsABlock();
					return;
				}
				// One Point2D is reused for both offsets; its X and Y are set again before each
				// cast.
				Point2D transform = new Point2D();

				//Position/align the inlet connection point. Position is a relative distance from original bounding rect 
				if (ConnectionPoints.Contains("Inlet"))
				{
					// Both terms reduce to zero: any width times 0.0, and Top minus Top. A 1 m
					// wide element still gets X = -1 × 0.0 = 0, so the inlet offset is (0, 0) from
					// its alignment position.
					transform.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
					transform.Y = (BoundingRectangle.Top) - (BoundingRectangle.Top);
					// The inlet uses Alignment, while the outlet below uses RelativeAlignment.
					ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Alignment;
					ConnectionPoints["Inlet"].Offset = (Point2DExtended)(transform);
				}

				//Position/align the outlet connection point. Position is a relative distance from original bounding rect 
				if (ConnectionPoints.Contains("Outlet"))
				{
					// Again zero in both directions, since the width and the negative height are
					// each multiplied by 0.0.
					transform.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
					transform.Y = ((BoundingRectangle.Top) - (BoundingRectangle.Bottom)) * 0.0;
					ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.RelativeAlignment;
					ConnectionPoints["Outlet"].Offset = (Point2DExtended)(transform);
					// Labels what leaves through the outlet as Mill Product.
					ConnectionPoints["Outlet"].Product = "Mill Product";
				}
			}
		}

		#endregion
	}
}
