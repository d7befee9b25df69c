#region Using Directives

using System;
using System.Collections;
using System.ComponentModel;

#endregion

namespace IxdaLio.Serialization.FileSystem {
    
    /// <summary>
    /// Folder Entry Collection class.
    /// </summary>
    [Description("Folder Entry Collection class.")]
    internal sealed class FolderEntryCollection : CollectionBase {

        #region Constructors
        
        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        internal FolderEntryCollection() {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Adds a folder entry to the collection.
        /// </summary>
        [Description("Adds a folder entry to the collection.")]
        internal int Add(FolderEntry folderEntry) {
            // Keeps a list in order plus a name-to-index table; all list changes must pass through
            // the hooks below to keep them in step.
            return List.Add(folderEntry);
        }

        /// <summary>
        /// Determines if a folder entry is in the collection.
        /// </summary>
        [Description("Determines if a folder entry is in the collection.")]
        internal bool Contains(FolderEntry folderEntry) {
            // Membership is by name only, so a different entry with the same name counts as
            // contained.
            return Contains(folderEntry.Name);
        }
        
        /// <summary>
        /// Determines if a folder entry under the given name is in the collection.
        /// </summary>
        [Description("Determines if a folder entry under the given name is in the collection.")]
        internal bool Contains(string name) {
            return this.names.Contains(name);
        }

        /// <summary>
        /// Decrements indexes in the names collection starting from a given index.
        /// </summary>
        private void DecrementNamesIndexes(int indexStartFrom) {

            // Keys are copied first because the table cannot be changed while its keys are being
            // enumerated.
            ArrayList nameList = new ArrayList(names.Keys);

            foreach (string name in nameList) {
                // Decrement index if appropriate.
                int index = (int) names[name];
                // After removing index 2 this turns indexes 3, 4 into 2, 3.
                if (index >= indexStartFrom) {
                    names[name] = index - 1;
                }
            }
        }

        /// <summary>
        /// Increments indexes in the names collection starting from a given index.
        /// </summary>
        private void IncrementNamesIndexes(int indexStartFrom) {

            ArrayList nameList = new ArrayList(names.Keys);
            foreach (string name in nameList) {
                
                // Increment index if appropriate.
                int index = (int) names[name];
                // After inserting at index 2 this turns old indexes 2, 3 into 3, 4 before the new
                // name takes 2.
                if (index >= indexStartFrom) {
                    names[name] = index + 1;
                }
            }
        }
        
        /// <summary>
        /// Returns the index of the folder entry in the collection.
        /// </summary>
        [Description("Returns the index of the folder entry in the collection.")]
        internal int IndexOf(FolderEntry folderEntry) {
            if (folderEntry != null) {
                return IndexOf(folderEntry.Name);
            }
            else {
                return -1;
            }
        }

        /// <summary>
        /// Returns the index of the folder entry under the given name in the collection.
        /// </summary>
        [Description("Returns the index of the folder entry under the given name in the collection.")]
        internal int IndexOf(string name) {
            // Names are case-sensitive and unique in the table; a missing name gives -1.
            if (this.names.Contains(name)) {
                return (int) this.names[name];
            }
            else {
                return -1;
            }
        }

        /// <summary>
        /// Inserts a folder entry in the collection at a specified index.
        /// </summary>
        [Description("Inserts a folder entry in the collection at a specified index.")]
        internal void Insert(int index, FolderEntry folderEntry) {
            List.Insert(index, folderEntry);
        }

        protected override void OnClearComplete() {
            // Clearing the list must clear names too, or IndexOf would return stale indexes.
            base.OnClearComplete();

            // Clear our names.
            this.names.Clear();
        }

        protected override void OnInsert(int index, object item) {
            base.OnInsert(index, item);
        }


        protected override void OnInsertComplete(int index, object item) {
            base.OnInsertComplete(index, item);

            // Get folder entry.
            FolderEntry folderEntry = item as FolderEntry;
            
            // Shift the entries after the insertion point, then add entry to names collection.
            if (index < this.Count - 1) {
                // Shifting is skipped when appending, since no later entries exist.
                IncrementNamesIndexes(index);
            }
            // Setting after the shift keeps the new entry at index; a duplicate name overwrites
            // the older mapping.
            this.names[folderEntry.Name] = index;
        }
        
        protected override void OnRemoveComplete(int index, object item) {
            
            base.OnRemoveComplete(index, item);

            // Get folder entry.
            FolderEntry folderEntry = item as FolderEntry;

            // Remove entry from names collection..
            names.Remove(folderEntry.Name);
            // Only entries after the removed one need their indexes lowered.
            if (index < Count) {
                // Starting at index + 1 lowers just the entries that moved down by one.
                DecrementNamesIndexes(index + 1);
            }
        }

        protected override void OnSet(int index, object oldItem, object newItem) {
            base.OnSet(index, oldItem, newItem);
        }

        
        protected override void OnSetComplete(int index, object oldItem, object newItem) {
            
            base.OnSetComplete(index, oldItem, newItem);

            // Get the old and new items.
            FolderEntry oldFolderEntry = oldItem as FolderEntry;
            FolderEntry newFolderEntry = newItem as FolderEntry;

            // Update the names hashtable, but only if the items differ.
            if (oldItem != newItem) {
                names.Remove(oldFolderEntry.Name);
                names[newFolderEntry.Name] = index;
            }
        }

        protected override void OnValidate(object value) {
            base.OnValidate(value);

            // Ensure the items are of type FolderEntry.
            if (!(value is FolderEntry)) {
                // Only FolderEntry items are accepted, which the hooks above depend on when
                // casting.
                throw new ArgumentException("This collection accepts objects of type FolderEntry only", "value");
            }
        }

        /// <summary>
        /// Removes a folder entry from the collection.
        /// </summary>
        [Description("Removes a folder entry from the collection.")]
        internal void Remove(FolderEntry folderEntry) {
            // Removal is by name, so the entry at that name is removed even if it is a different
            // object.
            int index = IndexOf(folderEntry.Name);
            if (index != -1) {
                RemoveAt(index);
            }
        }
        #endregion

        #region Properties
        
        /// <summary>
        /// The FolderEntry at a specified index.
        /// </summary>
        [Description("The FolderEntry at a specified index.")]
        internal FolderEntry this[string name] {
            // Looks up by name through the table; an unknown name returns null.
            get { 
                if (names.Contains(name)) {
                    return this[(int) names[name]]; 
                }
                else {
                    return null;
                }
            }
        }
        
        /// <summary>
        /// The FolderEntry at a specified index.
        /// </summary>
        [Description("The FolderEntry at a specified index.")]
        internal FolderEntry this[int index] {
            get { 
                return List[index] as FolderEntry; 
            }
            set {
                List[index] = value;
            }
        }
        #endregion

        #region Fields

        /// <summary>
        /// The table which which keeps track of all folder entries by their name.
        /// </summary>
        [Description("The table which which keeps track of all folder entries by their name.")]
        private Hashtable
            names = new Hashtable();
        #endregion
    }
}
