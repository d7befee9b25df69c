/*
 * Defines a slurry pump-set element for a diagram: it draws its own symbol, keeps its size in
 * inches, and places its connection points. The drawing code splits the bounding box height into
 * three equal bands of height `dia`. It draws an upper and a lower pump (a circle with a triangle)
 * inside a white frame. A line joins the two pumps to a point one sixth of the width from the
 * left, and a black discharge triangle sits at the frame's top-right corner.
 * `PositionConnectionPoints` uses the same band arithmetic, so the inlet and outlet line up with
 * the frame's upper edge and the gland seal water point lines up with the joining line.
 * `OnAddToDiagram` adds the gland seal water point before positioning and colouring all points.
 */
using System;
using System.Linq;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using DorvoTec;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
using System.ComponentModel;
using System.Drawing;



namespace ValleDex
{
    /// <summary>
    /// Slurry pump-set element registered as a custom element type; it builds on `PumpBase` and
    /// adds a symbol, serialization versioning and connection point placement.
    /// </summary>
    [CustomElementTypeAttribute("PumpSlurrySet", "Rowan", "Steady State"), TypeConverter(typeof(CycadElementTypeConverter))]
    class PumpSlurrySet : PumpBase, IProcessUnit, IControllerPointContainer, IDataPointContainer, IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
    {
        public PumpSlurrySet()
            : base()
        {
            // A new element starts as a 1 x 1 inch square, the same default that `OnAddToDiagram`
            // restores when the size is in display units.
            this.Size = new Size2D(new MeasurementUnit(1d, MeasurementUnitType.Inch), new MeasurementUnit(1d, MeasurementUnitType.Inch));
        }

