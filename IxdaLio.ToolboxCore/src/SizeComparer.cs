using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace IxdaLio.ToolboxCore
{
    /// <summary>
    /// Comparer class used for comparing thumbnail list view items based on their sizes.
    /// </summary>
    [Description("Comparer class used for comparing thumbnail list view items based on their sizes.")]
    public sealed class SizeComparer : ThumbnailItemComparerBase
    {
        /// <summary>
        /// Compares the two given thumbnail list view items.
        /// </summary>
        [Description("Compares the two given thumbnail list view items.")]
        protected override int CompareItems(ThumbnailListViewItem itemA, ThumbnailListViewItem itemB)
        {
            int result;

            // Sizes are compared only when neither item is a directory; directories come before
            // files, and two directories are ordered by name.
            if (!Directory.Exists(itemA.FullPath) && !Directory.Exists(itemB.FullPath))
            {
                // The size is parsed from the second subitem text, so it must hold a plain
                // unsigned integer or Parse throws.
                ulong sizeA = ulong.Parse(itemA.SubItems[1].Text);
                ulong sizeB = ulong.Parse(itemB.SubItems[1].Text);

                if (sizeA == sizeB)
                {
                    // Equal sizes fall back to the name so the order stays stable and predictable.
                    result = string.Compare(itemA.Text, itemB.Text);
                }
                else if (sizeA > sizeB)
                {
                    result = 1;
                }
                else
                {
                    result = -1;
                }
            }
            else if (Directory.Exists(itemA.FullPath) != Directory.Exists(itemB.FullPath))
            {
                result = Directory.Exists(itemA.FullPath) ? -1 : 1;
            }
            else
            {
                result = string.Compare(itemA.Text, itemB.Text);
            }

            return result;
        }

    }
}
