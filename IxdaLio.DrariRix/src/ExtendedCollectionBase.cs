using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Logging;

namespace IxdaLio.DrariRix
{
	#region ExtendedCollectionBase class definition
	/// <summary>
	/// Extended Collection Base class.
	/// </summary>
	[DefaultEvent("CollectionChanged")]
	public abstract class ExtendedCollectionBase : CollectionBase, IList, ICollection, IEnumerable, IDisposable, IInlineSerialization
	{
		#region Class DelayCollectionChangedAction definition
		/// <summary>
		/// The Delay Collection Changed event action class definition.
		/// </summary>
		protected sealed class DelayCollectionChangedAction : IInternalAction
		{
			#region DelayCollectionChangedAction class private member declarations
            /// <summary>
            /// The collection to delay/resume events for.
            /// </summary>
            private ExtendedCollectionBase collection;
            /// <summary>
            /// The raise event flag.
            /// </summary>
            private bool raiseEvent;
            /// <summary>
            /// The start/stop (true/false) delay flag.
            /// </summary>
            private bool startDelay;
            #endregion
            #region DelayCollectionChangedAction class constructor
            /// <summary>
            /// Creates an instance of an ExtendedCollectionBase.DelayCollectionChangedAction with the specified parameters.
            /// </summary>
            /// <param name="collection">The collection to delay/resume events for.</param>
            /// <param name="startDelay">The start/stop (true/false) flag.</param>
            /// <param name="raiseEvent">the value to indicate to raise event</param>
            public DelayCollectionChangedAction(ExtendedCollectionBase collection, bool startDelay, bool raiseEvent)
			{
				// This keeps the direction and raiseEvent flag of the recorded call. Redo repeats
				// that call on the same collection.
				this.collection = collection;
                this.startDelay = startDelay;
                this.raiseEvent = raiseEvent;
            }
            #endregion
            #region DelayCollectionChangedAction class public properties
            /// <summary>
            /// The action description for the action.
            /// </summary>
            [Description("The action description for the action.")]
            public string ActionDescription
            {
                get
                {
                    if (startDelay == false)
                        return "Resumes generation of CollectionChanging and CollectionChanged events";
                    else
                        return "Delays generation of CollectionChanging and CollectionChanged events";
                }
            }

            /// <summary>
            /// The action name for the action.
            /// </summary>
            [Description("The action name for the action.")]
            public string ActionName
            {
                get
                {
                    if (startDelay == false)
                        return "Resumes CollectionChanging and CollectionChanged events";
                    else
                        return "Delays CollectionChanging and CollectionChanged events";
                }
            }
            #endregion
            #region DelayCollectionChangedAction class public methods
            /// <summary>
            /// Logs the action to the provided log system.
            /// </summary>
            /// <param name="logSystem">The log system to log the action to.</param>
            [Description("Logs the action to the provided log system.")]
            public void LogAction(ILogSystem logSystem)
			{
			}

			/// <summary>
			/// This is called to replay an action recorded to a journal.
			/// </summary>
			[Description("This is called to replay an action recorded to a journal.")]
			public void PlaybackAction()
			{
			}

			/// <summary>
			/// This is called to redo an action recorded as an undoable event.
			/// </summary>
			[Description("This is called to redo an action recorded as an undoable event.")]
			public void Redo()
			{
                collection.DelayCollectionChangedEvent(startDelay, raiseEvent);
            }

			/// <summary>
			/// This is called to undo an action recorded as an undoable event.
			/// </summary>
			[Description("This is called to undo an action recorded as an undoable event.")]
			public void Undo()
			{
                // This passes the opposite direction. Undoing a start-delay resumes, and undoing a
                // resume delays again. Both go through the normal counter, so nesting rules still
                // apply.
                collection.DelayCollectionChangedEvent(!startDelay, raiseEvent);
            }
            #endregion
        }
        #endregion
        #region Class ExtendedCollectionBase event declarations
        /// <summary>
        /// The CollectionChanged event.
        /// </summary>
        public event CollectionChangeEventHandler CollectionChanged;

		/// <summary>
		/// The CollectionChanging event.
		/// </summary>
		public event CollectionChangeEventHandler CollectionChanging;

		/// <summary>
		/// The CollectionEditingStatusChanged event.
		/// </summary>
		public event CollectionEditingStatusChangedEventHandler CollectionEditingStatusChanged;

