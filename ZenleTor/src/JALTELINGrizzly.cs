/*
 * Defines the Grizzly diagram element, a screen type. The public constructor sets a default size
 * and a picture taken from a shared image provider. Serialization adds only a version stamp after
 * the base-class data. When the element is added to a diagram it reassigns its parentage, widens
 * itself, lays out and colours its ports, and moves its tag to the middle left. Cloning copies the
 * model and two deck values from the source. XML results update the deck efficiency when the named
 * entry matches.
 */
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorneNor.ImageProvider;
using DorvoTec;
using ValleDex;
using System.ComponentModel;
using System.Drawing;

namespace ZenleTor
{
    /// <summary>
    /// Grizzly.
    /// </summary>
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    [CustomElementType("JALTELIN Grizzly", "Taryn", "JALTELIN Library")]
    public class JALTELINGrizzly : JALTELINScreenBase, IFLSScreen
    {
        #region private fields
        /// <summary>
        /// Shared provider instance, set only by the public constructor; the archive constructor
        /// leaves it null.
        /// </summary>
        private ImageProvider _imageProvider;
        private int number_of_units = 1;
        #endregion

        #region properties
        /// <summary>
        /// Hidden from the property browser, as are the full name and the equipment code below;
        /// both names return the same fixed text.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Grizzly"; }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Grizzly"; }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get { return "SCG"; }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public JALTELINGrizzly()
            : base()
        {
            // Default footprint is 1.8 m wide by 2.7 m tall; OnAddToDiagram later changes the
            // width to 2.0 m.
            this.Size = new Size2D(new MeasurementUnit(1.8, MeasurementUnitType.Meter), new MeasurementUnit(2.7, MeasurementUnitType.Meter));
            // The two flags are OR-ed, so both symbol and icon drawing are selected.
            DrawingSelection = eDrawingSelection.SYMBOL | eDrawingSelection.ICON;
            _imageProvider = ImageProvider.GetInstance;
            // The picture built on the next line takes BoundingRectangle as it stands after the
            // Size assignment above, so the size must be set first.
            Image image = _imageProvider.GetImage("JALTELIN_Grizzly.png");
            this.ElePicture = new Picture(new ImageDescriptor(image), this.BoundingRectangle, 1.0f);
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="archive">The structured deserialization archive.</param>
        [Description("Constructor.")]
        protected JALTELINGrizzly(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }
        #endregion

        #region Serialization / Deserialization
        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        /// <param name="archive"></param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // Base data goes first and the version stamp after it; DeserializeObjectInfo reads in
            // the same order, so the two methods must change together.
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(1, 0, 0, 1);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive"></param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // Must match the stamp written by SerializeObjectInfo; no further fields follow it.
            archive.ReadVersion(1, 0, 0, 1);
            // Parentage is reassigned after loading, as OnAddToDiagram does for newly placed
            // elements.
            AssignPaternity();
        }
        #endregion
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // Base data is copied first; the type check below stops the casts from running on a
            // copy of another type, which keeps only the base data.
            base.CloneInternals(shallowCopy, resetNontransferableData);
            if (!(shallowCopy is JALTELINGrizzly))
                return;

            JALTELINGrizzly clone = shallowCopy as JALTELINGrizzly;
            clone.Parameters.Model = this.Parameters.Model;
            // Both deck values go through Clone() and are cast back with "as", so a Clone result
            // of another type leaves the copy's field null, while Model is assigned directly.
            clone.ScreenDeck1.DeckMoistureInOversize = this.ScreenDeck1.DeckMoistureInOversize.Clone() as DorvoTec.ValueAndPercentage;
            clone.ScreenDeck1.DeckOversizePercentage = this.ScreenDeck1.DeckOversizePercentage.Clone() as DorvoTec.ValueAndPercentage;
        }

        #region Override drawing methods.
        protected override void DrawShape(IRenderEngine engine)
        {
            base.DrawShape(engine);       // need to redraw the name
        }

        /// <summary>
        /// Draws the symbol from the bounding rectangle: a filled circle at the top centre, a
        /// four-line outline, and two stacked bars along the bottom with a thicker outline. For a
        /// 2.0 m by 2.7 m element, the circle is 1.0 m across, the base bar is 1.0 m wide and
        /// 0.16875 m tall, and the full-width bar sits directly above it.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            // bounding rect elements
            Point2D tl = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit matlWidth = BoundingRectangle.Width;
            MeasurementUnit matlHeight = BoundingRectangle.Height;

