using System;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using System.ComponentModel;
using DorvoTec;

namespace ValleDex
{
    [TypeConverter(typeof(CycadElementTypeConverter))]
    [CustomElementType("VehicleTipper", "Jordan Sample", "Steady State")]
    public class VehicleTipper : PFDLibTagBase
    {
        public VehicleTipper()
        {
            // Width 4 m and height 2 m. DrawSymbol scales X fractions by the width and Y fractions
            // by the height, so this 2:1 box is the default shape of the symbol.
            Size = new Size2D(new MeasurementUnit(4.0, MeasurementUnitType.Meter), new MeasurementUnit(2.0, MeasurementUnitType.Meter));
            // Protection is a flag set, so the bitwise OR applies both protections at once.
            Behavior.Protection = Protection.FromFlippingX | Protection.FromDeletion;
        }

        #region Serialization / Deserialization
        /// <summary>
        /// Constructor.    
        /// </summary>
        /// <param name="archive">The archive from where the object gets deserialized.</param>
        [Description("Constructor.")]
        protected VehicleTipper(StructuredDeserializationArchive archive)
          : base(archive)
        {
        }

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The archive where the object gets serialized into.</param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The base data is written before the version stamp, and DeserializeObjectInfo must
            // read it back in that same order.
            base.SerializeObjectInfo(archive);

            // These four numbers must match the ReadVersion call in DeserializeObjectInfo. Keep
            // the two in step whenever either one changes.
            archive.WriteVersion(2, 0, 0, 7);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The archive from where the object gets deserialized.</param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            // Reads the stamp after the base data, mirroring the write order in
            // SerializeObjectInfo.
            archive.ReadVersion(2, 0, 0, 7);
        }

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // The class declares no fields of its own, so the base class has all the state there
            // is to clone.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #endregion

        #region Oveerides
        /// <summary>
        /// Draws the shape.
        /// </summary>
        /// <param name="engine">The engine for drawing.</param>
        /// <remarks>
        /// this is for showing the symbol . Scale is handled by Bounding rectangle. 
        /// </remarks>
        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is painted only in the standard drawing selection. Other selections get
            // only the base drawing.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }

