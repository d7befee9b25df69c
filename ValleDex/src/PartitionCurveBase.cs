using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Xml;
using System.Xml.Serialization;

using IxdaLio.DrariRix;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class PartitionCurveBase : SeparatorBase
    {
        /// <summary>
        /// The field is created by its initializer, so it is non-null before any constructor body
        /// runs, the archive constructor included. XML export and the PartitionOverall property
        /// dereference it without a null check.
        /// </summary>
        private PartitionCurves partitionCurvesClass = new PartitionCurves();

        #region Constructors
        public PartitionCurveBase()
        {
        }

        [Description("Constructor.")]
        protected PartitionCurveBase(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }
        #endregion
        #region Serialization
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // Serialize my object info.
            base.SerializeObjectInfo(archive);

            // Serialize my content.
            archive.WriteVersion ( 2,  0,  0, 8 );
            archive.WriteObject (this.partitionCurvesClass);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            // Deserialize my object info.
            base.DeserializeObjectInfo(archive);

            // Deserialize my content.
            int dataStreamVersion = archive.ReadVersion(2, 0, 0, 8);
            if (dataStreamVersion < DottedVersion.BuildVersion(2, 0, 0, 8))
            {
                if (this.partitionCurvesClass == null)
                { 
                    this.partitionCurvesClass = new PartitionCurves();
                }
                // Legacy layout: an Int32 count, that many curve objects, then the overall curve.
                // With a stored count of 3, three objects are read and appended to the existing
                // individual list before the overall curve is read. Because of the as cast, an
                // object that is not a PartitionCurve is added as null.
                int countPartitionCurves = archive.ReadInt32();
                int countSpecies;
                for (countSpecies = 0; countSpecies < countPartitionCurves; countSpecies++)
                {
                    this.partitionCurvesClass.PartitionIndividualCurves.Add(archive.ReadObject() as PartitionCurve);
                }
                this.partitionCurvesClass.PartitionOverallCurve = archive.ReadObject() as PartitionCurve;
            }
            else if (dataStreamVersion >= DottedVersion.BuildVersion(2, 0, 0, 8))
            {
                // The stored container replaces the field outright. If the stored object is not a
                // PartitionCurves, the field becomes null.
                this.partitionCurvesClass = archive.ReadObject() as PartitionCurves;
            }
        }
        #endregion

        #region Cloning
        /// <summary>
        /// Copy the internal data from the passed item to this item.
        /// </summary>
        /// <param name="shallowCopy">
        /// The item with the data to copy to this item.
        /// </param>
        /// <param name="resetNontransferableData">
        /// Determines whether or not to reset the non-transferable data in this item.
        /// </param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // Perform the base clone operation.
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // Clone the rest of this object if the item to be cloned is of my type.
            if (!(shallowCopy is PartitionCurveBase))
            {
                // A target of another type keeps only what the base class copied.
                return;
            }

            // Data flows from this instance into the target. The target receives the result of
            // PartitionCurves.Clone instead of sharing this instance's container reference.
            PartitionCurveBase item = (PartitionCurveBase)shallowCopy;

            // Clone the rest of this object.
            item.partitionCurvesClass = (PartitionCurves)this.partitionCurvesClass.Clone();
        }
        #endregion
        #region Properties
        private void UpdatePartitionCurves()
        {   
          
        }

        /// <summary>
        /// The property is redeclared with new so that it carries these attributes, including the
        /// partition-curve editor. The value itself is read and stored by the base class.
        /// </summary>
        [XmlIgnore]
        [Category("Calculation")]
        [Description("Edit parameters.")]
        [Hookable(true)]
        [InvalidateOnChanged(true)]
        [MergableProperty(false)]
        [CycadElement]
        [Editor(typeof(UIPartitionCurveParameterPropertyEventEditor), typeof(UITypeEditor))]
	    public new string Parameters
	    {
		    get
		    {
			    return base.Parameters;
		    }
		    set
		    {
			    base.Parameters = value;
		    }
	    }

        #region IPartitionCurves Members
        public ArrayList PartitionCurvesIndividual
        {
            get { return this.partitionCurvesClass.PartitionIndividualCurves; }
            // The setter swaps the list inside the container and raises the changing and changed
            // events with the flag set. Assigning the same list instance raises nothing. Editing
            // the returned list in place also raises no events.
            set
            {
                if (!ReferenceEquals(this.partitionCurvesClass.PartitionIndividualCurves, value))
                {
                    this.RaisePropertyChangingEvent("Partition Curves Individual", true);
                    this.partitionCurvesClass.PartitionIndividualCurves = value;
                    this.RaisePropertyChangedEvent("Partition Curves  Individual", true);

                }

            }
        }
       
        [Browsable(false)]
        public PartitionCurves PartitionCurvesClass
        {
            // The field is returned as is, null included.
            get
            {
                if (this.partitionCurvesClass != null)
                    return this.partitionCurvesClass;
                else
                    return null;
            }
            set
            {
                if (!ReferenceEquals(this.partitionCurvesClass, value))
                {
                    this.RaisePropertyChangingEvent("PartitionCurves", true);
                    this.partitionCurvesClass = value;
                    this.RaisePropertyChangedEvent("PartitionCurves", true);
                }
            }
        }

        [Browsable(false)]
        public PartitionCurve PartitionOverall
		{
            // This reads through the container, so it throws NullReferenceException if
            // deserialization has left the container field null.
            get 
            {
                if (this.partitionCurvesClass.PartitionOverallCurve != null)
                    return this.partitionCurvesClass.PartitionOverallCurve;
                else
                    return null;
            }
            set
            {
                if (!ReferenceEquals(this.partitionCurvesClass.PartitionOverallCurve, value))
                {
                    this.RaisePropertyChangingEvent("PartitionOverall", true);
                    this.partitionCurvesClass.PartitionOverallCurve = value;
                    this.RaisePropertyChangedEvent("PartitionOverall", true);
                }
            }
		}
		#endregion
        #region XML Processing (Iteration 2)

        /// <summary>
        /// The base class writes its own XML first. The partition curves are then appended to the
        /// node's ParameterList child as a single PartitionCurveList element.
        /// </summary>
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);


            // If node has no ParameterList child, parameterList is null and the final AppendChild
            // throws.
            XmlNode parameterList = node.SelectSingleNode("ParameterList");
            CycadXml xmlProcessingObject = new CycadXml();
            // Individual curves take priority. When at least one exists, only those curves are
            // written and the overall curve is skipped. Otherwise the overall curve alone is
            // written.
            if (this.partitionCurvesClass.PartitionIndividualCurves.Count > 0)
            {
                XmlElement xmlPartitionCurveList = node.OwnerDocument.CreateElement("PartitionCurveList");
                for (int i = 0; i < this.partitionCurvesClass.PartitionIndividualCurves.Count; i++)
                {
                    PartitionCurve individualCurve = (PartitionCurve)this.partitionCurvesClass.PartitionIndividualCurves[i];
                    // Each individual curve becomes one entry keyed by component and state. Its
                    // four parameters follow in the order d50, sharpness index, short circuit
                    // factor, reference cutpoint.
                    XmlNode xmlFeed = xmlProcessingObject.AppendXmlPartitionCurveNode(xmlPartitionCurveList, individualCurve.Component, individualCurve.State, individualCurve.PartitionCurveName, individualCurve.PartitionCurveVariable);
                    xmlProcessingObject.AppendXmlParameterNode(xmlFeed, "d50", individualCurve.PartitionCurveParameter1.ToString(), "");
                    xmlProcessingObject.AppendXmlParameterNode(xmlFeed, "Sharpness Index", individualCurve.PartitionCurveParameter2.ToString(), "");
                    xmlProcessingObject.AppendXmlParameterNode(xmlFeed, "Short Circuit Factor", individualCurve.PartitionCurveParameter3.ToString(), "");
                    xmlProcessingObject.AppendXmlParameterNode(xmlFeed, "Reference Cutpoint", individualCurve.PartitionCurveParameter4.ToString(), "");
                }
                parameterList.AppendChild(xmlPartitionCurveList);
            }
            else
            {
                XmlElement xmlPartitionCurveList = node.OwnerDocument.CreateElement("PartitionCurveList");
                // In this branch PartitionOverallCurve must be non-null, because its members are
                // read without a check.
                XmlNode xmlPartitionOverall = xmlProcessingObject.AppendXmlPartitionCurveNode(xmlPartitionCurveList, "Overall", "", this.partitionCurvesClass.PartitionOverallCurve.PartitionCurveName, this.partitionCurvesClass.PartitionOverallCurve.PartitionCurveVariable);
                // A curve whose variable is exactly "Product Size" writes its target size and
                // passing instead of d50. Any other variable name writes d50. The three shared
                // parameters follow in both cases.
                if (this.partitionCurvesClass.PartitionOverallCurve.PartitionCurveVariable == "Product Size")
                {
                    xmlProcessingObject.AppendXmlParameterNode(xmlPartitionOverall, "Product Size", this.partitionCurvesClass.PartitionOverallCurve.TargetProductSize.ToString(), "");
                    xmlProcessingObject.AppendXmlParameterNode(xmlPartitionOverall, "Passing", this.partitionCurvesClass.PartitionOverallCurve.TargetPassing.ToString(), "");
                }
                else
                {
                    xmlProcessingObject.AppendXmlParameterNode(xmlPartitionOverall, "d50", this.partitionCurvesClass.PartitionOverallCurve.PartitionCurveParameter1.ToString(), "");
                }
                xmlProcessingObject.AppendXmlParameterNode(xmlPartitionOverall, "Sharpness Index", this.partitionCurvesClass.PartitionOverallCurve.PartitionCurveParameter2.ToString(), "");
                xmlProcessingObject.AppendXmlParameterNode(xmlPartitionOverall, "Short Circuit Factor", this.partitionCurvesClass.PartitionOverallCurve.PartitionCurveParameter3.ToString(), "");
                xmlProcessingObject.AppendXmlParameterNode(xmlPartitionOverall, "Reference Cutpoint", this.partitionCurvesClass.PartitionOverallCurve.PartitionCurveParameter4.ToString(), "");

                parameterList.AppendChild(xmlPartitionCurveList);
            }

        }
        #endregion
        #endregion
        #region CycadPFDBaseElement Overrides

        /// <summary>
        /// Called when a BaseObject is added to a Diagram.
        /// </summary>
        /// <param name="document">
        /// Document to which the Diagram to which we are adding the source
        /// the BaseObject belongs.
        /// </param>
        protected override void OnAddToDiagram(Document document)
        {
            // Call the base implementation
            base.OnAddToDiagram(document);

        }
        #endregion

    }
}
