/*
 * Defines a closed thickener element for a process flow diagram. It draws a tank with a troughed
 * base, a dotted line near the top, corner brackets and a central screw. It also owns a
 * ThickenerRake child, which DrawSymbol sizes, places, rotates and renders on every standard draw,
 * so the rake tracks the current bounding rectangle. When the element is added to a diagram, Cake
 * and Filtrate points are renamed to Underflow and Overflow, wash points are removed, and the
 * remaining points are laid out. The rake is archived after the base data, read back in the same
 * order, and deep-copied when the element is cloned.
 */
using System;
using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using System.ComponentModel;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;
using DorvoTec;

namespace ValleDex
{
    [TypeConverter(typeof(CycadElementTypeConverter))]
    [CustomElementType("ThickenerClosed", "FKC", "Steady State")]
    class ThickenerClosed : ThickenerBase
    {
        /// <summary>
        /// Replaced outright on deserialization and in clones, so a reference to it that was taken
        /// earlier can go stale.
        /// </summary>
        public ThickenerRake rake = new ThickenerRake();

        public ThickenerClosed()
        {
            rake.Behavior.ConnectorRouting = ConnectorRouting.All; //specifies all paths are routable 
            // Default box is 3 m wide by 1 m tall. For this size DrawSymbol gets a trough depth of
            // 0.4 m and an edge inset of 0.15 m.
            Size = new Size2D(new MeasurementUnit(3, MeasurementUnitType.Meter), new MeasurementUnit(1, MeasurementUnitType.Meter));
        }

        /// <summary>
        /// The rake is not read here; DeserializeObjectInfo reads it.
        /// </summary>
        [Description("Constructor.")]
        protected ThickenerClosed(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(1, 0, 0, 1);
            archive.WriteObject(rake);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(1, 0, 0, 1);
            rake = archive.ReadObject() as ThickenerRake;
        }

        /// <summary>
        /// Assigns the copy a clone of this rake, so later edits to one element's rake don't reach
        /// the other element.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
            if (!(shallowCopy is ThickenerClosed))
                return;
            (shallowCopy as ThickenerClosed).rake = Rake.Clone() as ThickenerRake;
        }


        public ThickenerRake Rake
        {
            get { return rake; }
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol and rake are drawn only for the standard selection. The base drawing runs
            // in every case, after the symbol.
            if (this.DrawingSelection == eDrawingSelection.Standard)
                this.DrawSymbol(engine);

            base.DrawShape(engine);
        }

      

       
        private void DrawSymbol(IRenderEngine engine)
        {
            MeasurementUnit depth;             // The depth of the troughed base is 0.4 of the height
            depth = (BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.4;

            MeasurementUnit edge;              // Truncate the top left and top right and obtain the True edge
            edge = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.05;

            // Inset corners: p1 is top-left, p4 top-right, p2 bottom-right and p3 bottom-left. For
            // 3 m by 1 m the inset body is 2.7 m wide.
            Point2D p1 = new Point2D();
            p1.Y = BoundingRectangle.Top;
            p1.X = BoundingRectangle.Left + edge;

            Point2D p4 = new Point2D();
            p4.Y = BoundingRectangle.Top;
            p4.X = BoundingRectangle.Right - edge;

            Point2D p3 = new Point2D();
            p3.Y = BoundingRectangle.Bottom;
            p3.X = BoundingRectangle.Left + edge;

            Point2D p2 = new Point2D();
            p2.Y = BoundingRectangle.Bottom;
            p2.X = BoundingRectangle.Right - edge;

            Point2D p = new Point2D();
            Point2D newPoint = new Point2D();
            Polyspline polySpline = new Polyspline();

            // Five segments make the outline. They run along the top, down the right wall to depth
            // above the bottom, and slope to the bottom midpoint (p2.X - (p2.X - p1.X)/2, which is
            // 1.35 m in from each wall by default). They then slope back up on the left and run up
            // the left wall to p1.
            p.Y = p1.Y; p.X = p1.X;
            newPoint.Y = p4.Y; newPoint.X = p4.X;
            Line line1 = new Line(p, newPoint);

            p.Y = p4.Y; p.X = p4.X;
            newPoint.Y = p2.Y - depth; newPoint.X = p2.X;
            Line line2 = new Line(p, newPoint);

            p.Y = p2.Y - depth; p.X = p2.X;
            newPoint.Y = p2.Y; newPoint.X = p2.X - (p2.X - p1.X) / 2;
            Line line3 = new Line(p, newPoint);

            p.Y = p2.Y; p.X = p2.X - (p2.X - p1.X) / 2;
            newPoint.Y = p2.Y - depth; newPoint.X = p1.X;
            Line line4 = new Line(p, newPoint);

            p.Y = p2.Y - depth; p.X = p1.X;
            newPoint.Y = p1.Y; newPoint.X = p1.X;
            Line line5 = new Line(p, newPoint);

            polySpline.AddToTail(line1);
            polySpline.AddToTail(line2);
            polySpline.AddToTail(line3);
            polySpline.AddToTail(line4);
            polySpline.AddToTail(line5);

            // Close the figure 
            polySpline.CloseFigure();

            // Fill the shape first 
            Rendering.FillGeometryPrimitive(engine, polySpline);

            //then draw the outline 
            Rendering.DrawGeometryPrimitive(engine, polySpline);


            // A 0.35 mm dotted copy of the element style draws a line edge below the top. Because
            // edge is taken from the width, this is 0.15 m for the default box. The element style
            // is restored afterwards so later strokes are not dotted.
            using (Style dotted = new Style())
            {
                Style.CopyValue(dotted);
                dotted.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.35, MeasurementUnitType.Millimeter));
                dotted.OutlineProperties.DashStyle = LineDashStyle.Dot;
                engine.Graphics.SetStyle(dotted);
                p.Y = p1.Y + edge; p.X = p1.X;
                newPoint.Y = p4.Y + edge; newPoint.X = p4.X;

                Line line = new Line(p, newPoint);

                Rendering.DrawLine(engine, p, newPoint);
                engine.Graphics.SetStyle(Style);
            }

