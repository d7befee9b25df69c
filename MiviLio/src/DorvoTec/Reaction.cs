/*
 * Describes one reaction by its equation text, the base component whose conversion is given, and
 * that conversion as a percentage starting at "100.0". Serialize writes the two strings and then
 * the conversion as a nested object behind a version header, and Deserialize reads them back in
 * the same order. Clone copies the conversion through its own Clone so the copy does not reuse the
 * original's reference.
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
    /// One reaction of a unit: its equation and the conversion of its base component.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Reaction : ICloneable, IInlineSerialization
    {
        private string equation = "";
        private string baseComponent = "";
        private ValueAndPercentage conversion = new ValueAndPercentage("100.0");
        private bool deserializing;

        public Reaction()
        {
        }

        protected Reaction(StructuredDeserializationArchive archive)
        {
        }

        /// <summary>
        /// Description texts appear in the property grid's help area when the matching property is
        /// selected.
        /// </summary>
        [Description("The reaction equation, e.g. CuO + H2SO4 = CuSO4 + H2O.")]
        public string Equation
        {
            get { return equation; }
            set { equation = value; }
        }

        [Description("The component whose conversion is given.")]
        public string BaseComponent
        {
            get { return baseComponent; }
            set { baseComponent = value; }
        }

        [Description("The conversion of the base component.")]
        public ValueAndPercentage Conversion
        {
            get { return conversion; }
            set { conversion = value; }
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
            archive.Write(equation == null ? "" : equation);
            archive.Write(baseComponent == null ? "" : baseComponent);
            // Strings go first, with null mapped to empty, and then the conversion as a nested
            // object; Deserialize relies on this order.
            archive.WriteObject(conversion);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            equation = archive.ReadString();
            baseComponent = archive.ReadString();
            // If the stored object is not a ValueAndPercentage, the as cast leaves conversion
            // null.
            conversion = archive.ReadObject() as ValueAndPercentage;
        }

        public object Clone()
        {
            // The shallow copy can share the strings because they are immutable; conversion is
            // cloned without a null check, so it must be set when Clone is called.
            Reaction r = MemberwiseClone() as Reaction;
            r.conversion = conversion.Clone() as ValueAndPercentage;
            return r;
        }

        /// <summary>
        /// Shows the equation text as the object's label in the property grid.
        /// </summary>
        public override string ToString()
        {
            return equation;
        }
    }
}
