/*
 * Defines a jaw-crusher flowsheet element that draws its own symbol, places its inlet and outlet
 * connection points, and writes a version marker into its serialized data. DrawShape draws the
 * symbol only in standard drawing mode and then hands off to the base drawing. DrawSymbol derives
 * two grid units from the bounding rectangle and passes them to four helpers, which draw the
 * bottom plate, body, supports and flywheel in that order. When the element is added to a diagram,
 * the inlet and outlet points are placed and then colored.
 */
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using DorvoTec;
using System;
using System.ComponentModel;
using System.Drawing;

namespace ValleDex
{
    [CustomElementType("CrusherJaw1", "Jordan Pell", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    class CrusherJaw1 : CrusherBase, IGradationCurves
    {
        #region Constructors

        /// <summary>
        /// Sets the default size to 16.5 cm by 15 cm and locks size, rotation and location through
        /// the combined Protection flags.
        /// </summary>
        public CrusherJaw1()
        {
            Size = new Size2D(new MeasurementUnit(16.5, MeasurementUnitType.Centimeter),
                                                        new MeasurementUnit(15.0, MeasurementUnitType.Centimeter));
            this.Behavior.Protection = Protection.None | Protection.None | Protection.Size |
                    Protection.FromRotation | Protection.Location | Protection.None;
        }

        /// <summary>
        /// Used when an element is rebuilt from an archive; this class adds no fields, so the base
        /// restores all state.
        /// </summary>
        [Description("Constructor.")]
        protected CrusherJaw1(StructuredDeserializationArchive archive)
            : base(archive)
        { }
        #endregion


        #region Serialization
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The base data is written before the version marker, and DeserializeObjectInfo reads
            // in that same order, so the two methods must change together.
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 8);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // Reads the same version values that SerializeObjectInfo writes; if one side changes,
            // the other must match or loading will not line up.
            archive.ReadVersion(2, 0, 0, 8);
        }
        #endregion

        #region Cloning
        protected override void CloneInternals(BaseObject shallowCopy, Boolean resetNontransferableData)
        {
            // No fields of its own are copied, because the class keeps no state beyond what the
            // base holds.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #endregion

        #region Rendering

        protected override void DrawShape(IRenderEngine engine)
        {
            // The crusher picture appears only in standard drawing mode; base.DrawShape runs in
            // every mode, after the symbol.
            if (this.DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);

            }
            base.DrawShape(engine);

        }

        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D TL = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            Point2D TR = new Point2D(BoundingRectangle.Right, BoundingRectangle.Top);

            MeasurementUnit w = new MeasurementUnit();
            w = BoundingRectangle.Width;
            MeasurementUnit h = new MeasurementUnit();
            h = BoundingRectangle.Height;
            //////////
            MeasurementUnit u = new MeasurementUnit();
            // u is one 75th of the width and d is one 65th of the height, so every helper scales
            // with the element. At the default 16.5 x 15 cm size, u = 0.22 cm and d ≈ 0.231 cm.
            u = w / 75.0;
            MeasurementUnit d = new MeasurementUnit();
            d = h / 65.0;
            //////////
            using (Style styleConstruction = new Style())
            {
                // Starts from a copy of the element's own Style and changes only the fill, so line
                // settings carry over to the bottom plate.
                Style.CopyValue(styleConstruction);
                styleConstruction.FillProperties.Type = FillType.Solid;
                styleConstruction.FillProperties.Color = Color.LightGray;

                engine.Graphics.SetStyle(styleConstruction);
                DrawBottom(engine, TL, TR, w, h, u, d);
                // The element Style is put back before the temporary style is disposed at the end
                // of the using block, so DrawBody draws with the element's own style.
                engine.Graphics.SetStyle(Style);
            }
            DrawBody(engine, TL, TR, w, h, u, d);
            ///// 
            using (Style styleConstructionDarker = new Style())
            {
                Style.CopyValue(styleConstructionDarker);
                styleConstructionDarker.FillProperties.Type = FillType.Solid;
                styleConstructionDarker.FillProperties.Color = Color.LightGray;

                engine.Graphics.SetStyle(styleConstructionDarker);
                // Supports are drawn after the body so they overlap it, and the flywheel is drawn
                // last so it sits on top of everything.
                DrawSupports(engine, TL, TR, w, h, u, d);
                engine.Graphics.SetStyle(Style);
            }

            DrawFlyWheel(engine, TL, TR, w, h, u, d);
            
            
        }

