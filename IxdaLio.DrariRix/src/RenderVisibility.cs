/*
 * Decides for each rendering device whether an element is shown. A Hashtable holds explicit
 * device-name-to-bool overrides, and defaultVisibility answers for any device without one. Writes
 * go through the string indexer, which registers new names in the shared RenderingDevices.Devices
 * list. It brackets each real change with CollectionChanging and PropertyChanging before, and
 * PropertyChanged and CollectionChanged after; all four events are muted while Deserializing is
 * true. State is saved either through the versioned archive pair Serialize/Deserialize or as XML
 * through WriteXml/ReadXml, and each reader must consume exactly what its writer produced.
 */
#region Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Threading;
using System.Xml.Serialization;

using IxdaLio.DrariRix.Design;
using IxdaLio.Serialization;
using IxdaLio.Utility;

#endregion

namespace IxdaLio.DrariRix
{
   /// <summary>
   /// A class used to determine whether a given model element should be visible
   /// in a rendering.
   /// </summary>
   [Editor(typeof(NoEditor), typeof(UITypeEditor))]
   [DefaultEvent("CollectionChanged")]
   [TypeConverter(typeof(RenderVisibilityConverter))]
   public sealed class RenderVisibility
       : IDictionary, ICloneable, IInlineSerialization, IXmlSerializable
   {
      #region Constructors

      #region Public constructors

      public RenderVisibility()
      {
         // New instances start with no overrides and defaultVisibility false, so every device
         // reads as hidden until it is changed.
         visibility = new Hashtable();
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
      private RenderVisibility(StructuredDeserializationArchive archive)
      {
         // The archive is not read here, so defaultVisibility stays false; Deserialize must still
         // be called to load the entries and the default.
         visibility = new Hashtable();
      }

      #endregion // Protected constructors

      #region Internal constructors

      /// <summary>
      /// Constructs an instance and sets the default visibility to the
      /// given value.
      /// </summary>
      /// <param name="defaultVisibility">
      /// The default visibility to use.
      /// </param>
      public RenderVisibility(bool defaultVisibility)
      {
         visibility = new Hashtable();
         // Stored directly, without events, since nothing can be subscribed yet.
         this.defaultVisibility = defaultVisibility;
      }

      #endregion // Internal constructors

      #endregion // Constructors

      #region Public methods

      /// <summary>
      /// Returns a copy of this <see cref="RenderVisibility"/>.
      /// </summary>
      /// <returns>A copy of this <see cref="RenderVisibility"/>.</returns>
      public object Clone()
      {
			// The copy shares the default and gets its own table, so later changes to either
			// instance don't affect the other. Keys are strings and values are booleans, so
			// copying the entries is enough. Subscribers and the Deserializing flag are not
			// carried over.
			RenderVisibility newRenderVisibility = new RenderVisibility(defaultVisibility);
         newRenderVisibility.visibility.Clear();
         foreach (DictionaryEntry pair in this.visibility)
         {
            newRenderVisibility.visibility.Add(pair.Key, pair.Value);
         }
         return newRenderVisibility;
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
		   // The stream holds a version, an entry count, that many key/boolean pairs and finally
		   // the default; this order must match Serialize.
		   int readVersion = archive.ReadVersion( 1, 0, 0, 1 );

         int entryCount = archive.ReadInt32();

         visibility.Clear();
         for (int i = 0; i < entryCount; ++i)
         {
            string key;
            if (readVersion >= DottedVersion.BuildVersion(1, 0, 0, 1))
            {
               key = archive.ReadHashedString();
            }
            else
            {
               key = archive.ReadString();
            }
            // Entries go straight into the table, so no events fire; Hashtable.Add throws
            // ArgumentException if the stream repeats a key.
            visibility.Add(key, archive.ReadBoolean());
            // Device names found only in the stream are registered in the shared list, so
            // ResetDefault() also treats them as known devices.
            if (!RenderingDevices.Devices.Contains(key))
            {
               RenderingDevices.Devices.Add(key);
            }
         }

         this.defaultVisibility = archive.ReadBoolean();
      }
      #endregion // Serialization

      #region IXmlSerializable Members
      System.Xml.Schema.XmlSchema IXmlSerializable.GetSchema()
      {
         // Returning null is the usual answer for IXmlSerializable.GetSchema.
         return null;
      }

      void IXmlSerializable.ReadXml(System.Xml.XmlReader reader)
      {
			// The reader starts on the wrapping element that the serializer wrote; this call moves
			// past its start tag toward the default element.
			reader.Read();

         // Read the default visibility
         string defaultVisibilityText = reader.ReadElementString("default");
         // Convert.ToBoolean accepts "True"/"False" in any case, which matches what WriteXml gets
         // from bool.ToString; the field is set directly, so no property events fire.
         defaultVisibility = Convert.ToBoolean(defaultVisibilityText);

			// Now read the dictionary entries
         reader.MoveToContent();
         // This must be captured before ReadStartElement, because an empty visibility element has
         // no end tag of its own to consume later.
         bool isEmptyVisibility = reader.IsEmptyElement;
         reader.ReadStartElement("visibility");
         reader.MoveToContent();
         // Each item holds a key element and a value element. The loop stops at the first end tag,
         // which is visibility's own end tag or, for an empty element, the wrapper's.
         while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
         {
				reader.ReadStartElement("item");
            string key = reader.ReadElementString("key");
            string valueString = reader.ReadElementString("value");
				reader.ReadEndElement();
            reader.MoveToContent();

            // Existing entries are not cleared first, so a key already present makes Hashtable.Add
            // throw. Unlike Deserialize, this path does not register names in
            // RenderingDevices.Devices and raises no events.
            visibility.Add(key, Convert.ToBoolean(valueString));
         }
         if (!isEmptyVisibility)
         {
            reader.ReadEndElement(); // "visibility"
         }
         // Consumes the wrapper's end tag, so the caller's reader is left on the following node.
         reader.ReadEndElement(); // wrapping element
      }

      /// <summary>
      /// The caller writes the wrapping element. This method writes only its content, in the order
      /// ReadXml expects: the default first, then visibility with one item per override.
      /// </summary>
      void IXmlSerializable.WriteXml(System.Xml.XmlWriter writer)
      {
         // Write the default visibility
         writer.WriteElementString("default", defaultVisibility.ToString());

			// Write the dictionary entries
         writer.WriteStartElement("visibility");
         // Only explicit overrides are written; devices that follow the default produce no item.
         foreach (object key in this.visibility.Keys)
         {
            object value = this.visibility[key];
            writer.WriteStartElement("item");
            writer.WriteElementString("key", key.ToString());
            // bool.ToString yields "True" or "False", which ReadXml turns back into a boolean with
            // Convert.ToBoolean.
            writer.WriteElementString("value", value.ToString());
            writer.WriteEndElement();
         }
         writer.WriteEndElement();
      }
      #endregion

      /// <summary>
      /// Returns an enumerator for this instance.
      /// </summary>
      /// <returns> An enumerator for this instance.</returns>
      public IEnumerator GetEnumerator()
      {
         // Enumerates DictionaryEntry pairs for the explicit overrides only, in Hashtable order,
         // not every known device.
         return visibility.GetEnumerator();
      }

      #region IDictionary Implementation
      /// <summary>
      /// Returns whether this rendering device uses the default visibility
      /// behavior.
      /// </summary>
      /// <param name="renderDeviceName">
      /// The name of a rendering device.
      /// </param>
      /// <returns>
      /// True if this instance will apply the default visibility behavior for
      /// the given rendering device, false if the visibility for the given
      /// device has been explicitly set.
      /// </returns>
      public bool IsDefault(string renderDeviceName)
      {
         // A device counts as default exactly when the table has no entry for it, whatever value
         // that entry would hold.
         return !(visibility.Contains(renderDeviceName));
      }

      private void RaiseCollectionChangedEvent(
         CollectionChangeAction action, object entry)
      {
         // Nothing is raised while Deserializing is set or when nobody is subscribed; handlers run
         // synchronously, before the caller continues.
         if (!Deserializing && onCollectionChanged != null)
         {
            CollectionChangeEventArgs eventArgs =
               new CollectionChangeEventArgs(action, entry);
            onCollectionChanged(this, eventArgs);
         }
      }

      private void RaiseCollectionChangingEvent(
         CollectionChangeAction action, object entry)
      {
         // Same muting rules as the Changed helper; handlers run before the table is touched, so
         // they still see the old state.
         if (!Deserializing && onCollectionChanging != null)
         {
            CollectionChangeEventArgs eventArgs =
               new CollectionChangeEventArgs(action, entry);
            onCollectionChanging(this, eventArgs);
         }
      }

      /// <summary>
      /// The name is either a device name or "DefaultVisibility", depending on the caller.
      /// </summary>
      private void RaisePropertyChangedEvent(string entryName)
      {
         if (!Deserializing && onPropertyChanged != null)
         {
            PropertyChangedEventArgs eventArgs =
               new PropertyChangedEventArgs(entryName);
            onPropertyChanged(this, eventArgs);
         }
      }

      /// <summary>
      /// Reuses PropertyChangedEventArgs for the before-change notice, carrying the name that is
      /// about to change.
      /// </summary>
      private void RaisePropertyChangingEvent(string entryName)
      {
         if (!Deserializing && onPropertyChanging != null)
         {
            PropertyChangedEventArgs eventArgs =
               new PropertyChangedEventArgs(entryName);
            onPropertyChanging(this, eventArgs);
         }
      }
      /// <summary>
      /// Resets this instance to use the default visibility behavior for
      /// all rendering device types.
      /// </summary>
      public void ResetDefault()
      {
         // A Refresh pair with a null element brackets the whole reset, and it fires even when no
         // override is removed.
         this.RaiseCollectionChangingEvent(
            CollectionChangeAction.Refresh, null);
         // Iterates the shared device list rather than the table, so only overrides whose names
         // are registered there are removed. Removing from the table inside this loop is allowed
         // because the table itself is not being enumerated.
         foreach (string renderDeviceName in RenderingDevices.Devices)
         {
            if (!this.IsDefault(renderDeviceName))
            {
               // Each removed device gets its own PropertyChanging/PropertyChanged pair inside the
               // Refresh bracket.
               this.RaisePropertyChangingEvent(renderDeviceName);
               visibility.Remove(renderDeviceName);
               this.RaisePropertyChangedEvent(renderDeviceName);
            }
         }
         this.RaiseCollectionChangedEvent(
            CollectionChangeAction.Refresh, null);
      }
      /// <summary>
      /// Resets this instance to use the default visibility behavior for
      /// the given rendering device type.
      /// </summary>
      /// <param name="renderDeviceName">
      /// The name of the rendering device for which to reset its visibility
      /// behavior.
      /// </param>
      public void ResetDefault(string renderDeviceName)
      {
         // Does nothing, and raises nothing, when the device already uses the default.
         if (visibility.Contains(renderDeviceName))
         {
            // Because the entry exists, the indexer returns the stored override rather than the
            // default, so the event entry carries the value being removed.
            bool isVisible = this[renderDeviceName];
            DictionaryEntry entry = new DictionaryEntry(
               renderDeviceName, isVisible);
            // The order is CollectionChanging(Remove), PropertyChanging, removal, PropertyChanged,
            // then CollectionChanged(Remove).
            this.RaiseCollectionChangingEvent(
               CollectionChangeAction.Remove, entry);
            this.RaisePropertyChangingEvent(renderDeviceName);
            this.visibility.Remove(renderDeviceName);
            this.RaisePropertyChangedEvent(renderDeviceName);
            this.RaiseCollectionChangedEvent(
               CollectionChangeAction.Remove, entry);
         }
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
         archive.WriteVersion( 1, 0, 0, 1 );

         archive.Write(visibility.Count);
         foreach (DictionaryEntry entry in visibility)
         {
            // Keys are strings here because every path into the table passes or casts a string
            // key.
            archive.WriteHashedString(entry.Key as string);
            archive.Write((bool)entry.Value);
         }

         // The default is written after the entries, matching where Deserialize reads it.
         archive.Write(this.defaultVisibility);
      }
      #endregion // Serialization

      void ICollection.CopyTo(Array array, int index)
      {
         visibility.CopyTo(array, index);
      }

      void IDictionary.Add(object key, object value)
      {
         // Routed through the indexer, so unlike Hashtable.Add an existing key is overwritten
         // rather than rejected, and events fire. A value equal to the current effective
         // visibility stores nothing. A non-string key or a non-bool value throws
         // InvalidCastException.
         this[(string)key] = (bool)value;
      }

      void IDictionary.Clear()
      {
         // An empty table raises nothing; otherwise one Refresh pair with a null element fires,
         // without any per-device property events.
         if (visibility.Count > 0)
         {
            this.RaiseCollectionChangingEvent(
               CollectionChangeAction.Refresh, null);
            visibility.Clear();
            this.RaiseCollectionChangedEvent(
               CollectionChangeAction.Refresh, null);
         }
      }

      bool IDictionary.Contains(object key)
      {
         // True only for explicit overrides, even though the indexer answers for any name.
         return visibility.Contains(key);
      }

      IDictionaryEnumerator IDictionary.GetEnumerator()
      {
         return visibility.GetEnumerator();
      }

      void IDictionary.Remove(object key)
      {
         // Unlike ResetDefault(string), this raises only the collection events, with no
         // PropertyChanging/PropertyChanged for the device.
         if (visibility.ContainsKey(key))
         {
            string visibilityKey = (string)key;
            // Read before removal so the event entry can report the value being removed.
            bool visibilityValue = this[visibilityKey];
            DictionaryEntry entry = new DictionaryEntry(
               visibilityKey, visibilityValue);
            this.RaiseCollectionChangingEvent(
               CollectionChangeAction.Remove, entry);
            visibility.Remove(key);
            this.RaiseCollectionChangedEvent(
               CollectionChangeAction.Remove, entry);
         }
      }
      #endregion // IDictionary Implementation
      #endregion // Public methods

      #region Public events

      #region IDictionary Implementation
      /// <summary>
      /// Subscription uses a lock-free retry loop instead of a lock; the same pattern repeats for
      /// all four events.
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

			      // Delegate.Combine builds a new delegate and leaves the snapshot unchanged.
			      CollectionChangeEventHandler combine = (CollectionChangeEventHandler)
				      Delegate.Combine( compare, value );

            // CompareExchange stores the combined delegate only if the field still equals the
            // snapshot, and it returns the field's value at that moment. If another thread changed
            // the field in between, the returned value differs and the loop retries from it.
            handler = Interlocked.CompareExchange<CollectionChangeEventHandler>(
               ref onCollectionChanged, combine, compare);
            }
         while ( handler != compare );
      }

