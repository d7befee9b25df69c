using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// A partition (efficiency) curve of a size separator for one component or overall: its name, the variable it is given by, its unit and up to four parameters (d50, sharpness, short circuit, reference cut point).
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PartitionCurve : ICloneable, IInlineSerialization
    {
        /// <summary>
        /// Fields start as text rather than null; null can still be set through the properties and
        /// is then written out as an empty string.
        /// </summary>
        private string component = "";
        private string state = "";
        private string partitionCurveName = "Whiten";
        private string partitionCurveVariable = "d50";
        private string partitionCurveUnit = "mm";
        private string partitionCurveParameter1 = "0.0";
        private string partitionCurveParameter2 = "0.0";
        private string partitionCurveParameter3 = "0.0";
        private string partitionCurveParameter4 = "0.0";
        private string targetProductSize = "0.0";
        private string targetPassing = "80.0";
        /// <summary>
        /// Not written by Serialize, so its value does not survive a save and load.
        /// </summary>
        private bool deserializing;

        public PartitionCurve()
        {
        }

        /// <summary>
        /// Reads nothing from the archive; the fields keep their initializer defaults until
        /// Deserialize assigns them.
        /// </summary>
        protected PartitionCurve(StructuredDeserializationArchive archive)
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

        public string PartitionCurveName
        {
            get { return partitionCurveName; }
            set { partitionCurveName = value; }
        }

        public string PartitionCurveVariable
        {
            get { return partitionCurveVariable; }
            set { partitionCurveVariable = value; }
        }

        public string PartitionCurveUnit
        {
            get { return partitionCurveUnit; }
            set { partitionCurveUnit = value; }
        }

        public string PartitionCurveParameter1
        {
            get { return partitionCurveParameter1; }
            set { partitionCurveParameter1 = value; }
        }

        public string PartitionCurveParameter2
        {
            get { return partitionCurveParameter2; }
            set { partitionCurveParameter2 = value; }
        }

        public string PartitionCurveParameter3
        {
            get { return partitionCurveParameter3; }
            set { partitionCurveParameter3 = value; }
        }

        public string PartitionCurveParameter4
        {
            get { return partitionCurveParameter4; }
            set { partitionCurveParameter4 = value; }
        }

        public string TargetProductSize
        {
            get { return targetProductSize; }
            set { targetProductSize = value; }
        }

        public string TargetPassing
        {
            get { return targetPassing; }
            set { targetPassing = value; }
        }

        [Browsable(false)]
        public bool Deserializing
        {
            get { return deserializing; }
            set { deserializing = value; }
        }

        /// <summary>
        /// Writes the version header and then the eleven fields in a fixed order, mapping null to
        /// an empty string, so a field set to null comes back from Deserialize as "" and not as
        /// null.
        /// </summary>
        public void Serialize(StructuredSerializationArchive archive)
        {
            archive.WriteVersion(1, 0, 0, 0);
            archive.Write(component == null ? "" : component);
            archive.Write(state == null ? "" : state);
            archive.Write(partitionCurveName == null ? "" : partitionCurveName);
            archive.Write(partitionCurveVariable == null ? "" : partitionCurveVariable);
            archive.Write(partitionCurveUnit == null ? "" : partitionCurveUnit);
            archive.Write(partitionCurveParameter1 == null ? "" : partitionCurveParameter1);
            archive.Write(partitionCurveParameter2 == null ? "" : partitionCurveParameter2);
            archive.Write(partitionCurveParameter3 == null ? "" : partitionCurveParameter3);
            archive.Write(partitionCurveParameter4 == null ? "" : partitionCurveParameter4);
            archive.Write(targetProductSize == null ? "" : targetProductSize);
            archive.Write(targetPassing == null ? "" : targetPassing);
        }

        /// <summary>
        /// Reads the strings in exactly the order Serialize wrote them; adding, removing or moving
        /// a field on one side alone shifts every later value into the wrong field.
        /// </summary>
        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            component = archive.ReadString();
            state = archive.ReadString();
            partitionCurveName = archive.ReadString();
            partitionCurveVariable = archive.ReadString();
            partitionCurveUnit = archive.ReadString();
            partitionCurveParameter1 = archive.ReadString();
            partitionCurveParameter2 = archive.ReadString();
            partitionCurveParameter3 = archive.ReadString();
            partitionCurveParameter4 = archive.ReadString();
            targetProductSize = archive.ReadString();
            targetPassing = archive.ReadString();
        }

        /// <summary>
        /// A shallow copy is enough because strings are immutable: setting a property on the copy
        /// replaces its own reference and leaves the original unchanged.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>
        /// The expandable property grid entry shows this text; a null name gives a null result.
        /// </summary>
        public override string ToString()
        {
            return partitionCurveName;
        }
    }
}
