using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;

namespace IxdaLio.EditorBase.EditorComponentManager
{
    /// <summary>
    /// Editor Status Dictionary class
    /// </summary>
    /// <version>1.0.0</version>
    [Description("Editor Status Dictionary class")]
    public sealed class EditorStatusDictionary : DictionaryBase
    {
        /// <summary>
        /// The editor component container that owns this dictionary
        /// </summary>
        /// <version>1.0.0</version>
        [Description("The editor component container that owns this dictionary")]
        private IEditorComponentContainer owner;

        /// <summary>
        /// The CollectionChanged event.
        /// </summary>
        /// <version>1.0.0</version>
        [Description("The CollectionChanged event.")]
        public event CollectionChangeEventHandler CollectionChanged;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="owner"></param>
        /// <version>1.0.0</version>
        [Description("Constructor.")]
        public EditorStatusDictionary(IEditorComponentContainer owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// The editor status with the specified name.
        /// </summary>
        /// <param name="name"></param>
        /// <version>1.0.0</version>
        [Description("The editor status with the specified name.")]
        public EditorStatus this[string name]
        {
            set { Dictionary[name] = value; }
            // An unknown name returns null here rather than throwing, and a value that is not an
            // EditorStatus also reads as null.
            get { return this.Dictionary[name] as EditorStatus; }
        }

        /// <summary>
        /// Adds an editor status.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="status"></param>
        /// <version>1.0.0</version>
        [Description("Adds an editor status.")]
        public void Add(string name, EditorStatus status)
        {
            // Throws ArgumentException if the name already exists; use the indexer to replace an
            // existing entry.
            Dictionary.Add(name, status);
        }

        /// <summary>
        /// Checks for a given editor status.
        /// </summary>
        /// <param name="name"></param>
        /// <version>1.0.0</version>
        [Description("Checks for a given editor status.")]
        public bool Contains(string name)
        {
            return Dictionary.Contains(name);
        }

        /// <summary>
        /// Handles the PropertyChanged event for the editor status.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <version>1.0.0</version>
        [Description("Handles the PropertyChanged event for the editor status.")]
        void editorStatus_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The same status object stored under several keys raises one Refresh for each of
            // those keys.
            foreach (DictionaryEntry de in this.Dictionary)
            {
                if (de.Value == sender)
                {
                    RaiseCollectionChangedEvent(System.ComponentModel.CollectionChangeAction.Refresh, de.Key);
                }
            }
        }

        /// <summary>
        /// Handles the clear event when the list is cleared.
        /// </summary>
        /// <version>1.0.0</version>
        [Description("Handles the clear event when the list is cleared.")]
        protected override void OnClear()
        {
            // Unsubscribes every status before the underlying table is emptied, while the entries
            // can still be enumerated.
            foreach (DictionaryEntry de in this.Dictionary)
            {
                EditorStatus status = de.Value as EditorStatus;
                if (status != null)
                {
                    status.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(editorStatus_PropertyChanged);
                }
            }
            base.OnClear();

        }

        /// <summary>
        /// Handles the clear complete event.
        /// </summary>
        /// <version>1.0.0</version>
        [Description("Handles the clear complete event.")]
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            // A Refresh with a null element means the whole dictionary changed.
            RaiseCollectionChangedEvent(System.ComponentModel.CollectionChangeAction.Refresh, null);
        }

        /// <summary>
        /// Handles the insert event.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="item"></param>
        /// <version>1.0.0</version>
        [Description("Handles the insert event.")]
        protected override void OnInsert(object key, object item)
        {
            // Subscribes before the insert completes. If the insert then fails, for example on a
            // duplicate key, the handler is left attached to an item that was never added.
            base.OnInsert(key, item);
            EditorStatus editorStatus = item as EditorStatus;
            if (editorStatus != null)
            {
                editorStatus.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(editorStatus_PropertyChanged);
            }
        }

        /// <summary>
        /// Handles the insert complete event.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="item"></param>
        /// <version>1.0.0</version>
        [Description("Handles the insert complete event.")]
        protected override void OnInsertComplete(object key, object item)
        {
            base.OnInsertComplete(key, item);
            RaiseCollectionChangedEvent(System.ComponentModel.CollectionChangeAction.Add, key);
        }
  
        /// <summary>
        /// Handles the remove event when an item is removed.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="item"></param>
        /// <version>1.0.0</version>
        [Description("Handles the remove event when an item is removed.")]
        protected override void OnRemove(object key, object item)
        {
            EditorStatus editorStatus = item as EditorStatus;
            if (editorStatus != null)
            {
                // Detaching the handler keeps a removed status from raising events for this
                // dictionary and from being kept alive by it.
                editorStatus.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(editorStatus_PropertyChanged);
            }
            base.OnRemove(key, item);
        }

        /// <summary>
        /// Handles the remove complete event.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="item"></param>
        /// <version>1.0.0</version>
        [Description("Handles the remove complete event.")]
        protected override void OnRemoveComplete(object key, object item)
        {
            base.OnRemoveComplete(key, item);
            RaiseCollectionChangedEvent(System.ComponentModel.CollectionChangeAction.Remove, key);
        }

        /// <summary>
        /// Handles the set event.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="oldItem"></param>
        /// <param name="newItem"></param>
        /// <version>1.0.0</version>
        [Description("Handles the set event.")]
        protected override void OnSet(object key, object oldItem, object newItem)
        {
            // The old value is unsubscribed and the new one subscribed, so replacing a key never
            // leaves two handlers. Setting the same object again leaves it with exactly one
            // subscription.
            EditorStatus editorStatus = oldItem as EditorStatus;
            if (editorStatus != null)
            {
                editorStatus.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(editorStatus_PropertyChanged);
            }
            base.OnSet(key, oldItem, newItem);
            editorStatus = newItem as EditorStatus;
            if (editorStatus != null)
            {
                editorStatus.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(editorStatus_PropertyChanged);
            }
        }

        /// <summary>
        /// Handles the set complete event.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="oldItem"></param>
        /// <param name="newItem"></param>
        /// <version>1.0.0</version>
        [Description("Handles the set complete event.")]
        protected override void OnSetComplete(object key, object oldItem, object newItem)
        {
            base.OnSetComplete(key, oldItem, newItem);
            // Replacing a value under a key is reported as Refresh, not as Remove followed by Add.
            RaiseCollectionChangedEvent(System.ComponentModel.CollectionChangeAction.Refresh, key);
        }

        /// <summary>
        /// Raises the CollectionChanged event.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="element"></param>
        /// <version>1.0.0</version>
        [Description("Raises the CollectionChanged event.")]
        private void RaiseCollectionChangedEvent(CollectionChangeAction action, object element)
        {
            // Skips building the event arguments when nobody is subscribed.
            if (this.CollectionChanged != null)
            {
                CollectionChangeEventArgs args = new CollectionChangeEventArgs(action, element);
                CollectionChanged(this, args);
            }
        }

        /// <summary>
        /// Removes an editor status.
        /// </summary>
        /// <param name="name"></param>
        /// <version>1.0.0</version>
        [Description("Removes an editor status.")]
        public void Remove(string name)
        {
            Dictionary.Remove(name);
        }
    }
}
