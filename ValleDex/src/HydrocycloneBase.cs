/*
 * Models a hydrocyclone process unit on top of a partition-curve base. It holds cyclone
 * parameters, the calculation model, and the underflow and overflow percent-solids and ratio
 * values, and it raises changing/changed events around each property assignment. Archive
 * serialization writes these fields in a fixed order and reads them back in that order, skipping
 * fields that older versions lack. XML export appends the values to the unit's ParameterList, and
 * XML results import reads d50C and recirculating load back in. A property-grid editor picks an
 * edit form based on the current model.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Globalization;

using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using DorvoTec;

namespace ValleDex
{
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class HydrocycloneBase : PartitionCurveBase, IHydrocyclone, IXmlProcessUnitResults
    {
        /// <summary>
        /// Each field starts with its own new instance. All six are written by SerializeObjectInfo,
        /// re-read by DeserializeObjectInfo, replaced with Clone() results in CloneInternals, and
        /// exported by XmlProcessUnit.
        /// </summary>
        private CycloneParameters cycloneParameters = new CycloneParameters();
        /// <summary>
        /// Assigning this field directly, as the deserializer does, bypasses the CycloneModel
        /// setter, so no events fire and Parameters is not rewritten.
        /// </summary>
        private eHydrocycloneModel hydrocycloneModel = eHydrocycloneModel.Avila;
        private ValueAndPercentage pcUnderSolids = new ValueAndPercentage();
        private ValueAndPercentage underflowRatio = new ValueAndPercentage();
        private ValueAndPercentage pcOverSolids = new ValueAndPercentage();
        private ValueAndPercentage overflowRatio = new ValueAndPercentage();

        public HydrocycloneBase()
        {
        }

        /// <summary>
        /// C# runs the field initializers above before this call reaches the base constructor.
        /// </summary>
        [Description("Constructor.")]
        protected HydrocycloneBase(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // The write order below is the format: DeserializeObjectInfo reads the same sequence,
            // and its version checks assume later fields were appended at the end.
            archive.WriteVersion(2, 0, 0, 11);


            archive.WriteObject(cycloneParameters);
            archive.WriteObject(pcUnderSolids);
            // The enum is written as an int; the reader narrows it through short before casting
            // back.
            archive.Write((int)hydrocycloneModel);
            archive.WriteObject(underflowRatio);
            archive.WriteObject(pcOverSolids);
            archive.WriteObject(overflowRatio);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // The returned version is compared with DottedVersion.BuildVersion values to decide
            // which trailing fields the archive contains.
            int version = archive.ReadVersion(2, 0, 0, 11);


            cycloneParameters = archive.ReadObject() as CycloneParameters;
            pcUnderSolids = archive.ReadObject() as ValueAndPercentage;
            hydrocycloneModel = (eHydrocycloneModel)(short)archive.ReadInt32();

            if (version > DottedVersion.BuildVersion(2, 0, 0, 8))
            {
                underflowRatio = archive.ReadObject() as ValueAndPercentage;
            }

            if (version > DottedVersion.BuildVersion(2, 0, 0, 10))
            {
                pcOverSolids = archive.ReadObject() as ValueAndPercentage;
                overflowRatio = archive.ReadObject() as ValueAndPercentage;
            }
        }

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // Base members are handled first. After that, each reference field of the copy is set
            // to the result of Clone(). The model goes through CycloneModel, so events and a
            // Parameters rewrite happen on the copy only when its current model differs.
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // The base clone may produce a different type; only a HydrocycloneBase receives its
            // own copy of the cyclone parameters, model and ratio and solids values.
            if (shallowCopy is HydrocycloneBase == false)
                return;


            (shallowCopy as HydrocycloneBase).cycloneParameters = (CycloneParameters)cycloneParameters.Clone();
            (shallowCopy as HydrocycloneBase).CycloneModel = hydrocycloneModel;
            (shallowCopy as HydrocycloneBase).pcUnderSolids = (ValueAndPercentage)pcUnderSolids.Clone();
            (shallowCopy as HydrocycloneBase).underflowRatio = (ValueAndPercentage)underflowRatio.Clone();
            (shallowCopy as HydrocycloneBase).pcOverSolids = (ValueAndPercentage)pcOverSolids.Clone();
            (shallowCopy as HydrocycloneBase).overflowRatio = (ValueAndPercentage)overflowRatio.Clone();
        }

        /// <summary>
        /// Reads through to the base's PartitionCurvesIndividual; the setter discards any assigned
        /// list.
        /// </summary>
        public ArrayList PartitionCurves
        {
            get { return this.PartitionCurvesIndividual; }
            set { }
        }

        #region Properties

        #region Calculation
        /// <summary>
        /// Redeclares the base Parameters so this type's attributes apply, chiefly the editor that
        /// opens a model-specific form. XmlIgnore keeps it out of XML serialization, and getter and
        /// setter still use the base value.
        /// </summary>
        [XmlIgnore()]
        [Category("Calculation"), Description("Edit parameters."), Hookable(true), InvalidateOnChanged(true), MergableProperty(false), CycadElement(), Editor(typeof(UIHydrocycloneParameterEventEditor), typeof(UITypeEditor))]
        public new string Parameters { get => base.Parameters; set => base.Parameters = value; }

        [Category("Calculation"), Description("Choose the model type for the calculation of the hydrocyclone."), CycadElement]
        public eHydrocycloneModel CycloneModel
        {
            get { return hydrocycloneModel; }
            set
            {
                // Events fire only on an actual change, under the name "HydrocycloneModel" rather
                // than the property name. After the changed event, Parameters becomes the model
                // name plus " Parameters", for example "Avila Parameters".
                if (hydrocycloneModel != value)
                {
                    RaisePropertyChangingEvent("HydrocycloneModel");
                    hydrocycloneModel = value;
                    base.RaisePropertyChangedEvent("HydrocycloneModel");
                    this.Parameters = hydrocycloneModel.ToString() + " Parameters";
                }
            }

        }

        [Category("Calculation"), Description("The volumetric proportion of the feed that reports to the underflow."), CycadElement]
        public ValueAndPercentage UnderflowRatio
        {
            get { return underflowRatio; }
            set
            {
                // Follows the same pattern as the other setters: nothing is raised unless the new
                // value differs by !=, and the changing event precedes the assignment.
                if (underflowRatio != value)
                {
                    RaisePropertyChangingEvent("UnderflowRatio");
                    underflowRatio = value;
                    RaisePropertyChangedEvent("UnderflowRatio");
                }
            }
        }

        [Category("Calculation"), Description("The mass proportion of solids in the underflow to overflow. Same as the recirculating load in closed circuit milling."), CycadElement]
        public ValueAndPercentage OverflowRatio
        {
            get { return overflowRatio; }
            set
            {
                // OverflowRatio.Percentage is also what XmlProcessUnitResults fills from a
                // "Recirculating Load" entry.
                if (overflowRatio != value)
                {
                    RaisePropertyChangingEvent("OverflowRatio");
                    overflowRatio = value;
                    RaisePropertyChangedEvent("OverflowRatio");
                }
            }
        }

        [Description("The percentage solids in the hydrocyclone underflow."), Category("Calculation"), CycadElement]
        public ValueAndPercentage UnderflowPercentSolids
        {
            get { return pcUnderSolids; }
            set
            {
                if (pcUnderSolids != value)
                {
                    RaisePropertyChangingEvent("UnderflowPercentSolids");
                    pcUnderSolids = value;
                    RaisePropertyChangedEvent("UnderflowPercentSolids");
                }
            }
        }

        [Description("The percentage solids in the hydrocyclone overflow. If this is non-zero, it is used preferentially."), Category("Calculation"), CycadElement]
        public ValueAndPercentage OverflowPercentSolids
        {
            get { return pcOverSolids; }
            set
            {
                if (pcOverSolids != value)
                {
                    RaisePropertyChangingEvent("OverflowPercentSolids");
                    pcOverSolids = value;
                    RaisePropertyChangedEvent("OverflowPercentSolids");
                }
            }
        }

        public CycloneParameters CycloneParameters
        {
            get { return cycloneParameters; }
            set
            {
                if (cycloneParameters != value)
                {
                    // Unlike the setters above, this one passes true as a second argument to both
                    // event calls.
                    RaisePropertyChangingEvent("CycloneParameters", true);
                    cycloneParameters = value;
                    RaisePropertyChangedEvent("CycloneParameters", true);
                }
            }
        }

        /// <summary>
        /// Hidden from the property grid, but assignments still raise events.
        /// </summary>
        [Browsable(false)]
        public override Shaftwork ShaftWork
        {
            get { return base.ShaftWork; }
            set
            {
                if (base.ShaftWork != value)
                {
                    RaisePropertyChangingEvent("ShaftWork");
                    base.ShaftWork = value;
                    RaisePropertyChangedEvent("ShaftWork");
                }
            }
        }

        [Browsable(false)]
        public override EvaporationRateAndUnit EvaporationRate
        {
            get => base.EvaporationRate;
            set
            {
                // Unlike the other overrides, a changed value is stored without raising
                // changing/changed events.
                if (base.EvaporationRate != value)
                    base.EvaporationRate = value;
            }
        }

        [Browsable(false)]
        public override VolumeAndUnit Volume
        {
            get { return base.Volume; }
            set
            {
                if (base.Volume != value)
                {
                    // Hidden from the grid; events carry the extra true argument, as with
                    // CycloneParameters.
                    RaisePropertyChangingEvent("Volume", true);
                    base.Volume = value;
                    RaisePropertyChangedEvent("Volume", true);
                }
            }
        }
        #endregion

        #endregion

        #region Elements

        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            // The base writes its part first. The ParameterList looked up next must then exist
            // under node, because its result feeds both cycloneParameters.XmlParameters and the
            // appends below.
            base.XmlProcessUnit(node, doc);

            XmlNode nodeQ = node.SelectSingleNode("ParameterList");
            cycloneParameters.XmlParameters(nodeQ);
            XmlElement aRootQTmp = nodeQ as XmlElement;

            // Five entries are appended after the cyclone parameters. Each ratio and solids value
            // is written as its Percentage text and Unit, and the model name is written with an
            // empty unit.
            CycadXml xml = new CycadXml();
            xml.AppendXmlParameterNode(aRootQTmp, "Overflow Percent Solids", pcOverSolids.Percentage, pcOverSolids.Unit);
            xml.AppendXmlParameterNode(aRootQTmp, "Overflow Ratio", OverflowRatio.Percentage, OverflowRatio.Unit);
            xml.AppendXmlParameterNode(aRootQTmp, "Underflow Percent Solids", pcUnderSolids.Percentage, pcUnderSolids.Unit);
            xml.AppendXmlParameterNode(aRootQTmp, "Underflow Ratio", underflowRatio.Percentage, underflowRatio.Unit);
            xml.AppendXmlParameterNode(aRootQTmp, "Hydrocyclone Model", hydrocycloneModel.ToString(), "");
        }

        // does not create new nodes
        public void XmlProcessUnitResults(XmlNode nodeI)
        {
            // A node without a ParameterList leaves the unit unchanged, and children lacking a
            // Name node are skipped. Only the names "d50C" and "Recirculating Load" are acted on.
            XmlNode nodeQ = nodeI.SelectSingleNode("ParameterList");
            if (nodeQ != null)
            {
                XmlNodeList nodeListQ = nodeQ.ChildNodes;

                if (nodeListQ != null)
                {
                    for (int ii = 0; ii < nodeListQ.Count; ii++)
                    {
                        XmlNode nodeFormula = nodeListQ.Item(ii);
                        XmlNode nodeName = nodeFormula.SelectSingleNode("Name");
                        XmlNode nodeValue = nodeFormula.SelectSingleNode("Value");
                        XmlNode nodeUnit = nodeFormula.SelectSingleNode("Unit");
                        if (nodeName != null)
                        {
                            if (nodeName.InnerText == "d50C")
                            {

                                // double.Parse reads dot-decimal text and throws on a missing
                                // Value node or on malformed text; a missing Unit node makes the
                                // next line throw.
                                double value = double.Parse(nodeValue.InnerText, CultureInfo.InvariantCulture);
                                // The parsed number is stored as text with at most two decimals in
                                // the current culture, so 74.126 becomes "74.13" and 75.0 becomes
                                // "75".
                                cycloneParameters.D50C.Length = value.ToString("0.##");
                                cycloneParameters.D50C.Unit = nodeUnit.InnerText;
                            }

                            if (nodeName.InnerText == "Recirculating Load")
                            {

                                double value = double.Parse(nodeValue.InnerText, CultureInfo.InvariantCulture);
                                // Writes into the existing OverflowRatio object's Percentage, so
                                // the OverflowRatio setter and its events are not involved; the
                                // Unit is left as it was.
                                OverflowRatio.Percentage = value.ToString("0.##");
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Overwritten Members
        /// <summary>
        /// Adds nothing to the base behaviour.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
        }
        #endregion

        public string Tops
        {
            // Returns the name of the connection point keyed "Overflow".
            get { return this.ConnectionPoints["Overflow"].Name; }
        }
    }

    /// <summary>
    /// Property-grid editor for HydrocycloneBase.Parameters. It opens a different dialog for each
    /// model, and the dialog edits the unit directly.
    /// </summary>
    public class UIHydrocycloneParameterEventEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Offers a modal editor only when the grid supplies an instance; otherwise the grid
            // shows no edit button.
            if (context != null && context.Instance != null)
                return UITypeEditorEditStyle.Modal;

            return UITypeEditorEditStyle.None;
        }

        [RefreshProperties(RefreshProperties.All)]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Routing depends on CycloneModel: constant and StandardCyclone open
            // PartitionCurveForm, Constant_Overflow opens SeparationsForm,
            // ConstantPhaseSegregation opens PhaseSeparationForm, and PC_Product_Size opens
            // PartitionCurveProductSizeForm. Any other model opens nothing.
            object instance = context.Instance;

            if (instance is HydrocycloneBase)
            {
                if (((HydrocycloneBase)instance).CycloneModel == eHydrocycloneModel.constant || ((HydrocycloneBase)instance).CycloneModel == eHydrocycloneModel.StandardCyclone)
                {
                    PartitionCurveForm pcForm = new PartitionCurveForm(instance);
                    // Each form is constructed with the instance itself, and the dialog result
                    // here leads to no further action.
                    if (pcForm.ShowDialog() == DialogResult.OK)
                    {

                    }
                }
                else if (((HydrocycloneBase)instance).CycloneModel == eHydrocycloneModel.Constant_Overflow)
                {
                    SeparationsForm sepForm = new SeparationsForm(instance);
                    sepForm.ShowDialog();
                    // On OK the edited separations list is copied onto the instance through
                    // ISeparator before the form is closed.
                    if (sepForm.DialogResult == DialogResult.OK)
                    {
                        ((ISeparator)instance).SeparationsList = sepForm.SeparationsList;
                        sepForm.Close();
                    }
                }
                else if (((HydrocycloneBase)instance).CycloneModel == eHydrocycloneModel.ConstantPhaseSegregation)
                {
                    // The phase form's header text comes from the instance's GetTops.
                    string header = ((HydrocycloneBase)instance).GetTops();
                    PhaseSeparationForm phase = new PhaseSeparationForm(instance, header);
                    phase.ShowDialog();
                    // On OK the edited phase list is assigned through IPhaseSeparator.
                    if (phase.DialogResult == DialogResult.OK)
                    {
                        ((IPhaseSeparator)instance).PhaseSeparationsList = phase.PhaseSeparationsList;
                        phase.Close();
                    }
                }
                else if (((HydrocycloneBase)instance).CycloneModel == eHydrocycloneModel.PC_Product_Size)
                {

                    PartitionCurveProductSizeForm pcForm = new PartitionCurveProductSizeForm(instance);
                    pcForm.ShowDialog();
                    if (pcForm.DialogResult == DialogResult.OK)
                    {
                        pcForm.Close();
                    }
                }
            }

            // The incoming value is returned unchanged, so edits reach the unit only through the
            // forms and the copied lists. RefreshProperties.All makes the grid re-read every
            // property afterwards.
            return value;

        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            // Returning true makes the grid call PaintValue to draw a thumbnail beside the value.
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            // The bitmap is loaded from a manifest resource located relative to
            // UIParameterEventEditor's namespace and drawn stretched across e.Bounds.
            Image img = new Bitmap(typeof(UIParameterEventEditor), "Resources.Images.Parameters.bmp");
            Rectangle rect = new Rectangle();
            rect.Height = e.Bounds.Height;
            rect.Width = e.Bounds.Height;

            e.Graphics.DrawImage(img, e.Bounds);
        }

    }
}
