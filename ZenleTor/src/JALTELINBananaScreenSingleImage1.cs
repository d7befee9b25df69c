/*
 * Defines the diagram element for a single-deck banana screen. The constructor sets a 3 m by 1.5 m
 * size, both drawing selections, a picture loaded from the shared image provider, and one deck.
 * When the element is added to a diagram, it assigns paternity, positions its connection points,
 * colours them and moves the equipment tag to the bottom left. Serialization adds only a version
 * stamp after the base data. Cloning copies the model and deck 1's oversize values. Imported
 * result nodes can update deck 1's efficiency.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Xml;

using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

using DorvoTec;
using ValleDex;
using DorneNor.ImageProvider;

namespace ZenleTor
{
    [CustomElementType("JALTELIN Banana Screen Single", "Alex", "JALTELIN Library")]
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    public class JALTELINBananaScreenSingleImage1 : JALTELINScreenBase, IFLSScreen
    {
        /// <summary>
        /// Shared provider instance fetched in the constructor and used there only to load the
        /// element picture.
        /// </summary>
        private ImageProvider _imageProvider;

        /// <summary>
        /// Hidden from the property grid, as are the other fixed-text overrides in this class.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Banana Screen"; }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Banana Screen Single Deck"; }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get { return "SCB"; }
        }

        public JALTELINBananaScreenSingleImage1()
            : base()
        {
            this.Size = new Size2D(new MeasurementUnit(3.0, MeasurementUnitType.Meter), new MeasurementUnit(1.5, MeasurementUnitType.Meter));
            // The two flags are OR-ed, so the element belongs to both drawing selections at once.
            this.DrawingSelection = eDrawingSelection.PFD | eDrawingSelection.BFD;
            _imageProvider = ImageProvider.GetInstance;
            Image image = _imageProvider.GetImage("JALTELIN_Vibrating Banana Screen_1 Deck.png");
            this.ElePicture = new Picture(new ImageDescriptor(image), this.BoundingRectangle, 1.0f);
            // One deck, matching the deck count of the picture loaded above.
            Parameters.NumberOfDecks = 1;
        }

        /// <summary>
        /// Default deserializing constructor
        /// </summary>
        /// <param name="archive">archive from which to deserialize</param>
        [Description("Constructor.")]
        protected JALTELINBananaScreenSingleImage1(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The archive to serialize to.</param>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The base data is written first, so DeserializeObjectInfo can read it back in the
            // same order before the version stamp.
            base.SerializeObjectInfo(archive);
            // Only a version stamp follows the base data; no further fields are written for this
            // class.
            archive.WriteVersion(2, 0, 0, 1);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        /// <param name="archive">The archive to deserialize from.</param>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            // Reads the stamp written by SerializeObjectInfo at the same position; nothing else
            // follows it.
            archive.ReadVersion(2, 0, 0, 1);
            // Called once loading is done, as OnAddToDiagram also does after the base step.
            this.AssignPaternity();
        }

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // The base copy always runs first; the class-specific part is skipped when the target
            // is of another type.
            if (!(shallowCopy is JALTELINBananaScreenSingleImage1))
                return;
 
            JALTELINBananaScreenSingleImage1 tShallowCopy = shallowCopy as JALTELINBananaScreenSingleImage1;

            // Model is assigned directly, whereas the two deck 1 values go through Clone(). A
            // Clone result that is not a ValueAndPercentage becomes null through the as cast.
            tShallowCopy.Parameters.Model = Parameters.Model;
            tShallowCopy.ScreenDeck1.DeckMoistureInOversize = ScreenDeck1.DeckMoistureInOversize.Clone() as ValueAndPercentage;
            tShallowCopy.ScreenDeck1.DeckOversizePercentage = ScreenDeck1.DeckOversizePercentage.Clone() as ValueAndPercentage;
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            // All drawing is left to the base class.
            base.DrawShape(engine);
        }

        /// <summary>
        /// Internal method to draw a banana screen.
        /// </summary>
        /// <param name="engine">The render engine to use for drawing.</param>
        private void DrawSymbol(IRenderEngine engine)
        {
            // Traces a five-sided outline from the top left: the top edge across the full width,
            // then down the right side to 25% of the height, then diagonally to a bottom point at
            // 66.7% of the width, then back up to the left side at 25%. At 3 m by 1.5 m, the side
            // drop is 0.375 m and the bottom point sits at about 2.0 m across and 1.5 m down.
            Point2D ptTL = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit width = BoundingRectangle.Width;
            MeasurementUnit height = BoundingRectangle.Height;

            Point2D ptTopLeft = new Point2D();
            Point2D ptTopRight = new Point2D();
            Point2D ptBottomRight = new Point2D();
            Point2D ptBottomMiddle = new Point2D();
            Point2D ptBottomLeft = new Point2D();

            ptTopLeft.X = ptTL.X;
            ptTopLeft.Y = ptTL.Y;

            ptTopRight.X = ptTL.X + width;
            ptTopRight.Y = ptTL.Y;

            ptBottomRight.X = ptTL.X + width;
            ptBottomRight.Y = ptTL.Y + (height * 0.25);

            ptBottomMiddle.X = ptTL.X + (width * 0.667);
            ptBottomMiddle.Y = ptTL.Y + height;

            ptBottomLeft.X = ptTL.X;
            ptBottomLeft.Y = ptTL.Y + (height * 0.25);

            Line line1 = new Line(ptTopLeft, ptTopRight);
            Line line2 = new Line(ptTopRight, ptBottomRight);
            Line line3 = new Line(ptBottomRight, ptBottomMiddle);
            Line line4 = new Line(ptBottomMiddle, ptBottomLeft);
            Line line5 = new Line(ptBottomLeft, ptTopLeft);
            // line6 is not added to the polyspline. It is drawn on its own as a dashed line across
            // the 25% height level.
            Line line6 = new Line(ptBottomLeft, ptBottomRight);

            Polyspline polySpline = new Polyspline();
            polySpline.AddToTail(line1);
            polySpline.AddToTail(line2);
            polySpline.AddToTail(line3);
            polySpline.AddToTail(line4);
            polySpline.AddToTail(line5);
            // The five lines already return to the top left; CloseFigure marks the shape as closed
            // so it can be filled.
            polySpline.CloseFigure();

            // The fill comes before the outline, so the outline is drawn on top of it.
            Rendering.FillGeometryPrimitive(engine, polySpline);
            Rendering.DrawGeometryPrimitive(engine, polySpline);

            // The temporary style takes the element's outline properties and switches them to
            // dashed before the extra line is drawn. It is disposed when the using block ends.
            using (Style tempStyle = new Style())
            {
                tempStyle.OutlineProperties = this.Style.OutlineProperties;
                tempStyle.OutlineProperties.DashStyle = LineDashStyle.Dash;
                engine.Graphics.SetStyle(tempStyle);
                Rendering.DrawGeometryPrimitive(engine, line6);
            }
        }

        [Browsable(false)]
        public override string FriendlyTypeName
        {
            get { return "JALTELIN Banana Screen"; }
        }

        [Browsable(false)]
        public override string Description
        {
            get { return "Banana Screen Single Deck"; }
        }

        protected override void OnAddToDiagram(Document document)
        {
            // The base step runs before the connection points are positioned and coloured.
            base.OnAddToDiagram(document);
            this.AssignPaternity();

            PositionConnectionPoints();
            this.ColorAllConnectionPoints();
            this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomLeft;
        }

        protected override void PositionConnectionPoints()
        {
            // Nothing is positioned unless an "Inlet" point exists, even when other points are
            // present.
            if (ConnectionPoints.Contains("Inlet"))
            {
                // If drawing as a block call new method
                if (DrawAsBlock == true)
                {
                    // Block mode leaves all placement to the base layout.
                    base.PositionConnectionPointsDrawAsABlock();
                }
                // Else drawing without block - set all points to exact positions
                else
                {
                    // Variable to set ElementPoints
                    Point2D tempPositionSet = new Point2D();
                    // Setting up inlet
                    if (ConnectionPoints.Contains("Inlet"))
                    {
                        // Both terms evaluate to zero (a width times 0, and Top minus Top), so the
                        // inlet sits at offset (0, 0).
                        tempPositionSet.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0;
                        tempPositionSet.Y = (BoundingRectangle.Top - BoundingRectangle.Top);

                        ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.ExactPoint;
                        ConnectionPoints["Inlet"].Offset = (Point2DExtended)(tempPositionSet);     // Set ElementPoint
                    }

                    // Setting up Outlet due to backwards compatibility - always first output will be considered undersize
                    if (ConnectionPoints.Contains("Outlet"))
                    {
                        // X is 66.7% of the width, and Y equals Bottom minus Top, which is the
                        // full height. At 3 m by 1.5 m this gives about (2.0, 1.5), the bottom
                        // point of the outline traced in DrawSymbol.
                        tempPositionSet.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.667;
                        tempPositionSet.Y = -(BoundingRectangle.Top - BoundingRectangle.Bottom) * 1.0;

                        ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.ExactPoint;
                        ConnectionPoints["Outlet"].Offset = (Point2DExtended)(tempPositionSet);     // Set ElementPoint
                        // The point gets the undersize product, and its name is set to
                        // "Undersize".
                        ConnectionPoints["Outlet"].Product = "Banana Screen Undersize";
						ConnectionPoints["Outlet"].Name = "Undersize";
                    }

                    // Setting up Undersize
                    if (ConnectionPoints.Contains("Undersize"))
                    {
                        // Same offset as the "Outlet" case, at the bottom point of the outline.
                        tempPositionSet.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.667;
                        tempPositionSet.Y = -(BoundingRectangle.Top - BoundingRectangle.Bottom) * 1.0;

                        ConnectionPoints["Undersize"].PositionType = ElementPointPositionType.ExactPoint;
                        ConnectionPoints["Undersize"].Offset = (Point2DExtended)(tempPositionSet);     // Set ElementPoint
                        ConnectionPoints["Undersize"].Product = "Banana Screen Undersize";
                    }

                    // Setting up Oversize
                    if (ConnectionPoints.Contains("Oversize"))
                    {
                        // Anchored at RightTop, with X 0 and Y at 25% of the height (0.375 m for
                        // 1.5 m). This is the level where the right side of the outline ends.
                        tempPositionSet.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0;
                        tempPositionSet.Y = -(BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.25;

                        ConnectionPoints["Oversize"].PositionType = ElementPointPositionType.RightTop;
                        ConnectionPoints["Oversize"].Offset = (Point2DExtended)(tempPositionSet);     // Set ElementPoint
                        ConnectionPoints["Oversize"].Product = "Banana Screen Oversize";
                    }
                }

            }

        }

        public void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            // Passes the node and document to the base handler unchanged.
            base.XmlProcessUnit(node, doc);
        }

        /// <summary>
        /// Reads the Name and Value children and acts only on "Screen Efficiency 1"; any other name
        /// is ignored. A missing child makes SelectSingleNode return null, and reading InnerText on
        /// it then throws.
        /// </summary>
        public void XmlProcessUnitResults(XmlNode nodeP)
        {

            XmlNode nameNode = nodeP.SelectSingleNode("Name");
            XmlNode resultValueNode = nodeP.SelectSingleNode("Value");

            // The value text is stored as-is in the Percentage string, without parsing.
            if (nameNode.InnerText == "Screen Efficiency 1")
                ScreenDeck1.DeckEfficiency.Percentage = resultValueNode.InnerText;
        }
    }
}
