/*
 * Defines a process unit with two inlets and separate aqueous and organic outlets, and holds the
 * lid type, stage efficiency and both entrainment values that users edit and that are saved,
 * loaded and exported. Every property setter raises changing and changed events around the field
 * write, but only when the new value differs. The extra connection points are attached when the
 * unit is added to a diagram, and the base Outlet is renamed to Vent at that time. The serializer
 * and deserializer must handle the four fields in the same order, under matching version numbers.
 */
using System;
using DorvoTec;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Geometry2D;
using System.Xml;

using System.ComponentModel;

namespace ValleDex
{
    #region SolventExtractionBase

    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class SolventExtractionBase : PFDLibProcessUnitBase
    {
        /// <summary>
        /// New units start with an open lid. The value is saved as an int and cast back on load.
        /// </summary>
        private eTankLid lid = eTankLid.Open;

        /// <summary>
        /// Stage efficiency starts at 100 percent, which the property description calls reaching
        /// the isotherm value.
        /// </summary>
        private ValueAndPercentage stageEfficiency = new ValueAndPercentage("100.0");
        private ConcentrationAndUnit organicEntrainment = new ConcentrationAndUnit();
        private ConcentrationAndUnit aqueousEntrainment = new ConcentrationAndUnit();

        /// <summary>
        /// The extra points are created with each instance but only join ConnectionPoints in
        /// OnAddToDiagram. This one is public and the two outlets are private.
        /// </summary>
        public ConnectionPoint input2 = new ConnectionPoint(ConnectionPointType.InConnectionPoint, ElementPointPositionType.LeftOfTop, "Inlet2");
        private ConnectionPoint output2 = new ConnectionPoint(ConnectionPointType.OutConnectionPoint, ElementPointPositionType.RightOfBottom, "Aqueous Out");
        private ConnectionPoint output3 = new ConnectionPoint(ConnectionPointType.OutConnectionPoint, ElementPointPositionType.RightOfMiddle, "Organic Out");


        public SolventExtractionBase() : base()
        {
        }

        #region Constructors and Serialization

        [Description("Constructor.")]
        protected SolventExtractionBase(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        override protected void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // These version numbers must match the constants in DeserializeObjectInfo, and the
            // writes below must keep the order of the reads there.
            archive.WriteVersion(2, 0, 0, 9);
            archive.Write((int)lid);
            archive.WriteObject(aqueousEntrainment);
            archive.WriteObject(organicEntrainment);
            archive.WriteObject(stageEfficiency);
        }


        [Description("Deserializes the object info part for the element.")]
        override protected void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            // The base part is read first because the archive is read in the order
            // SerializeObjectInfo wrote it.
            base.DeserializeObjectInfo(archive);
            const byte thisVersion = 2;
            const byte minVersion = 0;
            const byte fixedVersion = 0;
            const byte newAndNeverSerializedMembersVersion = 9;
            archive.ReadVersion(thisVersion, minVersion, fixedVersion, newAndNeverSerializedMembersVersion);
            // Fields come back in written order: lid, aqueous, organic, stage efficiency. Because
            // of the as casts, an object of another type leaves the field null instead of
            // throwing.
            lid = (eTankLid)archive.ReadInt32();
            aqueousEntrainment = archive.ReadObject() as ConcentrationAndUnit;
            organicEntrainment = archive.ReadObject() as ConcentrationAndUnit;
            stageEfficiency = archive.ReadObject() as ValueAndPercentage;
        }

        #endregion

        /// <summary>
        /// Copies no fields of its own. Cloning is left entirely to the base class.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        #region IProcessUnit Members

        [Browsable(false)]
        public override string Description => "SolventExtractionBase";
        #region engineering

        [Category("Equipment")]
        [CycadElement()]
        public eTankLid Lid
        {
            get { return lid; }
            // Only the lid setter calls Invalidate, because the lid can change how the unit is
            // drawn. The calculation properties below only raise events.
            set
            {
                if (lid != value)
                {
                    RaisePropertyChangingEvent("Lid");
                    lid = value;
                    Invalidate();
                    RaisePropertyChangedEvent("Lid");
                }
            }
        }

        [Category("Calculation")]
        [CycadElement()]
        [Description("The stage efficiency for the unit - that is, how close the operation gets to the isotherm value.")]
        public ValueAndPercentage StageEfficiency
        {
            get { return stageEfficiency; }
            set
            {
                if (stageEfficiency != value)
                {
                    RaisePropertyChangingEvent("StageEfficiency");
                    stageEfficiency = value;
                    RaisePropertyChangedEvent("StageEfficiency");
                }
            }
        }

        [Category("Calculation")]
        [CycadElement()]
        [Description("The amount of aqueous solution that is entrained in the organic flow in part per million (ppm).")]
        public ConcentrationAndUnit AqueousEntrainment
        {
            get { return aqueousEntrainment; }
            set
            {
                if (aqueousEntrainment != value)
                {
                    RaisePropertyChangingEvent("AqueousEntrainment");
                    aqueousEntrainment = value;
                    RaisePropertyChangedEvent("AqueousEntrainment");
                }
            }
        }

        [Category("Calculation")]
        [CycadElement()]
        [Description("The amount of organic liquid that is entrained in the aqueous flow in part per million (ppm).")]
        public ConcentrationAndUnit OrganicEntrainment
        {
            get { return organicEntrainment; }
            set
            {
                if (organicEntrainment != value)
                {
                    RaisePropertyChangingEvent("OrganicEntrainment");
                    organicEntrainment = value;
                    RaisePropertyChangedEvent("OrganicEntrainment");
                }
            }
        }
        #endregion
        #endregion

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            // The name check matters after loading or cloning: the restored point is a different
            // instance with the same name, so checking the instance alone would add a duplicate.
            if (!ConnectionPoints.Contains(input2) && !ConnectionPoints.Contains("Inlet2"))
            {
                ConnectionPoints.Add(input2);
            }
            if (!ConnectionPoints.Contains(output2) && !ConnectionPoints.Contains("Aqueous Out"))
            {
                ConnectionPoints.Add(output2);
            }
            if (!ConnectionPoints.Contains(output3) && !ConnectionPoints.Contains("Organic Out"))
            {
                ConnectionPoints.Add(output3);
            }

            // Renaming runs after the extra points are added. The base outlet then appears as
            // Vent, apart from the two liquid outlets.
            ReplaceConnectionPointName(eConnectionPointNames.Outlet.ToString(), "Vent");
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            base.DrawShape(engine);
        }

        #region methods
        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            // The base call must run first. It is expected to create the ParameterList child that
            // the lookup below finds and extends.
            base.XmlProcessUnit(node, doc);
            CycadXml cycadXml = new CycadXml();
            XmlNode xmlProcessParameters = node.SelectSingleNode("ParameterList");
            cycadXml.AppendXmlParameterNode(xmlProcessParameters, "Aqueous Entrainment", AqueousEntrainment.Concentration, AqueousEntrainment.Unit);
            cycadXml.AppendXmlParameterNode(xmlProcessParameters, "Organic Entrainment", OrganicEntrainment.Concentration, OrganicEntrainment.Unit);
            // Stage efficiency is exported as a percentage with its unit, while the entrainments
            // are exported as a concentration with its unit.
            cycadXml.AppendXmlParameterNode(xmlProcessParameters, "Stage Efficiency", StageEfficiency.Percentage, StageEfficiency.Unit);
        }

        #endregion
    }
    #endregion
}
