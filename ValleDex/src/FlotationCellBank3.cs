/*
 * Defines a steady-state diagram element for a bank of three flotation cells, built on
 * FlotationBase. The field number sets the cell count, and both the drawing code and the
 * connection-point code divide the bounding width into number*2+1 equal parts (seven for three
 * cells), so symbols, inlet, outlet and ports all scale with the element's size. When the standard
 * view is selected, DrawShape draws the cell symbols before the base drawing. OnAddToDiagram sets
 * a default size in meters when needed, then places and colors the Feed, Tailings and Concentrate
 * ports. Serialization adds only a version stamp after the base data.
 */
using System;
using System.ComponentModel;
using System.Xml;
using DorvoTec;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Serialization;

namespace ValleDex
{
	[CustomElementType("FlotationCellBank3", "Kestrel", "Steady State")]
	[TypeConverter(typeof(CycadElementTypeConverter))]
	internal class FlotationCellBank3 : FlotationBase
	{
		/// <summary>
		/// Cell count, kept as a double for every layout divisor; field initializers run for both
		/// constructors, so deserialized elements also get 3.0.
		/// </summary>
		private double number = 3.0;
		#region Constructors

		public FlotationCellBank3() : base()
		{
			// Default width is number+0.5 meters (3.5 m), which fits three one-meter cells plus
			// the half-part inlet and outlet; height is 2 m.
			Size = new Size2D(new MeasurementUnit(number +0.5, MeasurementUnitType.Meter),
				new MeasurementUnit(2, MeasurementUnitType.Meter));

			// New elements start with no protection set.
			this.Behavior.Protection = Protection.None;
		}

		[Description("Constructor.")]
		protected FlotationCellBank3(StructuredDeserializationArchive archive) : base(archive)
		{
		}
		#endregion

		#region Cloning and Serialization

