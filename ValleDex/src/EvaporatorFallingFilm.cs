/*
 * Defines a steady-state falling-film evaporator element for a process flow diagram, built on
 * EvaporatorBase. The constructor gives it a default size of 0.75 m by 2.5 m. DrawShape paints a
 * vertical vessel with domed heads, tube lines and a down-pipe band, all placed from the bounding
 * rectangle so the symbol follows the element's size. When the element is added to a diagram, any
 * inlet, outlet, vapour and heat-transfer connection points it has get position types and offsets
 * derived from the same rectangle, and then all are coloured. Serialization only adds a version
 * marker after the base data, and the names and equipment code are constant strings.
 */
using System;
using System.ComponentModel;
using System.Xml;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using DorvoTec;

namespace ValleDex
{
    [CustomElementType("EvaporatorFallingFilm", "FKC", "Steady State")]
    [Serializable()]
    [Description("EvaporatorFallingFilm")]
    [CycadElement("Process Unit")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class EvaporatorFallingFilm : EvaporatorBase
    {
        /// <summary>
        /// Initializes a new instance of the EvaporatorFallingFilm class.
        /// </summary>
        public EvaporatorFallingFilm() : base()
        {
            // The width is 0.75 m and the height 2.5 m. When the bounding rectangle has this size,
            // the head bands are 0.25 m tall and the vessel body is inset 0.075 m from each side,
            // leaving a body 0.6 m wide.
            Size = new Size2D(new IxdaLio.DrariRix.Measurement.MeasurementUnit(0.75, MeasurementUnitType.Meter), new IxdaLio.DrariRix.Measurement.MeasurementUnit(2.5, MeasurementUnitType.Meter));

        }

        #region IStructuredSerializedObject members

        /// <summary>
        /// Deserialization constructor; the class declares no fields of its own, so all restored
        /// state comes from the base archive constructor and DeserializeObjectInfo.
        /// </summary>
        [Description("Constructor.")]
        protected EvaporatorFallingFilm(StructuredDeserializationArchive archive)
                : base(archive)
        {
        }

        /// <summary> 
        /// Serializes the object info part for the element.
        /// </summary>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // Base data is written first and the version marker after it; DeserializeObjectInfo
            // reads in the same order, so the two methods must be changed together.
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 4);
        }