		/// <summary>
		/// The PropertyChanged event.
		/// </summary>
		[Description("The PropertyChanged event, raised after any object property value has been changed.")]
		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The PropertyChanging event.
		/// </summary>
		[Description("The PropertyChanging event, raised when any object property value is about to be changed.")]
		public event PropertyChangedEventHandler PropertyChanging;
		#endregion
		#region ExtendedCollectionBase class private member declarations
		/// <summary>
		/// The cleared element array.
		/// </summary>
        private ArrayList clearedElements;
		/// <summary>
		/// The collection item type.
		/// </summary>
		private Type collectionItemType;
		/// <summary>
		/// The delay CollectionChanged count.
		/// </summary>
		private int delayCollectionChangedCount;
		/// <summary>
		/// The deserializing flag.
		/// </summary>
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing = false;
		/// <summary>
		/// The disposed flag.
		/// </summary>
        private bool disposed;
		/// <summary>
		/// The raise refresh on item property changed flag.
		/// </summary>
		private bool raiseRefreshOnItemPropertyChanged;
		#endregion
		#region ExtendedCollectionBase class constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="archive">The deserialization archive.</param>
		[Description("Constructor.")]
		protected ExtendedCollectionBase(StructuredDeserializationArchive archive)
		{
		}

		/// <summary>
		/// Default Constructor,
		/// </summary>
		protected ExtendedCollectionBase(bool raiseRefreshOnItemPropertyChanged)
		{
			// When false, HookItem and UnhookItem do nothing, so item changes never surface as
			// collection Refresh events.
			this.raiseRefreshOnItemPropertyChanged = raiseRefreshOnItemPropertyChanged;
		}
		#endregion
		#region ExtendedCollectionBase class public methods
		/// <summary>
		/// Adds a set of items to the collection.
		/// </summary>
		/// <param name="collection">The collection to add the items from.</param>
		/// <exception cref="ArgumentNullException">Thrown if the collection parameter is null.</exception>
		public void AddRange(ICollection collection)
		{
			if(collection==null)
				throw new ArgumentNullException("collection");

			foreach(object item in collection)
			{
				// Each item goes through List.Add, so it is validated, initialized and hooked, and
				// raises its own event pair unless events are delayed. A failure part-way leaves
				// the earlier items added.
				List.Add(item);
			}
		}

        /// <summary>
        /// Attempts to delay/resume raising of the Collection events.
        /// </summary>
        /// <param name="delay">The start/stop (true/false) flag.</param>
        /// <param name="raiseEvent">The raise event flag.</param>
        public void DelayCollectionChangedEvent(bool delay, bool raiseEvent)
        {
			if(delay==true && IsCollectionChangedEventDelayed==false)
            {
				if(raiseEvent==true)
                {
					if(BaseObjectOwner!=null)
                    {
						// Don't record changes in a proxy element instance
						if((BaseObjectOwner is Element)==false ||(BaseObjectOwner as Element).ProxyOwner==null)
                        {
                            // Only the outermost delay is recorded as an undoable action, and only
                            // when the owner is not a proxy element. Undo inverts the direction,
                            // so undoing this start resumes through the same counter.
                            DelayCollectionChangedAction action = new DelayCollectionChangedAction(this, delay, raiseEvent);
                            ActionUtility.RaiseStartInternalActionEvent(BaseObjectOwner.DiagramHostInstanceId);
                            ActionUtility.RaiseEndInternalActionEvent(BaseObjectOwner.DiagramHostInstanceId, false, action);
                        }
					}

                    // This is raised before the count is incremented, because OnCollectionChanging
                    // would otherwise suppress it. A matching Refresh follows when the outermost
                    // resume brings the count back to zero.
                    RaiseCollectionChangingEvent(CollectionChangeAction.Refresh, null);
                }
            }
            
            // This is a nesting counter. Every delay must be paired with exactly one resume. Only
            // the call that raises the count from zero, and the call that brings it back to zero,
            // raise events or record actions. The raiseEvent flag on inner calls has no effect.
            // Example: delay, delay, resume, resume gives one Refresh pair, raised at the first
            // call and the last.
            if(delay==true)
                delayCollectionChangedCount++;
            else
                delayCollectionChangedCount--;

			if(delay==false && IsCollectionChangedEventDelayed==false)
            {
				if(raiseEvent==true)
				{
					// This is raised after the decrement, when the count is back to zero and
					// events are no longer suppressed. Add and Remove events raised while delayed
					// are dropped rather than queued, so this Refresh is the only notice listeners
					// get of them.
					RaiseCollectionChangedEvent(CollectionChangeAction.Refresh, null);

					if(BaseObjectOwner!=null)
					{
						// Don't record changes in a proxy element instance
						if((BaseObjectOwner is Element)==false ||(BaseObjectOwner as Element).ProxyOwner==null)
						{
                            DelayCollectionChangedAction action = new DelayCollectionChangedAction(this, delay, raiseEvent);
                            ActionUtility.RaiseStartInternalActionEvent(BaseObjectOwner.DiagramHostInstanceId);
                            ActionUtility.RaiseEndInternalActionEvent(BaseObjectOwner.DiagramHostInstanceId, false, action);
                        }
					}
				}
			}
        }

