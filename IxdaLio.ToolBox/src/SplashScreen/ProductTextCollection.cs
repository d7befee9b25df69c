/*
 * Keeps an ordered, typed list of ProductTextDescriptor items on top of CollectionBase's untyped
 * IList. Each method forwards to List. CollectionBase rejects null on Add, Insert and Remove.
 * ProductTextDescriptor does not override Equals, so Contains, IndexOf and Remove match by
 * reference.
 */
namespace IxdaLio.ToolBox.SplashScreen
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.ComponentModel;

    #endregion

    [Description("Product Text Collection class.")]
    public sealed class ProductTextCollection : CollectionBase
    {
        #region Properties

        [Description("The ProductTextDescriptor at a specified index.")]
        public ProductTextDescriptor this[int index]
        {
            // The as cast yields null only if something other than a descriptor was stored through
            // the untyped IList.
            get { return List[index] as ProductTextDescriptor; }
            set { List[index] = value; }
        }

        #endregion

        #region Methods

        [Description("Adds a product text to the collection.")]
        public int Add(ProductTextDescriptor productText)
        {
            // Returns the new item's index, which equals Count before the call; for example,
            // adding to a two-item collection returns 2.
            return List.Add(productText);
        }

        [Description("Determines if a product text is in the collection.")]
        public bool Contains(ProductTextDescriptor productText)
        {
            return List.Contains(productText);
        }

        [Description("Returns the index of the product text in the collection.")]
        public int IndexOf(ProductTextDescriptor productText)
        {
            return List.IndexOf(productText);
        }

        [Description("Inserts a product text in the collection at a specified index.")]
        public void Insert(int index, ProductTextDescriptor productText)
        {
            // Valid indexes run from 0 to Count inclusive; anything else throws
            // ArgumentOutOfRangeException.
            List.Insert(index, productText);
        }

        [Description("Removes a product text from the collection.")]
        public void Remove(ProductTextDescriptor productText)
        {
            // CollectionBase throws ArgumentException when the item is not in the list.
            List.Remove(productText);
        }

        #endregion
    }
}
