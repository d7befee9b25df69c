/*
 * Represents a single-deck vibrating screen as a diagram element. A new instance is 2 m by 1.2 m
 * with one screen deck, and persistence adds a version marker after the base data. When the
 * drawing selection is Standard, DrawShape has DrawSymbol split the bounding rectangle into 100
 * width units (d) and 60 height units (s). It then draws the top, vibrator, undersize chute, body,
 * deck and spray in that order, each later part painting over the earlier ones. OnAddToDiagram
 * renames the Outlet point to Undersize and then places the connection points at fixed fractions
 * of the same rectangle. XmlProcessUnitResults copies the oversize moisture and oversize fraction
 * from a results node into the element.
 */
namespace ValleDex
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using IxdaLio.DrariRix;
    using IxdaLio.DrariRix.Geometry2D;
    using IxdaLio.DrariRix.Library;
    using IxdaLio.DrariRix.Measurement;
    using IxdaLio.Serialization;
    using DorvoTec;
    using Point2D = IxdaLio.DrariRix.Geometry2D.Point2D;

    /// <summary>
    /// Screen with a single screen deck.
    /// </summary>
    [CustomElementType("ScreenVibratingSingle", "Jordan", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class ScreenVibratingSingle : ScreenMultiDeckBase, IScreenDecks, IScreen, IXmlProcessUnitResults
    {
        #region Constructor  

        /// <summary>
        /// Initializes a new instance of the <see cref="ScreenVibratingSingle" /> class.
        /// </summary>
        public ScreenVibratingSingle()
        {
            // With this default size the drawing units come out square: d = 2 m / 100 = 20 mm and
            // s = 1.2 m / 60 = 20 mm.
            this.Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Meter), new MeasurementUnit(1.2, MeasurementUnitType.Meter));
            this.Behavior.Protection = Protection.All;

            // Set one screen by default
            ScreenDeck screenDeck = new ScreenDeck();
            // Only the parameterless constructor adds this deck; the archive constructor adds none
            // here, so a loaded element has whatever decks its base restores.
            this.ScreenDecks.Add(screenDeck);
        }

        #endregion

        #region Persistence

        /// <summary>
        /// Initializes a new instance of the <see cref="ScreenVibratingSingle"/> class.
        /// </summary>
        /// <param name="archive">The archive.</param>
        [Description("Constructor.")]
        protected ScreenVibratingSingle(StructuredDeserializationArchive archive)
          : base(archive)
        {
        }

        /// <inheritdoc/>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // Written after the base data; DeserializeObjectInfo must read the same version, in
            // the same order, for the archive to line up.
            archive.WriteVersion(2, 0, 0, 1);
        }

        /// <inheritdoc/>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 1);
        }
        #endregion

        /// <summary>
        /// Clones the internals.
        /// </summary>
        /// <param name="shallowCopy">The shallow copy.</param>
        /// <param name="resetNontransferableData">if set to <c>true</c> [reset nontransferable data].</param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
            // The assignments below cast the copy to this type, so they run only when the copy
            // really is a ScreenVibratingSingle. Model is assigned directly, while the two
            // ValueAndPercentage values go through Clone; a Clone result that is not a
            // ValueAndPercentage would leave null through the as cast.
            if (!(shallowCopy is ScreenVibratingSingle))
            {
                return;
            }

            (shallowCopy as ScreenVibratingSingle).Model = this.Model;
            (shallowCopy as ScreenVibratingSingle).MoistureInOversize = this.MoistureInOversize.Clone() as ValueAndPercentage;
            (shallowCopy as ScreenVibratingSingle).Oversize = this.Oversize.Clone() as ValueAndPercentage;
        }

        /// <inheritdoc/>
        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is drawn only for the Standard selection. base.DrawShape runs in every
            // case after it, so whatever the base draws lies over the symbol.
            if (this.DrawingSelection == eDrawingSelection.Standard)
            {
                this.DrawSymbol(engine);
            }

            base.DrawShape(engine);
        }
        
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D tl = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
            Point2D tr = new Point2D(this.BoundingRectangle.Right, this.BoundingRectangle.Top);
            MeasurementUnit width = this.BoundingRectangle.Width;
            MeasurementUnit height = this.BoundingRectangle.Height;

            // Every part position below is written as a multiple of d (hundredths of the width) or
            // s (sixtieths of the height), so the symbol stretches with the element; 60 * s
            // reaches the bottom edge and 100 * d the right edge.
            MeasurementUnit d = width / 100;
            MeasurementUnit s = height / 60;

            using (Style style = new Style())
            {
                // Starting from the element's style keeps its colours, so only the 0.75 mm outline
                // weight differs for the three parts drawn in this block.
                this.Style.CopyValue(style);
                MeasurementUnit lwt = new MeasurementUnit(0.75, MeasurementUnitType.Millimeter);
                style.OutlineProperties.Weight = new LineWeight(lwt);
                engine.Graphics.SetStyle(style);
                // Top
                this.DrawTop(engine, tl, tr, d, s);

                // Draw the part of the vibrator that is on top of the screen
                this.DrawVibrator(engine, tl, tr, d, s);

                // Draw the undersize chute on top of the screen
                this.DrawUndersizeChute(engine, tl, tr, d, s);

                // The engine is set back to the element's style before this temporary style is
                // disposed, so DrawBody draws with the element's own outline.
                engine.Graphics.SetStyle(this.Style);
            }

            // Draw the body of the screen
            this.DrawBody(engine, tl, tr, d, s);

            using (Style style = new Style())
            {
                this.Style.CopyValue(style);
                // The deck line alone is drawn dashed in dark gray; the style is reset right after
                // it.
                style.OutlineProperties.DashStyle = LineDashStyle.Dash;
                style.OutlineProperties.Color = Color.DarkGray;
                engine.Graphics.SetStyle(style);
                // Screen Deck
                this.DrawScreenDeck(engine, tl, tr, d, s);

                engine.Graphics.SetStyle(this.Style);
            }

            // The spray is drawn last, with styles of its own, so it lies over the body and the
            // deck.
            this.DrawSpray(engine, tl, tr, d, s);
        }

        private void DrawSpray(IRenderEngine engine, Point2D tl, Point2D tr, MeasurementUnit d, MeasurementUnit s)
        {
            TransformOperationQueue tq = new TransformOperationQueue();

            // Every spray primitive below goes through this one translation. With the default size
            // the two numbers passed are 20 / 10 * 15 = 30 and 20 / 10 * 10 = 20, tagged as Meter.
            tq.Enqueue(new TransformTranslate(new Point2D((d.Millimeter / 10 * 15), (s.Millimeter / 10 * 10), MeasurementUnitType.Meter)));

            Point2D p1 = new Point2D(), p2 = new Point2D();
            Line line = new Line();
            using (Style style = new Style())
            {
                // Unlike DrawSymbol, this style starts fresh rather than from the element's style;
                // only the 0.35 mm weight is set, and the rest are Style defaults.
                MeasurementUnit lwt = new MeasurementUnit(0.35, MeasurementUnitType.Millimeter);
                style.OutlineProperties.Weight = new LineWeight(lwt);
                engine.Graphics.SetStyle(style);
                p1.X = tl.X;
                p1.Y = tl.Y;
                // The arc's bounding square is 4d on each side with its corner at tl. Its bottom
                // centre, (2d, 4d) from tl, is where all three spray lines start.
                Arc a = new Arc(new Rectangle2D(p1.X, p1.Y, 4 * d, 4 * d), 180, 180 + 180);
                Rendering.DrawGeometryPrimitive(engine, a.Transform(tq));

                // Restores the element's style before the dash-dot block sets its own.
                engine.Graphics.SetStyle(this.Style);
            }

            using (Style style = new Style())
            {
                MeasurementUnit lwt = new MeasurementUnit(0.35, MeasurementUnitType.Millimeter);
                style.OutlineProperties.Weight = new LineWeight(lwt);
                style.OutlineProperties.DashStyle = LineDashStyle.DashDot;

                engine.Graphics.SetStyle(style);

                // Three dash-dot lines fan out from (2d, 4d): one goes straight down 6d, and two
                // go 2.75d to either side and 4.5d down.
                p1.X = tl.X + (2 * d);
                p1.Y = tl.Y + (4 * d);
                p2.X = p1.X;
                p2.Y = p1.Y + (6 * d);
                line = new Line(p1, p2);
                Rendering.DrawGeometryPrimitive(engine, line.Transform(tq));

                p1.X = tl.X + (2 * d);
                p1.Y = tl.Y + (4 * d);
                p2.X = p1.X - (2.75 * d);
                p2.Y = p1.Y + (4.5 * d);
                line = new Line(p1, p2);
                Rendering.DrawGeometryPrimitive(engine, line.Transform(tq));

                p1.X = tl.X + (2 * d);
                p1.Y = tl.Y + (4 * d);
                p2.X = p1.X + (2.75 * d);
                p2.Y = p1.Y + (4.5 * d);
                line = new Line(p1, p2);
                Rendering.DrawGeometryPrimitive(engine, line.Transform(tq));

                engine.Graphics.SetStyle(this.Style);
            }
        }
        private void DrawVibrator(IRenderEngine engine, Point2D tl, Point2D tr, MeasurementUnit d, MeasurementUnit s)
        {
            // The vibrator outline is a stadium 10d tall spanning 68d to 88d from the left edge.
            // It is sized only in d, so its proportions follow the width, not the height.
            Polyspline p = new Polyspline();

            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();

            p1.X = tl.X + (68 * d);
            p1.Y = tl.Y;
            // The first arc sits in the square from 68d to 78d, with its centre at (73d, 5d); the
            // next line starts 5d right of 68d, at that centre's x.
            Arc a = new Arc(new Rectangle2D(p1.X, p1.Y, 10 * d, 10 * d), 90, 90 + 90);
            p.AddToTail(a);

            p1.X = p1.X + (5 * d);
            p1.Y = p1.Y;
            p2.X = p1.X + (10 * d);
            p2.Y = p1.Y;
            Line l = new Line(p1, p2);
            p.AddToTail(l);

            // p2.X is 83d here, so the second arc's square runs from 78d to 88d with its centre at
            // (83d, 5d); the bottom line then runs back from (83d, 10d) to (73d, 10d).
            p1.X = p2.X - (5 * d);
            p1.Y = p2.Y;
            Arc b = new Arc(new Rectangle2D(p1.X, p1.Y, 10 * d, 10 * d), -90, 180);
            p.AddToTail(b);

            p1.X = p2.X;
            p1.Y = p2.Y + (10 * d);
            p2.X = p1.X - (10 * d);
            p2.Y = p1.Y;
            l = new Line(p1, p2);
            p.AddToTail(l);

            p1.X = tl.X + (72 * d);
            p1.Y = tl.Y + (10 * d);
            // Two bars hang from the stadium's bottom edge: r1 is 3d wide and 60d long at 72d, and
            // r2 is 3d wide and 50d long at 80d.
            Rectangle2D r1 = new Rectangle2D(p1.X, p1.Y, 3 * d, 60 * d);

            p1.X = tl.X + (80 * d);
            p1.Y = tl.Y + (10 * d);
            Rectangle2D r2 = new Rectangle2D(p1.X, p1.Y, 3 * d, 50 * d);


            // The pivot is (75.5d, 5d), on the stadium's horizontal centre line.
            p1.X = tl.X + (68 * d) + (7.5 * d);
            p1.Y = tl.Y + (5 * d);

            TransformOperationQueue tq = new TransformOperationQueue();
            // The rotation of -34 + 90 = 56 degrees comes first and the shift second, so the shift
            // is not turned by the rotation.
            tq.Enqueue(new TransformRotate(new Angle(-34 + 90, AngleUnitType.Degree), p1));
            tq.Enqueue(new TransformTranslate(new Point2D(d.Millimeter / 10 * -2, (s.Millimeter / 10 * 4), MeasurementUnitType.Meter)));

            // Each shape is filled and then outlined so its edge stays visible. The stadium is
            // done last so it covers the upper ends of both bars.
            Rendering.FillGeometryPrimitive(engine, r1.Transform(tq));
            Rendering.DrawGeometryPrimitive(engine, r1.Transform(tq));

            Rendering.FillGeometryPrimitive(engine, r2.Transform(tq));
            Rendering.DrawGeometryPrimitive(engine, r2.Transform(tq));

            Rendering.FillGeometryPrimitive(engine, p.Transform(tq));
            Rendering.DrawGeometryPrimitive(engine, p.Transform(tq));
        }

        private void DrawTop(IRenderEngine engine, Point2D tl, Point2D tr, MeasurementUnit d, MeasurementUnit s)
        {
            Point2D p1 = new Point2D(), p2 = new Point2D();
            // An open five-segment chain: (0, 28s), (5d, 28s), (64d, 5s), (80d, 28s), (100d, 33s)
            // and (100d, 48s).
            Polyspline p = new Polyspline();
            Line line = new Line();

            // Base and support
            p1.X = tl.X;
            p1.Y = tl.Y + (28 * s);

            p2.X = tl.X + (5 * d);
            p2.Y = p1.Y;

            line = new Line(p1, p2);
            p.AddToTail(line);

            // The chain needs p1 to keep the previous end point after p2 is changed; this depends
            // on Point2D assignment copying the value.
            p1 = p2;
            p2.X = tl.X + (64 * d);
            p2.Y = tl.Y + (5 * s);

            line = new Line(p1, p2);
            p.AddToTail(line);

            p1 = p2;
            p2.X = p1.X + (16 * d);
            p2.Y = p1.Y + (23 * s);

            line = new Line(p1, p2);
            p.AddToTail(line);

            p1 = p2;
            p2.X = tl.X + (100 * d);
            p2.Y = tl.Y + (33 * s);

            line = new Line(p1, p2);
            p.AddToTail(line);

            p1 = p2;
            p2.X = p1.X;
            p2.Y = p1.Y + (15 * s);

            line = new Line(p1, p2);
            p.AddToTail(line);

            Rendering.FillGeometryPrimitive(engine, p);
            Rendering.DrawGeometryPrimitive(engine, p);
        }

        private void DrawScreenDeck(IRenderEngine engine, Point2D tl, Point2D tr, MeasurementUnit d, MeasurementUnit s)
        {
            Point2D p1 = new Point2D(), p2 = new Point2D();
            Line line = new Line();

            p1.X = tl.X + (0 * d);
            // One line from (0, 32s) to (90d, 40s). It starts at the body's left-edge point (0,
            // 32s) and runs 8s above the body's lower edge, which goes from (0, 40s) to (90d,
            // 48s).
            p1.Y = tl.Y + (32 * s);

            p2.X = tl.X + (90 * d);
            p2.Y = tl.Y + (40 * s);

            line = new Line(p1, p2);
            Rendering.FillGeometryPrimitive(engine, line);
            Rendering.DrawGeometryPrimitive(engine, line);
        }

        private void DrawBody(IRenderEngine engine, Point2D tl, Point2D tr, MeasurementUnit d, MeasurementUnit s)
        {
            Point2D p1 = new Point2D(), p2 = new Point2D();
            Line line = new Line();
            // A closed outline: (0, 40s) to (90d, 48s), up 12s to (90d, 36s), across to (0, 28s),
            // then down the left edge in two steps through (0, 32s), where the deck line starts.
            Polyspline p = new Polyspline();

            // Base left
            p1.X = tl.X + (0 * d);
            p1.Y = tl.Y + (40 * s);

            p2.X = tl.X + (90 * d);
            p2.Y = tl.Y + (48 * s);
            line = new Line(p1, p2);
            p.AddToTail(line);

            p1 = p2;
            p2.X = p1.X;
            p2.Y = p1.Y - (12 * s);
            line = new Line(p1, p2);
            p.AddToTail(line);

            p1 = p2;
            p2.X = tl.X;
            p2.Y = tl.Y + (28 * s);
            line = new Line(p1, p2);
            p.AddToTail(line);

            // Base support top
            p1 = p2;
            p2.X = tl.X + (0 * d);
            p2.Y = tl.Y + (32 * s);
            line = new Line(p1, p2);
            p.AddToTail(line);

            p1 = p2;
            p2.X = tl.X + (0 * d);
            p2.Y = tl.Y + (40 * s);
            line = new Line(p1, p2);
            p.AddToTail(line);
            // Closing makes the figure end where it began, at (0, 40s), so the fill covers the
            // whole outline.
            p.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, p);
            Rendering.DrawGeometryPrimitive(engine, p);
        }

        private void DrawUndersizeChute(IRenderEngine engine, Point2D tl, Point2D tr, MeasurementUnit d, MeasurementUnit s)
        {
            Point2D p1 = new Point2D(), p2 = new Point2D();
            Line line = new Line();
            // A closed outline: (0, 40s), (60d, 60s), (72d, 60s), (90d, 48s) and back to (0, 40s).
            // Its top edge is the body's lower edge, and the body, drawn later, covers it.
            Polyspline p = new Polyspline();

            p1.X = tl.X + (0 * d);
            p1.Y = tl.Y + (40 * s);

            p2.X = tl.X + (60 * d);
            p2.Y = tl.Y + (60 * s);
            line = new Line(p1, p2);
            p.AddToTail(line);

            p1 = p2;
            p2.X = p1.X + (12 * d);
            // 60 * s is the bottom edge, so this 12d flat stretch from 60d to 72d is where the
            // Undersize point lands, at 66.7d.
            p2.Y = tl.Y + (60 * s);
            line = new Line(p1, p2);
            p.AddToTail(line);

            p1 = p2;
            p2.X = p1.X + (18 * d);
            p2.Y = p1.Y - (12 * s);
            line = new Line(p1, p2);
            p.AddToTail(line);

            p1 = p2;
            // p1.X is 90d, so this returns to the left edge at 0.
            p2.X = p1.X - (90 * d);
            p2.Y = tl.Y + (40 * s);
            line = new Line(p1, p2);
            p.AddToTail(line);
            p.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, p);
            Rendering.DrawGeometryPrimitive(engine, p);
        }

        /// <summary>
        /// An alternative symbol in plain fractions of the width and height: a closed five-sided
        /// outline plus a dash-dot line across it at a quarter of the height.
        /// </summary>
        private void DrawSymbol1(IRenderEngine engine)
        {
            Point2D tl = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
            MeasurementUnit width = this.BoundingRectangle.Width;
            MeasurementUnit height = this.BoundingRectangle.Height;

            Point2D p1 = new Point2D(), p2 = new Point2D(), p3 = new Point2D(), p4 = new Point2D(), p5 = new Point2D();

            p1.X = tl.X;
            p1.Y = tl.Y;
            p2.X = tl.X + width;
            p2.Y = tl.Y;
            p3.X = tl.X + width;
            p3.Y = tl.Y + (height * 0.25);
            // The lowest point is at 0.667 of the width on the bottom edge, the same fraction used
            // for the Outlet and Undersize offsets.
            p4.X = tl.X + (width * 0.667);
            p4.Y = tl.Y + height;
            p5.X = tl.X;
            p5.Y = tl.Y + (height * 0.25);

            Line l1 = new Line(p1, p2);
            Line l2 = new Line(p2, p3);
            Line l3 = new Line(p3, p4);
            Line l4 = new Line(p4, p5);
            Line l5 = new Line(p5, p1);
            // l6 joins p5 and p3 at a quarter of the height but is not added to the outline; it is
            // drawn on its own, dash-dotted, after the fill.
            Line l6 = new Line(p5, p3);

            Polyspline p = new Polyspline();
            p.AddToTail(l1);
            p.AddToTail(l2);
            p.AddToTail(l3);
            p.AddToTail(l4);
            p.AddToTail(l5);
            p.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, p);
            Rendering.DrawGeometryPrimitive(engine, p);

            using (Style style = new Style())
            {
                style.OutlineProperties = this.Style.OutlineProperties;
                style.OutlineProperties.DashStyle = LineDashStyle.DashDot;
                engine.Graphics.SetStyle(style);
                Rendering.DrawGeometryPrimitive(engine, l6);
                engine.Graphics.SetStyle(this.Style);
            }
        }

        /// <summary>
        /// Add element to diagram
        /// </summary>
        /// <param name="document">document</param>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            // The rename must come before PositionConnectionPoints so the point gets the Undersize
            // block's offset and product; colouring runs last, on the final set of points.
            this.ReplaceConnectionPointName("Outlet", "Undersize");
            this.PositionConnectionPoints();
            this.ColorAllConnectionPoints();
        }

        /// <summary>
        /// Gets a string representing the friendly process name.
        /// </summary>
        /// <value>The friendly process name.</value>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Screen"; }
        }

        /// <summary>
        /// Gets a string representing the friendly full process name.
        /// </summary>
        /// <value>The friendly full process name.</value>
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Screen"; }
        }

        /// <summary>
        /// Gets a string representing the equipment code.
        /// </summary>
        /// <value>The equipment code.</value>
        [Browsable(false)]
        public override string EquipmentCode
        {
            // Fixed code shared by every instance of this element.
            get { return "SCN"; }
        }

        /// <inheritdoc/>
        protected override void PositionConnectionPoints()
        {
            // Nothing is moved or removed unless an Inlet point exists. The Wash point is removed
            // before the block-mode check, so block mode loses it too; Wash Water is a different
            // name and is kept.
            if (this.ConnectionPoints.Contains("Inlet"))
            {
                if (this.ConnectionPoints.Contains("Wash"))
                {
                    this.ConnectionPoints.Remove(this.ConnectionPoints["Wash"]);
                }

                if (this.DrawAsBlock)
                {
                    this.PositionConnectionPointsDrawAsABlock();
                    return;
                }

                // This one offset is reused for every point, and each block sets both X and Y
                // before assigning it, so no values carry over between points.
                Point2D offset = new Point2D();
                if (this.ConnectionPoints.Contains("Inlet"))
                {
                    offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0;
                    // With the default 1.2 m height this is 1.2 / 60 * 26 = 0.52 m down, with X at
                    // 0.
                    offset.Y = (this.BoundingRectangle.Height / 60) * 26;
                    this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Absolute;
                    this.ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
                }

                if (this.ConnectionPoints.Contains("Outlet"))
                {
                    offset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.667;
                    // -(Top - Bottom) is Bottom minus Top, the full height in this drawing's
                    // downward y direction. With the default size the point sits at (1.334 m, 1.2
                    // m), the bottom edge at 0.667 of the width.
                    offset.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 1d;
                    this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Absolute;
                    this.ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);
                    this.ConnectionPoints["Outlet"].Product = "Vibrating Screen Undersize";
                }

                if (this.ConnectionPoints.Contains("Undersize"))
                {
                    // Same place and product as Outlet; after the rename in OnAddToDiagram, this
                    // block is the one that applies.
                    offset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.667;
                    offset.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 1d;
                    this.ConnectionPoints["Undersize"].PositionType = ElementPointPositionType.Absolute;
                    this.ConnectionPoints["Undersize"].Offset = (Point2DExtended)(offset);
                    this.ConnectionPoints["Undersize"].Product = "Vibrating Screen Undersize";
                }

                if (this.ConnectionPoints.Contains("Oversize"))
                {
                    offset.X = -(this.BoundingRectangle.Width / 100) * 5;
                    offset.Y = (this.BoundingRectangle.Height / 60) * 50;
                    // Unlike the other points, Oversize uses the DesignAttachPoint position type.
                    // With the default size its offset is -5d = -0.1 m and 50s = 1.0 m.
                    this.ConnectionPoints["Oversize"].PositionType = ElementPointPositionType.DesignAttachPoint;
                    this.ConnectionPoints["Oversize"].Offset = (Point2DExtended)(offset);
                    this.ConnectionPoints["Oversize"].Product = "Vibrating Screen Oversize";
                }

                if (this.ConnectionPoints.Contains("Wash Water"))
                {
                    offset.X = (this.BoundingRectangle.Width / 100) * 17;
                    // With the default size this is 17d = 0.34 m across and 10s = 0.2 m down.
                    offset.Y = (this.BoundingRectangle.Height / 60) * 10;
                    this.ConnectionPoints["Wash Water"].PositionType = ElementPointPositionType.Absolute;
                    this.ConnectionPoints["Wash Water"].Offset = (Point2DExtended)(offset);
                }
            }
        }

        /// <summary>
        /// writes results to a xml node
        /// </summary>
        /// <param name="node">the node to write to</param>
        /// <param name="doc">the xml document</param>
        public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
        }

        /// <inheritdoc/>
        protected override void OnMouseHover(DiagramMouseEventArgs e)
        {
            base.OnMouseHover(e);
        }

        /// <summary>
        /// Populate results node
        /// </summary>
        /// <param name="nodeP">results node - Screen/ScreenEquipment/OutputList</param>
        public override void XmlProcessUnitResults(System.Xml.XmlNode nodeP)
        {
            // The base fills its part first; this override then only reads the node's
            // ParameterList.
            base.XmlProcessUnitResults(nodeP);

            int numberOfDp = 4;
            string dp = "{0:f" + numberOfDp.ToString() + "}";

            System.Xml.XmlNode pNode = nodeP.SelectSingleNode("ParameterList");
            if (pNode != null)
            {
                System.Xml.XmlNodeList l = pNode.ChildNodes;
                if (l != null)
                {
                    // Each child needs a Name child to be checked. Both names are tested on every
                    // item, so a later duplicate overwrites an earlier value.
                    for (int i = 0; i < l.Count; i++)
                    {
                        System.Xml.XmlNode item = l.Item(i);
                        System.Xml.XmlNode nNode = item.SelectSingleNode("Name");
                        System.Xml.XmlNode vNode = item.SelectSingleNode("Value");

                        if (nNode != null && nNode.InnerText == "Oversize Moisture")
                        {
                            // The text of the item's Value child goes through the format string dp
                            // ("{0:f4}") and is stored as the oversize moisture percentage.
                            this.MoistureInOversize.Percentage = string.Format(dp, vNode.InnerText);  
                        }

                        if (nNode != null && nNode.InnerText == "Fraction Oversize")
                        {
                            // The fraction of feed reporting to oversize is stored the same way,
                            // in Oversize.Percentage.
                            this.Oversize.Percentage = string.Format(dp, vNode.InnerText);  
                        }
                    }
                }
            }
        }
    }
}
