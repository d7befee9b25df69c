using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Library
{
	#region SimpleLibraryCollection class implementation
	/// <summary>
	/// Simple Library Collection class.
	/// </summary>
	[Description("Simple Library Collection class.")]
	[Editor(typeof(ExtendedCollectionEditor), typeof(UITypeEditor))]
	public sealed class SimpleLibraryCollection : ExtendedCollectionBase, IList, ICollection, IEnumerable, ICloneable
	{
		#region SimpleLibraryCollection class constructor
		/// <summary>
		/// Constructor
		/// </summary>
		[Description("Constructor.")]
		public SimpleLibraryCollection() : base(false)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		private SimpleLibraryCollection(StructuredDeserializationArchive archive)	: base(archive)
		{
			// Item property changes do not raise refresh events
			RaiseRefreshOnItemPropertyChanged = false;
		}
		#endregion
		#region SimpleLibraryCollection class public methods
		/// <summary>
		/// Adds a library to the collection.
		/// </summary>
		/// <param name="library">The library to add.</param>		
		/// <returns>The index in the collection where the library was added.</returns>
		[Description("Adds a library to the collection.")]
		public int Add(Library library)
		{
			// This goes through OnInsert and OnInsertComplete, so change events are raised. It
			// returns the new index.
			return List.Add(library);
		}

		/// <summary>
		/// Clones the collection.
		/// </summary>
		/// <returns>Returns a clone.</returns>
		public object Clone()
		{
			// This is a shallow copy: the clone holds the same Library instances. Items are added
			// to InnerList directly, so no events are raised and InitializeItem is not called.
			// HookItem has no effect here because this constructor turns item forwarding off.
			SimpleLibraryCollection col = new SimpleLibraryCollection();
			foreach(Library library in List)
			{
				col.InnerList.Add(library);
			}

			// Initialize each hooked object
			foreach(object item in col.InnerList)
			{
				col.HookItem(item);
			}

			return col;			
		}

		/// <summary>
		/// Determines if a library is in the collection.
		/// </summary>
		/// <param name="library">The library to check.</param>
		/// <returns>True if the library is in the collection.</returns>
		[Description("Determines if a library is in the collection.")]
		public bool Contains(Library library)
		{
			return List.Contains(library);
		}

		/// <summary>
		/// Returns the index of the library in the collection.
		/// </summary>
		/// <param name="library">The library to check.</param>
		/// <returns>The index of the library in the collection.</returns>
		[Description("Returns the index of the library in the collection.")]
		public int IndexOf(Library library)
		{
			return List.IndexOf(library);
		}

		/// <summary>
		/// Inserts a library in the collection at a specified index.
		/// </summary>
		/// <param name="index">The index at which to insert.</param>
		/// <param name="library">The library to insert.</param>
		[Description("Inserts a library in the collection at a specified index.")]
		public void Insert(int index, Library library)
		{
			List.Insert(index, library);
		}

		/// <summary>
		/// Removes a library from the collection.
		/// </summary>
		/// <param name="library">The library to remove.</param>
		[Description("Removes a library from the collection.")]
		public void Remove(Library library)
		{
			List.Remove(library);
		}
        #endregion
        #region SimpleLibraryCollection class public properties
        /// <summary>
		/// The Library at a specified index.
		/// </summary>
        [Description("The Library at a specified index.")]
        public Library this[int index]
        {
            // This returns null when the entry is not a Library. As the indexer, this property is
            // named Item, which makes CollectionItemType resolve to Library.
            get { return List[index] as Library; }
            set { List[index] = value; }
        }
        #endregion
    }
	#endregion
}