        /// <summary> 
        /// Deserializes the object info part for the element.
        /// </summary>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // Reads the marker written by SerializeObjectInfo; these version numbers must stay
            // equal to the ones written there.
            archive.ReadVersion(2, 0, 0, 4);
        }


        #endregion

        #region BaseObject members

        /// <summary> 
        /// This is the clone implementation.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, Boolean resetNontransferableData)
        {
            // The class holds no state beyond its base, so cloning only defers to the base.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #endregion

        #region Draw Members
        /// <summary>
        /// Draws the element's unique shape.
        /// </summary>
        /// <param name="engine">Graphics device to draw on.</param>
        protected override void DrawShape(IRenderEngine engine)
        {
            // The vessel symbol is painted only for the standard drawing selection, while the base
            // drawing runs in every case and after the symbol.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }

            base.DrawShape(engine);
        }

        /// <summary>
        /// Builds the symbol from the bounding rectangle with Y growing from Top towards Bottom: a
        /// closed vessel outline, two chair lines, six tube lines and a closed down-pipe band.
        /// First and Second are reused for every segment, so each segment sets all four coordinates
        /// before it is used.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            // Establish the coordinates of the bounding rectangle.
            MeasurementUnit structureHeight = (BoundingRectangle.Bottom - BoundingRectangle.Top) / 10;
            // boundWidth and boundHeight drive the down-pipe offsets further down, while the
            // vessel corners use the rectangle directly.
            MeasurementUnit boundWidth = BoundingRectangle.Width;
            MeasurementUnit boundHeight = BoundingRectangle.Height;

            // Draw the symbol.

            // Find the vessel's upper left corner.
            Point2D UpperLeft = new Point2D();
            UpperLeft.Y = BoundingRectangle.Top;
            // The body is inset by a tenth of the width on each side, so 80% of the width remains;
            // at 0.75 m wide the walls sit at Left + 0.075 m and Right - 0.075 m.
            UpperLeft.X = BoundingRectangle.Left + BoundingRectangle.Width * 0.1;

            // Find the vessel's upper right corner.
            Point2D UpperRight = new Point2D();
            UpperRight.Y = BoundingRectangle.Top;
            UpperRight.X = BoundingRectangle.Right - BoundingRectangle.Width * 0.1;

            // Find the vessel's lower left corner.
            Point2D LowerLeft = new Point2D();
            LowerLeft.Y = BoundingRectangle.Bottom;
            LowerLeft.X = BoundingRectangle.Left + BoundingRectangle.Width * 0.1;

            // Find the vessel's lower right corner.
            Point2D LowerRight = new Point2D();
            LowerRight.Y = BoundingRectangle.Bottom;
            LowerRight.X = BoundingRectangle.Right - BoundingRectangle.Width * 0.1;

            // Create the area of the vertical section of the vessel.
            Rectangle2D rectCenter = new Rectangle2D(UpperLeft.X, UpperLeft.Y, UpperRight.X - UpperLeft.X, LowerLeft.Y - UpperLeft.Y);


            // Create the area of the top head of the vessel.
            Rectangle2D UpperHead = new Rectangle2D(UpperLeft.X, UpperLeft.Y, UpperRight.X - UpperLeft.X, structureHeight);

            // Create the area of the bottom head of the vessel.
            Rectangle2D LowerHead = new Rectangle2D(LowerLeft.X, LowerLeft.Y - structureHeight, UpperRight.X - UpperLeft.X, structureHeight);

            // Create other coordinates.
            Point2D First = new Point2D(), Second = new Point2D();

            //
            // Key off of the geometry.
            //
            Polyspline geometry = new Polyspline();
            // Upper head.
            Arc upperHead = new Arc(UpperHead, 180, 180);

            // Right side.
            First.X = UpperRight.X;
            // The right wall runs between the head bands, from one head height below Top to one
            // head height above Bottom; at 2.5 m tall that is 0.25 m to 2.25 m below Top.
            First.Y = UpperRight.Y + structureHeight;
            Second.X = LowerRight.X;
            Second.Y = LowerRight.Y - structureHeight;
            Line right = new Line(First, Second);

            // Lower Head
            Arc lowerHead = new Arc(LowerHead, 0, 180);

            // Left side.
            First.X = LowerLeft.X;
            // The left wall is traced from bottom to top, so the four pieces follow one another
            // around the outline in order.
            First.Y = LowerLeft.Y - structureHeight;
            Second.X = UpperLeft.X;
            Second.Y = UpperLeft.Y + structureHeight / 2;
            Line left = new Line(First, Second);


            // Draw the elements.
            geometry.AddToTail(upperHead);
            geometry.AddToTail(right);
            geometry.AddToTail(lowerHead);
            geometry.AddToTail(left);
            // CloseFigure joins the end of the left wall back to the start of the upper head arc.
            geometry.CloseFigure();

            // The fill comes before the outline so the outline is not painted over.
            Rendering.FillGeometryPrimitive(engine, geometry);
            Rendering.DrawGeometryPrimitive(engine, geometry);


            // draw the chair 
            // top chair line 
            First.X = UpperLeft.X;
            // The two chair lines mark the inner edges of the head bands across the full body
            // width.
            First.Y = UpperLeft.Y + structureHeight;
            Second.X = UpperRight.X;
            Second.Y = UpperRight.Y + structureHeight;
            Rendering.DrawLine(engine, First, Second);

            // bottom chair line
            First.X = LowerLeft.X;
            First.Y = LowerLeft.Y - structureHeight;
            Second.X = LowerRight.X;
            Second.Y = LowerRight.Y - structureHeight;
            Rendering.DrawLine(engine, First, Second);


            // draw the evaporators 
            using (Style style = new Style())
            {
                // A 0.5-point outline weight is set on the engine's graphics before the tube lines
                // are drawn.
                MeasurementUnit weight = new MeasurementUnit(0.5, MeasurementUnitType.Point);
                style.OutlineProperties.Weight = new LineWeight(weight);
                engine.Graphics.SetStyle(style);

                // number of evaporators 
                MeasurementUnit increment;
                //number of height and width increment
                increment = (BoundingRectangle.Width * 0.8) / 7;

                // The body width, Width * 0.8, is split into seven equal strips, and the loop
                // draws the six dividers at multiples 1 to 6. At 0.75 m wide the increment is
                // about 0.0857 m, so the lines fall about 0.086 m to 0.514 m from the left wall.
                for (int c = 0; c < 6; c++)
                {
                    First.X = UpperLeft.X + increment * (c + 1);
                    First.Y = UpperLeft.Y + structureHeight;
                    Second.X = LowerLeft.X + increment * (c + 1);
                    Second.Y = LowerLeft.Y - structureHeight;
                    Rendering.DrawLine(engine, First, Second);
                }
            }

            // draw the down pipe like line 
            using (Style style = new Style())
            {
                // The same 0.5-point weight is set again for the down-pipe band.
                MeasurementUnit weight = new MeasurementUnit(0.5, MeasurementUnitType.Point);
                style.OutlineProperties.Weight = new LineWeight(weight);
                engine.Graphics.SetStyle(style);

                // TOP bottom left line
                First.X = UpperLeft.X;
                // The eight lines trace a closed band that starts on the left wall at the top
                // chair line. It goes out and down by a tenth of the width, then down to a tenth
                // of the height below the chair line, then back to the wall, across to the right
                // wall, and up the mirrored path, ending on the chair line.
                First.Y = UpperLeft.Y + structureHeight;
                Second.X = UpperLeft.X - boundWidth * 0.1;
                Second.Y = (UpperLeft.Y + structureHeight) + boundWidth * 0.1;
                Line CheckOneLine2 = new Line(First, Second);

                // bottom left line 
                First.X = UpperLeft.X - boundWidth * 0.1;
                First.Y = (UpperLeft.Y + structureHeight) + boundWidth * 0.1;
                Second.X = UpperLeft.X - boundWidth * 0.1;
                Second.Y = (UpperLeft.Y + structureHeight) + boundHeight * 0.1;
                Line CheckTwoLine2 = new Line(First, Second);

                // bottom left line
                First.X = UpperLeft.X - boundWidth * 0.1;
                First.Y = (UpperLeft.Y + structureHeight) + boundHeight * 0.1;
                Second.X = UpperLeft.X;
                // At 0.75 m by 2.5 m, width * 0.1 is 0.075 m and height * 0.1 is 0.25 m, so the
                // band's bottom edge lies 0.325 m below the chair line, which is 0.575 m below
                // Top. The side bulges reach out to the bounding rectangle's edges.
                Second.Y = (UpperLeft.Y + structureHeight) + boundWidth * 0.1 + boundHeight * 0.1;
                Line CheckThreeLine2 = new Line(First, Second);

                // bottom line 
                First.X = UpperLeft.X;
                First.Y = (UpperLeft.Y + structureHeight) + boundWidth * 0.1 + boundHeight * 0.1;
                Second.X = UpperRight.X;
                Second.Y = (UpperLeft.Y + structureHeight) + boundWidth * 0.1 + boundHeight * 0.1;
                Line FourLine = new Line(First, Second);

                // bottom right line 
                First.X = UpperRight.X;
                First.Y = (UpperLeft.Y + structureHeight) + boundWidth * 0.1 + boundHeight * 0.1;
                Second.X = UpperRight.X + boundWidth * 0.1;
                Second.Y = (UpperLeft.Y + structureHeight) + boundHeight * 0.1;
                Line FiveLine = new Line(First, Second);

                // bottom right line 
                First.X = UpperRight.X + boundWidth * 0.1;
                First.Y = (UpperLeft.Y + structureHeight) + boundHeight * 0.1;
                Second.X = UpperRight.X + boundWidth * 0.1;
                // The right side repeats the left side's offsets in reverse order, so the path
                // stays continuous around the loop.
                Second.Y = (UpperLeft.Y + structureHeight) + boundWidth * 0.1;
                Line SixLine = new Line(First, Second);

                // bottom right line 
                First.X = UpperRight.X + boundWidth * 0.1;
                First.Y = (UpperLeft.Y + structureHeight) + boundWidth * 0.1;
                Second.X = UpperRight.X;
                Second.Y = UpperLeft.Y + structureHeight;
                Line SevenLine = new Line(First, Second);

                // top line
                First.X = UpperRight.X;
                First.Y = UpperLeft.Y + structureHeight;
                Second.X = UpperLeft.X;
                Second.Y = UpperLeft.Y + structureHeight;
                Line EightLine = new Line(First, Second);


                // Lines are added in path order. EightLine already ends where CheckOneLine2
                // starts, and CloseFigure then closes the figure.
                Polyspline shapes = new Polyspline();
                shapes.AddToTail(CheckOneLine2);
                shapes.AddToTail(CheckTwoLine2);
                shapes.AddToTail(CheckThreeLine2);
                shapes.AddToTail(FourLine);
                shapes.AddToTail(FiveLine);
                shapes.AddToTail(SixLine);
                shapes.AddToTail(SevenLine);
                shapes.AddToTail(EightLine);
                shapes.CloseFigure();

                // As with the vessel, the fill comes first and the outline is drawn over it.
                Rendering.FillGeometryPrimitive(engine, shapes);
                Rendering.DrawGeometryPrimitive(engine, shapes);

            }
        }

        #endregion
        /// <summary>
        /// Connection points get their position types, offsets and products after the base has run
        /// and before they are coloured.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            PositionConnectionPoints();
            // color connection points
            ColorAllConnectionPoints();
        }

        /// <summary>
        /// Browsable(false) keeps these constant names out of the property grid; every instance
        /// reports the same short name, full name and equipment code.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return ("Evaporator");
            }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return ("Falling Film Evaporator");
            }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "EVP";
            }
        }

        /// <summary>
        /// Each known point name is handled only if the collection contains it, so absent points
        /// are skipped. Offsets are recomputed from the current bounding rectangle on every call,
        /// and each block resets its working point to zero first so values from an earlier block do
        /// not carry over.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            MeasurementUnit EvapWidth = new MeasurementUnit();

            EvapWidth = BoundingRectangle.Width;
            Point2D pt = new Point2D();
            pt.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
            pt.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
            Point2D ptIn = new Point2D();
            ptIn.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
            ptIn.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
            Point2D ptOut = new Point2D();
            ptOut.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
            ptOut.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);

            MeasurementUnit EvapHeight = new MeasurementUnit();
            EvapHeight = BoundingRectangle.Height;

            if (ConnectionPoints.Contains("Inlet"))
            {
                ptIn.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
                ptIn.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
                // The Y offset is height/10 + width*0.05 + height*0.05, the middle of the
                // down-pipe band's vertical side edge. At 0.75 m by 2.5 m this is 0.25 + 0.0375 +
                // 0.125 = 0.4125 m, with an X offset of zero.
                ptIn.Y = ptIn.Y + (EvapHeight / 10) + (EvapWidth * 0.1 / 2) + (EvapHeight * 0.1) / 2;
                ((ElementPoint)ConnectionPoints["Inlet"]).PositionType = ElementPointPositionType.Auto;
                ((ElementPoint)ConnectionPoints["Inlet"]).Offset = new Point2DExtended(ptIn);
            }

            if (ConnectionPoints.Contains("Outlet"))
            {
                ptIn.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
                ptIn.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
                ((ElementPoint)ConnectionPoints["Outlet"]).PositionType = ElementPointPositionType.Bottom;
                ((ElementPoint)ConnectionPoints["Outlet"]).Offset = new Point2DExtended(ptIn);
                // The outlet sits at the Bottom position with a zero offset and is tagged with the
                // product "Evaporate".
                ConnectionPoints["Outlet"].Product = "Evaporate";

            }

            if (ConnectionPoints.Contains("Vapour"))
            {
                ptIn.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
                ptIn.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
                ((ElementPoint)ConnectionPoints["Vapour"]).PositionType = ElementPointPositionType.Top;
                ((ElementPoint)ConnectionPoints["Vapour"]).Offset = new Point2DExtended(ptIn);
                // Vapour sits at the Top position with a zero offset and carries the product
                // "Vapour".
                ConnectionPoints["Vapour"].Product = "Vapour";

            }

            if (ConnectionPoints.Contains("Heat Transfer Inlet"))
            {
                ptIn.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
                ptIn.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
                // The heat transfer inlet uses RightOut, shifted up by a fifth of the height and
                // right by a tenth of the width, giving (0.075 m, -0.5 m) at 0.75 m by 2.5 m. No
                // product is set for it.
                ptIn.Y = ptIn.Y - EvapHeight / 5;
                ptIn.X = ptIn.X + EvapWidth * 0.1;
                ((ElementPoint)ConnectionPoints["Heat Transfer Inlet"]).PositionType = ElementPointPositionType.RightOut;
                ((ElementPoint)ConnectionPoints["Heat Transfer Inlet"]).Offset = new Point2DExtended(ptIn);

            }

            if (ConnectionPoints.Contains("Heat Transfer Outlet"))
            {
                ptOut.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
                ptOut.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
                // The heat transfer outlet mirrors the inlet on LeftOut at (-0.075 m, -0.5 m),
                // uses its own point ptOut, and is tagged "Cooling Fluid".
                ptOut.Y = ptOut.Y - EvapHeight / 5;
                ptOut.X = ptOut.X - EvapWidth * 0.1;
                ((ElementPoint)ConnectionPoints["Heat Transfer Outlet"]).PositionType = ElementPointPositionType.LeftOut;
                ((ElementPoint)ConnectionPoints["Heat Transfer Outlet"]).Offset = new Point2DExtended(ptOut);
                ConnectionPoints["Heat Transfer Outlet"].Product = "Cooling Fluid";
            }



        }
        /// <summary>
        /// The XML export adds nothing beyond what the base writes.
        /// </summary>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
        }

    }


}
