using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Collections;
using System.Drawing.Design;

using ICycadLog = IxdaLio.DrariRix.Logging.ILogSystem;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Actions;

namespace IxdaLio.DrariRix
{
    /// <summary>
    /// Serializes complex collection types that do not support basic, XML-supported serialization.
    /// It is the responsibility of all collection types to ensure that it is always called ahead of other serializers in the hierarchy.
    /// This will not deserialize items found in the Clear() Collection that are no longer in the collection.
    /// These items are Disposed() when the collection is Cleared
    /// </summary>
    [
    DefaultEvent("CollectionChanged"),
    Editor(typeof(ExtendedCollectionEditor), typeof(UITypeEditor))
    ]
    public abstract class BaseObjectCollection : BaseObject, ITraversableHierarchicalObject, ICloneable, IList
    {
        #region embedded types
        /// <summary>
        /// Undo/redo record for one edge of a delay block. startDelay tells whether it marks the
        /// start or the end, and raiseEvent is passed on unchanged when it is undone or redone.
        /// </summary>
        protected sealed class DelayCollectionChangedAction : IInternalAction
        {
            BaseObjectCollection collection;
            bool startDelay;
            bool raiseEvent;
            public DelayCollectionChangedAction(BaseObjectCollection collection, bool startDelay, bool raiseEvent)
            {
                this.collection = collection;
                this.startDelay = startDelay;
                this.raiseEvent = raiseEvent;
            }
            [Description("Logs the action to the provided log system.")]
            public void LogAction(ICycadLog logSystem)
            {
            }
            [Description("This is called to replay an action recorded to a journal.")]
            public void PlaybackAction()
            {
            }
            [Description("This is called to redo an action recorded as an undoable event.")]
            public void Redo()
            {
                // Redo repeats the recorded direction.
                collection.DelayCollectionChangedEvent(startDelay, raiseEvent);
            }
            [Description("This is called to undo an action recorded as an undoable event.")]
            public void Undo()
            {
                // Undo applies the opposite direction with the same raiseEvent flag. Undoing a
                // recorded start resumes events, and undoing a recorded resume delays them again.
                collection.DelayCollectionChangedEvent(!startDelay, raiseEvent);
            }
            #pragma warning disable 1591
            [Description("The action description for the action.")]
            public string ActionDescription
            {
                get
                {
                    return startDelay ? "Delays generation of CollectionChanging and CollectionChanged events" :
                        "Resumes generation of CollectionChanging and CollectionChanged events";
                }
            }
            [Description("The action name for the action.")]
            public string ActionName
            {
                get
                {
                    return startDelay ? "Delays CollectionChanging and CollectionChanged events" :
                        "Resumes CollectionChanging and CollectionChanged events";
                }
            }
            #pragma warning restore 1591
        }
        #endregion

        #region fields
        IList list = null;
        // the elements that were removed after the last Clear() call
        object[] clearedItems = null;
        // elements being added and removed at the moment
        BaseObject elementBeingAdded = null;
        BaseObject elementBeingRemoved = null;
        // a flag telling whether the contents of this collection are being refreshed
        bool contentsBeingChanged = false;
        // delay event raising when changing surroundings
        int delayCollectionChangedCount = 0;
        #endregion

        #region events

        /// <summary>
        /// The CollectionChanged event will be raised after this collection has been changed as a result of adding or removing an item.
        /// It is also raised after a collection item has been modified.
        /// The event handler receives an argument of type CollectionChangeEventArgs containing data related to this event.
        /// The 'Action' property defines the action that specifies how the collection changed.
        /// The 'Element' property references the item in the collection that was either added, removed or modified.
        /// It can be null to signal that entire collection contents has been modified.
        /// </summary>
        [
        Description("The CollectionChanged event will be raised after this collection has been changed as a result of adding or removing an item. It is also raised after a collection item has been modified.\nThe event handler receives an argument of type CollectionChangeEventArgs containing data related to this event. The 'Action' property defines the action that specifies how the collection changed. The 'Element' property references the item in the collection that was either added, removed or modified. It can be null to signal that entire collection contents has been modified."),
        Category("General")
        ]
        public new event CollectionChangeEventHandler CollectionChanged
        {
          add
          {
            Events.AddHandler("CollectionChanged", value);
          }
          remove
          {
            Events.RemoveHandler("CollectionChanged", value);
          }
        }
        /// <summary>
        /// The CollectionChanging event will be raised when this collection is about to be changed as a result of adding or removing an item.
        /// It is also raised when a collection item is about to be modified.
        /// The event handler receives an argument of type CollectionChangeEventArgs containing data related to this event.
        /// The 'Action' property defines the action that specifies how the collection changed.
        /// The 'Element' property references the item in the collection that was either added, removed or modified.
        /// It can be null to signal that entire collection contents has been modified.
        /// </summary>
        [
        Description("The CollectionChanging event will be raised when this collection is about to be changed as a result of adding or removing an item. It is also raised when a collection item is about to be modified.\nThe event handler receives an argument of type CollectionChangeEventArgs containing data related to this event. The 'Action' property defines the action that specifies how the collection changed. The 'Element' property references the item in the collection that was either added, removed or modified. It can be null to signal that entire collection contents has been modified."),
        Category("General")
        ]
        public new event CollectionChangeEventHandler CollectionChanging
        {
            add
            {
                Events.AddHandler("CollectionChanging", value);
            }
            remove
            {
                Events.RemoveHandler("CollectionChanging", value);
            }
        }
        /// <summary>
        /// The CollectionEditingStatusChanged event will be raised when this collection is edited in CollectionEditor.
        /// The event handler receives an argument of type CollectionEditingStatusChangedEventArgs containing data related to this event.
        /// The 'Status' property defines the current editing status.
        /// </summary>
        [
        Description("The CollectionEditingStatusChanged event will be raised when this collection is edited in CollectionEditor.\nThe event handler receives an argument of type CollectionEditingStatusChangedEventArgs containing data related to this event. The 'Status' property defines the current editing status."),
        Category("General"),
        Browsable(false)
        ]
        public event CollectionEditingStatusChangedEventHandler CollectionEditingStatusChanged
        {
            add
            {
                Events.AddHandler("CollectionEditingStatusChanged", value);
            }
            remove
            {
                Events.RemoveHandler("CollectionEditingStatusChanged", value);
            }
        }
        #endregion

