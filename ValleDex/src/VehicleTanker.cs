/*
 * Draws a tanker-truck symbol as a diagram element that scales with its bounding rectangle, and
 * stores it through the library's archive mechanism. The constructor sets a default size;
 * serialization adds only a version marker after the base data. Each redraw calls DrawShape, which
 * calls DrawSymbol only for the Standard drawing selection and then lets the base class draw.
 * DrawSymbol places every point as a fraction of the width and height, measured from the top-left
 * corner. It joins the lines and arcs into outlines, then fills and strokes each outline in turn.
 * Two event overrides check whether the size is in inches and, if so, switch it to meters.
 */
using System;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;
using DorvoTec;
using System.Drawing;

namespace ValleDex
{
    /// <summary>
    /// The attributes register the class as a custom element type and attach a type converter that
    /// is used when its properties are converted for editing.
    /// </summary>
    [CustomElementTypeAttribute("VehicleTanker", "Alex Sample", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class VehicleTanker : PFDLibTagBase
	{
        /// <summary>
        /// Runs the base setup first so that the size and protection set below are not overwritten
        /// by base defaults.
        /// </summary>
        public VehicleTanker() : base()
        {
            // The default is 4 m by 1.25 m, a width-to-height ratio of 3.2. For example, an X
            // factor of 0.164 then gives 4 × 0.164 = 0.656 m from the left edge.
            Size = new Size2D(new MeasurementUnit(4, MeasurementUnitType.Meter), new MeasurementUnit(1.25, MeasurementUnitType.Meter));
            // Sets protection to None after base construction, so this value replaces the one the
            // base constructor set.
            Behavior.Protection = Protection.None;
        }

		/// <summary>
		/// Used when the element is read back from an archive. It adds nothing to the base
		/// constructor because the class has no fields of its own.
		/// </summary>
		[Description("Constructor.")]
        protected VehicleTanker(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		/// <summary>
		/// Writes the base data first and then this class's version marker. Readers rely on that
		/// order.
		/// </summary>
		[Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);

			// These four numbers must match the ReadVersion call in DeserializeObjectInfo. Change
			// both together, or saved elements will not read back consistently.
			archive.WriteVersion(2, 0, 0, 7);

		}


		/// <summary>
		/// Mirrors SerializeObjectInfo: base data first, then the version marker.
		/// </summary>
		[Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
            base.DeserializeObjectInfo(archive);

			archive.ReadVersion(2, 0, 0, 7);
		}

		/// <summary>
		/// The class has no fields of its own, so cloning only delegates to the base class.
		/// </summary>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
            base.CloneInternals(shallowCopy, resetNontransferableData);
		}

        protected override void DrawShape(IRenderEngine engine)
        {
            
                // Other drawing selections skip the tanker symbol, but the base drawing below
                // still runs.
                if (DrawingSelection == eDrawingSelection.Standard)
                {
                    DrawSymbol(engine);
                }
            

            // The base class draws after the symbol, so anything it paints lies on top of the
            // tanker.
            base.DrawShape(engine);

        }
        /// <summary>
        /// Builds every shape from fractions of the bounding rectangle. The shapes are created in
        /// local variables on each call, and nothing is cached between redraws.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            // P1 is the top-left corner. Every point below is P1 plus a fraction of the width
            // (XDim) and the height (YDim).
            Point2D P1 = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit XDim = new MeasurementUnit();
            XDim = BoundingRectangle.Width;
            MeasurementUnit YDim = new MeasurementUnit();
            YDim = BoundingRectangle.Height;

            Point2D pL1 = new Point2D();
            Point2D pL2 = new Point2D();
            Point2D pCenter1 = new Point2D();
            Point2D pCenter2 = new Point2D();
            Point2D pCenter3= new Point2D();
            Point2D pCenter4 = new Point2D();
            Point2D pCenter5 = new Point2D();
            Point2D pCenter6= new Point2D();
            Point2D pCenter7 = new Point2D();
            Point2D pCenter8 = new Point2D();
            Point2D pCenter9 = new Point2D();
            Point2D pCenter10 = new Point2D();
            Point2D pCenter11 = new Point2D();
            Point2D pCenter12 = new Point2D();
            Point2D pCenter13 = new Point2D();
            Point2D pCenter14 = new Point2D();
            Point2D pCenter15 = new Point2D();
            Point2D pCenter16 = new Point2D();
            Point2D pCenter17 = new Point2D();
            Point2D pCenter18 = new Point2D();
            Point2D pCenter19 = new Point2D();
            Point2D pCenter20 = new Point2D();
            Point2D pCenter21 = new Point2D();
            Point2D pCenter22 = new Point2D();

            // pL1 through pCenter6 form the eight-corner outline p1. At the default 4 × 1.25 m
            // size it runs (0.12, 0), (0.656, 0), (0.656, 0.7), (2.268, 0.7), (2.268, 0.9), (0.3,
            // 0.9), (0, 0.8375), (0, 0.35) and back to the start.
            pL1.X = P1.X + XDim * 0.03;
            pL1.Y = P1.Y + YDim * 0.00;
            pL2.X = P1.X + XDim * 0.164;
            pL2.Y = P1.Y + YDim * 0.00;
            pCenter1.X = P1.X + XDim * 0.164;
            pCenter1.Y = P1.Y + YDim * 0.56;
            pCenter2.X = P1.X + XDim * 0.567;
            pCenter2.Y = P1.Y + YDim * 0.56;
            pCenter3.X = P1.X + XDim * 0.567;
            pCenter3.Y = P1.Y + YDim * 0.72;
            pCenter4.X = P1.X + XDim * 0.075;
            pCenter4.Y = P1.Y + YDim * 0.72;
            pCenter5.X = P1.X + XDim * 0.000;
            pCenter5.Y = P1.Y + YDim * 0.67;
            pCenter6.X = P1.X + XDim * 0.000;
            pCenter6.Y = P1.Y + YDim * 0.28;
            // pCenter7 to pCenter10 are the four corners of the closed quadrilateral p2, which
            // lies inside the p1 outline.
            pCenter7.X = P1.X + XDim * 0.045;
            pCenter7.Y = P1.Y + YDim * 0.056;
            pCenter8.X = P1.X + XDim * 0.142;
            pCenter8.Y = P1.Y + YDim * 0.056;
            pCenter9.X = P1.X + XDim * 0.142;
            pCenter9.Y = P1.Y + YDim * 0.28;
            pCenter10.X = P1.X + XDim * 0.022;
            pCenter10.Y = P1.Y + YDim * 0.28;
            // pCenter11 to pCenter13 form the two-segment path p3, which is never closed.
            pCenter11.X = P1.X + XDim * 0.00;
            pCenter11.Y = P1.Y + YDim * 0.58;
            pCenter12.X = P1.X + XDim * 0.045;
            pCenter12.Y = P1.Y + YDim * 0.61;
            pCenter13.X = P1.X + XDim * 0.05;
            pCenter13.Y = P1.Y + YDim * 0.70;
            // pCenter14 to pCenter17 are the ends of the top and bottom lines of outline p4. The
            // two arcs join them.
            pCenter14.X = P1.X + XDim * 0.299;
            pCenter14.Y = P1.Y + YDim * 0.56;
            pCenter15.X = P1.X + XDim * 0.95;
            pCenter15.Y = P1.Y + YDim * 0.56;
            pCenter16.X = P1.X + XDim * 0.95;
            pCenter16.Y = P1.Y + YDim * 0.00;
            pCenter17.X = P1.X + XDim * 0.299;
            pCenter17.Y = P1.Y + YDim * 0.00;
            // pCenter18 to pCenter21 are the corners of rectangle p5. pCenter22 and pCenter23 form
            // a horizontal line across it at 0.697 of the height.
            pCenter18.X = P1.X + XDim * 0.866;
            pCenter18.Y = P1.Y + YDim * 0.560;
            pCenter19.X = P1.X + XDim * 0.866;
            pCenter19.Y = P1.Y + YDim * 0.833;
            pCenter20.X = P1.X + XDim * 0.910;
            pCenter20.Y = P1.Y + YDim * 0.833;
            pCenter21.X = P1.X + XDim * 0.910;
            pCenter21.Y = P1.Y + YDim * 0.560;
            pCenter22.X = P1.X + XDim * 0.866;
            pCenter22.Y = P1.Y + YDim * 0.697;
            Point2D pCenter23 = new Point2D();
            pCenter23.X = P1.X + XDim * 0.910;
            pCenter23.Y = P1.Y + YDim * 0.697;

            //Arc left end of trailer tank
            Arc arcTopRight = new Arc(new Rectangle2D(BoundingRectangle.Left + XDim * 0.25, BoundingRectangle.Top + YDim * 0.000, XDim / 10, XDim / 6.65), 90, 180);

            //Arc right end of trailer tank
            Arc arcTopRight2 = new Arc(new Rectangle2D(BoundingRectangle.Left + XDim * 0.9, BoundingRectangle.Top + YDim * 0.000, XDim / 10, XDim / 6.65), 270, 180);

            //Arc bottom left of truck bonnet
            Arc arcBottomLeft = new Arc(new Rectangle2D(BoundingRectangle.Left + XDim * 0.100, BoundingRectangle.Top + YDim * 0.635, XDim / 8, XDim / 6.5), 220, 100);

            //Arc bottom right of truck bonnet
            Arc arcBottomRight = new Arc(new Rectangle2D(BoundingRectangle.Left + XDim * 0.103, BoundingRectangle.Top + YDim * 0.675, XDim / 8.5, XDim / 6.5), 310, -80);

            // Each wheel box is a square of side XDim / 12.25, so the arc is a circle. Its size
            // depends only on the width, so changing the height moves the wheels but does not
            // resize them. At 4 m wide the wheel is about 0.327 m across, and its top sits at
            // 0.695 × 1.25 ≈ 0.869 m.
            Rectangle2D rWheel1 = new Rectangle2D(BoundingRectangle.Left + XDim * 0.121, BoundingRectangle.Top + YDim * 0.695, XDim / 12.25, XDim / 12.25);
            Arc Wheel1 = new Arc(rWheel1, 0, 360);
            // The hub is a circle of side XDim / 16, or 0.25 m at 4 m wide. Subtracting half that
            // side from the wheel's center centers the hub inside the wheel.
            Arc WheelCenter1 = new Arc(new Rectangle2D(rWheel1.Center.X - (XDim / 16) / 2, rWheel1.Center.Y - (XDim / 16) / 2, XDim / 16, XDim / 16), 0, 360);

            Rectangle2D rWheel2 = new Rectangle2D(BoundingRectangle.Left + XDim * 0.343, BoundingRectangle.Top + YDim * 0.695, XDim / 12.25, XDim / 12.25);
            Arc Wheel2 = new Arc(rWheel2, 0, 360);
            Arc WheelCenter2 = new Arc(new Rectangle2D(rWheel2.Center.X - (XDim / 16) / 2, rWheel2.Center.Y - (XDim / 16) / 2, XDim / 16, XDim / 16), 0, 360);


            Rectangle2D rWheel3 = new Rectangle2D(BoundingRectangle.Left + XDim * 0.437, BoundingRectangle.Top + YDim * 0.695, XDim / 12.25, XDim / 12.25);
            Arc Wheel3 = new Arc(rWheel3, 0, 360);
            Arc WheelCenter3 = new Arc(new Rectangle2D(rWheel3.Center.X - (XDim / 16) / 2, rWheel3.Center.Y - (XDim / 16) / 2, XDim / 16, XDim / 16), 0, 360);

            Rectangle2D rWheel4 = new Rectangle2D(BoundingRectangle.Left + XDim * 0.801, BoundingRectangle.Top + YDim * 0.695, XDim / 12.25, XDim / 12.25);
            Arc Wheel4 = new Arc(rWheel4, 0, 360);
            Arc WheelCenter4 = new Arc(new Rectangle2D(rWheel4.Center.X - (XDim / 16) / 2, rWheel4.Center.Y - (XDim / 16) / 2, XDim / 16, XDim / 16), 0, 360);

            Rectangle2D rWheel5 = new Rectangle2D(BoundingRectangle.Left + XDim * 0.896, BoundingRectangle.Top + YDim * 0.695, XDim / 12.25, XDim / 12.25);
            Arc Wheel5 = new Arc(rWheel5, 0, 360);
            Arc WheelCenter5 = new Arc(new Rectangle2D(rWheel5.Center.X - (XDim / 16) / 2, rWheel5.Center.Y - (XDim / 16) / 2, XDim / 16, XDim / 16), 0, 360);

            // Each line ends where the next one starts, so the polysplines built below form
            // continuous paths.
            Line l12 = new Line(pL1, pL2);
            Line l23 = new Line(pL2, pCenter1);
            Line l34 = new Line(pCenter1, pCenter2);
            Line l45 = new Line(pCenter2, pCenter3);
            Line l56 = new Line(pCenter3, pCenter4);
            Line l67 = new Line(pCenter4, pCenter5);
            Line l78 = new Line(pCenter5, pCenter6);
            Line l81 = new Line(pCenter6, pL1);

            Line l910 = new Line(pCenter7, pCenter8);
            Line l1011 = new Line(pCenter8, pCenter9);
            Line l1112 = new Line(pCenter9, pCenter10);
            Line l129 = new Line(pCenter10, pCenter7);

            Line l1314 = new Line(pCenter11, pCenter12);
            Line l1415 = new Line(pCenter12, pCenter13);


            // l1516 runs from pCenter15 to pCenter14, against the numbering, so the path goes
            // right to left into the first arc. l1617 then runs left to right into the second arc,
            // keeping the path continuous.
            Line l1516 = new Line(pCenter15, pCenter14);
            Line l1617 = new Line(pCenter17, pCenter16);
            Line l1718 = new Line(pCenter18, pCenter19);
            Line l1819 = new Line(pCenter19, pCenter20);
            Line l1920 = new Line(pCenter20, pCenter21);
            Line l2018 = new Line(pCenter21, pCenter18);
            Line l2122 = new Line(pCenter22, pCenter23);


            // Segments are appended in path order before CloseFigure. Appending them in another
            // order would break the outline.
            Polyspline p1 = new Polyspline();
            p1.AddToTail(l12);
            p1.AddToTail(l23);
            p1.AddToTail(l34);
            p1.AddToTail(l45);
            p1.AddToTail(l56);
            p1.AddToTail(l67);
            p1.AddToTail(l78);
            p1.AddToTail(l81);
            p1.CloseFigure();

            Polyspline p2 = new Polyspline();
            p2.AddToTail(l910);
            p2.AddToTail(l1011);
            p2.AddToTail(l1112);
            p2.AddToTail(l129);
            p2.CloseFigure();

            // p3 is left open but is still filled below, so how it looks depends on how the
            // renderer fills an open path.
            Polyspline p3 = new Polyspline();
            p3.AddToTail(l1314);
            p3.AddToTail(l1415);

            Polyspline p4 = new Polyspline();
            p4.AddToTail(l1516);
            p4.AddToTail(arcTopRight);
            p4.AddToTail(l1617);
            p4.AddToTail(arcTopRight2);
            p4.CloseFigure();


            // p5 is the closed rectangle through pCenter18 to pCenter21.
            Polyspline p5 = new Polyspline();
            p5.AddToTail(l1718);
            p5.AddToTail(l1819);
            p5.AddToTail(l1920);
            p5.AddToTail(l2018);
            p5.CloseFigure();

            // p6 joins only two arcs, and closing it gives a single filled shape.
            Polyspline p6 = new Polyspline();
            p6.AddToTail(arcBottomLeft);
            p6.AddToTail(arcBottomRight);
            p6.CloseFigure();

            // Each shape is filled and then outlined, so its edge stays visible. Shapes drawn
            // later paint over earlier ones, which is why the wheels come last and lie on top of
            // the body.
            Rendering.FillGeometryPrimitive(engine, p1);
            Rendering.DrawGeometryPrimitive(engine, p1);

            Rendering.FillGeometryPrimitive(engine, p2);
            Rendering.DrawGeometryPrimitive(engine, p2);

            Rendering.FillGeometryPrimitive(engine, p3);
            Rendering.DrawGeometryPrimitive(engine, p3);

            Rendering.FillGeometryPrimitive(engine, p4);
            Rendering.DrawGeometryPrimitive(engine, p4);

            Rendering.FillGeometryPrimitive(engine, p5);
            Rendering.DrawGeometryPrimitive(engine, p5);

            // This divider line is only stroked, never filled.
            Rendering.DrawGeometryPrimitive(engine, l2122);

            Rendering.FillGeometryPrimitive(engine, p6);
            Rendering.DrawGeometryPrimitive(engine, p6);

            // Each hub is drawn after its wheel so that it shows on top of the wheel.
            Rendering.FillGeometryPrimitive(engine, Wheel1);
            Rendering.DrawGeometryPrimitive(engine, Wheel1);

            Rendering.FillGeometryPrimitive(engine, WheelCenter1);
            Rendering.DrawGeometryPrimitive(engine, WheelCenter1);


            Rendering.FillGeometryPrimitive(engine, Wheel2);
            Rendering.DrawGeometryPrimitive(engine, Wheel2);

            Rendering.FillGeometryPrimitive(engine, WheelCenter2);
            Rendering.DrawGeometryPrimitive(engine, WheelCenter2);

            Rendering.FillGeometryPrimitive(engine, Wheel3);
            Rendering.DrawGeometryPrimitive(engine, Wheel3);

            Rendering.FillGeometryPrimitive(engine, WheelCenter3);
            Rendering.DrawGeometryPrimitive(engine, WheelCenter3);

            Rendering.FillGeometryPrimitive(engine, Wheel4);
            Rendering.DrawGeometryPrimitive(engine, Wheel4);

            Rendering.FillGeometryPrimitive(engine, WheelCenter4);
            Rendering.DrawGeometryPrimitive(engine, WheelCenter4);

            Rendering.FillGeometryPrimitive(engine, Wheel5);
            Rendering.DrawGeometryPrimitive(engine, Wheel5);

            Rendering.FillGeometryPrimitive(engine, WheelCenter5);
            Rendering.DrawGeometryPrimitive(engine, WheelCenter5);

        }

        /// <summary>
        /// Runs after the base has added the element to the diagram. If the size is in inches, it
        /// replaces the size with 4 m by 1.07 m, a height different from the 1.25 m set in the
        /// constructor.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            // This handles the default size to remain the same, regardless of the selected length unit measures at element create
            if (this.Size.GetUnitType() == MeasurementUnitType.Inch)
            { this.Size = new Size2D(new MeasurementUnit(4, MeasurementUnitType.Meter), new MeasurementUnit(1.07, MeasurementUnitType.Meter)); }
            
        }

        /// <summary>
        /// Every size or position change first runs the base handler. If the size then reports
        /// inches, its unit type is set to meters; any other unit is left unchanged.
        /// </summary>
        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);

            // This handles the default size to remain the same, regardless of the selected length unit measures at element place
            if (this.Size.GetUnitType() == MeasurementUnitType.Inch)
            { this.Size.SetUnitType(MeasurementUnitType.Meter); }
            
        }


    }
}
