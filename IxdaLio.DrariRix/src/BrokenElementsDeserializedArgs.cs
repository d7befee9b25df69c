using System;
using System.ComponentModel;

namespace IxdaLio.DrariRix
{
    /// <summary>
    /// Broken Elements Deserialized Args class.
    /// </summary>
    [Description("Broken Elements Deserialized Args class.")]
    public class BrokenElementsDeserializedArgs : EventArgs
    {
        /// <summary>
        /// The collection of broken elements deserialized.
        /// </summary>
        [Description("The collection of broken elements deserialized.")]
        private SimpleElementCollection brokenElements;

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public BrokenElementsDeserializedArgs(SimpleElementCollection brokenElements)
        {
            // No null check is made, so a null collection is stored as is, and handlers reading
            // BrokenElements must allow for null.
            this.brokenElements = brokenElements;
        }

        /// <summary>
        /// The collection of broken elements deserialized.
        /// </summary>
        [Description("The collection of broken elements deserialized.")]
        public SimpleElementCollection BrokenElements
        {
            get
            {
                // There is no setter, and this class assigns the field only in the constructor.
                return this.brokenElements;
            }
        }

    }
}