            // The base drawing comes after the symbol, so anything it paints lands on top of the
            // symbol.
            base.DrawShape(engine);
        }
        /// <summary>
        /// Draws the symbol for the element in the shape
        /// </summary>
        /// <param name="engine"></param>
        private void DrawSymbol(IRenderEngine engine)
        {
            //Specifying the base Position where the Symbol will be drawn, Using TopLeft Location of the Element
            Point2D basePosition = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);

            //Copying the Bounding Rectangle Width and Height
            MeasurementUnit sizeX = new MeasurementUnit();
            // sizeX and sizeY hold the full width and height of the bounding box, and every point
            // below is scaled by them.
            sizeX = BoundingRectangle.Width;
            MeasurementUnit sizeY = new MeasurementUnit();
            sizeY = BoundingRectangle.Height;

            // Each of these 24 points is set below as the top-left corner plus a fraction of the
            // width and a fraction of the height. The X fractions range from 0 to 1, and the Y
            // fractions are sixteenths from 0 to 13.
            Point2D Coordinate1 = new Point2D();
            Point2D Coordinate2 = new Point2D();
            Point2D Coordinate3 = new Point2D();
            Point2D Coordinate4 = new Point2D();
            Point2D Coordinate5 = new Point2D();
            Point2D Coordinate6 = new Point2D();
            Point2D Coordinate7 = new Point2D();
            Point2D Coordinate8 = new Point2D();
            Point2D Coordinate9 = new Point2D();
            Point2D Coordinate10 = new Point2D();
            Point2D Coordinate11 = new Point2D();
            Point2D Coordinate12 = new Point2D();
            Point2D Coordinate13 = new Point2D();
            Point2D Coordinate14 = new Point2D();
            Point2D Coordinate15 = new Point2D();
            Point2D Coordinate16 = new Point2D();
            Point2D Coordinate17 = new Point2D();
            Point2D Coordinate18 = new Point2D();
            Point2D Coordinate19 = new Point2D();
            Point2D Coordinate20 = new Point2D();
            Point2D Coordinate21 = new Point2D();
            Point2D Coordinate22 = new Point2D();
            Point2D Coordinate23 = new Point2D();
            Point2D Coordinate24 = new Point2D();

            // For example, the default 4 m by 2 m box with its corner at the origin puts
            // Coordinate1 at (4 × 0.23, 2 × 10/16) = (0.92 m, 1.25 m).
            Coordinate1.X = basePosition.X + sizeX * 0.23;
            Coordinate1.Y = basePosition.Y + sizeY * ((double)10 / 16);

            // A fraction of 0/24 lies on the left edge and 24/24 on the right edge. 14.4/24 equals
            // 0.6, the same X as Coordinate7.
            Coordinate2.X = basePosition.X + sizeX * ((double)0 / 24);
            Coordinate2.Y = basePosition.Y + sizeY * ((double)8 / 16);

            Coordinate3.X = basePosition.X + sizeX * ((double)0 / 24);
            Coordinate3.Y = basePosition.Y + sizeY * ((double)3 / 16);

            Coordinate4.X = basePosition.X + sizeX * (14.4 / 24);
            // Coordinate4 and Coordinate5 share Y fraction 0, so the segment between them lies on
            // the top edge of the bounding rectangle.
            Coordinate4.Y = basePosition.Y + sizeY * ((double)0 / 16);

            Coordinate5.X = basePosition.X + sizeX * 0.8;
            Coordinate5.Y = basePosition.Y + sizeY * ((double)0 / 16);

            Coordinate6.X = basePosition.X + sizeX * 0.8;
            Coordinate6.Y = basePosition.Y + sizeY * ((double)1 / 16);

            Coordinate7.X = basePosition.X + sizeX * (14.4 / 24);
            Coordinate7.Y = basePosition.Y + sizeY * ((double)2 / 16);

            Coordinate8.X = basePosition.X + sizeX * 0.567;
            Coordinate8.Y = basePosition.Y + sizeY * ((double)10 / 16);

            Coordinate9.X = basePosition.X + sizeX * 0.33;
            Coordinate9.Y = basePosition.Y + sizeY * ((double)10 / 16);

            Coordinate10.X = basePosition.X + sizeX * 0.1;
            Coordinate10.Y = basePosition.Y + sizeY * ((double)10 / 16);

            Coordinate11.X = basePosition.X + sizeX * 0.1;
            Coordinate11.Y = basePosition.Y + sizeY * ((double)11 / 16);

            Coordinate12.X = basePosition.X + sizeX * 0.58;
            Coordinate12.Y = basePosition.Y + sizeY * ((double)11 / 16);

            Coordinate13.X = basePosition.X + sizeX * 0.58;
            Coordinate13.Y = basePosition.Y + sizeY * ((double)13 / 16);

            Coordinate14.X = basePosition.X + sizeX * 0.633;
            Coordinate14.Y = basePosition.Y + sizeY * ((double)13 / 16);

            Coordinate15.X = basePosition.X + sizeX * 0.633;
            Coordinate15.Y = basePosition.Y + sizeY * ((double)2 / 16);

            Coordinate16.X = basePosition.X + sizeX * 0.9;
            Coordinate16.Y = basePosition.Y + sizeY * ((double)2 / 16);

            Coordinate17.X = basePosition.X + sizeX * 0.833;
            Coordinate17.Y = basePosition.Y + sizeY * ((double)3 / 16);

            Coordinate18.X = basePosition.X + sizeX * 0.817;
            Coordinate18.Y = basePosition.Y + sizeY * ((double)7 / 16);

            Coordinate19.X = basePosition.X + sizeX * ((double)24 / 24);
            Coordinate19.Y = basePosition.Y + sizeY * ((double)7 / 16);

            Coordinate20.X = basePosition.X + sizeX * ((double)24 / 24);
            Coordinate20.Y = basePosition.Y + sizeY * ((double)13 / 16);

            Coordinate21.X = basePosition.X + sizeX * 0.733;
            Coordinate21.Y = basePosition.Y + sizeY * ((double)13 / 16);

            Coordinate22.X = basePosition.X + sizeX * 0.8;
            Coordinate22.Y = basePosition.Y + sizeY * ((double)2 / 16);

            Coordinate23.X = basePosition.X + sizeX * 0.8;
            Coordinate23.Y = basePosition.Y + sizeY * ((double)7 / 16);

            Coordinate24.X = basePosition.X + sizeX * 0.633;
            Coordinate24.Y = basePosition.Y + sizeY * ((double)7 / 16);


            // Both sides of the wheel square are sizeX/5, so the circle stays round at any aspect
            // ratio and its diameter follows the width alone. With a 4 m width, the diameter is
            // 0.8 m and the square's corner is at (0.72 m, 1.23 m) from the element's corner.
            Rectangle2D Lwheel = new Rectangle2D(BoundingRectangle.Left + sizeX * 0.18, BoundingRectangle.Top + sizeY * 0.615, sizeX / 5, sizeX / 5);
            // A sweep from 0 to 360 degrees makes a full circle inside the square.
            Arc ArcL = new Arc(Lwheel, 0, 360);
            // This inner circle has diameter sizeX/6.5 and is centred on the outer circle by
            // subtracting half that diameter from the centre. A 4 m width gives about 0.615 m.
            Arc ArcLRim = new Arc(new Rectangle2D(Lwheel.Center.X - (sizeX / 6.5) / 2, Lwheel.Center.Y - (sizeX / 6.5) / 2, sizeX / 6.5, sizeX / 6.5), 0, 360);

            // The second circle matches the first in size and height but sits at 0.67 of the
            // width, which is 2.68 m for a 4 m width.
            Rectangle2D Rwheel = new Rectangle2D(BoundingRectangle.Left + sizeX * 0.67, BoundingRectangle.Top + sizeY * 0.615, sizeX / 5, sizeX / 5);
            Arc ArcR = new Arc(Rwheel, 0, 360);
            Arc ArcRRim = new Arc(new Rectangle2D(Rwheel.Center.X - (sizeX / 6.5) / 2, Rwheel.Center.Y - (sizeX / 6.5) / 2, sizeX / 6.5, sizeX / 6.5), 0, 360);

            // Each line joins two of the points above. line9 starts again at Coordinate1, so the
            // first two chains meet at that point.
            Line line1 = new Line(Coordinate1, Coordinate2);
            Line line2 = new Line(Coordinate2, Coordinate3);
            Line line3 = new Line(Coordinate3, Coordinate4);
            Line line4 = new Line(Coordinate4, Coordinate5);
            Line line5 = new Line(Coordinate5, Coordinate6);
            Line line6 = new Line(Coordinate6, Coordinate7);
            Line line7 = new Line(Coordinate7, Coordinate8);
            Line line8 = new Line(Coordinate8, Coordinate9);
            Line line9 = new Line(Coordinate1, Coordinate10);
            Line line10 = new Line(Coordinate10, Coordinate11);
            Line line11 = new Line(Coordinate11, Coordinate12);
            Line line12 = new Line(Coordinate12, Coordinate13);
            Line line13 = new Line(Coordinate13, Coordinate14);
            Line line14 = new Line(Coordinate14, Coordinate15);
            Line line15 = new Line(Coordinate15, Coordinate16);
            Line line16 = new Line(Coordinate16, Coordinate17);
            Line line17 = new Line(Coordinate17, Coordinate18);
            Line line18 = new Line(Coordinate18, Coordinate19);
            Line line19 = new Line(Coordinate19, Coordinate20);
            Line line20 = new Line(Coordinate20, Coordinate21);
            Line line21 = new Line(Coordinate22, Coordinate23);
            Line line22 = new Line(Coordinate23, Coordinate24);
            Line line23 = new Line(Coordinate24, Coordinate18);

            // The first chain runs from Coordinate1 through Coordinate9. It ends on the same 10/16
            // row where it began, but at X 0.33 instead of 0.23, so it does not return to its
            // start point.
            Polyspline complexShape1 = new Polyspline();
            complexShape1.AddToTail(line1);
            complexShape1.AddToTail(line2);
            complexShape1.AddToTail(line3);
            complexShape1.AddToTail(line4);
            complexShape1.AddToTail(line5);
            complexShape1.AddToTail(line6);
            complexShape1.AddToTail(line7);
            complexShape1.AddToTail(line8);

            // The second chain runs Coordinate1, 10, 11 and on through 21. It ends at X 0.733 on
            // the 13/16 row.
            Polyspline complexShape2 = new Polyspline();
            complexShape2.AddToTail(line9);
            complexShape2.AddToTail(line10);
            complexShape2.AddToTail(line11);
            complexShape2.AddToTail(line12);
            complexShape2.AddToTail(line13);
            complexShape2.AddToTail(line14);
            complexShape2.AddToTail(line15);
            complexShape2.AddToTail(line16);
            complexShape2.AddToTail(line17);
            complexShape2.AddToTail(line18);
            complexShape2.AddToTail(line19);
            complexShape2.AddToTail(line20);

            // This short chain from Coordinate22 through 23 to 24 is stroked only and never
            // filled.
            Polyspline complexShape3 = new Polyspline();
            complexShape3.AddToTail(line21);
            complexShape3.AddToTail(line22);

            // Each filled shape is filled before it is stroked, so its outline stays visible over
            // the fill. The circles come after the chains, and each inner circle comes after its
            // outer one, so later shapes paint over earlier ones.
            Rendering.FillGeometryPrimitive(engine, complexShape1);
            Rendering.DrawGeometryPrimitive(engine, complexShape1);
            Rendering.FillGeometryPrimitive(engine, complexShape2);
            Rendering.DrawGeometryPrimitive(engine, complexShape2);
            Rendering.DrawGeometryPrimitive(engine, complexShape3);
            // line23 closes Coordinate24 back to Coordinate18. It belongs to no chain, so it is
            // stroked on its own.
            Rendering.DrawGeometryPrimitive(engine, line23);
            Rendering.FillGeometryPrimitive(engine, ArcL);
            Rendering.DrawGeometryPrimitive(engine, ArcL);
            Rendering.FillGeometryPrimitive(engine, ArcLRim);
            Rendering.DrawGeometryPrimitive(engine, ArcLRim);
            Rendering.FillGeometryPrimitive(engine, ArcR);
            Rendering.DrawGeometryPrimitive(engine, ArcR);
            Rendering.FillGeometryPrimitive(engine, ArcRRim);
            Rendering.DrawGeometryPrimitive(engine, ArcRRim);
        }
        /// <summary>
        /// Runs when the element is added to a diagram. After the base handling, any size still in
        /// pixel units is replaced by 1.5 m square, which discards the default 4 m by 2 m
        /// proportions.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            if (Size.GetUnitType() == MeasurementUnitType.Pixel)
            {
                Size = new Size2D(new MeasurementUnit(1.5, MeasurementUnitType.Meter), new MeasurementUnit(1.5, MeasurementUnitType.Meter));
            }
        }
        /// <summary>
        /// Runs after every size or position change. Once the base has handled the event, a pixel
        /// unit type is switched to meters, so the element keeps its size in meters.
        /// </summary>
        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);

            if (Size.GetUnitType() == MeasurementUnitType.Pixel)
            {
                Size.SetUnitType(MeasurementUnitType.Meter);
            }
        }
        #endregion
    }
}