        #region ctors
        /// <summary>
        /// Constructor.
        /// </summary>
        protected BaseObjectCollection()
            : base()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        protected BaseObjectCollection(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }
        #endregion

		#region protected properties
		/// <summary>
		/// Provides direct access to the underlying collection implementation.
		/// </summary>
		[Hookable(false)]
		protected IList List
		{
			// Returns the collection itself. Calls through List go through the IList
			// implementations below (type check, OnValidate, naming, hooks and events), while
			// InnerList changes the storage with no checks or notifications.
			get
			{
				return this;
			}
		}
		/// <summary>
		/// Provides direct access to the underlying collection implementation.
		/// </summary>
		[Hookable(false)]
		protected ArrayList InnerList
		{
			get
			{
				// The list is not recreated once disposal has started. After ExecuteDispose clears
				// the field, this returns null.
				if (list == null && !Disposed && !Disposing)
				{
					// instantiate the collection lazily
					list = new ArrayList();
				}
				return (ArrayList)list;
			}
		}
		/// <summary>
		/// This is where items deleted by a Clear operation are temporarily stored.
		/// </summary>
		[Recordable(false), Hookable(false)]
		protected object[] ClearedItems
		{
			get
			{
				return clearedItems;
			}
		}
		/// <summary>
		/// The element that is being added when the CollectionChanged event is raised.
		/// Note that not all collection contents modifications will raise either CollectionChanging or CollectionChanged events.
		/// Clearing or refreshing content does not trigger CollectionChanging event.
		/// </summary>
		[Recordable(false), Hookable(false)]
		protected BaseObject ElementBeingAdded
		{
			get
			{
				return elementBeingAdded;
			}
			set
			{
				elementBeingAdded = value;
			}
		}
        /// <summary>
        /// The element that is being removed when the CollectionChanged event is raised.
        /// Note that not all collection contents modifications will raise either CollectionChanging or CollectionChanged events.
        /// Clearing or refreshing content does not trigger CollectionChanging event.
        /// </summary>
        [Recordable(false), Hookable(false)]
        protected BaseObject ElementBeingRemoved
        {
            get
            {
                return elementBeingRemoved;
            }
            set
            {
                elementBeingRemoved = value;
            }

        }
        /// <summary>
        /// Determines whether contents contained in the collection are being modified and the Refresh method was called to notify for that.
        /// The flag is reset in the CollectionChanged event handler when the Element is null, therefore in the code intended to handle the CollectionChanged event, use this flag to disable certain functionality when it is true.
        /// </summary>
        [Recordable(false), Hookable(false)]
        protected bool ContentsBeingChanged
        {
            get
            {
                return contentsBeingChanged;
            }
            set
            {
                contentsBeingChanged = value;
            }
        }

		#endregion
		
		#region public properties
		/// <summary>
		/// Returns the functional sub unit name of the collection.
		/// </summary>
		[ReadOnly(true), DefaultValue("Collection"), Browsable(false)]
		public override string FunctionalSubUnitName
		{
			get
			{
				return "Collection";
			}
		}
		/// <summary>
		/// Returns the item with the given name (case-insensitive comparison), or null if there is none.
		/// </summary>
		protected virtual BaseObject this [string name]
		{
			get
			{
				foreach (BaseObject obj in List)
				{
					// The comparison ignores case and the first match wins. A null name matches an
					// item whose Name is null.
					if (string.Compare(obj.Name, name, true) ==0)
						return obj;
				}
				return null;
			}
		}
		/// <summary>
		/// Returns the count of objects held in the collection.
		/// </summary>
		[Browsable(false)]
		public virtual int Count
		{
			get
			{
				// Reads the field directly, so counting an unused collection returns 0 without
				// creating the inner list.
				if (list == null)
				{
					return 0;
				}
				else
				{
					return InnerList.Count;
					
				}
			}
		}
		/// <summary>
		/// An object which can be used for synchronization.
		/// </summary>
		[Browsable(false), Hookable(false)]
		public virtual object SyncRoot
		{
			get
			{
				return InnerList.SyncRoot;
			}
		}
		/// <summary>
		/// Determines if the collection is synchronized.
		/// </summary>
		[Browsable(false)]
		public virtual bool IsSynchronized
		{
			get
			{
				return (list == null) || InnerList.IsSynchronized;
			}
		}
		/// <summary>
		/// Determines whether the delaying of collection changed events is currently active.
		/// </summary>
		[Browsable(false)]
		public bool IsCollectionChangedEventDelayed
		{
			get
			{
				return delayCollectionChangedCount > 0;
			}
		}
		#endregion

