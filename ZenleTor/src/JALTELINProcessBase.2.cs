/*
 * Provides a base diagram element for process units. It gives new elements a one-by-one metric
 * size and adds a version marker after the base data when saving and loading. On double-click it
 * raises any subscribed handler and then opens a modal parameter dialog picked by the element's
 * runtime type. When added to a diagram it makes sure its two connection points are present. Most
 * of its properties re-expose base members with extra attributes, and several setters wrap the
 * base assignment in changing and changed events plus a redraw.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using DorvoTec;
using ZenleTor.Properties;
using System.Drawing.Design;
using ValleDex;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

using System.Xml;

namespace ZenleTor
{
    [CustomElementTypeAttribute("JALTELINProcessBase", "Sam Taylor", "JALTELIN Library")]
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    public class JALTELINProcessBase : PFDLibProcessUnitBase
    {
        #region Serialization & Cloning
        /// <summary>
        /// Used when loading from an archive; this class reads its own version marker in
        /// DeserializeObjectInfo, so the constructor only forwards the archive to the base.
        /// </summary>
        [Description("Constructor.")]
        protected JALTELINProcessBase(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }
        public JALTELINProcessBase() : base()
        {            
            // Both sides are one metric unit, so a freshly created element starts as a unit square
            // rather than with the base default size.
            base.Size=new Size2D(new MeasurementUnit(1,MeasurementUnitType.Metric),new MeasurementUnit(1,MeasurementUnitType.Metric));
        }
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // Written after the base data; the ReadVersion call below must use the same four
            // numbers in the same position, so change both together.
            archive.WriteVersion(2, 0, 0, 8);
        }
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // Reads the marker at the point where SerializeObjectInfo wrote it, straight after the
            // base part.
            archive.ReadVersion(2, 0, 0, 8);
        }
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // Nothing is added here because this class keeps no fields of its own to copy.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #endregion

        protected override void OnDoubleClick(DiagramMouseEventArgs e)
        {
            // When events cannot be raised, neither the handler nor any dialog runs.
            if (CanRaiseEvents())
            {
                // The handler is stored under the "DoubleClick" key; the "as" cast gives null if
                // none is stored, and then nothing is invoked.
                DiagramMouseEventHandler handler = Events["DoubleClick"] as DiagramMouseEventHandler;
                if (handler != null) handler(this, e);

                // The type checks run in order and the first match wins, so a class that derives
                // from one tested earlier gets that earlier dialog.
                if (this is JALTELINBananaScreenSingleImage1)
                {
                    // The dialog gets this element and the number 1, while the double-image branch
                    // below passes 2.
                    JALTELINBananaScreenModelParameters smodelparameter = new JALTELINBananaScreenModelParameters(this, 1);
                    // ShowDialog blocks until the user dismisses the form, and only then is its
                    // result checked.
                    smodelparameter.ShowDialog();
                    if (smodelparameter.DialogResult == DialogResult.OK)
                    {
                        smodelparameter.Close();
                    }
                }
                else if (this is JALTELINBananaScreenDoubleImage1)
                {
                    JALTELINBananaScreenModelParameters smodelparameter = new JALTELINBananaScreenModelParameters(this, 2);
                    smodelparameter.ShowDialog();
                    if (smodelparameter.DialogResult == DialogResult.OK)
                    {
                        smodelparameter.Close();
                    }
                }
                else if(this is JALTELINCrusherConeImage1)
                {
                    JALTELINConeCrusherParameters smodelparameter = new JALTELINConeCrusherParameters(this);
                    smodelparameter.ShowDialog();
                    if (smodelparameter.DialogResult == DialogResult.OK)
                    {
                        smodelparameter.Close();
                    }
                }
                else if (this is IFLSFeederStockpile)
                {
                    // Stockpile feeders open a feed definition form that receives this element.
                    JALTELINFeedDefinition smodelparameter = new JALTELINFeedDefinition(this);
                    smodelparameter.ShowDialog();
                    if (smodelparameter.DialogResult == DialogResult.OK)
                    {
                        smodelparameter.Close();
                    }
                }
                else
                {
                    // Every other type falls through to a generic parameter form, which, unlike
                    // the branches above, is not given the element.
                    JALTELINModelParameterForm modelParameterForm = new JALTELINModelParameterForm();
                    modelParameterForm.ShowDialog();
                    if (modelParameterForm.DialogResult == DialogResult.OK)
                    {
                        modelParameterForm.Close();
                    }
                }
            }
        }
        #region INonrecallableObject & IBaseObject
        [Browsable(false)]
        public override string Description
        {
            get
            {
                return "JALTELINProcessBase";
            }
        }
        #endregion
        #region Initialization
        protected override void OnAddToDiagram(Document document)
        {
            // The Contains checks stop the same point from being added twice if the element is
            // added to a diagram again; both points are in place before the base call runs.
            if (!ConnectionPoints.Contains(input1)) ConnectionPoints.Add(input1);
            if (!ConnectionPoints.Contains(output1)) ConnectionPoints.Add(output1);
            base.OnAddToDiagram(document);
        }
        #endregion
        //----------------------------------------------------------------------------------
        #region Control Properties
        string modelparameters = "Model Parameters";
        /// <summary>
        /// XmlIgnore keeps the property out of XML serialization, and the Editor attribute has the
        /// property grid edit it with FLSUIModelParameterEventEditor.
        /// </summary>
        [Category("Calculation")]
        [Description("Edit parameters.")]
        [Hookable(true)]
        [InvalidateOnChanged(true)]
        [MergableProperty(false)]
        [CycadJALTELINElement]
        [Editor(typeof(FLSUIModelParameterEventEditor), typeof(UITypeEditor))]
        [System.Xml.Serialization.XmlIgnore]
        public string ModelParameters
        {
            get { return modelparameters; }
            set
            {
                // Unlike the properties below, this setter raises no change events and does not
                // invalidate.
                modelparameters = value;
            }
        }
        #endregion
        //----------------------------------------------------------------------------------
        #region Drawing Engine
        protected override void DrawShape(IRenderEngine engine)
        {
            // The style is set first so that everything the base class draws uses this element's
            // Style.
            engine.Graphics.SetStyle(Style);
            base.DrawShape(engine);
        }
        
        #endregion
        #region Scripting
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            // Adds nothing to the base XML output for the unit.
            base.XmlProcessUnit(node, doc);
        }
        #endregion
        //----------------------------------------------------------------------------------
        #region Equipment Data Properties
        [CycadElement]
        [Description("Sets the values for the Connection Points.")]
        [CycadJALTELINElement]
        [InvalidateOnChanged(true)]
        public ConnectionPointCollection ConnectionPoints
        {
            get { return base.ConnectionPoints; }
        }
        #endregion
        #region Process Unit Properties

        
        [Category("Process Unit")]
        [Description("The equipment number or tag.")]
        [CycadJALTELINElement]
        public EquipmentTagAndPosition EquipmentTagAndPosition
        {
            get
            {
                // Every read copies the tag from the combined value into base.EquipmentTag, so a
                // read also updates that field.
                base.EquipmentTag = base.EquipmentTagAndPosition.EquipmentTag;
                return base.EquipmentTagAndPosition;
            }
            set
            {
                // The events use the name "EquipmentTag", not the property's own name, so
                // listeners must match that string.
                RaisePropertyChangingEvent("EquipmentTag");
                base.EquipmentTagAndPosition = value;
                Invalidate();
                RaisePropertyChangedEvent("EquipmentTag");
            }
        }
        [Category("Process Unit")]
        [Description("The equipment number or tag.")]
        [CycadJALTELINElement]
        public EquipmentDescriptionAndType EquipmentDescriptionAndType
        {
            get
            {
                return base.EquipmentDescriptionAndType;
            }
            set
            {
                // This setter raises the changing event and then the changed event, and it does
                // not check whether the value differs.
                RaisePropertyChangingEvent("EquipmentDescriptionAndType");
                base.EquipmentDescriptionAndType = value;
                Invalidate();
                RaisePropertyChangedEvent("EquipmentDescriptionAndType");
            }
        }
        #endregion
        #region Picture Properties
        [Category("Appearance")]
        [Description("Text description that is drawn when the unit is drawn as a block.")]
        [InvalidateOnChanged(true)]
        [CycadJALTELINElement]

        public string Text
        {
            get { return base.Text; }
            set
            {
                // If the value is unchanged, nothing happens: no events fire and there is no
                // redraw.
                if (base.Text != value)
                {
                    RaisePropertyChangingEvent("Text");
                    base.Text = value;
                    Invalidate();
                    RaisePropertyChangedEvent("Text");
                }
            }
        }

        [Category("Appearance")]
        [Description("Draw the unit as standard, a block, or image.")]
        [InvalidateOnChanged(true)]
        [CycadJALTELINElement]
        public eDrawingSelection DrawingSelection
        {
            get { return base.DrawingSelection; }
            set
            {
                if (base.DrawingSelection != value)
                {
                    // The event name has a space in it ("Drawing Selection") and so differs from
                    // the property name.
                    RaisePropertyChangingEvent("Drawing Selection");
                    base.DrawingSelection = value;
                    Invalidate();
                    RaisePropertyChangedEvent("Drawing Selection");
                }
            }
        }
        [Category("Appearance")]
        [Description("Draw the unit as a block. Used when the drawing type is a Block Flow Diagram")]
        [InvalidateOnChanged(true)]
        [CycadJALTELINElement]
        public ImageDescriptor Image
        {
            // Reads and writes go through the base picture object rather than a field of this
            // class.
            get { return base.ElePicture.Image; }
            set
            {
                // The casts to object make this a reference comparison, so an equal but different
                // descriptor is still assigned; this setter fires no events and does not
                // invalidate.
                if ((object)base.ElePicture.Image != (object)value)
                {
                    base.ElePicture.Image = value;
                }
            }
        }
        [Category("Appearance")]
        [Description("Set the layer to which this drawing element belongs.")]
        [InvalidateOnChanged(true)]
        [CycadJALTELINElement]
        public ElementLayerCollection Layers
        {
            // Read-only: layers are changed through the returned collection.
            get { return base.Layers; }
        }
        [Category("Appearance")]
        [Description("Size")]
        [InvalidateOnChanged(true)]
        [CycadJALTELINElement]
        public Size2D Size
        {
            get { return base.Size; }
            set
            {
                if (base.Size != value)
                {
                    // The events are named "Element Size", which is not the property name.
                    RaisePropertyChangingEvent("Element Size");
                    base.Size = value;
                    Invalidate();
                    RaisePropertyChangedEvent("Element Size");
                }
            }
        }
        [Category("Appearance")]
        [Description("Transparency")]
        [InvalidateOnChanged(true)]
        [CycadJALTELINElement]
        public float Transparency
        {
            // Transparency maps directly onto the base Opacity value; there is no conversion.
            get { return base.Opacity; }
            set
            {
                // Float values are compared exactly, so only a bit-for-bit equal value skips the
                // update.
                if (base.Opacity != value)
                {
                    // The events use the base name "Opacity" rather than "Transparency", so
                    // listeners must subscribe to that name.
                    RaisePropertyChangingEvent("Opacity");
                    base.Opacity = value;
                    ImageDescriptor image = base.ElePicture.Image;
                    Invalidate();
                    RaisePropertyChangedEvent("Opacity");
                }
            }
        }

        #endregion
    }
}