        /// <summary>
        /// Deserializes the object using the given archive.
        /// </summary>
        /// <param name="archive">The deserialization archive.</param>
        [Description("Deserializes the object using the given archive.")]
        public virtual void Deserialize(StructuredDeserializationArchive archive)
        {
			// The read order (version, count, items, extra data) must match the write order in
			// Serialize.
			archive.ReadVersion(1, 0, 0, 0);

			// Read item count
			int count = archive.ReadInt32();

			// Clearing InnerList directly skips OnClear, so no events are raised and ResetItem is
			// not called for previous entries.
			InnerList.Clear();

			// Read each item
			for(int i=0;i<count;i++)
			{
				object item = archive.ReadObject();
				// Items go straight into InnerList, bypassing OnInsert and OnInsertComplete. No
				// change events are raised and InitializeItem is not called for loaded items.
				// MapDeserializedObject lets a derived class substitute the stored object.
				InnerList.Add(MapDeserializedObject(item));
			}

			DeserializeExtraData(archive);

			// Initialize each hooked object
			foreach(object item in InnerList)
			{
				// Items are hooked only after the extra data is read, so their events cannot reach
				// the collection while it is partly loaded.
				HookItem(item);
			}
        }

		/// <summary>
		/// Deserializes extra data for the collection.
		/// </summary>
		/// <param name="archive">The deserialization archive.</param>
		[Description("Serializes extra data for the collection.")]
		protected virtual void DeserializeExtraData(StructuredDeserializationArchive archive)
		{
		}
		
        /// <summary>
        /// Called to dispose of references.
        /// </summary>
        /// <remarks>Although this is not a Component, it does contain elements that require disposing, so derived objects should override this method to cleanup those elements.</remarks>
        public virtual void Dispose()
        {
			// Items are unhooked only on the first call, and later calls do nothing. Items stay in
			// the list and are not disposed here.
			if(disposed==false)
			{
				foreach(object item in this)
				{
					UnhookItem(item);
				}
			}

            disposed = true;
        }

		/// <summary>
		/// Gets the collection item type.
		/// </summary>
		/// <returns>The collection item type.</returns>
		protected virtual Type GetCollectionItemType()
		{
			// A C# indexer compiles to a property named Item, so a typed this[int] decides the
			// type. The first Item or Items property found wins.
			PropertyInfo[] props = this.GetType().GetProperties();
			foreach(PropertyInfo pi in props)
			{
				if(pi.Name=="Item" || pi.Name=="Items")
				{
					return pi.PropertyType;
				}
			}

			return typeof(object);
		}

        /// <summary>
        /// Hooks the item property and collection changed events for the item in the collection.
        /// </summary>
        /// <param name="item">The item to hook.</param>
        protected virtual void HookItem(object item)
        {
 			// This does nothing unless forwarding is enabled. The flag should not change while
 			// items are held, or UnhookItem will skip handlers that HookItem attached.
 			if(item!=null && raiseRefreshOnItemPropertyChanged==true)
			{
				// Attach property changed events
                EventInfo pcEvent = item.GetType().GetEvent("PropertyChanging");
                EventInfo rcEvent = item.GetType().GetEvent("PropertyChanged");
                // Handlers are attached only when both events of the pair exist. The events must
                // use PropertyChangedEventHandler and CollectionChangeEventHandler, otherwise
                // AddEventHandler throws.
                if(pcEvent!=null && rcEvent!=null)
                {
                    pcEvent.AddEventHandler(item, new PropertyChangedEventHandler(OnItemPropertyChanging));
                    rcEvent.AddEventHandler(item, new PropertyChangedEventHandler(OnItemPropertyChanged));
                }

                // Attach collection changed events
                EventInfo ccEvent = item.GetType().GetEvent("CollectionChanging");
                EventInfo crEvent = item.GetType().GetEvent("CollectionChanged");
				if(ccEvent!=null && crEvent!=null)
				{
					ccEvent.AddEventHandler(item, new CollectionChangeEventHandler(this.OnItemCollectionChanging));
					crEvent.AddEventHandler(item, new CollectionChangeEventHandler(this.OnItemCollectionChanged ));
                }
            }
        }

