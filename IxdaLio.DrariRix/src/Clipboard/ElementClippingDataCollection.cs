using System;
using System.Collections;
using System.ComponentModel;

using IxdaLio.Utility;
using IxdaLio.Serialization;


namespace IxdaLio.DrariRix.Clipboard
{
    /// <summary>
    /// Element Clipping Data Collection class.
    /// </summary>
    [Description("Element Clipping Data Collection class.")]
    public class ElementClippingDataCollection : CollectionBase
    {
        /// <summary>
        /// Add a element clipping data.
        /// </summary>
        [Description("Add a element clipping data.")]
        public int Add(ElementClippingData elementClippingData)
        {
            return List.Add(elementClippingData);
        }

        /// <summary>
        /// Check for a element clipping data.
        /// </summary>
        [Description("Check for a element clipping data.")]
        public bool Contains(ElementClippingData elementClippingData)
        {
            return List.Contains(elementClippingData);
        }

        /// <summary>
        /// Determine if the element clipping data collection contains an element with the given name.
        /// </summary>
        [Description("Determine if the element clipping data collection contains an element with the given name.")]
        public bool ContainsElement(string elementName)
        {
            // An element matches either by its own name or, when it is an ElementContainer, by a
            // child found under that name in its Elements; only one level of children is searched.
            foreach (ElementClippingData elementClippingData in this.List)
            {
                if (elementClippingData.Element.Name == elementName)
                    return true;

                // A null from the container's Elements indexer means no child of that name, so the
                // loop goes on to the next clipping.
                if (elementClippingData.Element is ElementContainer && (elementClippingData.Element as ElementContainer).Elements[elementName] != null)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The ElementClippingData at a specified index.
        /// </summary>
        [Description("The ElementClippingData at a specified index.")]
        public ElementClippingData this[int index]
        {
            // The "as" cast returns null rather than throwing if some other kind of object was
            // stored through the untyped list.
            get { return this.List[index] as ElementClippingData; }
            set { this.List[index] = value; }
        }

        /// <summary>
        /// Return index of a element clipping data.
        /// </summary>
        [Description("Return index of a element clipping data.")]
        public int IndexOf(ElementClippingData elementClippingData)
        {
            return List.IndexOf(elementClippingData);
        }

        /// <summary>
        /// Insert a element clipping data.
        /// </summary>
        [Description("Insert a element clipping data.")]
        public void Insert(int index, ElementClippingData elementClippingData)
        {
            List.Insert(index, elementClippingData);
        }

        /// <summary>
        /// Converts a simple element collection into a element clipping data collection.
        /// </summary>
        [Description("Converts a simple element collection into a element clipping data collection.")]
        public static explicit operator ElementClippingDataCollection(SimpleElementCollection elements)
        {
            ElementClippingDataCollection elementClippingDatas = new ElementClippingDataCollection();

            // Each element is wrapped in its own ElementClippingData in enumeration order; an
            // empty collection gives an empty result, never null.
            foreach (Element element in elements)
                elementClippingDatas.Add(new ElementClippingData(element));

            return elementClippingDatas;
        }

        /// <summary>
        /// Remove a element clipping data.
        /// </summary>
        [Description("Remove a element clipping data.")]
        public void Remove(ElementClippingData elementClippingData)
        {
            List.Remove(elementClippingData);
        }
    }
}
