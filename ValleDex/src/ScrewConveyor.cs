/*
 * Defines a screw conveyor diagram element that draws a side-elevation symbol scaled to its
 * bounding rectangle, keeps its size in meters and places an inlet and an outlet connection point.
 * DrawShape adds the symbol in front of the base drawing only for the standard drawing selection.
 * OnAddToDiagram and OnSizePositionChanged move any size still in display units over to meters.
 * PositionConnectionPoints derives the point offsets from the same fractions of the width that the
 * symbol uses, so the points sit on the hopper mouth and the discharge spout. Serialization adds a
 * version stamp after the base data and otherwise defers to the base class.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

using DorvoTec;
using System.Windows.Forms.Design;

using System.ComponentModel;

namespace ValleDex
{
    [CustomElementType("ScrewConveyor", "Jordan Example", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    #region class ScrewConveyor <header>
    public class ScrewConveyor : PumpBase, IProcessUnit, IControllerPointContainer, IDataPointContainer, IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
    {
        #region Constructors
        public ScrewConveyor() : base()
        {
            // The default footprint is 2 m wide by 1 m high. The symbol's proportions are all
            // fractions of the bounding rectangle, so any size works.
            Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Meter), new MeasurementUnit(1, MeasurementUnitType.Meter));
        }
        #endregion

        #region Serialiazation

        #region Constructors
        [Description("Constructor.")]
        protected ScrewConveyor(StructuredDeserializationArchive archive) : base(archive)
        {
        }
        #endregion

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // Written after the base data. DeserializeObjectInfo must read the same version at the
            // same point, or the archive will be read out of step.
            archive.WriteVersion(2, 0, 0, 7);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // Mirrors SerializeObjectInfo: the base data first, then the version stamp written
            // there.
            archive.ReadVersion(2, 0, 0, 7);
        }

        /// <summary>
        /// The class adds no fields of its own, so cloning only needs the base behaviour.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        #endregion

        #region Drawing
        protected override void DrawShape(IRenderEngine engine)
        {
            // In other drawing selections only the base shape is drawn, without the conveyor
            // symbol.
            if (DrawingSelection == eDrawingSelection.Standard)
                DrawSymbol(engine);

            base.DrawShape(engine);
        }
        /// <summary>
        /// Draws the symbol with the feed hopper on the left and the discharge on the right. Every
        /// coordinate is measured from the rectangle's top-left corner, so the figure scales with
        /// Size.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            // Screw Conveyor side elevation
            Point2D point = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
      MeasurementUnit w = BoundingRectangle.Width;
      MeasurementUnit h = BoundingRectangle.Height;
      // The trough occupies the third quarter of the height, from h/2 down to 3h/4. With the
      // default 2 m by 1 m size, ht is 0.25 m.
      MeasurementUnit ht = h / 4;
      // The nine flights span 85% of the width. For w = 2 m the pitch is about 0.189 m, so the
      // zigzag runs from x = 0.15 m to 0.15 + 9 × 0.189 = 1.85 m. That leaves an equal 7.5% margin
      // at each end.
      MeasurementUnit pitch = BoundingRectangle.Width * .85 / 9;
            // The zigzag alternates between 15% and 85% of the trough depth. For ht = 0.25 m, that
            // is 0.0375 m and 0.2125 m below the trough top.
            double ti = 0.15;
            Point2D p1 = new Point2D(), p2 = new Point2D(), p3 = new Point2D(), p4 = new Point2D(),
                p5 = new Point2D(), p6 = new Point2D(), p7 = new Point2D(), p8 = new Point2D(), p9 = new Point2D(), p10 = new Point2D(), p11 = new Point2D(), p12 = new Point2D(),
                p13 = new Point2D();
            // Corners of the trough rectangle, which is filled and then outlined.
            Point2D start = new Point2D(point.X, point.Y + h * 2.0 / 4.0);
            p1.X = start.X; p1.Y = start.Y;
            p2.X = start.X + w; p2.Y = start.Y;
            p3.X = start.X + w; p3.Y = start.Y + ht;
            p4.X = start.X; p4.Y = start.Y + ht;
            Line l1 = new Line(p1, p2), l2 = new Line(p2, p3),
              l3 = new Line(p3, p4), l4 = new Line(p4, p1), l5, l6, l7, l8, l9, l10, l11, l12, l13;
            // The zigzag starts in from the left edge by half of the 15% the flights leave free.
            start = new Point2D(point.X + w * 0.15 / 2.0, point.Y + h * 2.0 / 4.0);
            p4.X = start.X; p4.Y = start.Y + ht * (1.0 - ti);
            p5.X = start.X + pitch * 1; p5.Y = start.Y + ht * ti;
            p6.X = start.X + pitch * 2; p6.Y = start.Y + ht * (1.0 - ti);
            p7.X = start.X + pitch * 3; p7.Y = start.Y + ht * ti;
            p8.X = start.X + pitch * 4; p8.Y = start.Y + ht * (1.0 - ti);
            p9.X = start.X + pitch * 5; p9.Y = start.Y + ht * ti;
            p10.X = start.X + pitch * 6; p10.Y = start.Y + ht * (1.0 - ti);
            p11.X = start.X + pitch * 7; p11.Y = start.Y + ht * ti;
            p12.X = start.X + pitch * 8; p12.Y = start.Y + ht * (1.0 - ti);
            p13.X = start.X + pitch * 9; p13.Y = start.Y + ht * ti;
            l5 = new Line(p4, p5); l6 = new Line(p5, p6);
            l7 = new Line(p6, p7); l8 = new Line(p7, p8);
            l9 = new Line(p8, p9); l10 = new Line(p9, p10);
            l11 = new Line(p10, p11); l12 = new Line(p11, p12);
            l13 = new Line(p12, p13);
            // The trough outline is closed so it can be filled. The flight zigzag stays open and
            // is only stroked.
            Polyspline poly = new Polyspline();
            poly.AddToTail(l1); poly.AddToTail(l2); poly.AddToTail(l3); poly.AddToTail(l4); poly.CloseFigure();
            Polyspline poly1 = new Polyspline();
            poly1.AddToTail(l5); poly1.AddToTail(l6); poly1.AddToTail(l7); poly1.AddToTail(l8);
            poly1.AddToTail(l9); poly1.AddToTail(l10); poly1.AddToTail(l11); poly1.AddToTail(l12);
            poly1.AddToTail(l13);
          
            Rendering.FillGeometryPrimitive(engine, poly);
            Rendering.DrawGeometryPrimitive(engine, poly);
            Rendering.DrawGeometryPrimitive(engine, poly1);
            MeasurementUnit length2_5 = new MeasurementUnit(2.5, MeasurementUnitType.Meter) / 20;
            // The hopper is laid out in steps of w/15, which is about 0.133 m at 2 m wide.
            length2_5 = w / 15;
            p1 = point;
            // The hopper wall runs from the top-left corner down to one third of the height (ht ×
            // 4/3 = h/3), then straight down to the trough top at h/2.
            p2.X = point.X + length2_5; p2.Y = point.Y + ht * 4.0 / 3.0;
            l1 = new Line(p1, p2);
            p1 = p2;
            p2.X = p2.X; p2.Y = point.Y + h / 2;
            l2 = new Line(p1, p2);
            p1 = p2;
            // The throat is one step wide, from x = w/15 to 2w/15. The far wall then rises back to
            // h/3 and flares out to x = 3w/15 at the top edge.
            p2.X = p1.X + length2_5; p2.Y = p2.Y;
            l3 = new Line(p1, p2);
            p1 = p2;
            p2.X = p1.X; p2.Y = point.Y + ht * 4.0 / 3.0;
            l4 = new Line(p1, p2);
            p1 = p2;
            p2.X = point.X + length2_5 * 2 + length2_5; p2.Y = point.Y;
            l5 = new Line(p1, p2);
            Polyspline poly2 = new Polyspline();
            poly2.AddToTail(l1); poly2.AddToTail(l2); poly2.AddToTail(l3); poly2.AddToTail(l4);
            poly2.AddToTail(l5);
            Rendering.DrawGeometryPrimitive(engine, poly2);
            //Vertical Line on the right
            pitch = BoundingRectangle.Width / 9;
            // Two verticals at w − w/9 and w − w/18 drop from the trough bottom (3ht) to the
            // bottom edge. They form the discharge spout.
            p1.X = point.X + w - pitch; p1.Y = point.Y + ht * 3;
            p2.X = p1.X; p2.Y = point.Y + h;
            l1 = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, l1);
            p1.X = point.X + w - pitch / 2; p1.Y = point.Y + ht * 3;
            p2.X = p1.X; p2.Y = point.Y + h;
            l1 = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, l1);
            // The base line under the spout spans from w − 1.5 × w/9 to the right edge.
            p1.X = point.X + w - pitch * 1.5; p1.Y = point.Y + h;
            p2.X = point.X + w; p2.Y = point.Y + h;
            l1 = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, l1);
            }
        /// <summary>
        /// Draws the mirror image of DrawSymbol, with the hopper measured from the top-right corner
        /// and the spout near the left edge. The trough and flights are identical in both versions,
        /// since they are symmetric.
        /// </summary>
        private void DrawSymbolRL(IRenderEngine engine)
        {
     
            // Screw Conveyor side elevation
            Point2D point = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit w = BoundingRectangle.Width;
            MeasurementUnit h = BoundingRectangle.Height;
            MeasurementUnit ht = h / 4;
            MeasurementUnit pitch = BoundingRectangle.Width * .85 / 9;
            double ti = 0.15;
            Point2D p1 = new Point2D(), p2 = new Point2D(), p3 = new Point2D(), p4 = new Point2D(),
                p5 = new Point2D(), p6 = new Point2D(), p7 = new Point2D(), p8 = new Point2D(), p9 = new Point2D(), p10 = new Point2D(), p11 = new Point2D(), p12 = new Point2D(),
                p13 = new Point2D();
            Point2D start = new Point2D(point.X, point.Y + h * 2.0 / 4.0);
            p1.X = start.X; p1.Y = start.Y;
            p2.X = start.X + w; p2.Y = start.Y;
            p3.X = start.X + w; p3.Y = start.Y + ht;
            p4.X = start.X; p4.Y = start.Y + ht;
            Line l1 = new Line(p1, p2), l2 = new Line(p2, p3),
              l3 = new Line(p3, p4), l4 = new Line(p4, p1), l5, l6, l7, l8, l9, l10, l11, l12, l13;
            start = new Point2D(point.X + w * 0.15 / 2.0, point.Y + h * 2.0 / 4.0);
            p4.X = start.X; p4.Y = start.Y + ht * (1.0 - ti);
            p5.X = start.X + pitch * 1; p5.Y = start.Y + ht * ti;
            p6.X = start.X + pitch * 2; p6.Y = start.Y + ht * (1.0 - ti);
            p7.X = start.X + pitch * 3; p7.Y = start.Y + ht * ti;
            p8.X = start.X + pitch * 4; p8.Y = start.Y + ht * (1.0 - ti);
            p9.X = start.X + pitch * 5; p9.Y = start.Y + ht * ti;
            p10.X = start.X + pitch * 6; p10.Y = start.Y + ht * (1.0 - ti);
            p11.X = start.X + pitch * 7; p11.Y = start.Y + ht * ti;
            p12.X = start.X + pitch * 8; p12.Y = start.Y + ht * (1.0 - ti);
            p13.X = start.X + pitch * 9; p13.Y = start.Y + ht * ti;
            l5 = new Line(p4, p5); l6 = new Line(p5, p6);
            l7 = new Line(p6, p7); l8 = new Line(p7, p8);
            l9 = new Line(p8, p9); l10 = new Line(p9, p10);
            l11 = new Line(p10, p11); l12 = new Line(p11, p12);
            l13 = new Line(p12, p13);
            Polyspline poly = new Polyspline();
            poly.AddToTail(l1); poly.AddToTail(l2); poly.AddToTail(l3); poly.AddToTail(l4); poly.CloseFigure();
            Polyspline poly1 = new Polyspline();
            poly1.AddToTail(l5); poly1.AddToTail(l6); poly1.AddToTail(l7); poly1.AddToTail(l8);
            poly1.AddToTail(l9); poly1.AddToTail(l10); poly1.AddToTail(l11); poly1.AddToTail(l12);
            poly1.AddToTail(l13);
            Rendering.FillGeometryPrimitive(engine, poly);
            Rendering.DrawGeometryPrimitive(engine, poly);
            Rendering.DrawGeometryPrimitive(engine, poly1);
            MeasurementUnit length2_5 = new MeasurementUnit(2.5, MeasurementUnitType.Meter) / 20;
            length2_5 = w / 15;
            Point2D topright = new Point2D(BoundingRectangle.Right, BoundingRectangle.Top);
            p1 = topright;
            // Each x step of the hopper is taken away from the right edge instead of being added
            // to the left edge.
            p2.X = topright.X - length2_5; p2.Y = topright.Y + ht * 4.0 / 3.0;
            l1 = new Line(p1, p2);
            p1 = p2;
            p2.X = p2.X; p2.Y = point.Y + h / 2;
            l2 = new Line(p1, p2);
            p1 = p2;
            p2.X = p1.X - length2_5; p2.Y = p2.Y;
            l3 = new Line(p1, p2);
            p1 = p2;
            p2.X = p1.X; p2.Y = point.Y + ht * 4.0 / 3.0;
            l4 = new Line(p1, p2);
            p1 = p2;
            // The hopper mouth ends three steps, 3w/15, in from the right edge.
            p2.X = point.X + w - length2_5 * 2 - length2_5; p2.Y = point.Y;
            l5 = new Line(p1, p2);
            Polyspline poly2 = new Polyspline();
            poly2.AddToTail(l1); poly2.AddToTail(l2); poly2.AddToTail(l3); poly2.AddToTail(l4);
            poly2.AddToTail(l5);
            Rendering.DrawGeometryPrimitive(engine, poly2);
            pitch = BoundingRectangle.Width / 9;
            // The spout verticals sit at w/9 and w/18 from the left edge, and the base line runs
            // from 1.5 × w/9 back to the left edge.
            p1.X = point.X + pitch; p1.Y = point.Y + ht * 3;
            p2.X = p1.X; p2.Y = point.Y + h;
            l1 = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, l1);
            p1.X = point.X + pitch / 2; p1.Y = point.Y + ht * 3;
            p2.X = p1.X; p2.Y = point.Y + h;
            l1 = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, l1);
            p1.X = point.X + pitch * 1.5; p1.Y = point.Y + h;
            p2.X = point.X; p2.Y = point.Y + h;
            l1 = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, l1);
        }
        #endregion

        #region Element Overrides
        /// <summary>
        /// The connection points are positioned and coloured only after the base class has attached
        /// the element to the document.
        /// </summary>
        protected override void OnAddToDiagram(IxdaLio.DrariRix.Document document)
        {
            base.OnAddToDiagram(document);
            // A size still in display units is replaced by 2.5 m by 2 m, which is not the
            // constructor's 2 m by 1 m default.
            if (
              Size.GetUnitType() == MeasurementUnitType.Display
              )
            {
                Size = new Size2D(
                  new MeasurementUnit(2.5, MeasurementUnitType.Meter),
                    new MeasurementUnit(2, MeasurementUnitType.Meter)
                  );

            }
            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }
        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);
            // After any move or resize, a size in display units is switched to meters, so later
            // checks see meters.
            if (
              Size.GetUnitType() == MeasurementUnitType.Display
              )
            {
                Size.SetUnitType(MeasurementUnitType.Meter);
            }
        }
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Screw Conveyor"; }
        }
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Screw Conveyor"; }
        }
        [Browsable(false)]
        public override string EquipmentCode
        {
            // A fixed code that identifies this unit type; it is not shown in the property grid.
            get { return "CVS"; }
        }

        #endregion

        #region Connection Points
        protected override void PositionConnectionPoints()
        {
            // If there is no inlet point, nothing is positioned, and that includes the outlet.
            if (ConnectionPoints.Contains("Inlet"))
            {
                // In block mode the block layout takes over, and the symbol-based offsets below
                // are skipped.
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }

                MeasurementUnit width = BoundingRectangle.Right - BoundingRectangle.Left;
                MeasurementUnit height = BoundingRectangle.Bottom - BoundingRectangle.Top;
                Point2D offset = new Point2D();
                // The offset is 1.5 × w/15 = w/10 from the top-left corner, which is the centre of
                // the hopper mouth (0 to 3w/15) in DrawSymbol.
                offset.X = width / 15 * 1.5;
                offset.Y = 0 * height;
                if (ConnectionPoints.Contains("Inlet"))
                {
                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.TopLeft;
                    ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
                }
                // The offset is −w/12 from the bottom-right corner, halfway between the spout
                // verticals at w − w/9 and w − w/18 (their mean is w − 3w/36). The Y offset works
                // out to zero, so the outlet lies on the bottom edge.
                offset.X = -width / 9 * 3 / 4;
                offset.Y = BoundingRectangle.Left - BoundingRectangle.Left;
                if (ConnectionPoints.Contains("Outlet"))
                {
                    ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.BottomRight;
                    ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);
                    // Labels what the outlet stream carries. It is reassigned each time the points
                    // are positioned.
                    ConnectionPoints["Outlet"].Product = "Screw Conveyor Discharge";
                }
            }
        }
        #endregion

    }
    #endregion
}