		protected override void CloneInternals(BaseObject/*!*/ shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}

		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive/*!*/ archive)
		{
			base.SerializeObjectInfo(archive);
			// Written after the base data; DeserializeObjectInfo must read the same version at the
			// same point to keep the archive in step.
			archive.WriteVersion(2, 0, 0, 7);
		}

		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive/*!*/ archive)
		{
			base.DeserializeObjectInfo(archive);
			archive.ReadVersion(2, 0, 0, 7);
		}
		#endregion

		#region Drawing

		protected override void DrawShape(IRenderEngine engine)
		{
			// Other drawing selections skip the cell symbols and show only what the base draws.
			if (DrawingSelection == eDrawingSelection.Standard)
			{
				DrawSymbol(engine);
			}
			base.DrawShape(engine);
		}

		private void DrawSymbol(IRenderEngine engine)
		{
			Point2D start = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
			// Despite the names, h is the horizontal size of one cell (two parts of seven, 1.0 m
			// at the default 3.5 m width) and w is the full height; DrawOneSymbol receives h as
			// its w.
			MeasurementUnit h = BoundingRectangle.Width * 2 / (number * 2 + 1);
			MeasurementUnit w = BoundingRectangle.Height;

			// Cells start at 1/14, 5/14 and 9/14 of the width (0.25, 1.25 and 2.25 m by default),
			// so the three one-meter squares sit edge to edge; their tops are 1.2 cell widths from
			// the bottom.
			Point2D p1 = new Point2D(BoundingRectangle.Left + BoundingRectangle.Width / (number * 2 + 1) / 2
				, BoundingRectangle.Bottom - h * 12 / 10);
			DrawOneSymbol(engine, p1, h, w);

			p1 = new Point2D(BoundingRectangle.Left + BoundingRectangle.Width * 5 / (number * 2 + 1) / 2
				, BoundingRectangle.Bottom - h * 12 / 10);
			DrawOneSymbol(engine, p1, h, w);

			p1 = new Point2D(BoundingRectangle.Left + BoundingRectangle.Width * 9 / (number * 2 + 1) / 2
					, BoundingRectangle.Bottom - h * 12 / 10);
			DrawOneSymbol(engine, p1, h, w);


			// The inlet and outlet share the cells' top and are laid out from the left edge across
			// the full width.
			p1 = new Point2D(BoundingRectangle.Left, BoundingRectangle.Bottom - h * 12 / 10);
			DrawInAndOutLet(engine, p1, BoundingRectangle.Width, h);

			Point2D p2 = new Point2D();
			Point2D p3 = new Point2D();
			// A line along the bottom edge from 3/14 to 10/14 of the width, which is 0.75 m to 2.5
			// m at the default size.
			p2.X = start.X + BoundingRectangle.Width * (3 / (number * 2 + 1) / 2);
			p2.Y = BoundingRectangle.Bottom;

			p3.X = start.X + BoundingRectangle.Width * ((number * 2 + 1) * 2 - 3) / (number * 2 + 1) / 2;
			p3.Y = BoundingRectangle.Bottom;

			Rendering.DrawLine(engine, p2, p3);
		}

		private void DrawInAndOutLet(IRenderEngine engine, Point2D tl, MeasurementUnit w, MeasurementUnit h)
		{
			// The inlet is half a part wide (0.25 m) at the left edge and extends a fifth of h
			// beyond the cells' top. The outlet, also half a part wide, starts at 13/14 of the
			// width (3.25 m), so it ends at the right edge.
			Rectangle2D inlet = new Rectangle2D(tl.X, tl.Y - h / 5,
				w / (number * 2 + 1) / 2, h + h / 5);
			Rendering.DrawGeometryPrimitive(engine, inlet);

			Rectangle2D outlet = new Rectangle2D(tl.X + w * ((number * 2 + 1) * 2 - 1) / (number * 2 + 1) / 2, tl.Y,
				w / (number * 2 + 1) / 2, h);
			Rendering.DrawGeometryPrimitive(engine, outlet);
		}

		private void DrawOneSymbol(IRenderEngine engine, Point2D tl, MeasurementUnit w, MeasurementUnit h)
		{
			Point2D p1 = new Point2D();
			Point2D p2 = new Point2D();
			MeasurementUnit side = new MeasurementUnit(0, MeasurementUnitType.Meter);
			// side equals w, so every offset across the cell's height below scales with the cell
			// width and the square stays square.
			side = w;

			p1 = tl;
			p2.X = p1.X + w;
			p2.Y = p1.Y;
			Line l1 = new Line(p1, p2);

			p1 = p2;
			p2.X = p1.X;
			p2.Y = p1.Y + side;
			Line l2 = new Line(p1, p2);

			p1 = p2;
			p2.X = p1.X - w;
			p2.Y = p1.Y;
			Line l3 = new Line(p1, p2);

			p1 = p2;
			p2 = tl;
			Line l4 = new Line(p1, p2);

			Polyspline pl = new Polyspline();
			pl.AddToTail(l1);
			pl.AddToTail(l2);
			pl.AddToTail(l3);
			pl.AddToTail(l4);
			pl.CloseFigure();
			Rendering.DrawGeometryPrimitive(engine, pl);


			// Two lines start w/8 in from the top at each side and meet at the midpoint side/3
			// further in; the line drawn after them closes the triangle.
			p1.X = tl.X;
			p1.Y = tl.Y + w / 8;
			p2.X = p1.X + w / 2;
			p2.Y = p1.Y + side / 3;
			Line l5 = new Line(p1, p2);

			p1 = p2;
			p2.X = p1.X + w / 2;
			p2.Y = tl.Y + w / 8;
			Line l6 = new Line(p1, p2);

			Polyspline polyLine = new Polyspline();
			polyLine.AddToTail(l5);
			polyLine.AddToTail(l6);
			Rendering.DrawGeometryPrimitive(engine, polyLine);

			p1.X = tl.X;
			p1.Y = tl.Y + w / 8;
			Rendering.DrawLine(engine, p2, p1);

			// The drop line from the triangle's tip ends at the element's bottom edge rather than
			// at the cell's own lower side.
			p1.X = tl.X + w / 2;
			p1.Y = tl.Y + w / 8 + (side / 3);
			p2.X = p1.X;
			p2.Y = BoundingRectangle.Bottom;
			Rendering.DrawLine(engine, p1, p2);


			p1.X = tl.X + w * 0.475;
			p1.Y = tl.Y;
			p2.X = p1.X;
			p2.Y = p1.Y - 0.2 * side;
			Line airSuply = new Line(p1, p2);
			Rendering.DrawGeometryPrimitive(engine, airSuply);

			p1.X = tl.X + w * 0.525;
			p1.Y = tl.Y;
			p2.X = p1.X;
			p2.Y = p1.Y - 0.2 * side;
			Line airSuplyB = new Line(p1, p2);
			Rendering.DrawGeometryPrimitive(engine, airSuplyB);

			p1.X = tl.X + 0.4 * w;
			p1.Y = tl.Y - 0.35 * side;
			Rectangle2D airSuplyRect = new Rectangle2D(p1.X, p1.Y, w / 2, side * 0.15);
			Rendering.DrawGeometryPrimitive(engine, airSuplyRect);

			// A closed outline between 0.75w and 0.85w, lying 0.1 to 0.2 side beyond the top, with
			// small corners of w/40.
			p1.X = tl.X + w * 0.75;
			p1.Y = tl.Y - 0.2 * side;
			p2.X = p1.X;
			p2.Y = p1.Y + 0.1 * side;
			Line la1 = new Line(p1, p2);
			p1 = p2;
			p2.X = p1.X + w * 0.1 * 0.25;
			p2.Y = p1.Y + w * 0.1 * 0.25;
			Line la2 = new Line(p1, p2);
			p1 = p2;
			p2.X = tl.X + w * 0.85 - w * 0.1 * 0.25;
			p2.Y = p1.Y;
			Line la3 = new Line(p1, p2);
			p1 = p2;
			p2.X = tl.X + w * 0.85;
			p2.Y = tl.Y - 0.1 * side;
			Line la4 = new Line(p1, p2);

			p1.X = tl.X + w * 0.85;
			p1.Y = tl.Y - 0.1 * side;
			p2.X = p1.X;
			p2.Y = p1.Y - 0.1 * side;
			Line la7 = new Line(p1, p2);
			Polyspline pline = new Polyspline();
			pline.AddToTail(la1);
			pline.AddToTail(la2);
			pline.AddToTail(la3);
			pline.AddToTail(la4);
			pline.AddToTail(la7);
			pline.CloseFigure();
			Rendering.DrawGeometryPrimitive(engine, pline);
		}
		#endregion

		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
			// A size still in display units is replaced by a fixed 1 m by 1.5 m before the ports
			// are placed, since the port offsets are computed from the bounding rectangle.
			if (this.Size.GetUnitType() == MeasurementUnitType.Display)
			{
				this.Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Meter),
					new MeasurementUnit(1.5, MeasurementUnitType.Meter));
			}
			
			PositionConnectionPoints();
			ColorAllConnectionPoints();
		}

		protected override void OnSizePositionChanged(EventArgs e)
		{
			base.OnSizePositionChanged (e);
			// Keeps the size in meters after any resize or move; only the unit type changes here,
			// not the values.
			if (this.Size.GetUnitType() == MeasurementUnitType.Display)
			{
				this.Size.SetUnitType(MeasurementUnitType.Meter);
			}
		}
		#region XML Code Generation

		public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
		{
			base.XmlProcessUnit(node, doc);
		}
		#endregion

		#region Public Properties

		[Browsable(false)]
		public override string FriendlyProcessName
		{
			// Both names return the same fixed text and are hidden from the property grid.
			get { return "Flotation Bank"; }
		}

		[Browsable(false)]
		public override string FriendlyFullProcessName
		{
			get { return "Flotation Bank"; }
		}

		[Browsable(false)]
		public override string EquipmentCode
		{
			get { return "FTB"; }
		}
		#endregion

		protected override void PositionConnectionPoints()
		{
			// Nothing is positioned until a Feed port exists; in block mode a separate layout is
			// used and the method returns.
			if (ConnectionPoints.Contains("Feed"))
			{
				if (DrawAsBlock)
				{
					PositionConnectionPointsDrawAsABlock();
					return;
				}

				Point2D offset = new Point2D();
				MeasurementUnit top = BoundingRectangle.Height;
				MeasurementUnit left = BoundingRectangle.Width;

				if (ConnectionPoints.Contains("Feed"))
				{
					// Feed X is a quarter of a part: width/28, or 0.125 m by default. Y is the
					// height minus 0.4 of the width, so 2 - 1.4 = 0.6 m by default, measured
					// within the bounding rectangle.
					double divisor = (number * 2 + 1) * 2;
					offset.X = ((BoundingRectangle.Right - BoundingRectangle.Left) / divisor) / 2;
					offset.Y = top - left * (2.0 / (number * 2 + 1) * 1.4);
					ConnectionPoints["Feed"].PositionType = ElementPointPositionType.BoundingRectangle;
					ConnectionPoints["Feed"].Offset = (Point2DExtended)(offset);
				}

				if (ConnectionPoints.Contains("Tailings"))
				{
					// Tailings sits at the bottom-right corner, shifted by a fifth of the height
					// (0.4 m by default); the X term is always zero.
					offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
					offset.Y = -top * 0.2;
					ConnectionPoints["Tailings"].PositionType = ElementPointPositionType.BottomRight;
					ConnectionPoints["Tailings"].Offset = (Point2DExtended)(offset);
					ConnectionPoints["Tailings"].Product = "Flotation Tailings";
				}

				if (ConnectionPoints.Contains("Concentrate"))
				{
					// Concentrate sits exactly at the bottom-left corner with a zero offset.
					offset.Y = 0.0 * BoundingRectangle.Width;
					offset.X = 0.0 * BoundingRectangle.Width;
					ConnectionPoints["Concentrate"].PositionType = ElementPointPositionType.BottomLeft;
					ConnectionPoints["Concentrate"].Offset = (Point2DExtended)(offset);
					ConnectionPoints["Concentrate"].Product = "Flotation Concentrate";
				}
			}
		}
	}
}
