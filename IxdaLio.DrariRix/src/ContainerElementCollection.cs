/*
 * Keeps an ordered list of Element objects together with a hash table that finds an element by its
 * Name, and keeps both in step through the insert, remove, set and clear hooks. When an owning
 * IElementContainer is set, the public Add and Insert go through ElementFunctionality instead of
 * inserting directly. The hooks notify each element in two phases: AddToContainer or
 * RemoveFromContainer before the list changes, then the matching Complete call afterwards. While
 * the owner is Locked, every insert, remove, set or clear throws. The IList entry points use the
 * useInterfaceForInsert flag to choose between a direct InnerList insertion and a redirect to the
 * owner-aware public methods.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.InteropServices.ComTypes;
using IxdaLio.DrariRix.Actions;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using IxdaLio.ToolBox;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix
{
    /// <summary>
    /// Represents a collection of elements.
    /// </summary>
    [Editor(typeof(ElementCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
    [PropertyGridFriendlyTypeName("(Collection)")]
    public sealed class ContainerElementCollection : BaseObjectCollection, ITraversableHierarchicalObject, IList
    {
        #region Fields

        /// <summary>
        /// Maps each element's Name to the element. It is updated only by the hooks below and by
        /// the Name change notifications, so it reflects the list as long as every change goes
        /// through them.
        /// </summary>
        private Hashtable dictionary;
        /// <summary>
        /// Stays null for collections built without an owner. In that case the container callbacks
        /// and the lock checks are skipped.
        /// </summary>
        private IElementContainer owner;
        /// <summary>
        /// Set only inside InsertInternal. While it is true, IList.Add and IList.Insert put the
        /// item straight into InnerList with the validation and insert hooks, instead of calling
        /// back into the public Add or Insert.
        /// </summary>
        private bool useInterfaceForInsert;

        #endregion

        #region Construction

        public ContainerElementCollection() 
        {
            dictionary = new Hashtable();
        }

        public ContainerElementCollection(IElementContainer owner) 
        {
            dictionary = new Hashtable();
            if (owner == null)
            {
                throw new ArgumentNullException("owner");
            }
            this.owner = owner;
            // Picks a name that does not clash with the other children of the owner's object.
            Name = ObjectNameGenerator.CreateUniqueObjectName(this, owner.Object);
        }

        [Description("Constructor.")]
        private ContainerElementCollection(StructuredDeserializationArchive archive) : base(archive) 
        {
            dictionary = new Hashtable();
        }

        #endregion

        #region Properties

        [DefaultValue("Elements")]
        [Browsable(false)]
        public override string FriendlyTypeName
        {
            get { return "Elements"; }
        }

        public Element this[int index]
        {
            get { return List[index] as Element; }
            set { List[index] = value; }
        }

        public Element this[string name]
        {
            // Returns null when no element has the given name, because the Hashtable indexer
            // yields null for a missing key and the as cast keeps it null.
            get { return dictionary[name] as Element; }
        }

        [Browsable(false)]
        [Recordable(false)]
        [Hookable(false)]
        public IElementContainer Owner
        {
            get { return owner; }
            set
            {
                // Assigning the same owner does nothing. Assigning null throws only when it
                // differs from the current owner.
                if (owner != value)
                {
                    if (value == null)
                    {
                        throw new ArgumentNullException("value");
                    }

                    RaisePropertyChangingEvent("Owner");
                    RaiseHierarchyChangingEvent();

                    // Renames the collection only when its current name would clash under the new
                    // owner's object. Otherwise the name is kept.
                    if (!value.Object.IsUniqueChildObjectName(this, Name))
                    {
                        Name = ObjectNameGenerator.CreateUniqueObjectName(this, value.Object);
                    }

                    owner = value;
                    // Re-points every contained element at the new container, between the changing
                    // and changed events.
                    foreach (Element element in this)
                    {
                        element.Container = owner;
                    }

                    RaiseHierarchyChangedEvent();
                    RaisePropertyChangedEvent("Owner");
                }
            }
        }

        [Hookable(false)]
        [Browsable(false)]
        public override BaseObject Parent
        {
            get
            {
                if (Owner != null)
                {
                    return Owner.Object;
                }
                return null;
            }
        }

        bool IList.IsFixedSize
        {
            // Reports a fixed size while the owner is locked, which matches the hooks that throw
            // on any change in that state.
            get { return InnerList.IsFixedSize || (Owner != null && Owner.Locked); }
        }

        bool IList.IsReadOnly
        {
            get { return InnerList.IsReadOnly || (Owner != null && Owner.Locked); }
        }

        #endregion

        #region Methods

        
        /// <summary>
        /// Returns the element's position after insertion, found by a second search. If the element
        /// did not end up in the list, IndexOf gives -1.
        /// </summary>
        public int Add(Element element)
        {
            if (Owner != null)
            {
                // With an owner, insertion is delegated to ElementFunctionality with the owner.
                // Without one, the element is appended directly at index Count.
                ElementFunctionality.AddElementToContainer(Owner, element, true);
            }
            else
            {
                InsertInternal(Count, element);
            }

            return IndexOf(element);
        }

        public bool Contains(Element element)
        {
            return List.Contains(element);
        }

        public bool Contains(string name)
        {
            return dictionary.ContainsKey(name);
        }

        public void CopyTo(Element[] array, int index) 
        {
            List.CopyTo(array, index);
        }

        [Description("Deserializes the object info part for the collection.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            // Reads the same layout that SerializeObjectInfo writes: version, owner, count, then
            // that many elements.
            archive.ReadVersion(1, 0, 0, 0);
            // The owner is assigned before the elements are inserted, so OnInsert and
            // OnInsertComplete already call the element's container callbacks with it.
            owner = archive.ReadObject() as IElementContainer;

            int count = archive.ReadInt32();
            Clear();
            for (int i = 0; i < count; i++)
            {
                Element element = archive.ReadObject() as Element;
                // Each element is appended through InsertInternal, which skips the owner-aware Add
                // path, and is then finalized against the restored owner.
                InsertInternal(Count, element);
                element.FinalizeForContainer(owner);
            }
        }

        protected override void ExecuteDispose()
        {
            // Clearing the owner first makes the clear hooks skip the owner callbacks during
            // disposal.
            owner = null;

            if (InnerList != null)
            {
                // Copies the elements out before Clear empties the list, so each of them can still
                // be disposed afterwards.
                Element[] elements = new Element[Count];
                CopyTo(elements, 0);
                Clear();

                foreach (Element element in elements)
                {
                    element.Dispose();
                }
            }

            dictionary = null;
            base.ExecuteDispose();
        }

        public override Type GetSupportedChildType(int index)
        {
            if (index != 0)
            {
                // Only index 0 is accepted, and it always yields Element.
                throw new ArgumentOutOfRangeException("index", index, "Only one child type is supported - Element. 'index' must be 0");
            }
            return typeof(Element);
        }

        public int IndexOf(Element element)
        {
            return List.IndexOf(element);
        }

        protected override void InitializeItem(BaseObject item)
        {
            base.InitializeItem(item);
            if (Owner != null && item is Element)
            {
                Element element = item as Element;
                // Registers the item with the owner when the base collection initializes it.
                // ResetItem undoes this with RemoveElement.
                Owner.AddElement(element);
            }
        }

        public void Insert(int index, Element element)
        {
            if (Owner != null)
            {
                // Mirrors Add: with an owner, the insertion position is passed to
                // ElementFunctionality; without one, the element is inserted directly.
                ElementFunctionality.AddElementToContainer(Owner, element, index, true);
            }
            else
            {
                InsertInternal(index, element);
            }
        }

        internal void InsertInternal(int index, Element element) 
        {
            // The finally block clears the flag even when insertion throws, so later IList calls
            // go back to the redirecting path.
            useInterfaceForInsert = true;
            try
            {
                List.Insert(index, element);
            }
            finally
            {
                useInterfaceForInsert = false;
            }
        }

        public override bool IsUniqueChildObjectName(BaseObject obj, string name)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            if (!(obj is Element))
            {
                throw new ArgumentException("Child object must be derived from Element class", "obj");
            }

            // An empty name is never treated as unique.
            if (name.Length == 0)
            {
                return false;
            }

            Element element = this[name];
            // A name counts as unique when no element has it, or when the element that has it is
            // the object being asked about. For example, an element already called "A" may keep
            // "A".
            return element == null || ReferenceEquals(element, obj);
        }

        /// <summary>
        /// Each of these Move methods is a typed wrapper over the base collection's reordering
        /// method of the same name, limited to Element arguments.
        /// </summary>
        public void Move(Element element, int newIndex) 
        {
            base.Move(element, newIndex);
        }

        public void MoveBack(Element element) 
        {
            base.MoveBack(element);
        }

        public void MoveForward(Element element) 
        {
            base.MoveForward(element);
        }

        public void MoveToBottom(Element element) 
        {
            base.MoveToBottom(element);
        }

        public void MoveToTop(Element element) 
        {
            base.MoveToTop(element);
        }

        protected override void OnClear()
        {
            if (Owner != null && Owner.Locked)
            {
                throw new Exception("The element container that owns this collection is in locked state and therefore contained elements are not allowed to be removed");
            }

            base.OnClear();

            // During disposal, or when the base keeps no ClearedItems, the per-element removal
            // callbacks are skipped.
            if (!Disposing && ClearedItems != null)
            {
                foreach (Element element in ClearedItems)
                {
                    // Each cleared element gets its pre-removal callback with the current owner,
                    // which may be null.
                    element.RemoveFromContainer(Owner);
                }
            }
        }

        protected override void OnClearComplete()
        {
            if (!Disposing && ClearedItems != null)
            {
                foreach (Element element in ClearedItems)
                {
                    element.RemoveFromContainerComplete(Owner);
                }
            }

            // The name table is emptied only after the completion callbacks have run.
            dictionary.Clear();
            base.OnClearComplete();
        }

        protected override void OnInsert(int index, BaseObject item)
        {
            if (Owner != null && Owner.Locked)
            {
                // The lock check comes before base.OnInsert, so nothing has been notified yet when
                // it throws.
                throw new Exception("The element container that owns this collection is in locked state and therefore new elements are not allowed to be added");
            }

            base.OnInsert(index, item);
            if (Owner != null)
            {
                (item as Element).AddToContainer(Owner);
            }
        }

        protected override void OnInsertComplete(int index, BaseObject item)
        {
            if (Owner != null)
            {
                (item as Element).AddToContainerComplete(Owner);
            }
            // The name entry is added only after insertion completes. A later element with the
            // same name overwrites the entry, so the table then points at the later one.
            dictionary[item.Name] = item;
            base.OnInsertComplete(index, item);
        }

        protected override void OnPropertyChanged(BaseObject source, PropertyChangedEventArgs e)
        {
            // Together with OnPropertyChanging, this moves the table key on a rename. For a rename
            // from "A" to "B", OnPropertyChanging removes key "A" while the element still has its
            // old name, and this method stores the element under "B".
            if (source.Parent == this && e.PropertyName == "Name")
            {
                dictionary[source.Name] = source;
            }
            base.OnPropertyChanged(source, e);
        }

        protected override void OnPropertyChanging(BaseObject source, PropertyChangedEventArgs e)
        {
            base.OnPropertyChanging(source, e);
            if (e.PropertyName == "Name" && source.Parent == this)
            {
                dictionary.Remove(source.Name);
            }
        }

        protected override void OnRemove(int index, BaseObject item)
        {
            if (Owner != null && Owner.Locked)
            {
                throw new Exception("The element container that owns this collection is in locked state and therefore contained elements are not allowed to be removed");
            }

            base.OnRemove(index, item);
            if (Owner != null)
            {
                (item as Element).RemoveFromContainer(Owner);
            }
            // Unlike insertion, the name entry is dropped before the removal completes.
            dictionary.Remove(item.Name);
        }

        protected override void OnRemoveComplete(int index, BaseObject item)
        {
            if (Owner != null)
            {
                (item as Element).RemoveFromContainerComplete(Owner);
            }
            base.OnRemoveComplete(index, item);
        }

        protected override void OnSet(int index, BaseObject oldItem, BaseObject newItem)
        {
            if (Owner != null && Owner.Locked)
            {
                throw new Exception("The element container that owns this collection is in locked state and therefore new elements are not allowed to be added");
            }

            base.OnSet(index, oldItem, newItem);
            // Replacing an item sends the old element its removal callback and the new element its
            // add callback, in that order.
            if (Owner != null)
            {
                (oldItem as Element).RemoveFromContainer(Owner);
                (newItem as Element).AddToContainer(Owner);
            }
        }

        protected override void OnSetComplete(int index, BaseObject oldItem, BaseObject newItem)
        {
            if (Owner != null)
            {
                (oldItem as Element).RemoveFromContainerComplete(Owner);
                (newItem as Element).AddToContainerComplete(Owner);
            }
            // Swaps the table entry from the old item's name to the new item's name. If both have
            // the same name, the new item ends up stored under it.
            dictionary.Remove(oldItem.Name);
            dictionary[newItem.Name] = newItem;
            base.OnSetComplete(index, oldItem, newItem);
        }

        protected override void OnValidate(BaseObject obj)
        {
            base.OnValidate(obj);
            // A null item passes this check. Any non-null item that is not an Element is rejected.
            if (obj != null && !(obj is Element))
            {
                throw new ArgumentException("Object added to the ContainerElementCollection must be derived from Element type", "obj");
            }
        }

        public void Remove(Element element)
        {
            // Removing an element that is not in the collection does nothing.
            if (Contains(element))
            {
                List.Remove(element);
            }
        }

        public override void Render(IRenderEngine engine) 
        {
            lock (SyncObject)
            {
                engine.OnStartRendering(this);

                // Filters a separate SimpleElementCollection built from this collection, so hiding
                // elements for one render never changes this collection.
                SimpleElementCollection elements = new SimpleElementCollection(this);

                // Walking backwards lets RemoveAt shift only indices that have already been
                // visited.
                for (int i = elements.Count - 1; i >= 0; i--) 
                {
                    Element element = elements[i];
                    // Drops an element when it is not visible to the engine, or when the engine is
                    // drawing selection attributes and the element does not need them.
                    if ((engine.RenderSelectionAttributes && !element.NeedRenderSelectionAttributes(engine)) || !element.IsVisible(engine))
                    {
                        elements.RemoveAt(i);
                    }
                }

                ElementFunctionality.DrawElements(engine, elements);

                engine.OnFinishRendering(this);
            }
        }

        protected override void ResetItem(BaseObject item) 
        {
            if (Owner != null && item is Element) 
            {
                Element element = item as Element;
                Owner.RemoveElement(element);
            }
            base.ResetItem(item);
        }

        [Description("Serializes the object info part for the collection.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive) 
        {
            base.SerializeObjectInfo(archive);
            archive.WriteVersion(1, 0, 0, 0);
            archive.WriteObject(owner);
            archive.Write(Count);
            foreach (Element element in this)
            {
                archive.WriteObject(element);
            }
        }

        protected override void SetItems(object[] value) 
        {
            bool updateLocked = false;
            // A bulk update is opened here only when one is not already running, and it is closed
            // only if it was opened here, so an update begun by a caller is never ended early.
            if (Owner != null && Owner.BulkUpdate == false)
            {
                updateLocked = true;
                Owner.BeginUpdate(true, false,true);                
            }
            try
            {
                base.SetItems(value);
            }
            finally
            {
                if (updateLocked)
                    Owner.EndUpdate(true, false,true);                
            }
           
        }

        int IList.Add(object obj)
        {
            if (obj != null && !(obj is Element))
            {
                throw new ArgumentException("Object must be derived from Element type", "obj");
            }

            // Outside InsertInternal, IList.Add is redirected to the public Add so the owner path
            // is used.
            if (!useInterfaceForInsert)
            {
                return Add(obj as Element);
            }

            OnValidate(obj as BaseObject);
            OnInsert(InnerList.Count, obj as BaseObject);
            int index = InnerList.Add(obj);

            try
            {
                OnInsertComplete(index, obj as BaseObject);
            }
            catch (Exception)
            {
                // If completion throws, the item is taken back out of InnerList before the
                // exception is rethrown, so the list does not keep an item that was only half
                // added.
                InnerList.RemoveAt(index);
                throw;
            }

            return index;
        }

        void IList.Insert(int index, object obj)
        {
            // Valid positions run from 0 to Count inclusive, where Count appends at the end.
            if (index < 0 || index > InnerList.Count)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            if (obj != null && !(obj is Element))
            {
                throw new ArgumentException("Object must be derived from Element type", "obj");
            }

            if (useInterfaceForInsert)
            {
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
            else
            {
                // Outside InsertInternal, the call is redirected to the public Insert, which may
                // go through the owner.
                Insert(index, obj as Element);
            }
        }

        public override void VisitChildObjects(BaseVisitor visitor)
        {
            // Visits the elements in list order, from index 0 upwards.
            for (int i = 0; i < Count; i++)
            {
                Element element = this[i]; 
                visitor.VisitGraph(element);
            }
        }

        #endregion
    }
}