		/// <summary>
		/// Called to initialize a new item that is created on collection set or insert.
		/// </summary>
		/// <param name="item">The item to intialize.</param>
		protected virtual void InitializeItem(object item)
		{
		}
		
		/// <summary>
		/// Attempts to map a deserialized object prior to inserting it into the collection.
		/// </summary>
		/// <param name="deserializedObject">The deserialized object.</param>
		/// <returns>The mapped deserialized object.</returns>
		[Description("Attempts to map a deserialized object prior to inserting it into the collection.")]
		protected virtual object MapDeserializedObject(object deserializedObject)
		{
			return deserializedObject;
		}
		
		/// <summary>
		/// Moves an item from an old index to a new index in the collection.
		/// </summary>
		/// <param name="oldIndex">The old index to move from.</param>
		/// <param name="newIndex">The new index in the collection.</param>
		public virtual void Move(int oldIndex, int newIndex)
		{
            // This reorders InnerList directly, so the item is not unhooked or reset and no Add or
            // Remove events are raised, only a Refresh pair. An out-of-range oldIndex throws
            // before any event is raised.
            if (oldIndex != newIndex)
            {
                // Get the item being moved
                object item = InnerList[oldIndex];

                // Raise item changing event
                RaiseCollectionChangingEvent(CollectionChangeAction.Refresh, null);

                // Remove item from its old position
                InnerList.RemoveAt(oldIndex);

                // Adjust destination index appropriately
                if ((oldIndex < newIndex) && (newIndex > Count))
                {
                    // newIndex applies to the list after the removal, and only an index past the
                    // shortened end is pulled back. Example: with 5 items, Move(1, 5) leaves Count
                    // at 4 after the removal, so newIndex becomes 4 and the item is appended.
                    // Move(1, 3) places the item at index 3.
                    newIndex--;
                }

                // Insert item at its new position
                InnerList.Insert(newIndex, item);

				// Raise item changed event
                RaiseCollectionChangedEvent(CollectionChangeAction.Refresh, null);
            }
		}

		/// <summary>
		/// Called when the object is cleared from the collection.
		/// </summary>
		protected override void OnClear()
		{
            if (List.Count > 0)
            {
                // A single item is reported as a Remove of that item, and several items as one
                // Refresh. An empty clear raises nothing. OnClearComplete applies the same rule,
                // so the Changing and Changed events agree.
                if (List.Count == 1)
                {
                    RaiseCollectionChangingEvent(CollectionChangeAction.Remove, List[0]);
                }
                else
                {
                    RaiseCollectionChangingEvent(CollectionChangeAction.Refresh, null);
                }
            }

            // Record the elements being cleared.
            if(List.Count>0)
            {
                if(clearedElements==null)
                    clearedElements = new ArrayList();
                // The items are kept so OnClearComplete can reset and report them once the list is
                // empty. The ArrayList is emptied there and reused.
                clearedElements.AddRange(List);
            }

			// Cleanup all items
			foreach(object item in List)
            {
				UnhookItem(item);
			}

			base.OnClear();
		}

		/// <summary>
		/// Called after the collection is cleared.
		/// </summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete();

            // Reset the cleared items
            if(clearedElements!=null && clearedElements.Count>0)
            {
                int count = clearedElements.Count;
                foreach(object obj in clearedElements)
                {
                    ResetItem(obj);
                }
                // The count is taken before ResetItem runs. With one item, the Remove event
                // carries that item, matching the Changing event from OnClear.
                if(count==1)
                {
                    RaiseCollectionChangedEvent(CollectionChangeAction.Remove, clearedElements[0]);
                }
                else
                {
                    RaiseCollectionChangedEvent(CollectionChangeAction.Refresh, null);
                }
                clearedElements.Clear();
            }
        }

		/// <summary>
		/// The OnCollectionChanged event.
		/// </summary>
		/// <param name="e">The collection change event arguments.</param>
		protected virtual void OnCollectionChanged(CollectionChangeEventArgs e)
		{
			// Only raise the event if we are not delaying and are not in the deserialization process
            if(IsCollectionChangedEventDelayed==false && Deserializing==false && CollectionChanged!=null)
            {
            	CollectionChanged(this, e);
			}
		}