      remove
      {
         // Removal mirrors add: Delegate.Remove runs on a snapshot, and the swap is retried until
         // no other thread has changed the field between the read and the swap.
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
      /// Raised before each change to the table, with the same action and entry as the
      /// CollectionChanged that follows.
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

      /// <summary>
      /// The PropertyChanged event, raised after any object property
      /// value has been changed.
      /// </summary>
      [Description("The PropertyChanged event, raised after any object property"
         + " value has been changed.")]
      public event PropertyChangedEventHandler PropertyChanged
      {
         // Carries a device name after that device's stored visibility changes, or
         // "DefaultVisibility" after the default changes.
         add
         {
            PropertyChangedEventHandler handler = onPropertyChanged;
            PropertyChangedEventHandler compare;

	         do
		      {
			      compare = handler;

			      PropertyChangedEventHandler combine = (PropertyChangedEventHandler)
				      Delegate.Combine( compare, value );

            handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(
               ref onPropertyChanged, combine, compare);
            }
         while ( handler != compare );
      }

      remove
      {
         PropertyChangedEventHandler handler = onPropertyChanged;
         PropertyChangedEventHandler compare;
         do
            {
            compare = handler;
			   PropertyChangedEventHandler remove = (PropertyChangedEventHandler)
               Delegate.Remove( compare, value );

            handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(
               ref onPropertyChanged, remove, compare);
            }
         while ( handler != compare );
      }
      }

      /// <summary>
      /// The PropertyChanging event, raised when any object property value
      /// is about to be changed.
      /// </summary>
      [Description("The PropertyChanging event, raised when any object property"
         + " value is about to be changed.")]
      public event PropertyChangedEventHandler PropertyChanging
      {
         // Raised with the same name just before the matching PropertyChanged.
         add
         {
            PropertyChangedEventHandler handler = onPropertyChanging;
            PropertyChangedEventHandler compare;

	         do
		      {
			      compare = handler;

			      PropertyChangedEventHandler combine = (PropertyChangedEventHandler)
				      Delegate.Combine( compare, value );

            handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(
               ref onPropertyChanging, combine, compare);
            }
         while ( handler != compare );
      }

      remove
      {
         PropertyChangedEventHandler handler = onPropertyChanging;
         PropertyChangedEventHandler compare;
         do
            {
            compare = handler;
			   PropertyChangedEventHandler remove = (PropertyChangedEventHandler)
               Delegate.Remove( compare, value );

            handler = Interlocked.CompareExchange<PropertyChangedEventHandler>(
               ref onPropertyChanging, remove, compare);
            }
         while ( handler != compare );
      }
      }

      #endregion // IDictionary Implementation

      #endregion // Public events

      #region Private data members

      /// <summary>
      /// Maps device-name strings to boxed booleans; only devices set explicitly have an entry.
      /// </summary>
      private Hashtable visibility;

      /// <summary>
      /// The answer for every device that has no entry in the table.
      /// </summary>
      private bool defaultVisibility;

      /// <summary>
      /// The deserializing flag for deserialization.
      /// </summary>
      [Description("The deserializing flag for deserialization.")]
      private bool deserializing = false;

      /// <summary>
      /// Backing delegates for the four events. Each is null while nobody is subscribed, which the
      /// Raise helpers check before invoking.
      /// </summary>
      private CollectionChangeEventHandler onCollectionChanged;

      private CollectionChangeEventHandler onCollectionChanging;

      private PropertyChangedEventHandler onPropertyChanged;

      private PropertyChangedEventHandler onPropertyChanging;

      #endregion // Private data members

      #region Public properties

      /// <summary>
      /// The default visibility for the render devices. This value will be used
      /// for any device unless it has its visibility flag explicitly set
      /// by a user.
      /// </summary>
      [Description("The default visibility for the render devices. This value" +
       " will be used for any device unless it has its visibility flag" +
       " explicitly set by a user.")]
      public bool DefaultVisibility
      {
         get
         {
            return defaultVisibility;
         }
         set
         {
            // Assigning the current value raises nothing. Changing it alters the effective
            // visibility of every device without an override, yet only one notice named
            // "DefaultVisibility" is raised, not one per device.
            if (value != this.DefaultVisibility)
            {
               this.RaisePropertyChangingEvent("DefaultVisibility");
               this.defaultVisibility = value;
               this.RaisePropertyChangedEvent("DefaultVisibility");
            }
         }
      }

      /// <summary>
      /// The deserializing flag for the object.
      /// </summary>
      [Description("The deserializing flag for the object.")]
      [Browsable(false)]
      public bool Deserializing
      {
         get
         {
            return this.deserializing;
         }
         set
         {
            // While this is true, all four Raise helpers are silent, so state can be loaded
            // without notifying subscribers; nothing in this class sets it.
            this.deserializing = value;
         }
      }

      public bool this[string renderDeviceName]
      {
         get
         {
            // Falls back to the default when no override exists; for example, with default true
            // and no "Printer" entry, this["Printer"] returns true.
            if (visibility.Contains(renderDeviceName) == true)
            {
               return (bool)visibility[renderDeviceName];
            }
            return defaultVisibility;
         }
         set
         {
            // The name is registered in the shared device list even when the assignment below
            // turns out to change nothing.
            if (RenderingDevices.Devices.Contains(renderDeviceName) == false)
            {
               RenderingDevices.Devices.Add(renderDeviceName);
            }
            // Compares against the effective value. With default true, setting this["Screen"] =
            // true on a device with no entry stores nothing, and the device keeps following the
            // default; only setting false creates an override.
            if (this[renderDeviceName] != value)
            {
               // Chooses the collection action: Add for a new key, Refresh when an existing
               // override flips.
               bool isNew = !visibility.ContainsKey(renderDeviceName);
               DictionaryEntry entry = new DictionaryEntry(renderDeviceName, value);
               this.RaiseCollectionChangingEvent(
                  isNew ? CollectionChangeAction.Add :
                  CollectionChangeAction.Refresh, entry);

               // Property events nest inside the collection events, giving the order
               // CollectionChanging, PropertyChanging, store, PropertyChanged, CollectionChanged.
               this.RaisePropertyChangingEvent(renderDeviceName);
               visibility[renderDeviceName] = value;
               this.RaisePropertyChangedEvent(renderDeviceName);

               this.RaiseCollectionChangedEvent(
                  isNew ? CollectionChangeAction.Add :
                  CollectionChangeAction.Refresh, entry);
            }
         }
      }

      int ICollection.Count
      {
         get
         {
            // Counts explicit overrides, not all known devices.
            return visibility.Count;
         }
      }

      bool ICollection.IsSynchronized
      {
         get
         {
            return visibility.IsSynchronized;
         }
      }

      object ICollection.SyncRoot
      {
         get
         {
            return visibility.SyncRoot;
         }
      }

      bool IDictionary.IsFixedSize
      {
         get
         {
            return visibility.IsFixedSize;
         }
      }

      bool IDictionary.IsReadOnly
      {
         get
         {
            return visibility.IsReadOnly;
         }
      }

      object IDictionary.this[object key]
      {
         get
         {
            // Returns the effective boolean, so a key with no entry yields the default rather than
            // null.
            return this[(string)key];
         }
         set
         {
            this[(string)key] = (bool)value;
         }
      }

      ICollection IDictionary.Keys
      {
         get
         {
            // Hashtable's key collection, which reflects later changes to the table.
            return visibility.Keys;
         }
      }

      ICollection IDictionary.Values
      {
         get
         {
            return visibility.Values;
         }
      }
      #endregion // Public properties
   }
}
