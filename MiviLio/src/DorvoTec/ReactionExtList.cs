/*
 * Keeps a unit's reactions in an untyped ArrayList whose items are cast to Reaction in every loop,
 * so an item of any other type throws there. Serialize writes a version stamp, the count and then
 * each reaction, and Deserialize reads them back in that order into a new list. Clone fills a new
 * list with each reaction's own Clone result, and the two writer methods put reactions into an XML
 * element and into spreadsheet rows.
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
    /// The reactions of a unit.
    /// </summary>
    [Serializable()]
    public class ReactionExtList : ICloneable, IInlineSerialization
    {
        private ArrayList reactionList = new ArrayList();
        private bool deserializing;

        public ReactionExtList()
        {
        }

        protected ReactionExtList(StructuredDeserializationArchive archive)
        {
        }

        public ArrayList ReactionList
        {
            get { return reactionList; }
            // The setter stores the given list itself, not a copy, so later changes through either
            // reference show in both.
            set { reactionList = value; }
        }

        public int Add(Reaction reaction)
        {
            return reactionList.Add(reaction);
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
            // The count goes before the items so Deserialize knows how many objects to read; three
            // reactions give the version, 3, then three objects.
            archive.Write(reactionList.Count);
            foreach (Reaction r in reactionList)
            {
                archive.WriteObject(r);
            }
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            // A fresh list drops whatever was held before, instead of appending the loaded
            // reactions to it.
            reactionList = new ArrayList();
            int count = archive.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                // An object that is not a Reaction is stored as null by the as cast, and a later
                // Clone then throws on it.
                reactionList.Add(archive.ReadObject() as Reaction);
            }
        }

        public object Clone()
        {
            ReactionExtList l = new ReactionExtList();
            foreach (Reaction r in reactionList)
            {
                l.reactionList.Add(r.Clone());
            }
            return l;
        }

        /// <summary>
        /// Appends a ReactionList node with one parameter per reaction under node.
        /// </summary>
        public void XmlWriteReactions(XmlNode node)
        {
            CycadXml xml = new CycadXml();
            XmlElement list = node.OwnerDocument.CreateElement("ReactionList");
            foreach (Reaction r in reactionList)
            {
                XmlNode p = xml.AppendXmlParameterNode(list, "Reaction", r.Equation, "");
                xml.AppendXmlNode(p, "BaseComponent", r.BaseComponent);
                xml.AppendXmlNode(p, "Conversion", r.Conversion.Percentage);
            }
            node.AppendChild(list);
        }

        /// <summary>
        /// Writes one row per reaction (equation, base component, conversion) to the process
        /// design criteria sheet below row and returns the last row written.
        /// </summary>
        public int WriteReactionsPDC(int row, FarPoint.Win.Spread.SheetView pdc, ArrayList reactions)
        {
            // Works on the reactions argument, not this list; from row 10 with two reactions it
            // writes rows 11 and 12 and returns 12, and an empty list returns row unchanged.
            int lastRow = row;
            foreach (Reaction r in reactions)
            {
                lastRow++;
                pdc.Cells[lastRow, 1].Text = r.Equation;
                pdc.Cells[lastRow, 3].Text = r.BaseComponent;
                pdc.Cells[lastRow, 4].Text = r.Conversion.Percentage + " " + r.Conversion.Unit;
            }
            return lastRow;
        }

        public override string ToString()
        {
            return "Reactions";
        }
    }
}
