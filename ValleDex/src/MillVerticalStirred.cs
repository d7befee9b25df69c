/*
 * Defines a stirred mill diagram element with a default 1.5 by 3 inch size, its own version stamp
 * in serialized data, and fixed display names and equipment code. In the standard drawing
 * selection, DrawSymbol fills a stack of rectangles and a trapezoid, each sized as a fraction of
 * the bounding rectangle. DrawFirstSpiral and DrawSecondSpiral then lay two interleaved helix
 * curves over the body, with gaps where each curve crosses the narrow centre rectangle. When the
 * element is added to a diagram, PositionConnectionPoints places the Inlet and Outlet points as
 * offsets taken from the bounding rectangle, unless the element is drawn as a block.
 */
using DorvoTec;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using System;
using System.ComponentModel;

namespace ValleDex
{
    /// <summary>
    /// Element type for the stirred mill. Over MillBase it adds only drawing, fixed naming strings,
    /// a version stamp and connection point placement.
    /// </summary>
    [CustomElementType("MillVerticalStirred", "Halvard", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class MillVerticalStirred : MillBase
    {
        public MillVerticalStirred()
        {
            // The default is 1.5 in wide by 3.0 in tall. All drawing code works in fractions of
            // the bounding rectangle, so at this size 0.1 of the height is 0.3 in.
            this.Size = new Size2D(new MeasurementUnit(1.5, MeasurementUnitType.Inch), new MeasurementUnit(3.0, MeasurementUnitType.Inch));
        }

        #region Serialization

        /// <summary>
        /// Used when reading from an archive. The class declares no fields of its own, so the
        /// archive goes straight to the base.
        /// </summary>
        [Description("Constructor.")]
        protected MillVerticalStirred(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // The stamp is written after the base data, and DeserializeObjectInfo reads it back at
            // the same point with the same four numbers, so the two calls must be kept matching.
            archive.WriteVersion(2, 0, 0, 8);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 8);
        }
        #endregion

        /// <summary>
        /// Adds nothing to the base clone because the class declares no fields.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        #region Drawing

        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is drawn only for the standard selection. base.DrawShape runs afterwards
            // in every case, so whatever the base renders sits over the symbol.
            if (this.DrawingSelection == eDrawingSelection.Standard)
            {
                this.DrawSymbol(engine);
            }

            base.DrawShape(engine);
        }


        /// <summary>
        /// Draws the shaft, four guide lines and one helix that starts at the right side of the
        /// centre line.
        /// </summary>
        private void DrawFirstSpiral(IRenderEngine engine)
        {
            // Y offsets are added to Top, so larger fractions of scaley lie lower in the symbol.
            Point2D insertionPoint = new Point2D();
            insertionPoint.Y = this.BoundingRectangle.Top;
            insertionPoint.X = this.BoundingRectangle.Left;

            MeasurementUnit scalex = new MeasurementUnit();
            scalex = this.BoundingRectangle.Width;
            MeasurementUnit scaley = new MeasurementUnit();
            scaley = this.BoundingRectangle.Height;

            MeasurementUnit dblwidth = new MeasurementUnit();
            // dblwidth is half the shaft width and majorRadii is the spiral radius; at the default
            // 1.5 in width they are 0.075 in and 0.6 in. Their ratio is always 0.125, which keeps
            // the Acos arguments below in range.
            dblwidth = scalex * 0.05;

            MeasurementUnit majorRadii = new MeasurementUnit();
            majorRadii = scalex * 0.4;

            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();

            // Horizontal lines at 45% and 85% of the height run from 10% and 90% of the width in
            // to the shaft edge on each side, matching the spiral's x span of centre plus or minus
            // majorRadii.
            p1.X = insertionPoint.X + scalex * 0.1;
            p1.Y = insertionPoint.Y + scaley * 0.45;
            p2.X = insertionPoint.X + (scalex / 2 - dblwidth);
            p2.Y = p1.Y;

            Line drawline = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, drawline);

            p1.X = insertionPoint.X + scalex * 0.9;
            p1.Y = insertionPoint.Y + scaley * 0.45;
            p2.X = insertionPoint.X + (scalex / 2 + dblwidth);
            p2.Y = p1.Y;

            Line drawline1 = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, drawline1);

