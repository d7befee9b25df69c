/*
 * Defines a SAG mill diagram element built on JALTELINMillBase, drawn from a bitmap and given a
 * right-side "Pebbles" connection point. The constructor sizes the element and loads its picture.
 * OnAddToDiagram then edits the connection point list, resizes the element and calls
 * PositionConnectionPoints, which places the inlet and product points with zero offsets.
 * Serialization adds only a version stamp after the base data, and the element keeps no data of
 * its own beyond its image provider and the pebbles point.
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

namespace ZenleTor
{
    [CustomElementType("JALTELIN SAG Mill", "Robin Hale", "JALTELIN Library")]
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    public class FLSSAGMill : JALTELINMillBase
    {
        #region Private variables
        private ImageProvider _imageProvider;
        #endregion

        #region Public Properties
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return ("SAG Mill"); }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return ("SAG Mill"); }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get { return ("MSG"); }
        }
        #endregion

        /// <summary>
        /// Each instance creates its own point, but it only joins ConnectionPoints in
        /// OnAddToDiagram, and only when no point named "Pebbles" is already present.
        /// </summary>
        public ConnectionPoint outputA = new ConnectionPoint(ConnectionPointType.BidirectionalTransferConnection, ElementPointPositionType.Right, "Pebbles");
        #region Constructor
        public FLSSAGMill() : base()
        {
            // Size is set before BoundingRectangle is read below, so the picture covers 3.5 m by
            // 3.0 m; OnAddToDiagram later narrows the width to 3.05 m.
            Size = new Size2D(new MeasurementUnit(3.5, MeasurementUnitType.Meter), new MeasurementUnit(3.0, MeasurementUnitType.Meter));
            DrawingSelection = eDrawingSelection.Both;

            _imageProvider = ImageProvider.GetInstance;
            Image image = _imageProvider.GetImage("JALTELIN_SAGMill.png");
            ElePicture = new Picture(new ImageDescriptor(image), this.BoundingRectangle, 1F);
        }
        #endregion

        #region Serialization methods
        [Description("Constructor.")]
        protected FLSSAGMill(StructuredDeserializationArchive archive) : base(archive)
        {
        }
        #endregion

        #region Serialization methods
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            archive.WriteVersion(1, 0, 0, 1);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            archive.ReadVersion(1, 0, 0, 1);
            this.AssignPaternity();
        }
        #endregion

        #region Copy methods
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #endregion

        #region Drawing methods
        protected override void DrawShape(IRenderEngine engine)
        {
            // Only the Standard selection paints the bitmap here; the constructor's Both
            // selection, like any other value, goes straight to base.DrawShape.
            if (DrawingSelection == eDrawingSelection.Standard)
                DrawImage(engine);
            base.DrawShape(engine);
        }
        #endregion // Drawing

        #region Event Handling
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            // The two checks skip the add when this same object is already listed and also when a
            // different point named "Pebbles" exists, so that name is never added twice.
            if (!(this.ConnectionPoints.Contains(this.outputA)))
            {
                if (!(this.ConnectionPoints.Contains("Pebbles")))
                    this.ConnectionPoints.Add(this.outputA);
            }

            // The rename must come before PositionConnectionPoints below: afterwards no "Outlet"
            // remains, so the "Product" branch places that point at BottomRight instead of Right.
            RemoveConnectionPointName("Recirculating Load");
            ReplaceConnectionPointName("Outlet", "Product");

            AssignPaternity();

            Size = new Size2D(new MeasurementUnit(3.05, MeasurementUnitType.Meter), new MeasurementUnit(3.0, MeasurementUnitType.Meter));

            this.PositionConnectionPoints();
            this.ColorAllConnectionPoints();
            this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.TopCenter;
        }

        protected override void PositionConnectionPoints()
        {
            // Nothing is positioned unless an "Inlet" point exists, and with DrawAsBlock set the
            // base block layout replaces the custom placement.
            if (this.ConnectionPoints.Contains("Inlet"))
            {
                if (DrawAsBlock)
                {
                    base.PositionConnectionPointsDrawAsABlock();
                    return;
                }
                Point2D newPoint = new Point2D();
                if (this.ConnectionPoints.Contains("Inlet"))
                {
                    // Every offset here evaluates to zero, e.g. -(Right - Left) * 0 = 0 and (Top -
                    // Top) * 1 = 0, so each point sits exactly on the anchor named by its
                    // PositionType; the single newPoint is reassigned before each cast.
                    newPoint.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0;
                    newPoint.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Top) * 1;
                    this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Left;
                    this.ConnectionPoints["Inlet"].Offset = (Point2DExtended)(newPoint);
                }

                if (this.ConnectionPoints.Contains("Outlet"))
                {
                    newPoint.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0;
                    newPoint.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0;
                    this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Right;
                    this.ConnectionPoints["Outlet"].Offset = (Point2DExtended)(newPoint);
                    // The Outlet and Product branches set the same product label, so the point
                    // carries it whether or not the rename has run yet.
                    this.ConnectionPoints["Outlet"].Product = "SAG Mill Product";
                }
                if (this.ConnectionPoints.Contains("Product"))
                {
                    newPoint.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0;
                    newPoint.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0;
                    this.ConnectionPoints["Product"].PositionType = ElementPointPositionType.BottomRight;
                    this.ConnectionPoints["Product"].Offset = (Point2DExtended)(newPoint);
                    this.ConnectionPoints["Product"].Product = "SAG Mill Product";
                }
            }
        }
        /// <summary>
        /// Forwards unchanged to the base implementation and adds no SAG-specific XML.
        /// </summary>
        public  void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
        }


            #endregion //Event Handling

        }
}
