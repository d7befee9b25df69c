/*
 * Defines a one-deck vibrating screen element for a diagram library. The constructor sets a 1.5 by
 * 0.75 size and block drawing, then loads a palette picture through the shared ImageProvider.
 * Serialization, cloning, the Model and ScreenDeck properties and XML handling mostly defer to
 * JALTELINScreenBase. On top of the base they add a version marker, change events and separate
 * deck values for each copy. When the element is added to a diagram, OnAddToDiagram repositions
 * the connection points. Their offsets are fractions of the bounding rectangle that line up with
 * corners of the outline traced by DrawSymbol.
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

    /// <summary>1 Deck JALTELINVibratingScreen.</summary>
    [CustomElementType("JALTELINVibratingScreenSingleImage1", "Morgan", "JALTELIN Library")]
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    class JALTELINVibratingScreenSingleImage1 : JALTELINScreenBase {
        /// <summary>
        /// Reference to the shared ImageProvider instance, set in the constructor and used there to
        /// load the element's picture.
        /// </summary>
        ImageProvider _imageProvider;

        
        /// <summary>Constructor.</summary>
        public JALTELINVibratingScreenSingleImage1() {
            // Width 1.5 and height 0.75 length units. The fractional offsets in DrawSymbol and
            // PositionConnectionPoints are taken from this rectangle, so for example a quarter of
            // the height is 0.1875.
            Size = new Size2D(new MeasurementUnit(1.5 , MeasurementUnitType.length), new MeasurementUnit(0.75, MeasurementUnitType.length));
            // Set the element to be drawn using its shape
            DrawingSelection = eDrawingSelection.Block;
            
            // Initialize ImageProvider and image file.
            _imageProvider = ImageProvider.GetInstance;
            // The file name must match an image the provider can supply. The image is wrapped for
            // the palette together with BoundingRectangle, which is read after Size has been
            // assigned above.
            Image img = _imageProvider.GetImage("JALTELIN_Vibrating Horizontal Screen _1 Deck.png");
            // Select  picture and constructing the descriptor for the palette based on it.
            ElePicture = new ElementPicture(new ImageDescriptor(img), BoundingRectangle);
        }

        /// <summary>Constructor.</summary>
        [Description("Constructor.")]
        protected JALTELINVibratingScreenSingleImage1(StructuredDeserializationArchive archive) : base(archive) {}

        #region Serialization
        /// <summary>Serializes the object info part for the element.</summary>
        /// <param name="archive">The structured serialization archive.</param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive) {
            // Base data is written first and the version marker after it. DeserializeObjectInfo
            // reads in the same order, so any field added here needs a matching read at the same
            // position there.
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 1);
            // Warning!!! when this object is serialized the properties should not be changed.
        }

        /// <summary>Deserializes the object info part for the element.</summary>
        /// <param name="archive">The structured deserialization archive.</param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive) {
            base.DeserializeObjectInfo(archive);
            // Reads the version marker at the point where SerializeObjectInfo wrote one, after the
            // base data.
            archive.ReadVersion(2, 0, 0, 8);
        }

        #endregion Serialization

        #region Clone
        /// <summary>Clone Internals.</summary>
        /// <param name="shallowCopy">Shallow copy object.</param>
        /// <param name="resetNontransferableData">resetNontransferableData.</param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData) {
            // The base copies the inherited state first. The steps below run only when the copy is
            // this type or derived from it; otherwise the method returns after the base call.
            base.CloneInternals(shallowCopy, resetNontransferableData);

            if (!(shallowCopy is JALTELINVibratingScreenSingleImage1)) {
                return;
            }
            (shallowCopy as JALTELINVibratingScreenSingleImage1).Model = this.Model;

            // Despite its name, source is the new copy. It is given Clone() results of this
            // element's two deck values rather than the same references.
            JALTELINVibratingScreenSingleImage1 source = shallowCopy as JALTELINVibratingScreenSingleImage1;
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
        /// Traces a five-sided outline inside the bounding rectangle, plus a dashed line across it.
        /// With a 1.5 by 0.75 rectangle at (L, T) the points are: p1 (L, T), p2 (L+1.5, T), p3
        /// (L+1.5, T+0.1875), p4 (L+1.0005, T+0.75) and p5 (L, T+0.1875).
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
            // l6 joins p5 to p3 but is kept out of the polyline, so it is drawn afterwards on its
            // own in the dashed style.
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
            // Fill comes first and outline second, so the outline is painted over the fill.
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, pLine);

            Style diagonStyle = new Style();
            // The dash style is set on the OutlineProperties taken from the element's Style. The
            // new Style is applied to the engine before l6 is drawn.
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
            // Declared with new so the property carries this class's attributes, while reads and
            // writes still go through base.Model.
            get { return base.Model; }
            set {
                // Only a different value raises the changing and changed events, which bracket the
                // assignment. Setting the same value raises neither event.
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
                // Same pattern as Model: events fire only when the value differs, one before the
                // base assignment and one after it.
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
            // Positions the connection points after the base call has handled the addition.
            PositionConnectionPoints();
        }


        /// <summary>Position connection points.</summary>
        protected override void PositionConnectionPoints() {
            // Nothing is moved unless an Inlet point exists. In block mode,
            // PositionConnectionPointsDrawAsABlock does the placing and the offsets below are
            // skipped.
            if (ConnectionPoints.Contains("Inlet")) {
                if (DrawAsBlock) {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }

                // One Point2D is reused for every point in turn, with its X and Y set again before
                // each assignment.
                Point2D off = new Point2D();
                if (ConnectionPoints.Contains("Inlet")) {
                    // Both terms are zero, so the Inlet gets offset (0, 0).
                    off.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                    off.Y = BoundingRectangle.Top - BoundingRectangle.Top;
                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Extremity;
                    ConnectionPoints["Inlet"].Offset = off;
                }

                if (ConnectionPoints.Contains("Outlet")) {
                    // X is 0.667 of the width and Y is Bottom minus Top, the full height. For the
                    // default size that is 1.0005 and 0.75, matching p4 in DrawSymbol.
                    off.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.667;
                    off.Y = -(BoundingRectangle.Top - BoundingRectangle.Bottom) * 1.0;
                    ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Extremity;
                    ConnectionPoints["Outlet"].Offset = off;
                    // The Outlet point is renamed Undersize. The next block gives a point named
                    // Undersize the same offset, so both paths use this position.
                    ConnectionPoints["Outlet"].Name = "Undersize";
                }
                if (ConnectionPoints.Contains("Undersize")) {
                    off.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.667;
                    off.Y = -(BoundingRectangle.Top - BoundingRectangle.Bottom) * 1.0;
                    ConnectionPoints["Undersize"].PositionType = ElementPointPositionType.Extremity;
                    ConnectionPoints["Undersize"].Offset = off;
                }

                if (ConnectionPoints.Contains("Oversize")) {
                    // X is 0 and Y is a quarter of the height (0.1875 by default), matching p5 in
                    // DrawSymbol. Its position type is Left rather than Extremity.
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
