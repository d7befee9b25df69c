using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace IxdaLio.ToolboxCore
{
    /// <summary>
    /// Thumbnail Comparer Base class.
    /// </summary>
    [Description("Thumbnail Comparer Base class.")]
    public abstract class ThumbnailItemComparerBase : System.Collections.IComparer
    {
        /// <summary>
        /// Compares the two given thumbnail list view items.
        /// </summary>
        [Description("Compares the two given thumbnail list view items.")]
        int System.Collections.IComparer.Compare(object itemA, object itemB)
        {
            // Reference equality, including both null, counts as equal before any type checks.
            if (itemA == itemB)
            {
                return 0;
            }

            // Nulls and foreign objects sort before thumbnail items, keeping the order consistent
            // for mixed lists.
            if (itemA == null || !(itemA is ThumbnailListViewItem))
            {
                return -1;
            }

            if (itemB == null || !(itemB is ThumbnailListViewItem))
            {
                return 1;
            }

            return CompareItems(itemA as ThumbnailListViewItem, itemB as ThumbnailListViewItem);
        }

        /// <summary>
        /// Compares the two given thumbnail list view items.
        /// </summary>
        [Description("Compares the two given thumbnail list view items.")]
        protected abstract int CompareItems(ThumbnailListViewItem itemA, ThumbnailListViewItem itemB);

    }
}