		/// <summary>
		/// The OnCollectionChanging event.
		/// </summary>
		/// <param name="e">The collection change event arguments.</param>
		protected virtual void OnCollectionChanging(CollectionChangeEventArgs e)
		{
			// Only raise the event if we are not delaying and are not in the deserialization process
            if(IsCollectionChangedEventDelayed==false && Deserializing==false && CollectionChanging!=null)
            {
            	CollectionChanging(this, e);
			}
		}

		/// <summary>
		/// The OnCollectionEditingChanged event.
		/// </summary>
		/// <param name="e">The collection editing event arguments.</param>
		protected virtual void OnCollectionEditingStatusChanged(CollectionEditingStatusChangedEventArgs e)
		{
			// Only raise the event if we are not in the deserialization process
            if(Deserializing==false && CollectionEditingStatusChanged!=null)
            {
            	CollectionEditingStatusChanged(this, e);
			}
		}
		
		/// <summary>
		/// Called when the object is inserted in the collection.
		/// </summary>
		/// <param name="index">The index in the collection to add the object to.</param>
		/// <param name="item">The item being inserted.</param>
		protected override void OnInsert(int index, object item)
		{
			// Forward event to allow for contents check
			RaiseCollectionChangingEvent(CollectionChangeAction.Add, item);

			// CollectionChanging is raised before the item is stored, so an exception from a
			// handler cancels the insertion.
			base.OnInsert(index, item);
		}

		/// <summary>
		/// Called after an object is inserted in the collection.
		/// </summary>
		/// <param name="index">The index in the collection to add the object to.</param>
		/// <param name="item">The item being inserted.</param>
		protected override void OnInsertComplete(int index, object item)
		{
			base.OnInsertComplete(index, item);

			// Initialize new item
			InitializeItem(item);

			// Hooking after InitializeItem means property changes made during initialization are
			// not forwarded. If this method throws, CollectionBase takes the inserted item out
			// again.
			HookItem(item);

			// Raise event to allow for update
			RaiseCollectionChangedEvent(CollectionChangeAction.Add, item);
		}