        #region Serialization
        #region Construction and destruction
        /// <summary>
        /// Deserialization constructor; all stored state is read by the base class and by
        /// `DeserializeObjectInfo`.
        /// </summary>
        [Description("Constructor.")]
        protected PumpSlurrySet(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }
        #endregion
        #region Archive methods



        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // The version is written after the base data, so `DeserializeObjectInfo` must read it
            // in the same order and with the same numbers.
            archive.WriteVersion(2, 0, 0, 7);
        }
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // Reads the version written by `SerializeObjectInfo`; the base data is read first to
            // keep the archive in step.
            archive.ReadVersion(2, 0, 0, 7);
        }
        #endregion
        #endregion

        #region CloneInternals
        /// <summary>
        /// The class adds no fields of its own, so cloning only needs the base class copy.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #endregion

        #region IElementType Members

        protected override void DrawShape(IRenderEngine engine)
        {
            // The custom symbol is drawn only for the standard drawing selection; the base drawing
            // then runs in every mode, on top of the symbol.
            if (this.DrawingSelection == eDrawingSelection.Standard)
            {
                this.DrawSymbol(engine);

            }

            base.DrawShape(engine);

        }

        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D insertionPoint = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
            MeasurementUnit dia = new MeasurementUnit();
            // The height is split into three bands; for example, a 3 inch high box gives `dia` of
            // 1 inch, with each pump circle one band high.
            dia = (this.BoundingRectangle.Bottom - this.BoundingRectangle.Top) / 3;
            MeasurementUnit width = new MeasurementUnit();
            width = this.BoundingRectangle.Right - this.BoundingRectangle.Left;

            //Line 1
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Point2D p3 = new Point2D();
            p1.X = insertionPoint.X;
            p1.Y = insertionPoint.Y + dia / 2;
            p2.X = insertionPoint.X + width;
            p2.Y = insertionPoint.Y + dia / 2;

            Line line1 = new Line(p1, p2);

            // The second pump's origin lies `dia * 11/6` below the top; with `dia` = 1 inch, the
            // lower frame edge at `insertionPoint2.Y + dia/2` is about 2.33 inches below the top.
            Point2D insertionPoint2 = new Point2D(insertionPoint.X, insertionPoint.Y + dia + dia * 5 / 6);

            //Line 2
            p1.X = insertionPoint2.X + width;
            p1.Y = insertionPoint2.Y + dia / 2;
            p2.X = insertionPoint2.X;
            p2.Y = insertionPoint2.Y + dia / 2;

            Line line2 = new Line(p1, p2);

            //Line 3
            p1.X = insertionPoint.X;
            p1.Y = insertionPoint.Y + dia / 2;
            p2.X = insertionPoint.X;
            p2.Y = insertionPoint2.Y + dia / 2;

            Line line3 = new Line(p2, p1);

            //Line 4
            p1.X = insertionPoint.X + width;
            p1.Y = insertionPoint.Y + dia / 2;
            p2.X = insertionPoint.X + width;
            p2.Y = insertionPoint2.Y + dia / 2;

            Line line4 = new Line(p2, p1);

            //Outline
            Polyspline outline = new Polyspline();
            // Segments are added in the order top, right, bottom, left so the closed figure traces
            // the rectangle continuously.
            outline.AddToTail(line1);
            outline.AddToTail(line4);
            outline.AddToTail(line2);
            outline.AddToTail(line3);
            outline.CloseFigure();


            //Drawing Outline
            using (Style newStyle = new Style())
            {
                // The frame is drawn with a thin 0.3 pixel outline and a white fill, so it covers
                // the area behind the pumps.
                Style.CopyValue(newStyle);
                MeasurementUnit outlineThickness = new MeasurementUnit(0.3, MeasurementUnitType.Pixel);
                newStyle.OutlineProperties.Weight = new LineWeight(outlineThickness);
                newStyle.FillProperties.Color = Color.White;
                engine.Graphics.SetStyle(newStyle);
                Rendering.FillGeometryPrimitive(engine, outline);
                Rendering.DrawGeometryPrimitive(engine, outline);

            }

            //Pump Discharge
            MeasurementUnit dia1 = new MeasurementUnit();
            // The discharge triangle has a fixed physical size that does not scale with the
            // element: 8/3 cm tall with a base of 2 x 2/3 = 4/3 cm.
            dia1 = new MeasurementUnit(8.0 / 3.0, MeasurementUnitType.Centimeter);
            MeasurementUnit width1 = new MeasurementUnit();
            width1 = new MeasurementUnit(dia1.Value / 4, MeasurementUnitType.Centimeter);

            Polyspline outline1 = new Polyspline();
            Point2D pl1 = new Point2D();
            Point2D pl2 = new Point2D();
            Line line11 = null;
            Line line21 = null;
            Line line31 = null;
            // The apex is the top-right corner of the frame. The two base corners are offset
            // `width1` to each side and `dia1` along Y from it.
            pl1 = line4.EndPoint;

            pl2.X = pl1.X - width1;
            pl2.Y = pl1.Y + dia1;

            line11 = new Line(pl1, pl2);

            pl1.X = pl1.X + width1;
            pl1.Y = pl1.Y + dia1;

            line21 = new Line(pl2, pl1);

            // The third side runs from the right base corner back to the corner point, closing the
            // triangle.
            line31 = new Line(pl1, line4.EndPoint);

            outline1.AddToTail(line11);
            outline1.AddToTail(line21);
            outline1.AddToTail(line31);
            outline1.CloseFigure();


            using (Style newStyle = new Style())
            {
                Style.CopyValue(newStyle);
                engine.Graphics.SetStyle(newStyle);

                // Each pump triangle has its apex on the centre line, `dia/6` below the circle's
                // top. Its base runs `dia/2` to each side at `dia * 7/6` below the top, which
                // reaches past the bottom of the circle.
                p1.X = insertionPoint.X + width / 2 ;
                p1.Y = insertionPoint.Y + dia / 2 / 3;

                p2.X = insertionPoint.X + width / 2 - dia / 2;
                p2.Y = insertionPoint.Y + dia + dia / 6;

                p3.X = insertionPoint.X + width / 2 + dia / 2;
                p3.Y = insertionPoint.Y + dia + dia / 6;

                Line l1 = new Line(p1, p2);
                Line l2 = new Line(p2, p3);
                Line l3 = new Line(p3, p1);

                Polyspline p = new Polyspline();
                p.AddToTail(l1);
                p.AddToTail(l2);
                p.AddToTail(l3);
                p.CloseFigure();

                Rendering.DrawGeometryPrimitive(engine, p);

                // The circle's bounding square is one band (`dia`) wide, centred horizontally and
                // starting at the top of the element; a full 0 to 360 degree arc makes the circle.
                Rectangle2D r1 = new Rectangle2D(insertionPoint.X + width / 2 - dia / 2, insertionPoint.Y, dia, dia);

                Arc a1 = new Arc(r1, 0.0f, 360.0f);
                Polyspline p1f = new Polyspline();
                p1f.AddToTail(a1);
                Rendering.FillGeometryPrimitive(engine, p1f);

                Rendering.DrawGeometryPrimitive(engine, p1f);

                // The lower pump repeats the upper pump's geometry, measured from
                // `insertionPoint2` instead of the element's top.
                p1.X = insertionPoint2.X + width / 2 ;
                p1.Y = insertionPoint2.Y + dia / 2 / 3;

                p2.X = insertionPoint2.X + width / 2 - dia / 2;
                p2.Y = insertionPoint2.Y + dia + dia / 6;

                p3.X = insertionPoint2.X + width / 2 + dia / 2;
                p3.Y = insertionPoint2.Y + dia + dia / 6;

                l1 = new Line(p1, p2);
                l2 = new Line(p2, p3);
                l3 = new Line(p3, p1);

                p = new Polyspline();
                p.AddToTail(l1);
                p.AddToTail(l2);
                p.AddToTail(l3);
                p.CloseFigure();

                Rendering.DrawGeometryPrimitive(engine, p);

                Rectangle2D r2 = new Rectangle2D(insertionPoint2.X + width / 2 - dia / 2, insertionPoint2.Y, dia, dia);
                Arc a2 = new Arc(r2, 0.0f, 360.0f);
                Polyspline p2f = new Polyspline();
                p2f.AddToTail(a2);
                Rendering.FillGeometryPrimitive(engine, p2f);

                Rendering.DrawGeometryPrimitive(engine, p2f);



                using (Style newStyle2 = new Style())
                {

                    Style.CopyValue(newStyle2);
                    MeasurementUnit outlineThickness = new MeasurementUnit(0.3, MeasurementUnitType.Pixel);
                    newStyle2.OutlineProperties.Weight = new LineWeight(outlineThickness);
                    newStyle2.FillProperties.Color = Color.White;
                    engine.Graphics.SetStyle(newStyle2);
                    // The joining line starts at the upper pump's centre, slants down `dia/2` to
                    // one sixth of the width from the left, then runs straight down.
                    p1 = r1.Center;
                    p2.X = insertionPoint.X + width / 6;
                    p2.Y = p1.Y + dia / 2;
                    Line line5 = new Line(p1, p2);

                    p3.X = insertionPoint.X + width / 6;
                    // `insertionPoint.Y + dia * 3` equals the bottom of the bounding rectangle
                    // because `dia` is a third of the height, so the line ends on the edge where
                    // the gland seal water point sits.
                    p3.Y = insertionPoint.Y + dia * 3;
                    Line line6 = new Line(p2, p3);

                    Polyspline po1 = new Polyspline();
                    po1.AddToTail(line5);
                    po1.AddToTail(line6);

                    Rendering.DrawGeometryPrimitive(engine, po1);


                    // The lower pump gets only the slanted segment; it meets the vertical line at
                    // the same X.
                    p1 = r2.Center;
                    p2.X =insertionPoint.X + width / 6;
                    p2.Y = p1.Y + dia / 2;

                    Rendering.DrawLine(engine, p1, p2);
                }
            }


            //Filling pump discharge shape and drawing outline
            using (Style newStyle = new Style())
            {
                // The discharge triangle is drawn last, filled black with a thick flat-capped
                // outline, so it stays visible over the frame corner.
                newStyle.FillProperties.Color = Color.Black;
                newStyle.OutlineProperties = this.Style.OutlineProperties;
                newStyle.OutlineProperties.EndCap = LineCap.Flat;
                newStyle.OutlineProperties.Weight = new LineWeight(LineWeightType.Thick);
                engine.Graphics.SetStyle(newStyle);
                Rendering.FillGeometryPrimitive(engine, outline1);
                Rendering.DrawGeometryPrimitive(engine, outline1);

            }

            // Tag text is drawn after all the shapes.
            this.DrawTagText(engine);
        }

        #endregion


        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            // A size held in display units is replaced by the 1 x 1 inch default rather than
            // converted.
            if (this.Size.GetUnitType() == MeasurementUnitType.Display)
            {
                this.Size = new Size2D(new MeasurementUnit(1d, MeasurementUnitType.Inch), new MeasurementUnit(1d, MeasurementUnitType.Inch));

            }

            // The gland seal water point is added only if it exists and is not already present,
            // whether as the same object or as another point with that name, so re-adding the
            // element does not duplicate it.
            if (this.glandsealwater != null && !this.ConnectionPoints.Contains(this.glandsealwater) && !this.ConnectionPoints.Contains("Gland Seal Water"))
            {

                this.ConnectionPoints.Add(this.glandsealwater);

            }

            // Points are positioned before they are coloured, and only after the gland seal water
            // point may have been added, so that point is included.
            this.PositionConnectionPoints();
            this.ColorAllConnectionPoints();

            // The tag is always reset to bottom centre when the element is added to a diagram.
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
        }

        [Category("Process Unit"), Description("The equipment number or tag."), CycadElementAttribute()]
        public new EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            get
            {
                return base.EquipmentTagAndPosition;
            }
            set
            {
                // Events and redraws happen only when the new value differs; the changing event
                // comes before the assignment and the changed event after the invalidate.
                if (base.EquipmentTagAndPosition != value)
                {
                    this.RaisePropertyChangingEvent("EquipmentTagAndPosition", false);
                    base.EquipmentTagAndPosition = value;
                    this.Invalidate();
                    this.RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
                }
            }
        }

        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);

            if (this.Size.GetUnitType() == MeasurementUnitType.Display)
            {
                // Unlike `OnAddToDiagram`, this changes only the unit type and keeps the existing
                // numbers.
                this.Size.SetUnitType(MeasurementUnitType.Inch);

            }


        }


        // Through IProcessUnit
        #region Through IProcessUnit
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return "Slurry Pump";
            }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Slurry Pump";
                
            }
        }

        #region IProcessUnit Members

        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "PMS";
            }
        }
        #endregion
        #endregion



        protected override void PositionConnectionPoints()
        {
            // Nothing is positioned until an "Inlet" point exists; in block mode placement is
            // delegated to the block layout.
            if (ConnectionPoints.Contains("Inlet"))
            {
                if (this.DrawAsBlock)
                {
                    this.PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    MeasurementUnit drumHeight = new MeasurementUnit();
                    // `drumHeight` is computed as Top minus Bottom, the opposite sign to `dia` in
                    // `DrawSymbol`, so `-drumHeight / 2` equals `dia / 2`.
                    drumHeight = (this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) / 3;

                    MeasurementUnit drumWidth = new MeasurementUnit();
                    drumWidth = this.BoundingRectangle.Left - this.BoundingRectangle.Right;


                    Point2D offset = new Point2D();
                    offset.X = this.BoundingRectangle.Left - this.BoundingRectangle.Left;
                    // The Left-Left and Top-Top terms are zero, so the inlet offset is (0, dia/2);
                    // with `dia` = 1 inch that is half an inch, level with the frame's top edge in
                    // the symbol.
                    offset.Y = -drumHeight / 2 + (this.BoundingRectangle.Top - this.BoundingRectangle.Top);
                    if (ConnectionPoints.Contains("Inlet"))
                    {

                        ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.AbsoluteNoWrap;
                        ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
                    }

                    offset.X = this.BoundingRectangle.Right - this.BoundingRectangle.Right;
                    offset.Y = -drumHeight / 2 + (this.BoundingRectangle.Top - this.BoundingRectangle.Top);
                    if (ConnectionPoints.Contains("Outlet"))
                    {

                        // The outlet uses the same (0, dia/2) offset as the inlet but a different
                        // position type, and its product is labelled as the pump discharge.
                        ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Relative180;
                        ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);
                        ConnectionPoints["Outlet"].Product = "Slurry Pump Discharge";
                    }

                    // `drumWidth` is Left minus Right, so `-drumWidth / 6` is one sixth of the
                    // width, the same X as the vertical joining line in the symbol.
                    offset.X = -drumWidth / 6 + (this.BoundingRectangle.Left - this.BoundingRectangle.Left);
                    offset.Y = this.BoundingRectangle.Bottom - this.BoundingRectangle.Bottom;
                    if (ConnectionPoints.Contains("Gland Seal Water"))
                    {

                        ConnectionPoints["Gland Seal Water"].PositionType = ElementPointPositionType.Relative270;
                        ConnectionPoints["Gland Seal Water"].Offset = (Point2DExtended)(offset);

                    }
                }
            }
        }

    }
}
