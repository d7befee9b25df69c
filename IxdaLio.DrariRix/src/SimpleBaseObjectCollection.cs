using System;
using System.Collections;
using System.ComponentModel;


using IxdaLio.Serialization;


namespace IxdaLio.DrariRix
{
    /// <summary>A simple object support class used to hold a collection of base objects.</summary>
#pragma warning restore 1591
    public sealed class SimpleBaseObjectCollection : CollectionBase, ICloneable, IInlineSerialization
    {
        /// <summary>The deserializing flag for deserialization.</summary>
#pragma warning restore 1591
        [Description("The deserializing flag for deserialization.")]
        private Boolean deserializing;

        public event CollectionChangeEventHandler CollectionChanged;
        public event CollectionChangeEventHandler CollectionChanging;

        #region -- Construction --

        /// <summary>Default constructor.</summary>
#pragma warning restore 1591
        public SimpleBaseObjectCollection()
        {
        }

        /// <summary>A constructor that creates a collection with the given base object.</summary>
        /// 
        /// <param name="baseObject"> The value of the element being defined.</param>
#pragma warning restore 1591
        public SimpleBaseObjectCollection(BaseObject baseObject)
        {
            // The element goes through Add, so a null value is stored as given.
            this.Add(baseObject);
        }

        /// <summary>Constructor.</summary>
#pragma warning restore 1591
        [Description("Constructor.")]
        private SimpleBaseObjectCollection(StructuredDeserializationArchive archive)
        {
        }

        /// <summary>A constructor that creates a collection with the given list of base objects.</summary>
        /// 
        /// <param name="baseObjects"> The value of the element being defined.</param>
#pragma warning restore 1591
        public SimpleBaseObjectCollection(ICollection baseObjects)
        {
            if (baseObjects == null)
            {
                throw new ArgumentNullException("baseObjects");
            }

            // Add to the collection
            //
            foreach (BaseObject baseObject in baseObjects)
            {
                // Each element is cast to a base object as it is read, so an element of another
                // type throws part way through and leaves the earlier ones added.
                this.Add(baseObject);
            }
        }
        #endregion


        #region -- Operations --

        /// <summary>Add a new element of the specified type.</summary>
        /// 
        /// <param name="baseObject"> The value of the element being defined.</param>
#pragma warning restore 1591
        public Int32 Add(BaseObject baseObject)
        {
            this.RaiseCollectionChangingEvent(CollectionChangeAction.Add,
                                              baseObject);

            // The changing event fires before the element is stored, so a handler that throws
            // stops the add and leaves the list unchanged.
            Int32 index = List.Add(baseObject);

            this.RaiseCollectionChangedEvent(CollectionChangeAction.Add,
                                             baseObject);
            return index;
        }

        /// <summary>Clears the collection.</summary>
#pragma warning restore 1591
        public new void Clear()
        {
            // If there are no elements in the collection, do nothing.
            //
            if (this.Count == 0)
            {
                // An empty collection raises no events, so listeners never see a refresh that
                // changes nothing.
                return;
            }

            // Raise the CollectionChanging event.
            //
            this.RaiseCollectionChangingEvent(CollectionChangeAction.Refresh, null);

            // Call the base method.
            //
            base.Clear();

            // Raise the CollectionChanged event.
            //
            this.RaiseCollectionChangedEvent(CollectionChangeAction.Refresh, null);
        }

        /// <summary>Clones the collection.</summary>
#pragma warning restore 1591
        public object Clone()
        {
            // Create a new collection.
            //
            SimpleBaseObjectCollection collection = new SimpleBaseObjectCollection();

            // Go through thie collection.
            //
            foreach (BaseObject baseObject in this)
            {
                // Only the references are copied, so the clone shares its elements with this
                // collection, and each add raises events on the new collection, which has no
                // listeners yet.
                collection.Add(baseObject);
            }

            return collection;
        }

        /// <summary>Defines whether this collection contains the element with
        /// with the equal value or references the same object as the given
        /// element.</summary>
        /// 
        /// <param name="baseObject"> The value of the element to be compared.</param>
#pragma warning restore 1591
        public Boolean Contains(BaseObject baseObject)
        {
            return List.Contains(baseObject);
        }

        /// <summary>Copies the elements from this collection to another array.</summary>
        /// 
        /// <param name="array"> The destination array.</param>
        /// <param name="index"> The index value.</param>
#pragma warning restore 1591
        public void CopyTo(BaseObject[] array,
                           Int32 index)
        {
            List.CopyTo(array, index);
        }

        /// <summary>Deserializes the object using the given archive.</summary>
#pragma warning restore 1591
        [Description("Deserializes the object using the given archive.")]
        public void Deserialize(StructuredDeserializationArchive archive)
        {
            // Current version number.
            //
            archive.ReadVersion(1, 0, 0, 0);

            // Get the count.
            //
            int nCount = archive.ReadInt32();

            // Clear the inner list and deserialize the objects.
            //
            InnerList.Clear();
            // Elements go straight into the inner list, bypassing Add, so no changing or changed
            // events fire while loading; a count of zero or less leaves the collection empty.
            for (int i = 0; i < nCount; i++)
            {
                // Each object is stored as read from the archive, with no check that it is a base
                // object.
                InnerList.Add(archive.ReadObject());
            }
        }

