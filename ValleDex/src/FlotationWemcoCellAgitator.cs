/*
 * Defines a diagram element for a Wemco flotation cell with an agitator. It sets the element's
 * default and added-to-diagram sizes in meters, keeps a Display-unit size switched to meters, and
 * writes and reads a fixed version stamp after the base class data. When the drawing selection is
 * Standard, it draws a vector symbol scaled to the bounding rectangle before the base drawing
 * runs. When a "Feed" connection point exists, it places the feed, tailings and concentrate points
 * at fixed offsets relative to the element height, or uses the block layout when DrawAsBlock is
 * set.
 */
using DorvoTec;

namespace ValleDex
{
    using System;
    using System.ComponentModel;
    using IxdaLio.DrariRix;
    using IxdaLio.DrariRix.Geometry2D;
    using IxdaLio.DrariRix.Library;
    using IxdaLio.DrariRix.Measurement;
    using IxdaLio.Serialization;
    using Rendering = IxdaLio.DrariRix.Rendering;
    /// <summary>
    /// Wemco flotation cell with agitator.
    /// </summary>
    [CustomElementType("FlotationWemcoCellAgitator", "Rowan", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class FlotationWemcoCellAgitator : FlotationBase
    {
         #region Constructor and Destructor
        /// <summary>
        /// Default Class Constructor.
        /// </summary>
        public FlotationWemcoCellAgitator()
        {
            // A new cell starts as a 1.5 m by 1.5 m square. DrawSymbol scales every vertex from
            // these dimensions, so changing the default changes the symbol's proportions.
            Size = new Size2D( new MeasurementUnit(1.5, MeasurementUnitType.Meter), new MeasurementUnit(1.5, MeasurementUnitType.Meter) );
        }

        /// <summary>
        /// Deserialization Constructor
        /// </summary>
        /// <param name="archive">Serialization archive.</param>
        [Description("Constructor.")]
        protected FlotationWemcoCellAgitator(StructuredDeserializationArchive archive) : base(archive)
        {
        }
        #endregion

        #region Cloning
        /// <summary>
        /// Clone all internal members (both child and non-child) 
        /// of the receiver to the shallowCopy BaseObject.
        /// </summary>
        /// <param name="shallowCopy">BaseObject.</param>
        /// <param name="resetNontransferableData">When true then
        /// when the receiver is being copied to another Document, the return value of
        /// the isTransferable method of the data member is used to determine if the data
        /// that the data member references should be copied to the other Document instead
        /// of just having the managed reference added to it. Objects that override the
        /// isTransferable method should also override this method.</param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // The class adds no fields of its own, so cloning only needs the base class's members.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        /// <param name="archive">Structured serialization archive.</param>
        /// <exception cref="RuleViolationFailureException">If the archive is null.</exception>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The version stamp is written after the base data. DeserializeObjectInfo must read it
            // at the same point with the same four numbers, so any change here must be made in
            // both methods.
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 7);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive">Structured deserializatoin archive.</param>
        /// <exception cref="RuleViolationFailureException">If the archive is null or the unit name in the archive doesn't
        /// match the Unit Name in the object or if the sequence of the field names in the archive does not match what
        /// is expected or if the version numbers in the archive don't match what is expected..</exception>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // This must match the numbers written in SerializeObjectInfo. Per the documented
            // contract, a mismatch in the archive raises RuleViolationFailureException.
            archive.ReadVersion(2, 0, 0, 7);
        }
        #endregion

        /// <summary>
        /// Draws the shape of this element.
        /// </summary>
        protected override void DrawShape(IRenderEngine engine)
        {
            // The embellishment symbol is drawn only for the Standard selection. base.DrawShape
            // runs afterward in every case, so whatever the base renders is painted over the
            // symbol.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }


       
        #region Drawing Routine Methods
        /// <summary>
        /// Called to draw the 2D embellishment symbol.
        /// </summary>
        /// <param name="engine">The rendering engine.</param>
        private void DrawSymbol(IRenderEngine engine)
        {
            // Every vertex is start plus a fraction of width or height, so the symbol stretches
            // with the bounding rectangle. With the default 1.5 m square, a fraction of 0.278 of
            // the height puts a point 0.417 m from start.Y.
            Point2D start = BoundingRectangle.Location;
            MeasurementUnit width = BoundingRectangle.Width;
            MeasurementUnit height = BoundingRectangle.Height;
            Point2D p0 = new Point2D();
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Point2D p3 = new Point2D();
            Point2D p4 = new Point2D();
            Point2D p5 = new Point2D();
            Point2D p6 = new Point2D();
            Point2D p7 = new Point2D();
            Point2D p8 = new Point2D();
            Point2D p9 = new Point2D();
            Point2D p10 = new Point2D();
            Point2D p11 = new Point2D();
            Point2D p12 = new Point2D();
            Point2D p13 = new Point2D();
            Point2D p14 = new Point2D();
            Point2D p15 = new Point2D();
            Point2D p16 = new Point2D();
            Point2D p17 = new Point2D();
            Point2D p18 = new Point2D();
            Point2D p19 = new Point2D();
            Point2D p20 = new Point2D();
            Point2D p21 = new Point2D();  
            Point2D p22 = new Point2D();
            Point2D p23 = new Point2D();
            Point2D p24 = new Point2D();
            Point2D p25 = new Point2D();
            Point2D p26 = new Point2D();
            Point2D p27 = new Point2D();
            Point2D p28 = new Point2D();
            Point2D p29 = new Point2D();
            Point2D p30 = new Point2D();
            Point2D p31 = new Point2D();
            Point2D p32 = new Point2D();
            Point2D p33 = new Point2D();
            Point2D p34 = new Point2D();
            Point2D p35 = new Point2D();
            Point2D p36 = new Point2D();
            Point2D p37 = new Point2D();
            Point2D p38 = new Point2D();
            Point2D p39 = new Point2D();
            Point2D p40 = new Point2D();
            Point2D p41 = new Point2D();
            
              
            // Points p0 to p3 form an open outline: the left side from 0.278 of the height down to
            // the full height, the full-height edge, and the right side back up to 0.278.
            p0.X = start.X;
            p0.Y = start.Y + height * 0.278;

            p1.X = start.X;
            p1.Y = start.Y + height;

            p2.X = start.X + width;
            p2.Y = start.Y + height;

            p3.X = start.X + width;
            p3.Y = start.Y + height * 0.278;

            // Points p4 to p6 make a two-segment path at 0.154 of the width. Points p7 to p9 make
            // a similar path at 0.846, starting at 0.75 of the height where the left one starts at
            // 0.639.
            p4.X = start.X;
            p4.Y = start.Y + height * 0.639;

            p5.X = start.X + width * 0.154;
            p5.Y = start.Y + height * 0.528;

            p6.X = start.X + width * 0.154;            
            p6.Y = start.Y + height * 0.333;

            p7.X = start.X + width;
            p7.Y = start.Y + height * 0.75;

            p8.X = start.X + width * 0.846;
            p8.Y = start.Y + height * 0.667;

            p9.X = start.X + width * 0.846;
            p9.Y = start.Y + height * 0.333;

            // Points p10 to p13 and p14 to p17 are mirror paths about the center. They use x =
            // 0.385 and 0.615, descend from 0.667 to 0.806 of the height, then angle out to x =
            // 0.154 and 0.846 at 0.944, and finish at the full height.
            p10.X = start.X + width * 0.385; 
            p10.Y = start.Y + height * 0.667;
            
            
            p11.X = start.X + width * 0.385;
            p11.Y = start.Y + height * 0.806;

            p12.X = start.X + width * 0.154;
            p12.Y = start.Y + height * 0.944;

            p13.X = start.X + width * 0.154;
            p13.Y = start.Y + height;

            p14.X = start.X + width * 0.615;
            p14.Y = start.Y + height * 0.667;

            p15.X = start.X + width * 0.615;
            p15.Y = start.Y + height * 0.806;

            p16.X = start.X + width * 0.846;
            p16.Y = start.Y + height * 0.944;

            p17.X = start.X + width * 0.846;
            p17.Y = start.Y + height;

            // Points p18 to p21 form a rectangle spanning 0.41 to 0.59 of the width and 0.667 to
            // 0.806 of the height. The blade loop below moves p18 and p21 to draw vertical strokes
            // inside this span.
            p18.X = start.X + width * 0.41;
            p18.Y = start.Y + height * 0.667;

            p19.X = start.X + width * 0.59;
            p19.Y = start.Y + height * 0.667;

            p20.X = start.X + width * 0.59;
            p20.Y = start.Y + height * 0.806;

            p21.X = start.X + width * 0.41; 
            p21.Y = start.Y + height * 0.806;

            // Points p22 to p25 form a rectangle on the start.Y edge, 0.423 to 0.577 of the width
            // and 0.111 of the height deep. The centerline from p26 (0.111) to p27 (0.8) starts at
            // its lower edge.
            p22.X = start.X + width * 0.423;
            p22.Y = start.Y;

            p23.X = start.X + width * 0.577;
            p23.Y = start.Y;

            p24.X = start.X + width * 0.577;
            p24.Y = start.Y + height * 0.111;

            p25.X = start.X + width * 0.423;
            p25.Y = start.Y + height * 0.111;

            p26.X = start.X + width * 0.5;
            p26.Y = start.Y + height * 0.111;

            p27.X = start.X + width * 0.5;
            p27.Y = start.Y + height * 0.8;

            // Points p28 to p31 form an open trapezoid from 0.278 of the height at x = 0.231 and
            // 0.769 down to 0.611 at x = 0.423 and 0.577.
            p28.X = start.X + width * 0.231;
            p28.Y = start.Y + height * 0.278;

            p29.X = start.X + width * 0.423;
            p29.Y = start.Y + height * 0.611;

            p30.X = start.X + width * 0.577;
            p30.Y = start.Y + height * 0.611;

            p31.X = start.X + width * 0.769;
            p31.Y = start.Y + height * 0.278;

            // Three close horizontal lines at 0.345, 0.357 and 0.369 of the height run from 0.154
            // of the width to 0.846, 0.83 and 0.83. Two short strokes at 0.382 follow.
            p32.X = start.X + width * 0.154;
            p32.Y = start.Y + height * 0.345;

            p33.X = start.X + width * 0.846;
            p33.Y = start.Y + height * 0.345;

            p34.X = start.X + width * 0.154;
            p34.Y = start.Y + height * 0.357;

            p35.X = start.X + width * 0.83;
            p35.Y = start.Y + height * 0.357;

            p36.X = start.X + width * 0.154;
            p36.Y = start.Y + height * 0.369;

            p37.X = start.X + width * 0.83;
            p37.Y = start.Y + height * 0.369;

            p38.X = start.X + width * 0.175;
            p38.Y = start.Y + height * 0.382;

            p39.X = start.X + width * 0.25;
            p39.Y = start.Y + height * 0.382;

            p40.X = start.X + width * 0.73;
            p40.Y = start.Y + height * 0.382;

            p41.X = start.X + width * 0.81;
            p41.Y = start.Y + height * 0.382;

            // Both arcs sweep 0 to 360 degrees inside a square whose side is the element height.
            // The second square is shifted right by 0.875 of the width.
            Arc arc1 = new Arc(new Rectangle2D(
                BoundingRectangle.Left, 
                BoundingRectangle.Top, 
                height, 
                height), 0, 360);

            Arc arc2 = new Arc(new Rectangle2D(
                BoundingRectangle.Left + width * 0.875, 
                BoundingRectangle.Top, 
                height, 
                height), 0, 360);


            // Line numbers skip values. Each polyspline below is built by appending lines whose
            // end point is the next line's start point.
            Line line1 = new Line(p0, p1);
            Line line2 = new Line(p1, p2);
            Line line3 = new Line(p2, p3);
           
            Line line5 = new Line(p4, p5);
            Line line6 = new Line(p5, p6);
                 
            Line line9 = new Line(p7, p8);
            Line line10 = new Line(p8, p9);

            Line line13 = new Line(p10, p11);
            Line line14 = new Line(p11, p12);
            Line line15 = new Line(p12, p13);
                       
            Line line18 = new Line(p14, p15);
            Line line19 = new Line(p15, p16);
            Line line20 = new Line(p16, p17);

            // line21 is a separate horizontal at 0.944 of the height joining the inner ends of the
            // two angled paths.
            Line line21 = new Line(p12, p16);

            Line line25 = new Line(p18, p19);
            Line line26 = new Line(p19, p20);
            Line line27 = new Line(p20, p21);
            Line line28 = new Line(p21, p18);

            Line line29 = new Line(p22, p23);
            Line line30 = new Line(p23, p24);
            Line line31 = new Line(p24, p25);
            Line line32 = new Line(p25, p22);

            Line line33 = new Line(p26, p27);

            Line line34 = new Line(p28, p29);
            Line line35 = new Line(p29, p30);
            Line line36 = new Line(p30, p31);

            Line line37 = new Line(p32, p33);
            Line line38 = new Line(p34, p35);
            Line line39 = new Line(p36, p37);

            Line line40 = new Line(p38, p39);
            Line line41 = new Line(p40, p41);
           

            // The outline p0 to p3 stays open at its top. The following fill call is given this
            // open figure.
            Polyspline polyline1 = new Polyspline();
            polyline1.AddToTail(line1);
            polyline1.AddToTail(line2);
            polyline1.AddToTail(line3);

            Polyspline polyline2 = new Polyspline();
            polyline2.AddToTail(line5);
            polyline2.AddToTail(line6);

            Polyspline polyline3 = new Polyspline();
            polyline3.AddToTail(line9);
            polyline3.AddToTail(line10);

            Polyspline polyline4 = new Polyspline();
            polyline4.AddToTail(line13);
            polyline4.AddToTail(line14);
            polyline4.AddToTail(line15);

            Polyspline polyline5 = new Polyspline();
            polyline5.AddToTail(line18);
            polyline5.AddToTail(line19);
            polyline5.AddToTail(line20);

            Polyspline polyline6 = new Polyspline();
            polyline6.AddToTail(line25);
            polyline6.AddToTail(line26);
            polyline6.AddToTail(line27);
            polyline6.AddToTail(line28);
            // CloseFigure adds the closing edge from p21 back to p18 so the rectangle can be
            // filled.
            polyline6.CloseFigure();

            Polyspline polyline7 = new Polyspline();
            polyline7.AddToTail(line29);
            polyline7.AddToTail(line30);
            polyline7.AddToTail(line31);
            polyline7.AddToTail(line32);
            polyline7.CloseFigure();

            Polyspline polyline8 = new Polyspline();
            polyline8.AddToTail(line34);
            polyline8.AddToTail(line35);
            polyline8.AddToTail(line36);
            

            // Each shape is filled before it is stroked, so its outline stays visible on top of
            // its fill. Shapes drawn later paint over the filled tank outline.
            Rendering.FillGeometryPrimitive(engine, polyline1);
            Rendering.DrawGeometryPrimitive(engine, polyline1);

            Rendering.DrawGeometryPrimitive(engine, polyline2);
            Rendering.DrawGeometryPrimitive(engine, polyline3);

            Rendering.DrawGeometryPrimitive(engine, polyline4);
            Rendering.DrawGeometryPrimitive(engine, polyline5);
            Rendering.DrawGeometryPrimitive(engine, line21);

            // The rectangle is filled and stroked after the tank, so it sits on top of the tank's
            // fill.
            Rendering.FillGeometryPrimitive(engine, polyline6);
            Rendering.DrawGeometryPrimitive(engine, polyline6);

            Rendering.FillGeometryPrimitive(engine, polyline7);
            Rendering.DrawGeometryPrimitive(engine, polyline7);
           
            Rendering.DrawGeometryPrimitive(engine, line37);
            Rendering.DrawGeometryPrimitive(engine, line38);
            Rendering.DrawGeometryPrimitive(engine, line39);

            // The trapezoid is filled after the three horizontal lines, so its fill covers any
            // parts of them that fall inside it. The centerline and the short strokes are drawn
            // afterward, on top.
            Rendering.FillGeometryPrimitive(engine, polyline8);
            Rendering.DrawGeometryPrimitive(engine, polyline8);

            Rendering.DrawGeometryPrimitive(engine, line33);
            Rendering.DrawGeometryPrimitive(engine, line40);
            Rendering.DrawGeometryPrimitive(engine, line41);

            // Blades.
            double value = 0;
            // The stroke count comes from the width's numeric value divided by 6, with steps of
            // 0.06 m. For a 1.5 m width the bound is 0.25, giving offsets 0, 0.06, 0.12, 0.18 and
            // 0.24, which is five strokes from 0.615 m to 0.855 m past start.X. The rectangle's
            // right edge is at 0.885 m.
            double loopValue = width.Value / 6f;
            for (value = 0; value < loopValue; value += 0.06)
            {
                // The offset is always built in meters, whatever unit the width carries.
                MeasurementUnit bladeOffset = new MeasurementUnit(value,MeasurementUnitType.Meter);
                // Only the X coordinates change between passes. Y is reset to the same 0.667 and
                // 0.806 fractions, so each stroke spans the rectangle's height.
                p18.X = start.X + width * 0.41 + bladeOffset;
                p18.Y = start.Y + height * 0.667;

               p21.X = start.X + width * 0.41 + bladeOffset;
               p21.Y = start.Y + height * 0.806;

                Line line24 = new Line(p21, p18);
                Rendering.DrawGeometryPrimitive(engine, line24);
            
            }
        }

        /// <summary>
        /// Called to draw the 2D embellishment symbol.
        /// </summary>
        /// <param name="engine">The rendering engine.</param>
        private void DrawLaunder(IRenderEngine engine)
        {
            // The vertices computed in order are start, (start.X + width, start.Y), (right edge,
            // 0.15 of the height), (mid-width, 0.25 of the height), (left edge, 0.15 of the
            // height) and start again. The result is a closed, filled figure. For a 1.5 m height
            // the side points sit 0.225 m down and the middle point sits 0.375 m down.
            Point2D start = BoundingRectangle.Location;
            MeasurementUnit height = BoundingRectangle.Bottom - BoundingRectangle.Top;
            MeasurementUnit width = BoundingRectangle.Right - BoundingRectangle.Left;
            Point2D p0 = new Point2D();
            Point2D p1 = new Point2D();
            Polyspline polyline = new Polyspline();
            Line line = new Line();

            p0.X = start.X;
            p0.Y = start.Y;

            p1.X = start.X + width;
            p1.Y = start.Y;
            line = new Line(p0,p1);
            polyline.AddToTail(line);
           
            // Each step reuses the previous vertex as the next segment's start before computing
            // the new p1.
            p0 = p1;

            p1.X = p0.X;
            p1.Y = p0.Y + 0.15 * height;
            line = new Line(p0,p1);
            polyline.AddToTail(line);
           
            p0 = p1;

            p1.X = start.X + width / 2f;
            p1.Y = start.Y + 0.25 * height;
            line = new Line(p0,p1);
            polyline.AddToTail(line);
            
            p0 = p1;
            p1.X = start.X;
            p1.Y = start.Y + 0.15 * height;
            line = new Line(p0,p1);
            polyline.AddToTail(line);
        
            p0 = p1;
            p1.X = start.X;
            p1.Y = start.Y;
            line = new Line(p0,p1);
            polyline.AddToTail(line);

            // Closing the figure before FillGeometryPrimitive makes the area bounded for the fill.
            // The stroke is drawn afterward so the border shows on top.
            polyline.CloseFigure();
            Rendering.FillGeometryPrimitive(engine, polyline);
            Rendering.DrawGeometryPrimitive(engine, polyline);
        }

        /// <summary>
        /// Called to draw the 2D embellishment symbol.
        /// </summary>
        /// <param name="engine">The rendering engine.</param>
        private void DrawShell(IRenderEngine engine)
        {
            Point2D start = BoundingRectangle.Location;
            MeasurementUnit height = BoundingRectangle.Bottom - BoundingRectangle.Top;
            MeasurementUnit width = BoundingRectangle.Right - BoundingRectangle.Left;
            // portWidth is 5 percent of the width, which is 0.075 m for a 1.5 m width. The outline
            // is inset by this amount on both sides.
            MeasurementUnit portWidth = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.05f;
            Point2D p0 = new Point2D();
            Point2D p1 = new Point2D();
            Polyspline polyline = new Polyspline();
            Line line = new Line();
            
            // The outline runs portWidth along the top edge, down the full height, across width
            // minus two port widths, back up the full height, and out another portWidth. Its
            // horizontal extent sums to the full width: 0.075 + 1.35 + 0.075 = 1.5 m.
            p0.X = start.X;
            p0.Y = start.Y;

            p1.X = start.X + portWidth;
            p1.Y = start.Y ;
            line = new Line(p0,p1);
            polyline.AddToTail(line);
            
            p0 = p1;
             p1.X = p0.X;
            p1.Y = p0.Y + height;
            line = new Line(p0,p1);
            polyline.AddToTail(line);
            
            p0 = p1;
            p1.X = p0.X + width - 2 * portWidth;
            p1.Y = p0.Y;
            line = new Line(p0,p1);
            polyline.AddToTail(line);
            
            p0 = p1;
            p1.X = p0.X;
            p1.Y = p0.Y - height;
            line = new Line(p0,p1);
            polyline.AddToTail(line);

            p0 = p1;
            p1.X = p0.X + portWidth;
            p1.Y = p0.Y;
            line = new Line(p0,p1);
            polyline.AddToTail(line);
            
            // The shell is only stroked, not filled, so shapes drawn earlier stay visible through
            // it.
            Rendering.DrawGeometryPrimitive(engine, polyline);
        }

        /// <summary>
        /// Called to draw the 2D embellishment symbol.
        /// </summary>
        /// <param name="engine">The rendering engine.</param>
        private void DrawSidePorts(IRenderEngine engine)
        {
            Point2D start = BoundingRectangle.Location;
            MeasurementUnit height = BoundingRectangle.Bottom - BoundingRectangle.Top;
            MeasurementUnit width = BoundingRectangle.Right - BoundingRectangle.Left;
            MeasurementUnit portWidth = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.05f;
            // zero is a zero-length meter value. Subtracting it from or adding it to a coordinate
            // leaves the coordinate unchanged.
            MeasurementUnit zero = new MeasurementUnit(0,MeasurementUnitType.Meter);
            Point2D p0 = new Point2D();
            Point2D p1 = new Point2D();
            Line line = new Line();

            // Top port.
            p0.X = start.X + width - portWidth;
            // The right-hand port is a horizontal stub at 0.9 of the height, from one port width
            // inside the right edge out to the edge. A vertical tick from 0.95 to 0.85 of the
            // height is drawn at its end.
            p0.Y = start.Y + height*.9;

            p1.X = start.X + width - zero;
            p1.Y = p0.Y;

            line = new Line(p0,p1);

            Rendering.DrawGeometryPrimitive(engine, line);

            p0.X = start.X + width - zero;
            p0.Y = start.Y + height*.95;

            p1.X = p0.X;
            p1.Y = start.Y + height*.85;
            
            line = new Line(p0,p1);
            Rendering.DrawGeometryPrimitive(engine, line);

            // This computes the same x and y values as the previous tick, without the zero term.
            p0.X = start.X + width;
            p0.Y = start.Y + height*.95;

            p1.X = p0.X;
            p1.Y = start.Y + height*.85;
            
            line = new Line(p0,p1);
            Rendering.DrawGeometryPrimitive(engine, line);

            // The left-hand port is a horizontal stub at 0.8 of the height, from one port width
            // inside the left edge to the edge. Vertical ticks from 0.85 to 0.75 of the height
            // follow at x = start.X.
            p0.X = start.X + portWidth;
            p0.Y = start.Y + height*0.8;

            p1.X = start.X + zero;
            p1.Y = p0.Y;
            
            line = new Line(p0,p1);
            Rendering.DrawGeometryPrimitive(engine, line);

            p0.X = start.X + zero;
            p0.Y = start.Y + height*0.85;

            p1.X = p0.X;
            p1.Y = start.Y + height*0.75;
            
            line = new Line(p0,p1);
            Rendering.DrawGeometryPrimitive(engine, line);

            p0.X = start.X;
            p0.Y = start.Y + height*0.85;

            p1.X = p0.X;
            p1.Y = start.Y + height*0.75;
            
            line = new Line(p0,p1);
            Rendering.DrawGeometryPrimitive(engine, line);

        }
        #endregion

        #region BaseObject Implementation
        /// <summary>
        /// Called after this element has been added to the specified
        /// diagram.
        /// </summary>
        /// <param name="document">Document.</param>
        protected override void OnAddToDiagram(Document document)
        {
            // The base runs first so the element is attached before its size and connection points
            // are adjusted.
            base.OnAddToDiagram(document);
            // An element still sized in Display units gets a 1 m by 1.5 m size, which differs from
            // the constructor's 1.5 m square. This runs before positioning because the
            // connection-point offsets are derived from the bounding rectangle's height.
            if(Size.GetUnitType() == MeasurementUnitType.Display)
            {
                Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Meter), new MeasurementUnit(1.5, MeasurementUnitType.Meter));
            }
            // Points are positioned before they are colored.
            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }
        #endregion
        #region ISupportsSizePosition Implementation
        /// <summary>
        /// Called when the bounding rectangle for this object has been changed.
        /// </summary>
        /// <remarks>As a consumer, don't call this directly, it's meant to be
        /// overridden by elements and geometries.</remarks>
        /// <param name="e">Args.</param>
        protected override  void OnSizePositionChanged(EventArgs e)
        {
            // After the base handles the change, a Display-unit size is switched to the Meter unit
            // type. This keeps the size in Meter units after each size or position change.
            base.OnSizePositionChanged(e);
            if(Size.GetUnitType() == MeasurementUnitType.Display)
            {
                Size.SetUnitType(MeasurementUnitType.Meter);
            }
        }
        #endregion
        #region ISupportsXmlProcessing Implementation
        /// <summary>
        /// Processes the Xml unit file.
        /// </summary>
        /// <param name="node">Xml Node.</param>
        /// <param name="doc">Xml Doc.</param>
        public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
        {
            // Unit XML processing is left entirely to the base class.
            base.XmlProcessUnit (node, doc);
        }
        #endregion

