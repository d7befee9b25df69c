/*
 * Defines a diagram element for a jaw crusher. It gives the element a default size of 1.65 by 1.5
 * meters, writes and reads a version for its object info, draws a line-art symbol, and places its
 * inlet and outlet connection points. DrawShape draws the symbol only for the standard drawing
 * selection. DrawSymbol draws the left part and then calls DrawRightSide. Both methods read
 * BoundingRectangle each time, so the symbol is scaled from the element's current size.
 * OnAddToDiagram positions the connection points before coloring them.
 */
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;
using System.ComponentModel;
using System.Xml;

namespace ValleDex
{
    [CustomElementType("CrusherJaw", "Syterix", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class CrusherJaw : CrusherBase, IGradationCurves
    {
        public CrusherJaw()
            : base()
        {
            // Width 1.65 m and height 1.5 m. Every symbol coordinate is a fraction of these, so at
            // the default size a 0.8 width fraction is 1.32 m.
            Size = new Size2D(new MeasurementUnit(1.65, MeasurementUnitType.Meter), new MeasurementUnit(1.5, MeasurementUnitType.Meter));
        }

        /// <summary>
        /// Used when loading. It adds no state of its own, so the base archive constructor restores
        /// everything this class holds.
        /// </summary>
        [Description("Constructor.")]
        protected CrusherJaw(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        #region Serialization methods

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // Writes the version after the base info. DeserializeObjectInfo reads the same version
            // in the same order, so the two calls must be changed together.
            archive.WriteVersion(2, 0, 0, 8);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 8);
        }
        #endregion

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // This class declares no fields, so the base clone copies everything it needs.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            // Other drawing selections skip the symbol and get only the base drawing.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
            // Runs after the symbol, so whatever the base draws lands on top of it.
            base.DrawShape(engine);
        }

        private void DrawSymbol(IRenderEngine engine)
        {
            // Y values are measured down from the top edge. X values here are measured left from
            // the right edge as topRight.X minus a width fraction, so a fraction f places a point
            // at 1 - f of the width from the left.
            Point2D topLeft = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            Point2D topRight = new Point2D(BoundingRectangle.Right, BoundingRectangle.Top);
            MeasurementUnit width = BoundingRectangle.Width;
            MeasurementUnit height = BoundingRectangle.Height;

            Point2D leftBottom = new Point2D();
            Point2D leftLowerVertex = new Point2D();
            Point2D leftLowerVertex2 = new Point2D();
            Point2D leftLowerVertex3 = new Point2D();
            Point2D LeftMiddleVertex = new Point2D();
            Point2D topCenter = new Point2D();

            Point2D smallVertex1LowerLeft = new Point2D();
            Point2D smallVertex1UpperRight = new Point2D();
            Point2D smallVertex1BasePointOnBounding = new Point2D();
            Point2D smallVertex2Left = new Point2D();
            Point2D smallVertex2Right = new Point2D();
            Point2D smallVertex3UpperRight = new Point2D();
            Point2D smallVertex3LowerLeft = new Point2D();
            Point2D smallVertex3BasePointOnBounding = new Point2D();
            Point2D jawEdgeLower = new Point2D();
            Point2D jawEdgeUpper = new Point2D();

            // Outline of the left jaw, as fractions of width from the left and of height from the
            // top: leftBottom (0.2, 1), leftLowerVertex (0.05, 1), LeftMiddleVertex (0, 0.5),
            // topCenter (0.03, 0.385), smallVertex1BasePointOnBounding (0.15, 0.35). At the
            // default width, leftBottom is 0.33 m from the left edge.
            leftBottom.X = topRight.X - (width * 0.8);
            leftBottom.Y = topRight.Y + height;
            leftLowerVertex.X = topRight.X - (width * 0.95);
            leftLowerVertex.Y = topRight.Y + height;
            leftLowerVertex2.X = topRight.X - (width * 0.97);
            leftLowerVertex2.Y = topRight.Y + (height * 0.85);
            leftLowerVertex3.X = topRight.X - (width * 0.985);
            leftLowerVertex3.Y = topRight.Y + (height * 0.68);
            LeftMiddleVertex.X = topRight.X - width;
            LeftMiddleVertex.Y = topRight.Y + (height * 0.5);
            topCenter.X = topRight.X - (width * 0.97);
            topCenter.Y = topRight.Y + (height * 0.385);
            smallVertex1BasePointOnBounding.X = topLeft.X + (width * 0.15);
            smallVertex1BasePointOnBounding.Y = topRight.Y + (height * 0.35);

            // line5 ends where line1 starts, so the five lines chain into one loop around the
            // outline.
            Line line1 = new Line(leftBottom, leftLowerVertex);
            Line line2 = new Line(leftLowerVertex, LeftMiddleVertex);
            Line line3 = new Line(LeftMiddleVertex, topCenter);
            Line line4 = new Line(topCenter, smallVertex1BasePointOnBounding);
            Line line5 = new Line(smallVertex1BasePointOnBounding, leftBottom);

            Polyspline polyspline1 = new Polyspline();
            polyspline1.AddToTail(line1);
            polyspline1.AddToTail(line2);
            polyspline1.AddToTail(line3);
            polyspline1.AddToTail(line4);
            polyspline1.AddToTail(line5);
            // polyspline1 is only stroked, never filled.
            polyspline1.CloseFigure();

            smallVertex1LowerLeft.X = topLeft.X + (width * 0.16);
            smallVertex1LowerLeft.Y = topRight.Y + (height * 0.45);
            smallVertex1UpperRight.X = topLeft.X + (width * 0.17);
            smallVertex1UpperRight.Y = topRight.Y + (height * 0.62);
            smallVertex2Left.X = topLeft.X + (width * 0.185);
            smallVertex2Left.Y = topRight.Y + (height * 0.795);
            // Three strokes run from points on the outline's left edge to points between 0.16 and
            // 0.185 of the width. line6 and line7 start on leftLowerVertex2 and leftLowerVertex3,
            // which lie between the bottom corner and LeftMiddleVertex but are not part of
            // polyspline1.
            Line line6 = new Line(leftLowerVertex2, smallVertex2Left);
            Line line7 = new Line(leftLowerVertex3, smallVertex1UpperRight);
            Line line8 = new Line(LeftMiddleVertex, smallVertex1LowerLeft);

            // Open path from the top edge at 0.05 width, down to (0.05, 0.2), then (0.165, 0.35),
            // and on to the bottom edge at 0.215 width. It gets no CloseFigure call.
            smallVertex3BasePointOnBounding.X = topLeft.X + (width * 0.05);
            smallVertex3BasePointOnBounding.Y = topRight.Y;
            smallVertex3UpperRight.X = topLeft.X + (width * 0.05);
            smallVertex3UpperRight.Y = topRight.Y + (height * 0.2);
            smallVertex3LowerLeft.X = topLeft.X + (width * 0.165);
            smallVertex3LowerLeft.Y = topRight.Y + (height * 0.35);
            smallVertex2Right.X = topLeft.X + (width * 0.215);
            smallVertex2Right.Y = topRight.Y + height;

            Line line9 = new Line(smallVertex3BasePointOnBounding, smallVertex3UpperRight);
            Line line10 = new Line(smallVertex3UpperRight, smallVertex3LowerLeft);
            Line line11 = new Line(smallVertex3LowerLeft, smallVertex2Right);

            Polyspline polyspline2 = new Polyspline();
            polyspline2.AddToTail(line9);
            polyspline2.AddToTail(line10);
            polyspline2.AddToTail(line11);

            jawEdgeLower.X = topLeft.X + (width * 0.265);
            jawEdgeLower.Y = topRight.Y + (height * 0.85);
            jawEdgeUpper.X = topLeft.X + (width * 0.235);
            jawEdgeUpper.Y = topRight.Y + (height * 0.45);

            // polyspline3 starts at smallVertex2Right and ends at smallVertex3LowerLeft, the same
            // two points that line11 joins. The jaw edge is therefore bounded by shared points,
            // with its outer side at 0.265 and 0.235 of the width.
            Line line12 = new Line(smallVertex2Right, jawEdgeLower);
            Line line13 = new Line(jawEdgeLower, jawEdgeUpper);
            Line line14 = new Line(jawEdgeUpper, smallVertex3LowerLeft);
            Polyspline polyspline3 = new Polyspline();
            polyspline3.AddToTail(line12);
            polyspline3.AddToTail(line13);
            polyspline3.AddToTail(line14);

            Rendering.DrawGeometryPrimitive(engine, polyspline1);
            Rendering.DrawGeometryPrimitive(engine, line6);
            Rendering.DrawGeometryPrimitive(engine, line7);
            Rendering.DrawGeometryPrimitive(engine, line8);
            Rendering.DrawGeometryPrimitive(engine, polyspline2);
            // A temporary style gives polyspline3 a light gray fill. The element's own Style is
            // set back inside the using block, before the temporary style is disposed, so later
            // primitives use the element style.
            using (Style myNewStyle = new Style())
            {
                myNewStyle.FillProperties.Color = System.Drawing.Color.LightGray;
                engine.Graphics.SetStyle(myNewStyle);
                Rendering.FillGeometryPrimitive(engine, polyspline3);
                Rendering.DrawGeometryPrimitive(engine, polyspline3);
                engine.Graphics.SetStyle(Style);
            }
            // Runs last, so the right-hand parts are drawn over the left jaw.
            DrawRightSide(engine);
        }

        private void DrawRightSide(IRenderEngine engine)
        {
            Point2D topLeft = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            Point2D topRight = new Point2D(BoundingRectangle.Right, BoundingRectangle.Top);
            MeasurementUnit width = BoundingRectangle.Width;
            MeasurementUnit height = BoundingRectangle.Height;
            // Moves the reference x to 0.85 of the width from the left. Every right-side X offset
            // built from topRight counts back from there, so leftBottomVertex at 0.45 lands at
            // 0.40 of the width.
            topRight.X = topRight.X - (width * 0.15);

            Point2D upperbase = new Point2D();
            Point2D topRightVertex = new Point2D();
            Point2D leftBottomVertex = new Point2D();
            Point2D leftBottomSecondVertex = new Point2D();
            Point2D leftBottomThirdVertex = new Point2D();
            Point2D leftBottomFourthVertex = new Point2D();

            Point2D ecStart = new Point2D();
            Point2D ecEnd = new Point2D();
            Point2D ecStart2 = new Point2D();
            Point2D ecEnd2 = new Point2D();
            Point2D greaseProducerStart = new Point2D();
            Point2D greaseProducerEnd = new Point2D();
            Point2D greaseProducer2Start = new Point2D();
            Point2D greaseProducer2End = new Point2D();

            // Fractions from the left, with heights from the top: upperbase (0.85, 0.3),
            // topRightVertex (0.85, 1), leftBottomVertex (0.40, 1), leftBottomSecondVertex (0.35,
            // 0.95), leftBottomThirdVertex (0.38, 0.37), leftBottomFourthVertex (0.45, 0.45).
            upperbase.X = topRight.X;
            upperbase.Y = topRight.Y + height * 0.3;
            topRightVertex.X = topRight.X;
            topRightVertex.Y = topRight.Y + height;
            leftBottomVertex.X = topRight.X - width * 0.45;
            leftBottomVertex.Y = topRight.Y + height;
            leftBottomSecondVertex.X = topRight.X - width * 0.5;
            leftBottomSecondVertex.Y = topRight.Y + height * 0.95;
            leftBottomThirdVertex.X = topRight.X - width * 0.47;
            leftBottomThirdVertex.Y = topRight.Y + height * 0.37;
            leftBottomFourthVertex.X = topRight.X - width * 0.4;
            leftBottomFourthVertex.Y = topRight.Y + height * 0.45;

            Line bigVertexMiddleLine = new Line(upperbase, topRightVertex);
            Line bigVertexLeftLine = new Line(topRightVertex, leftBottomVertex);
            Line bigVertexLeftLine2 = new Line(leftBottomVertex, leftBottomSecondVertex);
            Line bigVertexLeftLine3 = new Line(leftBottomSecondVertex, leftBottomThirdVertex);
            Line bigVertexLeftLine4 = new Line(leftBottomThirdVertex, leftBottomFourthVertex);
            Line bigVertexRightBottomLine = new Line(leftBottomFourthVertex, leftBottomVertex);

            Polyspline bigPolyspline = new Polyspline();
            // bigPolyspline starts at leftBottomSecondVertex and ends back at leftBottomVertex.
            // bigVertexLeftLine and bigVertexMiddleLine belong only to smallPolyspline.
            bigPolyspline.AddToTail(bigVertexLeftLine2);
            bigPolyspline.AddToTail(bigVertexLeftLine3);
            bigPolyspline.AddToTail(bigVertexLeftLine4);
            bigPolyspline.AddToTail(bigVertexRightBottomLine);
            bigPolyspline.CloseFigure();

            // additionalLine continues smallPolyspline from the bottom at 0.40 width up to
            // leftBottomThirdVertex. That point is also a corner of bigPolyspline, so the two
            // shapes meet there.
            Line additionalLine = new Line(leftBottomVertex, leftBottomThirdVertex);
            Polyspline smallPolyspline = new Polyspline();
            smallPolyspline.AddToTail(bigVertexMiddleLine);
            smallPolyspline.AddToTail(bigVertexLeftLine);
            smallPolyspline.AddToTail(additionalLine);
            smallPolyspline.CloseFigure();

            ecStart.X = topRight.X - width * 0.23;
            ecStart.Y = topRight.Y + height * 1 / 9.5;
            ecEnd.X = topRight.X - width * 0.270;
            ecEnd.Y = topRight.Y + height * 1 / 9.5;
            ecStart2.X = topRight.X - width * 0.23;
            ecStart2.Y = topRight.Y + height * 0.4;
            ecEnd2.X = topRight.X - width * 0.270;
            ecEnd2.Y = topRight.Y + height * 0.4;
            greaseProducerStart.X = topLeft.X + width * 0.6 - width * 0.15;
            greaseProducerStart.Y = topRight.Y + height * 0.23;
            greaseProducerEnd.X = topLeft.X + width * 0.9 - width * 0.15;
            greaseProducerEnd.Y = topRight.Y + height * 0.23;
            greaseProducer2Start.X = topLeft.X + width * 0.6 - width * 0.15;
            greaseProducer2Start.Y = topRight.Y + height * 0.275;
            greaseProducer2End.X = topLeft.X + width * 0.9 - width * 0.15;
            greaseProducer2End.Y = topRight.Y + height * 0.275;

            Line connectLine1 = new Line(ecStart, ecStart2);
            Line connectLine2 = new Line(ecEnd, ecEnd2);
            Line gpLine = new Line(greaseProducerStart, greaseProducerEnd);
            Line gpLine2 = new Line(greaseProducer2Start, greaseProducer2End);

            // All four circles are full 0 to 360 degree arcs in square rectangles. Their sizes and
            // their vertical offsets use width, so they stay round whatever the height. ecCircle
            // spans 0.35 to 0.85 of the width from the top edge, and ecCircle2 spans 0.37 to 0.83.
            // gpCircle spans 0.45 to 0.75 with its center at (0.60, 0.25) in width units, and
            // gpCircle2 is 0.06 wide around that same center.
            Arc ecCircle = new Arc(new Rectangle2D(BoundingRectangle.Right - width * 0.5 - width * 0.15, BoundingRectangle.Top, width * 0.5, width * 0.5), 0f, 360f);
            Arc ecCircle2 = new Arc(new Rectangle2D(BoundingRectangle.Left + width * 0.52 - width * 0.15, BoundingRectangle.Top + width * 1 / 47, width * 0.46, width * 0.46), 0f, 360f);
            Arc gpCircle = new Arc(new Rectangle2D(BoundingRectangle.Left + width * 0.6 - width * 0.15, BoundingRectangle.Top + width * 1 / 10, width * 0.3, width * 0.3), 0f, 360f);
            Arc gpCircle2 = new Arc(new Rectangle2D(BoundingRectangle.Left + width * 0.72 - width * 0.15, BoundingRectangle.Top + width * 0.22, width * 0.06, width * 0.06), 0f, 360f);

            // smallPolyspline is filled with the element's current style. bigPolyspline follows in
            // light gray and lands over the shared corner.
            Rendering.FillGeometryPrimitive(engine, smallPolyspline);
            Rendering.DrawGeometryPrimitive(engine, smallPolyspline);
            using (Style myNewStyle = new Style())
            {
                myNewStyle.FillProperties.Color = System.Drawing.Color.LightGray;
                engine.Graphics.SetStyle(myNewStyle);
                Rendering.FillGeometryPrimitive(engine, bigPolyspline);
                Rendering.DrawGeometryPrimitive(engine, bigPolyspline);
                engine.Graphics.SetStyle(Style);
            }

            // Drawn from largest to smallest, so each filled circle covers the inside of the one
            // before it.
            Rendering.FillGeometryPrimitive(engine, ecCircle);
            Rendering.DrawGeometryPrimitive(engine, ecCircle);

            Rendering.FillGeometryPrimitive(engine, ecCircle2);
            Rendering.DrawGeometryPrimitive(engine, ecCircle2);

            Rendering.FillGeometryPrimitive(engine, gpCircle);
            Rendering.DrawGeometryPrimitive(engine, gpCircle);

            // The point variables are reused with new coordinates, and each line is rebuilt and
            // drawn at once. This horizontal line runs across gpCircle from 0.75 to 0.45 of the
            // width at 0.22 width below the top, which is the top edge of gpCircle2.
            ecStart.X = BoundingRectangle.Left + width * 0.9 - width * 0.15;
            ecStart.Y = BoundingRectangle.Top + width * 0.22;
            ecEnd.X = BoundingRectangle.Left + width * 0.6 - width * 0.15;
            ecEnd.Y = BoundingRectangle.Top + width * 0.22;
            connectLine1 = new Line(ecStart, ecEnd);
            Rendering.DrawGeometryPrimitive(engine, connectLine1);

            // Same span, 0.06 width lower, at the bottom edge of gpCircle2.
            ecStart.X = BoundingRectangle.Left + width * 0.9 - width * 0.15;
            ecStart.Y = BoundingRectangle.Top + width * 0.22 + width * 0.06;
            ecEnd.X = BoundingRectangle.Left + width * 0.6 - width * 0.15;
            ecEnd.Y = BoundingRectangle.Top + width * 0.22 + width * 0.06;
            connectLine2 = new Line(ecStart, ecEnd);
            Rendering.DrawGeometryPrimitive(engine, connectLine2);

            // Vertical line at 0.57 of the width from 0.10 to 0.40 width below the top, which is
            // gpCircle's top and bottom. It touches gpCircle2's left side.
            ecStart.X = BoundingRectangle.Left + width * 0.72 - width * 0.15;
            ecStart.Y = BoundingRectangle.Top + width * 0.22 - 0.12 * width;
            ecEnd.X = BoundingRectangle.Left + width * 0.72 - width * 0.15;
            ecEnd.Y = BoundingRectangle.Top + width * 0.22 + 0.18 * width;
            gpLine = new Line(ecStart, ecEnd);
            Rendering.DrawGeometryPrimitive(engine, gpLine);

            // Same vertical, moved 0.06 width to the right, at gpCircle2's right side.
            ecStart.X = BoundingRectangle.Left + width * 0.72 - width * 0.15 + width * 0.06;
            ecStart.Y = BoundingRectangle.Top + width * 0.22 - 0.12 * width;
            ecEnd.X = BoundingRectangle.Left + width * 0.72 - width * 0.15 + width * 0.06;
            ecEnd.Y = BoundingRectangle.Top + width * 0.22 + 0.18 * width;
            gpLine = new Line(ecStart, ecEnd);
            Rendering.DrawGeometryPrimitive(engine, gpLine);

            // Drawn last, so the small circle covers the crossings of the four lines.
            Rendering.FillGeometryPrimitive(engine, gpCircle2);
            Rendering.DrawGeometryPrimitive(engine, gpCircle2);
        }

        protected override void OnAddToDiagram(Document document)
        {
            // Positions are assigned before coloring, so the coloring step works on points that
            // are already placed.
            base.OnAddToDiagram(document);
            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }

        /// <summary>
        /// Browsable(false) hides these overrides from property grids. Both process names return
        /// the same text.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Jaw Crusher"; }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Jaw Crusher"; }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get { return "CRJ"; }
        }