        /// <summary>Defines whether this collection contains the given
        /// element with the equal value or references the same object as the
        /// given element.</summary>
        /// 
        /// <param name="baseObject"> The value of the element to be matched.</param>
#pragma warning restore 1591
        public Int32 IndexOf(BaseObject baseObject)
        {
            return List.IndexOf(baseObject);
        }

        /// <summary>Inserts a new element at the specified index.</summary>
        /// 
        /// <param name="index"> The destination index for insertion.</param>
        /// <param name="baseObject"> The value of the element being inserted.</param>
#pragma warning restore 1591
        public void Insert(Int32 index,
                           BaseObject baseObject)
        {
            this.RaiseCollectionChangingEvent(CollectionChangeAction.Add,
                                              baseObject);

            List.Insert(index, baseObject);

            this.RaiseCollectionChangedEvent(CollectionChangeAction.Add,
                                             baseObject);
        }

        /// <summary>Raise the collection changed event.</summary>
#pragma warning restore 1591
        void RaiseCollectionChangedEvent(CollectionChangeAction action,
                                         BaseObject element)
        {
            // While Deserializing is true no changed events are raised, even for calls made
            // outside Deserialize.
            if (this.Deserializing == false)
            {
                if (this.CollectionChanged != null)
                {
                    // Call the event handler.
                    //
                    CollectionChangeEventArgs e =
                        new CollectionChangeEventArgs(action, element);
                    this.CollectionChanged(this, e);
                }
            }
        }

        /// <summary>Raise the collection changing event.</summary>
#pragma warning restore 1591
        void RaiseCollectionChangingEvent(CollectionChangeAction action,
                                          BaseObject element)
        {
            // While Deserializing is true no changing events are raised either, so both events are
            // suppressed together.
            if (this.Deserializing == false)
            {
                if (this.CollectionChanging != null)
                {
                    // Call the event handler.
                    //
                    CollectionChangeEventArgs e =
                        new CollectionChangeEventArgs(action, element);
                    this.CollectionChanging(this, e);
                }
            }
        }

        /// <summary>Removes the specified base object.</summary>
        /// 
        /// <param name="baseObject"> The base object being removed</param>
#pragma warning restore 1591
        public void Remove(BaseObject baseObject)
        {
            // Removing an element that is not present does nothing and raises no events.
            if (this.Contains(baseObject))
            {
                this.RaiseCollectionChangingEvent(CollectionChangeAction.Remove,
                                                  baseObject);

                List.Remove(baseObject);

                this.RaiseCollectionChangedEvent(CollectionChangeAction.Remove,
                                                 baseObject);
            }
        }

        /// <summary>Removes the specified element by the given index.</summary>
        /// 
        /// <param name="index"> The index value.</param>
#pragma warning restore 1591
        new public void RemoveAt(Int32 index)
        {
            // The element is read before removal so both events can report it; an index out of
            // range throws here, before any event fires.
            BaseObject baseObject = this[index];

            this.RaiseCollectionChangingEvent(CollectionChangeAction.Remove,
                                              baseObject);

            base.RemoveAt(index);

            this.RaiseCollectionChangedEvent(CollectionChangeAction.Remove,
                                             baseObject);
        }

        /// <summary>Serializes the object using the given archive.</summary>
#pragma warning restore 1591
        [Description("Serializes the object using the given archive.")]
        public void Serialize(StructuredSerializationArchive archive)
        {
            // Current version number.
            //
            archive.WriteVersion(1, 0, 0, 0);

            // Get the count.
            //
            int nCount = this.Count;

            // The count is written before the objects so that Deserialize knows how many to read
            // back; the two methods must keep this order and the version in step.
            archive.Write(nCount);


            // Go through each of the elements.
            //
            foreach (BaseObject baseObject in InnerList)
            {
                archive.WriteObject(baseObject);
            }
        }
        #endregion


        #region -- Properties --

        /// <summary>The deserializing flag for the object.</summary>
#pragma warning restore 1591
        [Description("The deserializing flag for the object.")]
        [Browsable(false)]
        public Boolean Deserializing
        {
            get
            {
                return this.deserializing;
            }

            set
            {
                this.deserializing = value;
            }
        }

        /// <summary>The base object at the specified index.</summary>
#pragma warning restore 1591
        [Description("The base object at the specified index.")]
        public BaseObject this [Int32 index]
        {
            get
            {
                return List[index] as BaseObject;
            }

            set
            {
                // Get the old value if there is one.
                //
                BaseObject oldValue = this[index];

                // Through the typed indexer, this[index] is read above before this test, so an
                // index equal to Count has already thrown and this add branch is not reached from
                // it.
                if (index == Count)
                {
                    this.RaiseCollectionChangingEvent(CollectionChangeAction.Add,
                                                      value);
                }
                else
                {
                    // Determine if the new value differs from the old value.
                    //
                    if (oldValue != value)
                    {
                        this.RaiseCollectionChangingEvent(CollectionChangeAction.Refresh,
                                                          value);
                    }
                }

                // Set the new vale.
                //
                List[index] = value;

                // Checked with the same condition as the Changing event above, so both events
                // report the same action.
                if (index == Count)
                {
                    this.RaiseCollectionChangedEvent(CollectionChangeAction.Add,
                                                     value);
                }
                else
                {
                    // Assigning the same reference again raises no events.
                    if (oldValue != value)
                    {
                        this.RaiseCollectionChangedEvent(CollectionChangeAction.Refresh,
                                                         value);
                    }
                }
            }
        }
        #endregion
    }
}
