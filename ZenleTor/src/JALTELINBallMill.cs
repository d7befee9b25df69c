/*
 * Defines a ball mill unit that is drawn as an image and has a third outlet point named Oversize
 * on its right side. The constructor loads the picture and an initial size. OnAddToDiagram then
 * adds Oversize if it is absent, resizes the unit, repositions the points and recolours them, in
 * that order. Positioning puts Inlet at the bottom centre and Outlet at the right centre.
 * Serialization adds only a version marker after the base data, and reading it back runs
 * AssignPaternity just as placing the unit does.
 */
using System;
using System.ComponentModel;
using System.Linq;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Measurement;
using DorvoTec;
using System.Windows.Forms;
using DorneNor.ImageProvider;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Library;
using ValleDex;

namespace ZenleTor
{
    #region Ball Mill
    [CustomElementType("JALTELIN Ball Mill", "Pat Reyes", "JALTELIN Library")]
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    public class JALTELINBallMill : JALTELINMillBase
    {
        private ImageProvider _imageProvider;

        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return "Ball Mill";
            }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Ball Mill";
            }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "MLB";
            }
        }

        /// <summary>
        /// Every constructor creates this point, the deserializing one included. After a document
        /// loads, it is therefore a new object that is not yet in ConnectionPoints.
        /// </summary>
        public ConnectionPoint outputA = new ConnectionPoint(ConnectionPointType.Outlet, ElementPointPositionType.Right, "Oversize");




        public JALTELINBallMill()
        {
            // Runs after the base constructors, so this 3.5 m by 3.0 m size replaces any size they
            // set. OnAddToDiagram later changes the width to 3.05 m.
            Size = new IxdaLio.DrariRix.Geometry2D.Size2D(new MeasurementUnit(3.5, MeasurementUnitType.Meter), new MeasurementUnit(3.0, MeasurementUnitType.Meter));
            DrawingSelection = eDrawingSelection.Image;

            _imageProvider = ImageProvider.GetInstance;


            System.Drawing.Image ichartIcon = _imageProvider.GetImage("JALTELIN_BallMill.png");
            // BoundingRectangle is read here, after Size has been assigned two lines above, and
            // the picture is wrapped over it at scale 1.
            ElePicture = new Picture(new ImageDescriptor(ichartIcon), BoundingRectangle, 1f);
        }

        #region Serialization

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="archive">The structured deserialization archive.</param>
        /// <remarks>
        ///     Used while deserializing a document.
        /// </remarks>
        [Description("Constructor.")]
        protected JALTELINBallMill(StructuredDeserializationArchive archive)
            : base(archive) { }



        /// <summary>
        ///     Serializes the object info part for the element.
        /// </summary>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            archive.WriteVersion(
                1/* major */,
                0/* minor */,
                0/* release */,
                1/* build */);
        }

        /// <summary>
        ///     Deserializes the object info part for the element.
        /// </summary>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            archive.ReadVersion(
                1/* major */,
                0/* minor */,
                0/* release */,
                1/* build */);
            // Runs after the version is read, so a loaded mill goes through the same
            // AssignPaternity step that OnAddToDiagram gives a newly placed one.
            AssignPaternity();
        }
        #endregion
        #region ----public methods----
        /// <summary>
        /// This is used to clone the object, used for aggregation and composition.
        /// This is an Internal method and should not be used externally.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #endregion


        protected override void DrawShape(IRenderEngine engine)
        {
            base.DrawShape(engine);
        }
        protected override void OnAddToDiagram(IxdaLio.DrariRix.Document document)
        {
            base.OnAddToDiagram(document);

            // The instance check stops a second add when the same object is placed again. The name
            // check covers a loaded document, where outputA is a new object but a point named
            // Oversize may already be in the collection.
            if (!ConnectionPoints.Contains(outputA) && !ConnectionPoints.Contains("Oversize"))
                ConnectionPoints.Add(outputA);
            AssignPaternity();
            // Set after the base call and after Oversize is added. PositionConnectionPoints then
            // works against the 3.05 m by 3.0 m bounds, and ColorAllConnectionPoints sees the full
            // set of points.
            Size = new IxdaLio.DrariRix.Geometry2D.Size2D(new MeasurementUnit(3.05, MeasurementUnitType.Meter), new MeasurementUnit(3.0, MeasurementUnitType.Meter));
            this.PositionConnectionPoints();
            this.ColorAllConnectionPoints();
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleRight;
           
           
        }

        /// <summary>
        /// Does nothing unless an Inlet point exists, so the Outlet branch depends on Inlet too.
        /// Oversize is not placed here and keeps the Right position it was given at construction.
        /// For a 3.05 m wide box, X is -(3.05 × 0.0) = 0 and Y is Top − Top = 0, so each point sits
        /// exactly on its container-centred position.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            

            if ( this.ConnectionPoints.Contains("Inlet"))
            {

                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                   
                }
                else
                {
                    Point2D lastPosition;
                    lastPosition = new Point2D();
                    if (ConnectionPoints.Contains("Inlet"))
                    {
                        lastPosition.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0;
                        lastPosition.Y = this.BoundingRectangle.Top - this.BoundingRectangle.Top;

                        this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.ContainerBottomCentered;
                        this.ConnectionPoints["Inlet"].Offset = (Point2DExtended)(lastPosition);
                    }
                    if (ConnectionPoints.Contains("Outlet"))
                    {

                        lastPosition.X = -(this.BoundingRectangle.Right  - this.BoundingRectangle.Left) * 0.0;
                        lastPosition.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.0;

                        this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.ContainerRightCentered;
                        this.ConnectionPoints["Outlet"].Offset = (Point2DExtended)(lastPosition);
                        // Each positioning pass resets the Outlet product label to this text and
                        // overwrites any earlier value.
                        this.ConnectionPoints["Outlet"].Product = "Ball Mill Product";
                    }
                   
                }
            }
        }

        /// <summary>
        /// Declared without override, so a call made through a JALTELINProcessBase reference does
        /// not reach this method. This method itself only forwards to the base.
        /// </summary>
        public void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
        }
    }
    #endregion
}