        protected override void PositionConnectionPoints()
        {
            // If there is no Inlet, nothing is repositioned, not even an existing Outlet.
            if (ConnectionPoints.Contains(@"Inlet"))
            {
                if (DrawAsBlock)
                {
                    // Block drawing uses a separate layout handled by the base method.
                    PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    Point2D offset = new Point2D();

                    if (ConnectionPoints.Contains(@"Inlet"))
                    {
                        // Each factor is 0d, so the offset is always (0, 0): at the default 1.65 m
                        // width, -(1.65) * 0 is 0. Inlet sits exactly on the top-left corner.
                        offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0d;
                        offset.Y = (BoundingRectangle.Top - BoundingRectangle.Top) * 0d;
                        ConnectionPoints[@"Inlet"].PositionType = ElementPointPositionType.AbsoluteOffsetFromTopLeft;
                        ConnectionPoints[@"Inlet"].Offset = (Point2DExtended)(offset);
                    }
                    if (ConnectionPoints.Contains(@"Outlet"))
                    {
                        offset.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0d;
                        offset.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0d;
                        // With a zero offset measured from the bottom-left, Outlet sits on the
                        // bottom-left corner. Its product label is reassigned on every call.
                        ConnectionPoints[@"Outlet"].PositionType = ElementPointPositionType.AbsoluteOffsetFromBottomLeft;
                        ConnectionPoints[@"Outlet"].Offset = (Point2DExtended)(offset);
                        ConnectionPoints[@"Outlet"].Product = @"Jaw Crusher Product";
                    }
                }
            }
        }

        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            // Adds nothing to the base XML processing.
            base.XmlProcessUnit(node, doc);
        }
    }
}
