using IxdaLio;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Serialization;
using DorvoTec;
using System.ComponentModel;
using System.Xml;

namespace ValleDex
{    
    /// <summary>
    /// Electric pump drawing element. Draws itself on the flowsheet.
    /// </summary>
	public  class PumpBase : PFDLibProcessUnitBase
    {
		private PumpSpeed					pumpSpeed = new PumpSpeed();
            
        #region Connection Points

        /// <summary>
        /// Connection point for gland seal water use
        /// </summary>
        public ConnectionPoint glandsealwater = new ConnectionPoint(ConnectionPointType.Inlet, ElementPointPositionType.Left, "Gland Seal Water");

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="PumpBase"/> class.
        /// </summary>
        public PumpBase()
        {
        }

        #region S E R I A L I Z A T I O N

        /// <summary>
        /// Initializes a new instance of the <see cref="PumpBase"/> class.
        /// </summary>
        /// <param name="archive">
        /// The deserialization archive being used.
        /// </param>
        [Description("Constructor.")]
        protected PumpBase(StructuredDeserializationArchive archive) : base(archive)
		{
		}

		/// <summary>
		/// Serializes the object info part for the element.
		/// </summary>
		/// <param name="archive">Archive.</param>
		[Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
			base.SerializeObjectInfo(archive);

			// This version block comes after the base class data, and reads must follow the same
			// order.
			archive.WriteVersion((byte)2, (byte)0, (byte)0, (byte)8);
			archive.WriteObject(pumpSpeed);
			}

		/// <summary>
		/// Deserializes the object info part for the element.
		/// </summary>
		/// <param name="archive">Archive.</param>
		[Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

			int pumpElementVersion = archive.ReadVersion((byte)2, (byte)0, (byte)0, (byte)8);
			// A stored object of another type leaves pumpSpeed null.
			pumpSpeed = archive.ReadObject() as PumpSpeed;
		}
        #endregion

        #region UTILITY METHODS

        // CADPRO-1352: Pump should not inherit the reactions, it should try to set it bue always as null.
        [Browsable(false)]
		/// <summary>
		/// overrite the reactions.
		/// </summary>
		public override string Reactions
        {
            get
            {
				// A pump always reports no reactions, whatever the base class holds.
				return null;
            }
        }

        #endregion

        #region BRINORIO PROPERTIES
            
        #endregion

        #region C L O N I N G

        /// <summary>
        /// Clones the internals.
        /// </summary>
        /// <param name="shallowCopy">Shallow copy.</param>
        /// <param name="resetNontransferableData">Reset nontransferable data.</param>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // Only copies into another PumpBase get the speed data.
            if (!(shallowCopy is PumpBase))
                return;

            (shallowCopy as PumpBase).pumpSpeed = this.pumpSpeed;
        }

        #endregion
        #region E V E N T S

        #region A D D  T O  D I A G R A M

        /// <summary>
        /// Called when added to diagram.
        /// </summary>
        /// <param name="document">The document.</param>
        protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram(document);
		}
		#endregion
    
        #region X M L   P R O C E S S   U N I T

        /// <param name="node">Node that this unit operation should append to.</param>
        /// <param name="doc">Document to create xml nodes from</param>
		public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
		{
			base.XmlProcessUnit(node, doc);
		}

		#endregion
		#endregion
    }
}