        private void DrawSupports(IRenderEngine engine, Point2D TL, Point2D TR, MeasurementUnit w, MeasurementUnit h, MeasurementUnit u, MeasurementUnit d)
        {
            ////Std1
            Point2D p = new Point2D();
            p.X = TL.X;
            // Y grows toward the bottom, because h is added to the top edge. The four bars are 2d
            // tall and start at the left edge, 46d, 32d, 19d and 5d above the bottom. They widen
            // from 13u to 16u the lower they sit.
            p.Y = TL.Y + h - 46.0 * d;
            Rectangle2D trt = new Rectangle2D(p.X, p.Y, u * 13, d * 2);
            Rendering.FillGeometryPrimitive(engine, trt);
            Rendering.DrawGeometryPrimitive(engine, trt);
            ////Std2
            p.X = TL.X;
            p.Y = TL.Y + h - 32.0 * d;
            Rectangle2D trb = new Rectangle2D(p.X, p.Y, u * 14, d * 2);
            Rendering.FillGeometryPrimitive(engine, trb);
            Rendering.DrawGeometryPrimitive(engine, trb);
            ////Std3
            p.X = TL.X;
            p.Y = TL.Y + h - 19.0 * d;
            Rectangle2D rml = new Rectangle2D(p.X, p.Y, u * 15, d * 2);
            Rendering.FillGeometryPrimitive(engine, rml);
            Rendering.DrawGeometryPrimitive(engine, rml);
            ////Std4
            p.X = TL.X;
            p.Y = TL.Y + h - 5.0 * d;
            Rectangle2D rmr = new Rectangle2D(p.X, p.Y, u * 16, d * 2);
            Rendering.FillGeometryPrimitive(engine, rmr);
            Rendering.DrawGeometryPrimitive(engine, rmr);
        }

        private void DrawBottom(IRenderEngine engine, Point2D TL, Point2D TR, MeasurementUnit w, MeasurementUnit h, MeasurementUnit u, MeasurementUnit d)
        {
            ////Bottom
            Rectangle2D bo = new Rectangle2D(TL.X, TL.Y + h - 3.0 * d, w, d * 3);
            Rendering.FillGeometryPrimitive(engine, bo);
            Rendering.DrawGeometryPrimitive(engine, bo);
        }

        private void DrawBody(IRenderEngine engine, Point2D TL, Point2D TR, MeasurementUnit w, MeasurementUnit h, MeasurementUnit u, MeasurementUnit d)
        {
            ////Body
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            // line1 is reassigned before each segment; each segment starts where the previous one
            // ended, which keeps the outline connected.
            Line line1 = new Line(p1, p2);
            Polyspline bd = new Polyspline();

            // The outline starts 3u in from the right, at the top of the bottom plate, and runs 8d
            // straight up.
            p1.X = TR.X - 3.0 * u;
            p1.Y = TR.Y + h - 3.0 * d;
            p2.X = p1.X;
            p2.Y = p1.Y - 8.0 * d;
            line1 = new Line(p1, p2);
            bd.AddToTail(line1);
            p1.X = p2.X;
            p1.Y = p2.Y;
            // This segment runs diagonally 20u left and 38d up, so the body's top lies 49d above
            // the bottom, 16d below the top edge.
            p2.X = p1.X - 20.0 * u;
            p2.Y = p1.Y - 38.0 * d;
            line1 = new Line(p1, p2);
            bd.AddToTail(line1);
            p1.X = p2.X;
            p1.Y = p2.Y;
            p2.X = TL.X + 3.0 * u;
            p2.Y = p1.Y;
            line1 = new Line(p1, p2);
            bd.AddToTail(line1);
            p1.X = p2.X;
            p1.Y = p2.Y;
            // From 3u in on the left, the outline drops 10d and then slants out to 6u in on the
            // left, back at the plate's top.
            p2.X = TL.X + 3.0 * u;
            p2.Y = p1.Y + 10.0 * d;
            line1 = new Line(p1, p2);
            bd.AddToTail(line1);
            p1.X = p2.X;
            p1.Y = p2.Y;
            p2.X = TL.X + 6.0 * u;
            p2.Y = TR.Y + h - 3.0 * d;
            line1 = new Line(p1, p2);
            bd.AddToTail(line1);
            p1.X = p2.X;
            p1.Y = p2.Y;
            // The last segment returns to the starting point, so the outline is closed before it
            // is filled.
            p2.X = TR.X - 3.0 * u;
            p2.Y = TR.Y + h - 3.0 * d;
            line1 = new Line(p1, p2);
            bd.AddToTail(line1);

            Rendering.FillGeometryPrimitive(engine, bd);
            Rendering.DrawGeometryPrimitive(engine, bd);
        }

