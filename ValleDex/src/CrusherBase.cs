/*
 * Models a crusher process unit that holds gradation curves, a breakage and selection list and a
 * chosen crusher model. The three are written to a versioned archive in a fixed order, read back
 * in that order with fallbacks for older layouts, and given to copies through Clone(). Property
 * setters raise change events around assignments, and the XML export writes the model name plus
 * gradation data for the two selection models.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;
using System;
using System.Xml;
using System.Xml.Serialization;

namespace ValleDex
{
    /// <summary>
    /// A crusher with a given product gradation
    /// </summary>
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class CrusherBase : PFDLibProcessUnitBase, IGradationCurves, ICrusher
    {
        #region public data
        /// <summary>
        /// Replaced wholesale by deserialization, cloning and the GradationCurves setter, so other
        /// code should not hold on to this instance.
        /// </summary>
        public GradationCurves gradation = new GradationCurves();

        // breakage values for impact and abrasion crusher model
        public BreakageAndSelectionList breakageList = new BreakageAndSelectionList();

        /// <summary>
        ///  Crusher Modet --> user choose wich model type to use for calculation the crusher
        /// </summary>
        public eCrusherModel crusherModel = eCrusherModel.PowerLaw;

        // user parameter (object type for .NET element, if string, calculation,TCategory,TDescription, TCycadElement 
        string parameters = "Parameters";

        #endregion

        /// <summary>
        /// Forwards to whichever breakage list is current, so it follows replacements made through
        /// BreakageList, deserialization or cloning.
        /// </summary>
        public BreakageAndSelectionFunction BreakageOverall
        {
            get
            {
                return breakageList.BreakageOverall;
            }
        }

        #region XML DATA 
        /// <summary>
        /// Constructor.
        /// </summary>
        public CrusherBase()
        {
            // Set a default size.
            Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Meter), new MeasurementUnit(1, MeasurementUnitType.Meter));
        }

        #region Serialize
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
		protected CrusherBase (StructuredDeserializationArchive archive)
			: base (archive)
		{
		}

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>        
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // The order below (breakage list, gradation, model as Int32) must match
            // DeserializeObjectInfo exactly, since the archive is read back sequentially.
            archive.WriteVersion(2, 0, 0, 13);
            //> 2002.00.00.11
            archive.WriteObject(breakageList);

            archive.WriteObject(gradation);
            //> 2002.00.00.13
            archive.Write((Int32)crusherModel);
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            int version = archive.ReadVersion(2, 0, 0, 13);
            if (version < DottedVersion.BuildVersion(2, 0, 0, 11))
            {
                Int32 count = archive.ReadInt32();
                for (Int32 i = 0; i < count; i++)
                {
                    this.breakageList.BreakageFunctions.Add(archive.ReadObject() as BreakageAndSelectionFunction);                    
                }
                this.breakageList.BreakageOverall = archive.ReadObject() as BreakageAndSelectionFunction;                
            }
            else
            {
                this.breakageList = archive.ReadObject() as BreakageAndSelectionList;
            }

            // Gradation follows the breakage data in both layouts.
            gradation = archive.ReadObject() as GradationCurves;

            if (!(version < DottedVersion.BuildVersion(2, 0, 0, 13)))
                crusherModel = (eCrusherModel)((short)archive.ReadInt32());          
        }
        #endregion
        protected override void CloneInternals(BaseObject shallowCopy,
                                                               bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
            // If the target is not a CrusherBase, only the base class state is copied.
            if (shallowCopy is CrusherBase == false)
                return;

            (shallowCopy as CrusherBase).breakageList = this.breakageList.Clone() as BreakageAndSelectionList;
            (shallowCopy as CrusherBase).crusherModel = this.crusherModel;
            (shallowCopy as CrusherBase).gradation = ((GradationCurves)this.gradation.Clone());

        }
        #endregion
        /// <summary>
        /// BreakageList
        /// </summary>
        [Browsable(false)]
        public BreakageAndSelectionList BreakageList
        {
            get
            {
                if (breakageList != null)
                    return this.breakageList;
                else
                {
                    return null;
                }
            }
            set
            {
                // Assigning the same reference is a no-op and raises no events; otherwise
                // listeners see the changing event before the field changes and the changed event
                // after.
                if (this.breakageList != value)
                {
                    base.RaisePropertyChangingEvent("BreakageList", true);
                    this.breakageList = value;                   
                    base.RaisePropertyChangedEvent("BreakageList", true);
                }
            }
        }

        /// <summary>
        /// GradationCurves
        /// </summary>
        [Browsable(false)]
        public GradationCurves GradationCurves
        {
            get
            {
                if (gradation != null)
                    return gradation;
                else
                    return null;
            }
            set
            {
                if (this.gradation != value)
                {
                    // The event uses the name "Gradation Curves", with a space, rather than the
                    // property name.
                    base.RaisePropertyChangingEvent("Gradation Curves", true);
                    this.gradation = value;                    
                    base.RaisePropertyChangedEvent("Gradation Curves", true);
                }
            }

        }

        #region additional properties

        /// <summary>
        /// XmlIgnore, and not written by SerializeObjectInfo, so the value is neither stored in the
        /// archive nor copied in CloneInternals; it starts as "Parameters".
        /// </summary>
        [XmlIgnore,
        Category("Calculation"),
        Description("Edit parameters."),
        Hookable(true),
        InvalidateOnChanged(true),
        MergableProperty(false),
        CycadElement,
		Editor(typeof(UIPartitionCurveParameterPropertyEventEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string Parameters
        {
            get
            {
                {
                    return parameters;
                }

            }
            set
            {
                // Sets the field without raising change events, unlike the other setters.
                parameters = value;

            }
        }

        /// <summary>
        /// Crusher model type
        /// </summary>
        [Category("Calculation"),
         Description("Choose the model type for the calculation of the crusher."), CycadElement]
        public eCrusherModel Model
        {
            get
            {
                return this.crusherModel;
            }
            set
            {
                // Raises events only on an actual change, using the one-argument overloads rather
                // than the flagged ones used by BreakageList and GradationCurves.
                if (this.crusherModel != value)
                {
                    this.RaisePropertyChangingEvent("Crusher Model");
                    this.crusherModel = value;
                    this.RaisePropertyChangedEvent("Crusher Model");
                }
            }
        } 
        #endregion
        #region changed PropertyEvents

        private void OnModelPropertyChanged()
        {
           
            
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            // Runs after the base has handled the addition to the document.
            ColorAllConnectionPoints();
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            base.DrawShape(engine);
        }

        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);

            CycadXml xmlinfo = new CycadXml();

            // The model name and any gradation data go under the node's ParameterList child.
            XmlNode xmlParaNode = node.SelectSingleNode(("ParameterList"));

            // The enum name is written as the value, for example "PowerLaw".
            xmlinfo.AppendXmlParameterNode(xmlParaNode, "Milling Model", this.crusherModel.ToString(), "");

			// Only Selection and SelectionExtended write gradation data; for them the gradation's
			// own model is first set to match, which changes the stored curves object as a side
			// effect of exporting. Other models write only the model name.
			if (this.crusherModel == eCrusherModel.Selection)
			{
				gradation.GradationModel = eGradationModel.Selection;
				gradation.XmlWriteGradationData((XmlElement)xmlParaNode);
			}
			else if (this.crusherModel == eCrusherModel.SelectionExtended)
            {
                gradation.GradationModel = eGradationModel.SelectionExtended;

                gradation.XmlWriteGradationData((XmlElement)xmlParaNode);
            }
           
        }
		/// <summary>
		/// Results for this unit are not read, and the base implementation is not called.
		/// </summary>
		public override void XmlProcessUnitResults(XmlNode nodeI)
		{
			return;
		}
		#endregion
	}
}
