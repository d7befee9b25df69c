/*
 * Records one component's split in a separator as five strings: formula name, state, component and
 * two expressions. Serialize writes a version stamp and then the five strings in a fixed order,
 * and Deserialize reads them back in that same order. Clone is a memberwise copy, which is fully
 * independent because every field is a string or a bool. XmlWriteSeparations writes whichever
 * separations it is given, not this instance, as Parameter elements under one SeparationList
 * element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// The split of one component (by formula and state) to the first outlet of a separator: an
    /// expression (split value) and a second expression.
    /// </summary>
    [Serializable()]
    public class Separation : ICloneable, IInlineSerialization
    {
        /// <summary>
        /// Fields start as empty strings rather than null, with the split expression at "0.0"; the
        /// five-argument constructor may still store nulls, which Serialize turns into empty
        /// strings.
        /// </summary>
        private string chemicalFormulaName = "";
        private string state = "";
        private string component = "";
        private string expression = "0.0";
        private string expression2 = "";
        private bool deserializing;

        public Separation()
        {
        }

        public Separation(string chemicalFormulaName, string state, string component, string expression, string expression2)
        {
            this.chemicalFormulaName = chemicalFormulaName;
            this.state = state;
            this.component = component;
            this.expression = expression;
            this.expression2 = expression2;
        }

        protected Separation(StructuredDeserializationArchive archive)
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

        public string Expression
        {
            get { return expression; }
            set { expression = value; }
        }

        public string Expression2
        {
            get { return expression2; }
            set { expression2 = value; }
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
            // A null field is written as "", so after a save and load it comes back as an empty
            // string rather than null.
            archive.Write(chemicalFormulaName == null ? "" : chemicalFormulaName);
            archive.Write(state == null ? "" : state);
            archive.Write(component == null ? "" : component);
            archive.Write(expression == null ? "" : expression);
            archive.Write(expression2 == null ? "" : expression2);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            // The read order must match Serialize exactly; swapping two reads would load each
            // string into the wrong field without any error.
            chemicalFormulaName = archive.ReadString();
            state = archive.ReadString();
            component = archive.ReadString();
            expression = archive.ReadString();
            expression2 = archive.ReadString();
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// Appends a SeparationList node with one parameter per separation under node.
        /// </summary>
        public void XmlWriteSeparations(ArrayList separations, XmlElement node)
        {
            CycadXml xml = new CycadXml();
            XmlElement list = node.OwnerDocument.CreateElement("SeparationList");
            foreach (Separation s in separations)
            {
                // Each parameter is built here rather than through AppendXmlParameterNode, and
                // Component is left out, so only the formula name, state and both expressions
                // reach the XML.
                XmlElement p = node.OwnerDocument.CreateElement("Parameter");
                xml.AppendXmlNode(p, "Name", s.ChemicalFormulaName);
                xml.AppendXmlNode(p, "Type", s.State);
                xml.AppendXmlNode(p, "Value", s.Expression);
                xml.AppendXmlNode(p, "Value2", s.Expression2);
                list.AppendChild(p);
            }
            node.AppendChild(list);
        }
    }
}
