using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// A process quantity held as the text the user typed and the text of its unit. The named
    /// accessor of each derived class (Temperature, Pressure, ...) reads and writes the value.
    /// Cloneable and saved inline through the structured archive.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ValueAndUnitConverter))]
    public abstract class ValueAndUnitBase : ICloneable, IInlineSerialization
    {
        protected internal string value;
        protected string unit;
        [NonSerialized()]
        private object parent;
        private bool fromConvert;
        private bool deserializing;

        protected ValueAndUnitBase(string value, string unit)
        {
            this.value = value;
            this.unit = unit;
        }

        /// <summary>
        /// The unit text shown beside the value.
        /// </summary>
        [Description("The unit of the value.")]
        public string Unit
        {
            get { return unit; }
            set { unit = value; }
        }

        /// <summary>
        /// The element that owns this value (set by the owner's AssignPaternity).
        /// </summary>
        [Browsable(false)]
        public object Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        /// <summary>
        /// True while the owner loads the value from XML (set by the owner's CanUndo).
        /// </summary>
        [Browsable(false)]
        public bool FromConvert
        {
            get { return fromConvert; }
            set { fromConvert = value; }
        }

        [Browsable(false)]
        public bool Deserializing
        {
            get { return deserializing; }
            set { deserializing = value; }
        }

        public virtual void Serialize(StructuredSerializationArchive archive)
        {
            archive.WriteVersion(1, 0, 0, 0);
            archive.Write(value == null ? "" : value);
            archive.Write(unit == null ? "" : unit);
        }

        public virtual void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            value = archive.ReadString();
            unit = archive.ReadString();
        }

        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// The value text alone; callers write it where the unit goes in its own field.
        /// </summary>
        public override string ToString()
        {
            return value;
        }
    }
}
