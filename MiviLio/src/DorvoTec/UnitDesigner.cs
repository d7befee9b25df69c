/*
 * Holds a design entry's name, process unit number and own number, plus a link to an owning
 * Element. Serialize writes a version stamp, the name and the two numbers, and Deserialize reads
 * them back in that order. The owner is not in that data and is marked NonSerialized, so after a
 * load it stays null until SetOwner is called.
 */
using System;
using System.Collections;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// A design specification attached to a process unit (listed in the unit's UnitDesigners).
    /// </summary>
    [Serializable()]
    public class UnitDesigner : ICloneable, IInlineSerialization
    {
        private string name = "";
        /// <summary>
        /// Both numbers start at -1 until they are set.
        /// </summary>
        private int processUnitID = -1;
        private int unitDesignerID = -1;
        [NonSerialized()]
        private Element owner;
        private bool deserializing;

        public UnitDesigner()
        {
        }

        protected UnitDesigner(StructuredDeserializationArchive archive)
        {
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int ProcessUnitID
        {
            get { return processUnitID; }
            set { processUnitID = value; }
        }

        public int UnitDesignerID
        {
            get { return unitDesignerID; }
            set { unitDesignerID = value; }
        }

        [Browsable(false)]
        public Element Owner
        {
            get { return owner; }
        }

        /// <summary>
        /// This is the only way to set the owner, because the Owner property has no setter.
        /// </summary>
        public void SetOwner(Element owner)
        {
            this.owner = owner;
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
            archive.Write(name == null ? "" : name);
            archive.Write(processUnitID);
            archive.Write(unitDesignerID);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            name = archive.ReadString();
            processUnitID = archive.ReadInt32();
            unitDesignerID = archive.ReadInt32();
        }

        public object Clone()
        {
            UnitDesigner u = MemberwiseClone() as UnitDesigner;
            // The copy starts with no owner, so SetOwner must be called to attach it to an
            // element.
            u.owner = null;
            return u;
        }

        public override string ToString()
        {
            return name;
        }
    }
}
