/*
 * Defines a single-deck screen element for a process flow diagram: its default size, serialization
 * version, cloning, symbol drawing, connection-point layout and reading of simulation results from
 * XML. The constructor sizes the element and adds one ScreenDeck, which UpdateMoistureFromDeck
 * later reads as the first deck. When the element is added to a diagram, OnAddToDiagram renames
 * the Outlet point to Undersize and then lays out and colors the points, so
 * PositionConnectionPoints sees the new name. DrawShape draws a pentagon through DrawSymbol in the
 * standard view before the base class draws, while DrawSymbol1 and its helpers build a more
 * detailed symbol on a 100 by 60 grid of the bounding rectangle. Results XML fills
 * MoistureInOversize and Oversize.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;
using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using DorvoTec;

namespace ValleDex
{
    [CustomElementType("ScreenSingleDeck", "Nardo", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]

    internal class ScreenSingleDeck : ScreenMultiDeckBase, IScreenDecks, IXmlProcessUnitResults
    {
        /// <summary>
        /// Default constructor for a newly placed screen. At 2 by 1.2 inch, a grid cell in the 100
        /// by 60 drawing grid is 0.02 by 0.02 inch. Protection flags for location and size are set
        /// on Behavior, and one deck is added so that ScreenDecks[0] exists for
        /// UpdateMoistureFromDeck.
        /// </summary>
        public ScreenSingleDeck()
            : base()
        {
            Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Inch), new MeasurementUnit(1.2, MeasurementUnitType.Inch));
            Behavior.Protection = Protection.Location | Protection.Size;
            ScreenDeck screenDeck = new ScreenDeck();
            ScreenDecks.Add(screenDeck);
        }

        /// <summary>
        /// Deserialization constructor; it leaves all reading of the archive to the base
        /// constructor.
        /// </summary>
        [Description("Constructor.")]
        protected ScreenSingleDeck(StructuredDeserializationArchive archive)
            : base(archive)
        {

        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // The version is written after the base data, so DeserializeObjectInfo must read it
            // after the base data with the same four numbers; keep both methods in step.
            archive.WriteVersion(2, 0, 0, 1);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // Read in the same position and with the same numbers that SerializeObjectInfo writes.
            archive.ReadVersion(2, 0, 0, 1);
        }

        /// <summary>
        /// Copies this class's own fields onto a copy the base has already made, and the base call
        /// comes first so that base state is in place. Model is assigned directly, while the two
        /// ValueAndPercentage fields receive Clone() results instead of this element's instances.
        /// </summary>
        protected override  void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData) 
        {
             base.CloneInternals(shallowCopy, resetNontransferableData);
            // Guards the casts below: if the copy isn't a ScreenSingleDeck, only base state is
            // copied.
            if ((shallowCopy is ScreenSingleDeck) == false) { return; }
            (shallowCopy as ScreenSingleDeck).Model = Model;
            (shallowCopy as ScreenSingleDeck).MoistureInOversize = MoistureInOversize.Clone() as ValueAndPercentage;
            (shallowCopy as ScreenSingleDeck).Oversize = Oversize.Clone() as ValueAndPercentage;
        }

         /// Draws the element.
        /// @param engine The engine that does the rendering on a weird output device.
        protected override void DrawShape(IRenderEngine engine)
        {
            // Only the standard drawing selection gets the pentagon. The base drawing runs in
            // every case and after the symbol, so it lands on top.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }

            base.DrawShape(engine);
        }

        /// <summary>
        /// Builds a detailed screen symbol whose first point, though named bl, is the top-left
        /// corner. Every helper takes that corner plus two step sizes, a hundredth of the width
        /// across and a sixtieth of the height down, so numbers such as 64 or 28 are grid
        /// positions; at the default 2 by 1.2 inch size, both steps are 0.02 inch.
        /// </summary>
        private void DrawSymbol1(IRenderEngine engine) 
        {
            Point2D bl = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            Point2D br = new Point2D(BoundingRectangle.Right, BoundingRectangle.Top);
            MeasurementUnit width = BoundingRectangle.Width;
            MeasurementUnit height = BoundingRectangle.Height;
            MeasurementUnit left = width / 100;
            MeasurementUnit up = height / 60;       //using 1.2/20 -> height/60

            // Top and body are drawn first with the element style, so the deck line drawn next
            // lies over them.
            DrawTop(engine, bl, br, left, up);
            DrawBody(engine, bl, br, left, up);
            
            // Draw screen deck
            using (Style style = new Style())
            {
                // The temporary style is set up through CopyValue with the element Style and then
                // altered, so the dash and light gray fill apply only to the deck line. The engine
                // is set back to Style afterwards so that the vibrator and chute are drawn with
                // the element style.
                Style.CopyValue(style);
                style.OutlineProperties.DashStyle = LineDashStyle.Dash;
                style.FillProperties.Color = Color.LightGray;                
                engine.Graphics.SetStyle(style);
                DrawScreenDeck(engine, bl, br, left, up);
                engine.Graphics.SetStyle(Style);
            }
            
            DrawVibrator(engine, bl, br, left, up);
            DrawUndersizeChute(engine, bl, br, left, up);
        }

        /// <summary>
        /// Draws the vibrator as a rounded slot made of two half arcs and two straight lines, plus
        /// two narrow bars of 3 by 60 and 3 by 50 grid units. All three shapes are then turned 56
        /// degrees about a point near the slot and shifted by an offset derived from d and s.
        /// </summary>
        private void DrawVibrator(IRenderEngine engine, Point2D tl, Point2D tr, MeasurementUnit d, MeasurementUnit s) 
        {
            Polyspline ps = new Polyspline();
            Point2D center = new Point2D();
            Point2D secondPoint = new Point2D();
            
            center.X = tl.X + 68 * d;
            center.Y = tl.Y;
            // The arc's box starts 68 units right of the left edge on the top line and is 10 by 10
            // units; the slot's straight sides join this arc to the right one.
            Arc leftArc = new Arc(new Rectangle2D(center.X, center.Y, 10 * d, 10 * d), 90, 180);
            ps.AddToTail(leftArc);

            center.X = center.X + 5 * d;
            center.Y = center.Y;
            secondPoint.X = center.X + 10 * d;
            secondPoint.Y = center.Y;
            Line topLine = new Line(center, secondPoint);
            ps.AddToTail(topLine);

            center.X = secondPoint.X - 5 * d;
            center.Y = secondPoint.Y;
            Arc rightArc = new Arc(new Rectangle2D(center.X, center.Y, 10 * d, 10 * d), -90, 180);
            ps.AddToTail(rightArc);

            center.X = secondPoint.X;
            center.Y = secondPoint.Y + 10 * d;
            secondPoint.X = center.X - 10 * d;
            secondPoint.Y = center.Y;
            Line bottomLine = new Line(center, secondPoint);
            ps.AddToTail(bottomLine);
            
            center.X = tl.X + 72 * d;
            center.Y = tl.Y + 10 * d;
            Rectangle2D up = new Rectangle2D(center.X, center.Y, 3 * d, 60 * d);

            center.X = tl.X + 80 * d;
            center.Y = tl.Y + 10 * d;
            Rectangle2D down = new Rectangle2D(center.X, center.Y, 3 * d, 50 * d);

            // Rotation
            center.X = tl.X + 68 * d + 7.5 * d;
            center.Y = tl.Y + 5 * d;
            // Rotation and translation go into one queue, and every shape below is transformed
            // with that same queue, so the bars and slot move together.
            TransformOperationQueue operations = new TransformOperationQueue();
            operations.Enqueue(new TransformRotate(new Angle(56, AngleUnitType.Degree), center));
            operations.Enqueue(new TransformTranslate(new Point2D(-d.Millimeter / 10 * 2, s.Millimeter / 10 * 4, MeasurementUnitType.Inch)));
            
            // Draw
            Rendering.FillGeometryPrimitive(engine, up.Transform(operations));
            Rendering.DrawGeometryPrimitive(engine, up.Transform(operations));

            Rendering.FillGeometryPrimitive(engine, down.Transform(operations));
            Rendering.DrawGeometryPrimitive(engine, down.Transform(operations));

            Rendering.FillGeometryPrimitive(engine, ps.Transform(operations));
            Rendering.DrawGeometryPrimitive(engine, ps.Transform(operations));
        }

        /// <summary>
        /// Draws the open top outline: from (0,28) right to (5,28), up to a peak at (64,5), down to
        /// (80,28), on to (100,33), then 15 units straight down to (100,48). The figure isn't
        /// closed before it is filled.
        /// </summary>
        private void DrawTop(IRenderEngine engine, Point2D tl, Point2D tr, MeasurementUnit d, MeasurementUnit s) 
        {
            Point2D start = new Point2D();
            Point2D end = new Point2D();
            Polyspline ps = new Polyspline();
            Line l = new Line();
            
            start.X = tl.X;
            start.Y = tl.Y + 28 * s;
            end.X = tl.X + 5 * d;
            end.Y = start.Y;
            l = new Line(start, end);
            ps.AddToTail(l);

            start = end;
            end.X = tl.X + 64 * d;
            end.Y = tl.Y + 5 * s;
            l = new Line(start, end);
            ps.AddToTail(l);

            start = end;
            end.X = start.X + 16 * d;
            end.Y = start.Y + 23 * s;
            l = new Line(start, end);
            ps.AddToTail(l);

            start = end;
            end.X = tl.X + 100 * d;
            end.Y = tl.Y + 33 * s;
            l = new Line(start, end);
            ps.AddToTail(l);

            start = end;
            end.X = start.X;
            end.Y = start.Y + 15 * s;
            l = new Line(start, end);
            ps.AddToTail(l);          

            Rendering.FillGeometryPrimitive(engine, ps);
            Rendering.DrawGeometryPrimitive(engine, ps);
        }

        /// <summary>
        /// Draws the screen deck as one sloping line from (2,32) to (90,40); DrawSymbol1 sets the
        /// dashed style before calling it.
        /// </summary>
        private void DrawScreenDeck(IRenderEngine engine, Point2D tl, Point2D tr, MeasurementUnit d, MeasurementUnit s)
        {
            Point2D start = new Point2D();
            Point2D end = new Point2D();           
            Line l = new Line();

            start.X = tl.X + 2 * d;
            start.Y = tl.Y + 32 * s;
            end.X = tl.X + 90 * d;
            end.Y = tl.Y + 40 * s;
            l = new Line(start, end);
            
            Rendering.FillGeometryPrimitive(engine, l);
            Rendering.DrawGeometryPrimitive(engine, l);
        }

        /// <summary>
        /// Fills the closed body under the deck. It runs from (2,40) down the slope to (90,48), up
        /// 12 units to (90,36), back to the top outline's left point (0,28), then down the left
        /// edge through (2,32) to (2,40), and CloseFigure joins the last point to the first.
        /// </summary>
        private void DrawBody(IRenderEngine engine, Point2D tl, Point2D tr, MeasurementUnit d, MeasurementUnit s) 
        {
            Point2D start = new Point2D();
            Point2D end = new Point2D();
            Line l = new Line();
            Polyspline ps = new Polyspline();
            
            start.X = tl.X + 2 * d;
            start.Y = tl.Y + 40 * s;
            end.X = tl.X + 90 * d;
            end.Y = tl.Y + 48 * s;
            l = new Line(start, end);
            ps.AddToTail(l);

            start = end;
            end.X = start.X;
            end.Y = start.Y - 12 * s;
            l = new Line(start, end);
            ps.AddToTail(l);

            start = end;
            end.X = tl.X;
            end.Y = tl.Y + 28 * s;
            l = new Line(start, end);
            ps.AddToTail(l);

            start = end;
            end.X = tl.X + 2 * d;
            end.Y = tl.Y + 32 * s;
            l = new Line(start, end);
            ps.AddToTail(l);

            start = end;
            end.X = tl.X + 2 * d;
            end.Y = tl.Y + 40 * s;
            l = new Line(start, end);
            ps.AddToTail(l);

            ps.CloseFigure();
            Rendering.FillGeometryPrimitive(engine, ps);
            Rendering.DrawGeometryPrimitive(engine, ps);
        }

        /// <summary>
        /// Fills the undersize chute below the body: from (2,40) down to (60,60), along the bottom
        /// to (72,60), up to (90,48), then 88 units left back to (2,40), closed.
        /// </summary>
        private void DrawUndersizeChute(IRenderEngine engine, Point2D tl, Point2D tr, MeasurementUnit d, MeasurementUnit s) 
        {
            Point2D start = new Point2D();
            Point2D end = new Point2D();
            Line l = new Line();
            Polyspline ps = new Polyspline();
            
            // Undersize chute
            start.X = tl.X + 2 * d;
            start.Y = tl.Y + 40 * s;
            end.X = tl.X + 60 * d;
            end.Y = tl.Y + 60 * s;
            l = new Line(start, end);
            ps.AddToTail(l);

            start = end;
            end.X = start.X + 12 * d;
            end.Y = tl.Y + 60 * s;
            l = new Line(start, end);
            ps.AddToTail(l);

            start = end;
            end.X = start.X + 18 * d;
            end.Y = start.Y - 12 * s;
            l = new Line(start, end);
            ps.AddToTail(l);

            start = end;
            end.X = start.X - 88 * d;
            end.Y = tl.Y + 40 * s;
            l = new Line(start, end);
            ps.AddToTail(l);

            ps.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, ps);
            Rendering.DrawGeometryPrimitive(engine, ps);
        }                           

        /// <summary>
        /// Draws the pentagon used in the standard view. Its corners are the top-left and top-right
        /// corners, the right and left edges at a quarter of the height, and a point on the bottom
        /// edge two thirds across; at the default 2 by 1.2 inch size, that is 0.3 inch down the
        /// sides and 1.334 inch across the bottom. A dotted line joins the two quarter-height
        /// corners.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D tl = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit w = BoundingRectangle.Width;
            MeasurementUnit h = BoundingRectangle.Height;      // definicion de propiedades del rectangulo
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Point2D p3 = new Point2D();
            Point2D p4 = new Point2D();
            Point2D p5 = new Point2D();

            p1.X = tl.X;
            p1.Y = tl.Y;
            p2.X = tl.X + w;
            p2.Y = tl.Y;
            p3.X = tl.X + w;
            p3.Y = tl.Y + (h * 0.25);
            // Uses the same 0.667 width factor that PositionConnectionPoints gives the Outlet and
            // Undersize points.
            p4.X = tl.X + w * 0.667;
            p4.Y = tl.Y + h;
            p5.X = tl.X;
            p5.Y = tl.Y + (h * 0.25);


            Line l1 = new Line(p1, p2);
            Line l2 = new Line(p2, p3);              // definicion de líneas que contituyen los items ha ser trazados
            Line l3 = new Line(p3, p4);
            Line l4 = new Line(p4, p5);
            Line l5 = new Line(p5, p1);
            Line l6 = new Line(p5, p3);
            Polyspline poly1 = new Polyspline();
            poly1.AddToTail(l1);                     // definicion de trazos para el rectangulo indivual
            poly1.AddToTail(l2);
            poly1.AddToTail(l3);
            poly1.AddToTail(l4);
            poly1.AddToTail(l5);
            poly1.CloseFigure();               // se cierra el polyspline y se crea el espacio para mostrar el contenido

            Rendering.FillGeometryPrimitive(engine, poly1);
            Rendering.DrawGeometryPrimitive(engine, poly1); // se procede a dibujar de acuerdo al engine y el poliespesor ya creado

            using (Style style2 = new Style())         // se procede a trabajar en las propiedades de la linea interior, usando el contorno del estilo principal
            {
                style2.OutlineProperties = Style.OutlineProperties;
                style2.OutlineProperties.DashStyle = LineDashStyle.Dot;
                engine.Graphics.SetStyle(style2);
                Rendering.DrawGeometryPrimitive(engine, l6);             // trazo de la linea que junta p5 con p3
                engine.Graphics.SetStyle(Style);       // se muestra el cambio, y se devuelve al estado original de las propiedades

            }
        }

        /// <summary>
        /// Copies the first deck's oversize percentage into MoistureInOversize.Percentage; with no
        /// decks, the value is left as it is.
        /// </summary>
        public void UpdateMoistureFromDeck()
        {
            if (ScreenDecks.Count > 0)
            {
                ScreenDeck deck = ScreenDecks[0];
                MoistureInOversize.Percentage = deck.DeckOversizePercentage.Percentage;
            }
        }

        /// Called to let the element perform internal structures or operations against the parent document.
        /// @param document The parent document containing the element.
        protected override void OnAddToDiagram(Document document)
        {
            // The base runs first. Outlet is then renamed to Undersize before positioning, so the
            // Undersize branch of PositionConnectionPoints places that point and sets its product
            // text. Coloring comes last, once names and positions are final.
            base.OnAddToDiagram(document);
            ReplaceConnectionPointName("Outlet", "Undersize");
            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }

        /// <summary>
        /// Browsable(false) keeps these names out of the property grid; both names return the same
        /// text.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Screen"; }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Screen"; }
        }

        [Browsable(false)]
        public override string EquipmentCode { get { return "SCN"; } }

        /// <summary>
        /// Lays out connection points only when an Inlet exists; otherwise nothing changes. Any
        /// Wash point is removed before the block-mode check, so it is removed in block mode too,
        /// and block mode then uses its own layout.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            if (ConnectionPoints.Contains("Inlet") == false)
            {
                return;
            }

            if (ConnectionPoints.Contains("Wash"))
            {
                ConnectionPoints.Remove(ConnectionPoints["Wash"]);
            }

            if (DrawAsBlock)
            {
                PositionConnectionPointsDrawAsABlock();
                return;
            }

            Point2D point = new Point2D();

            if (ConnectionPoints.Contains("Inlet"))
            {
                // Both factors are zero, which puts the Inlet at the bounding rectangle's center.
                point.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0;
                point.Y = BoundingRectangle.Height * 0;
                ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.RelativeToElementBoundingRectangleCenter;
                ConnectionPoints["Inlet"].Offset = (Point2DExtended)(point);
            }

            if (ConnectionPoints.Contains("Outlet"))
            {
                // Offsets the point two thirds of the width across and, since -(Top - Bottom) is
                // Bottom - Top, the full height down from the center when Bottom lies below Top;
                // at 2 by 1.2 inch, that is (1.334, 1.2) inch.
                point.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.667;
                point.Y = -(BoundingRectangle.Top - BoundingRectangle.Bottom) * 1;
                ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.RelativeToElementBoundingRectangleCenter;
                ConnectionPoints["Outlet"].Offset = (Point2DExtended)(point);

                ConnectionPoints["Outlet"].Product = "Screen Undersize Product";
            }

            // Undersize gets the same offset and product text as Outlet, so after the rename in
            // OnAddToDiagram, the point stays where an Outlet would be.
            if (ConnectionPoints.Contains("Undersize"))
            {
                point.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.667;
                point.Y = -(BoundingRectangle.Top - BoundingRectangle.Bottom) * 1;
                ConnectionPoints["Undersize"].PositionType = ElementPointPositionType.RelativeToElementBoundingRectangleCenter;
                ConnectionPoints["Undersize"].Offset = (Point2DExtended)(point);

                ConnectionPoints["Undersize"].Product = "Screen Undersize Product";
            }

            if (ConnectionPoints.Contains("Oversize"))
            {
                // Both factors are zero, so Oversize sits at the element's center; unlike the
                // others, its position type is relative to the element center rather than the
                // bounding rectangle center.
                point.X = -(BoundingRectangle.Width) / 100 * 0;
                point.Y = (BoundingRectangle.Height) / 60 * 0;
                ConnectionPoints["Oversize"].PositionType = ElementPointPositionType.RelativeToElementCenter;
                ConnectionPoints["Oversize"].Offset = (Point2DExtended)(point);

                ConnectionPoints["Oversize"].Product = "Screen Oversize Product";
            }
        }

        /// Fetches the element specific information from the xml node passed to the plant model and processes into the element.
        /// @param node The xml node to use to fetch the element specific information.
        /// @param doc The xml doc relates to the xmlnode
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            // Adds nothing to the base processing.
            base.XmlProcessUnit(node, doc);
        }

        protected override void OnMouseHover(DiagramMouseEventArgs e)
        {
            // Adds nothing to the base hover handling.
            base.OnMouseHover(e);
        }

        /// <summary>
        /// Reads results after the base. Under ParameterList, each child's Name is matched against
        /// two fixed labels, and its Value text is stored as a percentage. Children are handled in
        /// order, so a label that appears twice keeps the later Value. Children without a Name are
        /// skipped, and a missing ParameterList leaves both values unchanged.
        /// </summary>
        public override void XmlProcessUnitResults(XmlNode nodeP)
        {
            base.XmlProcessUnitResults(nodeP);

            int numberofdecimal = 4;
            // With 4 decimals, this builds the format string {0:f4}, which is applied to each
            // stored Value text.
            string strParaFormat = "{0:f" + numberofdecimal.ToString() + "}";
            XmlNode nodeParameterList = nodeP.SelectSingleNode("ParameterList");
            if (nodeParameterList != null)
            {
                XmlNodeList nodeParameterListChildNodes = nodeParameterList.ChildNodes;

                if (nodeParameterListChildNodes != null)
                {
                    for (int i = 0; i < nodeParameterListChildNodes.Count; ++i)
                    {
                        XmlNode childNode = nodeParameterListChildNodes.Item(i);

                        XmlNode nodeName = childNode.SelectSingleNode("Name");
                        XmlNode nodeValue = childNode.SelectSingleNode("Value");

                        // Oversize Moisture goes to MoistureInOversize, the same value that
                        // UpdateMoistureFromDeck sets from the first deck, so whichever runs later
                        // decides it.
                        if (nodeName != null && nodeName.InnerText == "Oversize Moisture")
                        {
                            MoistureInOversize.Percentage = string.Format(strParaFormat, nodeValue.InnerText);
                        }

                        if (nodeName != null && nodeName.InnerText == "Fraction Oversize")
                        {
                            Oversize.Percentage = string.Format(strParaFormat, nodeValue.InnerText);
                        }
                    }
                }
            }
        }
    }
}