		#region public methods

		
		/// <summary>
		/// Clears all of the objects in the collection.
		/// </summary>
		public virtual void Clear()
		{
            OnClear();
            InnerList.Clear();
            OnClearComplete();
		}
		/// <summary>
		/// Base implementation support for cloning the object from a structured deserialization archive.
		/// </summary>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
            base.CloneInternals(shallowCopy,resetNontransferableData);
            if (shallowCopy is BaseObjectCollection)
            {
                BaseObjectCollection cshallow = (BaseObjectCollection)shallowCopy;
                // delay collection changed event raising when cloning (for performance reasons)
                cshallow.DelayCollectionChangedEvent(true,true);
                // The finally block keeps the copy's delay counter balanced if an item clone
                // throws.
                try
                {
                    cshallow.Clear();
                    foreach (BaseObject obj in this)
                    {
                            // Each item is cloned and added through List, so the copy holds its
                            // own objects and runs validation, naming and hooks for each one. The
                            // delay turns the per-item events into one Refresh pair.
                            cshallow.List.Add((BaseObject)obj.Clone());
                    }
                }
                finally
                {
                    cshallow.DelayCollectionChangedEvent(false,true);
                }
            }
		}

        /// <summary>
        /// The collection provides a mechanism for delaying raising of the CollectionChanging and CollectionChanged events.
        /// This way it is possible to provide adding or removing objects in this collection with minimal impact on the performance.
        /// </summary>
        public void DelayCollectionChangedEvent(bool delay, bool raiseEvent)
        {
            // Only the outermost delay call records an undo action and raises the event. The
            // CollectionChanging refresh is raised before the counter is incremented, because once
            // the count is above zero OnCollectionChanging suppresses it.
            if (delay && !IsCollectionChangedEventDelayed)
            {
                // first call (when starting delaying) will need to raise the events to notify of changed content
                // do not add this action to the journal if its parent is an element and it has proxy owner
                if (!(Parent is Element) || ((Element)Parent).ProxyOwner == null)
                {
                    DelayCollectionChangedAction action = new DelayCollectionChangedAction(this, delay, raiseEvent);
                    ActionUtility.RaiseStartInternalActionEvent(DiagramHostInstanceId);
                    ActionUtility.RaiseEndInternalActionEvent(DiagramHostInstanceId, false, action);
                }
                if (raiseEvent)
                {
                    RaiseCollectionChangingEvent(CollectionChangeAction.Refresh, null);
                }
            }
            // Delay and resume calls must come in pairs. Two delays followed by two resumes move
            // the count 0, 1, 2, 1, 0. Only the 0 to 1 and 1 to 0 steps raise events or record
            // actions.
            if (delay)
            {
                delayCollectionChangedCount++;
            }
            else
            {
                // ending delay notification (case of startDelay=False)
                delayCollectionChangedCount--;
            }

            // do the following only when all delaying of collection change events are complete
            if (!delay && !IsCollectionChangedEventDelayed)
            {
                if (raiseEvent)
                {
                    RaiseCollectionChangedEvent(CollectionChangeAction.Refresh, null);
                }
                // do not add this action to the journal if its parent is an element and it has proxy owner
                if (!(Parent is Element) || ((Element)Parent).ProxyOwner == null)
                {
                    DelayCollectionChangedAction action = new DelayCollectionChangedAction(this, delay, raiseEvent);
                    ActionUtility.RaiseStartInternalActionEvent(DiagramHostInstanceId);
                    ActionUtility.RaiseEndInternalActionEvent(DiagramHostInstanceId, false, action);
                }
            }
        }
		/// <summary>
		/// Retrieves the IHierarchicalObject corresponding to the index in the UI collections
		/// </summary>
		public override BaseObject GetChild(int index, System.Type type)
		{
			// The type must be the single supported child type or derive from it.
			if (!type.Equals(GetSupportedChildType(0)) &&
                !type.IsSubclassOf(GetSupportedChildType(0)))
			{
			    throw new System.ArgumentException(string.Format("Only one child type is supported - {0}. 'type' does not match it", GetSupportedChildType(0).Name));
			}
			object result = List[index];
			return result as BaseObject;
		}
		/// <summary>
		/// returns the number of children of the supplied type a given owner contains
		/// </summary>
		public override int GetChildCount(System.Type type)
		{		
			if (!type.Equals(GetSupportedChildType(0)) &&
                !type.IsSubclassOf(GetSupportedChildType(0)))
			{
			    throw new System.ArgumentException(string.Format("Only one child type is supported - {0}. 'type' does not match it", GetSupportedChildType(0).Name));
			}
			return Count;
		}
		/// <summary>
		/// Deserializes the requested parts.
		/// </summary>
		[Description("Deserializes the requested parts.")]
		public override void Deserialize(StructuredDeserializationArchive archive, int parts)
		{
            int old = DeserializedParts;
			base.Deserialize (archive, parts);
            // Items are hooked only when this call changes the lowest bit of DeserializedParts.
            // Deserializing the same parts again therefore does not hook the items a second time.
            if (((old & 1) != (DeserializedParts & 1)))
            {
                foreach (BaseObject o in InnerList)
                    HookItem(o);
            }
		}
		/// <summary>
		/// Base equality comparison for all the objects in the hierarchy, uses hash codes for equality comparison.
		/// Derived classes should not override it.
		/// </summary>
		public override bool Equals(object obj)
		{
			// ArrayList does not override Equals, so the inner lists are compared by reference.
			// Two collections are equal only if they share one inner list and base.Equals agrees.
			return obj != null && obj is BaseObjectCollection && InnerList.Equals((obj as BaseObjectCollection).InnerList) && base.Equals(obj);
		}
		/// <summary>
		/// Releases all base object resources and Clears the underlying collection.
		/// Derived collections should provide their own override that Clears the inner children collection and calls base.ExecuteDispose.
		/// </summary>
		protected override void ExecuteDispose()
		{
            // deal with the ObjectNameGenerator
            ObjectNameGenerator.ReleaseObjectDescriptor(this);

			// With the field null and the object disposing, InnerList will not recreate it, and
			// Count returns 0.
			this.list = null;
			this.clearedItems = null;
			this.elementBeingAdded = null;
			this.elementBeingRemoved = null;
			base.ExecuteDispose ();
		}
		/// <summary>
		/// Returns the enumerator.
		/// </summary>
		/// <returns></returns>
		public virtual IEnumerator GetEnumerator()
		{
			return InnerList.GetEnumerator();
		}
		/// <summary>
		/// Returns the hash code of the object.
		/// </summary>
		/// <returns>Hash code</returns>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		/// <summary>
		/// Returns the number of supported child types.
		/// </summary>
		public override int GetSupportedChildTypeCount()
		{
			return 1;
		}

