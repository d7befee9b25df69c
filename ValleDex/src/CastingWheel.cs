/*
 * Defines a process unit element drawn as two toothed wheels, with a cage outline hanging from the
 * top edge between them, all scaled from the element's bounding rectangle. New instances start at
 * 2 by 1 meters, with location and rotation protection set. DrawSymbol lays out the wheels and the
 * cage and calls DrawWheel once per wheel. DrawWheel switches engine styles for the gray teeth and
 * puts the element's style back. Sizes left in display units are turned into meters. On joining a
 * diagram, the inlet and outlet are placed at the left and right centres unless the element is
 * drawn as a block.
 */
using System;
using System.ComponentModel;
using System.Drawing;


using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

using DorvoTec;


namespace ValleDex
{
    [CustomElementType("CastingWheel", "Morgan", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class CastingWheel : ValtevoBase, IProcessUnit, IControllerPointContainer,
        IDataPointContainer, IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
    {
        public CastingWheel() : base()
        {
            this.Size = new Size2D(
                new MeasurementUnit(2, MeasurementUnitType.Meter),
                new MeasurementUnit(1, MeasurementUnitType.Meter));

            // The two protection flags are combined, so both apply at once.
            this.Behavior.Protection = Protection.Location | Protection.FromRotation;
        }

        [Description("Constructor.")]
        protected CastingWheel(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // The version is written after the base data, and DeserializeObjectInfo reads the same
            // four numbers at the same point, so both sides must keep the same numbers and order.
            archive.WriteVersion(2, 0, 0, 7);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 7);
        }

        protected override void CloneInternals(BaseObject shallowCopy,
            bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }

        private void DrawSymbol(IRenderEngine engine)
        {
            MeasurementUnit low = new MeasurementUnit();
            low = BoundingRectangle.Width;
            MeasurementUnit high = new MeasurementUnit();
            high = BoundingRectangle.Height;
            MeasurementUnit circlediameter = new MeasurementUnit();
            // Worked example for the default 2 by 1 meter size: circlediameter is 0.3 and
            // wheeldiameter is (2 - 0.3) / 2 = 0.85, so each wheel is a 0.85 square inset 0.15
            // from the top.
            circlediameter = low * 0.15;
            MeasurementUnit wheeldiameter = new MeasurementUnit();
            wheeldiameter = (low - circlediameter) / 2;

            Rectangle2D rect = new Rectangle2D(
                    BoundingRectangle.Left, BoundingRectangle.Top + circlediameter / 2,
                        wheeldiameter, wheeldiameter);
            DrawWheel(engine, rect, wheeldiameter);
            // The second wheel and the cage outline are drawn against a transparent fill, taken
            // from a copy of the style so the element's own fill colour is kept.
            Style transparentStyle = Style.Clone() as Style;
            transparentStyle.FillProperties.Color = Color.Transparent;
            engine.Graphics.SetStyle(transparentStyle);

            // For a 2 meter width the second wheel starts at 1.0 + 0.15 = 1.15 and spans to 2.0,
            // ending flush with the right edge. This leaves a 0.3 gap between the wheels, from
            // 0.85 to 1.15.
            Rectangle2D rect1 = new Rectangle2D(
                    BoundingRectangle.Left + low * 0.5 + circlediameter / 2,
                        BoundingRectangle.Top + circlediameter / 2,
                        wheeldiameter, wheeldiameter);

            DrawWheel(engine, rect1, wheeldiameter);

            Point2D pntA = new Point2D();
            Point2D pntB = new Point2D();
            Point2D pntC = new Point2D();
            Point2D pntD = new Point2D();
            Point2D pntE = new Point2D();
            Point2D pntG = new Point2D();
            Point2D pntH = new Point2D();
            Point2D pntI = new Point2D();
            Point2D pntJ = new Point2D();
            Point2D pntK = new Point2D();
            Point2D pnt1 = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);

            pntA.X = pnt1.X + low / 2 - circlediameter / 4;
            pntA.Y = pnt1.Y;

            pntB.X = pnt1.X + low / 2 - circlediameter / 4;
            pntB.Y = pntA.Y + high / 6;

            pntC.X = pntB.X - circlediameter / 2;
            pntC.Y = pntB.Y + high / 10;

            pntD.X = pntC.X + circlediameter / 4;
            pntD.Y = pntC.Y + high / 9;

            pntE.X = pntD.X + circlediameter / 2.75;
            pntE.Y = pntD.Y - high / 13.5;

            pntK.X = pnt1.X + low / 2 + circlediameter / 4;
            pntK.Y = pnt1.Y;

            pntJ.X = pnt1.X + low / 2 + circlediameter / 4;
            pntJ.Y = pntK.Y + high / 6;

            pntI.X = pntJ.X + circlediameter / 2;
            pntI.Y = pntJ.Y + high / 10;

            pntH.X = pntI.X - circlediameter / 4;
            pntH.Y = pntI.Y + high / 9;

            pntG.X = pntH.X - circlediameter / 2.75;
            pntG.Y = pntH.Y - high / 13.5;
            // The ten lines run A through E, across to G, then back up the right side through K to
            // A, forming one closed outline that is filled and then stroked.
            Polyspline cage = new Polyspline();
            cage.AddToHead(new Line(pntA, pntB));
            cage.AddToTail(new Line(pntB, pntC));
            cage.AddToTail(new Line(pntC, pntD));
            cage.AddToTail(new Line(pntD, pntE));
            cage.AddToTail(new Line(pntE, pntG));
            cage.AddToTail(new Line(pntG, pntH));
            cage.AddToTail(new Line(pntH, pntI));
            cage.AddToTail(new Line(pntI, pntJ));
            cage.AddToTail(new Line(pntJ, pntK));
            cage.AddToTail(new Line(pntK, pntA));
            cage.CloseFigure();
            // DrawWheel went back to the element's style.
            engine.Graphics.SetStyle(transparentStyle);
            Rendering.FillGeometryPrimitive(engine, cage);
            Rendering.DrawGeometryPrimitive(engine, cage);
            // The element's style is restored before the temporary copy is disposed.
            engine.Graphics.SetStyle(Style);
            transparentStyle.Dispose();
        }

        /// <summary>
        /// Draws one wheel inside rect1, whose width and height are both taken as siz: a disc,
        /// sixteen gray teeth around a pitch circle, and a small centre circle. The element's Style
        /// is left set on the engine when it returns.
        /// </summary>
        private void DrawWheel(IRenderEngine engine, Rectangle2D rect1, MeasurementUnit siz)
        {
            Point2D pnt = new Point2D();
            Point2D temp = new Point2D();
            Point2D temp1;
            Point2D temp2;
            int n;
            double siz1;
            double siz2;
            MeasurementUnit diameter;

            // The disc uses whatever style is on the engine at the time of the call, so the two
            // calls from DrawSymbol can fill it differently.
            Arc arc = new Arc(rect1, 0, 360);
            Rendering.FillGeometryPrimitive(engine, arc);
            Rendering.DrawGeometryPrimitive(engine, arc);

            n = 16;
            siz1 = siz.Value;
            // The pitch radius is scaled so the teeth end on the disc's rim. Each tooth sticks out
            // diameter·π/16, and r·(1 + π/8) equals siz/2 when r = siz/2 · 16 / (16 + 2π). For siz
            // 0.85, r is about 0.305, the tooth length about 0.120, and their sum 0.425.
            siz2 = siz1 / 2 * n / (n + Math.PI * 2);

            diameter = new MeasurementUnit(siz2 * 2, MeasurementUnitType.Meter);

            Point2D pnt1 = new Point2D(rect1.Left + siz / 2, rect1.Y + siz / 2);

            // At angle zero the sine offset is 0 and the cosine offset is the full pitch radius,
            // so the first point lies straight off the centre along Y.
            MeasurementUnit x1 = diameter / 2 * new MeasurementUnit(Math.Sin(0 * 22.5 / 360 * Math.PI * 2), MeasurementUnitType.Meter);
            MeasurementUnit z1 = diameter / 2 * new MeasurementUnit(Math.Cos(0 * 22.5 / 360 * Math.PI * 2), MeasurementUnitType.Meter);

            pnt.X = pnt1.X + x1;
            pnt.Y = pnt1.Y + z1;
            // Sixteen steps of 22.5 degrees, where the last step, x2 = 16, lands back on the
            // starting point at 360 degrees so the ring closes. Each step builds a tooth on the
            // chord from the previous point pnt to the new point temp.
            for (int x2 = 1; x2 < 17; x2++)
            {
                x1 = diameter / 2 * new MeasurementUnit(Math.Sin(22.5 / 360 * Math.PI * 2 * x2), MeasurementUnitType.Meter);
                z1 = diameter / 2 * new MeasurementUnit(Math.Cos(22.5 / 360 * Math.PI * 2 * x2), MeasurementUnitType.Meter);

                temp.X = pnt1.X + x1;
                temp.Y = pnt1.Y + z1;
                double slope = 0;
                double slope1 = 0;
                double intercept = 0;
                double A = 0;
                double B = 0;
                double C = 0;
                double xValue = 0;
                double yValue = 0;

                if (temp.X.Value - pnt.X.Value != 0)
                    slope = (temp.Y.Value - pnt.Y.Value) / (temp.X.Value - pnt.X.Value);
                // slope1 is perpendicular to the chord. The line through temp with that slope is
                // intersected with a circle of radius diameter·π/n about temp, and A, B and C are
                // the coefficients of that quadratic in x, so both roots lie one tooth length from
                // temp.
                slope1 = -1 / slope;
                intercept = temp.Y.Value - slope1 * temp.X.Value;
                A = slope1 * slope1 + 1;
                B = (-2) * temp.X.Value - 2 * slope1 * temp.Y.Value + 2 * slope1 * intercept;
                C = temp.X.Value * temp.X.Value + temp.Y.Value * temp.Y.Value
                    - 2 * temp.Y.Value * intercept
                    + intercept * intercept
                    - (diameter.Value * Math.PI / n) * (diameter.Value * Math.PI / n);

                xValue = (-B + Math.Sqrt(B * B - 4 * A * C)) / (2 * A);
                siz1 = (pnt1.X.Value - temp.X.Value) * (pnt1.X.Value - temp.X.Value)
                    + (pnt1.Y.Value - temp.Y.Value) * (pnt1.Y.Value - temp.Y.Value);
                yValue = slope1 * xValue + intercept;
                // The + root is kept only if it lies at least as far from the wheel centre as temp
                // does; otherwise the − root is taken, so temp1 is the outward point.
                if ((pnt1.X.Value - xValue) * (pnt1.X.Value - xValue)
                    + (pnt1.Y.Value - yValue) * (pnt1.Y.Value - yValue)
                    < siz1)
                {
                    xValue = (-B - Math.Sqrt(B * B - 4 * A * C)) / (2 * A);
                }
                yValue = slope1 * xValue + intercept;
                temp1 = new Point2D(
                    new MeasurementUnit(xValue, MeasurementUnitType.Meter),
                     new MeasurementUnit(yValue, MeasurementUnitType.Meter));
                // The same construction is repeated at the chord's other end, pnt, giving temp2 as
                // the outward point one tooth length from pnt.
                if (temp.X.Value - pnt.X.Value != 0)
                    slope = (temp.Y.Value - pnt.Y.Value) / (temp.X.Value - pnt.X.Value);
                slope1 = -1 / slope;
                intercept = pnt.Y.Value - slope1 * pnt.X.Value;
                A = slope1 * slope1 + 1;
                B = (-2) * pnt.X.Value - 2 * slope1 * pnt.Y.Value + 2 * slope1 * intercept;
                C = pnt.X.Value * pnt.X.Value + pnt.Y.Value * pnt.Y.Value
                    - 2 * pnt.Y.Value * intercept
                    + intercept * intercept
                    - (diameter.Value * Math.PI / n) * (diameter.Value * Math.PI / n);

                xValue = (-B + Math.Sqrt(B * B - 4 * A * C)) / (2 * A);
                siz1 = (pnt1.X.Value - pnt.X.Value) * (pnt1.X.Value - pnt.X.Value)
                    + (pnt1.Y.Value - pnt.Y.Value) * (pnt1.Y.Value - pnt.Y.Value);
                yValue = slope1 * xValue + intercept;
                if ((pnt1.X.Value - xValue) * (pnt1.X.Value - xValue)
                    + (pnt1.Y.Value - yValue) * (pnt1.Y.Value - yValue)
                    < siz1)
                {
                    xValue = (-B - Math.Sqrt(B * B - 4 * A * C)) / (2 * A);
                }
                yValue = slope1 * xValue + intercept;
                temp2 = new Point2D(
                    new MeasurementUnit(xValue, MeasurementUnitType.Meter),
                     new MeasurementUnit(yValue, MeasurementUnitType.Meter));
                // pnt, temp, temp1 and temp2 make a closed four-sided tooth standing on the chord.
                Line cage1 = new Line(pnt, temp);
                Line cage2 = new Line(temp, temp1);
                Line cage3 = new Line(temp1, temp2);
                Polyspline cage = new Polyspline();
                cage.AddToHead(cage1);
                cage.AddToTail(cage2);
                cage.AddToTail(cage3);
                cage.CloseFigure();
                // Each tooth is filled gray with no outline through a throwaway style that is
                // disposed at the end of the block. The element's style is set again before the
                // next tooth.
                using (Style style = new Style())
                {
                    style.FillProperties.Color = Color.Gray;
                    style.OutlineProperties.Color = Color.Transparent;
                    engine.Graphics.SetStyle(style);
                    Rendering.FillGeometryPrimitive(engine, cage);

                }
                engine.Graphics.SetStyle(Style);
                // The new point becomes the start of the next chord.
                pnt = temp;
            }
            engine.Graphics.SetStyle(Style);
            // The centre circle is diameter / 2.5 across and inset by half the leftover space on
            // each axis. Because rect1's bottom minus siz is its top, the circle sits centred in
            // rect1, about 0.244 wide for siz 0.85.
            Arc arc1 = new Arc(new Rectangle2D(
                    rect1.Left + (siz-diameter / 2.5)/2, rect1.Bottom - diameter / 2.5 - (siz-diameter / 2.5)/2,
                        diameter / 2.5, diameter / 2.5), 0, 360);
            Rendering.DrawGeometryPrimitive(engine, arc1);
        }

        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);
            // After any size or position change, a size still in display units is switched to
            // meters.
            if (Size.GetUnitType() == MeasurementUnitType.Display)
            {
                Size.SetUnitType(MeasurementUnitType.Meter);
            }
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            // A size still in display units on arrival is replaced by 1 by 1 meter before the
            // connection points are placed, so they are laid out against that size.
            if (Size.GetUnitType() == MeasurementUnitType.Display)
            {
                Size = new Size2D(
                    new MeasurementUnit(1, MeasurementUnitType.Meter),
                    new MeasurementUnit(1, MeasurementUnitType.Meter));
            }
            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }

        #region input/output
        [Category("Process Unit")]
        [Description("The equipment number or tag.")]
        [CycadElement]
        public new EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            get
            {
                return base.EquipmentTagAndPosition;
            }
            set
            {
                // An unchanged value returns without events or a redraw. A change raises the
                // changing event, stores the value, invalidates, then raises the changed event.
                if (base.EquipmentTagAndPosition != value)
                {
                    RaisePropertyChangingEvent("EquipmentTagAndPosition", false);
                    base.EquipmentTagAndPosition = value;
                    Invalidate();
                    RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
                }
            }
        }
        #endregion

        #region ProcessUnitFriendlyName

        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return "Casting Wheel";
            }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Casting Wheel";
            }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "CSW";
            }
        }

        #endregion



        protected override void PositionConnectionPoints()
        {
            // Nothing is placed unless a connection point named Inlet exists. Block drawing hands
            // the whole layout to PositionConnectionPointsDrawAsABlock and returns.
            if (this.ConnectionPoints.Contains("Inlet"))
            {

                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }

                Point2D pnt;

                // Each point is set only if it exists. Both get a zero offset, so they sit exactly
                // on the left-centre and right-centre anchors.
                if (this.input1 != null)
                {
                    pnt = new Point2D();
                    pnt.Y = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                    pnt.X = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                    this.input1.PositionType = ElementPointPositionType.LeftCenter;
                    this.input1.Offset = new Point2DExtended(pnt);
                }
                if (this.output1 != null)
                {
                    pnt = new Point2D();
                    pnt.Y = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                    pnt.X = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                    this.output1.PositionType = ElementPointPositionType.RightCenter;
                    this.output1.Offset = new Point2DExtended(pnt);
                    // Only the outlet is given a product label.
                    this.output1.Product = "Casting Wheel Anodes";
                }

            }
        }
    }
}
