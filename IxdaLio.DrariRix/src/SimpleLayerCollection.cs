#region Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Threading;

using IxdaLio.Serialization;

#endregion

namespace IxdaLio.DrariRix
{
   /// <summary>
   /// An object collection for <see cref="Layer"/> objects.
   /// </summary>
   public sealed class SimpleLayerCollection
      : CollectionBase, ICloneable, IInlineSerialization
   {
      #region Private data members

      #region Serialization

      [Description("The deserializing flag for deserialization.")]
      private bool deserializing = false;

      #endregion // Serialization

      /// <summary>
      /// Backing field for CollectionChanged; written only by the compare-and-swap loops in the
      /// event accessors.
      /// </summary>
      private CollectionChangeEventHandler onCollectionChanged;

      private CollectionChangeEventHandler onCollectionChanging;

      #endregion // Private data members

      #region Public events
      /// <summary>
      /// Subscriptions use a lock-free loop. The new delegate is built from the last value read and
      /// swapped in only if the field still holds that value. If another thread changed it in
      /// between, CompareExchange returns the newer value and the loop retries, so no concurrent
      /// subscription is lost.
      /// </summary>
      public event CollectionChangeEventHandler CollectionChanged
      {
         add
         {
            CollectionChangeEventHandler handler = onCollectionChanged;
            CollectionChangeEventHandler compare;

	         do
		      {
			      compare = handler;

			      CollectionChangeEventHandler combine = (CollectionChangeEventHandler)
				      Delegate.Combine( compare, value );

            handler = Interlocked.CompareExchange<CollectionChangeEventHandler>(
               ref onCollectionChanged, combine, compare);
            }
         while ( handler != compare );
      }

      // Same retry loop as add. Removing a handler that is not subscribed leaves the list
      // unchanged, and removing the last one sets the field to null.
      remove
      {
         CollectionChangeEventHandler handler = onCollectionChanged;
         CollectionChangeEventHandler compare;
         do
            {
            compare = handler;
			   CollectionChangeEventHandler remove = (CollectionChangeEventHandler)
               Delegate.Remove( compare, value );

            handler = Interlocked.CompareExchange<CollectionChangeEventHandler>(
               ref onCollectionChanged, remove, compare);
            }
         while ( handler != compare );
      }
      }

      /// <summary>
      /// Uses the same compare-and-swap accessors as CollectionChanged.
      /// </summary>
      public event CollectionChangeEventHandler CollectionChanging
      {
         add
         {
            CollectionChangeEventHandler handler = onCollectionChanging;
            CollectionChangeEventHandler compare;

	         do
		      {
			      compare = handler;

			      CollectionChangeEventHandler combine = (CollectionChangeEventHandler)
				      Delegate.Combine( compare, value );

            handler = Interlocked.CompareExchange<CollectionChangeEventHandler>(
               ref onCollectionChanging, combine, compare);
            }
         while ( handler != compare );
      }

      remove
      {
         CollectionChangeEventHandler handler = onCollectionChanging;
         CollectionChangeEventHandler compare;
         do
            {
            compare = handler;
			   CollectionChangeEventHandler remove = (CollectionChangeEventHandler)
               Delegate.Remove( compare, value );

            handler = Interlocked.CompareExchange<CollectionChangeEventHandler>(
               ref onCollectionChanging, remove, compare);
            }
         while ( handler != compare );
      }
      }

      #endregion // Public events

      #region Constructors

      #region Public constructors

      /// <summary>
      /// Constructs an empty <see cref="SimpleLayerCollection"/> collection.
      /// </summary>
      public SimpleLayerCollection()
      {
      }

      /// <summary>
      /// Constructs a <see cref="SimpleLayerCollection"/> collection holding
      /// the given <see cref="Layer"/>.
      /// </summary>
      public SimpleLayerCollection(Layer layer)
      {
         // No handler can be attached yet, so this Add raises no events.
         this.Add(layer);
      }

      #endregion // Public constructors

      #region Protected constructors

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="archive">
      /// The archive from which to deserialize.
      /// </param>
      [Description("Constructor.")]
      private SimpleLayerCollection(StructuredDeserializationArchive archive)
      {
      }

      #endregion // Protected constructors

      #region Internal constructors

      /// <summary>
      /// Constructs a <see cref="SimpleLayerCollection"/> from an existing
      /// <see cref="ICollection"/>.
      /// </summary>
      /// <param name="layers">
      /// An <see cref="ICollection"/> of <see cref="Layer"/>s to add
      /// to this collection.
      /// </param>
      public SimpleLayerCollection(ICollection layers)
      {
         if (layers == null)
         {
            throw new ArgumentNullException("layers");
         }

         // The foreach casts each element to Layer, so a non-Layer element throws
         // InvalidCastException after the earlier elements have been added.
         foreach (Layer layer in layers)
         {
            this.Add(layer);
         }
      }

      #endregion // Internal constructors

      #endregion // Constructors

      #region Public methods

      public int Add(Layer layer)
      {
         // CollectionChanging is raised before the list changes and CollectionChanged after it,
         // with the same action and layer. List.Add runs CollectionBase validation, which rejects
         // a null layer.
         this.RaiseCollectionChangingEvent(
            CollectionChangeAction.Add, layer);
         int index = this.List.Add(layer);
         this.RaiseCollectionChangedEvent(CollectionChangeAction.Add, layer);

         return index;
      }

      /// <summary>
      /// Clears the collection, doing nothing when the collection
      /// is already empty.
      /// </summary>
      public new void Clear()
      {
         // An empty collection raises no events at all.
         if (this.Count != 0)
         {
            // Refresh with a null element tells handlers that every layer is going away.
            this.RaiseCollectionChangingEvent(
               CollectionChangeAction.Refresh, null);
            base.Clear();
            this.RaiseCollectionChangedEvent(
               CollectionChangeAction.Refresh, null);
         }
      }

      /// <summary>
      /// Makes a shallow copy of this collection.
      /// </summary>
      /// <returns>A copy of this collection.</returns>
      /// <remarks>
      /// All elements in this collection are not cloned.
      /// </remarks>
      public object Clone()
      {
         // The copy shares the same Layer instances, starts with no handlers, and has
         // Deserializing false.
         SimpleLayerCollection newCollection = new SimpleLayerCollection();

         foreach (Layer layer in this)
         {
            newCollection.Add(layer);
         }

         return newCollection;
      }

      /// <summary>
      /// Determines whether a specified <see cref="Layer"/> is in this collection.
      /// </summary>
      /// <param name="layer">
      /// A <see cref="Layer"/> whose presence in this collection is to be tested.
      /// </param>
      /// <returns>True if the layer is present, false otherwise.</returns>
      public bool Contains(Layer layer)
      {
         return List.Contains(layer);
      }

      /// <summary>
      /// Copies a range of elements in this collection to an array
      /// beginning at an index.
      /// </summary>
      /// <remarks>
      /// Please note that the exception description given by the <see
      /// cref="ArrayList"/> class is incorrect. There is not need for the
      /// resulting array to be of the same type as the elements in the
      /// collection -- they can be assigned to a superclass. That is, if
      /// the array is of type <see cref="Object"/> instead of <see
      /// cref="Layer"/>, the copy will work fine.
      /// </remarks>
      /// <param name="array">
      /// An array to which the collection is to be copied.
      /// </param>
      /// <param name="index">
      /// The index at which copying is to begin.
      /// </param>
      public void CopyTo(Layer[] array, int index)
      {
         List.CopyTo(array, index);
      }

      #region Serialization
      /// <summary>
      /// Deserializes the object using the given archive.
      /// </summary>
      /// <param name="archive">
      /// The archive from which to deserialize.
      /// </param>
      [Description("Deserializes the object using the given archive.")]
      public void Deserialize(StructuredDeserializationArchive archive)
      {
         // The read order must match Serialize: version, then count, then one object per layer.
         archive.ReadVersion( 1, 0, 0, 0 );

         int layerCount = archive.ReadInt32();

         // InnerList bypasses CollectionBase validation and this class's events, so loading raises
         // nothing whatever the Deserializing flag. Objects from the archive are stored without a
         // Layer check.
         InnerList.Clear();

         for (int i = 0; i < layerCount; ++i)
         {
            InnerList.Add( archive.ReadObject() );
         }
      }
      #endregion // Serialization

      /// <summary>
      /// Determines the index of the given <see cref="Layer"/> in this
      /// collection.
      /// </summary>
      /// <param name="layer">
      /// The <see cref="Layer"/> whose index is to be determined.
      /// </param>
      /// <returns>
      /// The index of the given <see cref="Layer"/> in this collection.
      /// </returns>
      public int IndexOf(Layer layer)
      {
         return List.IndexOf(layer);
      }

      /// <summary>
      /// Inserts the given <see cref="Layer"/> into this collection at
      /// the given index.
      /// </summary>
      /// <param name="index">
      /// The index at which to insert.
      /// </param>
      /// <param name="layer">
      /// The <see cref="Layer"/> to be inserted in this collection.
      /// </param>
      public void Insert(int index, Layer layer)
      {
         // Valid indexes run from 0 to Count inclusive.
         this.RaiseCollectionChangingEvent(
            CollectionChangeAction.Add, layer);
         List.Insert(index, layer);
         this.RaiseCollectionChangedEvent(
            CollectionChangeAction.Add, layer);
      }

      /// <summary>
      /// Raises nothing while Deserializing is true or no handler is attached.
      /// </summary>
      private void RaiseCollectionChangedEvent(
         CollectionChangeAction action, Layer element)
      {
         if (!this.Deserializing && onCollectionChanged != null)
         {
            CollectionChangeEventArgs eventArgs =
               new CollectionChangeEventArgs(action, element);
            onCollectionChanged(this, eventArgs);
         }
      }

      private void RaiseCollectionChangingEvent(
         CollectionChangeAction action, Layer element)
      {
         if (!this.Deserializing && onCollectionChanging != null)
         {
            CollectionChangeEventArgs eventArgs =
               new CollectionChangeEventArgs(action, element);
            onCollectionChanging(this, eventArgs);
         }
      }

      /// <summary>
      /// Removes the given <see cref="Layer"/> from this collection.
      /// </summary>
      /// <param name="layer">
      /// The <see cref="Layer"/> to be removed from this collection.
      /// </param>
      public void Remove(Layer layer)
      {
         // A layer not in the collection leaves it unchanged and raises no events.
         if (Contains(layer))
         {
            this.RaiseCollectionChangingEvent(
               CollectionChangeAction.Remove, layer);
            // Add allows duplicates, and List.Remove takes out only the first matching entry.
            List.Remove(layer);
            this.RaiseCollectionChangedEvent(
               CollectionChangeAction.Remove, layer);
         }
      }

      public new void RemoveAt(int index)
      {
         // The layer is read first so both events can carry it. An index outside 0..Count-1 throws
         // here, before any event.
         Layer layer = this[index];
         this.RaiseCollectionChangingEvent(
            CollectionChangeAction.Remove, layer);
         base.RemoveAt(index);
         this.RaiseCollectionChangedEvent(
            CollectionChangeAction.Remove, layer);
      }

      #region Serialization
      /// <summary>
      /// Serializes the object using the given archive.
      /// </summary>
      /// <param name="archive">
      /// The archive from which to serialize.
      /// </param>
      [Description("Serializes the object using the given archive.")]
      public void Serialize(StructuredSerializationArchive archive)
      {
         archive.WriteVersion( 1, 0, 0, 0 );

         // The count is written ahead of the layers so Deserialize knows how many objects to read.
         archive.Write(this.Count);
         foreach (Layer layer in InnerList)
         {
            archive.WriteObject( layer );
         }
      }
      #endregion // Serialization

      #endregion // Public methods

      #region Public properties

      /// <summary>
      /// The deserializing flag for the object.
      /// </summary>
      [Description("The deserializing flag for the object.")]
      [Browsable(false)]
      public bool Deserializing
      {
         // While true, neither collection event is raised; nothing in this class sets it.
         set
         {
            this.deserializing = value;
         }
         get
         {
            return deserializing;
         }
      }

      /// <summary>
      /// The layer at the specified index.
      /// </summary>
      [Description("The layer at the specified index.")]
      public Layer this[int index]
      {
         get
         {
            // A non-Layer element, which Deserialize can store, reads back as null.
            return this.List[index] as Layer;
         }
         set
         {
            // Read before assigning so the events can compare against the replaced layer. An index
            // outside 0..Count-1 throws here, before any event.
            Layer oldLayer = this[index];

            if (index == this.Count )
            {
               this.RaiseCollectionChangingEvent(
                  CollectionChangeAction.Add, value);
            }
            else
            {
               if (oldLayer != value)
               {
                  this.RaiseCollectionChangingEvent(
                     CollectionChangeAction.Refresh, value);
               }
            }

            this.List[index] = value;

            if (index == this.Count)
            {
               this.RaiseCollectionChangedEvent(
                  CollectionChangeAction.Add, value);
            }
            else
            {
               if (oldLayer != value)
               {
                  this.RaiseCollectionChangedEvent(
                     CollectionChangeAction.Refresh, value);
               }
            }
         }
      }

      #endregion Public properties
   }
}
