/*
 * Extends a routing connector with a stream number, a tag holder, a mass-balance record and a
 * connection tag string. Serialization calls the base first and then appends this class's own
 * versioned block, so the base data comes before these fields in the archive and deserialization
 * has to read in the same order. CloneInternals gives the copy Clone results for the tag holder
 * and the mass-balance record, and leaves the number and connection tag alone.
 */
using System;
using System.Collections;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// A process stream: the routed connector that carries material from an outlet of one unit
    /// to an inlet of another, with its number, its tag and its mass balance.
    /// </summary>
    public class ProcessStream : RoutingConnector
    {
        /// <summary>
        /// Starts at -1, which a new stream reports until ProcessStreamID is set.
        /// </summary>
        private int processStreamID = -1;
        private ProcessStreamTagAndPosition processStreamTagAndPosition = new ProcessStreamTagAndPosition();
        private MassBalanceStream mbStream = new MassBalanceStream();
        private string connectionTag = "";

        public ProcessStream()
        {
        }

        protected ProcessStream(StructuredDeserializationArchive archive) : base(archive)
        {
        }

        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The base writes first and DeserializeObjectInfo reads the base first, so both sides
            // must keep this order; the version header marks the start of this class's fields.
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(1, 0, 0, 0);
            archive.Write(processStreamID);
            archive.WriteObject(processStreamTagAndPosition);
            archive.WriteObject(mbStream);
            archive.Write(connectionTag == null ? "" : connectionTag);
        }

        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(1, 0, 0, 0);
            // Reads the values back in the written order: number, tag holder, mass-balance stream,
            // connection tag; a stored object of another type makes its as cast yield null.
            processStreamID = archive.ReadInt32();
            processStreamTagAndPosition = archive.ReadObject() as ProcessStreamTagAndPosition;
            mbStream = archive.ReadObject() as MassBalanceStream;
            connectionTag = archive.ReadString();
        }

        /// <summary>
        /// The base clone step runs first. The copy then gets Clone results for the tag holder and
        /// the mass-balance stream, so it does not hold the same tag holder instance as this
        /// stream. The is check skips this step when the copy is not a ProcessStream.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
            if (shallowCopy is ProcessStream)
            {
                (shallowCopy as ProcessStream).processStreamTagAndPosition = processStreamTagAndPosition.Clone() as ProcessStreamTagAndPosition;
                (shallowCopy as ProcessStream).mbStream = mbStream.Clone() as MassBalanceStream;
            }
        }

        [Category("Process Stream")]
        [CycadElement]
        public int ProcessStreamID
        {
            get { return processStreamID; }
            set { processStreamID = value; }
        }

        [Category("Process Stream")]
        [CycadElement]
        public ProcessStreamTagAndPosition ProcessStreamTagAndPosition
        {
            get { return processStreamTagAndPosition; }
            set { processStreamTagAndPosition = value; }
        }

        /// <summary>
        /// The tag of the splitter outlet the stream leaves from.
        /// </summary>
        [Browsable(false)]
        public string ConnectionTag
        {
            get { return connectionTag; }
            set { connectionTag = value; }
        }

        [Browsable(false)]
        public MassBalanceStream MBStream
        {
            get { return mbStream; }
            set { mbStream = value; }
        }
    }
}
