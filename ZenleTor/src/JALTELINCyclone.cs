/*
 * Defines a concrete cyclone diagram element on top of JALTELINCycloneBase. It supplies the
 * display names and equipment code, a 3.5 by 3.0 metre footprint, and a picture loaded through
 * ImageProvider.GetInstance. Serialization calls the base first and then adds this class's own
 * version stamp, so each layer's data lands in the archive in base-to-derived order. Drawing and
 * XML output mostly defer to the base.
 */
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using DorneNor.ImageProvider;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

using ValleDex;

namespace ZenleTor
{
    [CustomElementTypeAttribute("JALTELIN Cyclone", "Robin", "JALTELIN Library")]
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    public class JALTELINCyclone : JALTELINCycloneBase
    {
        private ImageProvider _imageProvider;

        #region Properties

        #region Browsable(false)

        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return "Krebs Cyclone";
            }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Kreb's Cyclone";
            }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "CYC";
            }
        }
        #endregion

        #endregion
        public JALTELINCyclone()
            : base()
        {
            // Size is set before the picture so the BoundingRectangle read when the picture is
            // built reflects the 3.5 by 3.0 distance-unit footprint.
            base.Size = new IxdaLio.DrariRix.Geometry2D.Size2D(new IxdaLio.DrariRix.Measurement.MeasurementUnit(3.5, MeasurementUnitType.Meter), new IxdaLio.DrariRix.Measurement.MeasurementUnit(3.0, MeasurementUnitType.Meter));
            // The default view is PFD, so the image branch in DrawShape is skipped until
            // DrawingSelection is changed to Standard.
            base.DrawingSelection = eDrawingSelection.PFD;
            _imageProvider = ImageProvider.GetInstance;
            System.Drawing.Image image = _imageProvider.GetImage("JALTELIN_Cyclone.png");
            base.ElePicture = new IxdaLio.DrariRix.Geometry2D.Picture(new ImageDescriptor(image), base.BoundingRectangle, 1.0f);
        }

        #region Serialization
        [Description("Constructor.")]
        protected JALTELINCyclone(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // This stamp is written after all base data, so DeserializeObjectInfo must read it at
            // the same point and with the same version.
            archive.WriteVersion(1, 0, 0, 1);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // Reading the stamp keeps the archive position aligned with what SerializeObjectInfo
            // wrote, before AssignPaternity runs.
            int objectVersion = archive.ReadVersion(1, 0, 0, 1);
            // Runs only after the base classes have restored their data, so all loaded parts exist
            // when they are linked to this element.
            AssignPaternity();
        }
        #endregion Serialization

        #region Protected Methods
        /// <summary>
        /// Only delegates. JALTELINCycloneBase's override is what deep-copies the partition curves
        /// and cyclone parameters into another cyclone.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            // In the Standard view the image is drawn first and the base shape after it. Other
            // views get only the base drawing.
            if (DrawingSelection == eDrawingSelection.Standard)
                DrawImage(engine);
            base.DrawShape(engine);
        }
        #endregion
        #region XML Output
        public void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            // Only delegates; the base adds the cyclone parameters to the node.
            base.XmlProcessUnit(node, doc);
        }
        #endregion
    }
}