		/// <summary>
		/// Called after an item has raised a CollectionChanged event.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event arguments.</param>
		protected virtual void OnItemCollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			// Events from senders not in the list are ignored. The check is a linear search
			// through IList.Contains, run on every item event.
			if(List.Contains(sender))
				RaiseCollectionChangedEvent(CollectionChangeAction.Refresh, sender);
		}

		/// <summary>
		/// Called after an item has raised a CollectionChanging event.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event arguments.</param>
		protected virtual void OnItemCollectionChanging(object sender, CollectionChangeEventArgs e)
		{
			if(List.Contains(sender))
				RaiseCollectionChangingEvent(CollectionChangeAction.Refresh, sender);
		}

		/// <summary>
		/// Handles the OnItemPropertyChanged event.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event arguments.</param>
		protected virtual void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if(List.Contains(sender))
				RaiseCollectionChangedEvent(CollectionChangeAction.Refresh, sender);
		}

		/// <summary>
		/// Handles the OnItemPropertyChanging event.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The event arguments.</param>
		protected virtual void OnItemPropertyChanging(object sender, PropertyChangedEventArgs e)
		{
			if(List.Contains(sender))
				RaiseCollectionChangingEvent(CollectionChangeAction.Refresh, sender);
		}

		/// <summary>
		/// The OnPropertyChanged event.
		/// </summary>
		/// <param name="e">The collection property changed event arguments.</param>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			// Only raise the event if we are not in the deserialization process
            if(Deserializing==false && PropertyChanged!=null)
            {
            	PropertyChanged(this, e);
			}
		}

		/// <summary>
		/// The OnPropertyChanging event.
		/// </summary>
		/// <param name="e">The collection property changing event arguments.</param>
		protected virtual void OnPropertyChanging(PropertyChangedEventArgs e)
		{
			// Only raise the event if we are not in the deserialization process
            if(Deserializing==false && PropertyChanging!=null)
            {
            	PropertyChanging(this, e);
			}
		}

        /// <summary>
        /// Called when an object is removed from the collection.
        /// </summary>
        /// <param name="index">The collection index the object is being removed from.</param>
        /// <param name="item">The item being removed.</param>
        protected override void OnRemove(int index, object item)
        {
			// Cleanup the item
			UnhookItem(item);

			// Forward event to allow for contents update
			RaiseCollectionChangingEvent(CollectionChangeAction.Remove, item);

            base.OnRemove(index, item);
        }

		/// <summary>
		/// Called when an object is removed from the collection.
		/// </summary>
		/// <param name="index">The collection index the object is being removed from.</param>
		/// <param name="item">The item being removed.</param>
		protected override void OnRemoveComplete(int index, object item)
		{
			// ResetItem runs before CollectionChanged, so listeners see the item already reset.
			base.OnRemoveComplete (index, item);

			// Reset the removed item
			ResetItem(item);

			// Raise event to allow for contents update
			RaiseCollectionChangedEvent(CollectionChangeAction.Remove, item);
		}

        /// <summary>
        /// Called when an object is set in the collection.
        /// </summary>
        /// <param name="index">The collection index the object is being set at.</param>
        /// <param name="oldItem">The item being set removed.</param>
        /// <param name="newItem">The item being set added.</param>
        protected override void OnSet(int index, object oldItem, object newItem)
        {
			// Cleanup the item
			UnhookItem(oldItem);

			// Forward event to allow for contents update
			RaiseCollectionChangingEvent(CollectionChangeAction.Refresh, oldItem);

            // CollectionChanging carries the old item, while CollectionChanged in OnSetComplete
            // carries the new one. Both are reported as Refresh.
            base.OnSet(index, oldItem, newItem);
        }

		/// <summary>
		/// Called after a set in the collection is complete.
		/// </summary>
		/// <param name="index">The index to set the new object.</param>
		/// <param name="oldItem">The old item being replaced.</param>
		/// <param name="newItem">The new item.</param>
		protected override void OnSetComplete(int index, object oldItem, object newItem)
		{
			// The old item is reset before the new one is initialized and hooked, the same order
			// as a remove followed by an insert.
			base.OnSetComplete(index, oldItem, newItem);

			// Unset the old item
			ResetItem(oldItem);

			// Initialize new item
			InitializeItem(newItem);

			// Hook new item
			HookItem(newItem);

			// Raise event to allow for update
			RaiseCollectionChangedEvent(CollectionChangeAction.Refresh, newItem);
		}
		
		/// <summary>
		/// Raises a CollectionChanged event.
		/// </summary>
		/// <param name="action">The requested collection action.</param>
		/// <param name="element">The collection element being changed.</param>
		protected void RaiseCollectionChangedEvent(CollectionChangeAction action, object element)
		{
			CollectionChangeEventArgs args = new CollectionChangeEventArgs(action, element);
			OnCollectionChanged(args);
		}

		/// <summary>
		/// Raises a CollectionChanging event.
		/// </summary>
		/// <param name="action">The requested collection action.</param>
		/// <param name="element">The collection element being changed.</param>
		protected void RaiseCollectionChangingEvent(CollectionChangeAction action, object element)
		{
			CollectionChangeEventArgs args = new CollectionChangeEventArgs(action, element);
			OnCollectionChanging(args);
		}

		/// <summary>
		/// Raises a CollectionEditingStatusChanged event.
		/// </summary>
		/// <param name="status">The requested collection status.</param>
		protected void RaiseCollectionEditingStatusChangedEvent(CollectionEditingStatus status)
		{
			CollectionEditingStatusChangedEventArgs args = new CollectionEditingStatusChangedEventArgs(status);
			OnCollectionEditingStatusChanged(args);
		}

		/// <summary>
		/// Forwards a PropertyChangedEvent.
		/// </summary>
		/// <param name="propertyName">The property name.</param>
		protected void RaisePropertyChangedEvent(string propertyName)
		{
			PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
			OnPropertyChanged(args);
		}

		/// <summary>
		/// Forwards a PropertyChangingEvent.
		/// </summary>
		/// <param name="propertyName">The property name.</param>
		protected void RaisePropertyChangingEvent(string propertyName)
		{
			PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
			OnPropertyChanging(args);
		}

		/// <summary>
		/// Removes a set of items from the collection.
		/// </summary>
		/// <param name="index">The index of the first item in the range to remove.</param>
		/// <param name="count">The number of items in the range to remove.</param>
		public void RemoveRange(int index, int count)
		{
			for(int i=index;i<index+count;i++)
			{
				// This always removes at index, because each removal shifts later items down.
				// Example: index 2 with count 3 removes the items first found at 2, 3 and 4. A
				// count of zero or less removes nothing. A range past the end throws after the
				// earlier removals have happened.
				RemoveAt(index);
			}
		}

		/// <summary>
		/// Called to reset an item that was removed from the collection on remove or set.
		/// </summary>
		/// <param name="item">The item to reset.</param>
		protected virtual void ResetItem(object item)
		{
		}
		
		/// <summary>
		/// Serializes the object using the given archive.
		/// </summary>
		/// <param name="archive">The serialization archive.</param>
		[Description("Serializes the object using the given archive.")]
        public virtual void Serialize(StructuredSerializationArchive archive)
        {
			archive.WriteVersion(1, 0, 0, 0);				// Serialization version
			
			archive.Write(Count);							// Count of items to serialize

			foreach(object item in InnerList)
			{
				archive.WriteObject(item);
			}

			// Extra data is written after the items, and DeserializeExtraData must read it back at
			// the same point.
			SerializeExtraData(archive);
        }

		/// <summary>
		/// Serializes extra data for the collection.
		/// </summary>
		/// <param name="archive">The serialization archive.</param>
		[Description("Serializes extra data for the collection.")]
		protected virtual void SerializeExtraData(StructuredSerializationArchive archive)
		{
		}

		/// <summary>
		/// Sets the collection editing status.
		/// </summary>
		/// <param name="status">The requested status.</param>
		protected virtual void SetCollectionEditingStatus(CollectionEditingStatus status)
		{
			RaiseCollectionEditingStatusChangedEvent(status);
		}
		
		/// <summary>
		/// Sets the items of this collection using the given array.
		/// </summary>
		/// <param name="value">The array to set the collection to.</param>
		protected virtual void SetItems(object[] value)
		{
			// The per-item events below are suppressed, so listeners see a single Refresh pair.
			// The finally keeps the delay count balanced even if an add, a remove or a handler
			// throws.
			DelayCollectionChangedEvent(true, true);	// Delay to reduce updating
			try
			{
				// Value types are cleared and re-added, because equal values cannot be matched to
				// existing entries by identity. CollectionItemType falls back to object, which is
				// a reference type, when there is no Item or Items property.
				if(CollectionItemType.IsValueType)
				{
					Clear();
					for(int i=0;i<value.Length;i++)
					{
						List.Add(value[i]);
					}
				}
				else
				{
					// Reference items are compared against the current list instead of being
					// cleared. Objects already present stay as they are, and only the objects in
					// remove and add go through OnRemove and OnInsert.
					ArrayList preserve = new ArrayList();
					ArrayList add = new ArrayList();
					ArrayList remove = new ArrayList();

					// Check for elements to preserve
					foreach(object obj in value)
					{
						if(List.Contains(obj)==true)
						{
							preserve.Add(obj);
						}
						else
						{
							add.Add(obj);
						}
					}

					// Check for elements to remove
					foreach(object obj in List)
					{
						if(preserve.Contains(obj)==false)
						{
							remove.Add(obj);
						}
					}

					// Remove unused items
					foreach(object obj in remove)
					{
						// All removals finish before any insert or move, so the indexes in the
						// next loop count only preserved and newly inserted items.
						List.Remove(obj);
					}

					// Add/preserve the remaining values
					for(int i=0;i<value.Length;i++)
					{
						object obj = value.GetValue(i);
						if(preserve.Contains(obj)==true)
						{
							// Positions before i already hold value[0..i-1]. A preserved object
							// that appears once in value is therefore found at or after i. Move
							// only reorders InnerList, so the object keeps its hooks and is not
							// reset or re-initialized.
							Move(List.IndexOf(obj), i);
						}
						else
						{
							// New objects go through List.Insert, so OnInsertComplete initializes
							// and hooks them.
							List.Insert(i, obj);
						}
					}
				}
			}
			finally
			{
				DelayCollectionChangedEvent(false, true);
			}
		}

        /// <summary>
        /// Unhooks the item property and collection changed events for the item in the collection.
        /// </summary>
        /// <param name="item">The item to unhook.</param>
        protected virtual void UnhookItem(object item)
        {
			if(item!=null && raiseRefreshOnItemPropertyChanged==true)
			{
				// Detach property changed events
				EventInfo pcEvent = item.GetType().GetEvent("PropertyChanging");
				EventInfo rcEvent = item.GetType().GetEvent("PropertyChanged");
				if(pcEvent!=null && rcEvent!=null)
				{
					// A new delegate removes the one added in HookItem, because delegates compare
					// equal by target and method.
					pcEvent.RemoveEventHandler(item, new PropertyChangedEventHandler(OnItemPropertyChanging));
					rcEvent.RemoveEventHandler(item, new PropertyChangedEventHandler(OnItemPropertyChanged));
				}

				// Detach collection changed events
				EventInfo ccEvent = item.GetType().GetEvent("CollectionChanging");
				EventInfo crEvent = item.GetType().GetEvent("CollectionChanged");
				if(ccEvent!=null && crEvent!=null)
				{
					ccEvent.RemoveEventHandler(item, new CollectionChangeEventHandler(this.OnItemCollectionChanging));
					crEvent.RemoveEventHandler(item, new CollectionChangeEventHandler(this.OnItemCollectionChanged));
				}
			}
        }
		#endregion
		#region ExtendedCollectionBase class explicit method definitions
		/// <summary>
		/// Explicit implementation of IList. Standard contains method.
		/// </summary>
		/// <param name="item">The item to check.</param>
		/// <returns>True if the object exists in the collection.</returns>
		bool IList.Contains(object item)
		{
			// Geometry primitives that are reference types are matched by reference, ignoring any
			// Equals override, so two distinct primitives with equal values are told apart.
			// Everything else uses ArrayList's Equals-based search. The is-test runs first, so a
			// null item never reaches GetType(). List.Contains in this class resolves to this
			// method.
			if(!(item is IxdaLio.DrariRix.Geometry2D.IGeometryPrimitive) || item.GetType().IsValueType)
				return InnerList.Contains(item);
		
			for(int i=0;i<Count;i++)
			{						
				object entry = InnerList[i];	
				if(entry == item)  
					return true;  
			}  
		
			return false;  
		}
		
		/// <summary>
		/// Explicit implementation of IList. Standard indexOf method.
		/// </summary>
		/// <param name="item">The item to check.</param>
		/// <returns>The index of the object in the collection, or -1 if not found.</returns>
		int IList.IndexOf(object item)
		{
			// This uses the same matching rule as IList.Contains. It returns -1 when no entry
			// matches.
			if(!(item is IxdaLio.DrariRix.Geometry2D.IGeometryPrimitive) || item.GetType().IsValueType)
				return InnerList.IndexOf(item);
		
			for(int i=0;i<Count;i++)
			{						
				object entry = InnerList[i];	
				if(entry == item)  
					return i;  
			}  
			return -1; 
		}
		#endregion
		#region ExtendedCollectionBase class public properties