		/// <summary>
		/// Called when the item has been inserted (immediately after the OnInsertComplete).
		/// </summary>
		[Hookable(false)]
		protected virtual void HookItem(BaseObject item)
		{
		}
		/// <summary>
		/// Called on item insertion to initialize the item.
		/// </summary>
		[Hookable(false)]
		protected virtual void InitializeItem(BaseObject item)
		{
		}
        /// <summary>
		/// Moves an object in the underlying collection to a new position.
		/// </summary>
		/// <param name="obj">The object to move.</param>
		/// <param name="newIndex">The new index to move the object to.</param>
		protected virtual void Move(BaseObject obj, int newIndex)
		{
			Move(this.List.IndexOf(obj), newIndex);
		}
		/// <summary>
		/// Moves an object in the underlying collection to a new position.
		/// </summary>
		/// <param name="oldIndex">The index of the object to move.</param>
		/// <param name="newIndex">The new index to move the object to.</param>
		[Recordable(false)]
		public virtual void Move(int oldIndex, int newIndex)
		{
			// argguments must be in range of 0...(count - 1)
			if (oldIndex < 0 || oldIndex >= InnerList.Count) 
			{
				throw new ArgumentOutOfRangeException("oldIndex");
			}
			// we can insert at the end of the list
			if (newIndex < 0 || newIndex > InnerList.Count)
			{
				throw new ArgumentOutOfRangeException("newIndex");
			}
			if (oldIndex != newIndex)
			{
				// move the object to a new location 
				object obj = this.List[oldIndex];
				RaiseCollectionChangingEvent(CollectionChangeAction.Refresh, null);
				// Works on InnerList directly, so a move never runs OnRemove, OnInsert, the hooks
				// or renaming. Observers see only one Refresh pair with a null element.
				InnerList.RemoveAt(oldIndex);
				// Count has already dropped by one after the removal, so a newIndex equal to the
				// old count (allowed above to mean "the end") is pulled back by one. With 3 items,
				// Move(0, 3) and Move(0, 2) both remove item 0 and insert it at index 2, which is
				// the new last position.
				if (oldIndex < newIndex && newIndex > Count)
				{
					newIndex--;
				}
				InnerList.Insert(newIndex, obj);		
				RaiseCollectionChangedEvent(CollectionChangeAction.Refresh, null);
			}
		}
		/// <summary>
		/// Moves an object in the underlying collection to a new position.
		/// </summary>
		/// <param name="obj">The object to move.</param>
		protected virtual void MoveBack(BaseObject obj)
		{
			// Moves toward the end by one and does nothing for the last item. In a non-empty
			// collection, an object not found gives -1, and Move throws
			// ArgumentOutOfRangeException for oldIndex.
			int oldIndex = this.List.IndexOf(obj);
			if (oldIndex != Count - 1)
			{
				Move(oldIndex, oldIndex + 1);
			}
		}
		/// <summary>
		/// Moves an object in the underlying collection to a new position.
		/// </summary>
		/// <param name="obj">The object to move.</param>
		protected virtual void MoveForward(BaseObject obj)
		{
			// Moves toward index 0 by one and does nothing for the first item.
			int oldIndex = this.List.IndexOf(obj);
			if (oldIndex != 0)
			{
				Move(oldIndex, oldIndex - 1);
			}
		}
		/// <summary>
		/// Moves an object in the underlying collection to a new position.
		/// </summary>
		/// <param name="obj">The object to move.</param>
		protected virtual void MoveToBottom(BaseObject obj)
		{
			int oldIndex = this.List.IndexOf(obj);
			// Passes Count, which Move accepts as the end position.
			Move(oldIndex, Count);
		}
		/// <summary>
		/// Moves an object in the underlying collection to a new position.
		/// </summary>
		/// <param name="obj">The object to move.</param>
		protected virtual void MoveToTop(BaseObject obj)
		{
			int oldIndex = this.List.IndexOf(obj);
			Move(oldIndex, 0);
		}