        private void DrawFlyWheel(IRenderEngine engine, Point2D TL, Point2D TR, MeasurementUnit w, MeasurementUnit h, MeasurementUnit u, MeasurementUnit d)
        {
            Point2D p = new Point2D();
            // The three rings and the shaft scale with the width alone. At 16.5 cm they measure
            // 7.92, 7.26, 4.95 and 0.99 cm across.
            MeasurementUnit wheelSizeExt = 0.48 * w;
            MeasurementUnit wheelSizeMed = 0.44 * w;
            MeasurementUnit wheelSize = 0.30 * w;
            MeasurementUnit shaft = 0.06 * w;
            ////FlywheelExternal
            p.X = TR.X - 26.0 * u;
            // The centre sits 26u in from the right and half the outer diameter below the top, so
            // the outer ring touches the top edge; at the default size it lies 5.72 cm from the
            // right and 3.96 cm down.
            p.Y = TL.Y + wheelSizeExt / 2.0;
            Arc fwe = new Arc(new Rectangle2D(p.X - wheelSizeExt / 2.0, p.Y - wheelSizeExt / 2.0, wheelSizeExt, wheelSizeExt), 0, 360);
            ////FlywheelMedium
            Arc fwm = new Arc(new Rectangle2D(p.X - wheelSizeMed / 2.0, p.Y - wheelSizeMed / 2.0, wheelSizeMed, wheelSizeMed), 0, 360);
            ////FlywheelInt
            Arc fwi = new Arc(new Rectangle2D(p.X - wheelSize / 2.0, p.Y - wheelSize / 2.0, wheelSize, wheelSize), 0, 360);
            // The rings are filled from the largest to the smallest, so each smaller disc is drawn
            // over the larger one and reads as a band.
            Rendering.FillGeometryPrimitive(engine, fwe);
            Rendering.DrawGeometryPrimitive(engine, fwe);

            Arc shaftoutside = new Arc(new Rectangle2D(p.X - shaft / 2.0, p.Y - shaft / 2.0, shaft, shaft), 0, 360);

            using (Style styleFlywheelMedium = new Style())
            {
                Style.CopyValue(styleFlywheelMedium);
                styleFlywheelMedium.FillProperties.Type = FillType.Solid;
                styleFlywheelMedium.FillProperties.Color = Color.LightGray;

                engine.Graphics.SetStyle(styleFlywheelMedium);
                Rendering.FillGeometryPrimitive(engine, fwm);
                Rendering.DrawGeometryPrimitive(engine, fwm);
                // The element Style is put back here for the same reason as in DrawSymbol; the
                // inner disc and the spokes use it.
                engine.Graphics.SetStyle(Style);
            }

            Rendering.FillGeometryPrimitive(engine, fwi);
            Rendering.DrawGeometryPrimitive(engine, fwi);
            ////
            Point2D pi = new Point2D();
            Point2D pe = new Point2D();

            pi.X = p.X - wheelSize / 2.0;
            // The two horizontal lines lie w*0.01 inside the shaft's top and bottom edges (0.165
            // cm at the default size) and run across the inner disc's full diameter.
            pi.Y = p.Y - shaft / 2.0 + w * 0.01;
            pe.X = p.X + wheelSize / 2.0;
            pe.Y = p.Y - shaft / 2.0 + w * 0.01;
            Line lup = new Line(pi, pe);
            Rendering.DrawGeometryPrimitive(engine, lup);

            pi.X = p.X - wheelSize / 2.0;
            pi.Y = p.Y + shaft / 2.0 - w * 0.01;
            pe.X = p.X + wheelSize / 2.0;
            pe.Y = p.Y + shaft / 2.0 - w * 0.01;
            Line ldown = new Line(pi, pe);
            Rendering.DrawGeometryPrimitive(engine, ldown);

            // The two vertical lines repeat the horizontal pattern, w*0.01 inside the shaft's left
            // and right edges.
            pi.X = p.X - shaft / 2.0 + w * 0.01;
            pi.Y = p.Y - wheelSize / 2.0;
            pe.X = p.X - shaft / 2.0 + w * 0.01;
            pe.Y = p.Y + wheelSize / 2.0;
            Line lleft = new Line(pi, pe);
            Rendering.DrawGeometryPrimitive(engine, lleft);

            pi.X = p.X + shaft / 2.0 - w * 0.01;
            pi.Y = p.Y - wheelSize / 2.0;
            pe.X = p.X + shaft / 2.0 - w * 0.01;
            pe.Y = p.Y + wheelSize / 2.0;
            Line lright = new Line(pi, pe);
            Rendering.DrawGeometryPrimitive(engine, lright);

            // The shaft circle is filled after the four lines, so it covers where they cross at
            // the centre.
            Rendering.FillGeometryPrimitive(engine, shaftoutside);
            Rendering.DrawGeometryPrimitive(engine, shaftoutside);

        }


