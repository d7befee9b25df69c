using System;
using System.Collections;
using System.IO;

using IxdaLio.Serialization;

namespace IxdaLio.Serialization
{
	/// <summary>String Hash Dictionary class.</summary>
	public sealed class StringHashDictionary : DictionaryBase
	{
		public const string StringDictionaryFilename = "StringDictionary";

		/// <summary>The dirty flag for the dictionary.</summary>
		private bool dirty = false;

		/// <summary>The counter for the last used hash id.</summary>
		private Hashtable hashStringCrossReference;
		
		/// <summary>The counter for the last used hash id.</summary>
		private int lastUsedStringHash = 0;
		
		/// <summary>Constructor.</summary>
		public StringHashDictionary() : base()
		{
			hashStringCrossReference = new Hashtable();
		}
		/// <summary>Constructor.</summary>
		public StringHashDictionary(DocumentFolder folder) : base()
		{
			hashStringCrossReference = new Hashtable();

			DocumentFile file = null;
			try
			{
				file = folder.OpenFile(StringDictionaryFilename);

				BinaryReader reader = new BinaryReader(file.Stream);
				if (reader.ReadInt32() > DottedVersion.BuildVersion(1,0,0,0))
				{
					throw new Exception("Cannot deserialize string hash dictionary, serialized version newer than current version");
				}

				int count = reader.ReadInt32();
				for (int index = 0; index < count; ++index)
				{
					int stringHash = reader.ReadInt32();
					string text = reader.ReadString();

					Dictionary.Add(stringHash, text);
				}
				dirty = false;
			}
			finally
			{
				if (file != null)
				{
					file.Close();
				}
			}
		}
		/// <summary>Adds a string to the dictionary.</summary>
		public int Add(string text)
		{
			int stringHash = FindStringHash(text);
			if (stringHash == -1)
			{
				// Derive the new key
				stringHash = lastUsedStringHash + 1;

				// Insert the item
				Dictionary.Add(stringHash, text);
			}
			return stringHash;
		}
		/// <summary>Determines if a string is in the dictionary.</summary>
		public bool Contains(int stringHash)
		{
			return Dictionary.Contains(stringHash);
		}
		/// <summary>Finds the string hash for the string in the dictionary.</summary>
		public int FindStringHash(string text)
		{
			object resultObject = hashStringCrossReference[text];
			if (resultObject == null)
			{
				return -1;
			}

			return (int)resultObject;
		}
		/// <summary>Handles the ClearComplete event when the dictionary is cleared.</summary>
		protected override void OnClearComplete()
		{
			base.OnClearComplete();

			lastUsedStringHash = 0;
			hashStringCrossReference.Clear();
			dirty = true;
		}
		/// <summary>Handles the InsertComplete event when an item is added/inserted.</summary>
		protected override void OnInsertComplete(object key, object item)
		{
			base.OnInsertComplete(key, item);
			
			// Determine if the key is the largest key yet
			int stringHash = (int)key;

			// Determine if we are at the last item
			if (stringHash > lastUsedStringHash)
			{
				lastUsedStringHash = stringHash;
			}

			// Update the crossreference defaults
			hashStringCrossReference[(string)item] = stringHash;

			// Indicate that the dictionary has been modified
			dirty = true;
		}
		/// <summary>Handles the RemoveComplete event when an item is removed.</summary>
		protected override void OnRemoveComplete(object key, object item)
		{
			base.OnRemoveComplete(key, item);

			// Remove the item from the string hash crossreference defaults
			hashStringCrossReference.Remove((string)item);

			// Indicate that the dictionary has been modified
			dirty = true;
		}
		/// <summary>Handles the SetComplete event when an item is changed.</summary>
		protected override void OnSetComplete(object key, object oldItem, object newItem)
		{
			base.OnSetComplete(key, oldItem, newItem);

			// Mine the string hash key
			int stringHash = (int)key;
			if (stringHash > lastUsedStringHash)
			{
				lastUsedStringHash = stringHash;
			}

			// Update the crossreference defaults
			if (oldItem != null)
			{
				hashStringCrossReference.Remove((string)oldItem);
			}
			hashStringCrossReference[(string)newItem] = stringHash;

			// Indicate that the dictionary has been modified
			dirty = true;
		}
		/// <summary>Removes a string from the dictionary.</summary>
		public void Remove(int stringHash)
		{
			Dictionary.Remove(stringHash);
		}
		public void Serialize(DocumentFolder folder)
		{
			DocumentFile file = null;
			try
			{
				if (folder.ContainsFile(StringDictionaryFilename))
				{
					folder.RemoveFile(StringDictionaryFilename);
				}
				file = folder.CreateFile(StringDictionaryFilename);
				folder.Flush();
				
				// Create the serialization context
				BinaryWriter writer = new BinaryWriter(file.Stream);        
				writer.Write(DottedVersion.BuildVersion(1,0,0,0));
				writer.Write(Count);

				foreach(DictionaryEntry entry in this)
				{
					writer.Write((int)entry.Key);
					writer.Write((string)entry.Value);
				}
				dirty = false;
			}
			finally
			{
				if (file != null)
				{
					file.Close();
				}
			}
		}
		/// <summary>The dirty flag for the dictionary.</summary>
		public bool Dirty
		{
			get {return dirty;}
		}
		/// <summary>The String at a specified name.</summary>
		public string this[int stringHash]
		{
			get	{return (string)Dictionary[stringHash];}
			set	{Dictionary[stringHash] = value;}
		}
	}
}
