/*
 * Defines a diagram element that paints a fixed vector symbol inside its bounding rectangle and
 * keeps its size in centimeters. The constructor sets the default size, protection and outline
 * joins. The serialization overrides wrap the base data with a version stamp, and cloning is left
 * to the base. At render time DrawShape calls DrawSymbol only for the standard drawing selection
 * and then draws the base element. DrawSymbol rebuilds every point and arc from the current
 * bounding rectangle on each call, so the symbol stretches with the element, while the diagram-add
 * and size-change hooks move pixel sizes back to centimeters.
 */
namespace ValleDex
{
    using System;

    using IxdaLio.DrariRix;
    using IxdaLio.DrariRix.Geometry2D;
    using IxdaLio.DrariRix.Library;
    using IxdaLio.DrariRix.Measurement;
    using IxdaLio.Serialization;

    using DorvoTec;

    /// <summary>
    /// The TypeConverter attribute makes System.ComponentModel use CycadElementTypeConverter when
    /// converting or inspecting instances of this class.
    /// </summary>
    [CustomElementType("VehicleFrontEndLoader", "Sample Author", "Steady State")]
    [System.ComponentModel.TypeConverter(typeof(CycadElementTypeConverter))]
    public class VehicleFrontEndLoader : PFDLibTagBase
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public VehicleFrontEndLoader()
        {
            // The default is 2.0 cm wide and 1.5 cm tall, and DrawSymbol scales every coordinate
            // from these dimensions, so at this size point8 sits exactly 2 cm from the left edge.
            this.Size = new Size2D(new MeasurementUnit(2.0, MeasurementUnitType.Centimeter), new MeasurementUnit(1.5, MeasurementUnitType.Centimeter));
            // Protection is set to Location only for new instances here; the deserialization
            // constructor leaves it to whatever the base restores.
            this.Behavior.Protection = Protection.Location;
            // Round joins on the outline style affect the corners where consecutive segments of
            // each outline meet when they are stroked.
            this.Style.OutlineProperties.JoinStyle = LineJoinStyle.Round;
        }

        /// <summary>
        /// Constructor invoked when deserializing this instance.
        /// </summary>
        /// <param name="archive">The StructuredDeserializationArchive to deserialize this instance from.</param>
        [System.ComponentModel.Description("Constructor.")]
        protected VehicleFrontEndLoader(StructuredDeserializationArchive archive)
            : base(archive)
        { }

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The StructuredSerializationArchive to serialize this instances information to.</param>
        [System.ComponentModel.Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // Base data is written before the version stamp, and DeserializeObjectInfo reads in
            // the same order; if the two orders differ, the reader will be out of step with the
            // stream.
            base.SerializeObjectInfo(archive);
            // These version numbers must match those passed to ReadVersion below, so change both
            // together.
            archive.WriteVersion(2, 0, 0, 7);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The StructuredDeserializationArchive to deserialize the instance info from.</param>
        [System.ComponentModel.Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            // Mirrors SerializeObjectInfo: base data first, then the version stamp.
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 7);
        }

        /// <summary>
        /// Copys the internals, shallow really, overridden by the derived classes
        /// </summary>
        /// <param name="shallowCopy">The shallow copy.</param>
        /// <param name="resetNontransferableData">Whether nontransferable data is reset.</param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // The class holds no fields of its own, so the base copy covers everything; any field
            // added to this class would need copying here.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        /// <summary>
        /// Draws the symbols.
        /// </summary>
        /// <param name="engine">The IRenderEngine used to render.</param>
        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is painted only for the standard drawing selection, and for any other
            // value only the base element is drawn; because the base draws after the symbol,
            // whatever it paints lies on top.
            if (this.DrawingSelection == eDrawingSelection.Standard)
            {
                this.DrawSymbol(engine);
            }

