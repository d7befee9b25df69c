using System;
using System.ComponentModel;
using System.Collections;

namespace IxdaLio.ToolBox.SplashScreen
{
    /// <summary>
    /// Product Text Collection class.
    /// </summary>
    [Description("Product Text Collection class.")]
    public sealed class ProductTextCollection : CollectionBase
    {
        /// <summary>
        /// Adds a product text to the collection.
        /// </summary>
        /// <param name="productText">The product text to add to the collection.</param>
        /// <returns>The index of the added product text.</returns>
        [Description("Adds a product text to the collection.")]
        public int Add(ProductTextDescriptor productText)
        {
            // Add the product text to the collection
            return List.Add(productText);
        }

        /// <summary>
        /// Determines if a product text is in the collection.
        /// </summary>
        /// <param name="productText">The product text to determine its existance.</param>
        /// <returns>Whether or not the product text exists in the collection.</returns>
        [Description("Determines if a product text is in the collection.")]
        public bool Contains(ProductTextDescriptor productText)
        {
            // Check the collection for the product text
            return List.Contains(productText);
        }

        /// <summary>
        /// Returns the index of the product text in the collection.
        /// </summary>
        /// <param name="productText">The product text to determine its index.</param>
        /// <returns>The index of the product text or -1 if there is no matching text.</returns>
        [Description("Returns the index of the product text in the collection.")]
        public int IndexOf(ProductTextDescriptor productText)
        {
            // Find the product text in the collection
            return List.IndexOf(productText);
        }

        /// <summary>
        /// Inserts a product text in the collection at a specified index.
        /// </summary>
        /// <param name="index">The index to place the product text.</param>
        /// <param name="productText">The product text to insert to the collection.</param>
        [Description("Inserts a product text in the collection at a specified index.")]
        public void Insert(int index, ProductTextDescriptor productText)
        {
            // Insert the product text into the collection
            List.Insert(index, productText);
        }

        /// <summary>
        /// Removes a product text from the collection.
        /// </summary>
        /// <param name="productText">The product text to remove.</param>
        [Description("Removes a product text from the collection.")]
        public void Remove(ProductTextDescriptor productText)
        {
            // Remove the product text from the collection
            List.Remove(productText);
        }

        /// <summary>
        /// The ProductTextDescriptor at a specified index.
        /// </summary>
        [Description("The ProductTextDescriptor at a specified index.")]
        public ProductTextDescriptor this[int index]
        {
            // An item that is not a ProductTextDescriptor gives null instead of an exception,
            // though the typed methods here only ever add descriptors.
            get { return List[index] as ProductTextDescriptor; }
            // Items are compared by reference, so Contains, IndexOf and Remove only find the same
            // instance and treat duplicates with equal content as separate items. Null values are
            // accepted, and SplashScreen then fails when it reads the item.
            set { List[index] = value; }
        }
    }
}
