/*
 * Draws a hoist symbol as a diagram element with no extra data: a filled top beam with hatching, a
 * hanging line and an open arc. Construction sets a 2 × 1 cm size and protection flags, and the
 * diagram and size hooks react when the size is measured in inches. Serialization only adds a
 * version stamp after the base data.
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
    [CustomElementType("Hoist", "Sam Porter", "Steady State")]
    [TypeConverter(typeof (CycadElementTypeConverter))]
    public class Hoist : PFDLibTagBase
    {
        #region Construction

        public Hoist()
        {
            Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Centimeter),
                new MeasurementUnit(1, MeasurementUnitType.Centimeter));

            // This is Protection.All with the FromDeletion flag cleared, so every other protection
            // applies but the element can still be deleted.
            Behavior.Protection = Protection.All & ~Protection.FromDeletion;
        }

        [Description("Constructor.")]
        protected Hoist(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // Must stay in step with the ReadVersion call in DeserializeObjectInfo, since nothing
            // else is written.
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
        /// The beam ABCD spans the full width from the top down to 0.381h and is filled and then
        /// outlined. EF hangs from the beam's lower edge at x = 0.2w down to 0.6h, and the arc
        /// continues from there in the same Polyspline.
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
            Point2D Q = new Point2D();
            Point2D R = new Point2D();

            A.X = p.X;
            A.Y = p.Y;
            B.X = p.X + w;
            B.Y = p.Y;
            C.X = p.X + w;
            C.Y = p.Y + (h*0.381);
            D.X = p.X;
            D.Y = p.Y + (h*0.381);
            E.X = p.X + (w*0.2);
            E.Y = p.Y + (h*0.381);
            F.X = p.X + (w*0.2);
            F.Y = p.Y + (h*0.6);

            // The arc's square has side 0.4h with its top-left corner at (0.1w, 0.6h), so its
            // centre is at x = 0.1w + 0.2h. That matches EF's x = 0.2w only when w = 2h, as with
            // the default 2 × 1 cm size, where both equal 0.4 cm.
            IxdaLio.DrariRix.Geometry2D.Arc Pulley = new Arc(
                new Rectangle2D(BoundingRectangle.Left + (w*0.1), BoundingRectangle.Top + (h*0.6), h / (double) 2.5,
                    h / (double) 2.5), Convert.ToSingle(265), Convert.ToSingle(-240));
            Line AB = new Line(A, B);
            Line BC = new Line(B, C);
            Line CD = new Line(C, D);
            Line DA = new Line(D, A);
            Line EF = new Line(E, F);
            Polyspline ABCD = new Polyspline();
            ABCD.AddToTail(AB);
            ABCD.AddToTail(BC);
            ABCD.AddToTail(CD);
            ABCD.AddToTail(DA);
            ABCD.CloseFigure();
            Polyspline BodyPly = new Polyspline();
            BodyPly.AddToTail(EF);
            BodyPly.AddToTail(Pulley);
            Rendering.FillGeometryPrimitive(engine, ABCD);
            Rendering.DrawGeometryPrimitive(engine, ABCD);
            Rendering.DrawGeometryPrimitive(engine, BodyPly);

            // Four diagonal hatch strokes inside the beam, each running from the beam's lower edge
            // to its top edge and shifted left by 0.05w per step. For i = 0 the stroke goes from
            // 0.7w to w; for i = 3 it goes from 0.55w to 0.85w.
            for (int i = 0; i < 4; i++)
            {
                Q.X = p.X + (w*0.7) - (w*i*0.05);
                Q.Y = p.Y + (h*0.381);
                R.X = p.X + w - (w*i*0.05);
                R.Y = p.Y;
                var S = new Line(Q, R);
                Rendering.DrawGeometryPrimitive(engine, S);
            }
        }

        #endregion

        #region Misc

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            // If the size arrives in inches it is replaced by a fixed 0.5 × 1.5 cm size, which
            // differs from the 2 × 1 cm constructor default.
            if (Size.GetUnitType() == MeasurementUnitType.Inch)
            {
                Size = new Size2D(new MeasurementUnit(0.5, MeasurementUnitType.Centimeter),
                    new MeasurementUnit(1.5, MeasurementUnitType.Centimeter));
            }
        }

        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);

            // After the base handling, any size or position change that leaves the size in inches
            // switches its unit type to centimetres.
            if (Size.GetUnitType() == MeasurementUnitType.Inch)
            {
                Size.SetUnitType(MeasurementUnitType.Centimeter);
            }
        }
    }

    #endregion
}