#pragma warning disable 809
		/// <summary>
		/// Hides the capacity property from the property browser.
		/// </summary>
		[Browsable(false)]
		public new int Capacity
		{
			get { return base.Capacity; }
			set { base.Capacity = value; }
		}
#pragma warning restore 809
		
		/// <summary>
		/// The cleared elements array.
		/// </summary>
		[Recordable(false),Hookable(false)]
		protected ICollection ClearedElements
		{
			get { return clearedElements; }
		}
		
		/// <summary>
		/// The collection item type.
		/// </summary>
        [Recordable(false),Hookable(false)]
		protected Type CollectionItemType
		{
			get
			{
				// The type is found once by reflection and then cached.
				if(collectionItemType==null)
				{
					collectionItemType = GetCollectionItemType();
				}

				return collectionItemType;
			}
		}
		
		/// <summary>
		/// Standard count property.
		/// </summary>
        [Browsable(false)]
		public new int Count
		{
			get { return base.Count; }
		}

		/// <summary>
		/// The deserializing flag.
		/// </summary>
		[Browsable(false)]
        [Description("The deserializing flag for the object.")]
        public bool Deserializing
        {
            // While this is true, collection, editing-status and property events are not raised,
            // but items are still hooked.
            get { return deserializing;  }
            set { deserializing = value; }
        }

		/// <summary>
		/// The disposed flag.
		/// </summary>
        [Browsable(false)]
        public bool Disposed
        {
            get { return disposed; }
        }

        /// <summary>
        /// The IsCollectionChangedEventDelayed property.
        /// </summary>
        [Browsable(false)]
        public bool IsCollectionChangedEventDelayed
        {
            get
            {
                return delayCollectionChangedCount>0;
            }
        }
        
        /// <summary>
		/// The raise refresh on item property changed flag.
		/// </summary>
        [Recordable(false),Hookable(false)]
		protected bool RaiseRefreshOnItemPropertyChanged
		{
			get { return raiseRefreshOnItemPropertyChanged; }
			set { raiseRefreshOnItemPropertyChanged = value; }
		}

		/// <summary>
		/// The BaseObjectOwner.
		/// </summary>
        [Hookable(false)]
        protected virtual BaseObject BaseObjectOwner
        {
			// With no owner, DelayCollectionChangedEvent records no undo actions. Derived classes
			// override this to enable recording.
			get { return null; }
        }
        #endregion
    }
	#endregion
}
