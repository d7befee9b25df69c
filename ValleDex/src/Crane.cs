/*
 * Draws a crane symbol as a diagram element that adds no state of its own. Construction sets a 1.5
 * × 1 cm default size, serialization only stamps a version, and the symbol is painted from the
 * bounding rectangle when the Standard drawing mode is active. Cloning, diagram insertion and size
 * changes pass straight to the base class.
 */
using System;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
    [CustomElementType("Crane", "Sam Porter", "Steady State")]
    [TypeConverter(typeof (CycadElementTypeConverter))]
    public class Crane : PFDLibTagBase
    {
        #region Construction

        public Crane()
        {
            Size = new Size2D(new MeasurementUnit(1.5, MeasurementUnitType.Centimeter),
                new MeasurementUnit(1, MeasurementUnitType.Centimeter));
        }

        [Description("Constructor.")]
        protected Crane(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // Writes only a version stamp after the base data. DeserializeObjectInfo reads it back
            // in the same position, so both sides must change together.
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 7);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 7);
        }

        #endregion

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        #region Drawing

        [Category("Equipment")]
        [CycadElement]
        protected override void DrawShape(IRenderEngine engine)
        {
            // Draw whole block
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }

        /// <summary>
        /// Draws two full-width horizontal lines, at the top and at 26.7% of the height, and a
        /// vertical line EF on the centre line from 15% to 84% of the height. It adds an open half
        /// arc and a filled circle of diameter h/4 centred on that line with its top at 45%. With
        /// the default 1.5 × 1 cm size the vertical line sits at x = 0.75 cm.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D p = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit w = BoundingRectangle.Width;
            MeasurementUnit h = BoundingRectangle.Height;

            Point2D A = new Point2D();
            Point2D B = new Point2D();
            Point2D C = new Point2D();
            Point2D D = new Point2D();
            Point2D E = new Point2D();
            Point2D F = new Point2D();

            A.X = p.X;
            A.Y = p.Y;
            B.X = p.X + w;
            B.Y = p.Y;
            C.X = p.X;
            C.Y = p.Y + (h*0.267);
            D.X = p.X + w;
            D.Y = p.Y + (h*0.267);
            E.X = p.X + (w*0.5);
            E.Y = p.Y + (h*0.15);
            F.X = p.X + (w*0.5);
            F.Y = p.Y + (h*0.84);

            // The half arc's square has side h/3.5 and its right edge on the centre line, with its
            // vertical centre at 0.7h + h/7 ≈ 0.843h. So the rightmost point of its circle lies
            // next to EF's lower end at 0.84h, and the Polyspline runs from the line into the arc.
            IxdaLio.DrariRix.Geometry2D.Arc Wheel1 = new Arc(
                new Rectangle2D(BoundingRectangle.Left + (w/2) - (h/3.5), BoundingRectangle.Top + (h*0.7), h/ (double) 3.5,
                    h / (double) 3.5), 0, 180);
            IxdaLio.DrariRix.Geometry2D.Arc Wheel2 = new Arc(
                new Rectangle2D(BoundingRectangle.Left + (w/2) - ((h/(double) 4)/2), BoundingRectangle.Top + (h*0.45),
                    h/ (double) 4, h/ (double) 4), 0, 360);
            Line AB = new Line(A, B);
            Line CD = new Line(C, D);
            Line EF = new Line(E, F);
            Polyspline BodyOutline = new Polyspline();
            BodyOutline.AddToTail(EF);
            BodyOutline.AddToTail(Wheel1);
            Rendering.DrawGeometryPrimitive(engine, AB);
            Rendering.DrawGeometryPrimitive(engine, CD);
            Rendering.DrawGeometryPrimitive(engine, BodyOutline);
            // The circle is filled first and then outlined, so its edge stays visible.
            Rendering.FillGeometryPrimitive(engine, Wheel2);
            Rendering.DrawGeometryPrimitive(engine, Wheel2);
        }

        #endregion

        #region Misc

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
           
        }

        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);           
        }
    }

    #endregion
}
