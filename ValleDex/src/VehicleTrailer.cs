/*
 * Defines a diagram element that paints a scalable vector symbol inside its bounding rectangle,
 * then lets the base class draw over it. New instances start at 4 by 2 inches. Saving appends a
 * version stamp to the base data, and the archive constructor restores an instance from it. A
 * Display-unit size is replaced by a 1.5 inch square when the element joins a diagram, and
 * switched to inches after later size or position changes.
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
    /// The VehicleTrailer class.
    /// </summary>
    [CustomElementTypeAttribute("VehicleTrailer", "Sam Sample", "Steady State"), TypeConverter(typeof(CycadElementTypeConverter))]
    public class VehicleTrailer : PFDLibTagBase
    {
        /// <summary>
        /// With this 4 by 2 inch default, DrawSymbol gets w = 4 in and h = 2 in.
        /// </summary>
        public VehicleTrailer() : base ()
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
        protected VehicleTrailer(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        [System.ComponentModel.Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // The stamp follows the base data. DeserializeObjectInfo expects the same four numbers
            // in the same place, so any change must be made in both methods.
            archive.WriteVersion(2, 0, 0, 7);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        [System.ComponentModel.Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // Reads back the stamp written last by SerializeObjectInfo, after the base data.
            archive.ReadVersion(2, 0, 0, 7);
        }

        #endregion

        #region CloneOperations

        /// <summary>
        /// No fields are added by this class, so the base copy covers all of its state.
        /// </summary>
        protected override void CloneInternals(IxdaLio.DrariRix.BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Only the Standard drawing selection gets the symbol. The base drawing always follows and
        /// is painted over it.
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
        /// Points are fractions of the width w and height h, measured from the top-left corner p0.
        /// Circle sizes use w alone, so they stay round when the element is stretched.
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
            Point2D p10 = new Point2D();

            p1.X = p0.X + w * 0.0;
            p1.Y = p0.Y + h * 0.0;

            // At the 4 by 2 inch default, p2 is 0.828 × 4 = 3.312 in right of the corner, on the
            // top edge.
            p2.X = p0.X + w * 0.828;
            p2.Y = p0.Y + h * 0.0;

            p3.X = p0.X + w * 0.828;
            p3.Y = p0.Y + h * 0.55;

            p4.X = p0.X + w * 0.517;
            p4.Y = p0.Y + h * 0.55;

            p5.X = p0.X + w * 0.483;
            p5.Y = p0.Y + h * 0.818;

            p6.X = p0.X + w * 0.31;
            p6.Y = p0.Y + h * 0.818;

            p7.X = p0.X + w * 0.276;
            p7.Y = p0.Y + h * 0.55;

            p8.X = p0.X + w * 0.0;
            p8.Y = p0.Y + h * 0.55;

            p9.X = p0.X + w * 0.7;
            p9.Y = p0.Y + h * 0.7;

            p10.X = p0.X + w * 1.0;
            p10.Y = p0.Y + h * 0.5;

            // The outer diameter w / 5 is 0.8 in at default size. The box begins 0.2 in from the
            // left and 0.47 × 2 = 0.94 in down.
            Rectangle2D rect1 = new Rectangle2D(base.BoundingRectangle.Left + w * 0.05, base.BoundingRectangle.Top + h * 0.47, w / 5.0, w / 5.0);
            Arc arc1 = new Arc(rect1, 0, 360);

            // The inner circle, w / 6.5 ≈ 0.615 in across, is centred on rect1 by stepping back
            // half its diameter from rect1's centre.
            Arc arc2 = new Arc(new Rectangle2D(rect1.Center.X - w / 6.5 / 2.0, rect1.Center.Y - w / 6.5 / 2.0, w / 6.5, w / 6.5), 0, 360);

            // Same size as rect1, moved to 0.6 of the width (2.4 in at default size), level with
            // rect1.
            Rectangle2D rect3 = new Rectangle2D(base.BoundingRectangle.Left + w * 0.6, base.BoundingRectangle.Top + h * 0.47, w / 5.0, w / 5.0);
            Arc arc3 = new Arc(rect3, 0, 360);

            Arc arc4 = new Arc(new Rectangle2D(rect3.Center.X - w / 6.5 / 2.0, rect3.Center.Y - w / 6.5 / 2.0, w / 6.5, w / 6.5), 0, 360);

            Line line1 = new Line(p1, p2);
            Line line2 = new Line(p2, p3);
            Line line3 = new Line(p3, p4);
            Line line4 = new Line(p4, p5);
            Line line5 = new Line(p5, p6);
            Line line6 = new Line(p6, p7);
            Line line7 = new Line(p7, p8);
            Line line8 = new Line(p8, p1);
            Line line9 = new Line(p8, p3);
            Line line10 = new Line(p9, p10);

            Polyspline s0 = new Polyspline();
            s0.AddToTail(line1);
            s0.AddToTail(line2);
            s0.AddToTail(line3);
            s0.AddToTail(line4);
            s0.AddToTail(line5);
            s0.AddToTail(line6);
            s0.AddToTail(line7);
            s0.AddToTail(line8);
            // The eight lines are closed into one figure, so the outline can be filled as a region
            // before it is stroked.
            s0.CloseFigure();

            //--------------------------------------------------
            // Draw
            //--------------------------------------------------
            Rendering.FillGeometryPrimitive(engine, s0);
            Rendering.DrawGeometryPrimitive(engine, s0);

            // These loose lines are stroked after the filled outline, so they lie on top of it.
            Rendering.DrawGeometryPrimitive(engine, line9);
            Rendering.DrawGeometryPrimitive(engine, line10);

            // Each outer circle is filled and stroked before its inner circle, so the inner circle
            // appears on top.
            Rendering.FillGeometryPrimitive(engine, arc1);
            Rendering.DrawGeometryPrimitive(engine, arc1);

            Rendering.FillGeometryPrimitive(engine, arc2);
            Rendering.DrawGeometryPrimitive(engine, arc2);

            Rendering.FillGeometryPrimitive(engine, arc3);
            Rendering.DrawGeometryPrimitive(engine, arc3);

            Rendering.FillGeometryPrimitive(engine, arc4);
            Rendering.DrawGeometryPrimitive(engine, arc4);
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
                // Runs after the base handler. A Display-unit size becomes a 1.5 by 1.5 inch
                // square.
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
                // Runs after the base handler, so a size still in Display units after a move or
                // resize is switched to inches.
                if (base.Size.GetUnitType() == MeasurementUnitType.Display)
                {
                    base.Size.SetUnitType(MeasurementUnitType.Inch);
                }
            }
        }

        #endregion
    }
}
