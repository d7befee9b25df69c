using System;
using System.ComponentModel;

namespace IxdaLio.ToolboxCore
{
    /// <summary>
    /// Text Buffer Style Range class.
    /// </summary>
    [ToolboxItem(false)]
    [Description("Text Buffer Style Range class.")]
    sealed public class TextBufferStyleRange
    {
        /// <summary>
        /// The end position in the editor text buffer for this style range.
        /// </summary>
        [Description("The end position in the editor text buffer for this style range.")]
        private int endPosition;

        /// <summary>
        /// The start position in the editor text buffer for this style range.
        /// </summary>
        [Description("The start position in the editor text buffer for this style range.")]
        private int startPosition;

        /// <summary>
        /// The style ID for this style range.
        /// </summary>
        [Description("The style ID for this style range.")]
        private TextBufferStyleID styleID;

        /// <summary>
        /// Copy constructor.
        /// </summary>
        [Description("Copy constructor.")]
        public TextBufferStyleRange(TextBufferStyleRange other)
        {
            // The copy constructor copies values, so later edits to either range do not affect the
            // other; a null argument throws here.
            this.startPosition = -1;

            this.endPosition = -1;

            this.styleID = TextBufferStyleID.Normal;

            // The end position is taken as exclusive by the collection, so a range from 0 to 5
            // covers five characters.
            this.startPosition = other.startPosition;
            this.endPosition = other.endPosition;
            this.styleID = other.styleID;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public TextBufferStyleRange(int startPosition,
                                    int endPosition,
                                    TextBufferStyleID styleID)
        {
            this.startPosition = -1;

            this.endPosition = -1;

            this.styleID = TextBufferStyleID.Normal;

            // No check orders start before end; callers of the collection keep that rule.
            this.startPosition = startPosition;

            this.endPosition = endPosition;

            this.styleID = styleID;
        }

        /// <summary>
        /// The end position in the editor text buffer for this style range.
        /// </summary>
        [Description("The end position in the editor text buffer for this style range.")]
        public int EndPosition
        {
            get
            {
                return this.endPosition;
            }
            set
            {
                this.endPosition = value;
            }
        }

        /// <summary>
        /// The start position in the editor text buffer for this style range.
        /// </summary>
        [Description("The start position in the editor text buffer for this style range.")]
        public int StartPosition
        {
            get
            {
                return this.startPosition;
            }
            set
            {
                this.startPosition = value;
            }
        }

        /// <summary>
        /// The style ID in the editor text buffer for this style range.
        /// </summary>
        [Description("The style ID in the editor text buffer for this style range.")]
        public TextBufferStyleID StyleID
        {
            get
            {
                return this.styleID;
            }
            set
            {
                this.styleID = value;
            }
        }
    }
}