		#region Element Implementation
        /// <summary>
        /// Get the friendly Unit Process name.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Wemco Flotation Cell"; }
        }

        /// <summary>
        /// Get the friendly full Unit Process name.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Wemco Flotation Cell"; }
        }


        /// <summary>
        /// Get the short description used in the Unit Process name.
        /// </summary>
        [Browsable(false)]
        public override string EquipmentCode
        {
            // The equipment code is a fixed three-letter string.
            get { return "FTC"; }
        }

        /// <summary>
        /// Position connection points.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            // The whole layout is gated on a "Feed" point being present. Without it, no point is
            // repositioned, including "Tailings" and "Concentrate".
            if (ConnectionPoints.Contains("Feed"))
            {
                if (DrawAsBlock)
                {
                    // Block drawing uses the shared block layout and skips the offsets below.
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }
                // One offset value is reused for all three points. Each branch sets both X and Y
                // before assigning it, so no value carries over from an earlier branch.
                Point2D offset = new Point2D();
                MeasurementUnit height = BoundingRectangle.Height;

                if (ConnectionPoints.Contains("Feed"))
                {
                    // X is always zero because the width is multiplied by 0.0. Y is 0.3 of the
                    // height, which is 0.45 m for a 1.5 m height.
                    offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                    offset.Y = height*0.3d;
                    ConnectionPoints["Feed"].PositionType = ElementPointPositionType.RightCenter;
                    ConnectionPoints["Feed"].Offset = (Point2DExtended)(offset);
                }
                if (ConnectionPoints.Contains("Tailings"))
                {
                    offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                    // Tailings sit 0.4 of the height, 0.6 m for a 1.5 m height, from the right-top
                    // anchor. The point's product label is set each time points are repositioned.
                    offset.Y = height*0.4d;
                    ConnectionPoints["Tailings"].PositionType = ElementPointPositionType.RightTop;
                    ConnectionPoints["Tailings"].Offset = (Point2DExtended)(offset);
                    ConnectionPoints["Tailings"].Product = "Flotation Tailings";
                }

                if (ConnectionPoints.Contains("Concentrate"))
                {
                    // The negative offset of 0.75 of the height, minus 1.125 m for a 1.5 m height,
                    // moves the concentrate point from the left-bottom anchor toward the top. X is
                    // again zero.
                    offset.Y = -0.75*height;
                    offset.X = BoundingRectangle.Width*-0.0f;
                    ConnectionPoints["Concentrate"].PositionType = ElementPointPositionType.LeftBottom;
                    ConnectionPoints["Concentrate"].Offset = (Point2DExtended)(offset);
                    ConnectionPoints["Concentrate"].Product = "Flotation Concentrate";
                }
            }
        }
		#endregion       
		             
    }}