		/// <summary>
		/// Performs processing required when the collection is Cleared.
		/// </summary>
		/// <remarks>
		/// Override base class to add further functionality.
		/// Caution: the CollectionChanging event is raised by this method if the collection is cleared.
		/// If the required processing before the removal is complex use the OnRemove method instead.
		/// </remarks>
		protected virtual void OnClear()
		{
			// Raised with a null element, which sets ContentsBeingChanged until OnClearComplete
			// raises the matching CollectionChanged.
			RaiseCollectionChangingEvent(CollectionChangeAction.Refresh, null);
			if (List.Count > 0)
			{
				// The snapshot is taken before InnerList.Clear so OnClearComplete can still reset
				// every removed item. For an empty collection clearedItems stays null and only the
				// Refresh pair is raised.
				this.clearedItems = new BaseObject[List.Count];
				List.CopyTo(this.clearedItems, 0);
			}
			foreach (BaseObject o in this.List)
			{
				UnhookItem(o);
			}
		}
		/// <summary>
		/// Performs additional custom processing after removing all the items from the collection.
		/// </summary>
		/// <remarks>
		/// Override base class to add further functionality.
		/// Eg. disposing of all removed objects.
		/// </remarks>
		protected virtual void OnClearComplete()
		{
			if (clearedItems != null)
			{
				foreach (BaseObject o in this.clearedItems)
				{
                    ResetItem(o);
				}
                // Dropped once the items are reset, so the collection holds no reference to them
                // after the clear.
                clearedItems = null;
			}
			RaiseCollectionChangedEvent(CollectionChangeAction.Refresh, null);
		}
		/// <summary>
		/// Raises the CollectionChanged event.
		/// </summary>
		/// <param name="source">Since we bubble events this is the child instance that caused the event (container or this).</param>
		/// <param name="e">The <see cref="System.ComponentModel.CollectionChangeEventArgs"/> instance containing the event data.</param>
		protected override void OnCollectionChanged(BaseObject source, CollectionChangeEventArgs e)
		{
			// While delayed, neither this collection's handlers nor the base bubbling run.
			// Handlers fire only for changes of this collection itself; events from children go on
			// to base without firing them.
			if (!IsCollectionChangedEventDelayed)
			{
				if (source == this && CanRaiseEvents())
				{
					CollectionChangeEventHandler eh = Events["CollectionChanged"] as CollectionChangeEventHandler;
					if (eh != null)
						eh(this, e);
				}

				base.OnCollectionChanged (source, e);
			}
		}
		/// <summary>
		/// Raises the CollectionChanging event.
		/// </summary>
		/// <param name="source">Since we bubble events this is the child instance that caused the event (container or this).</param>
		/// <param name="e">The <see cref="System.ComponentModel.CollectionChangeEventArgs"/> instance containing the event data.</param>
		protected override void OnCollectionChanging(BaseObject source, CollectionChangeEventArgs e)
		{
			// Same rule as OnCollectionChanged: nothing runs while delayed, and handlers fire only
			// when the source is this collection.
			if (!IsCollectionChangedEventDelayed)
			{
				if (source == this && CanRaiseEvents())
				{
					CollectionChangeEventHandler eh = Events["CollectionChanging"] as CollectionChangeEventHandler;
					if (eh != null)
						eh(this, e);
				}

				base.OnCollectionChanging(source, e);
			}
		}
		/// <summary>
		/// Raises the CollectionEditingStatusChanged event.
		/// </summary>
		/// <param name="source">Since we bubble events this is the child instance that caused the event (container or this).</param>
		/// <param name="e">The <see cref="IxdaLio.DrariRix.CollectionEditingStatusChangedEventArgs"/> instance containing the event data.</param>
		protected override void OnCollectionEditingStatusChanged(BaseObject source, CollectionEditingStatusChangedEventArgs e)
		{
			// Editing status events are not held back by the delay.
			if (source == this && CanRaiseEvents())
			{
				CollectionEditingStatusChangedEventHandler eh = Events["CollectionEditingStatusChanged"] as CollectionEditingStatusChangedEventHandler;
				if (eh != null)
					eh(this, e);
			}
			base.OnCollectionEditingStatusChanged (source, e);
		}

