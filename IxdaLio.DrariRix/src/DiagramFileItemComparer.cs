/*
 * Orders thumbnail list view items that are diagram file items by file name, last write time or
 * size. CompareItems uses SortType to pick the key and SortOrder to pick the direction.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using IxdaLio.ToolboxCore;


namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Diagram File Item Comparer class.
	/// </summary>
	[Description("Diagram File Item Comparer class.")]
	public class DiagramFileItemComparer : ThumbnailItemComparerBase
	{
		#region Properties

		/// <summary>
		/// The sort order for the comparer.
		/// </summary>
		[Description("The sort order for the comparer.")]
		public SortOrder SortOrder
		{
			get
			{
				return this.sortOrder;
			}
			set
			{
				this.sortOrder = value;
			}
		}
		/// <summary>
		/// The file sort type for the comparer.
		/// </summary>
		[Description("The file sort type for the comparer.")]
		public FileSortType SortType
		{
            get
            {
                return this.sortType;
            }
            set
            {
                this.sortType = value;
            }
		}
		#endregion

		#region Internal fields
		/// <summary>
		/// The sort order for the comparer.
		/// </summary>
		[Description("The sort order for the comparer.")]
		private SortOrder sortOrder = SortOrder.Ascending;
		/// <summary>
		/// The file sort type for the comparer.
		/// </summary>
		[Description("The file sort type for the comparer.")]
		private FileSortType sortType;
		#endregion

		/// <summary>
		/// Compares the two given thumbnail list view items.
		/// </summary>
		[Description("Compares the two given thumbnail list view items.")]
		protected override int CompareItems(ThumbnailListViewItem itemA, ThumbnailListViewItem itemB)
		{
			switch (this.SortType)
			{
				case FileSortType.Name:
                    // Both items must be DiagramFileItemBase instances, because the as-cast gives
                    // null for anything else and reading Filename then throws.
                    string firstName = Path.GetFileName((itemA as DiagramFileItemBase).Filename);
                    string secondName = Path.GetFileName((itemB as DiagramFileItemBase).Filename);
					// Descending order swaps the operands instead of negating the result. Any
					// SortOrder other than Ascending, including None, sorts descending.
					if (this.SortOrder != SortOrder.Ascending)
						return String.Compare(secondName, firstName, true);
					// The comparison ignores case, so "a.dia" sorts before "B.dia".
					return String.Compare(firstName, secondName, true);

				case FileSortType.Date:
                    // The timestamps are read from the file system on every comparison, so
                    // renaming or editing a file changes its position on the next sort.
                    FileInfo firstInfo = new FileInfo((itemA as DiagramFileItemBase).Filename);
                    FileInfo secondInfo = new FileInfo((itemB as DiagramFileItemBase).Filename);
					if (this.SortOrder != SortOrder.Ascending)
						return DateTime.Compare(secondInfo.LastWriteTime, firstInfo.LastWriteTime);
					return DateTime.Compare(firstInfo.LastWriteTime, secondInfo.LastWriteTime);

				case FileSortType.Size:
                    firstInfo = new FileInfo((itemA as DiagramFileItemBase).Filename);
                    secondInfo = new FileInfo((itemB as DiagramFileItemBase).Filename);
					// A missing file counts as zero length, so it sorts with empty files instead
					// of throwing.
					long firstLength = firstInfo.Exists ? firstInfo.Length : 0;
					long secondLength = secondInfo.Exists ? secondInfo.Length : 0;
					if (this.SortOrder != SortOrder.Ascending)
						return (int)(secondLength - firstLength);
					// For example, sizes 300 and 100 give 200 in ascending order, which puts the
					// larger file after the smaller one.
					return (int)(firstLength - secondLength);

				default:
					// Any FileSortType value without a case here fails the sort.
					throw new System.Exception("Missing sort type");
			}
		}
		
	}
}
