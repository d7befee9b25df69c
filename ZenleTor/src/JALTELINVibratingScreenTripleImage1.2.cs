/*
 * Defines a three-deck vibrating screen element. It shares its size, serialization, cloning, Model
 * and ScreenDeck handling with the one-deck variant, but loads a three-deck picture. Two extra
 * floating outlet points, Middlings1 and Middlings2, are held as fields and inserted into
 * ConnectionPoints when the element is added to a diagram. OnAddToDiagram then colours the points
 * and calls PositionConnectionPoints. That method places Inlet, Undersize and Oversize at the
 * one-deck offsets and sets both middlings points at X zero, at half and at a quarter of the
 * height.
 */
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorneNor.ImageProvider;
using DorvoTec;
using ValleDex;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Xml;

namespace ZenleTor {
    /// <summary>3 Deck JALTELINVibratingScreen.</summary>
    [CustomElementType("JALTELINVibratingScreenTripleImage1", "Morgan", "JALTELIN Library")]
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    class JALTELINVibratingScreenTripleImage1 : JALTELINScreenBase {
        /// <summary>
        /// Shared ImageProvider instance, used in the constructor to load the three-deck picture.
        /// </summary>
        ImageProvider _imageProvider;

        /// <summary>
        /// Created with each instance as a floating outlet named Middlings1. OnAddToDiagram adds it
        /// only when no point of that name is already present.
        /// </summary>
        public ConnectionPoint outputB = new ConnectionPoint(ConnectionPointType.Outlet, ElementPointPositionType.Floating, "Middlings1");
        /// <summary>
        /// Second extra outlet, named Middlings2, handled the same way as outputB.
        /// </summary>
        public ConnectionPoint outputC = new ConnectionPoint(ConnectionPointType.Outlet, ElementPointPositionType.Floating, "Middlings2");

        /// <summary>Constructor.</summary>
        public JALTELINVibratingScreenTripleImage1() {
            // Same 1.5 by 0.75 size as the one-deck screen, so the fractional offsets give the
            // same numbers; for example, half the height is 0.375.
            Size = new Size2D(new MeasurementUnit(1.5 , MeasurementUnitType.length), new MeasurementUnit(0.75, MeasurementUnitType.length));
            // Set the element to be drawn using its shape
            DrawingSelection = eDrawingSelection.Block;
            
            // Initialize ImageProvider and image file.
            _imageProvider = ImageProvider.GetInstance;
            // The file name must match an image the provider can supply. The picture is wrapped
            // together with BoundingRectangle, which is read after Size is set.
            Image img = _imageProvider.GetImage("JALTELIN_Vibrating Horizontal Screen _3 Deck.png");
            // Select  picture and constructing the descriptor for the palette based on it.
            ElePicture = new ElementPicture(new ImageDescriptor(img), BoundingRectangle);
        }

        /// <summary>Constructor.</summary>
        [Description("Constructor.")]
        protected JALTELINVibratingScreenTripleImage1(StructuredDeserializationArchive archive) : base(archive) {}

        #region Serialization
        /// <summary>Serializes the object info part for the element.</summary>
        /// <param name="archive">The structured serialization archive.</param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive) {
            // Base data is written before the version marker. DeserializeObjectInfo reads them in
            // the same order, so new fields need matching reads at the same position.
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 1);
            // Warning!!! when this object is serialized the properties should not be changed.
        }

        /// <summary>Deserializes the object info part for the element.</summary>
        /// <param name="archive">The structured deserialization archive.</param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive) {
            base.DeserializeObjectInfo(archive);
            // Reads the version marker where SerializeObjectInfo wrote it, after the base data.
            archive.ReadVersion(2, 0, 0, 8);
        }

        #endregion Serialization

        #region Clone
        /// <summary>Clone Internals.</summary>
        /// <param name="shallowCopy">Shallow copy object.</param>
        /// <param name="resetNontransferableData">resetNontransferableData.</param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData) {
            // Inherited state is copied by the base first. The rest runs only when the copy is
            // this type or derived from it.
            base.CloneInternals(shallowCopy, resetNontransferableData);

            if (!(shallowCopy is JALTELINVibratingScreenTripleImage1)) {
                return;
            }
            (shallowCopy as JALTELINVibratingScreenTripleImage1).Model = this.Model;

            // source is the new copy, not the original. It receives Clone() results of this
            // element's two deck values instead of the same references.
            JALTELINVibratingScreenTripleImage1 source = shallowCopy as JALTELINVibratingScreenTripleImage1;
            source.ScreenDeck.DeckMoistureInOversize = this.ScreenDeck.DeckMoistureInOversize.Clone() as ValueAndPercentage;
            source.ScreenDeck.DeckOversizePercentage = this.ScreenDeck.DeckOversizePercentage.Clone() as ValueAndPercentage;
            
        }
        #endregion Clone

        /// <summary>Draws shape.</summary>
        /// <param name="engine">Render engine.</param>
        protected override void DrawShape(IRenderEngine engine) {
            // Drawing is left entirely to the base class.
            base.DrawShape(engine);
        }
        /// <summary>
        /// Same outline as the one-deck screen. For a 1.5 by 0.75 rectangle at (L, T) it runs
        /// through p1 (L, T), p2 (L+1.5, T), p3 (L+1.5, T+0.1875), p4 (L+1.0005, T+0.75) and p5 (L,
        /// T+0.1875).
        /// </summary>
        private void DrawSymbol(IRenderEngine engine) {
            // Rectangle start point
            Point2D start = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);

            // Rectangle width and height
            IxdaLio.DrariRix.Measurement.MeasurementUnit dx = base.BoundingRectangle.Width;
            IxdaLio.DrariRix.Measurement.MeasurementUnit dy = base.BoundingRectangle.Height;

            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Point2D p3 = new Point2D();
            Point2D p4 = new Point2D();
            Point2D p5 = new Point2D();

            p1.X = start.X;
            p1.Y = start.Y;
            p2.X = start.X + dx;
            p2.Y = start.Y;
            p3.X = start.X + dx;
            p3.Y = start.Y + dy * 0.25;
            p4.X = start.X + (dx) * 0.667;
            p4.Y = start.Y + dy;
            p5.X = start.X;
            p5.Y = start.Y + dy * 0.25;

            // Create a polygon
            Line l1 = new Line(p1, p2);
            Line l2 = new Line(p2, p3);
            Line l3 = new Line(p3, p4);
            Line l4 = new Line(p4, p5);
            Line l5 = new Line(p5, p1);
            // Not added to the polyline; drawn separately with the dashed style after the filled
            // outline.
            Line l6 = new Line(p5, p3);

            // Add the lines of the rectangle
            Polyspline pLine = new Polyspline();
            pLine.AddToTail((IGeometry1DPrimitive)l1);
            pLine.AddToTail(l2);
            pLine.AddToTail(l3);
            pLine.AddToTail(l4);
            pLine.AddToTail(l5);

            //Close Figure
            pLine.CloseFigure();

            // Draw the polygon
            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, pLine);
            // Outline drawn after the fill, so it stays on top.
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, pLine);

            Style diagonStyle = new Style();
            // The dash style is set on the OutlineProperties taken from the element's Style, and
            // the new Style is applied before l6 is drawn.
            diagonStyle.OutlineProperties = base.Style.OutlineProperties;

            // Set diagon to be a dash style
            diagonStyle.OutlineProperties.DashStyle = IxdaLio.DrariRix.LineDashStyle.Dash;

            // Use the styles that define the diagon
            engine.Graphics.SetStyle(diagonStyle);
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, l6);

        }

        /// <summary>Model for primary sizing.</summary>
        [Category("Calculation")]
        [Description("Choose the model type for the calculation of the screen.")]
        [CycadJALTELINElement]
        public new eScreenModel Model {
            // Hides the base property to attach this class's attributes, while storage stays in
            // base.Model.
            get { return base.Model; }
            set {
                // The events fire only for a different value, one before the assignment and one
                // after it.
                if (base.Model != value) {
                    RaisePropertyChangingEvent("Model");
                    base.Model = value;
                    RaisePropertyChangedEvent("Model");
                }
            }
        }

        /// <summary>Vibrating screen deck parameters.</summary>
        [Category("Deck Parameters")]
        [Description("Deck parameters.")]
        [CycadElement]
        public override ScreenDeck ScreenDeck {
            get {
                return base.ScreenDeck;
            }
            set {
                // Same pattern as Model: no events when the deck value is unchanged.
                if (base.ScreenDeck != value) {
                    RaisePropertyChangingEvent("ScreenDeck");
                    base.ScreenDeck = value;
                    RaisePropertyChangedEvent("ScreenDeck");
                }
            }
        }

        /// <summary>
        /// Performs post-processing of the element after the addition is performed.
        /// </summary>
        /// <param name="document">Document</param>
        protected override void OnAddToDiagram(Document document) {
            base.OnAddToDiagram(document);
            // Each point is checked by name before it is added, so calling OnAddToDiagram again
            // does not insert the fields a second time.
            if (!ConnectionPoints.Contains("Middlings1")) {
                ConnectionPoints.Add(outputB);
            }
            if (!ConnectionPoints.Contains("Middlings2")) {
                ConnectionPoints.Add(outputC);
            }
            // Both calls come after the two extra points are added, so those points are in
            // ConnectionPoints when colouring and positioning run.
            ColorConnectionPoints();
            PositionConnectionPoints();

        }


        /// <summary>Position connection points.</summary>
        protected override void PositionConnectionPoints() {
            // Nothing is positioned without an Inlet point. In block mode the block routine places
            // the points and the offsets below are skipped.
            if (ConnectionPoints.Contains("Inlet")) {
                if (DrawAsBlock) {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }

                // One Point2D is reused for each point, with X and Y set again before every
                // assignment.
                IxdaLio.DrariRix.Geometry2D.Point2D off = new IxdaLio.DrariRix.Geometry2D.Point2D();
                if (ConnectionPoints.Contains("Inlet")) {
                    // Both terms are zero, giving the Inlet offset (0, 0).
                    off.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                    off.Y = BoundingRectangle.Top - BoundingRectangle.Top;
                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Extremity;
                    ConnectionPoints["Inlet"].Offset = off;
                }

                if (ConnectionPoints.Contains("Middlings1")) {
                    off.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                    // Top minus Bottom is the negative height, so Middlings1 gets Y = -0.375 for
                    // the default 0.75 height. Middlings2 below gets -0.1875, and both have X = 0.
                    off.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.5;
                    ConnectionPoints["Middlings1"].PositionType = ElementPointPositionType.Floating;
                    ConnectionPoints["Middlings1"].Offset = off;
                    // Reassigns the name the point already has.
                    ConnectionPoints["Middlings1"].Name = "Middlings1";
                }
                if (ConnectionPoints.Contains("Middlings2")) {
                    off.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                    off.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.25;
                    ConnectionPoints["Middlings2"].PositionType = ElementPointPositionType.Floating;
                    ConnectionPoints["Middlings2"].Offset = off;
                    ConnectionPoints["Middlings2"].Name = "Middlings2";


                }



                // Unlike the one-deck screen, there is no Outlet block here. Undersize is placed
                // at 0.667 of the width and the full height: 1.0005 and 0.75 by default, matching
                // p4.
                if (ConnectionPoints.Contains("Undersize")) {
                    off.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.667;
                    off.Y = -(BoundingRectangle.Top - BoundingRectangle.Bottom) * 1.0;
                    ConnectionPoints["Undersize"].PositionType = ElementPointPositionType.Extremity;
                    ConnectionPoints["Undersize"].Offset = off;
                }

                // X is 0 and Y is a quarter of the height (0.1875 by default), matching p5. The
                // position type is Left, not Floating or Extremity.
                if (ConnectionPoints.Contains("Oversize")) {
                    off.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                    off.Y = -(BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.25;
                    ConnectionPoints["Oversize"].PositionType = ElementPointPositionType.Left;
                    ConnectionPoints["Oversize"].Offset = off;
                }
            }
        }


        /// <summary>Process Xml Unit.</summary>
        /// <param name="node">XmlNode.</param>
        /// <param name="doc">XmlDocument.</param>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc) {
            // Adds no XML handling of its own beyond the base.
            base.XmlProcessUnit(node, doc);
        }


    }
}
