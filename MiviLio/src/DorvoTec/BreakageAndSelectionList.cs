/*
 * Holds a mill's breakage and selection functions: a list with one function per component, plus a
 * separate overall function. Serialize writes a version, the count, each function and then the
 * overall one, and Deserialize reads them back in that order. Clone copies each function, so
 * editing the copy does not change the original. The XML writers append a BreakageParameterList
 * node that lists the overall function first and then one node per component.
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
    /// The breakage and selection functions of a mill or crusher: one per component and an overall one.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class BreakageAndSelectionList : ICloneable, IInlineSerialization
    {
        /// <summary>
        /// Starts as an empty list with a default overall function, so a new instance can be
        /// serialized and cloned at once.
        /// </summary>
        private List<BreakageAndSelectionFunction> breakageFunctions = new List<BreakageAndSelectionFunction>();
        private BreakageAndSelectionFunction breakageOverall = new BreakageAndSelectionFunction();
        private bool deserializing;

        public BreakageAndSelectionList()
        {
        }

        protected BreakageAndSelectionList(StructuredDeserializationArchive archive)
        {
        }

        public List<BreakageAndSelectionFunction> BreakageFunctions
        {
            get { return breakageFunctions; }
            set { breakageFunctions = value; }
        }

        public BreakageAndSelectionFunction BreakageOverall
        {
            get { return breakageOverall; }
            set { breakageOverall = value; }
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
            // The count comes before the items so Deserialize knows how many objects to read
            // before the overall one.
            archive.Write(breakageFunctions.Count);
            for (int i = 0; i < breakageFunctions.Count; i++)
            {
                archive.WriteObject(breakageFunctions[i]);
            }
            archive.WriteObject(breakageOverall);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            // A fresh list replaces the old one, so reading never appends to entries that were
            // already there.
            breakageFunctions = new List<BreakageAndSelectionFunction>();
            int countBreakageFunctions = archive.ReadInt32();
            for (int i = 0; i < countBreakageFunctions; i++)
            {
                // Through "as", an archive object of another type becomes a null entry instead of
                // raising an exception.
                breakageFunctions.Add(archive.ReadObject() as BreakageAndSelectionFunction);
            }
            breakageOverall = archive.ReadObject() as BreakageAndSelectionFunction;
        }

        public object Clone()
        {
            // MemberwiseClone alone would leave the copy sharing the list and the overall function
            // with the original, so both are replaced with copies below.
            BreakageAndSelectionList c = MemberwiseClone() as BreakageAndSelectionList;
            c.breakageFunctions = new List<BreakageAndSelectionFunction>();
            for (int i = 0; i < breakageFunctions.Count; i++)
            {
                c.breakageFunctions.Add((BreakageAndSelectionFunction)(breakageFunctions[i] as ICloneable).Clone());
            }
            // The overall function may be null, for example after Deserialize, so it is cloned
            // only when present.
            c.breakageOverall = breakageOverall == null ? null : breakageOverall.Clone() as BreakageAndSelectionFunction;
            return c;
        }

        /// <summary>
        /// Appends a BreakageParameterList node, the overall function first, under node.
        /// </summary>
        public void XMLWriteBreakageAndSelectionList(XmlNode node)
        {
            XMLWriteBreakageAndSelectionList(node, null);
        }

        /// <summary>
        /// As above, with the milling model the functions belong to written first.
        /// </summary>
        public void XMLWriteBreakageAndSelectionList(XmlNode node, object millingModel)
        {
            XmlElement list = node.OwnerDocument.CreateElement("BreakageParameterList");
            if (millingModel != null)
            {
                // The model is written through its ToString text as a "Milling Model" parameter
                // ahead of the functions.
                new CycadXml().AppendXmlParameterNode(list, "Milling Model", millingModel.ToString(), "");
            }
            // The overall function goes first under the fixed name "Overall"; each component
            // follows under its own Component name.
            XmlWriteFunction(list, "Overall", breakageOverall);
            foreach (BreakageAndSelectionFunction f in breakageFunctions)
            {
                XmlWriteFunction(list, f.Component, f);
            }
            node.AppendChild(list);
        }

        private void XmlWriteFunction(XmlElement list, string name, BreakageAndSelectionFunction f)
        {
            CycadXml xml = new CycadXml();
            // Only S becomes the parameter value, with State, Alpha, Gamma and Dcrit as child
            // nodes; the other parameters and MatchP80 are not written to the XML.
            XmlNode p = xml.AppendXmlParameterNode(list, name, f.ParameterS, "");
            xml.AppendXmlNode(p, "State", f.State);
            xml.AppendXmlNode(p, "Alpha", f.ParameterAlpha);
            xml.AppendXmlNode(p, "Gamma", f.ParameterGamma);
            xml.AppendXmlNode(p, "Dcrit", f.ParameterDcrit);
        }

        public override string ToString()
        {
            // A fixed label, whatever the list contains.
            return "Breakage and Selection";
        }
    }
}
