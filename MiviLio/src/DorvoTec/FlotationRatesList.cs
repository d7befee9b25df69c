/*
 * Keeps a list of Separation objects together with a grade string. Serialize writes the grade,
 * then the list length, then each Separation. Deserialize reads the grade, replaces the list with
 * a new one, and reads back as many objects as the stored length says, so the count must come
 * before the items. Clone builds a fresh list of cloned entries.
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
    /// The flotation rate constants (one separation per component) and the concentrate grade.
    /// </summary>
    [Serializable()]
    public class FlotationRatesList : ICloneable, IInlineSerialization
    {
        private List<Separation> separationList = new List<Separation>();
        private string grade = "0.0";
        private bool deserializing;

        public FlotationRatesList()
        {
        }

        protected FlotationRatesList(StructuredDeserializationArchive archive)
        {
        }

        public List<Separation> SeparationList
        {
            get { return separationList; }
            set { separationList = value; }
        }

        public string Grade
        {
            get { return grade; }
            set { grade = value; }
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
            archive.Write(grade == null ? "" : grade);
            // For example, three separations write 3 and then three objects, and Deserialize loops
            // three times; an empty list writes 0 and reads back as an empty list.
            archive.Write(separationList.Count);
            foreach (Separation s in separationList)
            {
                archive.WriteObject(s);
            }
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            grade = archive.ReadString();
            separationList = new List<Separation>();
            int count = archive.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                separationList.Add(archive.ReadObject() as Separation);
            }
        }

        public object Clone()
        {
            FlotationRatesList f = MemberwiseClone() as FlotationRatesList;
            // A new list is needed because MemberwiseClone would share the original's; each entry
            // is also cloned, so changes to the copy's separations stay in the copy.
            f.separationList = new List<Separation>();
            foreach (Separation s in separationList)
            {
                f.separationList.Add(s.Clone() as Separation);
            }
            return f;
        }
    }
}