            // The circle's bounding square is half the width on each side, is centred horizontally
            // and touches the top edge; a sweep of 0 to 360 closes it.
            Arc hopperTopRoll = new Arc(new Rectangle2D(BoundingRectangle.Center.X - matlWidth / 4, BoundingRectangle.Top, matlWidth / 2, matlWidth / 2), 0, 360);      // arc for hopper top
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, hopperTopRoll);
            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, hopperTopRoll);

            // Draw the line-ish hopper shape
            Point2D hFrom = new Point2D();
            Point2D hTo = new Point2D();

            Polyspline hopperPolyline = new Polyspline();

            Line hopperLine = new Line();

            // Half the width, used as the base bar's width, as the full-width bar's offset left of
            // centre, and halved or quartered for vertical offsets below.
            MeasurementUnit feederXOffsetHorzLineRight = matlWidth * 0.5;
            // A quarter of the width; shifting the base bar left by this centres it, for example
            // at 2.0 m width the bar spans centre−0.5 to centre+0.5.
            MeasurementUnit feederXOffsetHorzLineLeft = matlWidth * 0.5 / 2;

            // Each bar is one sixteenth of the height, 0.16875 m at 2.7 m. The second bar's top is
            // offset by both heights, so it rests on the first.
            MeasurementUnit grizzlyFeederBaseHeight = matlHeight / 16;
            Rectangle2D grizzlyFeederBase = new Rectangle2D(BoundingRectangle.Center.X - feederXOffsetHorzLineLeft, BoundingRectangle.Bottom - grizzlyFeederBaseHeight, feederXOffsetHorzLineRight, grizzlyFeederBaseHeight);

            MeasurementUnit grizzlyFeederHorzLineWidthAndHeight = matlWidth;
            MeasurementUnit grizzlyFeederHorzLineHeight = matlHeight / 16;
            Rectangle2D grizzlyFeederHorzLine = new Rectangle2D(BoundingRectangle.Center.X - feederXOffsetHorzLineRight, BoundingRectangle.Bottom - grizzlyFeederBaseHeight - grizzlyFeederHorzLineHeight, grizzlyFeederHorzLineWidthAndHeight, grizzlyFeederHorzLineHeight);

            // Lines
            hFrom.X = tl.X + matlWidth / 8;
            // This is the top edge of the full-width bar, where both sloped lines end.
            hFrom.Y = BoundingRectangle.Bottom - grizzlyFeederBaseHeight - grizzlyFeederHorzLineHeight;
            hTo.X = tl.X;
            // A quarter of the width below the top edge, for example 0.5 m at 2.0 m width.
            hTo.Y = tl.Y + feederXOffsetHorzLineRight / 2;
            hopperLine = new Line(hFrom, hTo); hopperPolyline.AddToTail(hopperLine);

            hFrom.X = tl.X;
            // A horizontal line across the full width, an eighth of the width below the top edge,
            // for example 0.25 m.
            hFrom.Y = tl.Y + feederXOffsetHorzLineRight / 4;
            hTo.X = tl.X + matlWidth;
            hTo.Y = tl.Y + feederXOffsetHorzLineRight / 4;
            hopperLine = new Line(hFrom, hTo); hopperPolyline.AddToTail(hopperLine);

            hFrom.X = tl.X + matlWidth;
            // This mirrors the left slope, from the right edge down to one eighth of the width in
            // from the right.
            hFrom.Y = tl.Y + feederXOffsetHorzLineRight / 2;
            hTo.X = tl.X + matlWidth - matlWidth / 8;
            hTo.Y = BoundingRectangle.Bottom - grizzlyFeederBaseHeight - grizzlyFeederHorzLineHeight;
            hopperLine = new Line(hFrom, hTo); hopperPolyline.AddToTail(hopperLine);

            hFrom.X = tl.X + matlWidth - matlWidth / 8;
            hFrom.Y = BoundingRectangle.Bottom - grizzlyFeederBaseHeight - grizzlyFeederHorzLineHeight;
            // hTo still holds the right slope's lower end, so this segment runs along the bar top
            // from the left slope's foot to the right slope's foot.
            hFrom.X = tl.X + matlWidth / 8;
            hFrom.Y = BoundingRectangle.Bottom - grizzlyFeederBaseHeight - grizzlyFeederHorzLineHeight;
            hopperLine = new Line(hFrom, hTo); hopperPolyline.AddToTail(hopperLine);

            // Filled and stroked with whatever style the engine holds at this point, before the
            // thicker style below is applied.
            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, hopperPolyline);
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, hopperPolyline);
            hopperPolyline.CloseFigure();

            // A temporary style, released at the end of the block; only its outline weight is then
            // set explicitly.
            using (Style grizzlyFillStyle = new Style())
            {
                this.Style.CopyValue(grizzlyFillStyle);

                LineWeight lineWeight = Style.OutlineProperties.Weight;
                // Scales the element's outline weight by 1.5 and keeps its unit, so a weight of 2
                // becomes 3.
                MeasurementUnit lineWeightNew = new MeasurementUnit(1.5 * lineWeight.Weight.Value, lineWeight.Weight.UnitType);

                grizzlyFillStyle.OutlineProperties.Weight = new LineWeight(lineWeightNew);
                // Set on the engine before both bars are drawn, so the bars get the thicker
                // outline and the circle and outline above do not.
                engine.Graphics.SetStyle(grizzlyFillStyle);
                IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, grizzlyFeederBase);
                IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, grizzlyFeederBase);
                IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, grizzlyFeederHorzLine);
                IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, grizzlyFeederHorzLine);
            }
        }
        #endregion

        #region Override connection point methods.
        protected override void OnAddToDiagram(Document document)
        {
            // Order matters: base setup, then parentage, then the new 2.0 m width, and only then
            // the port layout, because port offsets come from BoundingRectangle.
            base.OnAddToDiagram(document);
            AssignPaternity();
            this.Size = new Size2D(new MeasurementUnit(2.0, MeasurementUnitType.Meter), new MeasurementUnit(2.7, MeasurementUnitType.Meter));
            PositionConnectionPoints();
            ColorAllConnectionPoints();
            // The tag is placed after the ports are laid out.
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleLeft;  // Changing the equipment tag position for JALTELIN grizzly
        }

        /// <summary>
        /// Position the equipment ports
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            // Set Up initial Connection Points
            if (ConnectionPoints.Contains("Inlet"))
                if (DrawAsBlock)   // IF drawing as a Block
                    PositionConnectionPointsDrawAsABlock();
                else
                {
                    // Reached only when an Inlet port exists and DrawAsBlock is false. The single
                    // point c is rewritten before each port takes it as an offset, cast to
                    // Point2DExtended.
                    Point2D c = new Point2D();  // New Offset
                    if (this.ConnectionPoints.Contains("Inlet"))   // Process Stream portion
                    {
                        // Both terms are zero (width times 0.0, Top minus Top), so the Inlet sits
                        // exactly on its START_TOP anchor.
                        c.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0;
                        c.Y = BoundingRectangle.Top - BoundingRectangle.Top;
                        this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.START_TOP;
                        this.ConnectionPoints["Inlet"].Offset = (Point2DExtended)(c);
                    }

                    if (this.ConnectionPoints.Contains("Outlet"))   // Process Stream portion
                    {
                        // The offset is two thirds of the width across and Bottom−Top down. For a
                        // rectangle from Top 0 to Bottom 2.7 and a width of 2.0, that is (1.334,
                        // 2.7).
                        c.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.667;
                        c.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 1.0;
                        this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.START_TOP;
                        this.ConnectionPoints["Outlet"].Offset = (Point2DExtended)(c);
                        // Name and Product are overwritten on every call, so edits to them do not
                        // survive the next layout.
                        this.ConnectionPoints["Outlet"].Name = "Undersize";
                        this.ConnectionPoints["Outlet"].Product = "Grizzly Undersize";
                    }

                    if (this.ConnectionPoints.Contains("Undersize"))   // Process Stream portion
                    {
                        // Gets the same anchor and offset as Outlet.
                        c.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.667;
                        c.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 1.0;
                        this.ConnectionPoints["Undersize"].PositionType = ElementPointPositionType.START_TOP;
                        this.ConnectionPoints["Undersize"].Offset = (Point2DExtended)(c);
                    }

                    if (this.ConnectionPoints.Contains("Oversize"))   // Process Stream portion
                    {
                        c.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0;
                        // No horizontal offset; a quarter of Bottom−Top vertically, for example
                        // 0.675 for a height of 2.7, anchored at END_RIGHT.
                        c.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.25;
                        this.ConnectionPoints["Oversize"].PositionType = ElementPointPositionType.END_RIGHT;
                        this.ConnectionPoints["Oversize"].Offset = (Point2DExtended)(c);
                    }
                }
        }
        #endregion

        #region XML.
        public void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
        {
            // Passes straight through to the base implementation.
            base.XmlProcessUnit(node, doc);
        }

        public void XmlProcessUnitResults(System.Xml.XmlNode nodeP)
        {
            // Both the Name and the Value child must exist. Value's text is stored as the deck
            // efficiency percentage only when Name's text equals "Screen Efficiency 1" exactly,
            // using a case-sensitive comparison; any other name is ignored.
            System.Xml.XmlNode node = nodeP.SelectSingleNode("Name");
            System.Xml.XmlNode nodeData = nodeP.SelectSingleNode("Value");
            if (node.InnerText.Equals("Screen Efficiency 1"))
            {
                this.ScreenDeck1.DeckEfficiency.Percentage = nodeData.InnerText;
            }
        }
        #endregion
    }
}