            using (Style border = new Style())
            {
                Style.CopyValue(border);
                border.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.35, MeasurementUnitType.Millimeter));
                engine.Graphics.SetStyle(border);
                // The left bracket runs from the dotted-line level at p1 out to the bounding
                // rectangle's left side, then up to its top-left corner. The right bracket below
                // mirrors it at p4.
                p.Y = p1.Y + edge; p.X = p1.X;
                newPoint.Y = p1.Y + edge; newPoint.X = p1.X - edge;
                Line line1s = new Line(p, newPoint);
                Rendering.DrawGeometryPrimitive(engine, line1s);

                p.Y = p1.Y + edge; p.X = p1.X - edge;
                newPoint.Y = p1.Y; newPoint.X = p1.X - edge;
                Line line2s = new Line(p, newPoint);

                Polyspline leftPoly = new Polyspline();
                leftPoly.AddToTail(line1s);
                leftPoly.AddToTail(line2s);
                Rendering.DrawGeometryPrimitive(engine, leftPoly);



                p.Y = p4.Y + edge; p.X = p4.X;
                newPoint.Y = p4.Y + edge; newPoint.X = p4.X + edge;
                Line line3s = new Line(p, newPoint);

                p.Y = p4.Y + edge; p.X = p4.X + edge;
                newPoint.Y = p4.Y; newPoint.X = p4.X + edge;
                Line line4s = new Line(p, newPoint);

                Polyspline rightPoly = new Polyspline();
                rightPoly.AddToTail(line3s); rightPoly.AddToTail(line4s);
                Rendering.DrawGeometryPrimitive(engine, rightPoly);

                // The screw is a fifth of the box in each direction, 0.6 m by 0.2 m by default.
                MeasurementUnit screwWidth = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.2;
                MeasurementUnit screwHeight = (BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.2;

                // The left half of the screw is centred on the body's midpoint x. It is a vertical
                // line from half a screw height above the top to one screw height below it, then a
                // diagonal stepping in by a quarter screw height, then a stub down to 1.5 screw
                // heights. By default this runs from 0.1 m above the top to 0.3 m below it.
                p.Y = p4.Y - screwHeight / 2; p.X = p4.X - (p2.X - p1.X) / 2 - screwWidth / 2;
                newPoint.Y = p4.Y + screwHeight; newPoint.X = p4.X - (p2.X - p1.X) / 2 - screwWidth / 2;
                Line line1st = new Line(p, newPoint);
                p = newPoint;
                newPoint.Y = p4.Y + screwHeight + screwHeight / 4; newPoint.X = p4.X - (p2.X - p1.X) / 2 - screwWidth / 2 + screwHeight / 4;
                Line line2st = new Line(p, newPoint);
                p = newPoint;
                newPoint.Y = p4.Y + screwHeight + screwHeight / 2; newPoint.X = p4.X - (p2.X - p1.X) / 2 - screwWidth / 2 + screwHeight / 4;
                Line line3st = new Line(p, newPoint);
                Polyspline leftPoly1 = new Polyspline();
                leftPoly1.AddToTail(line1st);
                leftPoly1.AddToTail(line2st); leftPoly1.AddToTail(line3st);

                // The right half mirrors the left. Its lines are built end-to-start and added 6,
                // 5, 4, so this half runs from the bottom stub upward. combinePoly can then
                // continue from where the left half ends as one path for the fill.
                p.Y = p4.Y - screwHeight / 2; p.X = p4.X - (p2.X - p1.X) / 2 + screwWidth / 2;
                newPoint.Y = p4.Y + screwHeight; newPoint.X = p4.X - (p2.X - p1.X) / 2 + screwWidth / 2;
                Line line4st = new Line(newPoint, p);
                p = newPoint;
                newPoint.Y = p4.Y + screwHeight + screwHeight / 4; newPoint.X = p4.X - (p2.X - p1.X) / 2 + screwWidth / 2 - screwHeight / 4;
                Line line5st = new Line(newPoint, p);
                p = newPoint;
                newPoint.Y = p4.Y + screwHeight + screwHeight / 2; newPoint.X = p4.X - (p2.X - p1.X) / 2 + screwWidth / 2 - screwHeight / 4;
                Line line6st = new Line(newPoint, p);
                Polyspline rightPoly1 = new Polyspline();
                rightPoly1.AddToTail(line6st); rightPoly1.AddToTail(line5st); rightPoly1.AddToTail(line4st);
                Polyspline combinePoly = new Polyspline();
                combinePoly.AddToTail(leftPoly1); combinePoly.AddToTail(rightPoly1);
                // The fill is drawn first, and each half is then outlined on top of it.
                combinePoly.RenderFill(engine.Graphics);
                Rendering.DrawGeometryPrimitive(engine, leftPoly1);
                Rendering.DrawGeometryPrimitive(engine, rightPoly1);
                engine.Graphics.SetStyle(Style);
            }

            // The rake is 1.25 times the element's height at the same width. RakeAngle is trough
            // depth over half the inset width: 400 / ((3000 - 300) / 2) ≈ 0.296 by default.
            rake.Size = new Size2D(BoundingRectangle.Width, BoundingRectangle.Height*1.25);
            rake.RakeAngle = depth.Millimeter / ((BoundingRectangle.Width.Millimeter - 2 * edge.Millimeter) / 2);
            Point2D relPoint = new Point2D();
            relPoint = this.Location;
            // Moves the rake by half its extra height in negative Y, which is -0.125 m for a 1 m
            // tall element. Copying Angle keeps the rake at the element's rotation.
            relPoint.Offset(new Point2D { X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.0, Y = -(rake.Height - BoundingRectangle.Height) * 0.5 });
            rake.Location = relPoint;
            rake.Angle = Angle;
            using (Style base1 = new Style())
            {
                // The element style is copied into the rake's own style and thickened to 0.35 mm
                // before the rake and its tag text are rendered.
                Style.CopyValue(rake.Style);
                rake.Style.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.35, MeasurementUnitType.Millimeter));
                this.rake.Render(engine);
                this.rake.DrawTagText(engine);

            }
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            this.ReplaceConnectionPointName("Cake", "Underflow");
            this.ReplaceConnectionPointName("Filtrate", "Overflow");
            // The loop renames any point still under an old name and removes Wash Water and Wash
            // points.
            for (int i = 0; i < ConnectionPoints.Count; i++)
            {
                if (ConnectionPoints[i].Name == "Cake")
                {
                    this.ReplaceConnectionPointName("Cake", "Underflow");

                }
                if (ConnectionPoints[i].Name == "Filtrate")
                {
                    this.ReplaceConnectionPointName("Filtrate", "Overflow");


                }
                if (ConnectionPoints[i].Name == "Wash Water")
                {
                    // Stepping i back after RemoveAt makes the next pass test the point that slid
                    // into this index, so two wash points in a row are both removed.
                    this.ConnectionPoints.RemoveAt(i);
                    i--;
                    continue;
                }
                if (ConnectionPoints[i].Name == "Wash")
                {
                    this.ConnectionPoints.RemoveAt(i);
                    i--;

                }
            }
            // Layout and colouring run last so that they see the final point names.
            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }

        /// <summary>
        /// Fixed display names and equipment code, all hidden from the property grid.
        /// </summary>
        [
        Browsable(false)
        ]
        public override String FriendlyProcessName
        {
            get
            {
                return "Thickener";
            }
        }

        [
        Browsable(false)
        ]
        public override String FriendlyFullProcessName
        {
            get
            {
                return "Thickener";
            }
        }

        [
        Browsable(false)
        ]
        public override String EquipmentCode
        {
            get
            {
                return "THN";
            }
        }
        protected override void PositionConnectionPoints()
        {
            // Nothing is placed unless an Inlet point exists. With DrawAsBlock set, the block
            // layout replaces the offsets below.
            if (this.ConnectionPoints.Contains("Inlet"))
            {
                if (DrawAsBlock == true)
                {
                    this.PositionConnectionPointsDrawAsABlock();

                }
                else
                {

                    MeasurementUnit edge = new MeasurementUnit(0, MeasurementUnitType.Meter);
                    // Uses the same 5% and 20% of width as DrawSymbol, so the points line up with
                    // the drawn brackets and screw.
                    edge = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.05;

                    Point2D pointOffset = new Point2D();
                    MeasurementUnit screwWidth = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.2;

                    if (this.ConnectionPoints.Contains("Inlet"))
                    {
                        pointOffset.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
                        // Inlet is shifted by 0.375 screw widths, or 7.5% of the width. For a 3 m
                        // box that is -0.225 m, inside the screw's left side at -0.3 m.
                        pointOffset.X = -0.375 * screwWidth;

                        this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.AlongBoundingRectangle;
                        this.ConnectionPoints["Inlet"].Offset = new Point2DExtended(pointOffset);
                    }

                    if (this.ConnectionPoints.Contains("Underflow"))
                    {
                        // No offset is set for Underflow; it follows a custom polyline and carries
                        // the underflow product name.
                        this.ConnectionPoints["Underflow"].PositionType = ElementPointPositionType.AlongCustomPolyline;

                        this.ConnectionPoints["Underflow"].Product = "Thickener Underflow";
                    }
                    if (this.ConnectionPoints.Contains("Overflow"))
                    {
                        // pointOffset still holds the Inlet values, so X is reset first. Y is half
                        // an edge, 0.075 m for a 3 m wide box.
                        pointOffset.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
                        pointOffset.Y = 0.5 * edge;

                        this.ConnectionPoints["Overflow"].PositionType = ElementPointPositionType.AlongRotatedBoundingRectangle;
                        this.ConnectionPoints["Overflow"].Offset = new Point2DExtended(pointOffset);
                        this.ConnectionPoints["Overflow"].Product = "Thickener Overflow";
                    }

                    if (this.ConnectionPoints.Contains("Wash Water"))
                    {
                        // Wash Water, if present, is placed one edge along X using the angle-based
                        // position type.
                        pointOffset.X = edge;
                        pointOffset.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
                        this.ConnectionPoints["Wash Water"].PositionType = ElementPointPositionType.AlongAngle;
                        this.ConnectionPoints["Wash Water"].Offset = new Point2DExtended(pointOffset);
                    }

                }
            }
		}

        public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
        {
            // Adds nothing to the base XML processing.
            base.XmlProcessUnit(node, doc);
        }
    }
}
