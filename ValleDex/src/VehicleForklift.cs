/*
 * Defines a library diagram element that draws a vehicle-style symbol from straight lines,
 * circular arcs and polysplines. Every shape is placed as a fraction of the element's bounding
 * rectangle, so the symbol scales with the element. Serialization adds only a version stamp after
 * the base data, because the class keeps no fields of its own. Drawing runs through DrawShape,
 * which adds the symbol only for the standard drawing selection and then always lets the base
 * class draw. Two hooks, one when the element is added to a document and one when its size or
 * position changes, keep the element's size out of inch units.
 */
using System;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// Registers the class under the type name "VehicleForklift" and attaches the named converter
    /// as its System.ComponentModel type converter.
    /// </summary>
    [CustomElementType("VehicleForklift", "Alex Morgan", "Bluepeak Software")]
    [System.ComponentModel.TypeConverter(typeof (CycadElementTypeConverter))]
    public class VehicleForklift : PFDLibTagBase
    {
        /// <summary>
        /// The default size is a 1.5 m by 1.5 m square. The square matters because DrawSymbol sizes
        /// every circle from the width alone, so a non-square size squashes the body but not the
        /// wheels.
        /// </summary>
        public VehicleForklift()
        {
            Size = new Size2D(new MeasurementUnit(1.5, MeasurementUnitType.Meter),
                new MeasurementUnit(1.5, MeasurementUnitType.Meter));
            // Sets the element's protection to None.
            Behavior.Protection = Protection.None;
            Behavior.Protection = Protection.None;
        }

        /// <summary>
        /// Restores the element from an archive. All stored state is read by the base constructor,
        /// since this class adds only a version marker.
        /// </summary>
        [System.ComponentModel.Description("Constructor.")]
        protected VehicleForklift(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        [System.ComponentModel.Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // Base data is written first and the version stamp follows. DeserializeObjectInfo
            // reads in the same order, so the two methods must change together.
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 7);
        }

        [System.ComponentModel.Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 7);
        }

        /// <summary>
        /// The class has no fields of its own to copy, so cloning is left entirely to the base
        /// class.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        /// <summary>
        ///     Method which does the actual drawing to screen/printer
        /// </summary>
        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is drawn only in the Standard selection mode. The base drawing runs in
            // every mode and comes after the symbol, so whatever the base draws lies on top of it.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }

        private void DrawSymbol(IRenderEngine engine)
        {
            // Every coordinate below is LeftTop plus a fraction of width or height. For example,
            // with a width of 1.5, Point09.X is Left + 1.5 × 0.4125 = Left + 0.61875.
            var LeftTop = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            var width = BoundingRectangle.Width;
            var height = BoundingRectangle.Height;

            var Point01 = new Point2D();
            var Point02 = new Point2D();
            var Point03 = new Point2D();
            var Point04 = new Point2D();
            var Point05 = new Point2D();
            var Point06 = new Point2D();
            var Point07 = new Point2D();
            var Point08 = new Point2D();
            var Point09 = new Point2D();
            var Point10 = new Point2D();
            var Point11 = new Point2D();
            var Point12 = new Point2D();
            var Point13 = new Point2D();
            var Point14 = new Point2D();
            var Point15 = new Point2D();
            var Point16 = new Point2D();
            var Point17 = new Point2D();
            var Point18 = new Point2D();
            var Point19 = new Point2D();
            var Point20 = new Point2D();
            var Point21 = new Point2D();
            var Point22 = new Point2D();
            var Point23 = new Point2D();
            var Point24 = new Point2D();
            var Point25 = new Point2D();
            var Point26 = new Point2D();
            var Point27 = new Point2D();
            var Point28 = new Point2D();
            var Point29 = new Point2D();
            var Point30 = new Point2D();
            var Point31 = new Point2D();
            var Point32 = new Point2D();
            var Point33 = new Point2D();
            var Point34 = new Point2D();
            var Point35 = new Point2D();
            var Point36 = new Point2D();

            // The X fractions run from 0 to 1 and the Y fractions from 0 to 0.905, so all points
            // fall inside the bounding rectangle. Point04 and Point05 reach its top edge, and
            // Point17 and Point18 reach its right edge.
            Point01.X = LeftTop.X + width*(0.0);
            Point01.Y = LeftTop.Y + height*(0.905);
            Point02.X = LeftTop.X + width*(0.0625);
            Point02.Y = LeftTop.Y + height*(0.881);
            Point03.X = LeftTop.X + width*(0.25);
            Point03.Y = LeftTop.Y + height*(0.881);
            Point04.X = LeftTop.X + width*(0.225);
            Point04.Y = LeftTop.Y + height*(0);
            Point05.X = LeftTop.X + width*(0.25);
            Point05.Y = LeftTop.Y + height*(0);
            Point06.X = LeftTop.X + width*(0.275);
            Point06.Y = LeftTop.Y + height*(0.905);
            Point07.X = LeftTop.X + width*(0.273);
            Point07.Y = LeftTop.Y + height*(0.809);
            Point08.X = LeftTop.X + width*(0.325);
            Point08.Y = LeftTop.Y + height*(0.833);
            Point09.X = LeftTop.X + width*(0.4125);
            Point09.Y = LeftTop.Y + height*(0.405);
            Point10.X = LeftTop.X + width*(0.271);
            Point10.Y = LeftTop.Y + height*(0.667);
            Point11.X = LeftTop.X + width*(0.36);
            Point11.Y = LeftTop.Y + height*(0.679);
            Point12.X = LeftTop.X + width*(0.37);
            Point12.Y = LeftTop.Y + height*(0.619);
            Point13.X = LeftTop.X + width*(0.45);
            Point13.Y = LeftTop.Y + height*(0.619);
            Point14.X = LeftTop.X + width*(0.55);
            Point14.Y = LeftTop.Y + height*(0.833);
            Point15.X = LeftTop.X + width*(0.75);
            Point15.Y = LeftTop.Y + height*(0.833);
            Point16.X = LeftTop.X + width*(0.75);
            Point16.Y = LeftTop.Y + height*(0.667);
            Point17.X = LeftTop.X + width*(1);
            Point17.Y = LeftTop.Y + height*(0.667);
            Point18.X = LeftTop.X + width*(1);
            Point18.Y = LeftTop.Y + height*(0.881);
            Point19.X = LeftTop.X + width*(0.45);
            Point19.Y = LeftTop.Y + height*(0.881);
            Point20.X = LeftTop.X + width*(0.625);
            Point20.Y = LeftTop.Y + height*(0.833);
            Point21.X = LeftTop.X + width*(0.625);
            Point21.Y = LeftTop.Y + height*(0.714);
            Point22.X = LeftTop.X + width*(0.75);
            Point22.Y = LeftTop.Y + height*(0.714);
            Point23.X = LeftTop.X + width*(0.65);
            Point23.Y = LeftTop.Y + height*(0.714);
            Point24.X = LeftTop.X + width*(0.65);
            Point24.Y = LeftTop.Y + height*(0.675);
            Point25.X = LeftTop.X + width*(0.715);
            Point25.Y = LeftTop.Y + height*(0.675);
            Point26.X = LeftTop.X + width*(0.742);
            Point26.Y = LeftTop.Y + height*(0.595);
            Point27.X = LeftTop.X + width*(0.7625);
            Point27.Y = LeftTop.Y + height*(0.595);
            Point28.X = LeftTop.X + width*(0.725);
            Point28.Y = LeftTop.Y + height*(0.714);
            Point29.X = LeftTop.X + width*(0.375);
            Point29.Y = LeftTop.Y + height*(0.405);
            Point30.X = LeftTop.X + width*(0.7);
            Point30.Y = LeftTop.Y + height*(0.405);
            Point31.X = LeftTop.X + width*(0.7485);
            Point31.Y = LeftTop.Y + height*(0.44);
            Point32.X = LeftTop.X + width*(0.825);
            Point32.Y = LeftTop.Y + height*(0.667);
            Point33.X = LeftTop.X + width*(0.475);
            Point33.Y = LeftTop.Y + height*(0.667);
            Point34.X = LeftTop.X + width*(0.5125);
            Point34.Y = LeftTop.Y + height*(0.619);
            Point35.X = LeftTop.X + width*(0.475);
            Point35.Y = LeftTop.Y + height*(0.571);
            Point36.X = LeftTop.X + width*(0.55);
            Point36.Y = LeftTop.Y + height*(0.655);
            // The arc's bounding square has a side of width/10, with its corner at (0.65·width,
            // 0.405·height). It starts at 270 degrees and sweeps 70 degrees. It is not drawn on
            // its own; it links line24 and line25 inside outline05.
            var arc01 = new Arc(new Rectangle2D(BoundingRectangle.Left + width*0.65, BoundingRectangle.Top + height*0.405,
                width/10, width/10), 270, 70);
            Rectangle2D rect02;
            // rect02 is kept so that arc04 can share its center. The outer circle has a diameter
            // of width/5 and the inner one width/9. With a width of 1.5 that gives 0.3 and about
            // 0.167, and the inner square starts about 0.083 left of and above the shared center.
            var arc03 = new Arc(rect02 = new Rectangle2D(BoundingRectangle.Left + width*0.3, BoundingRectangle.Top + height*0.805,
                width/5, width/5), 0, 360);
            var arc04 = new Arc(new Rectangle2D(rect02.Center.X - width/9d/2, rect02.Center.Y - width/9d/2, width/9, width/9),
                0, 360);
            Rectangle2D rect05;
            // The second wheel works the same way, with an outer diameter of width/6 and an inner
            // one of width/10.8, both centered on rect05's center.
            var arc06 = new Arc(rect05 = new Rectangle2D(BoundingRectangle.Left + width*0.8, BoundingRectangle.Top + height*0.835,
                width/6, width/6), 0, 360);
            var arc07 = new Arc(new Rectangle2D(rect05.Center.X - width/10.8d/2, rect05.Center.Y - width/10.8d/2,
                width/10.8, width/10.8), 0, 360);
            // Each line joins two of the points above. Some points serve as the end of one segment
            // and the start of the next, which gives the polysplines below their connected paths.
            // line09, line26 and line27 are drawn as lone strokes.
            var line01 = new Line(Point01, Point02);
            var line02 = new Line(Point02, Point03);
            var line03 = new Line(Point03, Point04);
            var line04 = new Line(Point04, Point05);
            var line05 = new Line(Point05, Point06);
            var line06 = new Line(Point06, Point01);
            var line07 = new Line(Point07, Point08);
            var line08 = new Line(Point08, Point09);
            var line09 = new Line(Point10, Point11);
            var line10 = new Line(Point12, Point13);
            var line11 = new Line(Point13, Point14);
            var line12 = new Line(Point14, Point15);
            var line13 = new Line(Point15, Point16);
            var line14 = new Line(Point16, Point17);
            var line15 = new Line(Point17, Point18);
            var line16 = new Line(Point18, Point19);
            var line17 = new Line(Point20, Point21);
            var line18 = new Line(Point21, Point22);
            var line19 = new Line(Point23, Point24);
            var line20 = new Line(Point24, Point25);
            var line21 = new Line(Point25, Point26);
            var line22 = new Line(Point26, Point27);
            var line23 = new Line(Point27, Point28);
            var line24 = new Line(Point29, Point30);
            var line25 = new Line(Point31, Point32);
            var line26 = new Line(Point33, Point34);
            var line27 = new Line(Point35, Point36);

            // Six segments return to Point01 and CloseFigure closes the path. This is the one body
            // shape that is both filled and outlined.
            var outline = new Polyspline();

            outline.AddToTail(line01);
            outline.AddToTail(line02);
            outline.AddToTail(line03);
            outline.AddToTail(line04);
            outline.AddToTail(line05);
            outline.AddToTail(line06);
            outline.CloseFigure();

            // This two-segment path is left open and is only stroked, never filled.
            var outline01 = new Polyspline();

            outline01.AddToTail(line07);
            outline01.AddToTail(line08);

            // Seven segments from Point12 to Point19. This path is filled and stroked even though
            // it is never closed. line09 is not part of it.
            var outline02 = new Polyspline();

            outline02.AddToTail(line10);
            outline02.AddToTail(line11);
            outline02.AddToTail(line12);
            outline02.AddToTail(line13);
            outline02.AddToTail(line14);
            outline02.AddToTail(line15);
            outline02.AddToTail(line16);

            var outline03 = new Polyspline();

            outline03.AddToTail(line17);
            outline03.AddToTail(line18);

            // Five segments starting at Point23. The path is closed, then filled and stroked.
            var outline04 = new Polyspline();

            outline04.AddToTail(line19);
            outline04.AddToTail(line20);
            outline04.AddToTail(line21);
            outline04.AddToTail(line22);
            outline04.AddToTail(line23);
            outline04.CloseFigure();

            // Mixes lines with arc01, so it relies on the polyspline taking line and arc segments
            // in the same chain. It is only stroked.
            var outline05 = new Polyspline();

            outline05.AddToTail(line24);
            outline05.AddToTail(arc01);
            outline05.AddToTail(line25);


            // Primitives are painted in call order, so later ones cover earlier ones. The wheels
            // come after the body shapes, and each inner circle comes after its outer circle, so
            // the inner circle stays visible.
            Rendering.FillGeometryPrimitive(engine, outline);
            Rendering.DrawGeometryPrimitive(engine, outline);
            Rendering.DrawGeometryPrimitive(engine, outline01);
            Rendering.DrawGeometryPrimitive(engine, line09);
            Rendering.FillGeometryPrimitive(engine, outline02);
            Rendering.DrawGeometryPrimitive(engine, outline02);
            Rendering.FillGeometryPrimitive(engine, outline03);
            Rendering.DrawGeometryPrimitive(engine, outline03);
            Rendering.DrawGeometryPrimitive(engine, outline05);
            Rendering.FillGeometryPrimitive(engine, outline04);
            Rendering.DrawGeometryPrimitive(engine, outline04);
            Rendering.FillGeometryPrimitive(engine, arc03);
            Rendering.DrawGeometryPrimitive(engine, arc03);
            Rendering.FillGeometryPrimitive(engine, arc04);
            Rendering.DrawGeometryPrimitive(engine, arc04);
            Rendering.FillGeometryPrimitive(engine, arc06);
            Rendering.DrawGeometryPrimitive(engine, arc06);
            Rendering.FillGeometryPrimitive(engine, arc07);
            Rendering.DrawGeometryPrimitive(engine, arc07);
            Rendering.DrawGeometryPrimitive(engine, line26);
            Rendering.DrawGeometryPrimitive(engine, line27);
        }

        #region ShapeTransformation

        /// <summary>
        ///     Call back on this element add being added to a document.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            // The base handling runs first, and the size check comes after it.
            base.OnAddToDiagram(document);

            // hack to work around an error created when A4 paper was chosen, where the library symbol size is in
            //   inches
            if (Size.GetUnitType() == MeasurementUnitType.Inch)
            {
                Size = new Size2D(new MeasurementUnit(1.5, MeasurementUnitType.Meter),
                    new MeasurementUnit(1.5, MeasurementUnitType.Meter));
            }
        }

        /// <summary>
        ///     Overridden method to track this shape's changed position.
        /// </summary>
        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);

            // hack to work around an error created when A4 paper was chosen, where the library symbol size is in
            //   inches
            if (Size.GetUnitType() == MeasurementUnitType.Inch)
            {
                // This hook changes only the unit type of the existing size. Unlike
                // OnAddToDiagram, it does not reset the size to the 1.5 m default.
                Size.SetUnitType(MeasurementUnitType.Meter);
            }
        }

        #endregion
    }
}
