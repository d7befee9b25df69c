using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;
using System.Drawing;

namespace ValleDex
{
    /// <summary>
    /// Registers this element type under the name "CrusherGyratory2" with the given category
    /// strings, so the name must stay stable for the library to find the type.
    /// </summary>
    [IxdaLio.DrariRix.Library.CustomElementTypeAttribute("CrusherGyratory2", "Syterix", "Steady State")]
    [System.ComponentModel.TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]
    class CrusherGyratory2 : CrusherBase, IGradationCurves
    {
        #region Constructors
        /// <summary>
        /// Default size is 2.8 m by 3.2 m, which keeps the 140:160 nominal ratio the symbol is
        /// drawn in, so d and s are equal (0.02 m each).
        /// </summary>
        public CrusherGyratory2() : base()
        {
            this.Size = new Size2D(new MeasurementUnit(2.8, MeasurementUnitType.Meter), new MeasurementUnit(3.2, MeasurementUnitType.Meter));
            // Editing is restricted for this element from construction on.
            this.Behavior.Protection = Protection.FromEditingText;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="archive">DeserializationArchive instance that drives the deserialization 
        /// process.</param>
        protected CrusherGyratory2(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        /// <param name="archive">SerializationArchive instance that drives the serialization process.</param>
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The base info is written first; the read side must take the same order.
            base.SerializeObjectInfo(archive);

            // The version written here must match the one ReadVersion expects in
            // DeserializeObjectInfo, or saved files will not read back.
            archive.WriteVersion((byte)2, 0, 0, 8); // current 2.0.0.8
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive">DeserializationArchive instance that drives the desrialization process.</param>
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            // Must be kept in step with the WriteVersion call in SerializeObjectInfo.
            archive.ReadVersion((byte)2, 0, 0, 8); // current 2.0.0.8
        }

        #endregion

        #region Clone

        protected override void CloneInternals(IxdaLio.DrariRix.BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        #endregion

        #region Drawing

        /// <summary>
        /// The vector symbol is only drawn when there is no picture and the element is not shown as
        /// a block; base.DrawShape runs in every case, after the symbol, so what it draws lies on
        /// top.
        /// </summary>
        protected override void DrawShape(IxdaLio.DrariRix.IRenderEngine engine)
        {
            if (this.ElePicture == null || this.ElePicture.Image == null)
            {
                if (!this.DrawAsBlock)
                {
                    DrawSymbol(engine);
                }
            }

            base.DrawShape(engine);
        }

        /// <summary>
        /// Draws the symbol in a 140 by 160 nominal grid scaled to the bounding box. The order is
        /// spider support, spider, body, mantle, flanges, and each later part is painted over the
        /// earlier ones.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D topLeft = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
            Point2D topRight = new Point2D(this.BoundingRectangle.Right, this.BoundingRectangle.Top);
            MeasurementUnit width = this.BoundingRectangle.Width; // nominal 140
            MeasurementUnit height; // nominal 160
            height = this.BoundingRectangle.Height;
            MeasurementUnit d; // width scaling factor
            // Horizontal scale per nominal unit. With a 1 m wide box, d = 1/140 ≈ 0.00714 m, so
            // the nominal 16 becomes about 0.114 m.
            d = width / 140;
            MeasurementUnit s; // height scaling factor
            // Vertical scale per nominal unit. With a 1.35 m high box, s = 1.35/160 ≈ 0.00844 m,
            // so the nominal 50 becomes about 0.422 m.
            s = height / 160;

            // Draw spider support.
            Polyspline polyspline = new Polyspline();
            Line line = new Line();

            using (Style style = new Style())
            {
                // The copy keeps the element's own outline so only the fill changes for this part.
                this.Style.CopyValue(style); // to get outline color, dash style etc.
                style.FillProperties.Type = IxdaLio.DrariRix.FillType.Solid;
                style.FillProperties.Color = Color.Silver;
                engine.Graphics.SetStyle(style);

                DrawSpiderSupport(engine, topLeft, topRight, d, s);

                // The element style is set back so the next part does not inherit the silver fill.
                engine.Graphics.SetStyle(this.Style);
            }


            using (Style style = new Style())
            {
                this.Style.CopyValue(style); // to get outline color, dash style etc.
                style.FillProperties.Type = IxdaLio.DrariRix.FillType.Solid;
                style.FillProperties.Color = Color.LightGray;
                engine.Graphics.SetStyle(style);

                // Draw spider structure.
                DrawSpider(engine, topLeft, topRight, d, s);

                engine.Graphics.SetStyle(this.Style);
            }

            // Draw body.
            DrawBody(engine, topLeft, topRight, d, s);

            // Draw mantle.
            using (Style style = new Style())
            {
                this.Style.CopyValue(style); // to get outline color, dash style etc.
                // The mantle gets a dashed outline and no fill, so the body drawn before it stays
                // visible through it.
                style.OutlineProperties.DashStyle = LineDashStyle.Dash;
                engine.Graphics.SetStyle(style);

                DrawMantle(engine, topLeft, topRight, d, s);

                // Restores the solid outline before the flanges are drawn.
                engine.Graphics.SetStyle(this.Style);
            }

            // Flanges
            using (Style style = new Style())
            {
                this.Style.CopyValue(style); // to get outline color, dash style etc.
                style.FillProperties.Type = IxdaLio.DrariRix.FillType.Solid;
                style.FillProperties.Color = Color.LightGray;
                engine.Graphics.SetStyle(style);

                // Flanges are drawn last so they sit on top of the body edges.
                DrawFlanges(engine, topLeft, topRight, d, s);

                engine.Graphics.SetStyle(this.Style);
            }
        }

        /// <summary>
        /// Five filled bands, each spanning a fixed range of nominal rows. The first spans the full
        /// width at rows 44 to 50 and ends where the lower body begins. The next two are stacked at
        /// 86 to 94, and the last two are stacked at 122 to 130, which closes the gap between the
        /// two body shapes.
        /// </summary>
        private void DrawFlanges(IRenderEngine engine, Point2D topLeft, Point2D topRight, MeasurementUnit d, MeasurementUnit s)
        {
            MeasurementUnit width; // nominal 140
            width = this.BoundingRectangle.Width;

            // The band spans the whole box width, so it overlaps the ends of the spider support.
            Rectangle2D rectangle2D = new Rectangle2D(topLeft.X, topLeft.Y + 44 * s, width, s * 6);

            // Draw and fill flange.
            Rendering.FillGeometryPrimitive(engine, rectangle2D);
            Rendering.DrawGeometryPrimitive(engine, rectangle2D);

            rectangle2D = new Rectangle2D(topLeft.X + 16 * d, topLeft.Y + 86 * s, width - 32 * d, s * 4);

            // Draw and fill flange.
            Rendering.FillGeometryPrimitive(engine, rectangle2D);
            Rendering.DrawGeometryPrimitive(engine, rectangle2D);

            rectangle2D = new Rectangle2D(topLeft.X + 16 * d, topLeft.Y + 90 * s, width - 32 * d, s * 4);

            // Draw and fill flange.
            Rendering.FillGeometryPrimitive(engine, rectangle2D);
            Rendering.DrawGeometryPrimitive(engine, rectangle2D);

            rectangle2D = new Rectangle2D(topLeft.X + 24 * d, topLeft.Y + 122 * s, width - 48 * d, s * 4);

            // Draw and fill flange.
            Rendering.FillGeometryPrimitive(engine, rectangle2D);
            Rendering.DrawGeometryPrimitive(engine, rectangle2D);

            rectangle2D = new Rectangle2D(topLeft.X + 24 * d, topLeft.Y + 126 * s, width - 48 * d, s * 4);

            // Draw and fill flange.
            Rendering.FillGeometryPrimitive(engine, rectangle2D);
            Rendering.DrawGeometryPrimitive(engine, rectangle2D);
        }

        /// <summary>
        /// Draws two filled four-sided shapes. The first narrows from an inset of 16 to 32 between
        /// rows 50 and 122. The second widens from an inset of 28 to 24 between row 130 and the
        /// bottom edge.
        /// </summary>
        private void DrawBody(IRenderEngine engine, Point2D topLeft, Point2D topRight, MeasurementUnit d, MeasurementUnit s)
        {
            Point2D start = new Point2D(); // line start point
            Point2D end = new Point2D(); // line end point
            Line line = new Line();
            MeasurementUnit width; // nominal 140
            width = this.BoundingRectangle.Width;
            MeasurementUnit height; // nominal 160
            height = this.BoundingRectangle.Height;
            Polyspline polyspline = new Polyspline();

            // Draw lower body.
            start.X = topLeft.X + 16 * d;
            start.Y = topLeft.Y + 50 * s;
            end.X = topLeft.X + 32 * d;
            end.Y = start.Y + 72 * s;
            line = new Line(start, end);
            polyspline.AddToTail(line);
            start.X = end.X; // new start is old end
            start.Y = end.Y; // new start is old end
            end.X = topRight.X - 32 * d;
            end.Y = start.Y;
            line = new Line(start, end);
            polyspline.AddToTail(line);
            start.X = end.X; // new start is old end
            start.Y = end.Y; // new start is old end
            end.X = topRight.X - 16 * d;
            end.Y = start.Y - 72 * s;
            line = new Line(start, end);
            polyspline.AddToTail(line);
            start.X = end.X; // new start is old end
            start.Y = end.Y; // new start is old end
            end.X = topLeft.X + 16 * d;
            end.Y = start.Y;
            line = new Line(start, end);
            polyspline.AddToTail(line);
            // Each outline is closed before filling so the fill covers the whole shape.
            polyspline.CloseFigure();
            Rendering.FillGeometryPrimitive(engine, polyspline);
            Rendering.DrawGeometryPrimitive(engine, polyspline);

            // Draw upper body.
            polyspline = new Polyspline();
            start.X = topLeft.X + 28 * d;
            start.Y = topLeft.Y + 130 * s;
            end.X = topLeft.X + 24 * d;
            // Uses the real height rather than 160 * s; the two give the same point because s =
            // height / 160.
            end.Y = topLeft.Y + height;
            line = new Line(start, end);
            polyspline.AddToTail(line);
            start.X = end.X; // new start is old end
            start.Y = end.Y; // new start is old end
            end.X = topRight.X - 24 * d;
            end.Y = start.Y;
            line = new Line(start, end);
            polyspline.AddToTail(line);
            start.X = end.X; // new start is old end
            start.Y = end.Y; // new start is old end
            end.X = topRight.X - 28 * d;
            end.Y = topLeft.Y + 130 * s;
            line = new Line(start, end);
            polyspline.AddToTail(line);
            start.X = end.X; // new start is old end
            start.Y = end.Y; // new start is old end
            end.X = topLeft.X + 28 * d;
            end.Y = topLeft.Y + 130 * s;
            line = new Line(start, end);
            polyspline.AddToTail(line);
            polyspline.CloseFigure();
            Rendering.FillGeometryPrimitive(engine, polyspline);
            Rendering.DrawGeometryPrimitive(engine, polyspline);
        }
        /// <summary>
        /// The mantle outline narrows from an inset of 45 at row 120 to an inset of 55 at row 35.
        /// It is outlined only and never filled.
        /// </summary>
        private void DrawMantle(IRenderEngine engine, Point2D topLeft, Point2D topRight, MeasurementUnit d, MeasurementUnit s)
        {
            Point2D start = new Point2D(); // line start point
            Point2D end = new Point2D(); // line end point
            Line line = new Line();
            Polyspline polyspline = new Polyspline();

            // Draw the conic part
            start.X = topLeft.X + 55 * d;
            start.Y = topLeft.Y + 35 * s;
            end.X = topRight.X - 55 * d;
            end.Y = start.Y;
            line = new Line(start, end);
            polyspline.AddToTail(line);
            start.X = end.X; // new start is old end
            start.Y = end.Y; // new start is old end
            end.X = topRight.X - 45 * d;
            end.Y = topLeft.Y + 120 * s;
            line = new Line(start, end);
            polyspline.AddToTail(line);
            start.X = end.X; // new start is old end
            start.Y = end.Y; // new start is old end
            end.X = topLeft.X + 45 * d;
            end.Y = start.Y;
            line = new Line(start, end);
            polyspline.AddToTail(line);
            start.X = end.X; // new start is old end
            start.Y = end.Y; // new start is old end
            end.X = topLeft.X + 55 * d;
            end.Y = topLeft.Y + 35 * s;
            line = new Line(start, end);
            polyspline.AddToTail(line);
            polyspline.CloseFigure();
            Rendering.DrawGeometryPrimitive(engine, polyspline);
        }

        /// <summary>
        /// Support bar across the full width between rows 26 and 44, with the top corners cut at 45
        /// degrees in nominal units. Its six segments end back at the first point, (0, 30).
        /// </summary>
        private void DrawSpiderSupport(IRenderEngine engine, Point2D topLeft, Point2D topRight, MeasurementUnit d, MeasurementUnit s)
        {
            Point2D start = new Point2D(); // line start point
            Point2D end = new Point2D(); // line end point
            Line line = new Line();

            Polyspline polyspline = new Polyspline();

            start.X = topLeft.X;
            start.Y = topLeft.Y + 30 * s;
            end.X = topLeft.X + 6 * d; ;
            end.Y = topLeft.Y + 26 * s;

            line = new Line(start, end);
            polyspline.AddToTail(line);

            start.X = end.X; // new start is old end
            start.Y = end.Y; // new start is old end
            end.X = topRight.X - 6 * d;
            end.Y = topLeft.Y + 26 * s;

            line = new Line(start, end);
            polyspline.AddToTail(line);

            start.X = end.X; // new start is old end
            start.Y = end.Y; // new start is old end
            end.X = topRight.X;
            end.Y = topLeft.Y + 30 * s;

            line = new Line(start, end);
            polyspline.AddToTail(line);

            start.X = end.X; // new start is old end
            start.Y = end.Y; // new start is old end
            end.X = topRight.X;
            // The bar is 14 nominal rows deep, from 30 down to 44.
            end.Y = end.Y + 14 * s;

            line = new Line(start, end);
            polyspline.AddToTail(line);

            start.X = end.X; // new start is old end
            start.Y = end.Y; // new start is old end
            end.X = topLeft.X;
            end.Y = end.Y;

            line = new Line(start, end);
            polyspline.AddToTail(line);

            start.X = end.X; // new start is old end
            start.Y = end.Y; // new start is old end
            end.X = topLeft.X;
            end.Y = end.Y - 14 * s;

            line = new Line(start, end);
            polyspline.AddToTail(line);

            // Draw and fill spider support.
            Rendering.FillGeometryPrimitive(engine, polyspline);
            Rendering.DrawGeometryPrimitive(engine, polyspline);
        }

        /// <summary>
        /// The spider outline runs from an inset of 6 in toward the centre. It has an arc 40 wide
        /// and 32 high spanning columns 50 to 90, then runs back along row 32 and down to row 40 at
        /// each side.
        /// </summary>
        private void DrawSpider(IRenderEngine engine, Point2D topLeft, Point2D topRight, MeasurementUnit d, MeasurementUnit s)
        {
            Point2D start = new Point2D(); // line start point
            Point2D end = new Point2D(); // line end point
            Line line = new Line();

            Polyspline polyspline = new Polyspline();

            start.X = topLeft.X + 6 * d;
            start.Y = topLeft.Y + 26 * s;
            end.X = topLeft.X + 50 * d; ;
            end.Y = topLeft.Y + 16 * s;

            line = new Line(start, end);
            polyspline.AddToTail(line);
            // The arc's box centre lies on row 16, so it starts and ends at the same height as the
            // line that reaches (50, 16).
            var arc = new Arc(new Rectangle2D((topLeft.X + 50 * d), topLeft.Y, 40 * d, 32 * s), 180, 180);
            polyspline.AddToTail(arc);

            // Takes up at the arc's right end, at column 90, on row 16.
            start.X = topLeft.X + 90 * d;
            start.Y = end.Y; // new start is old end
            end.X = topRight.X - 6 * d;
            end.Y = topLeft.Y + 26 * s;

            line = new Line(start, end);
            polyspline.AddToTail(line);

            start.X = end.X; // new start is old end
            start.Y = end.Y; // new start is old end
            end.X = topRight.X - 6 * d;
            end.Y = topLeft.Y + 40 * s;

            line = new Line(start, end);
            polyspline.AddToTail(line);

            start.X = end.X; // new start is old end
            start.Y = end.Y; // new start is old end
            end.X = topRight.X - 50 * d;
            end.Y = topLeft.Y + 32 * s;

            line = new Line(start, end);
            polyspline.AddToTail(line);

            start.X = end.X; // new start is old end
            start.Y = end.Y; // new start is old end
            end.X = topLeft.X + 50 * d;
            end.Y = topLeft.Y + 32 * s;

            line = new Line(start, end);
            polyspline.AddToTail(line);

            start.X = end.X; // new start is old end
            start.Y = end.Y; // new start is old end
            end.X = topLeft.X + 6 * d;
            end.Y = topLeft.Y + 40 * s;

            line = new Line(start, end);
            polyspline.AddToTail(line);

            start.X = end.X; // new start is old end
            start.Y = end.Y; // new start is old end
            end.X = topLeft.X + 6 * d;
            end.Y = topLeft.Y + 26 * s;

            line = new Line(start, end);
            polyspline.AddToTail(line);

            polyspline.CloseFigure();

            // Draw and fill spider structure.
            Rendering.FillGeometryPrimitive(engine, polyspline);
            Rendering.DrawGeometryPrimitive(engine, polyspline);
        }

        /// <summary>
        /// The size is set after base.OnAddToDiagram, and the points are placed after that, because
        /// their positions depend on the new bounding box. A newly added crusher is therefore 1 m
        /// by 1.35 m, not the constructor size.
        /// </summary>
        protected override void OnAddToDiagram(IxdaLio.DrariRix.Document document)
        {
            base.OnAddToDiagram(document);

            this.Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Meter), new MeasurementUnit(1.35, MeasurementUnitType.Meter));
            this.PositionConnectionPoints();
            this.ColorAllConnectionPoints();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the name of the process.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return "Gyratory Crusher";
            }
        }

        /// <summary>
        /// Hidden from the property grid, like the other fixed names.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Gyratory Crusher"; }
        }

        /// <summary>
        /// Gets the equipment code.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string EquipmentCode
        {
            // Fixed equipment code for every gyratory crusher.
            get { return "CRG"; }
        }

        #endregion

        #region Element Points

        /// <summary>
        /// Position the connection points on the bounding rectangle.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            // Nothing is moved when the element has no "Inlet" point, and this holds even when an
            // "Outlet" point exists.
            if (this.ConnectionPoints.Contains("Inlet"))
            {
                if (this.DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                }
                else
                {            
                    Point2D extendedOffset = new Point2D();

                    if (this.ConnectionPoints.Contains("Inlet"))
                    {
                        extendedOffset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0;
                        extendedOffset.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Top);
                        // With an offset of zero the inlet is placed at the base position for an
                        // offset type.
                        this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.PositionOffset;
                        this.ConnectionPoints["Inlet"].Offset = (Point2DExtended)(extendedOffset);
                    }
                    if (this.ConnectionPoints.Contains("Outlet"))
                    {
                        extendedOffset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0;
                        extendedOffset.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0;
                        // The outlet is fixed at the bottom centre of the box, with a zero offset.
                        this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.BottomCenter;
                        this.ConnectionPoints["Outlet"].Offset = (Point2DExtended)(extendedOffset);
                        // Names the product stream carried by the outlet.
                        this.ConnectionPoints["Outlet"].Product = "Gyratory Crusher Product";
                    }

                }
            }
        }

        #endregion

    }
}
