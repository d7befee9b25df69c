/*
 * Defines a tower-mill process element that draws its own symbol, places its inlet and outlet
 * connection points, and gives the diagram fixed names and an equipment code. DrawShape draws the
 * symbol only in the standard drawing selection, then hands over to the base drawing. DrawSymbol
 * lays out filled rectangles and a sloped top, each as a fraction of the bounding rectangle's
 * width and height, and finishes with DrawFirstSpiral's rungs and central shaft. When the element
 * joins a diagram, OnAddToDiagram positions and colours the connection points. Serialization adds
 * only a version marker after the base class data.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

using DorvoTec;

namespace ValleDex
{
    [CustomElementType("MillTower", "Tamsin", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class MillTower : MillBase
    {
        #region "Constructors"

        public MillTower()
            : base()
        {
            // Default footprint of 1.5 m wide by 3 m tall. Every drawing and connection-point
            // offset below is a fraction of the bounding rectangle, so this sets the 1:2
            // proportions of the symbol.
            Size = new Size2D(new MeasurementUnit(1.5, MeasurementUnitType.Meter), new MeasurementUnit(3.0, MeasurementUnitType.Meter));
        }

        #region "Serialization"

        /// <summary>
        /// Rebuilds the element from an archive. All state is read by the base constructor, because
        /// this class declares no fields of its own.
        /// </summary>
        [Description("Constructor.")]
        protected MillTower(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            // Written after the base data. It must stay identical to the ReadVersion call in
            // DeserializeObjectInfo so that archives written here can be read back.
            archive.WriteVersion(2, 0x0, 0x0, 0x8);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            archive.ReadVersion(2, 0x0, 0x0, 0x8);
        }

        #endregion
        #endregion

        #region "Internal Methods"

        /// <summary>
        /// Adds nothing beyond the base copy, because the class keeps no fields.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        #endregion

        #region "Video Methods"

        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is drawn only in the standard selection. base.DrawShape runs in every
            // case, after the symbol, so its output lands on top.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }

        /// <summary>
        /// Draws the coil inside the body as unfilled horizontal rungs on both sides of a central
        /// shaft. With r = 0.05w, each left rung runs from 0.1w to 0.45w and each right rung from
        /// 0.9w to 0.55w, which leaves a 0.1w gap that the shaft rectangle drawn at the end exactly
        /// covers.
        /// </summary>
        private void DrawFirstSpiral(IRenderEngine engine)
        {
            Point2D leftTop = new Point2D();
            leftTop.Y = BoundingRectangle.Top;
            leftTop.X = BoundingRectangle.Left;

            Point2D[] grid = new Point2D[4];

            MeasurementUnit w = new MeasurementUnit();
            w = BoundingRectangle.Width;
            MeasurementUnit h = new MeasurementUnit();
            h = BoundingRectangle.Height;

            MeasurementUnit e = h * 0.1;
            MeasurementUnit g = h * 0.05;

            MeasurementUnit r = w * 0.05;
            MeasurementUnit f = h * 0.025;

            MeasurementUnit ss = w * 0.4;

            Point2D pp1 = new Point2D();
            Point2D pp2 = new Point2D();

            // Ten rung pairs spaced (0.85 - 0.45) / 10 = 0.04 of the height, starting at 0.45h.
            // For example, i = 3 gives 0.45 + 0.12 = 0.57h, and i = 9 stops at 0.81h.
            for (int i = 0; i < 10; i++)
            {
                pp1.X = leftTop.X + w * 0.1;
                pp1.Y = leftTop.Y + h * 0.45 + (0.85 - 0.45) / 10 * i * h;

                pp2.X = leftTop.X + ( w/2 - r);
                pp2.Y = pp1.Y;

                Line _line12 = new Line(pp1, pp2);
                Rendering.DrawGeometryPrimitive(engine, _line12); 

                pp1.X = leftTop.X + w * 0.9;
                pp1.Y = leftTop.Y + h * 0.45 + (0.85 - 0.45) / 10 * i * h;

                pp2.X = leftTop.X + (w/2 + r);
                pp2.Y = pp1.Y;

                Line _line13 = new Line(pp1, pp2);
                Rendering.DrawGeometryPrimitive(engine, _line13); 
            }

            // The loop never reaches 0.85h, so the eleventh pair is drawn here to close the range.
            pp1.X = leftTop.X + w * 0.1;
            pp1.Y = leftTop.Y + h * 0.85;

            pp2.X = leftTop.X + (w/2 - r);
            pp2.Y = pp1.Y;

            Line _line41 = new Line(pp1, pp2);
            Rendering.DrawGeometryPrimitive(engine, _line41); 

            pp1.X = leftTop.X + w * 0.9;
            pp1.Y = leftTop.Y + h * 0.85;

            pp2.X = leftTop.X + (w/2 + r);
            pp2.Y = pp1.Y;

            Line _line42 = new Line(pp1, pp2);
            Rendering.DrawGeometryPrimitive(engine, _line42);

            // The shaft spans 0.45w to 0.55w across and 0.4h to 0.9h down. It starts above the
            // first rung and ends at the bottom edge of the body, which DrawSymbol draws from 0.4h
            // to 0.9h.
            Rectangle2D _rect3 = new Rectangle2D(leftTop.X  + w/2-r, leftTop.Y + h*0.4, r*2, 0.5*h);
            Rendering.DrawGeometryPrimitive(engine, _rect3);
        }

        /// <summary>
        /// Draws the coil as a helix seen side-on, with x = centre - 0.4w·cos(angle) and y rising
        /// 0.4h/3 per full turn from 0.45h. Three turns (6π) therefore end at 0.85h, the same band
        /// DrawFirstSpiral's rungs cover. The helix is split into separate curves where it passes
        /// the shaft edges at centre ± r.
        /// </summary>
        private void DrawSecondSpiral(IRenderEngine engine)
        {
            Point2D leftTop = new Point2D();
            leftTop.Y = BoundingRectangle.Top;
            leftTop.X = BoundingRectangle.Left;

            Point2D[] grid = new Point2D[4];

            MeasurementUnit w = new MeasurementUnit();
            w = BoundingRectangle.Width;
            MeasurementUnit h = new MeasurementUnit();
            h = BoundingRectangle.Height;

            MeasurementUnit e = h * 0.1;
            MeasurementUnit g = h * 0.05;

            MeasurementUnit r = w * 0.05;
            MeasurementUnit f = h * 0.025;

            MeasurementUnit ss = w * 0.4;

            Point2D center = new Point2D();
            center.X = leftTop.X + w / 2;
            center.Y = leftTop.Y + h * 0.45;

            CardinalCurve _spi1 = new CardinalCurve(0.5f);
            double startTorAngle = 0.0;
            // r/ss is 0.05w / 0.4w = 0.125 for any nonzero width. acos(0.125) + π ≈ 4.59 rad is
            // where cos = -0.125, that is x = centre + r, the right edge of the shaft. The first
            // curve runs there from its left end at 0.1w.
            double endTorAngle = Math.Acos(r.Value / ss.Value) + Math.PI;
            double detaAngle = (endTorAngle - startTorAngle) / 20;
            double cur_angle = 0.0;
            cur_angle = startTorAngle;
            // Points k = 0..20 give 21 points and 20 equal steps, so both end angles are included.
            for (int k = 0; k <= 20; k++)
            {
                cur_angle = startTorAngle + k * detaAngle;
                Point2D _pt = new Point2D();
                _pt.Y = center.Y + cur_angle * h * 0.4 / (2 * Math.PI) / 3;
                _pt.X = center.X + -ss * Math.Cos(cur_angle);
                _spi1.Add(_pt);
            }
            Rendering.DrawGeometryPrimitive(engine, _spi1);

            // acos(-0.125) + π ≈ 4.84 rad is where x = centre - r, the left shaft edge. The
            // stretch between 4.59 and 4.84 rad is left undrawn where the coil crosses the shaft.
            startTorAngle = Math.Acos(-r.Value / ss.Value) + Math.PI;
            endTorAngle += 2 * Math.PI;
            detaAngle = (endTorAngle - startTorAngle) / 20;    
            // Each pass draws one curve from the left shaft edge round to the right shaft edge one
            // turn later, then moves both angles on by 2π.
            for (int j = 0; j < 2; j++)
            {
                CardinalCurve _spi2 = new CardinalCurve(0.5f);
                for (int l = 0; l <= 20; l++)
                {
                    cur_angle = startTorAngle + l * detaAngle;
                    Point2D _pt = new Point2D();
                    _pt.Y = center.Y + cur_angle * h * 0.4 / (2 * Math.PI) / 3;
                    _pt.X = center.X + -ss * Math.Cos(cur_angle);
                    _spi2.Add(_pt);

                }
                Rendering.DrawGeometryPrimitive(engine, _spi2);
                startTorAngle += 2 * Math.PI;
                endTorAngle += 2 * Math.PI;
            }
            // After the two passes the start is acos(-0.125) + 5π, again at the left shaft edge.
            // The end 6π gives cos = 1, so the coil finishes at x = 0.1w, y = 0.45h + 3·(0.4h/3) =
            // 0.85h.
            startTorAngle = Math.Acos(-r.Value / ss.Value) + 5 * Math.PI;
            endTorAngle = 6 * Math.PI;
            detaAngle = (endTorAngle - startTorAngle) / 20;   
            CardinalCurve _spi3 = new CardinalCurve(0.5f);
            for (int n = 0; n <= 20; n++)
            {
                cur_angle = startTorAngle + n * detaAngle;
                Point2D _pt = new Point2D();
                _pt.Y = center.Y + cur_angle * h * 0.4 / (2 * Math.PI) / 3;
                _pt.X = center.X + -ss * Math.Cos(cur_angle);
                _spi3.Add(_pt);
            }
            Rendering.DrawGeometryPrimitive(engine, _spi3);


        }

        /// <summary>
        /// Constructs the symbol for the current grinding mill tower.
        /// </summary>
        /// <param name="engine"></param>
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D leftTop = new Point2D();
            Point2D wh = new Point2D();
            Point2D temp = new Point2D();
            leftTop.Y = BoundingRectangle.Top;
            leftTop.X = BoundingRectangle.Left;

            MeasurementUnit w = new MeasurementUnit();
            w = BoundingRectangle.Width;
            MeasurementUnit h = new MeasurementUnit();
            h = BoundingRectangle.Height;

            MeasurementUnit e = h*0.05;
            MeasurementUnit g = w * 0.05;

            MeasurementUnit r = w * 0.04;
            MeasurementUnit f = h * 0.04;

            wh.X = leftTop.X + w;
            wh.Y = leftTop.Y + h;
            temp.X = leftTop.X;
            temp.Y = leftTop.Y + 0.9 * h;

            // Each part is filled and then outlined, and later parts overlap earlier ones, so the
            // order decides what stays visible. This base strip spans the full width from 0.9h to
            // h.
            Rectangle2D _r1 = new Rectangle2D(temp.X,temp.Y,w,0.1*h); 
            Rendering.FillGeometryPrimitive(engine, _r1);
            Rendering.DrawGeometryPrimitive(engine, _r1);

            // The body is inset 0.05w on each side and spans 0.4h to 0.9h. The rungs and shaft
            // from DrawFirstSpiral are drawn over it.
            Rectangle2D _r2 = new Rectangle2D(leftTop.X + 0.05 * w, leftTop.Y + h * 0.4, w * 0.9, h*0.5);
            Rendering.FillGeometryPrimitive(engine, _r2);
            Rendering.DrawGeometryPrimitive(engine, _r2);

            // A band above the body, inset 0.1w, spanning 0.3h to 0.4h.
            Rectangle2D _r3 = new Rectangle2D(leftTop.X + 0.1*w, leftTop.Y + h * 0.3, w * 0.8, h * 0.1);
            Rendering.FillGeometryPrimitive(engine, _r3);
            Rendering.DrawGeometryPrimitive(engine, _r3);

            // Three joined lines run from (0.15w, 0.3h) up to (0.2w, 0.2h), across to (0.8w, 0.2h)
            // and down to (0.85w, 0.3h). They form a sloped top that sits on the band and is
            // filled like the rectangles.
            Polyspline _pl1 = new Polyspline();
            temp.X = leftTop.X + 0.15 * w;
            temp.Y = leftTop.Y + h * 0.3;
            wh.X = leftTop.X + 0.2 * w;
            wh.Y = leftTop.Y + h * 0.2;
            _pl1.AddToTail(new Line(temp,wh));
            temp.X = leftTop.X + 0.2 * w;
            temp.Y = leftTop.Y + h * 0.2;
            wh.X = leftTop.X + 0.8 * w;
            wh.Y = leftTop.Y + h * 0.2;
            _pl1.AddToTail(new Line(temp, wh));
            temp.X = leftTop.X + 0.8 * w;
            temp.Y = leftTop.Y + h * 0.2;
            wh.X = leftTop.X + 0.85 * w;
            wh.Y = leftTop.Y + h * 0.3;
            _pl1.AddToTail(new Line(temp, wh));
            Rendering.FillGeometryPrimitive(engine, _pl1);
            Rendering.DrawGeometryPrimitive(engine, _pl1);

            // A neck from 0.4w to 0.6w at 0.1h to 0.2h, followed by a wider cap from 0.35w to
            // 0.65w at the very top.
            Rectangle2D _r4 = new Rectangle2D(leftTop.X + 0.4 * w, leftTop.Y + h * 0.1, w * 0.2, h * 0.1);
            Rendering.FillGeometryPrimitive(engine, _r4);
            Rendering.DrawGeometryPrimitive(engine, _r4);

            Rectangle2D _r5 = new Rectangle2D(leftTop.X + 0.35 * w, leftTop.Y, w * 0.3, h * 0.1);
            Rendering.FillGeometryPrimitive(engine, _r5);
            Rendering.DrawGeometryPrimitive(engine, _r5);

            // A small stub on the right edge, from 0.9w to w, level with the lower half of the
            // band at 0.35h to 0.4h.
            Rectangle2D _r6 = new Rectangle2D(leftTop.X + 0.9 * w, leftTop.Y + h * 0.35, w * 0.1, h * 0.05);
            Rendering.FillGeometryPrimitive(engine, _r6);
            Rendering.DrawGeometryPrimitive(engine, _r6);

            // Called last so the coil outlines are not hidden under the filled body.
            DrawFirstSpiral(engine);



        }

        #endregion

        #region "Internal Methods"

        protected override void OnAddToDiagram(Document document)
        {
            // Connection points are positioned and coloured only after base.OnAddToDiagram has
            // run, and the equipment tag is centred on the symbol.
            base.OnAddToDiagram(document);

            PositionConnectionPoints();
            ColorAllConnectionPoints();
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleCentre;
            
        }

        #endregion

        #region "Properties"

        /// <summary>
        /// Browsable(false) hides these overrides from a property grid. The names and the code are
        /// the same for every tower mill.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Tower Mill"; }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Tower Mill";}
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get { return "MLT"; }
        }

        protected override void PositionConnectionPoints()
        {
            // Without an Inlet point nothing is positioned, not even an Outlet. Block drawing uses
            // the base block layout instead of the offsets below.
            if (!ConnectionPoints.Contains("Inlet")) return;
            if (DrawAsBlock)
            {
                PositionConnectionPointsDrawAsABlock();
                return;
            }
            
            
            Point2D tempPoint = new Point2D();
            if (ConnectionPoints.Contains("Inlet"))
            {
                // The inlet offset is 0.05 of the width and 0.3 of the height, anchored to the
                // left side. For a 1.5 m by 3 m rectangle that is (0.075 m, 0.9 m).
                tempPoint.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.05;
                tempPoint.Y = (BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.3;
                ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Left;
                ConnectionPoints["Inlet"].Offset = (Point2DExtended)(tempPoint);
            }
            if (ConnectionPoints.Contains("Outlet"))
            {
                // The outlet sits on the right with zero horizontal offset. Its Y uses Top minus
                // Bottom, the reverse of the inlet's Bottom minus Top, so for a 3 m height it has
                // magnitude 0.375 m and the opposite sign to the inlet's offset.
                tempPoint.X = -((BoundingRectangle.Right - BoundingRectangle.Left) * 0.0);
                tempPoint.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.125;
                ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Right;
                ConnectionPoints["Outlet"].Offset = (Point2DExtended)(tempPoint);
                ConnectionPoints["Outlet"].Product = "Tower Mill Product";
            }
        }
        #endregion "Properties"


    }
}
