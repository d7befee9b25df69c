/*
 * Defines a barometric condenser process unit that draws its symbol, places four connection points
 * and supplies fixed names for export, while serialization, cloning and XML export pass through to
 * the base class. DrawShape calls DrawSymbol, which first stores the shell corners and dome
 * measurements in instance fields and then calls DrawHotwell and DrawNozzle, which read those
 * fields, so the fields must be set before either helper runs. PositionConnectionPoints also reads
 * len and y from the most recent DrawSymbol run, so it sets the inlet and outlet heights from the
 * same values that place the side flanges. Every size is a fraction of BoundingRectangle, so the
 * symbol scales with the element.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Xml;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// Summary description for Condenser_Barometric. Imports necessary Assemblies and names space.
    /// </summary>	
    #region CustomElementTypeAttribute
    /// <summary>
    /// * Marks Class as Custom Element.
    /// </summary>
    /// <param name="ElementName"> Element Name. the name with which element would be referenced throughout project.
    /// </param>
    /// <param name="ElementModuleName"> Element Module Name i.e the Assembly name one is making.
    /// </param>
    /// <param name="ElementHierarchyOne"> Element Hierarchy i.e the L1 Database Table Name.
    /// </param>
    #endregion
    [Serializable]
    [CustomElementTypeAttribute("CondenserBarometric", "FKC", "Steady State")]
    [Description("CondenserBarometric")] //Text that will show up as a tooltip for the element  
    [CycadElementAttribute("Process Unit")] //Specifies the category for the element in Element Toolbox Category Table
    [System.ComponentModel.TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]
    public class CondenserBarometric : CondensorBase, IProcessUnitResults//base class name of this element
    {
        #region  Private member variables
        /// <summary>
        /// Shell corners, reassigned on every standard draw: tl and tr lie on the top edge, each
        /// inset by a tenth of the width, while bl and br are the full-width bottom corners that
        /// DrawHotwell uses. These fields are never constructed, yet their members are assigned,
        /// which the language allows only because Point2D is a value type.
        /// </summary>
        private Point2D tl;
        private Point2D tr;
        private Point2D bl;
        private Point2D br;
        /// <summary>
        /// Height of the shell from its top to the bottom of the lower dome, which is half the
        /// element height (2 m for the default 4 m). The nozzle, flanges and connection offsets all
        /// scale from it, and it stays zero until DrawSymbol first runs.
        /// </summary>
        private MeasurementUnit len = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
        /// <summary>
        /// Drawn shell width, 80% of the bounding width (0.8 m for the default 1 m).
        /// </summary>
        private MeasurementUnit w = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
        /// <summary>
        /// Inset from each shell side to the neck risers: the horizontal position of a point on the
        /// top dome circle 20 degrees off its vertical axis.
        /// </summary>
        private MeasurementUnit x1 = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
        /// <summary>
        /// Neck width, w - 2*x1, computed just before DrawNozzle, which centres a block of half
        /// this width inside the neck.
        /// </summary>
        private MeasurementUnit xi = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
        /// <summary>
        /// Depth of each dome cap where the dome circle meets a shell wall. The walls run from y to
        /// len - y, and the side flanges sit 2*y from the shell ends.
        /// </summary>
        private MeasurementUnit y = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
        /// <summary>
        /// Depth below the top edge at which the neck risers meet the top dome, and also the height
        /// of the line drawn across the neck.
        /// </summary>
        private MeasurementUnit y1 = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
        #endregion

        #region Public properties
        #endregion

        #region Constructor/destructor and initialization

        /// <summary>
        /// Default Constructor.
        /// </summary>
        public CondenserBarometric()
        {
            //Initial size for this element. Size is from IxdaLio.CycadDOM.Geometry2D.
            Size = new Size2D(new MeasurementUnit(1.0, MeasurementUnitType.Meter), new MeasurementUnit(4.0, MeasurementUnitType.Meter));
        }

        //Deserializer Constructor
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        protected CondenserBarometric(StructuredDeserializationArchive archive) : base(archive)
        {
        }
        #endregion
        #region Serialization and Deserialization
        /// <summary>
        /// Custom user-defined Class Serializer.
        /// </summary>
        /// <param name="archive"> Ptr to object to archive/serialize to.  Will not be null.
        /// </param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            //Base Class Serializer.
            base.SerializeObjectInfo(archive);
            // The version stamp is written right after the base data, and DeserializeObjectInfo
            // reads it at the same point, so both methods must keep this order and the same four
            // numbers.
            archive.WriteVersion((byte)2, (byte)0, (byte)0, (byte)4);
        }
        /// <summary>
        /// Deserializer.
        /// </summary>
        /// <param name="archive"> Ptr to object to unarchive/deserialize from.  Will not be null.
        /// </param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            //Base Class Deserializer.
            base.DeserializeObjectInfo(archive);
            // This class writes none of its own fields: every drawing field is recomputed from the
            // bounding rectangle on the next standard draw.
            archive.ReadVersion(2, 0, 0, 4);
        }
        #endregion Serialization and Deserialization
        #region Clone
        /// <summary>
        /// Clone function. This makes a copy of an element of its class within the same assembly and position.
        /// </summary>
        /// <param name="shallowCopy">Ptr to object to shallow copy to. Will not be null.</param>
        /// <param name="resetNontransferableData">Whether to reset data that is non-transferable. 
        /// Usually set to true. When set to false, it is used to support "undo/redo" 
        /// for delete or cut operations for the object.
        /// </param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // Adds nothing to the base copy. DrawSymbol reassigns every field this class declares
            // each time it draws.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #endregion
        /// <summary>
        /// DRAWING FUNCTIONS
        /// </summary>
        protected override void DrawShape(IRenderEngine engine)
        {
            //Draws Element Symbol.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                // Only the Standard drawing selection produces the condenser outline. DrawSymbol
                // also refreshes len and y, which PositionConnectionPoints reads.
                DrawSymbol(engine);
            }
            // The base drawing runs for every selection, after the symbol when one is drawn.
            base.DrawShape(engine);
        }
        #region Drawing Element Methods
        /// <summary>
        /// Draws Hotwell of the Condenser.
        /// </summary>
        private void DrawHotwell(IRenderEngine engine)
        {
            Point2D p = new Point2D();
            Point2D p1 = new Point2D();
            MeasurementUnit ige = BoundingRectangle.Height;
            MeasurementUnit iwi = BoundingRectangle.Width;
            MeasurementUnit ith;
            // The hotwell depth is a tenth of the element height, 0.4 m at the default 4 m.
            ith = BoundingRectangle.Height / 10;
            Polyspline plsp = new Polyspline();

            // The three lines make an open U across the full bounding width: a side ith tall at
            // the left edge, the bottom edge, and a side at the right edge. They start from bl,
            // which DrawSymbol set just before this call.
            p.X = bl.X;
            p.Y = bl.Y - ith;
            p1.X = bl.X;
            p1.Y = bl.Y;
            Line li1 = new Line(p, p1);
            p.X = bl.X;
            p.Y = bl.Y;
            p1.X = bl.X + iwi;
            p1.Y = bl.Y;
            Line li2 = new Line(p, p1);
            p.X = bl.X + iwi;
            p.Y = bl.Y;
            p1.X = bl.X + iwi;
            p1.Y = bl.Y - ith;
            Line li3 = new Line(p, p1);
            // The block spans from bl.Y - 0.9*ith to bl.Y, so the last tenth of each U side
            // extends past it. It is both stroked and filled.
            Rectangle2D rect21 = new Rectangle2D(bl.X, bl.Y - ith * 0.9, iwi, ith * 0.9);
            Rendering.DrawGeometryPrimitive(engine, rect21);
            Rendering.FillGeometryPrimitive(engine, rect21);
            plsp.AddToTail(li1);
            plsp.AddToTail(li2);
            plsp.AddToTail(li3);
            // The U is only stroked, and it is stroked after the block so the block's fill does
            // not hide it.
            Rendering.DrawGeometryPrimitive(engine, plsp);

        }
        /// <summary>
        /// Draw function for the element. If there is a text/image region involved, will need to dispose off these disposable(for example extends DesposableObject) objects.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            // prop pulls the top corners in by 10% of the width on each side, giving the 80%
            // shell. The bottom corners keep the full width for the hotwell.
            double prop = 0.1;
            MeasurementUnit iwidth = BoundingRectangle.Width;
            tl.Y = BoundingRectangle.Top;//corner point top left
            tl.X = BoundingRectangle.Left + iwidth * prop;
            tr.Y = BoundingRectangle.Top;//corner point top right
            tr.X = BoundingRectangle.Right - iwidth * prop;
            bl.Y = BoundingRectangle.Bottom;//corner point bottom left
            bl.X = BoundingRectangle.Left;
            br.Y = BoundingRectangle.Bottom;//corner point bottom right
            br.X = BoundingRectangle.Right;

            Point2D az = new Point2D();
            Point2D az1 = new Point2D();
            // Example: for a 1 m width, w = 0.8 m.
            w = BoundingRectangle.Width * (1 - 2 * prop);
            MeasurementUnit ip = BoundingRectangle.Height / 10;
            MeasurementUnit iwi;
            iwi = BoundingRectangle.Height;
            // len (2 m for a 4 m height) ends the shell. len2 sits at 95% of the height, which
            // puts the foot of the leg inside the band from 90% to 100% of the height that
            // DrawHotwell covers.
            len = iwi * 1 / 2;
            MeasurementUnit len2;
            len2 = iwi * 9.5 / 10;
            // The dome radius is prop1*w (0.6 m for w = 0.8 m), so rect1 and rect2 are squares of
            // side 1.5*w that bound the dome circles.
            double prop1 = 0.75;

            // Shifting left by (1.5*w - w)/2 = 0.25*w centres each square over the shell. rect1's
            // top is the shell top, and rect2's bottom lies at len.
            Rectangle2D rect1 = new Rectangle2D(tl.X - (w * 2 * prop1 - w) / 2, tl.Y, w * 2 * prop1, w * 2 * prop1);
            Rectangle2D rect2 = new Rectangle2D(tl.X - (w * 2 * prop1 - w) / 2, tl.Y + len - w * 2 * prop1, w * 2 * prop1, w * 2 * prop1);
            float angle = 49.0f;
            // Half-angle at which a circle of radius 0.75*w crosses the walls at ±w/2:
            // asin(0.5/0.75) = asin(2/3), about 41.8 degrees.
            angle = Convert.ToSingle(Math.Asin(1 / (2 * prop1)) * 180 / Math.PI);

            // Since tan(90 - angle) equals cot(angle), y = r - (w/2)cot(angle) = r(1 - cos angle).
            // For w = 0.8: 0.6 - 0.4*1.118, about 0.153 m.
            y = w * prop1 - w / 2 * Math.Tan((90 - angle) / 180 * Math.PI);
            // The neck leaves the top dome 20 degrees off the axis, and the leg leaves the bottom
            // dome 10 degrees off it. Because of the (90 - θ) form below, sin gives cos θ and cos
            // gives sin θ.
            float theta1 = 20.0f;
            float theta = 10.0f;
            // For w = 0.8: y1 = 0.6(1 - cos20°), about 0.036 m, and x1 = 0.4 - 0.6 sin20°, about
            // 0.195 m.
            y1 = w * prop1 * (1 - Math.Sin((90 - theta1) / 180 * Math.PI));
            x1 = w / 2 - w * prop1 * Math.Cos((90 - theta1) / 180 * Math.PI);
            // The same formula at 10 degrees gives y2 ≈ 0.009 m and x2 ≈ 0.296 m, so the leg (w -
            // 2*x2 ≈ 0.21 m) is about half as wide as the neck (≈ 0.41 m).
            MeasurementUnit y2 = w * prop1 * (1 - Math.Sin((90 - theta) / 180 * Math.PI));
            MeasurementUnit x2 = w / 2 - w * prop1 * Math.Cos((90 - theta) / 180 * Math.PI);

            // The hotwell is drawn before the shell, so the shell fill, applied afterwards, covers
            // where the leg enters the hotwell band.
            DrawHotwell(engine);
            // Each top arc sweeps angle - theta1 (about 21.8 degrees) of rect1's circle, between
            // the wall meeting point and the neck point. The two start angles mirror each other
            // about the top of the circle.
            Arc arc1 = new Arc(rect1, -(90 + angle), angle - theta1);
            Arc arc2 = new Arc(rect1, -(90 - theta1), angle - theta1);


            // The bottom arcs use 270 in place of 90 so they mirror about the bottom of rect2's
            // circle. Each sweeps angle - theta, about 31.8 degrees.
            Arc arc3 = new Arc(rect2, -(270 + angle), angle - theta);
            Arc arc4 = new Arc(rect2, -(270 - theta), angle - theta);


            // line1 to line3 form the neck: up the left riser at x1 from depth y1 to the top edge,
            // across to tr.X - x1, and down the right riser. line4 is the right wall from y to len
            // - y.
            az.X = tl.X + x1;
            az.Y = tl.Y + y1; ;
            az1.X = tl.X + x1;
            az1.Y = tl.Y;
            Line line1 = new Line(az, az1);
            az.X = tl.X + x1;
            az.Y = tr.Y;
            az1.X = tr.X - x1;
            az1.Y = tr.Y;
            Line line2 = new Line(az, az1);
            az.X = tr.X - x1;
            az.Y = tr.Y;
            az1.X = tr.X - x1;
            az1.Y = tr.Y + y1;
            Line line3 = new Line(az, az1);
            az.X = tr.X;
            az.Y = tr.Y + y;
            az1.X = tr.X;
            az1.Y = tr.Y + len - y;
            Line line4 = new Line(az, az1);
            // line5 to line7 form the leg: down at tr.X - x2 from the bottom dome to len2, across,
            // and back up at tl.X + x2. line8 is the left wall, running upward to close the loop.
            az.X = tr.X - x2;
            az.Y = tl.Y + len - y2;
            az1.X = tr.X - x2;
            az1.Y = tl.Y + len2;
            Line line5 = new Line(az, az1);
            az.X = tr.X - x2;
            az.Y = tl.Y + len2;
            az1.X = tl.X + x2;
            az1.Y = tl.Y + len2;
            Line line6 = new Line(az, az1);
            az.X = tl.X + x2;
            az.Y = tl.Y + len2;
            az1.X = tl.X + x2;
            az1.Y = tl.Y + len - y2;
            Line line7 = new Line(az, az1);
            az.X = tl.X;
            az.Y = tl.Y + len - y;
            az1.X = tl.X;
            az1.Y = tl.Y + y;
            Line line8 = new Line(az, az1);

            // The pieces are added in order around the outline (top-left arc, neck, top-right arc,
            // right wall, bottom-right arc, leg, bottom-left arc, left wall), so CloseFigure
            // yields a single closed shape.
            Polyspline plsp = new Polyspline();
            plsp.AddToTail(arc1);
            plsp.AddToTail(line1);
            plsp.AddToTail(line2);
            plsp.AddToTail(line3);
            plsp.AddToTail(arc2);
            plsp.AddToTail(line4);
            plsp.AddToTail(arc3);
            plsp.AddToTail(line5);
            plsp.AddToTail(line6);
            plsp.AddToTail(line7);
            plsp.AddToTail(arc4);
            plsp.AddToTail(line8);
            plsp.CloseFigure();

            // The fill comes before the stroke so the outline stays visible on top of it.
            Rendering.FillGeometryPrimitive(engine, plsp);
            Rendering.DrawGeometryPrimitive(engine, plsp);


            // A separate line across the neck at depth y1 marks where the neck joins the dome,
            // since no segment of the closed figure runs there.
            az.X = tl.X + x1;
            az.Y = tr.Y + y1; ;
            az1.X = tr.X - x1;
            az1.Y = tr.Y + y1;
            Line linen = new Line(az, az1);
            Rendering.DrawGeometryPrimitive(engine, linen);

            // Must be set before DrawNozzle, which reads it. For w = 0.8, xi = 0.8 - 2*0.195 =
            // 0.41 m.
            xi = w - 2 * x1;
            DrawNozzle(engine);
            // Right flange: a block len*0.05 wide and len*0.1 tall on the outside of the right
            // wall, with its top 2*y below the shell top. line31 is its outer face, extending
            // iwidth*0.05 past both ends. Defaults give 0.1 × 0.2 m starting about 0.306 m down.
            Rectangle2D rect3 = new Rectangle2D(tr.X, tr.Y + y * 2, len * 0.05, len * 0.1);
            az.X = tr.X + len * 0.05;
            az.Y = tr.Y + y * 2 - iwidth * 0.05;
            az1.X = tr.X + len * 0.05;
            az1.Y = tr.Y + y * 2 + len * 0.1 + iwidth * 0.05;
            Line line31 = new Line(az, az1);
            Rendering.DrawGeometryPrimitive(engine, rect3);
            Rendering.FillGeometryPrimitive(engine, rect3);
            Rendering.DrawGeometryPrimitive(engine, line31);

            // The left flange mirrors it near the bottom: its top is at len*0.9 - 2*y, so it ends
            // 2*y above the bottom of the shell. It sits just outside the left wall at tl.X -
            // len*0.05.
            Rectangle2D rect31 = new Rectangle2D(tl.X - len * 0.05, tr.Y + len * 0.9 - y * 2, len * 0.05, len * 0.1);

            az.X = tl.X - len * 0.05;
            az.Y = tr.Y + len * 0.9 - y * 2 - iwidth * 0.05;
            az1.X = tl.X - len * 0.05;
            az1.Y = tr.Y + len * 0.9 - y * 2 + len * 0.1 + iwidth * 0.05;
            Line line21 = new Line(az, az1);
            Rendering.DrawGeometryPrimitive(engine, rect31);
            Rendering.FillGeometryPrimitive(engine, rect31);
            Rendering.DrawGeometryPrimitive(engine, line21);


        }
        /// <summary>
        /// Draws Nozzles of the Condenser
        /// </summary>
        private void DrawNozzle(IRenderEngine engine)
        {
            //Save style.  Save initial style.
            using (Style save = new Style())
            {
                //Apply custom style.
                save.FillProperties.Color = System.Drawing.Color.LightGray;
                // A light-grey fill and a 0.01 display-unit outline apply only to the triangle.
                // The element's own Style is reapplied before the using block disposes this
                // temporary one.
                save.OutlineProperties.Weight =
                   new LineWeight(new MeasurementUnit(0.01, MeasurementUnitType.Display));
                //Draw.
                engine.Graphics.SetStyle(save);

                // Triangle with its apex at the shell centre, len*0.15 below the top, and its base
                // across the full shell width at len*0.6. With the defaults these are 0.3 m and
                // 1.2 m down.
                Point2D az = new Point2D();
                Point2D az1 = new Point2D();
                Point2D az2 = new Point2D();
                az.X = tl.X + w / 2;
                az.Y = tl.Y + len * 0.15;
                az1.X = tl.X;
                az1.Y = tl.Y + len * 0.6;
                az2.X = tr.X;
                az2.Y = tl.Y + len * 0.6;
                Line iline1 = new Line(az, az1);
                Line iline2 = new Line(az1, az2);
                Line iline3 = new Line(az2, az);
                Polyspline plsp = new Polyspline();
                plsp.AddToTail(iline1);
                plsp.AddToTail(iline2);
                plsp.AddToTail(iline3);
                plsp.CloseFigure();
                Rendering.DrawGeometryPrimitive(engine, plsp);
                Rendering.FillGeometryPrimitive(engine, plsp);

                //Restore style
                engine.Graphics.SetStyle(Style);
            }
            // Drawn with the restored style. An x of tl.X + x1 + xi/4 centres a block half the
            // neck width inside the neck, hanging len*0.2 down from the neck line at y1. Defaults
            // give 0.205 m by 0.4 m.
            Rectangle2D rect = new Rectangle2D(tl.X + x1 + xi / 2 / 2, tr.Y + y1, xi / 2, len * 0.2);
            Rendering.DrawGeometryPrimitive(engine, rect);
            Rendering.FillGeometryPrimitive(engine, rect);

        }
        /// <summary>
        /// Draw function for the element. If there is a text/image region involved, will need to dispose off these disposable(for example extends DesposableObject) objects.
        /// </summary>
        private void DrawSymbol1(IRenderEngine engine)
        {
            // az, az1, az2 and az3 are the bounding corners top-left, top-right, bottom-left and
            // bottom-right, taken from BoundingRectangle, not the inset corner fields.
            Point2D az = new Point2D();
            az.Y = BoundingRectangle.Top;//corner point top left
            az.X = BoundingRectangle.Left;

            Point2D az1 = new Point2D();
            az1.Y = BoundingRectangle.Top;//corner point top right
            az1.X = BoundingRectangle.Right;

            Point2D az2 = new Point2D();
            az2.Y = BoundingRectangle.Bottom;//corner point bottom left
            az2.X = BoundingRectangle.Left;

            Point2D az3 = new Point2D();
            az3.Y = BoundingRectangle.Bottom;//corner point bottom right
            az3.X = BoundingRectangle.Right;

            Point2D az4 = new Point2D();
            Point2D az5 = new Point2D();

            MeasurementUnit tlen;
            // tlen (15% of the width) sizes each rounded end, and ln (5%) sizes the small nozzle
            // stubs.
            tlen = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.15;
            MeasurementUnit ln = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.05;

            // Both rectangles are 7*tlen/12 wide and full height. rect1's right edge falls at left
            // + tlen/4 and rect2's left edge at right - tlen/4, where the end arcs meet the
            // straight edges.
            Rectangle2D rect1 = new Rectangle2D(az.X - tlen / 3, az.Y,
            tlen / 4 + tlen / 3, az2.Y - az.Y);
            Rectangle2D rect2 = new Rectangle2D(az1.X - tlen / 4, az1.Y,
            tlen / 4 + tlen / 3, az2.Y - az.Y);


            // Left end outline: a stub ln wide is centred at left + tlen/2 on the bottom edge,
            // with a cap at depth ln that is ln/3 wider on each side.
            Polyspline plsp1 = new Polyspline();
            az4.Y = az2.Y + tlen / 6;
            az4.X = az2.X + tlen;
            az5.Y = az2.Y;
            az5.X = az2.X + tlen;
            Line line1 = new Line(az4, az5);
            az4.Y = az2.Y;
            az4.X = az2.X + tlen;
            az5.Y = az2.Y;
            az5.X = az2.X + tlen / 2 + ln / 2;
            Line line2 = new Line(az4, az5);
            az4.Y = az2.Y;
            az4.X = az2.X + tlen / 2 + ln / 2;
            az5.Y = az2.Y + ln;
            az5.X = az2.X + tlen / 2 + ln / 2;
            Line line3 = new Line(az4, az5);
            az4.Y = az2.Y + ln;
            az4.X = az2.X + tlen / 2 + ln / 2 + ln / 3;
            az5.Y = az2.Y + ln;
            az5.X = az2.X + tlen / 2 - ln / 2 - ln / 3;
            Line line4 = new Line(az4, az5);
            az4.Y = az2.Y + ln;
            az4.X = az2.X + tlen / 2 - ln / 2;
            az5.Y = az2.Y;
            az5.X = az2.X + tlen / 2 - ln / 2;
            Line line5 = new Line(az4, az5);
            az4.Y = az2.Y;
            az4.X = az2.X + tlen / 2 - ln / 2;
            az5.Y = az2.Y;
            az5.X = az2.X + tlen / 4;
            Line line6 = new Line(az4, az5);

            // Half-ellipse starting at 90 and sweeping 180 over rect1, forming the rounded left
            // end across the full height.
            Arc arc1 = new Arc(rect1, 90, 180);
            az4.Y = az.Y;
            az4.X = az.X + tlen / 4;
            az5.Y = az.Y;
            az5.X = az.X + tlen;
            Line line7 = new Line(az4, az5);
            az4.Y = az.Y;
            az4.X = az.X + tlen;
            az5.Y = az.Y - tlen / 6;
            az5.X = az.X + tlen;
            Line line8 = new Line(az4, az5);
            az4.Y = az.Y - tlen / 6;
            az4.X = az.X + tlen;
            az5.Y = az2.Y;
            az5.X = az.X + tlen;
            Line line9 = new Line(az4, az5);

            plsp1.AddToTail(line1);
            plsp1.AddToTail(line2);
            plsp1.AddToTail(line3);
            plsp1.AddToTail(line4);
            plsp1.AddToTail(line5);
            plsp1.AddToTail(line6);
            plsp1.AddToTail(arc1);
            plsp1.AddToTail(line7);
            plsp1.AddToTail(line8);
            plsp1.AddToTail(line9);

            Rendering.FillGeometryPrimitive(engine, plsp1);
            Rendering.DrawGeometryPrimitive(engine, plsp1);

            // The right end mirrors the left, but its stub points the other way (az6.Y - ln) and
            // sits on the top edge.
            Polyspline plsp2 = new Polyspline();
            Point2D az6 = new Point2D();
            az6.Y = az3.Y;
            az6.X = az3.X - tlen;
            az4.Y = az6.Y - tlen / 6;
            az4.X = az6.X;
            az5.Y = az6.Y;
            az5.X = az6.X;
            Line line11 = new Line(az4, az5);
            az4.Y = az6.Y;
            az4.X = az6.X;
            az5.Y = az6.Y;
            az5.X = az6.X + tlen / 2 - ln / 2;
            Line line21 = new Line(az4, az5);
            az4.Y = az6.Y;
            az4.X = az6.X + tlen / 2 - ln / 2;
            az5.Y = az6.Y - ln;
            az5.X = az6.X + tlen / 2 - ln / 2;
            Line line31 = new Line(az4, az5);
            az4.Y = az6.Y - ln;
            az4.X = az6.X + tlen / 2 - ln / 2 - ln / 3;
            az5.Y = az6.Y - ln;
            az5.X = az6.X + tlen / 2 + ln / 2 + ln / 3;
            Line line41 = new Line(az4, az5);
            az4.Y = az6.Y - ln;
            az4.X = az6.X + tlen / 2 + ln / 2;
            az5.Y = az6.Y;
            az5.X = az6.X + tlen / 2 + ln / 2;
            Line line51 = new Line(az4, az5);
            az4.Y = az6.Y;
            az4.X = az6.X + tlen / 2 + ln / 2;
            az5.Y = az6.Y;
            az5.X = az3.X - tlen / 4;
            Line line61 = new Line(az4, az5);
            // Starts at 270 and sweeps 180 over rect2 for the rounded right end.
            Arc arc2 = new Arc(rect2, 270, 180);
            az4.Y = az3.Y;
            az4.X = az3.X - tlen / 4;
            az5.Y = az3.Y;
            az5.X = az6.X;
            Line line71 = new Line(az4, az5);
            az4.Y = az3.Y + tlen / 6;
            az4.X = az6.X;
            az5.Y = az6.Y;
            az5.X = az6.X;
            Line line81 = new Line(az4, az5);
            plsp2.AddToTail(line11);
            plsp2.AddToTail(line21);
            plsp2.AddToTail(line31);
            plsp2.AddToTail(line41);
            plsp2.AddToTail(line51);
            plsp2.AddToTail(line61);
            plsp2.AddToTail(arc2);
            plsp2.AddToTail(line71);
            plsp2.AddToTail(line81);

            Rendering.FillGeometryPrimitive(engine, plsp2);
            Rendering.DrawGeometryPrimitive(engine, plsp2);

            // az7 and az8 bound the body between the two ends. tlen1 (70% of the width) places the
            // wide top stub, and ln1 (25%) is its width.
            Point2D az7 = new Point2D();
            az7.Y = az.Y;
            az7.X = az.X + tlen;
            Point2D az8 = new Point2D();
            az8.Y = az3.Y;
            az8.X = az3.X - tlen;
            MeasurementUnit tlen1;
            tlen1 = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.7;
            MeasurementUnit ln1;
            ln1 = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.25;




            // Top edge: a wide stub centred at az7.X + tlen1/2 and a narrow stub centred at az8.X
            // - tlen/2, each with a cap ln/3 wider per side.
            Polyspline plsp4 = new Polyspline();
            az4.Y = az7.Y;
            az4.X = az7.X;
            az5.Y = az7.Y;
            az5.X = az7.X + tlen1 / 2 - ln1 / 2;
            Line line42 = new Line(az4, az5);
            az4.Y = az7.Y;
            az4.X = az7.X + tlen1 / 2 - ln1 / 2;
            az5.Y = az7.Y - ln;
            az5.X = az7.X + tlen1 / 2 - ln1 / 2;
            Line line32 = new Line(az4, az5);
            az4.Y = az7.Y - ln;
            az4.X = az7.X + tlen1 / 2 - ln1 / 2 - ln / 3;
            az5.Y = az7.Y - ln;
            az5.X = az7.X + tlen1 / 2 + ln1 / 2 + ln / 3;
            Line line22 = new Line(az4, az5);
            az4.Y = az7.Y - ln;
            az4.X = az7.X + tlen1 / 2 + ln1 / 2;
            az5.Y = az7.Y;
            az5.X = az7.X + tlen1 / 2 + ln1 / 2;
            Line line12 = new Line(az4, az5);
            az4.Y = az7.Y;
            az4.X = az7.X + tlen1 / 2 + ln1 / 2;
            az5.Y = az7.Y;
            az5.X = az8.X - tlen / 2 - ln / 2;
            Line line13 = new Line(az4, az5);
            az4.Y = az7.Y;
            az4.X = az8.X - tlen / 2 - ln / 2;
            az5.Y = az7.Y - ln;
            az5.X = az8.X - tlen / 2 - ln / 2;
            Line line23 = new Line(az4, az5);
            az4.Y = az7.Y - ln;
            az4.X = az8.X - tlen / 2 - ln / 2 - ln / 3;
            az5.Y = az7.Y - ln;
            az5.X = az8.X - tlen / 2 + ln / 2 + ln / 3;
            Line line33 = new Line(az4, az5);
            az4.Y = az7.Y - ln;
            az4.X = az8.X - tlen / 2 + ln / 2;
            az5.Y = az7.Y;
            az5.X = az8.X - tlen / 2 + ln / 2;
            Line line43 = new Line(az4, az5);
            az4.Y = az7.Y;
            az4.X = az8.X - tlen / 2 + ln / 2;
            az5.Y = az7.Y;
            az5.X = az8.X;
            Line line53 = new Line(az4, az5);
            plsp4.AddToTail(line42);
            plsp4.AddToTail(line32);
            plsp4.AddToTail(line22);
            plsp4.AddToTail(line12);
            plsp4.AddToTail(line13);
            plsp4.AddToTail(line23);
            plsp4.AddToTail(line33);
            plsp4.AddToTail(line43);
            plsp4.AddToTail(line53);


            Rendering.FillGeometryPrimitive(engine, plsp4);
            Rendering.DrawGeometryPrimitive(engine, plsp4);

            // Bottom edge: it slopes ln outward over 1.5*ln at each end, with one stub centred at
            // az7.X + tlen1/2 reaching 2*ln from the bottom.
            Polyspline plsp5 = new Polyspline();
            az4.Y = az8.Y;
            az4.X = az7.X;
            az5.Y = az8.Y + ln;
            az5.X = az7.X + ln * 1.5;
            Line line63 = new Line(az4, az5);
            az4.Y = az8.Y + ln;
            az4.X = az7.X + ln * 1.5;
            az5.Y = az8.Y + ln;
            az5.X = az7.X + tlen1 / 2 - ln / 2;
            Line line73 = new Line(az4, az5);
            az4.Y = az8.Y + ln;
            az4.X = az7.X + tlen1 / 2 - ln / 2;
            az5.Y = az8.Y + ln * 2;
            az5.X = az7.X + tlen1 / 2 - ln / 2;
            Line line83 = new Line(az4, az5);
            az4.Y = az8.Y + ln * 2;
            az4.X = az7.X + tlen1 / 2 - ln / 2 - ln / 3;
            az5.Y = az8.Y + ln * 2;
            az5.X = az7.X + tlen1 / 2 + ln / 2 + ln / 3;
            Line line93 = new Line(az4, az5);
            az4.Y = az8.Y + ln * 2;
            az4.X = az7.X + tlen1 / 2 + ln / 2;
            az5.Y = az8.Y + ln;
            az5.X = az7.X + tlen1 / 2 + ln / 2;
            Line line103 = new Line(az4, az5);
            az4.Y = az8.Y + ln;
            az4.X = az7.X + tlen1 / 2 + ln / 2;
            az5.Y = az8.Y + ln;
            az5.X = az8.X - ln * 1.5;
            Line line113 = new Line(az4, az5);
            az4.Y = az8.Y + ln;
            az4.X = az8.X - ln * 1.5;
            az5.Y = az8.Y;
            az5.X = az8.X;
            Line line123 = new Line(az4, az5);

            plsp5.AddToTail(line63);
            plsp5.AddToTail(line73);
            plsp5.AddToTail(line83);
            plsp5.AddToTail(line93);
            plsp5.AddToTail(line103);
            plsp5.AddToTail(line113);
            plsp5.AddToTail(line123);

            Rendering.FillGeometryPrimitive(engine, plsp5);
            Rendering.DrawGeometryPrimitive(engine, plsp5);

            {
                // Nine lines split the height into tenths. For a 4 m height they lie 0.4, 0.8, …
                // 3.6 m below the top, running from az7.X to az8.X.
                int i = 9;

                for(int j= 0; j<i ;j++)
                {
                    az4.Y = az7.Y + (j + 1) * (az2.Y - az.Y) / (i + 1);
                    az4.X = az7.X;
                    az5.Y = az4.Y;
                    az5.X = az8.X;
                    Line linei = new Line(az4, az5);

                    Rendering.DrawGeometryPrimitive(engine, linei);
                }
            }
        }
        #endregion
        #region Overridden Methods
        /// <summary>
        /// The base runs first, then the points are positioned and coloured, and the tag is moved.
        /// The offsets use len and y from the last DrawSymbol run, and both are still zero if the
        /// element has not yet been drawn.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            PositionConnectionPoints();
            ColorAllConnectionPoints();
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomLeft;
        }
        #endregion Overridden Methods

        #region NodeExportProperties
        /// <summary>
        /// Browsable(false) keeps these fixed export names out of the property grid.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Barometric Condenser"; }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Barometric Condenser"; }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            // Short equipment code reported for this unit type.
            get { return "CND"; }
        }
        #endregion NodeExportProperties

        #region Overridden Methods
        #region Connection Stuffs
        protected override void PositionConnectionPoints()
        {
            // Outlet and inlet start width*0.15 either side of the origin and are pulled back
            // toward it by len*0.1.
            double prop = 0.3;
            MeasurementUnit width = BoundingRectangle.Width;
            MeasurementUnit height = BoundingRectangle.Height;
            Point2D offset = new Point2D();
            offset.X = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
            offset.Y = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
            Point2D offset1 = new Point2D();
            offset1.X = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
            offset1.Y = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
            // Each connection point is optional. A null one is skipped, and offset and offset1 are
            // reset to zero before each use, so no value carries over between points.
            if (output1 != null)
            {
                offset.Y = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                offset.X = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                offset.X = (offset.X - (width * prop / 2)) + (len * 0.1);
                // 2*y + len*0.05 is the vertical centre of the right flange. Defaults give X =
                // -0.15 + 0.2 = 0.05 m and Y ≈ 0.406 m.
                offset.Y = offset.Y + y * 2 + len * 0.05;

                output1.PositionType = ElementPointPositionType.TopLeft;
                output1.Offset = new Point2DExtended(offset);
                output1.Product = "Condenser Product";
            }
            if (input1 != null)
            {
                offset1.Y = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                offset1.X = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                offset1.X = (offset1.X + (width * prop / 2)) - (len * 0.1);
                // len - 2*y - len*0.05 is the vertical centre of the left flange. Defaults give X
                // = -0.05 m and Y ≈ 1.594 m.
                offset1.Y = offset1.Y + len - y * 2 - len * 0.05;

                input1.PositionType = ElementPointPositionType.Default;
                input1.Offset = new Point2DExtended(offset1);
            }
            if (heatTransferPtIn != null)
            {
                offset.Y = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                offset.X = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                offset.X = offset.X;
                offset.Y = offset.Y;

                // Cooling fluid in keeps a zero offset from the Left position.
                heatTransferPtIn.PositionType = ElementPointPositionType.Left;
                heatTransferPtIn.Offset = new Point2DExtended(offset);
                heatTransferPtIn.Product = "Cooling Fluid In";
            }
            if (heatTransferPtOut != null)
            {
                offset1.Y = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                offset1.X = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                offset1.X = offset1.X;
                // Cooling fluid out is offset by minus a tenth of the height (-0.4 m at the
                // default size) from its TopLeft position.
                offset1.Y = offset1.Y - height * 0.1;
                heatTransferPtOut.PositionType = ElementPointPositionType.TopLeft;
                heatTransferPtOut.Offset = new Point2DExtended(offset1);
                heatTransferPtOut.Product = "Cooling Fluid Out";
            }

        }
        #endregion Connection Stuffs
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            // Adds no nodes of its own; the export comes entirely from the base.
            base.XmlProcessUnit(node, doc);
        }
        #endregion Overridden Methods
    }//End class
}//End namespace
