/*
 * Pairs an outlet stream, given by tag and number, with a split fraction held as a double.
 * Serialize writes a version stamp and then the tag, number and fraction, and Deserialize reads
 * them back in that order as a string, an Int32 and a double. Clone is a memberwise copy, which is
 * fully independent because every field is a string, a number or a bool.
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
    /// The fraction of a stream splitter's feed that goes to one of its outlet streams (by stream number and tag).
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Split : ICloneable, IInlineSerialization
    {
        private string processStreamTag = "";
        /// <summary>
        /// A new Split holds -1 here and an empty tag until the constructor or the setters supply a
        /// stream.
        /// </summary>
        private int processStreamID = -1;
        private double splitFraction = 0.0;
        private bool deserializing;

        public Split()
        {
        }

        public Split(string processStreamTag, int processStreamID, double splitFraction)
        {
            this.processStreamTag = processStreamTag;
            this.processStreamID = processStreamID;
            this.splitFraction = splitFraction;
        }

        protected Split(StructuredDeserializationArchive archive)
        {
        }

        public string ProcessStreamTag
        {
            get { return processStreamTag; }
            set { processStreamTag = value; }
        }

        public int ProcessStreamID
        {
            get { return processStreamID; }
            set { processStreamID = value; }
        }

        public double SplitFraction
        {
            get { return splitFraction; }
            set { splitFraction = value; }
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
            // A null tag is written as "", so it loads back as an empty string.
            archive.Write(processStreamTag == null ? "" : processStreamTag);
            archive.Write(processStreamID);
            archive.Write(splitFraction);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            processStreamTag = archive.ReadString();
            processStreamID = archive.ReadInt32();
            splitFraction = archive.ReadDouble();
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            // The tag is the display text, so a Split made with a null tag shows null.
            return processStreamTag;
        }
    }
}
