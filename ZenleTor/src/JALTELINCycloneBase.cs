/*
 * Models a diagram process element that holds a PartitionCurves object (a list of individual
 * curves plus one overall curve) and a CycloneParameters object. Property setters replace either
 * object and raise changing and changed events around the swap. The serializer writes both
 * objects, and the deserializer reads them back in a layout chosen by the archive version. Cloning
 * gives each copy its own cloned objects. XML methods write the parameters out and read a d50C
 * result back in, and adding the element to a diagram attaches an Underflow output point.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorneNor.ImageProvider;

using DorvoTec;
using ValleDex;

namespace ZenleTor
{
    #region Type Converter
    [TypeConverter(typeof(CycadJALTELINElementTypeConverter))]
    #endregion
    public class JALTELINCycloneBase : JALTELINProcessBase, IXmlProcessUnitResults
    {
        /// <summary>
        /// Created by the field initializer so the getters that dereference it have an object
        /// before deserialization or cloning replaces it.
        /// </summary>
        private PartitionCurves partitionCurvesClass = new PartitionCurves();
        private CycloneParameters cycloneParameters = new CycloneParameters();
        private string parameters = "Parameters";

        /// <summary>
        /// Public and shared by reference. It joins ConnectionPoints only in OnAddToDiagram, not in
        /// either constructor.
        /// </summary>
        public ConnectionPoint outputA = new ConnectionPoint(ConnectionPointType.Output, ElementPointPositionType.South, "Underflow");

        #region Properties

        #region Category("Calculation")
        /// <summary>
        /// The string only labels the property in the grid. Editing goes through
        /// UIPartitionCurveParameterPropertyEventEditor, and XmlIgnore keeps it out of XML serialization.
        /// </summary>
        [XmlIgnore]
        [Category("Calculation")]
        [Description("Edit parameters.")]
        [Hookable(true), InvalidateOnChanged(true)]
        [MergableProperty(false)]
        [CycadElement]
        [Editor(typeof(UIPartitionCurveParameterPropertyEventEditor), typeof(UITypeEditor))]
        public string Parameters
        {
            get { return parameters; }
            set { parameters = value; }
        }
        #endregion

        #region Category("Data")
        /// <summary>
        /// Gets and replaces the list held inside partitionCurvesClass. The comparison is by
        /// reference, so assigning the same list instance raises no events.
        /// </summary>
        public ArrayList PartitionCurvesIndividual
        {
            get
            {
                return partitionCurvesClass.PartitionIndividualCurves;
            }
            set
            {
                if (partitionCurvesClass.PartitionIndividualCurves != value)
                {
                    RaisePropertyChangingEvent("Partition Curves Individual");
                    partitionCurvesClass.PartitionIndividualCurves = value;
                    RaisePropertyChangedEvent("Partition Curves  Individual");
                }
            }
        }
        #endregion

        #region Browsable(false)
        [Browsable(false)]
        public PartitionCurves PartitionCurvesClass
        {
            get
            {
                // Both branches return the field's value, so a null field gives null.
                if (partitionCurvesClass != null)
                    return partitionCurvesClass;
                else
                    return null;
            }
            set
            {
                if (partitionCurvesClass != value)
                {
                    RaisePropertyChangingEvent("PartitionCurves");
                    partitionCurvesClass = value;
                    RaisePropertyChangedEvent("PartitionCurves");
                }
            }
        }
        [Browsable(false)]
        public PartitionCurve PartitionOverall
        {
            get
            {
                // Needs partitionCurvesClass to be non-null, because it is dereferenced before the
                // null test.
                if (partitionCurvesClass.PartitionOverallCurve != null)
                    return partitionCurvesClass.PartitionOverallCurve;
                else
                    return null;
            }
            set
            {
                if (partitionCurvesClass.PartitionOverallCurve != value)
                {
                    RaisePropertyChangingEvent("PartitionOverall");
                    partitionCurvesClass.PartitionOverallCurve = value;
                    RaisePropertyChangedEvent("PartitionOverall");
                }
            }
        }
        [Browsable(false)]
        public CycloneParameters CycloneParameters
        {
            get
            {
                if (cycloneParameters != null)
                    return cycloneParameters;
                else
                    return null;
            }
            set
            {
                if (cycloneParameters != value)
                {
                    RaisePropertyChangingEvent("CycloneParameters");
                    cycloneParameters = value;
                    RaisePropertyChangedEvent("CycloneParameters");
                }
            }
        }
        #endregion


        #endregion
        public JALTELINCycloneBase()
            : base()
        {
        }
        #region Serialization
        [Description("Constructor.")]
        protected JALTELINCycloneBase(StructuredDeserializationArchive archive)
            : base(archive) { }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(2, 0, 0, 9);
            archive.WriteObject(partitionCurvesClass);
            archive.WriteObject(cycloneParameters);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            int objectVersion = archive.ReadVersion(2, 0, 0, 9);
            if (objectVersion < DottedVersion.BuildVersion(2, 0, 0, 8))
            {
                #region version (2,0,0,7) and before
                if (partitionCurvesClass == null)
                {
                    partitionCurvesClass = new PartitionCurves();
                }
                // For the old layout a count comes first, then that many curves, then the overall
                // curve. For example, a count of 3 reads four objects in all.
                int curveCount = archive.ReadInt32();
                for (int i = 0; i < curveCount; ++i)
                {
                    // Curves are appended to the list already present, and any object that fails
                    // the cast is added as null.
                    partitionCurvesClass.PartitionIndividualCurves.Add(archive.ReadObject() as PartitionCurve);
                }
                partitionCurvesClass.PartitionOverallCurve = archive.ReadObject() as PartitionCurve;
                #endregion
            }
            else if (objectVersion >= DottedVersion.BuildVersion(2, 0, 0, 8))
            {
                #region version (2,0,0,8) and after
                // Replaces the whole curves object, and a failed cast sets the field to null.
                partitionCurvesClass = archive.ReadObject() as PartitionCurves;
                #endregion
            }

            if (objectVersion > DottedVersion.BuildVersion(2, 0, 0, 8))
            {
                cycloneParameters = archive.ReadObject() as CycloneParameters;
            }
            // Runs only after both objects have been restored.
            AssignPaternity();
        }
        #endregion Serialization

        #region Protected Methods
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
            // If the copy is not this type, only the base cloning is done. Otherwise the copy gets
            // its own cloned curves and parameters, so editing the copy leaves this element
            // unchanged. Both fields must be non-null at this point.
            if (!(shallowCopy is JALTELINCycloneBase))
            {
                return;
            }
            (shallowCopy as JALTELINCycloneBase).partitionCurvesClass = (PartitionCurves)partitionCurvesClass.Clone();
            (shallowCopy as JALTELINCycloneBase).cycloneParameters = (CycloneParameters)cycloneParameters.Clone();
        }
        #endregion
        #region XML Output
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
            // The parameters are written into the ParameterList child of node, and that lookup
            // happens after the base method has run.
            XmlNode parmNode = node.SelectSingleNode("ParameterList");
            cycloneParameters.XmlParameters(parmNode);
        }
        /// <summary>
        /// Reads results back from each child of ParameterList. Only an entry whose Name text is
        /// exactly "d50C" is used, and others are skipped.
        /// </summary>
        public void XmlProcessUnitResults(XmlNode nodeI)
        {
            XmlNode parmNode = nodeI.SelectSingleNode("ParameterList");
            if (parmNode != null)
            {
                XmlNodeList paramNodes = parmNode.ChildNodes;
                if (paramNodes != null)
                {
                    for (int i = 0; i < paramNodes.Count; i++)
                    {
                        XmlNode node = paramNodes.Item(i);
                        XmlNode nameNode = node.SelectSingleNode("Name");
                        XmlNode valueNode = node.SelectSingleNode("Value");
                        XmlNode unitNode = node.SelectSingleNode("Unit");
                        if (nameNode != null)
                        {
                            if (nameNode.InnerText == "d50C")
                            {
                                // The value is parsed with the invariant culture, so "12.3456"
                                // becomes 12.3456.
                                double d50cvalue = double.Parse(valueNode.InnerText, CultureInfo.InvariantCulture);
                                // The "0.##" format keeps at most two decimals, so 12.3456 becomes
                                // "12.35" and 3 becomes "3". No culture is passed, so the current
                                // culture supplies the decimal separator.
                                cycloneParameters.D50C.Length = d50cvalue.ToString("0.##");
                                // The unit text is copied exactly as it appears.
                                cycloneParameters.D50C.Unit = unitNode.InnerText;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region Event handlers
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            AssignPaternity();
            // Adds the south Underflow output before the existing Outlet point is renamed to
            // Overflow.
            ConnectionPoints.Add(outputA);
            this.ReplaceConnectionPointName("Outlet", "Overflow");

            // Places the equipment tag below the element, centred.
            this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
        }
        #endregion
    }
}
