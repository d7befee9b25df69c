/*
 * Defines a condenser process unit for a diagram: an element that defaults to 1.5 m by 0.75 m,
 * draws its own vessel symbol and places up to five connection points. Drawing and connection
 * placement both take two lengths from the bounding rectangle's width when they run: 15% and 5%.
 * So the symbol's stubs and the port offsets scale together. DrawShape adds the symbol only for
 * the Standard drawing selection and then lets the base class draw. OnAddToDiagram positions and
 * colors the connection points after the base class handles the element. Serialization adds only a
 * version stamp after the base data, and cloning and XML export defer to the base.
 */
namespace ValleDex
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Xml;
    using DorvoTec;
    using IxdaLio.Serialization;
    using IxdaLio.DrariRix;
    using IxdaLio.DrariRix.Geometry2D;
    using IxdaLio.DrariRix.Measurement;
    using DorvoTec;
    using IxdaLio.DrariRix.Library;

    /// <summary>
    /// Summary description for Condenser.
    /// </summary>
    [Serializable]
    [CustomElementType("Condenser", "FKC", "Steady State")]
    [CycadElement("Process Unit")]
    [Description("Condensor")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class Condensor : CondensorBase, IProcessUnitResults
    {
        #region Constructors and Destructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public Condensor(): base()
        {
            // Default footprint for a new condenser is 1.5 m wide by 0.75 m high. DrawSymbol and
            // PositionConnectionPoints take their lengths from the width, so these defaults give
            // condencerSize 0.225 m and assemblySize 0.075 m.
            Size2D mySize = new Size2D();
            mySize.Width = new MeasurementUnit(1.5, MeasurementUnitType.Meter);
            mySize.Height = new MeasurementUnit(0.75, MeasurementUnitType.Meter);
            this.Size = mySize;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="archive"></param>
        [Description("Constructor.")]
        protected Condensor(StructuredDeserializationArchive archive): base(archive)
        {
        }

        #endregion
        #region Serialization

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        /// <param name="archive"></param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // Base data goes first and the version stamp after it. DeserializeObjectInfo reads in
            // the same order, so the two methods must stay in step.
            base.SerializeObjectInfo(archive);
            // Keep these four numbers equal to the ones passed to ReadVersion in
            // DeserializeObjectInfo, which reads the stamp this call writes.
            archive.WriteVersion(2, 0, 0, 4);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive"></param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // Reads the version stamp that SerializeObjectInfo wrote after the base data, with the
            // same four numbers.
            archive.ReadVersion(2, 0, 0, 4);

        }

        #endregion
        /// <summary>
        /// Copies the internals from the given object.
        /// </summary>
        /// <param name="shallowCopy">The object to shallow-copy from.</param>
        /// <param name="resetNontransferableData">Turn it on if you want to detach non-transferable data from the copy.</param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // No fields are declared in this class body, so copying is left entirely to the base
            // class.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #region Drawing

        /// <summary>
        /// Draws the shape of the object.
        /// </summary>
        /// <param name="engine"></param>
        protected override void DrawShape(IRenderEngine engine)
        {
            // Only the Standard drawing selection gets the condenser symbol. Any other selection
            // leaves drawing to the base class alone.
            if (this.DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
            // Runs after DrawSymbol, so whatever the base class draws lies over the symbol.
            base.DrawShape(engine);
        }
        
        /// <summary>
        /// Builds the symbol from three filled outlines, a left end, a right end and the shell's
        /// top and bottom edges, plus four inner horizontal lines. All offsets are multiples of
        /// condencerSize and assemblySize. Positive Y offsets from Bottom and negative ones from
        /// Top both point away from the box, given that the neck height is taken as Bottom minus
        /// Top.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D topLeft = new Point2D();
            topLeft.Y = this.BoundingRectangle.Top;
            topLeft.X = this.BoundingRectangle.Left;
            Point2D topRight = new Point2D();
            topRight.Y = this.BoundingRectangle.Top;
            topRight.X = this.BoundingRectangle.Right;
            Point2D bottomLeft = new Point2D();
            bottomLeft.Y = this.BoundingRectangle.Bottom;
            bottomLeft.X = this.BoundingRectangle.Left;
            Point2D bottomRight = new Point2D();
            bottomRight.Y = this.BoundingRectangle.Bottom;
            bottomRight.X = this.BoundingRectangle.Right;
            Point2D tempPoint1 = new Point2D();
            Point2D tempPoint2 = new Point2D();
            MeasurementUnit condencerSize = new MeasurementUnit();
            // 15% of the width is the horizontal depth of each end section; a 1.5 m width gives
            // 0.225 m.
            condencerSize = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.15;
            MeasurementUnit assemblySize = new MeasurementUnit();
            // 5% of the width sets both the width of each stub and how far it projects; 0.075 m
            // for a 1.5 m element.
            assemblySize = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.05;

            // leftNeck runs from condencerSize/3 outside the left edge to condencerSize/4 inside
            // it, at full height. With condencerSize 0.225 m that is left-0.075 to left+0.05625, a
            // width of 0.13125. bottomAreaArc is built on this rectangle.
            Rectangle2D leftNeck = new Rectangle2D(topLeft.X - (condencerSize / 3), topLeft.Y, condencerSize / 4 + condencerSize / 3, bottomLeft.Y - topLeft.Y);
            // Mirror of leftNeck at the right edge: from condencerSize/4 inside to condencerSize/3
            // outside, with the same width and full height. topAreaArc is built on it.
            Rectangle2D rightNeck = new Rectangle2D(topRight.X - condencerSize / 4, topRight.Y, condencerSize / 4 + condencerSize / 3, bottomLeft.Y - topLeft.Y);

            Polyspline bottomArea = new Polyspline();

            // First segment of the left end is a vertical line at left + condencerSize, running
            // from condencerSize/6 beyond the bottom edge back to that edge.
            tempPoint1.Y = bottomLeft.Y + condencerSize / 6;
            tempPoint1.X = bottomLeft.X + condencerSize;
            tempPoint2.Y = bottomLeft.Y;
            tempPoint2.X = bottomLeft.X + condencerSize;
            Line bottomAreaLine1 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = bottomLeft.Y;
            tempPoint1.X = bottomLeft.X + condencerSize;
            tempPoint2.Y = bottomLeft.Y;
            // Runs along the bottom edge to the right side of a stub centred at left +
            // condencerSize/2. With defaults the stub's sides are at left+0.075 and left+0.15.
            tempPoint2.X = bottomLeft.X + condencerSize / 2 + assemblySize / 2;
            Line bottomAreaLine2 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = bottomLeft.Y;
            tempPoint1.X = bottomLeft.X + condencerSize / 2 + assemblySize / 2;
            tempPoint2.Y = bottomLeft.Y + assemblySize;
            tempPoint2.X = bottomLeft.X + condencerSize / 2 + assemblySize / 2;
            Line bottomAreaLine3 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = bottomLeft.Y + assemblySize;
            // The bar capping the stub overhangs it by assemblySize/3 on each side, so it is
            // assemblySize*5/3 wide in total: 0.125 m with defaults.
            tempPoint1.X = bottomLeft.X + condencerSize / 2 + assemblySize / 2 + assemblySize / 3;
            tempPoint2.Y = bottomLeft.Y + assemblySize;
            tempPoint2.X = bottomLeft.X + condencerSize / 2 - assemblySize / 2 - assemblySize / 3;
            Line bottomAreaLine4 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = bottomLeft.Y + assemblySize;
            tempPoint1.X = bottomLeft.X + condencerSize / 2 - assemblySize / 2;
            tempPoint2.Y = bottomLeft.Y;
            tempPoint2.X = bottomLeft.X + condencerSize / 2 - assemblySize / 2;
            Line bottomAreaLine5 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = bottomLeft.Y;
            tempPoint1.X = bottomLeft.X + condencerSize / 2 - assemblySize / 2;
            tempPoint2.Y = bottomLeft.Y;
            // Continues along the bottom edge to left + condencerSize/4, the inner side of
            // leftNeck, where the arc takes over.
            tempPoint2.X = bottomLeft.X + condencerSize / 4;
            Line bottomAreaLine6 = new Line(tempPoint1, tempPoint2);

            // Arc over leftNeck with angles 90 and 180. It rounds the left end between the bottom
            // run and the top run, both of which stop at left + condencerSize/4.
            Arc bottomAreaArc = new Arc(leftNeck, 90, 180);

            tempPoint1.Y = topLeft.Y;
            tempPoint1.X = topLeft.X + condencerSize / 4;
            tempPoint2.Y = topLeft.Y;
            tempPoint2.X = topLeft.X + condencerSize;
            Line topAreaLine1 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = topLeft.Y;
            tempPoint1.X = topLeft.X + condencerSize;
            // Rises condencerSize/6 beyond the top edge at left + condencerSize. topAreaLine3 then
            // runs from there down to the bottom edge, marking where the left end meets the shell.
            tempPoint2.Y = topLeft.Y - condencerSize / 6;
            tempPoint2.X = topLeft.X + condencerSize;
            Line topAreaLine2 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = topLeft.Y - condencerSize / 6;
            tempPoint1.X = topLeft.X + condencerSize;
            tempPoint2.Y = bottomLeft.Y;
            tempPoint2.X = topLeft.X + condencerSize;
            Line topAreaLine3 = new Line(tempPoint1, tempPoint2);

            // Segments are appended in tracing order (bottom run, stub, arc, top run, dividing
            // line) so the polyspline follows the left end as one path.
            bottomArea.AddToTail(bottomAreaLine1);
            bottomArea.AddToTail(bottomAreaLine2);
            bottomArea.AddToTail(bottomAreaLine3);
            bottomArea.AddToTail(bottomAreaLine4);
            bottomArea.AddToTail(bottomAreaLine5);
            bottomArea.AddToTail(bottomAreaLine6);
            bottomArea.AddToTail(bottomAreaArc);
            bottomArea.AddToTail(topAreaLine1);
            bottomArea.AddToTail(topAreaLine2);
            bottomArea.AddToTail(topAreaLine3);
            // The fill comes before the outline so the outline stays visible over the fill; each
            // outline below does the same.
            Rendering.FillGeometryPrimitive(engine, bottomArea);
            Rendering.DrawGeometryPrimitive(engine, bottomArea);

            Polyspline topArea = new Polyspline();
            Point2D tempPoint3 = new Point2D();
            tempPoint3.Y = topRight.Y;
            // tempPoint3 is the top of the line where the right end begins, condencerSize in from
            // the right edge. The right end mirrors the left one but carries its stub on the top
            // edge.
            tempPoint3.X = topRight.X - condencerSize;

            tempPoint1.Y = tempPoint3.Y - condencerSize / 6;
            tempPoint1.X = tempPoint3.X;
            tempPoint2.Y = tempPoint3.Y;
            tempPoint2.X = tempPoint3.X;
            Line topArealLine1 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = tempPoint3.Y;
            tempPoint1.X = tempPoint3.X;
            tempPoint2.Y = tempPoint3.Y;
            // Stub centred at right - condencerSize/2. With defaults its sides are at right-0.15
            // and right-0.075, and it projects 0.075 m beyond the top.
            tempPoint2.X = tempPoint3.X + condencerSize / 2 - assemblySize / 2;
            Line topArealLine2 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = tempPoint3.Y;
            tempPoint1.X = tempPoint3.X + condencerSize / 2 - assemblySize / 2;
            tempPoint2.Y = tempPoint3.Y - assemblySize;
            tempPoint2.X = tempPoint3.X + condencerSize / 2 - assemblySize / 2;
            Line topArealLine3 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = tempPoint3.Y - assemblySize;
            tempPoint1.X = tempPoint3.X + condencerSize / 2 - assemblySize / 2 - assemblySize / 3;
            tempPoint2.Y = tempPoint3.Y - assemblySize;
            tempPoint2.X = tempPoint3.X + condencerSize / 2 + assemblySize / 2 + assemblySize / 3;
            // Same capping bar as on the left end, assemblySize/3 wider than the stub on each
            // side, but placed beyond the top edge.
            Line topAreaLine4 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = tempPoint3.Y - assemblySize;
            tempPoint1.X = tempPoint3.X + condencerSize / 2 + assemblySize / 2;
            tempPoint2.Y = tempPoint3.Y;
            tempPoint2.X = tempPoint3.X + condencerSize / 2 + assemblySize / 2;
            Line topAreaLine5 = new Line(tempPoint1, tempPoint2);


            tempPoint1.Y = tempPoint3.Y;
            tempPoint1.X = tempPoint3.X + condencerSize / 2 + assemblySize / 2;
            tempPoint2.Y = tempPoint3.Y;
            tempPoint2.X = bottomRight.X - condencerSize / 4;
            Line topAreaLine6 = new Line(tempPoint1, tempPoint2);

            // Arc over rightNeck with angles 270 and 180. It closes the right end between the top
            // run and the bottom run, both of which stop at right - condencerSize/4.
            Arc topAreaArc = new Arc(rightNeck, 270, 180);

            tempPoint1.Y = bottomRight.Y;
            tempPoint1.X = bottomRight.X - condencerSize / 4;
            tempPoint2.Y = bottomRight.Y;
            tempPoint2.X = tempPoint3.X;
            Line topAreaLine7 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = bottomRight.Y + condencerSize / 6;
            tempPoint1.X = tempPoint3.X;
            tempPoint2.Y = tempPoint3.Y;
            tempPoint2.X = tempPoint3.X;
            // Closing vertical line at right - condencerSize, from condencerSize/6 beyond the
            // bottom edge up to the top edge.
            Line topAreaLine8 = new Line(tempPoint1, tempPoint2);

            topArea.AddToTail(topArealLine1);
            topArea.AddToTail(topArealLine2);
            topArea.AddToTail(topArealLine3);
            topArea.AddToTail(topAreaLine4);
            topArea.AddToTail(topAreaLine5);
            topArea.AddToTail(topAreaLine6);
            topArea.AddToTail(topAreaArc);
            topArea.AddToTail(topAreaLine7);
            topArea.AddToTail(topAreaLine8);
            Rendering.FillGeometryPrimitive(engine, topArea);
            Rendering.DrawGeometryPrimitive(engine, topArea);

            Point2D tempPoint4 = new Point2D();
            tempPoint4.Y = topLeft.Y;
            // tempPoint4 (top, left + condencerSize) and tempPoint5 (bottom, right -
            // condencerSize) bound the shell between the two ends.
            tempPoint4.X = topLeft.X + condencerSize;
            Point2D tempPoint5 = new Point2D();
            tempPoint5.Y = bottomRight.Y;
            tempPoint5.X = bottomRight.X - condencerSize;
            Polyspline middleArea = new Polyspline();

            tempPoint1.Y = tempPoint4.Y;
            tempPoint1.X = tempPoint4.X;
            tempPoint2.Y = tempPoint4.Y;
            // Top edge of the shell, carrying a stub centred at left + 1.5 * condencerSize (left +
            // 0.3375 m with defaults) that projects assemblySize beyond the top.
            tempPoint2.X = tempPoint4.X + condencerSize / 2 - assemblySize / 2;
            Line middleAreaLine1 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = tempPoint4.Y;
            tempPoint1.X = tempPoint4.X + condencerSize / 2 - assemblySize / 2;
            tempPoint2.Y = tempPoint4.Y - assemblySize;
            tempPoint2.X = tempPoint4.X + condencerSize / 2 - assemblySize / 2;
            Line middleAreaLine2 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = tempPoint4.Y - assemblySize;
            tempPoint1.X = tempPoint4.X + condencerSize / 2 - assemblySize / 2 - assemblySize / 3;
            tempPoint2.Y = tempPoint4.Y - assemblySize;
            tempPoint2.X = tempPoint4.X + condencerSize / 2 + assemblySize / 2 + assemblySize / 3;
            Line middleAreaLine3 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = tempPoint4.Y - assemblySize;
            tempPoint1.X = tempPoint4.X + condencerSize / 2 + assemblySize / 2;
            tempPoint2.Y = tempPoint4.Y;
            tempPoint2.X = tempPoint4.X + condencerSize / 2 + assemblySize / 2;
            Line middleAreaLine4 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = tempPoint4.Y;
            tempPoint1.X = tempPoint4.X + condencerSize / 2 + assemblySize / 2;
            tempPoint2.Y = tempPoint4.Y;
            tempPoint2.X = tempPoint5.X;
            Line middleAreaLine5 = new Line(tempPoint1, tempPoint2);


            middleArea.AddToTail(middleAreaLine1);
            middleArea.AddToTail(middleAreaLine2);
            middleArea.AddToTail(middleAreaLine3);
            middleArea.AddToTail(middleAreaLine4);
            middleArea.AddToTail(middleAreaLine5);
            Rendering.FillGeometryPrimitive(engine, middleArea);
            Rendering.DrawGeometryPrimitive(engine, middleArea);

            Polyspline middleArea2 = new Polyspline();

            tempPoint1.Y = tempPoint5.Y;
            tempPoint1.X = tempPoint5.X;
            tempPoint2.Y = tempPoint5.Y;
            // Bottom edge of the shell, traced right to left, carrying a stub centred at right -
            // 1.5 * condencerSize that projects assemblySize beyond the bottom.
            tempPoint2.X = tempPoint5.X - condencerSize / 2 + assemblySize / 2;
            Line middleArea2Line1 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = tempPoint5.Y;
            tempPoint1.X = tempPoint5.X - condencerSize / 2 + assemblySize / 2;
            tempPoint2.Y = tempPoint5.Y + assemblySize;
            tempPoint2.X = tempPoint5.X - condencerSize / 2 + assemblySize / 2;
            Line middleArea2Line2 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = tempPoint5.Y + assemblySize;
            tempPoint1.X = tempPoint5.X - condencerSize / 2 + assemblySize / 2 + assemblySize / 3;
            tempPoint2.Y = tempPoint5.Y + assemblySize;
            tempPoint2.X = tempPoint5.X - condencerSize / 2 - assemblySize / 2 - assemblySize / 3;
            Line middleArea2Line3 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = tempPoint5.Y + assemblySize;
            tempPoint1.X = tempPoint5.X - condencerSize / 2 - assemblySize / 2;
            tempPoint2.Y = tempPoint5.Y;
            tempPoint2.X = tempPoint5.X - condencerSize / 2 - assemblySize / 2;
            Line middleArea2Line4 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = tempPoint5.Y;
            tempPoint1.X = tempPoint5.X - condencerSize / 2 - assemblySize / 2;
            tempPoint2.Y = tempPoint5.Y;
            tempPoint2.X = tempPoint4.X;
            Line middleArea2Line5 = new Line(tempPoint1, tempPoint2);

            middleArea2.AddToTail(middleArea2Line1);
            middleArea2.AddToTail(middleArea2Line2);
            middleArea2.AddToTail(middleArea2Line3);
            middleArea2.AddToTail(middleArea2Line4);
            middleArea2.AddToTail(middleArea2Line5);
            Rendering.FillGeometryPrimitive(engine, middleArea2);
            Rendering.DrawGeometryPrimitive(engine, middleArea2);

            // Four horizontal lines divide the shell height into fifths. With the default 0.75 m
            // height they lie 0.15, 0.30, 0.45 and 0.60 m below the top, spanning tempPoint4.X to
            // tempPoint5.X.
            tempPoint1.Y = tempPoint4.Y + (bottomLeft.Y - topLeft.Y) / 5;
            tempPoint1.X = tempPoint4.X;
            tempPoint2.Y = tempPoint1.Y;
            tempPoint2.X = tempPoint5.X;
            Line middleAreaLines1 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = tempPoint4.Y + (bottomLeft.Y - topLeft.Y) / 5 * 2;
            tempPoint1.X = tempPoint4.X;
            tempPoint2.Y = tempPoint1.Y;
            tempPoint2.X = tempPoint5.X;
            Line middleAreaLines2 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = tempPoint4.Y + (bottomLeft.Y - topLeft.Y) / 5 * 3;
            tempPoint1.X = tempPoint4.X;
            tempPoint2.Y = tempPoint1.Y;
            tempPoint2.X = tempPoint5.X;
            Line middleAreaLines3 = new Line(tempPoint1, tempPoint2);

            tempPoint1.Y = tempPoint4.Y + (bottomLeft.Y - topLeft.Y) / 5 * 4;
            tempPoint1.X = tempPoint4.X;
            tempPoint2.Y = tempPoint1.Y;
            tempPoint2.X = tempPoint5.X;
            Line middleAreaLines4 = new Line(tempPoint1, tempPoint2);

            // These inner lines get no fill call, unlike the three outlines above.
            Rendering.DrawGeometryPrimitive(engine, middleAreaLines1);
            Rendering.DrawGeometryPrimitive(engine, middleAreaLines2);
            Rendering.DrawGeometryPrimitive(engine, middleAreaLines3);
            Rendering.DrawGeometryPrimitive(engine, middleAreaLines4);
        }
        #endregion
        /// <summary>
        /// Connection points are positioned and then colored after base.OnAddToDiagram runs.
        /// Positioning reads BoundingRectangle, so the offsets match the element's width at this
        /// moment.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            this.PositionConnectionPoints();
            this.ColorAllConnectionPoints();
        }
        #region IProcessUnitResults Members

        /// <summary>
        /// Hidden from property browsing by Browsable(false). Both friendly names return the same
        /// fixed label.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return "Condenser";
            }
        }
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Condenser";
            }
        }

        /// <summary>
        /// Fixed equipment code for this unit type, also hidden from property browsing.
        /// </summary>
        [Browsable(false)]
        public override string EquipmentCode { get { return "CND"; } }


        /// <summary>
        /// Sets the offset, position type and, for most points, a product label on each connection
        /// point that is present; null ones are skipped. Offsets use the same 15% and 5% width
        /// ratios as DrawSymbol. With the default 1.5 m width, 1.5 * condencerSize is 0.3375 m,
        /// condencerSize/2 is 0.1125 m and assemblySize is 0.075 m. How each offset is applied
        /// depends on its PositionType.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            MeasurementUnit condencerSize = new MeasurementUnit();
            condencerSize = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.15;
            MeasurementUnit assemblySize = new MeasurementUnit();
            assemblySize = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.05;

            Point2D point = new Point2D();
            Point2D input1Temp = new Point2D();

            point.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
            point.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);

            input1Temp.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
            input1Temp.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
            

            // point and input1Temp are reused across the blocks. Each block first resets its
            // coordinates to zero, so no block inherits the previous block's offset.
            if (this.output1 != null)
            {
                // output1 uses Free positioning with offset (+1.5 * condencerSize, -assemblySize),
                // e.g. (0.3375, -0.075) m.
                point.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
                point.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
                point.X = point.X + condencerSize + condencerSize/2;
                point.Y = point.Y - assemblySize;

                this.output1.PositionType = ElementPointPositionType.Free;
                this.output1.Offset = new Point2DExtended(point);
                this.output1.Product = "Condenser Product";
            }

            if (this.input1 != null)
            {
                // input1 uses LeftBalanced positioning with offset (-1.5 * condencerSize,
                // +assemblySize), e.g. (-0.3375, 0.075) m. Unlike the other points it gets no
                // Product label here.
                input1Temp.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
                input1Temp.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
                input1Temp.X = input1Temp.X - condencerSize - condencerSize / 2;
                input1Temp.Y = input1Temp.Y + assemblySize;
                this.input1.PositionType = ElementPointPositionType.LeftBalanced ;
                this.input1.Offset = new Point2DExtended(input1Temp);
            }
            if (this.heatTransferPtIn != null)
            {
                // The cooling inlet uses BottomBalanced positioning with offset (condencerSize/2,
                // assemblySize), e.g. (0.1125, 0.075) m.
                point.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
                point.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
                point.X = point.X + condencerSize / 2;
                point.Y = point.Y + assemblySize;

                this.heatTransferPtIn.PositionType = ElementPointPositionType.BottomBalanced;
                this.heatTransferPtIn.Offset = new Point2DExtended(point);
                this.heatTransferPtIn.Product = "Cooling Fluid In";
            }
            if (this.heatTransferPtOut != null)
            {
                // The cooling outlet uses TopBalanced positioning with the inlet's offset negated,
                // e.g. (-0.1125, -0.075) m.
                input1Temp.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
                input1Temp.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
                input1Temp.X = input1Temp.X - condencerSize / 2;
                input1Temp.Y = input1Temp.Y -assemblySize;
                this.heatTransferPtOut.PositionType = ElementPointPositionType.TopBalanced;
                this.heatTransferPtOut.Offset = new Point2DExtended(input1Temp);
                this.heatTransferPtOut.Product = "Cooling Fluid Out";
            }

            if (this.condensate != null)
            {
                // The condensate point uses BottomBalanced positioning with offset (1.5 *
                // condencerSize, 0), e.g. (0.3375, 0) m; its Y stays at zero.
                input1Temp.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
                input1Temp.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
                input1Temp.X = input1Temp.X + condencerSize + condencerSize/2;
                input1Temp.Y = input1Temp.Y ;
                this.condensate.PositionType = ElementPointPositionType.BottomBalanced;
                this.condensate.Offset = new Point2DExtended(input1Temp);
                this.condensate.Product = "Condensate";
            }
        }

        public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
        {
            // Adds nothing beyond the base class's XML output for this node.
            base.XmlProcessUnit(node, doc);
        }

        #endregion
    }
}
