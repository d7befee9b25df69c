using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
    /// <summary>
    /// Cache class for data.
    /// </summary>
    public sealed class Cache : IEnumerable, ICloneable, IInlineSerialization
    {
        /// <summary>
        /// The deserializing flag for deserialization.
        /// </summary>
        [Description("The deserializing flag for deserialization.")]
        private bool deserializing = false;

        /// <summary>
        /// Dictionary containing the serialization flag of objects in the cache.
        /// </summary>
        private Hashtable dictionaryIsSerializable;

        /// <summary>
        /// Dictionary containing values.
        /// </summary>
        private Hashtable dictionaryValue;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Cache()
        {
            this.dictionaryValue = new Hashtable();
            this.dictionaryIsSerializable = new Hashtable();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        private Cache(StructuredDeserializationArchive archive)
        {
            this.dictionaryValue = new Hashtable();
            this.dictionaryIsSerializable = new Hashtable();
        }

        /// <summary>
        /// Add a new entry to the cache.
        /// </summary>
        public void Add(string key, object value, bool isSerializable)
        {
            // Overwrites any existing value for the key; the serializable mark is set or cleared
            // to match the new call.
            dictionaryValue[key] = value;
            if (isSerializable)
                dictionaryIsSerializable[key] = true;
            else
                if (dictionaryIsSerializable.ContainsKey(key))
                    dictionaryIsSerializable.Remove(key);
        }

        /// <summary>
        /// Clear entries from cache.
        /// </summary>
        public void Clear()
        {
            // Collection values have each disposable item disposed, and then the collection itself
            // if it is disposable.
            foreach (DictionaryEntry entry in (IEnumerable)this)
            {
                object obj = entry.Value;
                if (obj is ICollection)
                    foreach (object anobj in (ICollection)obj)
                        if (anobj is IDisposable)
                            ((IDisposable)anobj).Dispose();
                if (obj is IDisposable)
                    ((IDisposable)obj).Dispose();
            }
            this.dictionaryValue.Clear();
            this.dictionaryIsSerializable.Clear();
        }

        /// <summary>
        /// Clone all objects in the cache.
        /// </summary>
        public object Clone()
        {
            Cache cache = new Cache();

            // Shallow copy: both caches share the same value objects, so disposing through one
            // affects the other.
            foreach (DictionaryEntry entry in (IEnumerable)this)
                cache.dictionaryValue[entry.Key] = entry.Value;
            foreach (DictionaryEntry entry in this.dictionaryIsSerializable)
                cache.dictionaryIsSerializable[entry.Key] = true;

            return cache;
        }

        /// <summary>
        /// Returns true if the cache contains an entry with the given key.
        /// </summary>
        public bool Contains(string key)
        {
            return dictionaryValue.Contains(key);
        }

        /// <summary>
        /// Deserializes the object using the given archive.
        /// </summary>
        [Description("Deserializes the object using the given archive.")]
        public void Deserialize(StructuredDeserializationArchive archive)
        {
            int encodedVersion = archive.ReadVersion(1, 0, 0, 1);

            int count = archive.ReadInt32();
            for (int index = 0; index < count; index++)
            {
                string key;
                if (encodedVersion >= DottedVersion.BuildVersion(1, 0, 0, 1))
                    key = archive.ReadHashedString();
                else
                    key = archive.ReadString();

                object value = archive.ReadObject();
                // Add throws if a key is already present, so this expects to fill an empty cache.
                this.dictionaryValue.Add(key, value);
                // Everything read back is marked serializable, so it is written out again on the
                // next Serialize.
                this.dictionaryIsSerializable[key] = true;
            }
        }

        /// <summary>
        /// Returns all entries in the cache.
        /// </summary>
        public StringCollection GetAllEntries()
        {
            StringCollection entries = new StringCollection();

            foreach (DictionaryEntry entry in (IEnumerable)this)
                entries.Add((string)entry.Key);

            return entries;
        }

        /// <summary>
        /// Get the current count of the number of items in the cache.
        /// </summary>
        public int Count
        {
            get { return dictionaryValue.Count; }
        }

        /// <summary>
        /// The deserializing flag for the object.
        /// </summary>
        [Description("The deserializing flag for the object.")]
        [Browsable(false)]
        public bool Deserializing
        {
            get { return this.deserializing; }
            set { this.deserializing = value; }
        }

        /// <summary>
        /// Returns true if the cache contains an entry with the given key that is serializable.
        /// </summary>
        public bool IsSerializable(string key)
        {
            return dictionaryIsSerializable.ContainsKey(key);
        }

        /// <summary>
        /// Gives the entry at the given string index.
        /// </summary>
        public object this[string key]
        {
            get { return dictionaryValue[key]; }
        }

        /// <summary>
        /// Remove the given entry from the cache.
        /// </summary>
        public void Remove(string key)
        {
            Remove(key, false, true);
        }

        /// <summary>
        /// Remove the given entry or a partial entry from the cache.
        /// </summary>
        public void Remove(string key, bool partialOK)
        {
            Remove(key, partialOK, true);
        }

        /// <summary>
        /// Remove the given entry or a partial entry from the cache.
        /// </summary>
        public void Remove(string key, bool partialOK, bool dispose)
        {
            if (partialOK)
            {
                // The keys are copied first because removing entries while enumerating the
                // Hashtable would invalidate the enumerator.
                ArrayList array = new ArrayList(dictionaryValue.Keys);
                foreach (string thiskey in array)
                    if (thiskey.StartsWith(key))
                        Remove(thiskey, false, dispose);
            }
            else
            {
                if (dictionaryValue.Contains(key))
                {
                    if (dispose)
                    {
                        object obj = dictionaryValue[key];
                        if (obj is ICollection)
                            foreach (object anobj in (ICollection)obj)
                                if (anobj is IDisposable)
                                    ((IDisposable)anobj).Dispose();
                        if (obj is IDisposable)
                            ((IDisposable)obj).Dispose();
                    }
                    dictionaryValue.Remove(key);
                }
                // The serializable mark is dropped even when no value exists for the key, keeping
                // the two tables consistent.
                if (dictionaryIsSerializable.Contains(key))
                    dictionaryIsSerializable.Remove(key);
            }
        }

        /// <summary>
        /// Remove the given entry or a partial entry from the cache.
        /// </summary>
        public void Remove(string key, bool partialOK, string keyExclude)
        {
            Remove(key, partialOK, keyExclude, true);
        }

        /// <summary>
        /// Remove the given entry or a partial entry from the cache.
        /// </summary>
        public void Remove(string key, bool partialOK, string keyExclude, bool dispose)
        {
            if (partialOK)
            {
                ArrayList array = new ArrayList(dictionaryValue.Keys);
                foreach (string thiskey in array)
                    if (thiskey.StartsWith(key) && !thiskey.StartsWith(keyExclude))
                        Remove(thiskey, false, dispose);
            }
            else
                if (!key.StartsWith(keyExclude))
                    Remove(key, false, dispose);
        }

        /// <summary>
        /// Serializes the object using the given archive.
        /// </summary>
        [Description("Serializes the object using the given archive.")]
        public void Serialize(StructuredSerializationArchive archive)
        {
            archive.WriteVersion(1, 0, 0, 1);

            // The count written equals the number of marked keys; the loop below writes only
            // marked keys that also have a value, and Deserialize reads exactly this count, so the
            // two tables must stay in step.
            archive.Write(this.dictionaryIsSerializable.Count);
            foreach (DictionaryEntry entry in this.dictionaryValue)
            {
                if (dictionaryIsSerializable.ContainsKey(entry.Key))
                {
                    archive.WriteHashedString((string)entry.Key);
                    archive.WriteObject(entry.Value, true);
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.dictionaryValue.GetEnumerator();
        }
    }
}
