/*
 * Maps integer type hashes to TypeHashDescriptors and keeps a reverse Type-to-hash table in step
 * through the DictionaryBase change hooks. It loads from and saves to a "TypeDictionary" file in a
 * DocumentFolder. In that file, each assembly name is stored as a hash in the given
 * StringHashDictionary, and two namespace prefixes are shortened to the markers "$" and "%". New
 * types get the hash after the highest one present, and a dirty flag records changes since the
 * last load or save.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Collections;
using IxdaLio.Utility;

namespace IxdaLio.Serialization
{
	[Description("Type Hash Dictionary class.")]
	public sealed class TypeHashDictionary	:	DictionaryBase
	{
		[Description("The dirty flag for the dictionary.")]
		private	bool	dirty;
		/// <summary>
		/// This reverse map from Type to hash is filled only by the insert and set hooks, and only
		/// when a descriptor's Type resolves.
		/// </summary>
		[Description("The counter for the last used hash id.")]
		private	Hashtable	hashTypeCrossReference;
		[Description("The counter for the last used hash id.")]
		private	int		lastUsedTypeHash;

		public const string TypeDictionaryFilename = "TypeDictionary";

		[Description("Constructor.")]
		public TypeHashDictionary()
		{
			this.hashTypeCrossReference	= new Hashtable();
		}
		[Description("Constructor.")]
		public TypeHashDictionary(DocumentFolder folder, StringHashDictionary stringDictionary)
		{
			// Must exist before loading, because each base.Dictionary.Add below fires
			// OnInsertComplete, which writes into it.
			this.hashTypeCrossReference	= new Hashtable();

			DocumentFile dictionaryFile		= null;

			try
			{
				dictionaryFile			= folder.OpenFile(TypeDictionaryFilename);

				BinaryReader reader		= new BinaryReader(dictionaryFile.Stream);

				int version				= reader.ReadInt32();

				if (version > DottedVersion.BuildVersion(1,0,0,1))
					throw new Exception("Cannot deserialize type hash dictionary, serialized version newer than current version");

				int typeCount			= reader.ReadInt32();

				for (int index = 0; index < typeCount; index++)
				{
					int		hash						= reader.ReadInt32();
					string	assemblyName;
					string  typeName;

					if (version >= DottedVersion.BuildVersion(1,0,0,1))
					{
                        int stringHash = reader.ReadInt32();
                        assemblyName = stringDictionary[stringHash];
                        typeName = reader.ReadString();

                        if (typeName.StartsWith("$")) {
                            typeName = typeName.Replace("$", "IxdaLio.DrariRix.");
                        } else if (typeName.StartsWith("%")) {
                            typeName = typeName.Replace("%", "IxdaLio.");
                        }
					}
					else
					{
						assemblyName			= reader.ReadString();
						typeName                = reader.ReadString();
					}
                    // Entries whose assembly name contains this library name are not added.
                    if (!assemblyName.Contains("DorneNor.MinProcessLibrary")) {
					    base.Dictionary.Add(hash, new TypeHashDescriptor(assemblyName, typeName));
                    }
				}

				// Reset here because the insert hook marked the dictionary dirty for every loaded
				// entry.
				this.dirty						= false;
			}
			finally
			{
				if (dictionaryFile != null)
					dictionaryFile.Close();
			}
		}

		[Description("Adds a type descriptor to the dictionary.")]
		public int Add(Type type)
		{
			int hash = FindTypeHash(type);

			if (hash == -1)
			{
				// Example: with hashes 1, 2 and 5 present, lastUsedTypeHash is 5, so the new type
				// gets 6. Gaps below the highest hash are not filled.
				hash	= this.lastUsedTypeHash + 1;
				base.Dictionary.Add(hash, new TypeHashDescriptor(type));
			}

			return hash;
		}

		[Description("Determines if a type descriptor is in the dictionary.")]
		public bool Contains(int typeHash)
		{
			return base.Dictionary.Contains(typeHash);
		}

		[Description("Finds the type hash for the type in the dictionary.")]
		public int FindTypeHash(Type type)
		{
			object	hash							= this.hashTypeCrossReference[type];

			if (hash == null)
				return -1;

			return (int)hash;
		}

		[Description("Handles the ClearComplete event when the dictionary is cleared.")]
		protected override void OnClearComplete()
		{
			base.OnClearComplete();
			this.lastUsedTypeHash				= 0;
			this.hashTypeCrossReference.Clear();
			this.dirty							= true;
		}

		[Description("Handles the InsertComplete event when an item is added/inserted.")]
		protected override void OnInsertComplete(object key, object item)
		{
			base.OnInsertComplete(key, item);
			int		hash							= (int) key;

			if (hash > this.lastUsedTypeHash)
				this.lastUsedTypeHash			= hash;
			try
			{
				// Reading Type loads the assembly. If that throws, the entry stays reachable by
				// hash but not by type, and dirty is left unchanged.
				this.hashTypeCrossReference[((TypeHashDescriptor) item).Type]	= hash;
				this.dirty					= true;
			}
			catch 
			{
			}
		}

		[Description("Handles the RemoveComplete event when an item is removed.")]
		protected override void OnRemoveComplete(object key, object item)
		{
			base.OnRemoveComplete(key, item);
			this.hashTypeCrossReference.Remove(((TypeHashDescriptor) item).Type);
			this.dirty								= true;
		}

		[Description("Handles the SetComplete event when an item is changed.")]
		protected override void OnSetComplete(object key, object oldItem, object newItem)
		{
			base.OnSetComplete(key, oldItem, newItem);
			int		hash							= (int) key;

			if (hash > this.lastUsedTypeHash)
				this.lastUsedTypeHash			= hash;

			// The old descriptor's Type is dropped before the new one is mapped, so the reverse
			// table holds only current entries.
			if (oldItem != null)
				this.hashTypeCrossReference.Remove(((TypeHashDescriptor) oldItem).Type);
			this.hashTypeCrossReference[((TypeHashDescriptor) newItem).Type]	= hash;
			this.dirty							= true;
		}

		[Description("Removes a type descriptor from the dictionary.")]
		public void Remove(int typeHash)
		{
			base.Dictionary.Remove(typeHash);
		}

		public void Serialize(DocumentFolder folder, StringHashDictionary stringDictionary)
		{
			DocumentFile dictionaryFile	= null;

			try
			{
				// The old file is removed and a fresh one created, so no bytes from an earlier,
				// longer file remain.
				if (folder.ContainsFile(TypeDictionaryFilename))
				{
					folder.RemoveFile(TypeDictionaryFilename);
				}
				dictionaryFile	= folder.CreateFile(TypeDictionaryFilename);
				folder.Flush();

				BinaryWriter writer	= new BinaryWriter(dictionaryFile.Stream);

				writer.Write(DottedVersion.BuildVersion(1,0,0,1));
				writer.Write(this.Count);

				foreach (DictionaryEntry entry in this)
				{
					writer.Write((int)entry.Key);

					string assemblyName = (entry.Value as TypeHashDescriptor).AssemblyName;
					// This call adds assembly names to the string dictionary, so that dictionary
					// must be saved afterwards for these hashes to resolve on load.
					int hash = stringDictionary.Add(assemblyName);
					writer.Write(hash);

                    string typeName = (entry.Value as TypeHashDescriptor).TypeName;
                    // The longer prefix is tested first because it also starts with the shorter
                    // one. For example, "IxdaLio.Foo.Bar" is written as "%Foo.Bar".
                    if (typeName.StartsWith("IxdaLio.DrariRix.")) {
                        typeName = typeName.Replace("IxdaLio.DrariRix.", "$");
                    } else if (typeName.StartsWith("IxdaLio.")) {
                        typeName = typeName.Replace("IxdaLio.", "%");
                    }
					writer.Write(typeName);
				}
				this.dirty						= false;
			}
			finally
			{
				if (dictionaryFile != null)
					dictionaryFile.Close();
			}
		}


		[Description("The dirty flag for the dictionary.")]
		public bool Dirty
		{
			get
			{
				return this.dirty;
			}
		}

		[Description("The TypeHashDescriptor at a specified name.")]
		public TypeHashDescriptor this[int typeHash]
		{
			get { return base.Dictionary[typeHash] as TypeHashDescriptor; }
			set { base.Dictionary[typeHash] = value; }
		}
	}
}
