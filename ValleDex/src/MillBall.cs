/*
 * Defines a ball-mill element for a process diagram. It supplies fixed display names and an
 * equipment code, writes a version marker after the base serialization, places its inlet and
 * outlet connection points when added to a diagram, and draws its symbol. Drawing starts in
 * DrawShape: in standard selection mode it calls DrawSymbol, which builds an outline from fixed
 * fractions of the bounding rectangle, and then the base class draws. DrawSymbol1 splits the
 * rectangle into a 126 by 55 unit grid, and its helpers paint the feed bin, feed stub, drum body,
 * discharge stub, flange and gear from the same origin and unit sizes. Helpers that tint sub-areas
 * switch the graphics style for a while and then restore the element's own Style.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

using DorvoTec;

namespace ValleDex
{
    [CustomElementType("MillBall", "Syterix", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    class MillBall : MillBase, IGradationCurves
    {
        #region constructors

        /// <summary>
        /// A new element starts 2 m by 2 m. Every drawing helper measures from BoundingRectangle,
        /// so the symbol scales with whatever size the element later takes.
        /// </summary>
        public MillBall()
        {
            Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Meter), new MeasurementUnit(2, MeasurementUnitType.Meter));
        }

        /// <summary>
        /// Sets no default size. The archive is handed straight to the base constructor, so state
        /// comes from there.
        /// </summary>
        [Description("Constructor.")]
        protected MillBall(StructuredDeserializationArchive archive) : base(archive)
        { }

        #endregion

        #region serialization and cloning

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The serialization archive.</param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The base data is written first and the version marker after it.
            // DeserializeObjectInfo reads in the same order, so the two methods must change
            // together.
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 8);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The deserialization archive.</param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // Must read the same four-part version that SerializeObjectInfo writes, at the same
            // position after the base data.
            archive.ReadVersion(2, 0, 0, 8);
        }

        /// <summary>
        /// Adds no state of its own to copy and only forwards to the base class.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        #endregion

        #region draw function

        /// <summary>
        /// Draws the block symbol.
        /// </summary>
        /// <param name="engine">Rendering engine.</param>
		protected override void DrawShape(IRenderEngine engine)
        {
            // The mill outline is added only for the standard selection. The base drawing runs in
            // every case and runs after the outline, so it paints on top.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol( engine );
            }
            base.DrawShape(engine);
        }

        private void DrawSymbol1(IRenderEngine engine)
        {
            // The top-right corner is computed but not used below; every part is placed from the
            // top-left corner.
            Point2D tl = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            Point2D tr = new Point2D(BoundingRectangle.Right, BoundingRectangle.Top);

            MeasurementUnit w = BoundingRectangle.Width;
            MeasurementUnit h = BoundingRectangle.Height;

            // One grid unit is 1/126 of the width and 1/55 of the height. With the default 2 m
            // width, one horizontal unit is about 15.9 mm. Later parts paint over earlier ones, so
            // the call order sets the overlap.
            MeasurementUnit w100 = w / 126;
            MeasurementUnit h100 = h / 55;

            DrawFeedbin(engine, tl, w100, h100);
            DrawFeed(engine, tl, w100, h100);
            DrawBody(engine, tl, w100, h100);
            DrawDischarge(engine, tl, w100, h100);
            DrawFlange(engine, tl, w100, h100);
            DrawGear(engine, tl, w100, h100);
        }

        private void DrawGear(IRenderEngine engine, Point2D tl, MeasurementUnit w100, MeasurementUnit h100)
        {
            MeasurementUnit w = BoundingRectangle.Width;
            // A strip from x 105 to 109 units, centred on y 25 with height 50, so it spans y 0 to
            // 50 units.
            Rectangle2D r = new Rectangle2D(
                tl.X + 105 * w100,
                tl.Y + 25 * h100 - h100 * 50 / 2,
                4 * w100,
                h100 * 50);

            Rendering.FillGeometryPrimitive(engine, r);
            Rendering.DrawGeometryPrimitive(engine, r);

            Point2D pfl = new Point2D();
            Point2D ptl = new Point2D();

            pfl.X = tl.X + 105 * w100;
            ptl.X = tl.X + 109 * w100;

            Line p = new Line();

            const int n = 24;
            // Each step is pi/24 radians, so the 24 lines sweep half a turn.
            const double step = 1.0 / n * Math.PI;

            for (int i = 0; i < n; ++i)
            {
                // a is -cos(i*pi/24), so the line height is 25 + 25*cos(i*pi/24) units. i=0 gives
                // 50 (bottom of the strip), i=12 gives 25 (middle) and i=23 gives about 0.2. Lines
                // crowd near both ends like teeth seen on a turning wheel. The loop stops before
                // i=24, so no line is drawn at exactly 0.
                double a = Math.Cos(i * step + Math.PI);
                pfl.Y = tl.Y + 25 * h100 - (a * 25 * h100);
                ptl.Y = pfl.Y;
                p = new Line(pfl, ptl);

                Rendering.DrawGeometryPrimitive(engine, p);
            }
        }

        private void DrawFlange(IRenderEngine engine, Point2D tl, MeasurementUnit w100, MeasurementUnit h100)
        {
            MeasurementUnit w = BoundingRectangle.Width;
            // Two 1.5-unit strips side by side, at x 39 and 40.5, each 40 units tall and centred
            // on y 25 (spanning 5 to 45). Together they cover x 39 to 42, just inside the body
            // edge at 39.
            Rectangle2D r = new Rectangle2D(
                tl.X + 39 * w100,
                tl.Y + 25 * h100 - h100 * 40 / 2,
                1.5 * w100,
                h100 * 40);

            Rendering.FillGeometryPrimitive(engine, r);
            Rendering.DrawGeometryPrimitive(engine, r);

            Rectangle2D r1 = new Rectangle2D(
                tl.X + 40.5 * w100,
                tl.Y + 25 * h100 - h100 * 40 / 2,
                1.5 * w100,
                h100 * 40);

            Rendering.FillGeometryPrimitive(engine, r1);
            Rendering.DrawGeometryPrimitive(engine, r1);
        }

        private void DrawDischarge(IRenderEngine engine, Point2D tl, MeasurementUnit w100, MeasurementUnit h100)
        {
            MeasurementUnit w = BoundingRectangle.Width;

            Line l = new Line();
            
            // The outlet stub runs from x 114 to 126, the right edge of the 126-unit grid. It is
            // 15 units tall and centred on y 25, so it spans 17.5 to 32.5, the same height as the
            // body's vertical ends.
            Rectangle2D r = new Rectangle2D(
                tl.X + 114 * w100,
                tl.Y + 25 * h100 - h100 * 15 / 2,
                12 * w100,
                h100 * 15);

            Rendering.FillGeometryPrimitive(engine, r);
            Rendering.DrawGeometryPrimitive(engine, r);
            
            // The upper part of a column from x 116 to 124. It starts at 25 - 12.5 = 12.5 units
            // and is 22 tall, ending at 34.5. Its area is filled with a left-to-right gradient.
            Rectangle2D r1 = new Rectangle2D(
                tl.X + 116 * w100,
                tl.Y + 25 * h100 - h100 * 25 / 2,
                8 * w100,
                h100 * 22);

            using (Style style = new Style())
            {

                // Copies the element's Style into the local style so that only the overridden
                // properties differ. The outline is made transparent, so this fill gets no border
                // of its own.
                Style.CopyValue( style );
                style.FillProperties.Type = FillType.Gradient;
                style.FillProperties.GradientType = GradientType.H;
                style.OutlineProperties.Color = Color.Transparent;
                style.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.01,MeasurementUnitType.Millimeter));
                style.FillProperties.Color = Color.White;
                style.FillProperties.EndColor = Color.LightGray;


                engine.Graphics.SetStyle(style);

                Rendering.FillGeometryPrimitive(engine, r1);
                // Puts the element's Style back before the local style is disposed. Without it,
                // later primitives would be drawn with the gradient.
                engine.Graphics.SetStyle(Style);

            }

            // The lower part of the column starts where the upper part ends (12.5 + 22 = 34.5) and
            // is 20 tall, ending at 54.5, just inside the 55-unit grid height. It gets a plain
            // light-gray fill.
            Rectangle2D r2 = new Rectangle2D(
                tl.X + 116 * w100,
                tl.Y + 25 * h100 - h100 * 25 / 2 + h100 * 22,
                8 * w100,
                h100 * 20);

            using (Style style = new Style())
            {

                Style.CopyValue(style);
                style.FillProperties.Type = FillType.Solid;
                style.OutlineProperties.Color = Color.Transparent;
                style.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.01, MeasurementUnitType.Millimeter));
                style.FillProperties.Color = Color.LightGray;
                style.FillProperties.EndColor = Color.LightGray;

                engine.Graphics.SetStyle(style);

                Rendering.FillGeometryPrimitive(engine, r2);
                engine.Graphics.SetStyle(Style);

            }

            // Spans both coloured parts (22 + 20 = 42 units tall). It is only outlined, with a
            // transparent fill, so a single border encloses the whole column.
            Rectangle2D r3 = new Rectangle2D(
                tl.X + 116 * w100,
                tl.Y + 25 * h100 - h100 * 25 / 2,
                8 * w100,
                h100 * 42);

            using (Style style = new Style())
            {

                Style.CopyValue(style);
                style.FillProperties.Type = FillType.Solid;
                style.FillProperties.Color = Color.Transparent;
                style.FillProperties.EndColor = Color.Transparent;

                engine.Graphics.SetStyle(style);

                Rendering.DrawGeometryPrimitive(engine, r3);
                engine.Graphics.SetStyle(Style);

            }

            
        }

        private void DrawBody(IRenderEngine engine, Point2D tl, MeasurementUnit w100, MeasurementUnit h100)
        {
            MeasurementUnit w = BoundingRectangle.Width;

            Point2D pfl = new Point2D();
            Point2D ptl = new Point2D();

            Line l = new Line();
            Polyspline p = new Polyspline();

            // The first step goes 5 units right and 10 up from (34, 17.5), the top of the feed
            // stub's right end.
            pfl.X = tl.X + 34 * w100;
            pfl.Y = tl.Y + 25 * h100 - (h100 * 15 / 2);
            ptl.X = pfl.X + 5 * w100;
            ptl.Y = pfl.Y - 10 * h100;

            l = new Line(pfl, ptl);
            p.AddToTail( l );

            pfl = ptl;

            // The top edge is 70 units long. The offsets add up to 34 + 5 + 70 + 5 = 114, where
            // the discharge stub begins, so the drum fits exactly between the two stubs.
            ptl.X = pfl.X + 70 * w100;
            ptl.Y = pfl.Y;

            l = new Line(pfl, ptl);
            p.AddToTail( l );

            pfl = ptl;

            ptl.X = pfl.X + 5 * w100;
            ptl.Y = pfl.Y + 10 * h100;

            l = new Line(pfl, ptl);
            p.AddToTail( l );

            pfl = ptl;

            // The right end is a 15-unit vertical edge, matching the 15-unit stub height so the
            // stub meets it flush.
            ptl.X = pfl.X;
            ptl.Y = pfl.Y + 15 * h100;

            l = new Line(pfl, ptl);
            p.AddToTail( l );

            pfl = ptl;

            // The bottom half mirrors the top: 5 left and 10 down, 70 left along the bottom, 5
            // left and 10 up, then up 15 units to the start point.
            ptl.X = pfl.X -5 * w100;
            ptl.Y = pfl.Y + 10 * h100;

            l = new Line(pfl, ptl);
            p.AddToTail( l );

            pfl = ptl;

            ptl.X = pfl.X - 70 * w100;
            ptl.Y = pfl.Y;

            l = new Line(pfl, ptl);
            p.AddToTail( l );

            pfl = ptl;

            ptl.X = pfl.X - 5 * w100;
            ptl.Y = pfl.Y - 10 * h100;

            l = new Line(pfl, ptl);
            p.AddToTail( l );

            pfl = ptl;

            ptl.X = pfl.X ;
            ptl.Y = pfl.Y - 15 * h100;

            l = new Line(pfl, ptl);
            p.AddToTail( l );

            // Closing the figure makes it a region that can be filled, giving an eight-sided drum.
            p.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, p);
            Rendering.DrawGeometryPrimitive(engine, p);

        }

        private void DrawFeed(IRenderEngine engine, Point2D tl, MeasurementUnit w100, MeasurementUnit h100)
        {
            MeasurementUnit w = BoundingRectangle.Width;

            Line l = new Line();
            
            // The inlet stub runs from x 22 to 34, 15 units tall and centred on y 25, so it ends
            // where the body outline begins.
            Rectangle2D r = new Rectangle2D(
                tl.X + 22 * w100,
                tl.Y + 25 * h100 - h100 * 15 / 2,
                12 * w100,
                h100 * 15);

            Rendering.FillGeometryPrimitive(engine, r);
            Rendering.DrawGeometryPrimitive(engine, r);

            // The same two-part column as the discharge stub, here at x 24 to 32: a gradient upper
            // part from 12.5 to 34.5 units over a light-gray lower part to 54.5.
            Rectangle2D r1 = new Rectangle2D(
                tl.X + 24 * w100,
                tl.Y + 25 * h100 - h100 * 25 / 2,
                8 * w100,
                h100 * 22);


            using (Style style = new Style())
            {

                Style.CopyValue(style);
                style.FillProperties.Type = FillType.Gradient;
                style.FillProperties.GradientType = GradientType.H;
                style.OutlineProperties.Color = Color.Transparent;
                style.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.01, MeasurementUnitType.Millimeter));
                style.FillProperties.Color = Color.White;
                style.FillProperties.EndColor = Color.LightGray;


                engine.Graphics.SetStyle(style);
                Rendering.FillGeometryPrimitive(engine, r1);
                // Puts the element's Style back so the next fills use the element's normal look.
                engine.Graphics.SetStyle(Style);

            }

            Rectangle2D r2 = new Rectangle2D(
                tl.X + 24 * w100,
                tl.Y + 25 * h100 - h100 * 25 / 2 + h100 * 22,
                8 * w100,
                h100 * 20);

            using (Style style = new Style())
            {

                Style.CopyValue(style);
                style.FillProperties.Type = FillType.Solid;
                style.OutlineProperties.Color = Color.Transparent;
                style.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.01, MeasurementUnitType.Millimeter));
                style.FillProperties.Color = Color.LightGray;
                style.FillProperties.EndColor = Color.LightGray;

                engine.Graphics.SetStyle(style);

                Rendering.FillGeometryPrimitive(engine, r2);
                engine.Graphics.SetStyle(Style);

            }

            Rectangle2D r3 = new Rectangle2D(
                tl.X + 24 * w100,
                tl.Y + 25 * h100 - h100 * 25 / 2,
                8 * w100,
                h100 * 42);

            using (Style style = new Style())
            {

                Style.CopyValue(style);
                style.FillProperties.Type = FillType.Solid;
                style.FillProperties.Color = Color.Transparent;
                style.FillProperties.EndColor = Color.Transparent;

                engine.Graphics.SetStyle(style);

                // Outline only over the full 42-unit column, giving a single border around both
                // coloured parts.
                Rendering.DrawGeometryPrimitive(engine, r3);
                engine.Graphics.SetStyle(Style);

            }
        }

        private void DrawFeedbin(IRenderEngine engine, Point2D tl, MeasurementUnit w100, MeasurementUnit h100)
        {
            MeasurementUnit w = BoundingRectangle.Width;

            Point2D pfl = new Point2D();
            Point2D ptl = new Point2D();

            Line l = new Line();

            // Top-left corner of a 24 by 8 unit bar at (10, 20).
            pfl = new Point2D(
                tl.X + 10 * w100,
                tl.Y + 20 * h100);
            
            TransformOperationQueue tooq = new TransformOperationQueue();
            
            Rectangle2D r = new Rectangle2D(
                pfl.X,
                pfl.Y,
                w100 * 24,
                h100 * 8);

            
            // The bar is rotated 45 degrees about its own centre, so it tilts in place rather than
            // swinging around the element's origin.
            tooq.Enqueue(new TransformRotate(new Angle(45, AngleUnitType.Degree), r.Center));
            
            // Transform is applied once for the fill and again for the outline, so both calls work
            // on the same rotated shape.
            Rendering.FillGeometryPrimitive(engine, r.Transform(tooq));
            Rendering.DrawGeometryPrimitive(engine, r.Transform(tooq));
            
            Polyspline p = new Polyspline();
            
            
            
            // The bin outline runs (0, 5) to (20, 5), down to (20, 20), diagonally to (12, 28),
            // left to (0, 28) and back up to (0, 5). It is drawn after the tilted bar, so it
            // paints over the part they share.
            pfl.X = tl.X;
            pfl.Y = tl.Y + 5 * h100;
            ptl.X = pfl.X + 20 * w100;
            ptl.Y = tl.Y + 5 * h100;

            l = new Line(pfl, ptl);
            p.AddToTail(l);

            pfl.X = ptl.X;
            pfl.Y = ptl.Y;
            ptl.X = pfl.X;
            ptl.Y = pfl.Y + 15 * h100;

            l = new Line(pfl, ptl);
            p.AddToTail(l);

            pfl.X = ptl.X;
            pfl.Y = ptl.Y;
            ptl.X = pfl.X - 8 * w100;
            ptl.Y = pfl.Y + 8 * h100;

            l = new Line(pfl, ptl);
            p.AddToTail(l);

            pfl.X = ptl.X;
            pfl.Y = ptl.Y;
            ptl.X = tl.X;
            ptl.Y = pfl.Y;

            l = new Line(pfl, ptl);
            p.AddToTail(l);

            pfl.X = ptl.X;
            pfl.Y = ptl.Y;
            ptl.X = tl.X;
            ptl.Y = tl.Y + 5 * h100;

            l = new Line(pfl, ptl);
            p.AddToTail(l);

            p.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, p);
            Rendering.DrawGeometryPrimitive(engine, p);
        }
        
        private void DrawSymbol(IRenderEngine engine)
        {
            // Corners and the midpoints of the left and right edges of the bounding rectangle.
            // Every vertex below is taken from these.
            Point2D tl = new Point2D();
			tl.Y = BoundingRectangle.Top;
			tl.X = BoundingRectangle.Left;
			Point2D tr = new Point2D();
			tr.Y = BoundingRectangle.Top;
			tr.X = BoundingRectangle.Right;
			Point2D bl = new Point2D();
			bl.Y = BoundingRectangle.Bottom;
			bl.X = BoundingRectangle.Left;
			Point2D br = new Point2D();
			br.Y = BoundingRectangle.Bottom;
			br.X = BoundingRectangle.Right;
			Point2D cr = new Point2D();
			cr.Y = BoundingRectangle.Center.Y;
			cr.X = BoundingRectangle.Right;
			Point2D cl = new Point2D();
			cl.Y = BoundingRectangle.Center.Y;
			cl.X = BoundingRectangle.Left;
			// ch and shw are fractions of the width and cv a fraction of the height. For the
			// default 2 m by 2 m: ch = 0.4 m, cv = 0.4 m, shw = 0.1 m.
			MeasurementUnit ch = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.2;
			MeasurementUnit cv = (BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.2;
			MeasurementUnit shw = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.05;
			
			// A stub shw wide and ch tall on the left edge, centred vertically. rectangleR is its
			// mirror on the right edge.
			Rectangle2D rectangleL = new Rectangle2D(  
				cl.X,
				cl.Y - ch / 2,
				shw, 
				ch
			);

			Rendering.FillRectangle(engine,  rectangleL );
            Rendering.DrawRectangle(engine,  rectangleL );

			Rectangle2D rectangleR = new Rectangle2D( 
				cr.X - shw , 
				cr.Y - ch / 2,
				shw,  
				ch);

			Rendering.FillRectangle(engine,  rectangleR );
            Rendering.DrawRectangle(engine,  rectangleR );

			// The outline starts at the top of the right stub's inner side and rises to the top
			// edge 2*shw in from the right corner. With the default size that is (right-0.1,
			// centre-0.2) to (right-0.2, top).
			Point2D line1P1 = new Point2D();
			Point2D line1P2 = new Point2D();
			line1P1.Y = cr.Y - ch / 2;
			line1P1.X = cr.X - shw;
			line1P2.Y = tr.Y;
			line1P2.X = tr.X - 2 * shw;
			Line line1 = new Line(line1P1 , line1P2);

			
			line1P1.Y = tr.Y;
			line1P1.X = tr.X-2*shw;
			line1P2.Y = tl.Y;
			line1P2.X = tl.X + 2 * shw;
			Line line2 = new Line(line1P1 , line1P2);

			line1P1.Y = tl.Y;
			line1P1.X = tl.X + 2 * shw;
			line1P2.Y = cl.Y - ch / 2;
			line1P2.X = cl.X + shw;
			Line line3 = new Line(line1P1 , line1P2);

			// This segment starts at the bottom of the left stub's inner side, ch below where
			// line3 ended, so the left side jumps across the stub's full height.
			line1P1.Y = cl.Y + ch / 2;
			line1P1.X = cl.X + shw;
			line1P2.Y = bl.Y;
			line1P2.X = bl.X + 2 * shw;
			Line line4 = new Line(line1P1 , line1P2);

			line1P1.Y = bl.Y;
			line1P1.X = bl.X + 2 * shw;
			line1P2.Y = bl.Y;
			line1P2.X = br.X - 2 * shw;
			Line line5 = new Line(line1P1 , line1P2);

			line1P1.Y = bl.Y;
			line1P1.X = br.X - 2 * shw;
			line1P2.Y = cr.Y + ch / 2;
			line1P2.X = br.X - shw;
			Line line6 = new Line(line1P1 , line1P2);

			// The last segment goes up the right stub's inner side to where line1 began, so the
			// right side has no gap.
			line1P1.Y = cr.Y + ch / 2;
			line1P1.X = br.X - shw;
			line1P2.Y = cr.Y - ch / 2;
			line1P2.X = br.X - shw;
			Line line7 = new Line(line1P1 , line1P2);


			Polyspline polyspline = new Polyspline();
			polyspline.AddToTail( line1 );
			polyspline.AddToTail( line2 );
			polyspline.AddToTail( line3 );
			polyspline.AddToTail( line4 );
			polyspline.AddToTail( line5 );
			polyspline.AddToTail( line6 );
			polyspline.AddToTail( line7 );

			polyspline.CloseFigure();

			Rendering.FillGeometryPrimitive(engine,  polyspline );
            Rendering.DrawGeometryPrimitive(engine,  polyspline );


			// A bar shw wide, 3*shw in from the right edge. It starts shw above the top, and its
			// height cv*5 + 2*shw equals the full height plus shw at each end. With the default
			// size it is 0.1 m wide and runs from top-0.1 to bottom+0.1.
			Rectangle2D rectangleL2 = new Rectangle2D(  
				cr.X - 3 * shw,
				tr.Y - shw,
				shw, 
				cv * 5 + 2 * shw
			);

			Rendering.FillRectangle(engine,  rectangleL2 );
            Rendering.DrawRectangle(engine,  rectangleL2 );
        }

        #endregion

        #region [Element Members]

        protected override void OnAddToDiagram(Document document)
        {
            // The base class runs first and the connection points are placed afterwards.
            base.OnAddToDiagram(document);

            PositionConnectionPoints();
            ColorAllConnectionPoints();

            // The equipment tag is set to bottom centre each time the element is added to a
            // diagram.
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
        }

        #endregion

        #region [Element Properties]

        /// <summary>
        /// Gets the process name
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Ball Mill"; }
        }

        /// <summary>
        /// Gets the full process name
        /// </summary>
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Ball Mill"; }
        }
        
        /// <summary>
        /// Gets the equipment code -- this is a constant value and cannot change from class to class
        /// </summary>
        [Browsable(false)]
        public override string EquipmentCode
        {
            // The fixed code for this element type.
            get { return "MLB"; }
        }
        #endregion

        #region [EquipmentBase Members]

        protected override void PositionConnectionPoints()
        {
            // Nothing is placed unless an "Inlet" point exists. In that case the outlet is left as
            // it is as well.
            if (ConnectionPoints.Contains("Inlet"))
            {
                // In block mode, placement is handed off entirely and the offsets below are
                // skipped.
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }
                Point2D offset = new Point2D();

                if (ConnectionPoints.Contains("Inlet"))
                {
                    // The inlet is 5/125 of the width along the edge. With the 2 m default that is
                    // 0.08 m. Top minus Top makes the Y offset zero.
                    offset.X = BoundingRectangle.Width / 125 * 5;
                    offset.Y = BoundingRectangle.Top - BoundingRectangle.Top;

                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.InnerSide;
                    ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
                    
                }

                if (ConnectionPoints.Contains("Outlet"))
                {
                    // Both parts work out to zero, so the outlet sits at its OuterProximal anchor
                    // with no offset.
                    offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * (0.0 / 1.0);
                    offset.Y = (BoundingRectangle.Height / 55) * 0;

                    ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.OuterProximal;
                    ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);
                    // The outlet is labelled with this product name each time points are placed.
                    ConnectionPoints["Outlet"].Product = "Mill Product";
                }
            }
        }

        #endregion
    }
}
