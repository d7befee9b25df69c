/*
 * Serves as the base for every object in the diagram hierarchy, holding a name and a generated
 * Guid plus lazily created stores for event handlers, cached values, extended properties and named
 * timers. A change notification is raised on its source object, walked up the parent chain through
 * each ancestor's overridable On methods, and then delivered to ancestors as Bubbled events; when
 * property attributes ask for it, the object is also invalidated and the host is told to redraw.
 * Subclasses supply the child structure through the abstract child-access members, which Find,
 * FindSingleObject and the name-uniqueness check all walk. Serialization reads and writes one
 * object-info part, tracked by the dirty and deserialized bitmasks. Dispose removes timers,
 * handlers and stores in a fixed order under the SyncObject lock.
 */
namespace IxdaLio.DrariRix
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Collections;
    using System.IO.Compression;
    using System.Reflection;
    using System.Xml.Serialization;
    using IxdaLio.DrariRix;
    using IxdaLio.DrariRix.Design;
    using IxdaLio.DrariRix.Geometry2D;
    using IxdaLio.DrariRix.Searching;
    using IxdaLio.Serialization;
    using IxdaLio.Utility;
    using System.Timers;

    /// <summary>
    /// Concrete subclasses must provide the parent link, child enumeration by type, rendering and a
    /// functional sub-unit name; everything else here builds on those members. The type converter
    /// and default event/property attributes shape how the object appears in property grids.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(IxdaLio.DrariRix.Design.BaseObjectConverter))] // TypeConverter
    [System.ComponentModel.DefaultEvent("PropertyChanged")] // DefaultEvent
    [System.ComponentModel.DefaultProperty("Name")] // DefaultProperty
    public abstract class BaseObject : ITraversableHierarchicalObject, IHierarchicalObject, System.ICloneable, IDisposable, IxdaLio.Serialization.IStructuredSerialization // BaseObject.cs:1
    {
        /// <summary>
        /// Lazily created by the Cache property. It is written to the archive only when it holds
        /// entries, and it is cleared or dropped on dispose and on clone.
        /// </summary>
        [NonSerialized]
        [CMXmlFieldAtt]
        private Cache cache;
        /// <summary>
        /// Holds the selection passed to CompleteContextMenu, so menu item handlers can later read
        /// which objects the menu was opened for.
        /// </summary>
        [NonSerialized]
        private IList contextMenuObjects;
        /// <summary>
        /// Bitmask of parts already read from storage. Bit 1 is the object-info part handled by
        /// Deserialize, which skips that part once the bit is set.
        /// </summary>
        [Description("The parts that have been deserialized.")]
        [NonSerialized]
        private int deserializedParts;
        /// <summary>
        /// While true, CanRaiseEvents returns false and the invalidation and diagram add/remove
        /// steps of the Raise methods are skipped, so loading an object fires no change
        /// notifications.
        /// </summary>
        [Description("The deserializing flag for deserialization.")]
        [NonSerialized]
        private bool deserializing;
        /// <summary>
        /// Bitmask of parts that still need writing. Serialize and Deserialize clear bit 1 after
        /// handling the object-info part.
        /// </summary>
        [Description("The dirty parts for serialization.")]
        [NonSerialized]
        private int dirtyParts;
        /// <summary>
        /// Set at the end of Dispose and never cleared; the lazy store getters check it and return
        /// null instead of recreating a store on a dead object.
        /// </summary>
        [NonSerialized]
        private bool disposed;
        /// <summary>
        /// True only while Dispose runs ExecuteDispose. It also keeps a nested Dispose call on the
        /// same thread from running the teardown twice.
        /// </summary>
        [NonSerialized]
        private bool disposing;
        /// <summary>
        /// Handler store keyed by event name strings. The add/remove accessors and the On methods
        /// must use the same string, such as "PropertyChanged", for handlers to be found.
        /// </summary>
        [NonSerialized]
        private EventBag events;
        /// <summary>
        /// Serialized only when the flag named in the attribute is true, and the serialize path
        /// also requires a non-empty bag, so an untouched bag is not written.
        /// </summary>
        [NonSerialized]
        [CMXmlFieldCondAtt("extendedPropertiesNeedSerialization")]
        private PropertyBag extendedProperties;
        /// <summary>
        /// Becomes true when the bag reports a change outside deserialization, or when a loaded
        /// archive says the bag was stored. It gates whether SerializeObjectInfo writes the bag.
        /// </summary>
        [NonSerialized]
        private bool extendedPropertiesNeedSerialization;
        /// <summary>
        /// Set on the object returned by Clone so subclasses can tell copies apart through
        /// IsCloned.
        /// </summary>
        [NonSerialized]
        private bool isCloned;
        /// <summary>
        /// Set by OnPostDeserialization and carried over to clones by CloneInternals.
        /// </summary>
        [NonSerialized]
        private bool isDeserialized;
        /// <summary>
        /// Set to a fresh Guid by the parameterless constructor and read from the archive when
        /// deserializing. CloneInternals does not copy it, so a clone keeps its own new Guid.
        /// </summary>
        [Description("The unique object ID for the object.")]
        [CMXmlFieldAtt]
        private Guid objectId;
        [CMXmlFieldAtt]
        private string objectName;
        /// <summary>
        /// Tracks whether AddToDiagram has run for this object without a later RemoveFromDiagram.
        /// RaiseHierarchyChangedEvent compares it with whether the root is a Document to decide
        /// which visitor to run.
        /// </summary>
        [NonSerialized]
        internal bool partOfDiagram;
        /// <summary>
        /// Storage the object was read from, kept so LoadParts can fetch parts that were not loaded
        /// on the first pass.
        /// </summary>
        [Description("The source serialization storage for deserialization.")]
        [NonSerialized]
        private SerializationStorage sourceStorage;
        /// <summary>
        /// Maps timer names to System.Timers.Timer instances. The "Default" entry backs the
        /// TimerEnabled and TimerInterval properties.
        /// </summary>
        [NonSerialized]
        private Hashtable timers;
        /// <summary>
        /// Used for objects created in code: each gets a new Guid, and both masks start at Parts.
        /// Every part therefore counts as needing a write, and Deserialize treats every part as
        /// already loaded.
        /// </summary>
        protected BaseObject()
        {
            this.objectName = "";
            this.objectId = Guid.Empty;
            this.objectId = Guid.NewGuid();
            this.dirtyParts = this.Parts;
            this.deserializedParts = this.Parts;
            // The extended property bag is still null at this point, so this call attaches nothing
            // unless a subclass has set the bag.
            this.HookExtendedPropertiesEvents();
        }

        /// <summary>
        /// Used when an object is rebuilt from an archive: no Guid is generated because
        /// DeserializeObjectInfo reads one, and zero masks make Deserialize read the object-info
        /// part (bit 1) on its first call.
        /// </summary>
        [Description("Constructor.")]
        protected BaseObject(StructuredDeserializationArchive archive)
        {
            this.objectName = "";
            this.objectId = Guid.Empty;
            this.dirtyParts = 0;
            this.deserializedParts = 0;
        }

        /// <summary>
        /// Handlers are stored in the EventBag under the same name string that OnBubbled reads; the
        /// other event accessors below follow the same pattern with their own names.
        /// </summary>
        [Description("The Bubbled event will be raised when a diagram object, which is lower in the diagram object hierarchy than the given object, chooses to bubble any of its events.\nThe event handler receives an argument of type BubbledEventArgs containing data related to this event. The 'Source' property references the object that initiated the bubbling of the original event, which name is contained in 'EventName' property.\n'EventArgs' property specifies the event arguments for the original event.")]
        [Category("General")]
        public event BubbledEventHandler Bubbled  // Bubbled
        {
            add { this.Events.AddHandler("Bubbled", value); }
            remove { this.Events.RemoveHandler("Bubbled", value); }
        }

        [Description("The ExtendedPropertyChanged event will be raised when there is a property change happen in ExtendedProperties for the given diagram object.\nThe PropertyChangedEventArgs contains a property 'PropertyName' which describes the extended property of the element that changed.")]
        [Category("General")]
        public event System.ComponentModel.PropertyChangedEventHandler ExtendedPropertyChanged  // ExtendedPropertyChanged
        {
            add { this.Events.AddHandler("ExtendedPropertyChanged", value); }
            remove { this.Events.RemoveHandler("ExtendedPropertyChanged", value); }
        }

        [Description("The ExtendedPropertyChanging event will be raised when there is a property change about to happen in ExtendedProperties for the given diagram object.\nThe PropertyChangedEventArgs contains a property 'PropertyName' which describes the extended property of the element that changed.")]
        [Category("General")]
        public event System.ComponentModel.PropertyChangedEventHandler ExtendedPropertyChanging  // ExtendedPropertyChanging
        {
            add { this.Events.AddHandler("ExtendedPropertyChanging", value); }
            remove { this.Events.RemoveHandler("ExtendedPropertyChanging", value); }
        }

        [Browsable(false)]
        [Category("General")]
        [Description("The GenerateUniqueObjectName event will be raised when the given diagram object is getting added to a diagram document and its unique name has been automatically generated by the internal engine.\nHandlers for this event can modify the generated name by accessing 'Name' property, which is defined in GenerateUniqueObjectNameEventArgs. This class also has references to the given object in 'Target' property and it parent object in 'Parent' property.")]
        public event GenerateUniqueObjectNameEventHandler GenerateUniqueObjectName
        {
            add { this.Events.AddHandler("GenerateUniqueObjectName", value); }
            remove { this.Events.RemoveHandler("GenerateUniqueObjectName", value); }
        }

        [Description("The HierarchyChanged event will be raised when the given diagram object has been removed, added or moved in the hierarchy\nFor instance, this will happen when an object is added to or removed from a diagram document.")]
        [Browsable(false)]
        [Category("General")]
        public event EventHandler HierarchyChanged  // HierarchyChanged
        {
            add { this.Events.AddHandler("HierarchyChanged", value); }
            remove { this.Events.RemoveHandler("HierarchyChanged", value); }
        }

        [Category("General")]
        [Description("The HierarchyChanging event will be raised when the given diagram object is about to be removed, added or moved in the hierarchy.\nFor instance, this will happen when an object is added to or removed from a diagram document.")]
        [Browsable(false)]
        public event EventHandler HierarchyChanging  // HierarchyChanging
        {
            add { this.Events.AddHandler("HierarchyChanging", value); }
            remove { this.Events.RemoveHandler("HierarchyChanging", value); }
        }

        [Browsable(false)]
        [Category("Rendering")]
        [Description("The Invalidated event will be raised when the given diagram object is invalidated to be redrawn.")]
        public event EventHandler Invalidated  // Invalidated
        {
            add { this.Events.AddHandler("Invalidated", value); }
            remove { this.Events.RemoveHandler("Invalidated", value); }
        }

        [Category("General")]
        [Description("The PropertyChanged event will be raised when there is a completed property change for the given diagram object.\nThe PropertyChangedEventArgs contains a property 'PropertyName' which describes the property of the element that changed.")]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged  // PropertyChanged
        {
            add { this.Events.AddHandler("PropertyChanged", value); }
            remove { this.Events.RemoveHandler("PropertyChanged", value); }
        }

        [Category("General")]
        [Description("The PropertyChanging event will be raised when there is a property change about to happen for the given diagram object.\nThe PropertyChangedEventArgs contains a property 'PropertyName' which describes the property of the element that changed.")]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanging  // PropertyChanging
        {
            add { this.Events.AddHandler("PropertyChanging", value); }
            remove { this.Events.RemoveHandler("PropertyChanging", value); }
        }

        [Category("General")]
        [Description("The Timer event will be raised when a named timer for the given diagram object is enabled and its interval has elapsed.\nThe event handler receives an argument of type TimerEventArgs containing data related to this event. The 'TimerName' property specifies the name of the timer which interval elapsed. The specific time when it happened stored in 'SignalTime' property.")]
        public event TimerEventHandler Timer  // Timer
        {
            add { this.Events.AddHandler("Timer", value); }
            remove { this.Events.RemoveHandler("Timer", value); }
        }

        /// <summary>
        /// Called when the object joins a diagram document; the flag is set before the virtual hook
        /// so overrides see the object as part of the diagram.
        /// </summary>
        internal void AddToDiagram(Document document)
        {
            this.partOfDiagram = true;
            this.OnAddToDiagram(document);
        }

        /// <summary>
        /// Walks from this object to the root, raising Bubbled on each ancestor but not on the
        /// source itself. For a source inside a layer inside a page, the layer's OnBubbled runs
        /// first and then the page's. The walk stops early if an override of OnBubbled returns
        /// true, or when an object on the way cannot raise events.
        /// </summary>
        protected void BubbleEvent(BaseObject source, string eventName, EventArgs e)
        {
            // The source has already raised its own event, so it only forwards to its parent here.
            if (source != this)
            {
                BubbledEventArgs bubbledEventArgs = new BubbledEventArgs(source, eventName, e);
                if (this.OnBubbled(bubbledEventArgs))
                {
                    return;
                }
            }

            if (this.Parent != null && this.CanRaiseEvents())
            {
                this.Parent.BubbleEvent(source, eventName, e);
            }
        }

        /// <summary>
        /// Checks, in order, that the object is not disposed, not deserializing and has an event
        /// store, and that its root is neither deserializing nor a Document with RaiseEvents turned
        /// off. Every check must pass; an object inside a document that is still loading stays
        /// silent even if its own flag is clear.
        /// </summary>
        protected virtual bool CanRaiseEvents()
        {
            if (this.Disposed)
            {
                return false;
            }

            if (this.Deserializing)
            {
                return false;
            }

            // Events returns null once the object is disposed or disposing, so this check also
            // keeps the handler lookups below from dereferencing null.
            if (this.Events == null)
            {
                return false;
            }

            BaseObject root = this.Root;
            if (root.Deserializing)
            {
                return false;
            }

            if (root is Document)
            {
                Document document = root as Document;
                if (!document.RaiseEvents)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Empties the cache without creating it; if no cache exists yet there is nothing to clear.
        /// </summary>
        protected internal void ClearCache()
        {
            if (this.cache != null)
            {
                this.cache.Clear();
            }
        }

        /// <summary>
        /// Creates a new instance of the runtime type, copies state into it with non-transferable
        /// data reset, and marks it as cloned. The copy keeps the new Guid from its own
        /// constructor, and it has no handlers or cache from the source.
        /// </summary>
        public virtual object Clone()
        {
            BaseObject shallowCopy = this.InstantiateShallowCopy();
            this.CloneInternals(shallowCopy, true);
            shallowCopy.isCloned = true;
            return shallowCopy;
        }

        /// <summary>
        /// Copies the name, extended properties, timers and deserialized flag from this object into
        /// shallowCopy. If the copy already has a parent where the name clashes, a unique name is
        /// generated first. When resetNontransferableData is true, the copy's handler store and
        /// cache are dropped so the source's subscribers never see the copy's events.
        /// </summary>
        protected virtual void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // A copy whose parent is a proxy owner's element skips this check, because the proxy
            // owner supplies its unique name.
            string name = this.objectName;
            if (shallowCopy.Parent != null)
            {
                // name uniqueness should be provided by proxy owner container
                if (!(shallowCopy is Element) || (shallowCopy as Element).ProxyOwner == null)
                {
                    if (!shallowCopy.Parent.IsUniqueChildObjectName(shallowCopy, name))
                    {
                        name = ObjectNameGenerator.CreateUniqueObjectName(shallowCopy, shallowCopy.Parent, name);
                    }
                }
            }
            // The rename goes through the changing/changed events so listeners stay consistent.
            // Action recording is switched off for the rename, and the finally block switches it
            // back on even if a handler throws.
            if (shallowCopy.objectName != name)
            {
                bool disableRecording = false;
                if (this.Root is Document)
                {
                    (this.Root as Document).RecordingActions = false;
                    disableRecording = true;
                }
                try
                {
                    shallowCopy.RaisePropertyChangingEvent("Name");
                    shallowCopy.objectName = name;
                    shallowCopy.RaisePropertyChangedEvent("Name");
                }
                finally
                {
                    if (disableRecording)
                    {
                        (this.Root as Document).RecordingActions = true;
                    }
                }
            }
            // The copy's existing bag is unhooked and handed to DisposableObjects for later
            // disposal before being replaced by a clone of this bag, and the new bag is hooked so
            // its changes reach the copy.
            if (this.extendedProperties != null)
            {
                shallowCopy.UnhookExtendedPropertiesEvents();
                if (shallowCopy.extendedProperties != null)
                {
                    DisposableObjects.AddDisposableObject(shallowCopy, shallowCopy.extendedProperties, false);
                }
                shallowCopy.extendedProperties = (PropertyBag)this.extendedProperties.Clone();
                shallowCopy.extendedPropertiesNeedSerialization = this.extendedPropertiesNeedSerialization;
                shallowCopy.HookExtendedPropertiesEvents();
            }
            // The copy's timers are first removed, then one timer is created on the copy for each
            // of this object's names, with the same interval, auto-reset and enabled state. Each
            // copied timer therefore raises Timer on the copy, not on the source.
            if (this.timers != null)
            {
                shallowCopy.RemoveAllTimers();
                foreach (string timerName in this.timers.Keys)
                {
                    Timer timer = this.GetTimer(timerName);
                    shallowCopy.SetTimer(timerName, timer.Interval, timer.AutoReset, timer.Enabled);
                }
            }
            shallowCopy.isDeserialized = this.isDeserialized;
            if (resetNontransferableData)
            {
                shallowCopy.events = null;
                shallowCopy.cache = null;
            }
        }

        /// <summary>
        /// Stores the selection, then lets routing and layout engines add items to the menu. The
        /// search starts at the single selected container, or otherwise at the active page, and
        /// moves outward through each ElementContainer's Container. For a selected group inside a
        /// group on a page, it visits the inner group, then the outer group, then stops, because
        /// the next Container is not an ElementContainer.
        /// </summary>
        public virtual void CompleteContextMenu(IList activeObjects, ContextMenuContext context, Point2D interactiveLogicalLocation, System.Windows.Forms.ContextMenu menu)
        {
            // attach active objects in the context menu object
            this.ContextMenuObjects = activeObjects;
            Document document = this.Root as Document;
            if (document != null && document.ActivePage != null)
            {
                IElementContainer searchObject = null;
                if (activeObjects.Count == 1 && activeObjects[0] is IElementContainer)
                {
                    searchObject = activeObjects[0] as IElementContainer;
                }
                else
                {
                    searchObject = document.ActivePage;
                }

                while (searchObject != null)
                {
                    if (searchObject.RoutingEngine != null)
                    {
                        searchObject.RoutingEngine.CompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);
                    }

                    if (searchObject.LayoutEngine != null)
                    {
                        searchObject.LayoutEngine.CompleteContextMenu(activeObjects, context, interactiveLogicalLocation, menu);
                    }

                    searchObject = (searchObject is ElementContainer) ? (searchObject as ElementContainer).Container : null;
                }
            }
        }

        public abstract BaseObject GetChild(int index, Type type);

        /// <summary>
        /// Explicit interface form that forwards to the abstract typed GetChild, so hierarchy
        /// traversal code receives the same children.
        /// </summary>
        ITraversableHierarchicalObject ITraversableHierarchicalObject.GetChild(int index, Type type)
        {
            return this.GetChild(index, type);
        }

        public abstract int GetChildCount(Type type);

        public abstract Type GetSupportedChildType(int index);

        public abstract int GetSupportedChildTypeCount();

        /// <summary>
        /// Called when the host changes: timers are pointed at the new host's synchronizing object
        /// before subclasses react.
        /// </summary>
        internal void DiagramHostChanged()
        {
            this.UpdateSynchronizingObjectForInternalTimers();
            this.OnDiagramHostChanged();
        }

        // begin implementation of IDisposable
        //

        [Browsable(false)]
        public bool Disposed
        {
            get { return this.disposed; }
        }

        [Browsable(false)]
        public bool Disposing
        {
            // Reads false once disposal has finished, even though the flag was set during it.
            get { return (!this.Disposed && this.disposing); }
        }

        /// <summary>
        /// Runs under the SyncObject lock, which is the object itself unless overridden, so it
        /// cannot overlap a timer callback that takes the same lock. The teardown runs only on the
        /// first call; later calls, and a nested call made during the teardown, just leave disposed
        /// set to true.
        /// </summary>
        public void Dispose()
        {
            lock (this.SyncObject)
            {
                if (!this.disposed && !this.disposing)
                {
                    this.disposing = true;
                    // Timers are stopped before ExecuteDispose clears the timer table, so no
                    // Elapsed callback can reach an object that is half torn down.
                    this.RemoveAllTimers();
                    this.ExecuteDispose();
                    this.disposing = false;
                }
                this.disposed = true;
            }
        }

        /// <summary>
        /// Unhooks the bag's events before disposing the bag so no change event comes back into
        /// this object. The name generator's descriptor is released only for objects that support
        /// child types. All stores are then nulled, and DisposableObjects disposes whatever was
        /// registered against this object, such as a bag replaced during cloning.
        /// </summary>
        protected virtual void ExecuteDispose()
        {
            this.UnhookExtendedPropertiesEvents();
            this.ClearCache();
            if (this.GetSupportedChildTypeCount() > 0)
            {
                ObjectNameGenerator.ReleaseObjectDescriptor(this);
            }
            if (this.extendedProperties != null)
            {
                this.extendedProperties.Dispose();
                this.extendedProperties = null;
            }
            this.cache = null;
            this.events = null;
            this.timers = null;
            this.sourceStorage = null;
            DisposableObjects.DisposeObjects(this);
        }

        // end implementation of IDisposable
        //

        [Hookable(false)]
        [Recordable(false)]
        [XmlIgnore]
        [Browsable(false)]
        public virtual IDiagramHost Application
        {
            // Resolved through the root each time, so an object that is not under a Document
            // reports no application.
            get
            {
                BaseObject rootObject = this.Root;
                if (rootObject is Document)
                {
                    return (rootObject as Document).Application;
                }
                return null;
            }
            // Setting the host on this type always throws; only the root Document exposes an
            // application.
            set
            {
                throw new Exception("Invalid attempt to set the application for a non-document object");
            }
        }

        [Hookable(false)]
        protected internal Cache Cache
        {
            // Created on first use; after disposal it returns null instead of a new cache, so
            // callers must allow for null.
            get
            {
                if (this.cache == null)
                {
                    if (this.Disposed || this.Disposing)
                    {
                        return null;
                    }
                    this.cache = new Cache();
                }
                return this.cache;
            }
        }

        protected IList ContextMenuObjects
        {
            set { this.contextMenuObjects = value; }
            get { return this.contextMenuObjects; }
        }

        /// <summary>
        /// Checks the named feature under the "Diagram" unit and this object's functional sub-unit.
        /// </summary>
        public virtual bool FeatureEnabled(string featureName)
        {
            return this.FeatureEnabled("Diagram", this.FunctionalSubUnitName, featureName);
        }

        /// <summary>
        /// Returns true when there is no host or the host has no functionality object, so objects
        /// outside a hosted document have every feature enabled.
        /// </summary>
        public virtual bool FeatureEnabled(string unitName, string subUnitName, string featureName)
        {
            return (this.Application == null || this.Application.ApplicationFunctionality == null || this.Application.ApplicationFunctionality.FeatureEnabled(unitName, subUnitName, featureName));
        }

        /// <summary>
        /// Depth-first, pre-order search: each child is tested before its own descendants, and
        /// descendants are searched whether or not the child matched. Only child types the
        /// expression can apply to are entered, so whole subtrees under other types are skipped. A
        /// null expression throws ArgumentNullException.
        /// </summary>
        public ArrayList Find(SearchExpression searchExpression)
        {
            if (searchExpression == null)
            {
                throw new System.ArgumentNullException("searchExpression");
            }
            ArrayList foundObjects = new ArrayList();
            int childTypeCount = this.GetSupportedChildTypeCount();
            for (int childTypeIndex = 0; childTypeIndex < childTypeCount; childTypeIndex++)
            {
                Type type = this.GetSupportedChildType(childTypeIndex);
                if (searchExpression.CanApplyToType(type))
                {
                    int childCount = this.GetChildCount(type);
                    for (int childIndex = 0; childIndex < childCount; childIndex++)
                    {
                        BaseObject child = this.GetChild(childIndex, type);
                        if (searchExpression.Match(child))
                        {
                            foundObjects.Add(child);
                        }
                        ArrayList foundDescendants = child.Find(searchExpression);
                        foundObjects.AddRange(foundDescendants);
                    }
                }
            }
            return foundObjects;
        }

        /// <summary>
        /// Same order as Find, but returns the first match, so a matching child wins over any
        /// matching descendant found later. Returns null if nothing matches.
        /// </summary>
        public BaseObject FindSingleObject(SearchExpression searchExpression)
        {
            if (searchExpression == null)
            {
                throw new System.ArgumentNullException("searchExpression");
            }
            int childTypeCount = this.GetSupportedChildTypeCount();
            for (int childTypeIndex = 0; childTypeIndex < childTypeCount; childTypeIndex++)
            {
                Type type = this.GetSupportedChildType(childTypeIndex);
                if (searchExpression.CanApplyToType(type))
                {
                    int childCount = this.GetChildCount(type);
                    for (int childIndex = 0; childIndex < childCount; childIndex++)
                    {
                        BaseObject child = this.GetChild(childIndex, type);
                        if (searchExpression.Match(child))
                        {
                            return child;
                        }
                        BaseObject foundDescendant = child.FindSingleObject(searchExpression);
                        if (foundDescendant != null)
                        {
                            return foundDescendant;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Name comparison ignores case, so "box" finds a child named "Box". Returns the first
        /// child of that type with a matching name, or null.
        /// </summary>
        public virtual BaseObject GetChild(string name, Type type)
        {
            if (type == null)
            {
                throw new System.ArgumentNullException("type");
            }
            int childCount = this.GetChildCount(type);
            for (int childIndex = 0; childIndex < childCount; childIndex++)
            {
                BaseObject child = this.GetChild(childIndex, type);
                if (string.Compare(name, child.Name, true) == 0)
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// Copies the descriptors into a fresh array so the returned collection is a separate
        /// instance that overrides can alter without affecting TypeDescriptor's result.
        /// </summary>
        protected internal virtual EventDescriptorCollection GetEvents(ITypeDescriptorContext context, System.Attribute[] filter)
        {
            EventDescriptorCollection eventDescriptors = TypeDescriptor.GetEvents(this, filter);
            int eventCount = eventDescriptors.Count;
            EventDescriptor[] eventDescriptorArray = new EventDescriptor[eventCount];
            for (int eventIndex = 0; eventIndex < eventCount; eventIndex++)
            {
                eventDescriptorArray[eventIndex] = eventDescriptors[eventIndex];
            }
            return new EventDescriptorCollection(eventDescriptorArray);
        }

        /// <summary>
        /// Builds a dotted path from just below scope down to this object. With scope set to a
        /// page, an element "Box" in layer "L1" gives "L1.Box": the builder starts with "Box",
        /// inserts "." and then "L1" at the front, and stops when it reaches the page. If scope is
        /// not an ancestor, the path runs up to the root.
        /// </summary>
        internal string GetObjectName(BaseObject scope)
        {
            if (scope == null)
            {
                throw new System.ArgumentNullException("scope");
            }
            System.Text.StringBuilder objectNameBuilder = new System.Text.StringBuilder(this.Name);
            for (BaseObject ancestor = this.Parent; ancestor != null && ancestor != scope; ancestor = ancestor.Parent)
            {
                objectNameBuilder.Insert(0, ".");
                objectNameBuilder.Insert(0, ancestor.Name);
            }
            return objectNameBuilder.ToString();
        }

        /// <summary>
        /// Wraps every property marked for Cartesian browsing in a descriptor tied to the element's
        /// container, or to the page itself, so the grid shows those values in that coordinate
        /// frame. All descriptors become read-only when the "Edit" feature is off or the context is
        /// a ReadOnlyPropertyDescriptor.
        /// </summary>
        protected internal virtual PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, System.Attribute[] filter)
        {
            PropertyDescriptorCollection propertyDescriptors = TypeDescriptor.GetProperties(this, filter);
            int propertyCount = propertyDescriptors.Count;
            PropertyDescriptor[] propertyDescriptorArray = new PropertyDescriptor[propertyCount];
            propertyDescriptors.CopyTo(propertyDescriptorArray, 0);
            IElementContainer container = null;
            if (this is Element)
            {
                container = (this as Element).Container;
            }
            else if (this is Page)
            {
                container = this as IElementContainer;
            }
            if (container != null)
            {
                for (int propertyIndex = 0; propertyIndex < propertyCount; propertyIndex++)
                {
                    PropertyDescriptor propertyDescriptor = propertyDescriptorArray[propertyIndex];
                    BrowseInCartesianCoordinatesAttribute browseAttribute = propertyDescriptor.Attributes[typeof(BrowseInCartesianCoordinatesAttribute)] as BrowseInCartesianCoordinatesAttribute;
                    if (browseAttribute != null && browseAttribute.BrowseInCartesianCoordinates)
                    {
                        propertyDescriptorArray[propertyIndex] = new Design.ValueInCartesianCoordinatesPropertyDescriptor(container, propertyDescriptor);
                    }
                }
            }
            if (this.FeatureEnabled("Edit") && !(context is ReadOnlyPropertyDescriptor))
            {
                return new PropertyDescriptorCollection(propertyDescriptorArray);
            }
            return ReadOnlyPropertyDescriptor.ConvertToReadOnly(propertyDescriptorArray);
        }

        /// <summary>
        /// Only browsable events are listed, sorted either by category first or by name first
        /// depending on the flag.
        /// </summary>
        public virtual EventDescriptorCollection GetScriptableEventDescriptions(bool sortByCategoryFirst)
        {
            System.Attribute[] filter = new System.Attribute[] { new BrowsableAttribute(true) };
            EventDescriptorCollection eventDescriptors = this.GetEvents(null, filter);
            if (eventDescriptors != null && eventDescriptors.Count != 0)
            {
                eventDescriptors = eventDescriptors.Sort(new BaseObjectEventComparer(sortByCategoryFirst));
            }
            return eventDescriptors;
        }

        [Browsable(false)]
        [ReadOnly(true)]
        public abstract string FunctionalSubUnitName { get; }

        /// <summary>
        /// Subclasses update this mask as they load further parts through LoadParts.
        /// </summary>
        [Description("The parts that have been deserialized.")]
        [ReadOnly(true)]
        [Browsable(false)]
        protected int DeserializedParts
        {
            set { this.deserializedParts = value; }
            get { return this.deserializedParts; }
        }

        [Browsable(false)]
        [Description("The deserializing flag for the object.")]
        public bool Deserializing
        {
            set { this.deserializing = value; }
            get { return this.deserializing; }
        }

        [Description("The diagram host instance ID for this base object.")]
        [Hookable(false)]
        [Browsable(false)]
        [ReadOnly(true)]
        [Recordable(false)]
        public Guid DiagramHostInstanceId
        {
            // A Document uses its own host; any other object uses its root document's host.
            // Guid.Empty is returned when no host exists.
            get
            {
                if (this is Document && (this as Document).Application != null)
                {
                    return (this as Document).Application.InstanceId;
                }

                BaseObject rootObject = this.Root;
                if (rootObject != null && rootObject is Document && (rootObject as Document).Application != null)
                {
                    return (rootObject as Document).Application.InstanceId;
                }

                return Guid.Empty;
            }
        }

        [ReadOnly(true)]
        [Browsable(false)]
        [Description("The dirty parts for serialization.")]
        protected int DirtyParts
        {
            set { this.dirtyParts = value; }
            get { return this.Parts; }
        }

        [Hookable(false)]
        [Recordable(false)]
        protected virtual EventBag Events
        {
            // Created on first use. After disposal it returns null, which is why HasEventHandler
            // and CanRaiseEvents check for null before use.
            get
            {
                if (this.events == null)
                {
                    if (this.Disposed || this.Disposing)
                    {
                        return null;
                    }
                    this.events = new EventBag();
                }
                return this.events;
            }
        }

        [MergableProperty(false)]
        [Description("Collection of extended properties. New properties can be added to the collection using its collection editor, while existing properties can be modified by expanding this item.")]
        [Editor(typeof(IxdaLio.DrariRix.Design.ExtendedPropertiesEditor), typeof(System.Drawing.Design.UITypeEditor))]
        [RefreshProperties(RefreshProperties.All)]
        [Category("Data")]
        [Hookable(true)]
        public virtual PropertyBag ExtendedProperties
        {
            // Creating the bag on first read also hooks its change events, so edits made through
            // this property immediately mark it for serialization. After disposal the getter
            // returns whatever is left, which ExecuteDispose has set to null.
            get
            {
                if (this.extendedProperties == null && !(this.Disposed || this.Disposing))
                {
                    this.extendedProperties = new PropertyBag();
                    this.HookExtendedPropertiesEvents();
                }
                return this.extendedProperties;
            }
        }

        [Browsable(false)]
        public virtual string FriendlyTypeName
        {
            get
            {
                return this.GetType().Name;
            }
        }

        [MergableProperty(false)]
        [Description("Object name that is guaranteed to be unique within the scope of the diagram document. This is read-only, and is created by concatenating the names of all objects in the DOM from which this object descends.")]
        [Category("Identification")]
        public virtual string FullyQualifiedName
        {
            // Recurses up the parent chain joining names with '.', so an element "Box" on page
            // "P1" in document "Doc" reads "Doc.P1.Box".
            get
            {
                if (this.Parent == null)
                {
                    return this.Name;
                }
                return this.Parent.FullyQualifiedName + '.' + this.Name;
            }
        }

        protected bool IsCloned
        {
            get { return this.isCloned; }
        }

        protected bool IsDeserialized
        {
            get { return this.isDeserialized; }
        }

        [Recordable(true)]
        [Hookable(false)]
        [Category("Identification")]
        [Description("Object's name, used for identification purposes. It must be unique within the scope of related objects.")]
        [MergableProperty(false)]
        public string Name
        {
            // A changed name must pass the syntax rules in the exception text, and it must be
            // unique among the parent's children, compared without regard to case. The uniqueness
            // check is skipped while the host is undoing or redoing, and for elements that have a
            // proxy owner. Setting the same name again does nothing and raises no events.
            set
            {
                if (this.objectName != value)
                {
                    if (!ObjectNameGenerator.IsValidObjectName(value))
                    {
                        throw new System.ArgumentException("Object name is invalid.\r\n\r\nObject name must observe the following rules:\r\n - It must begin with an alphabetic character or an underscore (_).\r\n - It must only contain alphabetic characters, decimal digits, and underscores.\r\n - It must contain at least one alphabetic character or decimal digit if it begins with an underscore.\r\n", "value");
                    }

                    // undo and re-do operations may bring in a new object with the previously used name
                    // do not generate an exception in this case
                    if (Application != null && (Application.CurrentInteractiveOperation == InteractiveOperation.Undo || Application.CurrentInteractiveOperation == InteractiveOperation.Redo))
                    {
                    }
                    else if (this.Parent != null)
                    {
                        // some objects (like PPIArea) have name that is actually an alias for a proxy object name (like PPI in this case)
                        // the object in question may have a parent since it was created for the container, in which it proxies
                        // in that case proper uniqueness name is provided in the OnGenerateUniqueObjectName by trying to resolve a proxy object 
                        // with the name, which is alias for proxy object
                        // that exception will break this logic, so it should be skipped for objects, which proxy some other object
                        if (!(this is Element) || (this as Element).ProxyOwner == null)
                        {
                            if (!this.Parent.IsUniqueChildObjectName(this, value))
                            {
                                throw new System.ArgumentOutOfRangeException("value", (object)value, "Object name must be unique within the scope of its parent.");
                            }
                        }
                    }

                    this.RaisePropertyChangingEvent("Name");
                    this.objectName = value;
                    this.RaisePropertyChangedEvent("Name");
                }
            }
            get { return this.objectName; }
        }

        [Description("The unique object ID for the object.")]
        [Browsable(false)]
        [ReadOnly(true)]
        public Guid ObjectId
        {
            set { this.objectId = value; }
            get { return this.objectId; }
        }

        [ReadOnly(true)]
        [Description("The bitmask of parts for this object.")]
        [Browsable(false)]
        public virtual int Parts
        {
            get { return 1; }
        }

        [Description("The bitmap of parts to load for this object when the initial load occurs.")]
        [Browsable(false)]
        public int PartsToLoad
        {
            get { return this.Parts; }
        }

        [Hookable(false)]
        [Browsable(false)]
        public abstract BaseObject Parent { get; }

        IHierarchicalObject IHierarchicalObject.Parent
        {
            get { return this.Parent; }
        }

        [Hookable(false)]
        [Browsable(false)]
        public BaseObject Root
        {
            // Recurses through Parent, so the cost grows with depth; an object with no parent is
            // its own root.
            get
            {
                if (this.Parent == null)
                {
                    return this;
                }
                return this.Parent.Root;
            }
        }

        [Description("The source serialization storage for deserialization.")]
        protected SerializationStorage SourceStorage  // SourceStorage
        {
            set { this.sourceStorage = value; }
            get { return this.sourceStorage; }
        }

        [Recordable(false)]
        [Hookable(false)]
        [Browsable(false)]
        public virtual object SyncObject
        {
            get { return this; }
        }

        [Recordable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Category("Timer")]
        [DefaultValue(false)]
        [Description("Flag that determines if the object should raise the Timer event. If TimerInterval was zero at the moment the timer is enabled then TimerInterval will be automatically reset to 1 second (1000 milliseconds).")]
        public bool TimerEnabled
        {
            // Only the "Default" timer counts; querying it never creates a timer, because HasTimer
            // is checked before GetTimer.
            get
            {
                if (this.Disposed || this.Disposing)
                {
                    return false;
                }
                return (this.HasTimer("Default") && this.GetTimer("Default").Enabled);
            }
            // Enabling an existing timer whose interval is zero or less resets it to 1000 ms
            // first. Enabling when no timer exists creates an auto-reset "Default" timer at 1000
            // ms. Disabling when no timer exists changes nothing, but the changing and changed
            // events are still raised.
            set
            {
                if (this.TimerEnabled != value)
                {
                    RaisePropertyChangingEvent("TimerEnabled");
                
                    if (this.HasTimer("Default"))
                    {
                        Timer timer = this.GetTimer("Default");
                        if (value && (timer.Interval <= 0.0))
                        {
                            timer.Interval = 1000.0;
                        }
                        timer.Enabled = value;
                    }
                    else
                    {
                        if (value)
                        {
                            this.SetTimer("Default", 1000.0, true, true);
                        }
                    }

                    RaisePropertyChangedEvent("TimerEnabled");
                }
            }
        }
        
        [Recordable(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Category("Timer")]
        [DefaultValue((double)0)]
        [Description("The time in milliseconds between the raising of the Timer event. A value of zero will automatically stop the timer; any positive value will automatically start the timer.")]
        public double TimerInterval
        {
            // Reports 0 whenever the default timer is absent or disabled, so a stopped timer reads
            // as interval 0 even though it keeps its last interval.
            get
            {
                if (!this.Disposed && !this.Disposing)
                {
                    if (this.HasTimer("Default"))
                    {
                        Timer timer = this.GetTimer("Default");
                        if (timer.Enabled)
                        {
                            return timer.Interval;
                        }
                    }
                }
                return 0.0;
            }
            // Negative values throw ArgumentException. Zero disables the timer, values from 0 up
            // to 100 ms throw ArgumentOutOfRangeException, and 100 or more sets the interval and
            // enables the timer through SetTimer. Because the getter reads 0 for a disabled timer,
            // setting 0 on a disabled timer does nothing.
            set
            {
                if (value < 0.0)
                {
                    throw new System.ArgumentException("Timer interval value must be non-negative.", "value");
                }
                if (this.TimerInterval != value)
                {
                    if (value == 0.0)
                    {
                        this.TimerEnabled = false;
                    }
                    else if (value < 100.0)
                    {
                        throw new System.ArgumentOutOfRangeException("value", (object)(value.ToString() + " miliseconds"), "Timer interval value must be no less than 100 miliseconds.");
                    }
                    else
                    {
                        this.RaisePropertyChangingEvent("TimerInterval");
                        this.SetTimer("Default", value);
                        this.RaisePropertyChangedEvent("TimerInterval");
                    }
                }
            }
        }

        [Hookable(false)]
        protected Hashtable Timers
        {
            // Created on first use; after disposal it returns null rather than a new table.
            get
            {
                if (this.timers == null)
                {
                    if (this.Disposed || this.Disposing)
                    {
                        return null;
                    }
                    this.timers = new Hashtable();
                }
                return this.timers;
            }
        }

        /// <summary>
        /// Looks only at handlers added through the event accessors, not at On method overrides.
        /// </summary>
        public bool HasEventHandler(string eventName)
        {
            return this.Events != null && this.Events.HasEventHandler(eventName);
        }
        
        /// <summary>
        /// Walks from the runtime type toward the base and returns true if a type below the listed
        /// framework classes declares its own method named "On" plus eventName. A subclass of
        /// Element that declares OnTimer returns true for "Timer"; a plain Element stops at Element
        /// and returns false. DeclaredOnly limits each check to methods declared on that exact
        /// type.
        /// </summary>
        public bool HasInternalEventHandler(string eventName)
        {
            for (Type baseObjectType = this.GetType(); baseObjectType != null; baseObjectType = baseObjectType.BaseType)
            {
                if (baseObjectType == typeof(IxdaLio.DrariRix.Document) ||
                    baseObjectType == typeof(IxdaLio.DrariRix.DocumentPageCollection) ||
                    baseObjectType == typeof(IxdaLio.DrariRix.Page) ||
                    baseObjectType == typeof(IxdaLio.DrariRix.PageLayerCollection) ||
                    baseObjectType == typeof(IxdaLio.DrariRix.ContainerElementCollection) ||
                    baseObjectType == typeof(IxdaLio.DrariRix.Layer) ||
                    baseObjectType == typeof(IxdaLio.DrariRix.Element) ||
                    baseObjectType == typeof(IxdaLio.DrariRix.ElementContainer))
                {
                    return false;
                }
                else if (baseObjectType.GetMethod("On" + eventName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly) != null)
                {
                    return true;
                }
            }

            return false;
        }

        public virtual bool HasChildObjects
        {
            // Relies on VisitChildObjects; this base version visits nothing, so the answer is
            // false unless a subclass overrides the visitor method.
            get
            {
                ChildObjectFinder finder = new ChildObjectFinder();
                this.VisitChildObjects(finder);
                return finder.Found;
            }
        }

        public bool HasTimer(string timerName)
        {
            return Timers.ContainsKey(timerName);
        }

        /// <summary>
        /// Called wherever a bag is created or replaced. Each call adds another subscription, so a
        /// bag hooked twice without an unhook in between delivers each change twice.
        /// </summary>
        protected void HookExtendedPropertiesEvents()
        {
            if (this.extendedProperties != null)
            {
                this.extendedProperties.PropertyChanging += new PropertyChangedEventHandler(this.OnExtendedPropertiesChanging);
                this.extendedProperties.PropertyChanged += new PropertyChangedEventHandler(this.OnExtendedPropertiesChanged);
            }
        }

        /// <summary>
        /// Activator.CreateInstance needs a public parameterless constructor on the runtime type;
        /// types without one must override this method.
        /// </summary>
        protected virtual BaseObject InstantiateShallowCopy()
        {
            return Activator.CreateInstance(this.GetType()) as BaseObject;
        } 

        public virtual void Invalidate()
        {
            this.RaiseInvalidatedEvent();
        }

        /// <summary>
        /// Walks the descendant's parent chain and returns true if parent appears on it. The check
        /// starts at descendant's parent, so an object is not its own descendant, and a root with
        /// no parent returns false unless parent is null.
        /// </summary>
        public static bool IsDescendantObject(BaseObject parent, BaseObject descendant)
        {
            BaseObject descendantParent = descendant.Parent;
            if (parent == descendantParent)
            {
                return true;
            }
            else if (descendantParent == null)
            {
                return false;
            }
            else
            {
                return IsDescendantObject(parent, descendantParent);
            }
        }

        /// <summary>
        /// Returns false for an empty name, or when any child other than obj has the same name
        /// ignoring case. With children "Box" and "Line", checking "box" for the "Line" object
        /// gives false, while checking "Box" for the "Box" object itself gives true, so keeping its
        /// own name is allowed. Every supported child type is scanned, not just obj's type.
        /// </summary>
        public virtual bool IsUniqueChildObjectName(BaseObject obj, string name)
        {
            if (obj == null)
            {
                throw new System.ArgumentNullException("obj");
            }
            if (name.Length == 0)
            {
                return false;
            }
            int childTypeCount = this.GetSupportedChildTypeCount();
            for (int childTypeIndex = 0; childTypeIndex < childTypeCount; childTypeIndex++)
            {
                Type type = this.GetSupportedChildType(childTypeIndex);
                int childCount = this.GetChildCount(type);
                for (int childIndex = 0; childIndex < childCount; childIndex++)
                {
                    BaseObject child = this.GetChild(childIndex, type);
                    if (child != null && string.Compare(name, child.Name, true) == 0 && child != obj)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        [Description("Loads parts of the object using the source storage.")]
        protected virtual void LoadParts(int parts)
        {
            if (this.SourceStorage == null)
            {
                throw new Exception("Unable to load parts without a source serialization storage");
            }
            this.SourceStorage.LoadObjectParts(this, parts);
        }

        /// <summary>
        /// Runs a full Find and counts the matches, so it costs as much as Find.
        /// </summary>
        public int MatchCount(SearchExpression searchExpression)
        {
            return this.Find(searchExpression).Count;
        }

        protected virtual void OnAddToDiagram(Document document)
        {
        }

        /// <summary>
        /// Returns false so BubbleEvent keeps going upward; an override that returns true stops the
        /// event at this ancestor.
        /// </summary>
        protected virtual bool OnBubbled(BubbledEventArgs e)
        {
            if (this.CanRaiseEvents())
            {
                BubbledEventHandler bubbledEventHandler = this.Events["Bubbled"] as BubbledEventHandler;
                if (bubbledEventHandler != null)
                {
                    bubbledEventHandler(this, e);
                }
            }

            return false;
        }

        /// <summary>
        /// Collection notifications pass up to the root so the top-level object can react to
        /// changes anywhere below it.
        /// </summary>
        protected virtual void OnCollectionChanged(BaseObject source, System.ComponentModel.CollectionChangeEventArgs e)
        {
            if (this.Parent != null)
            {
                this.Parent.OnCollectionChanged(source, e);
            }
        }

        protected virtual void OnCollectionChanging(BaseObject source, System.ComponentModel.CollectionChangeEventArgs e)
        {
            if (this.Parent != null)
            {
                this.Parent.OnCollectionChanging(source, e);
            }
        }

        protected virtual void OnCollectionEditingStatusChanged(BaseObject source, CollectionEditingStatusChangedEventArgs e)
        {
            if (this.Parent != null)
            {
                this.Parent.OnCollectionEditingStatusChanged(source, e);
            }
        }

        protected virtual void OnDiagramHostChanged()
        {
        }

        /// <summary>
        /// Changes made while deserializing do not set the serialization flag, so a bag restored
        /// from an archive does not count as edited. The extended-property event comes first, then
        /// a PropertyChanged for "ExtendedProperties".
        /// </summary>
        protected virtual void OnExtendedPropertiesChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (!this.Deserializing)
            {
                this.extendedPropertiesNeedSerialization = true;
            }
            this.RaiseExtendedPropertyChangedEvent(e.PropertyName);
            this.RaisePropertyChangedEvent("ExtendedProperties");
        }

        /// <summary>
        /// Order mirrors the changed handler in reverse: the general property-changing event comes
        /// before the specific extended-property one.
        /// </summary>
        protected virtual void OnExtendedPropertiesChanging(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.RaisePropertyChangingEvent("ExtendedProperties");
            this.RaiseExtendedPropertyChangingEvent(e.PropertyName);
        }

        /// <summary>
        /// Handlers are raised only on the source object; ancestors receive the same source and run
        /// only their overrides of this method, since source differs from them. The upward walk
        /// stops at an element that has a proxy owner. The other On methods for property, naming
        /// and hierarchy changes below use the same scheme.
        /// </summary>
        protected virtual void OnExtendedPropertyChanged(BaseObject source, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (source == this && this.CanRaiseEvents())
            {
                PropertyChangedEventHandler extendedPropertyChangedEventHandler = this.Events["ExtendedPropertyChanged"] as PropertyChangedEventHandler;
                if (extendedPropertyChangedEventHandler != null)
                {
                    extendedPropertyChangedEventHandler(this, e);
                }
            }
            if (this.Parent != null)
            {
                if (!(this is Element) || (this as Element).ProxyOwner == null)
                {
                    this.Parent.OnExtendedPropertyChanged(source, e);
                }
            }
        }

        protected virtual void OnExtendedPropertyChanging(BaseObject source, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (source == this && this.CanRaiseEvents())
            {
                PropertyChangedEventHandler extendedPropertyChangingEventHandler = this.Events["ExtendedPropertyChanging"] as PropertyChangedEventHandler;
                if (extendedPropertyChangingEventHandler != null)
                {
                    extendedPropertyChangingEventHandler(this, e);
                }
            }

            if (this.Parent != null)
            {
                if (!(this is Element) || (this as Element).ProxyOwner == null)
                {
                    this.Parent.OnExtendedPropertyChanging(source, e);
                }
            }
        }

        /// <summary>
        /// Handlers may replace e.Name; RaiseGenerateUniqueObjectName reads it back afterwards, so
        /// the last handler or override to set it decides the name.
        /// </summary>
        protected virtual void OnGenerateUniqueObjectName(BaseObject source, GenerateUniqueObjectNameEventArgs e)
        {
            if (source == this && this.CanRaiseEvents())
            {
                GenerateUniqueObjectNameEventHandler generateUniqueObjectName = this.Events["GenerateUniqueObjectName"] as GenerateUniqueObjectNameEventHandler;
                if (generateUniqueObjectName != null)
                {
                    generateUniqueObjectName(this, e);
                }
            }

            if (this.Parent != null)
            {
                if (!(this is Element) || (this as Element).ProxyOwner == null)
                {
                    this.Parent.OnGenerateUniqueObjectName(source, e);
                }
            }
        }

        protected virtual void OnHierarchyChanged(BaseObject source, EventArgs e)
        {
            if (source == this && this.CanRaiseEvents())
            {
                EventHandler hierarchyChangedEventHandler = this.Events["HierarchyChanged"] as EventHandler;
                if (hierarchyChangedEventHandler != null)
                {
                    hierarchyChangedEventHandler(this, e);
                }
            }

            if (this.Parent != null)
            {
                if (!(this is Element) || (this as Element).ProxyOwner == null)
                {
                    this.Parent.OnHierarchyChanged(source, e);
                }
            }
        }

        protected virtual void OnHierarchyChanging(BaseObject source, EventArgs e)
        {
            if (source == this && this.CanRaiseEvents())
            {
                EventHandler hierarchyChangingEventHandler = this.Events["HierarchyChanging"] as EventHandler;
                if (hierarchyChangingEventHandler != null)
                {
                    hierarchyChangingEventHandler(this, e);
                }
            }

            if (this.Parent != null)
            {
                if (!(this is Element) || (this as Element).ProxyOwner == null)
                {
                    this.Parent.OnHierarchyChanging(source, e);
                }
            }
        }

        /// <summary>
        /// Ignores the tick unless the object and its root are live and not loading, the timer is
        /// still registered here and still enabled, and the lag measured from the signal time, in
        /// its milliseconds component, does not exceed the interval. The table is then scanned for
        /// the timer's key to get the name passed to the Timer event. The SyncObject lock keeps
        /// this from running alongside Dispose.
        /// </summary>
        private void OnInternalTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // All this logic is to ensure that a recently stop()'ed timer doesn't generate another timer event
            // even though the foreground thread was destroyed after it was stop()'ed.
            //

            lock (this.SyncObject)
            {
                System.Timers.Timer timer = (System.Timers.Timer)sender;
                DateTime signalTime = e.SignalTime;
                TimeSpan timeToSignal = DateTime.Now - signalTime;

                // ignore already well passed signals
                if (timeToSignal.Milliseconds <= (int) timer.Interval && !Disposed && !Disposing && !Root.Disposing && !Deserializing && !Root.Deserializing && Timers.ContainsValue(timer) && timer.Enabled)
                {
                    // find out timer name
                    string timerName = string.Empty;
                    foreach (DictionaryEntry entry in Timers)
                    {
                        if (entry.Value == timer)
                        {
                            timerName = (string) entry.Key;
                        }
                    }

                    RaiseTimerEvent(timerName, signalTime);
                }
            }
        }
        
        /// <summary>
        /// Only local handlers run here; RaiseInvalidatedEvent bubbles the event and notifies the
        /// host.
        /// </summary>
        protected virtual void OnInvalidated(EventArgs e)
        {
            if (this.CanRaiseEvents())
            {
                EventHandler invalidatedEventHandler = this.Events["Invalidated"] as EventHandler;
                if (invalidatedEventHandler != null)
                {
                    invalidatedEventHandler(this, e);
                }
            }
        }

        /// <summary>
        /// Run after loading: marks the object as deserialized, records whether it is under a
        /// Document, and points timers at the current host's synchronizing object.
        /// </summary>
        protected internal virtual void OnPostDeserialization(PostDeserializationVisitor visitor)
        {
            this.isDeserialized = true;
            this.partOfDiagram = (this.Root is Document);
            this.UpdateSynchronizingObjectForInternalTimers();
        }

        /// <summary>
        /// Local PropertyChanged handlers run only on the source object. Each ancestor's override
        /// is then called with the original source, for example a page override can see a change
        /// made on an element, and the walk stops at an element that has a proxy owner.
        /// </summary>
        protected virtual void OnPropertyChanged(BaseObject source, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (source == this && this.CanRaiseEvents())
            {
                PropertyChangedEventHandler propertyChangedEventHandler = this.Events["PropertyChanged"] as PropertyChangedEventHandler;
                if (propertyChangedEventHandler != null)
                {
                    propertyChangedEventHandler(this, e);
                }
            }
            if (this.Parent != null)
            {
                if (!(this is Element) || (this as Element).ProxyOwner == null)
                {
                    this.Parent.OnPropertyChanged(source, e);
                }
            }
        }

        protected virtual void OnPropertyChanging(BaseObject source, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (source == this && this.CanRaiseEvents())
            {
                PropertyChangedEventHandler propertyChangingEventHandler = this.Events["PropertyChanging"] as PropertyChangedEventHandler;
                if (propertyChangingEventHandler != null)
                {
                    propertyChangingEventHandler(this, e);
                }
            }
            if (this.Parent != null)
            {
                if (!(this is Element) || (this as Element).ProxyOwner == null)
                {
                    this.Parent.OnPropertyChanging(source, e);
                }
            }
        }

        protected virtual void OnRemoveFromDiagram()
        {
        }

        /// <summary>
        /// The name of the elapsed timer arrives in e, so one handler can serve several named
        /// timers.
        /// </summary>
        protected virtual void OnTimer(TimerEventArgs e)
        {
            if (this.CanRaiseEvents())
            {
                TimerEventHandler timerEventHandler = this.Events["Timer"] as TimerEventHandler;
                if (timerEventHandler != null)
                {
                    timerEventHandler(this, e);
                }
            }
        }

        /// <summary>
        /// Returns true when the property is not found, when it carries no
        /// MarkDocumentDirtyAttribute, or when any such attribute is set to mark the document
        /// dirty. It returns false only when every attribute found says not to.
        /// </summary>
        public virtual bool PropertyMarksDocumentDirty(string propertyName)
        {
            PropertyInfo propertyInfo = this.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (propertyInfo == null)
            {
                return true;
            }
            
            object[] attributes = propertyInfo.GetCustomAttributes(typeof(MarkDocumentDirtyAttribute), true);
            if (attributes == null || attributes.Length == 0)
            {
                return true;
            }

            foreach (MarkDocumentDirtyAttribute markDocumentDirtyAttribute in attributes)
            {
                if (markDocumentDirtyAttribute.MarkDocumentDirty)
                {
                    return true;
                }
            }

            return false;
        }

        protected void RaiseExtendedPropertyChangedEvent(string propertyName)
        {
            this.RaiseExtendedPropertyChangedEvent(propertyName, true);
        }

        /// <summary>
        /// Runs the On chain, then bubbles unless bubbleEvent is false or the object cannot raise
        /// events. The changing variant below follows the same steps.
        /// </summary>
        protected void RaiseExtendedPropertyChangedEvent(string propertyName, bool bubbleEvent)
        {
            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
            this.OnExtendedPropertyChanged(this, e);
            if (bubbleEvent && this.CanRaiseEvents())
            {
                this.BubbleEvent(this, "ExtendedPropertyChanged", e);
            }
        }

        protected void RaiseExtendedPropertyChangingEvent(string propertyName)
        {
            this.RaiseExtendedPropertyChangingEvent(propertyName, true);
        }

        protected void RaiseExtendedPropertyChangingEvent(string propertyName, bool bubbleEvent)
        {
            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
            this.OnExtendedPropertyChanging(this, e);
            if (bubbleEvent && this.CanRaiseEvents())
            {
                this.BubbleEvent(this, "ExtendedPropertyChanging", e);
            }
        }

        /// <summary>
        /// The name is passed by reference: handlers can replace it through the event arguments,
        /// and the final value is written back to the caller's variable.
        /// </summary>
        protected internal void RaiseGenerateUniqueObjectNameEvent(ref string name, BaseObject parent)
        {
            GenerateUniqueObjectNameEventArgs e = new GenerateUniqueObjectNameEventArgs(name, this, parent);
            this.OnGenerateUniqueObjectName(this, e);
            name = e.Name;
        }

        protected void RaiseHierarchyChangedEvent()
        {
            this.RaiseHierarchyChangedEvent(true);
        }

        /// <summary>
        /// After the On chain and bubbling, syncs diagram membership unless the object is
        /// deserializing or is an element moving its page data into a container. If the object is
        /// not yet in the diagram and its root is now a Document, the add visitor runs over the
        /// subtree. If it is in the diagram and its root is no longer a Document, the remove
        /// visitor runs. Timers are then pointed at the current host.
        /// </summary>
        protected void RaiseHierarchyChangedEvent(bool bubbleEvent)
        {
            this.OnHierarchyChanged(this, EventArgs.Empty);
            if (bubbleEvent && this.CanRaiseEvents())
            {
                this.BubbleEvent(this, "HierarchyChanged", EventArgs.Empty);
            }

            if (!Deserializing)
            {
                // do not add or remove page keeping diagram elements from the diagram document if that page is just collapsed into a container element
                if (!(this is Element) || !(this as Element).PreservePageDataOnContainerChange)
                {
                    if (!partOfDiagram && Root is Document)
                    {
                        new AddToDiagramVisitor().VisitGraph(this);
                        partOfDiagram = true;
                    }
                    if (partOfDiagram && !(Root is Document))
                    {
                        new RemoveFromDiagramVisitor().VisitGraph(this);
                        partOfDiagram = false;
                    }
                    UpdateSynchronizingObjectForInternalTimers();
                }
            }
        }

        protected void RaiseHierarchyChangingEvent()
        {
            this.RaiseHierarchyChangingEvent(true);
        }

        protected void RaiseHierarchyChangingEvent(bool bubbleEvent)
        {
            this.OnHierarchyChanging(this, EventArgs.Empty);
            if (bubbleEvent && this.CanRaiseEvents())
            {
                this.BubbleEvent(this, "HierarchyChanging", EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises local handlers and bubbles, then tells the host to redraw unless deserializing or
        /// when the object proxies for a container, whose own invalidation handles the redraw.
        /// </summary>
        protected void RaiseInvalidatedEvent()
        {
            this.OnInvalidated(EventArgs.Empty);
            if (this.CanRaiseEvents())
            {
                this.BubbleEvent(this, "Invalidated", EventArgs.Empty);
            }

            if (!Deserializing && this.Application != null)
            {
                // do not listen for invalidate events from container proxying element - they will be served by container invalidation operation
                if (!(this is Element) || (this as Element).ProxyOwner == null)
                {
                    this.Application.OnDiagramObjectInvalidated(this);
                }
            }
        }

        protected internal void RaisePropertyChangedEvent(string propertyName)
        {
            this.RaisePropertyChangedEvent(propertyName, true);
        }

        /// <summary>
        /// After the On chain and bubbling, invalidates the object when the property's
        /// InvalidateOnChanged attributes ask for it, so property setters need not call Invalidate
        /// themselves.
        /// </summary>
        protected internal void RaisePropertyChangedEvent(string propertyName, bool bubbleEvent)
        {
            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
            this.OnPropertyChanged(this, e);
            if (bubbleEvent && this.CanRaiseEvents())
            {
                this.BubbleEvent(this, "PropertyChanged", e);
            }

            if (!this.Deserializing && InvalidateOnPropertyChangeInfo.GetPropertyInfo(this.GetType(), propertyName).InvalidateOnChanged)
            {
                this.Invalidate();
            }
        }

        protected internal void RaisePropertyChangingEvent(string propertyName)
        {
            this.RaisePropertyChangingEvent(propertyName, true);
        }

        /// <summary>
        /// Like the changed variant, but invalidation follows InvalidateOnChanging, so the old
        /// appearance can be redrawn before the value changes.
        /// </summary>
        protected internal void RaisePropertyChangingEvent(string propertyName, bool bubbleEvent)
        {
            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
            this.OnPropertyChanging(this, e);
            if (bubbleEvent && this.CanRaiseEvents())
            {
                this.BubbleEvent(this, "PropertyChanging", e);
            }

            if (!this.Deserializing && InvalidateOnPropertyChangeInfo.GetPropertyInfo(this.GetType(), propertyName).InvalidateOnChanging)
            {
                this.Invalidate();
            }
        }

        /// <summary>
        /// Caches, per runtime type and property name, whether invalidation attributes request a
        /// redraw on change and on changing. Each answer is computed once from reflection and then
        /// reused.
        /// </summary>
        private sealed class InvalidateOnPropertyChangeInfo
        {
            /// <summary>
            /// Shared by all instances and guarded by locking this table: it maps type to a table
            /// of property name to info.
            /// </summary>
            private static Hashtable TypePropertiesInvalidationAttributes = new Hashtable();

            private bool invalidateOnChanged;
            private bool invalidateOnChanging;
            private bool isInvalidateOnChangedDetermined;
            private bool isInvalidateOnChangingDetermined;
            private PropertyInfo property;
            private Type type;

            public InvalidateOnPropertyChangeInfo(Type type, string propertyName)
            {
                this.type = type;
                this.property = type.GetProperty(propertyName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }

            /// <summary>
            /// Creates the per-type table and the per-name entry on first request, so repeated
            /// raises for the same property reuse one instance.
            /// </summary>
            public static InvalidateOnPropertyChangeInfo GetPropertyInfo(Type type, string propertyName)
            {
                lock (TypePropertiesInvalidationAttributes)
                {
                    Hashtable propertyNames = TypePropertiesInvalidationAttributes[type] as Hashtable;
                    if (propertyNames == null)
                    {
                        propertyNames = new Hashtable();
                        TypePropertiesInvalidationAttributes[type] = propertyNames;
                    }
                    
                    InvalidateOnPropertyChangeInfo invalidationInfo = propertyNames[propertyName] as InvalidateOnPropertyChangeInfo;
                    if (invalidationInfo == null)
                    {
                        invalidationInfo = new InvalidateOnPropertyChangeInfo(type, propertyName);
                        propertyNames[propertyName] = invalidationInfo;
                    }
                    return invalidationInfo;
                }
            }

            public bool InvalidateOnChanged
            {
                // True only when at least one InvalidateOnChangedAttribute is present and every
                // one has Invalidate set; the first false ends the loop. A name that matches no
                // property gives false.
                get
                {
                    if (!this.isInvalidateOnChangedDetermined)
                    {
                        this.isInvalidateOnChangedDetermined = true;
                        this.invalidateOnChanged = false;

                        if (this.property != null)
                        {
                            object[] attributes = this.property.GetCustomAttributes(typeof(InvalidateOnChangedAttribute), true);

                            this.invalidateOnChanged = attributes.Length > 0;
                            foreach (object attribute in attributes)
                            {
                                if (attribute is InvalidateOnChangedAttribute)
                                {
                                    this.invalidateOnChanged &= (attribute as InvalidateOnChangedAttribute).Invalidate;
                                    if (!this.invalidateOnChanged)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    return this.invalidateOnChanged;
                }
            }

            public bool InvalidateOnChanging
            {
                // Same rule as InvalidateOnChanged, applied to InvalidateOnChangingAttribute.
                get
                {
                    if (!this.isInvalidateOnChangingDetermined)
                    {
                        this.isInvalidateOnChangingDetermined = true;
                        this.invalidateOnChanging = false;

                        if (this.property != null)
                        {
                            object[] attributes = this.property.GetCustomAttributes(typeof(InvalidateOnChangingAttribute), true);

                            this.invalidateOnChanging = attributes.Length > 0;
                            foreach (object attribute in attributes)
                            {
                                if (attribute is InvalidateOnChangingAttribute)
                                {
                                    this.invalidateOnChanging &= (attribute as InvalidateOnChangingAttribute).Invalidate;
                                    if (!this.invalidateOnChanging)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    return this.invalidateOnChanging;
                }
            }
        }

        /// <summary>
        /// Turns off action recording on the root document while Timer handlers run, so changes
        /// made by a handler are not recorded as actions; the finally block restores recording only
        /// if it was on before.
        /// </summary>
        protected void RaiseTimerEvent(string timerName, DateTime signalTime)
        {
            Document doc = (Root as Document);
            bool wasRecordingEnabled = false;

            if (doc != null && doc.RecordingActions)
            {
                wasRecordingEnabled = true;
                doc.RecordingActions = false;
            }
            try
            { 
                TimerEventArgs e = new TimerEventArgs(timerName, signalTime);
                OnTimer(e);
            }
            finally
            {
                if (wasRecordingEnabled)
                {
                    doc.RecordingActions = true;
                }
            }
        }

        /// <summary>
        /// Each timer is unsubscribed before it is stopped and disposed so a late tick cannot reach
        /// this object, then the table is emptied. The null check on the field avoids creating a
        /// table just to clear it.
        /// </summary>
        public void RemoveAllTimers()
        {
            if (this.timers != null)
            {
                foreach (System.Timers.Timer timer in this.Timers.Values)
                {
                    timer.Elapsed -= new ElapsedEventHandler(OnInternalTimerElapsed);
                    timer.Stop();
                    timer.Dispose();
                }
                Timers.Clear();
            }
        }

        internal void RemoveFromDiagram()
        {
            this.partOfDiagram = false;
            this.OnRemoveFromDiagram();
        }

        /// <summary>
        /// Throws ArgumentException if the name is unknown, because GetTimer would otherwise create
        /// a timer just to remove it.
        /// </summary>
        public void RemoveTimer(string timerName)
        {
            if (!HasTimer(timerName))
            {
                throw new ArgumentException("Timer under the specified name does not exist", "timerName");
            }
            Timer timer = GetTimer(timerName);
            timer.Elapsed -= new ElapsedEventHandler(OnInternalTimerElapsed);
            timer.Stop();
            timer.Dispose();
            this.Timers.Remove(timerName);
        }

        /// <summary>
        /// Records the source storage for later LoadParts calls, then reads the object-info part
        /// only if it was requested and not already loaded. For an object built from an archive,
        /// parts = 1 and DeserializedParts = 0, so the part is read and the mask becomes 1. The bag
        /// events are hooked after reading because the read replaces the bag.
        /// </summary>
        public virtual void Deserialize(StructuredDeserializationArchive archive, int parts)
        {
            // Membership is rebuilt after loading by OnPostDeserialization, so the flag starts
            // cleared.
            this.partOfDiagram = false;
            this.SourceStorage = archive.Context.SerializationStorage;
            if (((parts & 1) == 1) && ((this.DeserializedParts & 1) != 1))
            {
                this.DeserializeObjectInfo(archive);
                this.HookExtendedPropertiesEvents();
                this.DeserializedParts |= 1;
                this.DirtyParts &= (int) (unchecked(~1));
            }
        }

        [Description("Deserializes the object info part for the document.")]
        protected virtual void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            // The field order here must mirror SerializeObjectInfo. Archives written in formats
            // older than the current one are read through the branches below, which store the bag
            // and cache unconditionally and store the timer as a single interval value.
            int encodedVersion = archive.ReadVersion((byte)1, (byte)0, (byte)0, (byte)2);
            this.objectId = archive.ReadGuid();
            this.objectName = archive.ReadString();
            // The stored flag is read to keep the archive position in step; its value is not used.
            bool readOnlyDeserialized = archive.ReadBoolean();
            if (encodedVersion < DottedVersion.BuildVersion((byte)1, (byte)0, (byte)0, (byte)2))
            {
                this.extendedProperties = archive.ReadObject() as PropertyBag;
                // In the older format a non-empty bag marks itself for saving, so it is carried
                // forward when the object is saved again.
                this.extendedPropertiesNeedSerialization = (this.extendedProperties != null) && (((ICollection)this.extendedProperties).Count > 0);
                this.cache = (archive.ReadObject() as Cache);
            }
            else
            {
                this.extendedPropertiesNeedSerialization = archive.ReadBoolean();
                if (this.extendedPropertiesNeedSerialization)
                {
                    this.extendedProperties = archive.ReadObject() as PropertyBag;
                }
                bool cacheSerialized = archive.ReadBoolean();
                if (cacheSerialized)
                {
                    this.cache = (archive.ReadObject() as Cache);
                }
            }
            if (encodedVersion < DottedVersion.BuildVersion((byte)1, (byte)0, (byte)0, (byte)1))
            {
                // The oldest format goes through the TimerInterval setter, so its validation
                // applies: 0 leaves the timer off, 100 or more enables it, and a value in between
                // throws ArgumentOutOfRangeException.
                this.TimerInterval = archive.ReadDouble();
            }
            else
            {
                bool hasTimer = archive.ReadBoolean();

                if (hasTimer)
                {
                    bool timerEnabled = archive.ReadBoolean();
                    double timerInterval = archive.ReadDouble();
                    SetTimer("Default", timerInterval, true, timerEnabled);
                }
            }
        }

        [Description("Serializes the object's dirty parts using the given archive.")]
        public virtual void Serialize(StructuredSerializationArchive archive)
        {
            if (((this.DirtyParts & 1) == 1) || archive.Context.SerializationStorage.ForceSerialization)
            {
                this.SerializeObjectInfo(archive);
                this.DirtyParts &= (int)(unchecked(~1));
            }
        }

        [Description("Serializes the object info part for the object.")]
        protected virtual void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // Always writes the newest format. The read-only flag is written as false, and the
            // bag, cache and timer are each preceded by a presence flag that the reader checks
            // before reading them.
            archive.WriteVersion((byte)1, (byte)0, (byte)0, (byte)2);
            archive.Write(this.objectId);
            archive.Write(this.objectName);
            archive.Write(false);
            bool serializeExtendedProperties = this.extendedPropertiesNeedSerialization && (this.extendedProperties != null) && (((ICollection)this.extendedProperties).Count > 0);
            archive.Write(serializeExtendedProperties);
            if (serializeExtendedProperties)
            {
                archive.WriteObject(this.extendedProperties);
            }
            bool serializedCache = (this.cache != null) && (this.cache.Count > 0);
            archive.Write(serializedCache);
            if (serializedCache)
            {
                archive.WriteObject(this.cache);
            }

            // Only the "Default" timer is stored; other named timers are not written.
            bool hasTimer = HasTimer("Default");
            archive.Write(hasTimer);
            if (hasTimer)
            { 
                Timer timer = GetTimer("Default");
                archive.Write(timer.Enabled);
                archive.Write(timer.Interval);
            }
        }
        
        /// <summary>
        /// Auto-resets, and enables the timer exactly when the interval is positive.
        /// </summary>
        public void SetTimer(string timerName, double interval)
        {
            SetTimer(timerName, interval, true, interval > 0.0);
        }

        public void SetTimer(string timerName, double interval, bool autoReset)
        {
            SetTimer(timerName, interval, autoReset, interval > 0.0);
        }

        /// <summary>
        /// Creates the timer through GetTimer if the name is new, so this both adds and updates
        /// timers.
        /// </summary>
        public void SetTimer(string timerName, double interval, bool autoReset, bool enabled)
        {
            Timer timer = GetTimer(timerName);
            timer.Interval = interval;
            timer.AutoReset = autoReset;
            timer.Enabled = enabled;
        }

        /// <summary>
        /// Starts every registered timer, including disabled ones; the null check avoids creating
        /// an empty table.
        /// </summary>
        public void StartAllTimers()
        {
            if (this.timers != null)
            {
                foreach (Timer timer in Timers.Values)
                {
                    timer.Start();
                }
            }
        }

        /// <summary>
        /// Throws ArgumentException for an unknown name rather than creating a timer.
        /// </summary>
        public void StartTimer(string timerName)
        {
            if (!HasTimer(timerName))
            {
                throw new ArgumentException("Timer under the specified name does not exist", "timerName");
            }
            Timer timer = GetTimer(timerName);
            timer.Start();
        }

        /// <summary>
        /// Stops timers but keeps them registered with their intervals, so StartAllTimers can
        /// restart them.
        /// </summary>
        public void StopAllTimers()
        {
            if (this.timers != null)
            {
                foreach (Timer timer in this.Timers.Values)
                {
                    timer.Stop();
                }
            }
        }

        public void StopTimer(string timerName)
        {
            if (!HasTimer(timerName))
            {
                throw new ArgumentException("Timer under the specified name does not exist", "timerName");
            }
            Timer timer = GetTimer(timerName);
            timer.Stop();
        }

        /// <summary>
        /// Creates and registers a timer on first request for a name. The timer is subscribed to
        /// the shared elapsed callback and gets the host as its synchronizing object, so ticks are
        /// marshalled to the host when it implements ISynchronizeInvoke. Because of this creation,
        /// existence checks must use HasTimer.
        /// </summary>
        protected System.Timers.Timer GetTimer(string timerName)
        {
            if (!Timers.ContainsKey(timerName))
            {
                System.Timers.Timer timer = new System.Timers.Timer();

                // establish mapping between timer name and the timer
                Timers[timerName] = timer;

                // establish synchronization object for the timer
                timer.SynchronizingObject = Application as System.ComponentModel.ISynchronizeInvoke;

                // add timer event handler
                timer.Elapsed += new ElapsedEventHandler(OnInternalTimerElapsed);

                return timer;
            }
            else
            {
                return (System.Timers.Timer) Timers[timerName];
            }
        }

        /// <summary>
        /// Removing a delegate built from the same method on the same object matches the one added
        /// by HookExtendedPropertiesEvents; when nothing is subscribed, the removal does nothing.
        /// </summary>
        protected void UnhookExtendedPropertiesEvents()
        {
            if (this.extendedProperties != null)
            {
                this.extendedProperties.PropertyChanging -= new PropertyChangedEventHandler(this.OnExtendedPropertiesChanging);
                this.extendedProperties.PropertyChanged -= new PropertyChangedEventHandler(this.OnExtendedPropertiesChanged);
            }
        }

        /// <summary>
        /// Only acts when the current host implements ISynchronizeInvoke; with no such host, each
        /// timer keeps its previous synchronizing object.
        /// </summary>
        internal void UpdateSynchronizingObjectForInternalTimers()
        {
            ISynchronizeInvoke synchronizeInvoke = Application as ISynchronizeInvoke;
            if (synchronizeInvoke != null)
            {
                foreach (System.Timers.Timer timer in Timers.Values)
                {
                    timer.SynchronizingObject = synchronizeInvoke;
                }
            }
        }

        /// <summary>
        /// Base version visits nothing; container subclasses override it to hand each child to the
        /// visitor, which HasChildObjects relies on.
        /// </summary>
        public virtual void VisitChildObjects(BaseVisitor visitor)
        {
        } 

        /// <summary>
        /// Each concrete object draws itself through the given engine.
        /// </summary>
        public abstract void Render(IRenderEngine engine);
    }
}