        #endregion

        #region Other Methods
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            // The points are positioned before they are colored.
            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }

        #endregion

        #region Public Properties
        [Browsable(false)]
        public override string FriendlyProcessName { get { return "Jaw Crusher"; } }

        [Browsable(false)]
        public override string FriendlyFullProcessName { get { return "Jaw Crusher"; } }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get { return "CRJ"; }
        }
        protected override void PositionConnectionPoints()
        {
            // Nothing is moved unless an "Inlet" point exists, so an outlet on its own is left
            // where it is.
            if (ConnectionPoints.Contains("Inlet"))
            {
                if (DrawAsBlock)
                {
                    // In block mode the base layout is used instead of the symbol-specific
                    // positions.
                    PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    Point2D p = new Point2D();
                    if (ConnectionPoints.Contains("Inlet"))
                    {
                        // Both terms are multiplied by zero, so the offset is zero and the inlet
                        // sits exactly on the middle of the left edge.
                        p.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0;
                        p.Y = (BoundingRectangle.Top - BoundingRectangle.Top) * 0;
                        ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.MiddleLeft;
                        ConnectionPoints["Inlet"].Offset = (Point2DExtended)(p);
                    }
                    if (ConnectionPoints.Contains("Outlet"))
                    {
                        p.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0;
                        // This offset is also zero, so the outlet sits exactly on the bottom-left
                        // corner.
                        p.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0;
                        ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.BottomLeft;
                        ConnectionPoints["Outlet"].Offset = (Point2DExtended)(p);
                        // Each time the points are positioned, the outlet's product label is set
                        // to this fixed name.
                        ConnectionPoints["Outlet"].Product = "Jaw Crusher Product";
                    }
                }
            }


        }
        public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
        {
            // No unit-specific XML is added; the node and document go straight to the base.
            base.XmlProcessUnit(node, doc);
        }
        #endregion
    }
}
