using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// A process component (species) of the flowsheet: its formula, its state and its name.
    /// </summary>
    [Serializable()]
    public class ProcessComponent : ICloneable, IInlineSerialization
    {
        private string chemicalFormulaName = "";
        private string state = "";
        private string component = "";
        private bool deserializing;

        public ProcessComponent()
        {
        }

        /// <summary>
        /// Reads nothing from the archive; the fields stay empty until Deserialize fills them.
        /// </summary>
        protected ProcessComponent(StructuredDeserializationArchive archive)
        {
        }

        public string ChemicalFormulaName
        {
            get { return chemicalFormulaName; }
            set { chemicalFormulaName = value; }
        }

        public string State
        {
            get { return state; }
            set { state = value; }
        }

        public string Component
        {
            get { return component; }
            set { component = value; }
        }

        /// <summary>
        /// Not part of the saved data, so Deserialize does not restore it.
        /// </summary>
        [Browsable(false)]
        public bool Deserializing
        {
            get { return deserializing; }
            set { deserializing = value; }
        }

        /// <summary>
        /// Null fields are written as empty strings, so a null value reads back as "".
        /// </summary>
        public void Serialize(StructuredSerializationArchive archive)
        {
            archive.WriteVersion(1, 0, 0, 0);
            archive.Write(chemicalFormulaName == null ? "" : chemicalFormulaName);
            archive.Write(state == null ? "" : state);
            archive.Write(component == null ? "" : component);
        }

        /// <summary>
        /// Must read in the order Serialize writes: formula name, state, component; a change on one
        /// side alone puts values into the wrong fields.
        /// </summary>
        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            chemicalFormulaName = archive.ReadString();
            state = archive.ReadString();
            component = archive.ReadString();
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return chemicalFormulaName;
        }
    }
}