            p1.X = insertionPoint.X + scalex * 0.1;
            p1.Y = insertionPoint.Y + scaley * 0.85;
            p2.X = insertionPoint.X + (scalex / 2 - dblwidth);
            p2.Y = p1.Y;

            Line drawline2 = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, drawline2);

            p1.X = insertionPoint.X + scalex * 0.9;
            p1.Y = insertionPoint.Y + scaley * 0.85;
            p2.X = insertionPoint.X + (scalex / 2 + dblwidth);
            p2.Y = p1.Y;

            Line drawline3 = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, drawline3);

            // The shaft is 2*dblwidth wide, centred horizontally, and runs from 40% to 85% of the
            // height.
            Rectangle2D rect = new Rectangle2D(insertionPoint.X + (scalex / 2 - dblwidth), insertionPoint.Y + scaley * 0.4, dblwidth * 2, scaley * 0.45);
            Rendering.DrawGeometryPrimitive(engine, rect);

            Point2D centerspiral = new Point2D();
            centerspiral.X = insertionPoint.X + scalex / 2;
            // The helix starts at 45% of the height. Y grows by 0.4*scaley/(2*pi) per radian, so
            // one full turn moves it down 40% of the height and ends on the 85% line, which is
            // 1.35 in to 2.55 in at the default size.
            centerspiral.Y = insertionPoint.Y + scaley * 0.45;

            CardinalCurve curvetest = new CardinalCurve(0.5f);

            double startangle = 0;
            // The first arc runs from angle 0, where x = centre + radius, to acos(0.125), about
            // 1.446 rad, where x = centre + dblwidth on the shaft's right edge. Twenty steps plus
            // the start give 21 samples.
            double endAngle = (Math.Acos((dblwidth.Value) / (majorRadii.Value)) - startangle) / 20;
            double argswep = 0;

            argswep = startangle;
            for (int i = 0; i <= 20; i++)
            {
                argswep = startangle + ((double)i * endAngle);
                Point2D pt = new Point2D();

                pt.Y = centerspiral.Y + argswep * scaley * 0.4 / (2 * Math.PI);
                pt.X = centerspiral.X + majorRadii * Math.Cos(argswep);
                curvetest.Add(pt);
            }

            Rendering.DrawGeometryPrimitive(engine, curvetest);

            //second

            startangle = Math.Acos((-dblwidth.Value) / (majorRadii.Value));
            // The second arc starts at acos(-0.125), about 1.696 rad, where x = centre - dblwidth
            // on the shaft's left edge, and runs to 2*pi. The stretch between the two shaft edges
            // is therefore left undrawn.
            endAngle = (2 * Math.PI - startangle) / 20;

            CardinalCurve subcurve = new CardinalCurve(0.5f);

            for (int i = 0; i <= 20; i++)
            {
                argswep = startangle + ((double)i * endAngle);
                Point2D pt = new Point2D();

                pt.Y = centerspiral.Y + argswep * scaley * 0.4 / (2 * Math.PI);
                pt.X = centerspiral.X + majorRadii * Math.Cos(argswep);
                subcurve.Add(pt);
            }

            Rendering.DrawGeometryPrimitive(engine, subcurve);
        }

        /// <summary>
        /// Mirrors the first helix by negating the radius, so angle 0 falls at centre - radius and
        /// this turn interleaves with the first one.
        /// </summary>
        private void DrawSecondSpiral(IRenderEngine engine)
        {
            Point2D insertionPoint = new Point2D();
            insertionPoint.Y = this.BoundingRectangle.Top;
            insertionPoint.X = this.BoundingRectangle.Left;

            MeasurementUnit scalex = new MeasurementUnit();
            scalex = this.BoundingRectangle.Width;
            MeasurementUnit scaley = new MeasurementUnit();
            scaley = this.BoundingRectangle.Height;

            MeasurementUnit dblwidth = new MeasurementUnit();
            dblwidth = scalex * 0.05;

            MeasurementUnit majorRadii = new MeasurementUnit();
            majorRadii = scalex * 0.4;

            Point2D centerspiral = new Point2D();
            centerspiral.X = insertionPoint.X + scalex / 2;
            centerspiral.Y = insertionPoint.Y + scaley * 0.45;


            CardinalCurve subcurve = new CardinalCurve(0.5f);

            double startangle = 0;
            // The first arc ends at acos(0.125) + pi, about 4.587 rad, where -radius*cos gives x =
            // centre + dblwidth; by then y is about 0.73 of a turn below the start.
            double endAngle = (Math.Acos((dblwidth.Value) / (majorRadii.Value)) + Math.PI - startangle) / 20;
            double argswep = 0;

            argswep = startangle;
            for (int i = 0; i <= 20; i++)
            {
                argswep = startangle + ((double)i * endAngle);
                Point2D pt = new Point2D();

                pt.Y = centerspiral.Y + argswep * scaley * 0.4 / (2 * Math.PI);
                pt.X = centerspiral.X + -majorRadii * Math.Cos(argswep);
                subcurve.Add(pt);
            }

            Rendering.DrawGeometryPrimitive(engine, subcurve);

            //second

            startangle = Math.Acos((-dblwidth.Value) / (majorRadii.Value)) + Math.PI;
            // The arc resumes at acos(-0.125) + pi, about 4.838 rad, at x = centre - dblwidth, and
            // ends at 2*pi back at centre - radius.
            endAngle = (2 * Math.PI - startangle) / 20;

            CardinalCurve subcurve2 = new CardinalCurve(0.5f);

            for (int i = 0; i <= 20; i++)
            {
                argswep = startangle + ((double)i * endAngle);
                Point2D pt = new Point2D();

                pt.Y = centerspiral.Y + argswep * scaley * 0.4 / (2 * Math.PI);
                pt.X = centerspiral.X + -majorRadii * Math.Cos(argswep);
                subcurve2.Add(pt);
            }

            Rendering.DrawGeometryPrimitive(engine, subcurve2);
        }

        /// <summary>
        /// Each part is filled and then outlined so its own fill does not cover the outline. Later
        /// parts paint over earlier ones, and the spirals come last so the body fill does not hide
        /// them.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D insertionPoint = new Point2D();
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            insertionPoint.Y = this.BoundingRectangle.Top;
            insertionPoint.X = this.BoundingRectangle.Left;
            MeasurementUnit scalex = new MeasurementUnit();
            scalex = this.BoundingRectangle.Width;
            MeasurementUnit scaley = new MeasurementUnit();
            scaley = this.BoundingRectangle.Height;

            p1.X = insertionPoint.X;
            p1.Y = insertionPoint.Y + 0.9 * scaley;

            // The foot band spans the full width and the bottom 10% of the height.
            Rectangle2D rectct = new Rectangle2D(p1.X, p1.Y, scalex, 0.1 * scaley);
            Rendering.FillGeometryPrimitive(engine, rectct);
            Rendering.DrawGeometryPrimitive(engine, rectct);

            // The body spans 5% to 95% of the width and 40% to 90% of the height, the area the
            // shaft and spirals are drawn over.
            Rectangle2D rectct1 = new Rectangle2D(insertionPoint.X + 0.05 * scalex, insertionPoint.Y + scaley * 0.4, 0.9 * scalex, scaley * 0.5);
            Rendering.FillGeometryPrimitive(engine, rectct1);
            Rendering.DrawGeometryPrimitive(engine, rectct1);

            // A band from 10% to 90% of the width sits directly above the body, between 30% and
            // 40% of the height.
            Rectangle2D rectct2 = new Rectangle2D(insertionPoint.X + 0.1 * scalex, insertionPoint.Y + scaley * 0.3, 0.8 * scalex, scaley * 0.1);
            Rendering.FillGeometryPrimitive(engine, rectct2);
            Rendering.DrawGeometryPrimitive(engine, rectct2);

            // Three joined lines form a trapezoid outline from (15%, 30%) up to the 20% line,
            // across, and back down to (85%, 30%).
            Polyspline boundary = new Polyspline();

            p1.X = insertionPoint.X + 0.15 * scalex;
            p1.Y = insertionPoint.Y + scaley * 0.3;
            p2.X = insertionPoint.X + 0.2 * scalex;
            p2.Y = insertionPoint.Y + scaley * 0.2;

            boundary.AddToTail(new Line(p1, p2));

            p1.X = insertionPoint.X + 0.2 * scalex;
            p1.Y = insertionPoint.Y + scaley * 0.2;
            p2.X = insertionPoint.X + 0.8 * scalex;
            p2.Y = insertionPoint.Y + scaley * 0.2;
            boundary.AddToTail(new Line(p1, p2));


            p1.X = insertionPoint.X + 0.8 * scalex;
            p1.Y = insertionPoint.Y + scaley * 0.2;
            p2.X = insertionPoint.X + 0.85 * scalex;
            p2.Y = insertionPoint.Y + scaley * 0.3;
            boundary.AddToTail(new Line(p1, p2));

            Rendering.FillGeometryPrimitive(engine, boundary);
            Rendering.DrawGeometryPrimitive(engine, boundary);

            // Two stacked blocks cap the top: 40% to 60% of the width at 10% to 20% of the height,
            // then 35% to 65% at 0% to 10%.
            Rectangle2D rectct3 = new Rectangle2D(insertionPoint.X + 0.4 * scalex, insertionPoint.Y + scaley * 0.1, 0.2 * scalex, scaley * 0.1);
            Rendering.FillGeometryPrimitive(engine, rectct3);
            Rendering.DrawGeometryPrimitive(engine, rectct3);


            Rectangle2D rectct4 = new Rectangle2D(insertionPoint.X + 0.35 * scalex, insertionPoint.Y, 0.3 * scalex, scaley * 0.1);
            Rendering.FillGeometryPrimitive(engine, rectct4);
            Rendering.DrawGeometryPrimitive(engine, rectct4);

            // The side nozzle spans 90% to 100% of the width and 35% to 40% of the height.
            Rectangle2D rectct5 = new Rectangle2D(insertionPoint.X + 0.9 * scalex, insertionPoint.Y + 0.35 * scaley, 0.1 * scalex, scaley * 0.05);
            Rendering.FillGeometryPrimitive(engine, rectct5);
            Rendering.DrawGeometryPrimitive(engine, rectct5);


            DrawFirstSpiral(engine);
            DrawSecondSpiral(engine);
        }

        #endregion

        #region CycadElement Interface
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            // Points are positioned before they are coloured, and the equipment tag is then set to
            // bottom centre.
            this.PositionConnectionPoints();
            this.ColorAllConnectionPoints();

            #region Equipment Tag and Position
            this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
            #endregion

        }

        /// <summary>
        /// Browsable(false) hides these fixed values from a property grid. Both names return the
        /// same text.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return "Stirred Mill";
            }
        }
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Stirred Mill";
            }
        }
        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "MLS";
            }
        }
        /// <summary>
        /// Nothing is placed unless an Inlet point exists, so the block layout is skipped too when
        /// Inlet is missing. Offsets are lengths taken from the bounding rectangle.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            if (this.ConnectionPoints.Contains("Inlet"))
            {

                if (this.DrawAsBlock)
                {
                    this.PositionConnectionPointsDrawAsABlock();
                    return;
                }
                Point2D Offset = new Point2D();

                if (this.ConnectionPoints.Contains("Inlet"))
                {

                    // Inlet at the right edge and 37.5% down from the top-left, the middle of the
                    // side nozzle drawn in DrawSymbol.
                    Offset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 1.0;
                    Offset.Y = (this.BoundingRectangle.Bottom - this.BoundingRectangle.Top) * 0.375;
                    this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.PercentageFromTopLeftClockwise;
                    this.ConnectionPoints["Inlet"].Offset = (Point2DExtended)Offset;
                }
                if (this.ConnectionPoints.Contains("Outlet"))
                {
                    // X is zero. Y is Top minus Bottom times 0.125, a negative value: -0.375 in at
                    // the default 3 in height.
                    Offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.00;
                    Offset.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.125;
                    this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.PercentageFromBottomRightClockwise;
                    this.ConnectionPoints["Outlet"].Offset = (Point2DExtended)Offset;
                    // Only the Outlet gets a product label.
                    this.ConnectionPoints["Outlet"].Product = "Stirred Mill Product";
                }
            }
        }

        #endregion
    }
}
