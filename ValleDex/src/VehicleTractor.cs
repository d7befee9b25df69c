/*
 * Defines a diagram element that draws a fixed vector symbol scaled to its bounding rectangle,
 * then lets the base class draw over it. New instances start at 4 by 2 inches. Serialization adds
 * a version stamp after the base data, and the archive constructor rebuilds a saved instance. A
 * size in Display units becomes a 1.5 inch square when the element joins a diagram, and is
 * switched to inches after any size or position change.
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
    /// <summary>
    /// The VehicleTractor class.
    /// </summary>
    [CustomElementTypeAttribute("VehicleTractor", "Sam Sample", "Steady State"), TypeConverter(typeof(CycadElementTypeConverter))]
    public class VehicleTractor : PFDLibTagBase
    {
        /// <summary>
        /// At this default size, DrawSymbol scales from w = 4 in and h = 2 in.
        /// </summary>
        public VehicleTractor() : base ()
        {
            ///////////////////
            // Default size. //
            ///////////////////
            base.Size = new IxdaLio.DrariRix.Geometry2D.Size2D(new IxdaLio.DrariRix.Measurement.MeasurementUnit(4.0, MeasurementUnitType.Inch), new IxdaLio.DrariRix.Measurement.MeasurementUnit(2.0, MeasurementUnitType.Inch));
            base.Behavior.Protection = Protection.Location;
        }

        #region FileInputOutput

        /// <summary>
        /// Constructor.
        /// Useful when you want to restore an object and you need to access the attributes of that object while the object still not created.
        /// </summary>
        [System.ComponentModel.Description("Constructor.")]
        protected VehicleTractor(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        [System.ComponentModel.Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // The version is written after the base data. DeserializeObjectInfo reads the same
            // four numbers at the same point, so the two methods must change together.
            archive.WriteVersion(2, 0, 0, 7);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        [System.ComponentModel.Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // Must mirror the WriteVersion call in SerializeObjectInfo in both position and
            // numbers.
            archive.ReadVersion(2, 0, 0, 7);
        }

        #endregion

        #region CloneOperations

        /// <summary>
        /// The class declares no fields of its own, so there is nothing beyond the base state to
        /// carry into the shallow copy.
        /// </summary>
        protected override void CloneInternals(IxdaLio.DrariRix.BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        #endregion

        #region Drawing

        /// <summary>
        /// The symbol is painted only for the Standard drawing selection. The base drawing runs in
        /// every case and, coming last, lies on top of the symbol.
        /// </summary>
        protected override void DrawShape(IxdaLio.DrariRix.IRenderEngine engine)
        {
            //--------------------------------------------------
            // Draw shape
            //--------------------------------------------------
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }

            //--------------------------------------------------
            // Draw label
            //--------------------------------------------------
            base.DrawShape(engine);
        }

        /// <summary>
        /// Every primitive is built from the top-left corner p0, the width w and the height h, so
        /// the symbol stretches with the element. Point offsets are fractions of w and h, while
        /// circle diameters use w alone, so the circles stay round whatever the aspect ratio.
        /// </summary>
        private void DrawSymbol(IxdaLio.DrariRix.IRenderEngine engine)
        {

            Point2D p0 = new Point2D(base.BoundingRectangle.Left, base.BoundingRectangle.Top);
            MeasurementUnit w = base.BoundingRectangle.Width;
            MeasurementUnit h = base.BoundingRectangle.Height;
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Point2D p3 = new Point2D();
            Point2D p4 = new Point2D();
            Point2D p5 = new Point2D();
            Point2D p6 = new Point2D();
            Point2D p7 = new Point2D();
            Point2D p8 = new Point2D();
            Point2D p9 = new Point2D();

            // At the 4 by 2 inch default, p1 lies 0.345 × 4 = 1.38 in right of the top-left corner
            // and 0.6 × 2 = 1.2 in below it.
            p1.X = p0.X + w * 0.345;
            p1.Y = p0.Y + h * 0.6;

            p2.X = p0.X + w * 1.0;
            p2.Y = p0.Y + h * 0.6;

            p3.X = p0.X + w * 1.0;
            p3.Y = p0.Y + h * 0.133;

            p4.X = p0.X + w * 0.414;
            p4.Y = p0.Y + h * 0.133;

            p5.X = p0.X + w * 0.414;
            p5.Y = p0.Y + h * 0.6;

            p6.X = p0.X + w * 0.414;
            p6.Y = p0.Y + h * 0.2;

            p7.X = p0.X + w * 0.345;
            p7.Y = p0.Y + h * 0.133;

            p8.X = p0.X + w * 0.31;
            p8.Y = p0.Y + h * 0.267;

            p9.X = p0.X + w * 0.379;
            p9.Y = p0.Y + h * 0.0;

            // The diameter w / 2.75 is about 1.45 in at the default 4 in width. The box starts at
            // the left edge, 0.3 of the height down.
            Rectangle2D rect1 = new Rectangle2D(base.BoundingRectangle.Left + w * 0.0, base.BoundingRectangle.Top + h * 0.3, w / 2.75, w / 2.75);
            Arc arc1 = new Arc(rect1, 0, 360);

            // Centred on rect1 by stepping back half of the w / 6 diameter from rect1's centre on
            // each axis.
            Arc arc2 = new Arc(new Rectangle2D(rect1.Center.X - w / 6.0 / 2.0, rect1.Center.Y - w / 6.0 / 2.0, w / 6.0, w / 6.0), 0, 360);

            Rectangle2D rect3 = new Rectangle2D(base.BoundingRectangle.Left + w * 0.75, base.BoundingRectangle.Top + h * 0.52, w / 4.0, w / 4.0);
            Arc arc3 = new Arc(rect3, 0, 360);

            // Same centring as arc2, but with a w / 8 diameter (0.5 in at default size) inside
            // rect3's w / 4 circle (1 in).
            Arc arc4 = new Arc(new Rectangle2D(rect3.Center.X - w / 8.0 / 2.0, rect3.Center.Y - w / 8.0 / 2.0, w / 8.0, w / 8.0), 0, 360);

            // These two arcs take the angle pairs 240, 60 and 238, 64 instead of 0, 360. They are
            // stroked later but never filled.
            Arc arc5 = new Arc(new Rectangle2D(base.BoundingRectangle.Left + w * 0.0, base.BoundingRectangle.Top + h * 0.265, w / 2.75, w / 2.75), 240, 60);

            Arc arc6 = new Arc(new Rectangle2D(base.BoundingRectangle.Left + w * 0.0, base.BoundingRectangle.Top + h * 0.24, w / 2.75, w / 2.75), 238, 64);

            Line line1 = new Line(p1, p2);
            Line line2 = new Line(p2, p3);
            Line line3 = new Line(p3, p4);
            Line line4 = new Line(p4, p5);
            Line line5 = new Line(p5, p1);
            Line line6 = new Line(p6, p7);
            Line line7 = new Line(p8, p9);

            // The five connected lines are gathered into one polyspline, so they can be filled as
            // a single region as well as stroked.
            Polyspline s0 = new Polyspline();
            s0.AddToTail(line1);
            s0.AddToTail(line2);
            s0.AddToTail(line3);
            s0.AddToTail(line4);
            s0.AddToTail(line5);

            //--------------------------------------------------
            // Draw
            //--------------------------------------------------
            Rendering.FillGeometryPrimitive(engine, s0);
            Rendering.DrawGeometryPrimitive(engine, s0);

            // These two separate lines are stroked after the filled outline, so the fill does not
            // cover them.
            Rendering.DrawGeometryPrimitive(engine, line6);
            Rendering.DrawGeometryPrimitive(engine, line7);

            // Each circle is filled and then stroked. arc2 and arc4 come after their larger
            // circles, so the smaller circles are painted over them rather than hidden.
            Rendering.FillGeometryPrimitive(engine, arc1);
            Rendering.DrawGeometryPrimitive(engine, arc1);

            Rendering.FillGeometryPrimitive(engine, arc2);
            Rendering.DrawGeometryPrimitive(engine, arc2);

            Rendering.FillGeometryPrimitive(engine, arc3);
            Rendering.DrawGeometryPrimitive(engine, arc3);

            Rendering.FillGeometryPrimitive(engine, arc4);
            Rendering.DrawGeometryPrimitive(engine, arc4);

            // The partial arcs come last and are outlined without a fill.
            Rendering.DrawGeometryPrimitive(engine, arc5);
            Rendering.DrawGeometryPrimitive(engine, arc6);
        }

        #endregion

        #region Events

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            //--------------------------
            // Size & position setting.
            //--------------------------
            if (base.Size.GetUnitType() == MeasurementUnitType.Display)
            {
                // Runs after the base handler. A size left in Display units becomes a 1.5 by 1.5
                // inch square, replacing the 4 by 2 default proportions.
                base.Size = new IxdaLio.DrariRix.Geometry2D.Size2D(new IxdaLio.DrariRix.Measurement.MeasurementUnit(1.5, MeasurementUnitType.Inch), new IxdaLio.DrariRix.Measurement.MeasurementUnit(1.5, MeasurementUnitType.Inch));
            }
        }

        protected override void OnSizePositionChanged(EventArgs e)
        {
            //-----------------------------
            // Measurement unit settings.
            //-----------------------------
            base.OnSizePositionChanged(e);
            {
                // Checked after the base handler, so any size in Display units after a resize or
                // move is switched to inches.
                if (base.Size.GetUnitType() == MeasurementUnitType.Display)
                {
                    base.Size.SetUnitType(MeasurementUnitType.Inch);
                }
            }
        }

        #endregion
    }
}
