/*
 * Wraps a single process stream tag string so it can appear as an expandable entry in the property
 * grid and be saved as a nested object with its own version header. Clone's shallow copy is
 * independent because the only data is a string and a bool, and ToString shows the tag.
 */
using System;
using System.Collections;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// The tag of a process stream.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class ProcessStreamTagAndPosition : ICloneable, IInlineSerialization
    {
        private string processStreamTag = "";
        private bool deserializing;

        public ProcessStreamTagAndPosition()
        {
        }

        /// <summary>
        /// Reads nothing from the archive; the tag stays empty until Deserialize runs.
        /// </summary>
        protected ProcessStreamTagAndPosition(StructuredDeserializationArchive archive)
        {
        }

        public string ProcessStreamTag
        {
            get { return processStreamTag; }
            set { processStreamTag = value; }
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
            // Null is written as an empty string, so a cleared tag reads back as "".
            archive.Write(processStreamTag == null ? "" : processStreamTag);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            processStreamTag = archive.ReadString();
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return processStreamTag;
        }
    }
}
