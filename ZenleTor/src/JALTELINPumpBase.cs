using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using System.Xml;
using ValleDex;
using DorvoTec;


namespace ZenleTor
{
    /// <summary>
    /// Base for pumps. It adds connection-point positioning and coloring on diagram add, and
    /// provides a results hook that does nothing at this level.
    /// </summary>
    public class JALTELINPumpBase:JALTELINProcessBase
    {
        public JALTELINPumpBase()
        {
           
        }
        #region Serialization

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="archive">The structured deserialization archive.</param>
        /// <remarks>
        ///     Used while deserializing a document.
        /// </remarks>
        [Description("Constructor.")]
        protected JALTELINPumpBase(StructuredDeserializationArchive archive)
            : base(archive) { }

        /// <summary>
        ///     Serializes the object info part for the element.
        /// </summary>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            archive.WriteVersion(
                2/* major */,
                0/* minor */,
                0/* release */,
                2/* build */);
        }

        /// <summary>
        ///     Deserializes the object info part for the element.
        /// </summary>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            archive.ReadVersion(
                2/* major */,
                0/* minor */,
                0/* release */,
                2/* build */);
        }
        #endregion
        #region ----public methods----
        /// <summary>
        /// This is used to clone the object, used for aggregation and composition.
        /// This is an Internal method and should not be used externally.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        #endregion

        protected override void OnAddToDiagram(IxdaLio.DrariRix.Document document)
        {
            base.OnAddToDiagram(document);
            this.AssignPaternity();
            // Runs after the base pass has hidden data and design points, then positions the
            // points before coloring them.
            this.PositionConnectionPoints();
            
            ColorConnectionPoints();
           
        }

        public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
        }

        /// <summary>
        /// Empty by default. Pump types that report results override this.
        /// </summary>
        public virtual void XmlProcessUnitResults(XmlNode nodeP)
        {
          
        }
    }
}
