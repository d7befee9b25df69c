/*
 * Defines a pump element for a diagram: its default size, its versioned serialization, its drawn
 * symbol, its fixed names and code, and where its inlet and outlet connection points sit. Drawing
 * runs from DrawShape into DrawSymbol, which derives every position and size from
 * BoundingRectangle, so the symbol scales with the element and needs no stored geometry. Adding
 * the element to a diagram positions connection points, fixes a size given in Display units,
 * colors the points and moves the tag to top center. Serialization writes and reads the same
 * version after the base data.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;
using DorvoTec;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;

namespace ValleDex
{
    /// <summary>
    /// Pump element drawn as a custom symbol. Beyond the base class it holds no state of its own,
    /// so cloning and serialization only add a version stamp.
    /// </summary>
    [TypeConverter(typeof(CycadElementTypeConverter))]
    [CustomElementType("PumpMonoSet", "Syterix", "Steady State")]
    internal class PumpMonoSet : PumpBase
    {
        #region Constructors

        /// <summary>
        /// New instances start at 1 cm by 1 cm. That is below the 1.5 cm height test in DrawSymbol,
        /// so at this size only one arrowhead is drawn.
        /// </summary>
        public PumpMonoSet()
        {
            Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Centimeter), new MeasurementUnit(1, MeasurementUnitType.Centimeter));
        }

        /// <summary>
        /// Restores the element from an archive; all field data is read by the base constructor.
        /// </summary>
        [Description("Constructor.")]
        protected PumpMonoSet(StructuredDeserializationArchive archive) : base(archive)
        {

        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // The version is written after the base data, and DeserializeObjectInfo reads the same
            // four numbers at the same point, so the two calls must change together.
            archive.WriteVersion(2, 0, 0, 7);
        }
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 7);
        }

        #endregion
        #region Cloning

        /// <summary>
        /// Adds nothing to the base copy because this class has no fields of its own.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        #endregion
        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is drawn only for the Standard selection. base.DrawShape runs afterwards
            // in every case, so whatever it draws lands on top of the symbol.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }

            base.DrawShape(engine);
        }
        /// <summary>
        /// Draws two piping paths on the left, two on the right, two rectangles with wavy lines
        /// inside them, arrowheads and the tag text, all placed by fractions of BoundingRectangle.
        /// Several Style objects are created in using blocks and applied through SetStyle, and each
        /// is disposed when its block ends.
        /// </summary>
        protected void DrawSymbol(IRenderEngine engine)
        {
            using (Style mStyle = new Style())
            {
                Style.CopyValue(mStyle);
                mStyle.FillProperties.Color = Color.White;
                engine.Graphics.SetStyle(mStyle);
                // The white fill goes down first, so the lines and rectangles drawn after it stay
                // visible.
                Rendering.FillRectangle(engine, BoundingRectangle);
            }

            Point2D pos;
            pos = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);

            MeasurementUnit hPump;
            // For the default 1 cm square: hPump = 10 mm, dPump = 1 mm, ePump = (10 − 1) / 2 = 4.5
            // mm.
            hPump = BoundingRectangle.Bottom - BoundingRectangle.Top;

            MeasurementUnit dPump;
            dPump = BoundingRectangle.Bottom - BoundingRectangle.Top;
            dPump = dPump / 10;

            MeasurementUnit ePump;
            // The height is split into two bands of ePump each, separated by a gap of dPump. The
            // upper band starts at the top and the lower band starts at dPump + ePump.
            ePump = (hPump - dPump) / 2;

            MeasurementUnit x0;
            x0 = BoundingRectangle.Right - BoundingRectangle.Left;

            MeasurementUnit a2;
            // For a 10 mm width, a2 = 7 mm is the rectangle width and m = (10 − 7) / 2 = 1.5 mm is
            // the margin on each side.
            a2 = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.7f;

            MeasurementUnit m;
            m = (BoundingRectangle.Right - BoundingRectangle.Left - a2) / 2;

            Point2D a;
            Point2D b;
            a = new Point2D();
            b = new Point2D();
            Polyspline poly;
            poly = new Polyspline();

            using (Style mStyle2 = new Style())
            {
                Style.CopyValue(mStyle2);
                MeasurementUnit width = new MeasurementUnit(0.3, MeasurementUnitType.Point);
                mStyle2.OutlineProperties.Weight = new LineWeight(width);
                mStyle2.FillProperties.Color = Color.White;
                engine.Graphics.SetStyle(mStyle2);

                // line1 and line2 make the upper-left path. At 10 mm it runs from (0, 0) to (2.25,
                // 0), then down to (2.25, 2.25), which is the top edge of rect0.
                a.X = pos.X;
                a.Y = pos.Y;
                b.X = pos.X + m * 3 / 2;
                b.Y = pos.Y;
                var line1 = new Line(a, b);

                a.X = pos.X + m * 3 / 2;
                a.Y = pos.Y + ePump / 2;

                var line2 = new Line(b, a);

                // line3 to line5 make the lower-left path: down the left edge to y = 5.5, right to
                // x = 2.25, then down to y = 7.75, the top edge of rect1. The points a and b are
                // reused, and each Line is built right after its coordinates are set.
                a.X = pos.X;
                a.Y = pos.Y;
                b.X = pos.X;
                b.Y = pos.Y + dPump + ePump;

                var line3 = new Line(a, b);

                a.X = pos.X;
                a.Y = pos.Y + dPump + ePump;
                b.X = pos.X + m * 3 / 2;
                b.Y = pos.Y + dPump + ePump;

                var line4 = new Line(a, b);

                a.X = b.X;
                a.Y = b.Y;
                b.X = pos.X + m * 3 / 2;
                b.Y = pos.Y + dPump + ePump + ePump * 0.5;
                var line5 = new Line(a, b);

                poly.AddToTail(line1);
                poly.AddToTail(line2);
                Rendering.DrawGeometryPrimitive(engine, poly);
                poly.RemoveAll();

                poly.AddToTail(line3);
                poly.AddToTail(line4);
                poly.AddToTail(line5);
                Rendering.DrawGeometryPrimitive(engine, poly);
                poly.RemoveAll();

                // line11 starts at the right edge of the rectangles, x = a2 + m = 8.5 mm. At
                // 0.75·ePump = 3.375 mm it meets the middle of rect0's right side.
                a.X = pos.X + a2 + m;
                a.Y = pos.Y + ePump * 0.75;
                b.X = pos.X + x0;
                b.Y = pos.Y + ePump * 0.75;

                Line line11 = new Line(a, b);


                // line12 and line22 both end at the top-right corner of the bounding box, where
                // the arrowhead is drawn.
                a.X = b.X;
                a.Y = b.Y;
                b.X = pos.X + x0;
                b.Y = pos.Y;

                Line line12 = new Line(a, b);

                poly.AddToTail(line11);
                poly.AddToTail(line12);
                Rendering.DrawGeometryPrimitive(engine, poly);
                poly.RemoveAll();

                a.X = pos.X + a2 + m;
                a.Y = pos.Y + dPump + ePump + ePump * 0.75;
                b.X = pos.X + x0;
                b.Y = pos.Y + dPump + ePump + ePump * 0.75;

                Line line21 = new Line(a, b);


                a.X = b.X;
                a.Y = b.Y;
                b.X = pos.X + x0;
                b.Y = pos.Y;

                Line line22 = new Line(a, b);

                poly.AddToTail(line21);
                poly.AddToTail(line22);
                Rendering.DrawGeometryPrimitive(engine, poly);

                // The arrowhead is a fixed size and does not scale: 8/3 mm long, with a half-width
                // of 2/3 mm.
                MeasurementUnit lengthOfArrow = new MeasurementUnit(8.0 / 3, MeasurementUnitType.Millimeter);

                MeasurementUnit wingLength = new MeasurementUnit(lengthOfArrow.Value / 4, MeasurementUnitType.Millimeter);
                Polyspline polyline = new Polyspline();
                Point2D a1;
                Point2D b1;
                Line line1_;
                Line line2_;
                Line line3_;
                a1 = new Point2D();
                b1 = new Point2D();
                line1_ = null;
                line2_ = null;
                line3_ = null;
                // A closed triangle whose apex is the end of line22. Its base sits lengthOfArrow
                // further along +Y, from x − wingLength to x + wingLength, so the tip points the
                // way line22 was drawn.
                a1 = line22.EndPoint;
                b1.X = a1.X - wingLength;
                b1.Y = a1.Y + lengthOfArrow;
                line1_ = new Line(a1, b1);
                a1.X = a1.X + wingLength;
                a1.Y = a1.Y + lengthOfArrow;
                line2_ = new Line(b1, a1);
                line3_ = new Line(a1, line22.EndPoint);
                polyline.AddToTail(line1_);
                polyline.AddToTail(line2_);
                polyline.AddToTail(line3_);
                polyline.CloseFigure();

                using (Style mStyle1 = new Style())
                {
                    // Black fill, then an outline of thick weight with flat caps, so the arrowhead
                    // shows as solid.
                    mStyle1.FillProperties.Color = Color.Black;
                    mStyle1.OutlineProperties = Style.OutlineProperties;
                    mStyle1.OutlineProperties.EndCap = LineCap.Flat;
                    mStyle1.OutlineProperties.Weight = new LineWeight(LineWeightType.Thick);
                    engine.Graphics.SetStyle(mStyle1);
                    Rendering.FillGeometryPrimitive(engine, polyline);
                    Rendering.DrawGeometryPrimitive(engine, polyline);
                }

                MeasurementUnit m3;
                m3 = new MeasurementUnit(1.5, MeasurementUnitType.Centimeter);
                // The two arrowheads at the ends of the left paths are drawn only when the element
                // is at least 1.5 cm tall. Smaller symbols get only the corner arrowhead.
                if (BoundingRectangle.Height >= m3)
                {
                    Polyspline polyl;
                    polyl = new Polyspline();
                    // Same triangle shape, with the base offset by −lengthOfArrow in Y. Since
                    // line2 and line5 are drawn toward +Y, these tips also point along the path,
                    // into the rectangles' top edges.
                    a1 = line2.EndPoint;
                    b1.X = a1.X - wingLength;
                    b1.Y = a1.Y - lengthOfArrow;
                    line1_ = new Line(a1, b1);
                    a1.X = a1.X + wingLength;
                    a1.Y = a1.Y - lengthOfArrow;
                    line2_ = new Line(b1, a1);
                    line3_ = new Line(a1, line2.EndPoint);
                    polyl.AddToTail(line1_);
                    polyl.AddToTail(line2_);
                    polyl.AddToTail(line3_);
                    polyl.CloseFigure();

                    using (Style mStyle1 = new Style())
                    {
                        mStyle1.FillProperties.Color = Color.Black;
                        mStyle1.OutlineProperties = Style.OutlineProperties;
                        mStyle1.OutlineProperties.EndCap = LineCap.Flat;
                        mStyle1.OutlineProperties.Weight = new LineWeight(LineWeightType.Thick);
                        engine.Graphics.SetStyle(mStyle1);
                        Rendering.FillGeometryPrimitive(engine, polyl);
                        Rendering.DrawGeometryPrimitive(engine, polyl);
                    }

                    Polyspline polyl2;
                    polyl2 = new Polyspline();
                    a1 = line5.EndPoint;
                    b1.X = a1.X - wingLength;
                    b1.Y = a1.Y - lengthOfArrow;
                    line1_ = new Line(a1, b1);
                    a1.X = a1.X + wingLength;
                    a1.Y = a1.Y - lengthOfArrow;
                    line2_ = new Line(b1, a1);
                    line3_ = new Line(a1, line5.EndPoint);
                    polyl2.AddToTail(line1_);
                    polyl2.AddToTail(line2_);
                    polyl2.AddToTail(line3_);
                    polyl2.CloseFigure();
                    using (Style mStyle1 = new Style())
                    {
                        mStyle1.FillProperties.Color = Color.Black;
                        mStyle1.OutlineProperties = Style.OutlineProperties;
                        mStyle1.OutlineProperties.EndCap = LineCap.Flat;
                        mStyle1.OutlineProperties.Weight = new LineWeight(LineWeightType.Thick);
                        engine.Graphics.SetStyle(mStyle1);
                        Rendering.FillGeometryPrimitive(engine, polyl2);
                        Rendering.DrawGeometryPrimitive(engine, polyl2);
                    }
                }
            }

            using (Style mStyle1 = new Style())
            {
                Style.CopyValue(mStyle1);
                engine.Graphics.SetStyle(mStyle1);

                // The two rectangles are a2 wide and ePump / 2 tall, placed in the lower half of
                // each band. At 10 mm they span y 2.25–4.5 and 7.75–10.
                a.X = pos.X + m;
                a.Y = pos.Y + ePump / 2;
                Rectangle2D rect0;
                rect0 = new Rectangle2D(a.X, a.Y, a2, ePump / 2);
                Rendering.DrawRectangle(engine, rect0);

                a.X = pos.X + m;
                a.Y = pos.Y + dPump + ePump + ePump / 2;
                Rectangle2D rect1;
                rect1 = new Rectangle2D(a.X, a.Y, a2, ePump / 2);
                Rendering.DrawRectangle(engine, rect1);
            }

            using (Style mStyle = new Style())
            {
                Style.CopyValue(mStyle);
                MeasurementUnit width = new MeasurementUnit(0.5, MeasurementUnitType.Point);
                mStyle.OutlineProperties.Weight = new LineWeight(width);
                mStyle.FillProperties.Color = Color.White;
                engine.Graphics.SetStyle(mStyle);

                Polyspline polyline = new Polyspline();

                MeasurementUnit lengthOfGasket;
                MeasurementUnit heightOfGasket;
                MeasurementUnit widthOfGasket;

                // With m = 1.5 mm, a2 = 7 mm and ePump = 4.5 mm: the wave starts at x = 1.8 mm and
                // spans 6.3 mm, ending at 8.1 mm. Its arcs are 3.375 · 0.5 = 1.6875 mm tall from y
                // ≈ 2.53, so the wave stays inside rect0, which spans x 1.5–8.5.
                lengthOfGasket = m * 1.2;
                heightOfGasket = a2 * 0.9;
                widthOfGasket = ePump * 0.75;

                a.X = pos.X + lengthOfGasket;
                a.Y = pos.Y + widthOfGasket / 2 + widthOfGasket * 0.25;
                Arc arc4;
                // Four half-ellipses of equal width are placed side by side. The sweeps alternate
                // between 180 and −180, so the arcs bow in opposite directions and form a wave.
                arc4 = new Arc(new Rectangle2D(a.X, a.Y, heightOfGasket / 4, widthOfGasket / 2), 180, 180);
                polyline.AddToTail(arc4);
                Arc arc4_;
                arc4_ = new Arc(new Rectangle2D(a.X + heightOfGasket / 4, a.Y, heightOfGasket / 4, widthOfGasket / 2), 180, -180);
                polyline.AddToTail(arc4_);
                arc4 = new Arc(new Rectangle2D(a.X + (2 * heightOfGasket / 4), a.Y, heightOfGasket / 4, widthOfGasket / 2), 180, 180);
                polyline.AddToTail(arc4);
                arc4_ = new Arc(new Rectangle2D(a.X + (3 * heightOfGasket / 4), a.Y, heightOfGasket / 4, widthOfGasket / 2), 180, -180);
                polyline.AddToTail(arc4_);
                Rendering.DrawGeometryPrimitive(engine, polyline);
                polyline.RemoveAll();

                a.X = pos.X + lengthOfGasket;
                // The same wave is drawn in the lower band, shifted down by dPump + ePump.
                a.Y = pos.Y + dPump + ePump + widthOfGasket / 2 + widthOfGasket * 0.25;
                arc4 = new Arc(new Rectangle2D(a.X, a.Y, heightOfGasket / 4, widthOfGasket / 2), 180, 180);
                polyline.AddToTail(arc4);
                arc4_ = new Arc(new Rectangle2D(a.X + heightOfGasket / 4, a.Y, heightOfGasket / 4, widthOfGasket / 2), 180, -180);
                polyline.AddToTail(arc4_);
                arc4 = new Arc(new Rectangle2D(a.X + (2 * heightOfGasket / 4), a.Y, heightOfGasket / 4, widthOfGasket / 2), 180, 180);
                polyline.AddToTail(arc4);
                arc4_ = new Arc(new Rectangle2D(a.X + (3 * heightOfGasket / 4), a.Y, heightOfGasket / 4, widthOfGasket / 2), 180, -180);
                polyline.AddToTail(arc4_);
                Rendering.DrawGeometryPrimitive(engine, polyline);
            }


            // The tag text is drawn last, above every other part of the symbol.
            DrawTagText(engine);
        }

        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);

            // A size held in Display units is converted to centimeters after each size or position
            // change.
            if (Size.GetUnitType() == MeasurementUnitType.Display)
            {
                Size.SetUnitType(MeasurementUnitType.Centimeter);
            }
        }
        protected override void OnAddToDiagram(global::IxdaLio.DrariRix.Document document)
        {
            base.OnAddToDiagram(document);
            // Connection points are positioned before the Display-unit size is replaced. This is
            // safe because their zero offsets are measured from corners, so they follow a later
            // resize.
            this.PositionConnectionPoints();
            if (this.Size.GetUnitType() == MeasurementUnitType.Display)
            {
                this.Size = new IxdaLio.DrariRix.Geometry2D.Size2D(new IxdaLio.DrariRix.Measurement.MeasurementUnit(1d, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Centimeter), new IxdaLio.DrariRix.Measurement.MeasurementUnit(1d, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Centimeter));
            }

            this.ColorAllConnectionPoints();
            // The tag is moved to TopCenter each time the element is added, whatever position it
            // held before.
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.TopCenter;
        }

        #region Attributes
        [Category("Process Unit"), Description("The equipment number or tag.")]
        [CycadElement]
        public new EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            get { return base.EquipmentTagAndPosition; }
            set
            {
                // The comparison is by reference. Assigning the same object again raises no events
                // and skips the redraw, even if that object's contents changed.
                if ((object)(base.EquipmentTagAndPosition) != (object)(value))
                {
                    // The changing event fires before the base value is set and the changed event
                    // fires after the redraw request. Listeners see the old value first and the
                    // new one at the end.
                    this.RaisePropertyChangingEvent("EquipmentTagAndPosition", false);
                    base.EquipmentTagAndPosition = value;
                    this.Invalidate();
                    this.RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
                }
            }
        }
        #endregion
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                // A fixed display name, shared by FriendlyFullProcessName.
                return "Mono Pump";
            }
        }
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Mono Pump";
            }
        }
        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                // A fixed three-letter equipment code, the same for every instance.
                return "PMM";
            }
        }
        protected override void PositionConnectionPoints()
        {
            // Nothing is moved unless an "Inlet" point exists, so an element that has only an
            // "Outlet" keeps its outlet where it was.
            if (this.ConnectionPoints.Contains("Inlet"))
            {
                // Block drawing uses its own layout and returns before the corner offsets below
                // are applied.
                if (this.DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }
                IxdaLio.DrariRix.Geometry2D.Point2D offset;
                offset = new IxdaLio.DrariRix.Geometry2D.Point2D();
                // Both coordinates subtract a value from itself, so the offset is always (0, 0).
                // This puts the points exactly on their reference corners.
                offset.X = base.BoundingRectangle.Left - base.BoundingRectangle.Left;
                offset.Y = base.BoundingRectangle.Top - base.BoundingRectangle.Top;
                if (this.ConnectionPoints.Contains("Inlet"))
                {
                    // The inlet sits on the top-left corner, where line1 and line3 start.
                    this.ConnectionPoints["Inlet"].PositionType = IxdaLio.DrariRix.ElementPointPositionType.AbsoluteFromTopLeftCorner;
                    this.ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
                }
                if (this.ConnectionPoints.Contains("Outlet"))
                {
                    // The outlet sits on the bottom-right corner, with zero offset.
                    this.ConnectionPoints["Outlet"].PositionType = IxdaLio.DrariRix.ElementPointPositionType.AbsoluteFromBottomRightCorner;
                    this.ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);
                    // Labels what leaves through the outlet.
                    this.ConnectionPoints["Outlet"].Product = "Mono Pump Discharge";
                }
            }
        }
    }
}