		/// <summary>
		/// Performs processing required when an item is about to be inserted.
		/// </summary>
		/// <remarks>
		/// Override base class to add further functionality.
		/// Caution: the CollectionChanging event is raised by this method if an item is being added.
		/// <para>If the required processing before the insertion is complex, use the OnInsert method instead.</para>
		/// </remarks>
		/// <param name="index">The zero-based index at which the new item should be inserted.</param>
		/// <param name="item">The new item to be inserted in the collection.</param>
		protected virtual void OnInsert(int index, BaseObject item)
		{
            // Names are made unique only outside deserialization, so names read from an archive
            // are kept as stored. The rename happens before CollectionChanging, so handlers see
            // the final name.
            if (!Deserializing && item != null && !IsUniqueChildObjectName(item, item.Name))
            {
                item.Name = ObjectNameGenerator.CreateUniqueObjectName(item, this);
            }
			RaiseCollectionChangingEvent(CollectionChangeAction.Add, item);
		}
		/// <summary>
		/// Performs additional custom processing after adding an item to the collection.
		/// </summary>
		/// <remarks>
		/// Override base class to add further functionality.
		/// E.g. parent is set to this
		/// </remarks>
		/// <param name="index">The index into the collection where the new item was inserted.</param>
		/// <param name="item">The new item added to the collection.</param>
		protected virtual void OnInsertComplete(int index, BaseObject item)
		{
			// Items are initialized and hooked before CollectionChanged, so handlers receive a
			// ready item.
			InitializeItem(item);
			HookItem(item);
			RaiseCollectionChangedEvent(CollectionChangeAction.Add, item);
		}
		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		/// <param name="source">Since we bubble events this is the child instance that caused the event (container or this).</param>
		/// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
		protected override void OnPropertyChanged(BaseObject source, PropertyChangedEventArgs e)
		{
			// Base runs first, so the property change bubbles before the collection reports the
			// item as modified. OnPropertyChanging uses the reverse order, so the collection's
			// Changing and Changed events bracket the property notifications.
			base.OnPropertyChanged (source, e);
			// raise the collection changed event and bubble if the source changed and this is certainly contained in the collection (not being added or removed), but don't do it if contents are changing (issue a refresh instead)
			if (!IsCollectionChangedEventDelayed && !ContentsBeingChanged && ElementBeingAdded != source && ElementBeingRemoved != source 
				&& source.Parent == this && List.Contains(source))
			{
				RaiseCollectionChangedEvent(CollectionChangeAction.Refresh, source);
			}
		}
		/// <summary>
		/// Raises the PropertyChanging event.
		/// </summary>
		/// <param name="source">Since we bubble events this is the child instance that caused the event (container or this).</param>
		/// <param name="e">The <see cref="System.ComponentModel.PropertyChangedEventArgs"/> instance containing the event data.</param>
		protected override void OnPropertyChanging(BaseObject source, PropertyChangedEventArgs e)
		{
			// raise the collection changed event and bubble if the source changed and this is certainly contained in the collection (not being added or removed), but don't do it if contents are changing (issue a refresh instead)
			if (!IsCollectionChangedEventDelayed && !ContentsBeingChanged && ElementBeingAdded != source && ElementBeingRemoved != source 
				&& source.Parent == this && List.Contains(source))
			{
				RaiseCollectionChangingEvent(CollectionChangeAction.Refresh, source);
			}
			// The collection's CollectionChanging is raised before the property change bubbles,
			// mirroring the order in OnPropertyChanged.
			base.OnPropertyChanging (source, e);
		}
		/// <summary>
		/// Performs processing required when an item in the collection is about to be removed.
		/// </summary>
		/// <remarks>
		/// Override base class to add further functionality.
		/// Caution: the CollectionChanging event is raised by this method before the item is removed.
		/// <para>If the required processing before the removal is complex, use the OnRemove method instead.</para>
		/// </remarks>
		/// <param name="index">The zero-based index at which the item is located.</param>
		/// <param name="item">The item to remove from the collection.</param>
		protected virtual void OnRemove(int index, BaseObject item)
		{
			// The item is unhooked before CollectionChanging is raised. OnRemoveComplete resets it
			// only after it has left the list.
			UnhookItem(item);
			RaiseCollectionChangingEvent(CollectionChangeAction.Remove, item);
		}
		/// <summary>
		/// Performs additional custom processing after removing an item from the collection.
		/// </summary>
		/// <remarks>
		/// Override base class to add further functionality.
		/// Eg. disposing of the removed object
		/// </remarks>
		/// <param name="index">The zero-based index at which the item was located.</param>
		/// <param name="item">The item removed from the collection.</param>
		protected virtual void OnRemoveComplete(int index, BaseObject item)
		{
			ResetItem(item);
			RaiseCollectionChangedEvent(CollectionChangeAction.Remove, item);
		}
		/// <summary>
		/// Performs processing required when an item in the collection is about to be modified.
		/// </summary>
		/// <remarks>
		/// Override base class to add further functionality.
		/// Caution: the CollectionChanging event is raised by this method before the item is modified.
		/// <para>If the required processing before the modification is complex use the OnSet method instead.</para>
		/// </remarks>
		/// <param name="index">The zero-based index of the item to modify.</param>
		/// <param name="oldItem">The value of the item to be replaced.</param>
		/// <param name="newItem">The new replacement value for the item.</param>
		protected virtual void OnSet(int index, BaseObject oldItem, BaseObject newItem)
		{
            UnhookItem(oldItem);

            // Marking both items keeps OnPropertyChanged and OnPropertyChanging from reporting
            // their changes as collection modifications during the replacement. OnSetComplete
            // clears both marks.
            ElementBeingRemoved = oldItem;
            ElementBeingAdded = newItem;
			// just refresh the collection (do not use the action type to discriminate between index update mode and the general one)
			RaiseCollectionChangingEvent(CollectionChangeAction.Refresh, oldItem);
		}
		/// <summary>
		/// Performs additional custom processing after modifying an item in the collection.
		/// </summary>
		/// <remarks>
		/// Override base class to add further functionality.
		/// Eg. disposing of the old replaced object
		/// </remarks>
		/// <param name="index">The zero-based index at which the old item had been located.</param>
		/// <param name="oldItem">The value of the replaced item.</param>
		/// <param name="newItem">The new value of the item at the specified index.</param>
		protected virtual void OnSetComplete(int index, BaseObject oldItem, BaseObject newItem)
		{
            ResetItem(oldItem);

            InitializeItem(newItem);
			HookItem(newItem);

            ElementBeingAdded = null;
            ElementBeingRemoved = null;

			RaiseCollectionChangedEvent(CollectionChangeAction.Refresh, newItem);
		}
		/// <summary>
		/// Performs custom validation when an item is added to the collection.
		/// Needs to be overriden to provide sensible validation (e.g. by type).
		/// Base implementation checks for null (throws an exception if the obj is null) and nothing else
		/// </summary>
		/// <param name="obj">The object to validate.</param>
		protected virtual void OnValidate(BaseObject obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj", "Null items are not allowed in the collection");
			}
		}
        /// <summary>
		/// Raise the CollectionChanged event.
		/// </summary>
		protected void RaiseCollectionChangedEvent(CollectionChangeAction action, BaseObject element)
		{
			RaiseCollectionChangedEvent(action, element, true);		
		}
        /// <summary>
		/// Raise the CollectionChanged event.
		/// </summary>
		protected void RaiseCollectionChangedEvent(CollectionChangeAction action, BaseObject element, bool bubbleEvent)
		{
			CollectionChangeEventArgs arg = new CollectionChangeEventArgs(action, element);
			OnCollectionChanged(this, arg);
			if (bubbleEvent && CanRaiseEvents() && !IsCollectionChangedEventDelayed)
			{
                BubbleEvent(this, "CollectionChanged", arg);
			}

            // The bookkeeping is reset only after handlers and bubbling have run, so handlers
            // still see the state set by the matching CollectionChanging call. The reset runs even
            // while events are delayed.
            switch (action)
            {
                case CollectionChangeAction.Add:
                    ElementBeingAdded = null;
                    break;
                case CollectionChangeAction.Remove:
                    ElementBeingRemoved = null;
                    break;
                case CollectionChangeAction.Refresh:
                    if (element == null)
                    {
                        ContentsBeingChanged = false;
                    }
                    break;
                default:
                    // CollectionChangeAction defines only Add, Remove and Refresh, so this is
                    // reached only with a value cast from an undefined number.
                    throw new NotSupportedException(string.Format("Support for CollectionChangeAction.{0} is not implemented", action.ToString()));
            }
		}
		/// <summary>
		/// Raise the CollectionChanging event.
		/// </summary>
		protected void RaiseCollectionChangingEvent(CollectionChangeAction action, BaseObject element)
		{
			RaiseCollectionChangingEvent(action, element, true);		
		}
		/// <summary>
		/// Raise the CollectionChanging event.
		/// </summary>
		protected void RaiseCollectionChangingEvent(CollectionChangeAction action, BaseObject element, bool bubbleEvent)
		{
            // The state is set before any handler runs. This lets OnPropertyChanging and
            // OnPropertyChanged ignore changes to an item being added or removed, and changes made
            // during a whole-content refresh. A Refresh with a non-null element marks a
            // single-item modification and leaves ContentsBeingChanged untouched.
            switch (action)
            {
                case CollectionChangeAction.Add:
                    ElementBeingAdded = element;
                    break;
                case CollectionChangeAction.Remove:
                    ElementBeingRemoved = element;
                    break;
                case CollectionChangeAction.Refresh:
                    if (element == null)
                    {
                        ContentsBeingChanged = true;
                    }
                    break;
                default:
                    // Reached only with a value outside the three defined actions.
                    throw new NotSupportedException(string.Format("Support for CollectionChangeAction.{0} is not implemented", action.ToString()));
            }

            CollectionChangeEventArgs arg = new CollectionChangeEventArgs(action, element);
			OnCollectionChanging(this, arg);
			if (bubbleEvent && CanRaiseEvents() && !IsCollectionChangedEventDelayed)
			{
                BubbleEvent(this, "CollectionChanging", arg);
            }
		}
		/// <summary>
		/// Raises the CollectionEditingStatusChanged event.
		/// </summary>
		protected void RaiseCollectionEditingStatusChangedEvent(CollectionEditingStatus status)
		{
			RaiseCollectionEditingStatusChangedEvent(status, true);
		}
		/// <summary>
		/// Raises the CollectionEditingStatusChanged event.
		/// </summary>
		protected void RaiseCollectionEditingStatusChangedEvent(CollectionEditingStatus status, bool bubbleEvent)
		{
			CollectionEditingStatusChangedEventArgs arg = new CollectionEditingStatusChangedEventArgs(status);
			OnCollectionEditingStatusChanged(this, arg);
			if (bubbleEvent && CanRaiseEvents())
			{
				BubbleEvent(this, "CollectionEditingStatusChanged", arg);
			}
		}

		/// <summary>
		/// Performs removing of an item from the collection.
		/// </summary>
		/// <remarks>
		/// Override to add further functionality.
		/// </remarks>
		/// <param name="index">The zero-based index at which the item can be located.</param>
		public virtual void RemoveAt(int index)
		{
			// Only the lower bound is checked here. An index at or past Count is rejected by the
			// ArrayList indexer with ArgumentOutOfRangeException.
			if (index < 0) 
			{
				throw new ArgumentOutOfRangeException("index");
            }

			// the item to remove
			BaseObject item = this.InnerList[index] as BaseObject;
			
			OnRemove(index, item);
            // The index is looked up again because OnRemove raises CollectionChanging, and its
            // handlers may have moved items. Removing at the stale index could remove a different
            // object.
            index = InnerList.IndexOf(item);
			this.InnerList.RemoveAt(index);
			OnRemoveComplete(index, item);
		}

		/// <summary>
		/// Called on item removal to reset the item initial status.
		/// </summary>
		[Hookable(false)]
		protected virtual void ResetItem(BaseObject item)
		{
		}
		/// <summary>
		/// should be called to update the collection editing status.
		/// </summary>
		protected virtual void SetCollectionEditingStatus(CollectionEditingStatus status)
		{
			RaiseCollectionEditingStatusChangedEvent(status);
		}
		/// <summary>
		/// Sets/adds/reorders the collection objects to a new order.
		/// </summary>
		protected virtual void SetItems(object[] value)
		{
			// delay collection changed event raising when changing internal order
			DelayCollectionChangedEvent(true, true);
			// The finally block keeps the delay counter balanced if a removal, move or insertion
			// throws.
			try
			{
				// contains the objects both in the collection and in the value array
				ArrayList inBoth = new ArrayList();
				// contains the objects only in the value array (will be added)
				ArrayList inValueOnly = new ArrayList();
				// contains the objects only in the collection (will be removed)
				ArrayList inCollectionOnly = new ArrayList();

				// Example: with contents [A, B, C] and value [C, D, A], B is removed, C is moved
				// to 0, D is inserted at 1 and A stays at 2, giving [C, D, A]. Membership uses
				// Contains, so Equals decides what counts as the same object.
				foreach (object objToSet in value)
				{
					if (InnerList.Contains(objToSet))
					{
						inBoth.Add(objToSet);
					}
					else
					{
						inValueOnly.Add(objToSet);
					}
				}
				foreach (object objToRemove in InnerList)
				{
					if (!inBoth.Contains(objToRemove))
					{
						inCollectionOnly.Add(objToRemove);
					}
				}
				
				// first remove all the objects that are in the collection but do not belong to the value array
				foreach (object objToRemove in inCollectionOnly)
				{
					// Removal and insertion go through List, so OnRemove, ResetItem, naming and
					// hooks still run for each item. Only their events are held back by the delay,
					// and observers get one Refresh pair for the whole call.
					List.Remove(objToRemove);
				}

				// re-order the collection order based on the value array order
				for (int i = 0; i < value.Length; i++)
				{
					object objToSet = value.GetValue(i);
					// An existing object listed twice in value is never duplicated. Its later
					// occurrence moves it again, so [A, B] set to [A, B, A] gives [B, A].
					if (inBoth.Contains(objToSet))
					{
						Move(List.IndexOf(objToSet), i);
					}
					else
					{
						// add new items in individually to the specified positions
						List.Insert(i, objToSet);
					}
				}
			}
			finally
			{
				DelayCollectionChangedEvent(false, true);
			}
		}

		void ICollection.CopyTo(Array array, int index)
		{
			InnerList.CopyTo(array, index);
		}
		int IList.Add(object obj)
		{
			// null passes this type check and is rejected by the base OnValidate. A derived
			// OnValidate may accept it.
			if (obj != null && !(obj is BaseObject))
				throw new ArgumentException("Object must be derived from BaseObject type", "obj");
			OnValidate(obj as BaseObject);
			// OnInsert runs before the object is stored, so CollectionChanging handlers see the
			// list without it. ArrayList.Add then returns the same index that was passed here.
			OnInsert(InnerList.Count, obj as BaseObject);
			int index = InnerList.Add(obj);
			try
			{
				OnInsertComplete(index, obj as BaseObject);
			}
			catch (Exception)
			{
				// If completion throws, the object is taken out of storage again and the exception
				// passes on to the caller.
				InnerList.RemoveAt(index);
				throw;
			}
			return index;
		}
		bool IList.Contains(object obj)
		{
			return InnerList.Contains(obj);
		}
		int IList.IndexOf(object obj)
		{
			return InnerList.IndexOf(obj);
		}
		void IList.Insert(int index, object obj)
		{
			// index may equal Count, which appends.
			if (index < 0 || index > InnerList.Count)
				throw new ArgumentOutOfRangeException("index");
			if (obj != null && !(obj is BaseObject))
				throw new ArgumentException("Object must be derived from BaseObject type", "obj");
			OnValidate(obj as BaseObject);
			OnInsert(index, obj as BaseObject);
			InnerList.Insert(index, obj);
			try
			{
				OnInsertComplete(index, obj as BaseObject);
			}
			catch (Exception)
			{
				InnerList.RemoveAt(index);
				throw;
			}
		}
		void IList.Remove(object obj)
		{
			int index = InnerList.IndexOf(obj);
			if (index < 0)
				throw new ArgumentException("Object is not found in the collection", "obj");
			OnRemove(index, obj as BaseObject);
            // Looked up again because CollectionChanging handlers run inside OnRemove and may
            // shift positions.
            index = InnerList.IndexOf(obj);
			InnerList.RemoveAt(index);
			OnRemoveComplete(index, obj as BaseObject);
		}
		bool IList.IsFixedSize
		{
			get {
				return list == null || InnerList.IsFixedSize;
			}
		}
		bool IList.IsReadOnly
		{
			get {
				return list == null || InnerList.IsReadOnly;
			}
		}
		object IList.this[int index]
		{
			get 
			{
				// Reading is limited to existing items, unlike the setter.
				if (index < 0 || index >= InnerList.Count)
					throw new ArgumentOutOfRangeException("index");
				return InnerList[index];
			}
			set 
			{
				// The range includes Count so that assigning one past the end appends.
				if (index < 0 || index > InnerList.Count)
					throw new ArgumentOutOfRangeException("index");
				if (value != null && !(value is BaseObject))
					throw new ArgumentException("Value must be derived from BaseObject type", "value");
				// An index equal to Count appends through Add instead of replacing an item.
				if (index == InnerList.Count)
				{
					List.Add(value);
					return;
				}
				OnValidate(value as BaseObject);
				BaseObject obj = InnerList[index] as BaseObject;
				OnSet(index, obj, value as BaseObject);
				// Stored only after OnSet, so CollectionChanging handlers still see the old item
				// in place.
				InnerList[index] = value;
				try 
				{
					OnSetComplete(index, obj, value as BaseObject);
				}
				catch (Exception)
				{
					// reset to previous if failed
					InnerList[index] = obj;
					throw;
				}
			}
		}

        /// <summary>
        /// Called on item deletion to cause parent notification.
        /// </summary>
        [Hookable(false)]
        protected virtual void UnhookItem(BaseObject item)
        {
        }
		#endregion
	}
}
