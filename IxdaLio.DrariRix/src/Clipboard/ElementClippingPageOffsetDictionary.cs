using System;
using System.Collections;
using System.ComponentModel;

using IxdaLio.Utility;
using IxdaLio.Serialization;

using IxdaLio.DrariRix.Geometry2D;


namespace IxdaLio.DrariRix.Clipboard
{
    /// <summary>
    /// Element Clipping Page Offset Dictionary class.
    /// </summary>
    [Description("Element Clipping Page Offset Dictionary class.")]
    public sealed class ElementClippingPageOffsetDictionary : DictionaryBase
    {
        /// <summary>
        /// Adds a offset to the dictionary.
        /// </summary>
        [Description("Adds a offset to the dictionary.")]
        public void Add(string page, Point2D offset)
        {
            // Dictionary.Add throws on a duplicate page key or a null key; use the indexer to
            // overwrite.
            Dictionary.Add(page, offset);
        }

        /// <summary>
        /// Determines if a offset is in the dictionary.
        /// </summary>
        [Description("Determines if a offset is in the dictionary.")]
        public bool Contains(string page)
        {
            return Dictionary.Contains(page);
        }

        /// <summary>
        /// The Point2D at a specified name.
        /// </summary>
        [Description("The Point2D at a specified name.")]
        public Point2D this[string page]
        {
            // Reading a page that is not present gives null, and the unboxing cast then throws if
            // Point2D is a struct.
            get { return (Point2D)Dictionary[page]; }
            set { Dictionary[page] = value; }
        }

        /// <summary>
        /// Removes a offset from the dictionary.
        /// </summary>
        [Description("Removes a offset from the dictionary.")]
        public void Remove(string page)
        {
            // Removing a key that is not present does nothing.
            Dictionary.Remove(page);
        }
    }
}
