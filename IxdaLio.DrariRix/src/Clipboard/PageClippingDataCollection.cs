using System.Collections;

using IxdaLio.DrariRix.Actions;

using System;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Clipboard
{
    /// <summary>
    /// Page Clipping Data Collection class
    /// </summary>
    [Description("Page Clipping Data Collection class")]    
    public class PageClippingDataCollection : CollectionBase
    {
        /// <summary>
        /// Add a page clipping data
        /// </summary>
        [Description("Add a page clipping data")]    
        public int Add(PageClippingData pageClippingData)
        {
            return List.Add(pageClippingData);
        }

        /// <summary>
        /// Check for a page clipping data
        /// </summary>
        [Description("Check for a page clipping data")]    
        public bool Contains(PageClippingData pageClippingData)
        {
            return List.Contains(pageClippingData);
        }

        /// <summary>
        /// Return index of a page clipping data
        /// </summary>
        [Description("Return index of a page clipping data")]    
        public int IndexOf(PageClippingData pageClippingData)
        {
            return List.IndexOf(pageClippingData);
        }
        
        /// <summary>
        /// Insert a page clipping data
        /// </summary>
        [Description("Insert a page clipping data")]    
        public void Insert(int index, PageClippingData pageClippingData)
        {
            List.Insert(index, pageClippingData);
        }

        /// <summary>
        /// Converts a simple page collection into a page clipping data collection.
        /// </summary>
        [Description("Converts a simple page collection into a page clipping data collection.")]    
        public static explicit operator PageClippingDataCollection(SimplePageCollection pages)
        {
            // Each page is wrapped in new PageClippingData, which differs from
            // page.GetClippingData in PageClipping; a null collection makes the foreach throw.
            PageClippingDataCollection dataCollection = new PageClippingDataCollection();

            foreach(Page page in pages)
            {
                dataCollection.Add(new PageClippingData(page));
            }

            return dataCollection;
        }

        /// <summary>
        /// Remove a page clipping data
        /// </summary>
        [Description("Remove a page clipping data")]    
        public void Remove(PageClippingData pageClippingData)
        {
            List.Remove(pageClippingData);
        }

        /// <summary>
        /// The PageClippingData at a specified index
        /// </summary>
        [Description("The PageClippingData at a specified index")]    
        public PageClippingData this[int index]
        {
            get
            {
                // The "as" cast returns null for an item of another type instead of throwing.
                return List[index] as PageClippingData;
            }
            set
            {
                List[index] = value;
            }
        }
    }
}