            // Draw the base element.
            base.DrawShape(engine);
        }

        /// <summary>
        /// Draws the symbol
        /// </summary>
        /// <param name="engine">The IRenderEngine used to render.</param>
        private void DrawSymbol(IRenderEngine engine)
        {
            // All geometry is derived from the current bounding rectangle on every call, so the
            // symbol follows each resize without cached state.
            Point2D topLeft = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
            MeasurementUnit width = this.BoundingRectangle.Width;
            MeasurementUnit height = this.BoundingRectangle.Height;

            // Each point starts at its default value and gets both coordinates assigned below,
            // before any line uses it.
            Point2D point1 = default(Point2D);
            Point2D point2 = default(Point2D);
            Point2D point3 = default(Point2D);
            Point2D point4 = default(Point2D);
            Point2D point5 = default(Point2D);
            Point2D point6 = default(Point2D);
            Point2D point7 = default(Point2D);
            Point2D point8 = default(Point2D);
            Point2D point9 = default(Point2D);
            Point2D point10 = default(Point2D);
            Point2D point11 = default(Point2D);
            Point2D point12 = default(Point2D);
            Point2D point13 = default(Point2D);
            Point2D point14 = default(Point2D);
            Point2D point15 = default(Point2D);
            Point2D point16 = default(Point2D);
            Point2D point17 = default(Point2D);
            Point2D point18 = default(Point2D);
            Point2D point19 = default(Point2D);
            Point2D point20 = default(Point2D);
            Point2D point21 = default(Point2D);
            Point2D point22 = default(Point2D);
            Point2D point23 = default(Point2D);
            Point2D point24 = default(Point2D);
            Point2D point25 = default(Point2D);
            Point2D point26 = default(Point2D);
            Point2D point27 = default(Point2D);
            Point2D point28 = default(Point2D);
            Point2D point29 = default(Point2D);
            Point2D point30 = default(Point2D);
            Point2D point31 = default(Point2D);
            Point2D point32 = default(Point2D);
            Point2D point33 = default(Point2D);
            Point2D point34 = default(Point2D);
            Point2D point35 = default(Point2D);
            Point2D point36 = default(Point2D);

            // Coordinates are fractions of width and height measured from the top-left corner;
            // with the 2 cm by 1.5 cm default, point1 lands 1.57 cm right and 0.264 cm down.
            point1.X = topLeft.X + width * 0.785;
            point1.Y = topLeft.Y + height * 0.176;

            point2.X = topLeft.X + width * 0.767;
            point2.Y = topLeft.Y + height * 0.265;

            point3.X = topLeft.X + width * 0.75;
            point3.Y = topLeft.Y + height * 0.265;

            point4.X = topLeft.X + width * 0.758;
            point4.Y = topLeft.Y + height * 0.191;

            point5.X = topLeft.X + width * 0.75;
            point5.Y = topLeft.Y + height * 0.176;

            // point6 sits on the top edge (fraction 0.000) and point8 on the right edge (fraction
            // 1.0), marking the upper and right extremes of the straight-line geometry.
            point6.X = topLeft.X + width * 0.833;
            point6.Y = topLeft.Y + height * 0.000;

            point7.X = topLeft.X + width * 0.883;
            point7.Y = topLeft.Y + height * 0.147;

            point8.X = topLeft.X + width * 1.0;
            point8.Y = topLeft.Y + height * 0.176;

            point9.X = topLeft.X + width * 0.85;
            point9.Y = topLeft.Y + height * 0.294;

            point10.X = topLeft.X + width * 0.783;
            point10.Y = topLeft.Y + height * 0.265;

            point11.X = topLeft.X + width * 0.775;
            point11.Y = topLeft.Y + height * 0.324;

            point12.X = topLeft.X + width * 0.75;
            point12.Y = topLeft.Y + height * 0.294;

            point13.X = topLeft.X + width * 0.567;
            point13.Y = topLeft.Y + height * 0.441;

            point14.X = topLeft.X + width * 0.483;
            point14.Y = topLeft.Y + height * 0.647;

            point15.X = topLeft.X + width * 0.517;
            point15.Y = topLeft.Y + height * 0.676;

            point16.X = topLeft.X + width * 0.617;
            point16.Y = topLeft.Y + height * 0.529;

            point17.X = topLeft.X + width * 0.842;
            point17.Y = topLeft.Y + height * 0.324;

            // Points 18 to 21 outline figure3; point20 and point21 share the 0.882 row, the lowest
            // y fraction any point uses.
            point18.X = topLeft.X + width * 0.567;
            point18.Y = topLeft.Y + height * 0.735;

            point19.X = topLeft.X + width * 0.450;
            point19.Y = topLeft.Y + height * 0.588;

            point20.X = topLeft.X + width * 0.450;
            point20.Y = topLeft.Y + height * 0.882;

            point21.X = topLeft.X + width * 0.467;
            point21.Y = topLeft.Y + height * 0.882;

            point22.X = topLeft.X + width * 0.450;
            point22.Y = topLeft.Y + height * 0.735;

            point23.X = topLeft.X + width * 0.417;
            point23.Y = topLeft.Y + height * 0.735;

            point24.X = topLeft.X + width * 0.417;
            point24.Y = topLeft.Y + height * 0.588;

            // point25 and point26 lie on the left edge (fraction 0.000), the leftmost extent of
            // the outline.
            point25.X = topLeft.X + width * 0.000;
            point25.Y = topLeft.Y + height * 0.588;

            point26.X = topLeft.X + width * 0.000;
            point26.Y = topLeft.Y + height * 0.765;

            point27.X = topLeft.X + width * 0.083;
            point27.Y = topLeft.Y + height * 0.882;

            point28.X = topLeft.X + width * 0.217;
            point28.Y = topLeft.Y + height * 0.882;

            point29.X = topLeft.X + width * 0.367;
            point29.Y = topLeft.Y + height * 0.882;

            point30.X = topLeft.X + width * 0.417;
            point30.Y = topLeft.Y + height * 0.882;

            point31.X = topLeft.X + width * 0.417;
            point31.Y = topLeft.Y + height * 0.853;

            point32.X = topLeft.X + width * 0.450;
            point32.Y = topLeft.Y + height * 0.853;

            // Points 33 to 36 form an axis-aligned rectangle from x 0.283 to 0.417 and y 0.412 to
            // 0.559, which figure5 uses.
            point33.X = topLeft.X + width * 0.417;
            point33.Y = topLeft.Y + height * 0.412;

            point34.X = topLeft.X + width * 0.283;
            point34.Y = topLeft.Y + height * 0.412;

            point35.X = topLeft.X + width * 0.283;
            point35.Y = topLeft.Y + height * 0.559;

            point36.X = topLeft.X + width * 0.417;
            point36.Y = topLeft.Y + height * 0.559;

            // Both sides of these arc bounds come from width alone, so the arc stays circular
            // whatever the height; at 2 cm wide the square is 0.2 cm.
            Rectangle2D bounds = new Rectangle2D((topLeft.X + width * 0.790), (topLeft.Y + height * 0.115), (width / 10.0), (width / 10.0));
            Arc wheelArc = (new Arc(bounds, 80.0f, 120.0f));

            bounds = new Rectangle2D((topLeft.X + width * 0.780), (topLeft.Y + height * 0.142), (width / 10.0), (width / 10.0));
            Arc wheelArc2 = (new Arc(bounds, 80.0f, 70.0f));

            // This box is width/8 by width/6.5 and not square, so this arc is elliptical; at 2 cm
            // wide it is 0.25 cm by about 0.308 cm.
            bounds = new Rectangle2D((topLeft.X + width * 0.467), (topLeft.Y + height * 0.735), (width / 8.0), (width / 6.5));
            Arc wheelArc3 = (new Arc(bounds, 180.0f, 90.0f));

            // The circle built from wheelBounds has side width/7.75 (about 0.258 cm at 2 cm wide)
            // and is drawn on its own, not inside any outline. Because only width sets its size,
            // its bottom depends on the width-to-height ratio: at 2 cm by 1.5 cm it is 1.14 +
            // 0.258 = 1.398 cm down, inside the 1.5 cm height.
            Rectangle2D wheelBounds = new Rectangle2D((topLeft.X + width * 0.48), (topLeft.Y + height * 0.76), (width / 7.75), (width / 7.75));

            Arc wheelArc4 = (new Arc(wheelBounds, 0.0f, 360.0f));

            // The inner circle is centered on wheelBounds by offsetting half its side, width/16,
            // from the center; at 2 cm wide the side is 0.125 cm and its corner sits 0.0625 cm up
            // and left of the center.
            Arc wheelArc5 = (new Arc(new Rectangle2D((wheelBounds.Center.X - (width / 16.0) / 2.0), (wheelBounds.Center.Y - (width / 16.0) / 2.0), (width / 16.0), (width / 16.0)), 0.0f, 360.0f));

            // wheelArc6 becomes part of figure4's outline, bridging the gap from point28 to
            // point29 between straight segments.
            bounds = new Rectangle2D((topLeft.X + width * 0.220), (topLeft.Y + height * 0.750), (width / 6.9), (width / 6.9));
            Arc wheelArc6 = (new Arc(bounds, 180f, 180f));

            Rectangle2D innerWheelBounds = (new Rectangle2D((topLeft.X + width * 0.232), (topLeft.Y + height * 0.775), (width / 8.2), (width / 8.2)));

            Arc wheelArc7 = (new Arc(innerWheelBounds, 0f, 360f));

            // Uses the same centering as wheelArc5, here around innerWheelBounds, whose side is
            // width/8.2.
            Arc wheelArc8 = (new Arc(new Rectangle2D((innerWheelBounds.Center.X - (width / 16.0) / 2.0), (innerWheelBounds.Center.Y - (width / 16.0) / 2.0), (width / 16.0), (width / 16.0)), 0.0f, 360.0f));

            // Lines chain end to start within each figure; pairs such as point9 to point10 and
            // point21 to point22 get no line, and that gap separates one figure from the next.
            Line line1 = new Line(point1, point2);
            Line line2 = new Line(point2, point3);
            Line line3 = new Line(point3, point4);
            Line line4 = new Line(point4, point5);
            Line line5 = new Line(point5, point6);
            Line line6 = new Line(point6, point7);
            Line line7 = new Line(point7, point8);
            Line line8 = new Line(point8, point9);
            Line line9 = new Line(point10, point11);
            Line line10 = new Line(point11, point12);
            Line line11 = new Line(point12, point13);
            Line line12 = new Line(point13, point14);
            Line line13 = new Line(point14, point15);
            Line line14 = new Line(point15, point16);
            Line line15 = new Line(point16, point17);
            Line line16 = new Line(point18, point19);
            Line line17 = new Line(point19, point20);
            Line line18 = new Line(point20, point21);
            Line line19 = new Line(point22, point23);
            Line line20 = new Line(point23, point24);
            Line line21 = new Line(point24, point25);
            Line lin22 = new Line(point25, point26);
            Line lin23 = new Line(point26, point27);
            Line lin24 = new Line(point27, point28);
            Line lin25 = new Line(point29, point30);
            Line lin26 = new Line(point30, point31);
            Line lin27 = new Line(point31, point32);
            Line lin28 = new Line(point33, point34);
            Line lin29 = new Line(point34, point35);
            Line lin30 = new Line(point35, point36);
            Line lin31 = new Line(point36, point33);
            // lin32 joins point31 back to point23 along x fraction 0.417 and belongs to no figure;
            // it is only stroked at the end.
            Line lin32 = new Line(point31, point23);

            // Each Polyspline takes segments in drawing order; after line8 ends at point9, the arc
            // and CloseFigure finish the outline back to point1, so the fill has a closed
            // boundary.
            Polyspline figure1 = new Polyspline();
            figure1.AddToTail(line1);
            figure1.AddToTail(line2);
            figure1.AddToTail(line3);
            figure1.AddToTail(line4);
            figure1.AddToTail(line5);
            figure1.AddToTail(line6);
            figure1.AddToTail(line7);
            figure1.AddToTail(line8);
            figure1.AddToTail(wheelArc);
            figure1.CloseFigure();

            // figure2 starts at point10, not point9, and its arc plus CloseFigure bring it back to
            // point10.
            Polyspline figure2 = new Polyspline();
            figure2.AddToTail(line9);
            figure2.AddToTail(line10);
            figure2.AddToTail(line11);
            figure2.AddToTail(line12);
            figure2.AddToTail(line13);
            figure2.AddToTail(line14);
            figure2.AddToTail(line15);
            figure2.AddToTail(wheelArc2);
            figure2.CloseFigure();

            // figure3 runs from point18 to point21 and closes through wheelArc3.
            Polyspline figure3 = new Polyspline();
            figure3.AddToTail(line16);
            figure3.AddToTail(line17);
            figure3.AddToTail(line18);
            figure3.AddToTail(wheelArc3);
            figure3.CloseFigure();

            // figure4 traces points 22 to 28, runs through wheelArc6, continues with points 29 to
            // 32, then closes back to point22.
            Polyspline figure4 = new Polyspline();
            figure4.AddToTail(line19);
            figure4.AddToTail(line20);
            figure4.AddToTail(line21);
            figure4.AddToTail(lin22);
            figure4.AddToTail(lin23);
            figure4.AddToTail(lin24);
            figure4.AddToTail(wheelArc6);
            figure4.AddToTail(lin25);
            figure4.AddToTail(lin26);
            figure4.AddToTail(lin27);
            figure4.CloseFigure();

            // figure5 is the rectangle of points 33 to 36; lin31 already returns to point33 before
            // CloseFigure.
            Polyspline figure5 = new Polyspline();
            figure5.AddToTail(lin28);
            figure5.AddToTail(lin29);
            figure5.AddToTail(lin30);
            figure5.AddToTail(lin31);
            figure5.CloseFigure();

            // Each shape is filled and then stroked, so its outline shows over its own fill. Later
            // shapes paint over earlier ones, so this order decides which shape covers which.
            Rendering.FillGeometryPrimitive(engine, figure1);
            Rendering.DrawGeometryPrimitive(engine, figure1);
            Rendering.FillGeometryPrimitive(engine, figure2);
            Rendering.DrawGeometryPrimitive(engine, figure2);
            Rendering.FillGeometryPrimitive(engine, figure3);
            Rendering.DrawGeometryPrimitive(engine, figure3);
            // The full circles follow figure3, and each smaller inner circle follows the larger
            // circle it sits in, so the inner one is painted over it.
            Rendering.FillGeometryPrimitive(engine, wheelArc4);
            Rendering.DrawGeometryPrimitive(engine, wheelArc4);
            Rendering.FillGeometryPrimitive(engine, wheelArc5);
            Rendering.DrawGeometryPrimitive(engine, wheelArc5);
            Rendering.FillGeometryPrimitive(engine, figure4);
            Rendering.DrawGeometryPrimitive(engine, figure4);
            Rendering.FillGeometryPrimitive(engine, wheelArc7);
            Rendering.DrawGeometryPrimitive(engine, wheelArc7);
            Rendering.FillGeometryPrimitive(engine, wheelArc8);
            Rendering.DrawGeometryPrimitive(engine, wheelArc8);
            Rendering.FillGeometryPrimitive(engine, figure5);
            Rendering.DrawGeometryPrimitive(engine, figure5);
            // lin32 is stroked only, and after every fill, so no later fill covers it.
            Rendering.DrawGeometryPrimitive(engine, lin32);
        }

        /// <summary>
        /// Called when the element is added to the diagram
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            // After the base handles the add, a size still in pixels is replaced with a 1.5 cm
            // square, unlike the constructor's 2.0 by 1.5 cm; a size in other units is left as is.
            base.OnAddToDiagram(document);
            if (Size.GetUnitType() == MeasurementUnitType.Pixel)
            {
                Size = new Size2D(new MeasurementUnit(1.5, MeasurementUnitType.Centimeter), new MeasurementUnit(1.5, MeasurementUnitType.Centimeter));
            }
        }

        /// <summary>
        /// The size and/or position of the shape has changed.
        /// </summary>
        protected override void OnSizePositionChanged(System.EventArgs e)
        {
            // Runs after every size or position change; unlike OnAddToDiagram, a pixel size here
            // has its unit type switched on the existing Size rather than being replaced by a
            // fixed new size.
            base.OnSizePositionChanged(e);
            if (this.Size.GetUnitType() == MeasurementUnitType.Pixel)
            {
                this.Size.SetUnitType(MeasurementUnitType.Centimeter);
            }
        }
    }
}
