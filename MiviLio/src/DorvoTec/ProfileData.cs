using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// One named profile (a series along a unit) and the name of its variable.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ProfileData : ICloneable, IInlineSerialization
    {
        private string name = "";
        private string variable = "";
        private bool deserializing;

        public ProfileData()
        {
        }

        /// <summary>
        /// Stores both arguments as given; a null argument is kept as null and later written out as
        /// an empty string.
        /// </summary>
        public ProfileData(string name, string variable)
        {
            this.name = name;
            this.variable = variable;
        }

        /// <summary>
        /// Reads nothing from the archive; both fields stay empty until Deserialize assigns them.
        /// </summary>
        protected ProfileData(StructuredDeserializationArchive archive)
        {
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Variable
        {
            get { return variable; }
            set { variable = value; }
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
            archive.Write(variable == null ? "" : variable);
        }

        /// <summary>
        /// Reads name and then variable, the order in which Serialize writes them; swapping the
        /// order on one side alone swaps the two values.
        /// </summary>
        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            name = archive.ReadString();
            variable = archive.ReadString();
        }

        /// <summary>
        /// A shallow copy is enough because both fields are immutable strings.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return name;
        }
    }
}
