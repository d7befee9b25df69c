/*
 * Holds one component's flow in a stream: a numeric rate, six text fields that describe the
 * component and its units, and a size distribution flag. Units default to t/h under the empty
 * constructor. The full constructor sets every field except PSDCheck, which stays false. Serialize
 * writes the rate, then the six strings with nulls as empty text, then the flag, and Deserialize
 * reads them back in that order. Clone is a plain memberwise copy.
 */
using System;
using System.Collections;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// The flow of one component of a stream: its rate and unit, the component, its state
    /// ("(s)", "(l)", "(g)"), its formula and the property database it comes from.
    /// </summary>
    [Serializable()]
    public class Flow : ICloneable, IInlineSerialization
    {
        /// <summary>
        /// Starts at 0.0; the unit of the rate is kept separately in units.
        /// </summary>
        private double flowrate;
        private string component = "";
        private string state = "";
        private string units = "t/h";
        private string chemicalFormula = "";
        private string chemicalFormulaName = "";
        private string dataBase = "";
        private bool psdCheck;
        private bool deserializing;

        public Flow()
        {
        }

        /// <summary>
        /// PSDCheck is not a parameter and keeps its default of false; a null argument is stored as
        /// null but saved as empty text.
        /// </summary>
        public Flow(double flowrate, string component, string state, string units, string chemicalFormula, string chemicalFormulaName, string dataBase)
        {
            this.flowrate = flowrate;
            this.component = component;
            this.state = state;
            this.units = units;
            this.chemicalFormula = chemicalFormula;
            this.chemicalFormulaName = chemicalFormulaName;
            this.dataBase = dataBase;
        }

        /// <summary>
        /// Reads nothing from archive; the field initializers above still give the defaults, such
        /// as t/h for units.
        /// </summary>
        protected Flow(StructuredDeserializationArchive archive)
        {
        }

        public double Flowrate
        {
            get { return flowrate; }
            set { flowrate = value; }
        }

        public string Component
        {
            get { return component; }
            set { component = value; }
        }

        public string State
        {
            get { return state; }
            set { state = value; }
        }

        public string Units
        {
            get { return units; }
            set { units = value; }
        }

        public string ChemicalFormula
        {
            get { return chemicalFormula; }
            set { chemicalFormula = value; }
        }

        public string ChemicalFormulaName
        {
            get { return chemicalFormulaName; }
            set { chemicalFormulaName = value; }
        }

        public string DataBase
        {
            get { return dataBase; }
            set { dataBase = value; }
        }

        /// <summary>
        /// True when the component carries a particle size distribution.
        /// </summary>
        public bool PSDCheck
        {
            get { return psdCheck; }
            set { psdCheck = value; }
        }

        [Browsable(false)]
        public bool Deserializing
        {
            get { return deserializing; }
            set { deserializing = value; }
        }

        public void Serialize(StructuredSerializationArchive archive)
        {
            archive.WriteVersion(1, 0, 0, 0);
            archive.Write(flowrate);
            // A component set to null is saved as "" and reads back as an empty string, not null.
            archive.Write(component == null ? "" : component);
            archive.Write(state == null ? "" : state);
            archive.Write(units == null ? "" : units);
            archive.Write(chemicalFormula == null ? "" : chemicalFormula);
            archive.Write(chemicalFormulaName == null ? "" : chemicalFormulaName);
            archive.Write(dataBase == null ? "" : dataBase);
            // The flag is written last, after the strings, to match the read at the end of
            // Deserialize.
            archive.Write(psdCheck);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            // The double is read first because it was written first; any change of order here
            // would misread every later field.
            flowrate = archive.ReadDouble();
            component = archive.ReadString();
            state = archive.ReadString();
            units = archive.ReadString();
            chemicalFormula = archive.ReadString();
            chemicalFormulaName = archive.ReadString();
            dataBase = archive.ReadString();
            psdCheck = archive.ReadBoolean();
        }

        public object Clone()
        {
            // Every field is a double, a bool or a string, and strings cannot be changed in place,
            // so the shallow copy shares nothing that an edit could alter.
            return MemberwiseClone();
        }
    }
}
