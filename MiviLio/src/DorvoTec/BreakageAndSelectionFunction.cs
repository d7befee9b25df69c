/*
 * Holds the settings of one breakage and selection function: the component and state it applies
 * to, a P80 matching flag, and a set of parameters kept as text that start at "0.0". Serialize
 * writes a version and then every field in a fixed order, and Deserialize reads them back in that
 * same order. Clone is a memberwise copy, which fully separates the copy because every field is a
 * string or a bool.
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
    /// The breakage and selection function parameters of one component (or overall) in a population balance mill or crusher model.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class BreakageAndSelectionFunction : ICloneable, IInlineSerialization
    {
        /// <summary>
        /// Starts empty rather than null; ToString returns this name, so it is the label a new
        /// instance shows.
        /// </summary>
        private string component = "";
        private string state = "";
        private bool matchP80 = false;
        /// <summary>
        /// Parameters are stored as text, not numbers, and nothing in this class parses them.
        /// </summary>
        private string parameterS = "0.0";
        private string parameterS2 = "0.0";
        private string parameterAlpha = "0.0";
        private string parameterGamma = "0.0";
        private string parameterGamma2 = "0.0";
        private string parameterDcrit = "0.0";
        private string parameterK = "0.0";
        private string parameterN1 = "0.0";
        private string parameterN2 = "0.0";
        private string parameterN3 = "0.0";
        private string pebblePercentage = "0.0";
        private bool deserializing;

        public BreakageAndSelectionFunction()
        {
        }

        /// <summary>
        /// Only names the component and state; every parameter keeps its "0.0" default and MatchP80
        /// stays false.
        /// </summary>
        public BreakageAndSelectionFunction(string component, string state)
        {
            this.component = component;
            this.state = state;
        }

        /// <summary>
        /// Reads nothing from the archive, so the instance holds the field defaults.
        /// </summary>
        protected BreakageAndSelectionFunction(StructuredDeserializationArchive archive)
        {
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

        public bool MatchP80
        {
            get { return matchP80; }
            set { matchP80 = value; }
        }

        public string ParameterS
        {
            get { return parameterS; }
            set { parameterS = value; }
        }

        public string ParameterS2
        {
            get { return parameterS2; }
            set { parameterS2 = value; }
        }

        public string ParameterAlpha
        {
            get { return parameterAlpha; }
            set { parameterAlpha = value; }
        }

        public string ParameterGamma
        {
            get { return parameterGamma; }
            set { parameterGamma = value; }
        }

        public string ParameterGamma2
        {
            get { return parameterGamma2; }
            set { parameterGamma2 = value; }
        }

        public string ParameterDcrit
        {
            get { return parameterDcrit; }
            set { parameterDcrit = value; }
        }

        public string ParameterK
        {
            get { return parameterK; }
            set { parameterK = value; }
        }

        public string ParameterN1
        {
            get { return parameterN1; }
            set { parameterN1 = value; }
        }

        public string ParameterN2
        {
            get { return parameterN2; }
            set { parameterN2 = value; }
        }

        public string ParameterN3
        {
            get { return parameterN3; }
            set { parameterN3 = value; }
        }

        public string PebblePercentage
        {
            get { return pebblePercentage; }
            set { pebblePercentage = value; }
        }

        /// <summary>
        /// Hidden from the property grid so the flag does not appear among the function's
        /// parameters.
        /// </summary>
        [Browsable(false)]
        public bool Deserializing
        {
            get { return deserializing; }
            set { deserializing = value; }
        }

        public void Serialize(StructuredSerializationArchive archive)
        {
            // The version comes first, then the fields in a fixed order that Deserialize reads
            // back one for one; adding a field means changing both methods and the version
            // together.
            archive.WriteVersion(1, 0, 0, 0);
            // A null string is written as empty text, so no field is ever written as null.
            archive.Write(component == null ? "" : component);
            archive.Write(state == null ? "" : state);
            // The flag sits between the two text groups, so its position must match ReadBoolean in
            // Deserialize.
            archive.Write(matchP80);
            archive.Write(parameterS == null ? "" : parameterS);
            archive.Write(parameterS2 == null ? "" : parameterS2);
            archive.Write(parameterAlpha == null ? "" : parameterAlpha);
            archive.Write(parameterGamma == null ? "" : parameterGamma);
            archive.Write(parameterGamma2 == null ? "" : parameterGamma2);
            archive.Write(parameterDcrit == null ? "" : parameterDcrit);
            archive.Write(parameterK == null ? "" : parameterK);
            archive.Write(parameterN1 == null ? "" : parameterN1);
            archive.Write(parameterN2 == null ? "" : parameterN2);
            archive.Write(parameterN3 == null ? "" : parameterN3);
            archive.Write(pebblePercentage == null ? "" : pebblePercentage);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            component = archive.ReadString();
            state = archive.ReadString();
            matchP80 = archive.ReadBoolean();
            parameterS = archive.ReadString();
            parameterS2 = archive.ReadString();
            parameterAlpha = archive.ReadString();
            parameterGamma = archive.ReadString();
            parameterGamma2 = archive.ReadString();
            parameterDcrit = archive.ReadString();
            parameterK = archive.ReadString();
            parameterN1 = archive.ReadString();
            parameterN2 = archive.ReadString();
            parameterN3 = archive.ReadString();
            pebblePercentage = archive.ReadString();
        }

        /// <summary>
        /// A shallow copy is enough here: strings cannot be changed in place, so setting a property
        /// on the copy never touches the original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            // The component name is the text shown for this object, for example when it is
            // collapsed in the property grid.
            return component;
        }
    }
}
