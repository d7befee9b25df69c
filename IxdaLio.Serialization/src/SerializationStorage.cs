/*
 * Reads and writes object graphs in a DocumentStorage, where each value written into a caller's
 * stream starts with a one-byte SerializationMethod tag. Structured objects get a folder named by
 * their GUID that holds an "Info" file, and reference objects get a single file named by their
 * GUID; for both, the stream itself holds only the tag and the 16-byte GUID. Inline objects are
 * written straight into the caller's stream. Every object body starts with a 32-bit type hash from
 * the TypeHashDictionary. A per-folder ReferencedObjectTable maps GUIDs to live objects, so an
 * object is read or written once per folder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Security.Policy;
using System.Security;
using System.Runtime.InteropServices;

using IxdaLio.Utility;

namespace IxdaLio.Serialization
{
    /// <summary>
    /// Serialization Storage class.
    /// </summary>
    [Description("Serialization Storage class.")]
    public sealed class SerializationStorage
    {
        #region Member Variables

        /// <summary>
        /// The string dictionary for the serialization.
        /// </summary>
        [Description("The string dictionary for the serialization.")]
        private StringHashDictionary stringDictionary;

        /// <summary>
        /// The type dictionary for the serialization.
        /// </summary>
        [Description("The type dictionary for the serialization.")]
        private TypeHashDictionary typeDictionary;

        /// <summary>
        /// The document storage for the serialization.
        /// </summary>
        [Description("The document storage for the serialization.")]
        private DocumentStorage storage;

        /// <summary>
        /// The root folder for the document storage.
        /// </summary>
        [Description("The root folder for the document storage.")]
        private DocumentFolder rootFolder;

        /// <summary>
        /// The referenced object tables for the serialization.
        /// </summary>
        [Description("The referenced object tables for the serialization.")]
        private Hashtable objectTables = new Hashtable();

        /// <summary>
        /// The collection of private assembly locations for deserialization.
        /// </summary>
        [Description("The collection of private assembly locations for deserialization.")]
        private StringCollection privateAssemblyLocations = new StringCollection();

        /// <summary>
        /// The service provider for the serialization storage.
        /// </summary>
        [Description("The service provider for the serialization storage.")]
        private ISerializationServiceProvider serviceProvider = null;

        /// <summary>
        /// The last change serialization handler for the serialization.
        /// </summary>
        [Description("The last change serialization handler for the serialization.")]
        private ISerializationLastChance lastChanceHandler = null;

        /// <summary>
        /// Internal counter which keeps the number of objects that are being serialized into this storage.
        /// </summary>
        [Description("Internal counter which keeps the number of objects that are being serialized into this storage.")]
        private int serializingCounter = 0;

        /// <summary>
        /// The override object folder for object serialization.
        /// </summary>
        [Description("The override object folder for object serialization.")]
        private DocumentFolder objectFolder = null;

        /// <summary>
        /// The force-serialization flag for object serialization.
        /// </summary>
        [Description("The force-serialization flag for object serialization.")]
        private bool forceSerialization = false;

        #endregion

        #region Events

        /// <summary>
        /// The DocumentLoaded event.
        /// </summary>
        [Description("The DocumentLoaded event.")]
        public event DocumentLoadedEventHandler DocumentLoaded = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        public SerializationStorage(DocumentStorage storage)
        {
            this.storage = storage;

            // The root folder is fetched once and cached. It holds both dictionary files, and
            // ObjectFolder returns it while no override folder is set.
            this.rootFolder = this.storage.GetRootFolder();
            // The string dictionary is set up before the type dictionary because loading a saved
            // type dictionary takes the string dictionary as an argument. When a dictionary file
            // is missing, the document is treated as new and an empty dictionary is created
            // instead.
            if (this.RootFolder.ContainsFile(StringHashDictionary.StringDictionaryFilename))
            {
                this.stringDictionary = new StringHashDictionary(this.RootFolder);
            }
            else
            {
                this.stringDictionary = new StringHashDictionary();
            }

            if (this.RootFolder.ContainsFile(TypeHashDictionary.TypeDictionaryFilename))
            {
                // Passes the string dictionary that was just set up, whichever branch above
                // created it.
                this.typeDictionary = new TypeHashDictionary(this.RootFolder, this.stringDictionary);
            }
            else
            {
                this.typeDictionary = new TypeHashDictionary();
            }
        }

        #endregion

        #region Operation

        /// <summary>
        /// Clears the reference object table for a given path.
        /// </summary>
        [Description("Clears the reference object table for a given path.")]
        public void ClearReferenceObjectTable(string path)
        {
            // Dropping the table for a path forgets every GUID-to-object mapping for that folder.
            // Later GetObject calls there read from storage again, and later SaveStructuredObject
            // or SaveReferenceObject calls write object bodies again instead of skipping them. An
            // unknown path is ignored.
            if (this.objectTables.ContainsKey(path))
            {
                this.objectTables.Remove(path);
            }
        }

        #endregion

        #region Deserialization

        /// <summary>
        /// Deserializes an inline object from the given stream.
        /// </summary>
        [Description("Deserializes an inline object from the given stream.")]
        private object DeserializeInlineObject(object precreatedObject, Stream stream)
        {
            // The stream is positioned just past the Inline tag byte, which the LoadInlineObject
            // overloads have already read and checked.
            BinaryReader reader = new BinaryReader(stream);
            int hash = reader.ReadInt32();
            // A hash of zero is what SerializeInlineObject writes for a null instance, so it
            // decodes back to null with nothing more read from the stream.
            if (hash == 0)
            {
                return null;
            }

            // Any other hash must have been recorded in the type dictionary when the object was
            // written, so a hash taken from a different document fails here.
            if (this.TypeDictionary.Contains(hash) == false)
            {
                throw new Exception("Serialized type hash not found in the type dictionary during deserialization");
            }

            Type type = null;
            // The Type lookup sits between PushLocations and PopLocations so the assembly loader
            // can search PrivateAssemblyLocations while the type is resolved. The finally keeps
            // the push and pop paired even if resolving the type throws.
            AssemblyLoader.PushLocations(this.PrivateAssemblyLocations);
            try
            {
                type = this.TypeDictionary[hash].Type;
            }
            finally
            {
                AssemblyLoader.PopLocations();
            }

            // Inline data has no document file of its own, so the context gets null where the
            // structured path passes its Info file.
            StructuredDeserializationContext context = new StructuredDeserializationContext(this, null,
                                                                                            this.TypeDictionary,
                                                                                            this.StringDictionary,
                                                                                            SerializationMethod.Inline);
            StructuredDeserializationArchive archive = new StructuredDeserializationArchive(stream, context);

            // Every type read this way must declare its own constructor taking a
            // StructuredDeserializationArchive. Because of DeclaredOnly, a constructor on a base
            // class does not count, and NonPublic lets the constructor be private or protected.
            ConstructorInfo cInfo = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic |
                                                        BindingFlags.Instance | BindingFlags.DeclaredOnly, null,
                                                        new Type[] { typeof(StructuredDeserializationArchive) },
                                                        null);
            if (cInfo == null)
            {
                throw new Exception("Type " + type.ToString() + " is missing the inline deserialization constructor");
            }

            object o = null;
            // With no precreated object, invoking the constructor creates a new instance. With
            // one, ConstructorInfo.Invoke(object, object[]) runs the constructor again on the
            // existing instance, so the caller keeps its own reference and that object is filled
            // from the archive.
            if (precreatedObject == null)
            {
                o = cInfo.Invoke(new object[] { archive });
            }
            else
            {
                cInfo.Invoke(precreatedObject, new object[] { archive });
                o = precreatedObject;
            }

            (o as IInlineSerialization).Deserializing = true;
            (o as IInlineSerialization).Deserialize(archive);
            (o as IInlineSerialization).Deserializing = false;

            // By this point the constructor and then Deserialize have both read from the same
            // archive in turn, with Deserializing set to true only while Deserialize ran.
            return o;
        }

        /// <summary>
        /// Deserializes an object from the serialized data.
        /// </summary>
        [Description("Deserializes an object from the serialized data.")]
        private object DeserializeObject(object precreatedObject, Guid objectId, int parts, SerializationMethod serializationMethod)
        {
            // A structured object lives in a folder named by its GUID, with its data in an Info
            // file. A reference object is a single file named by its GUID. Which of the two exists
            // in ObjectFolder decides how the object is read.
            DocumentFolder objectFolder = null;
            DocumentFile infoFile = null;

            try
            {
                bool objectFolderExists = true;
                if (this.ObjectFolder.ContainsFolder(objectId.ToString()))
                {
                    objectFolder = this.ObjectFolder.OpenFolder(objectId.ToString());
                    infoFile = objectFolder.OpenFile("Info");
                }
                else if (this.ObjectFolder.ContainsFile(objectId.ToString()))
                {
                    infoFile = this.ObjectFolder.OpenFile(objectId.ToString());
                    objectFolderExists = false;
                }
                else
                {
                    // An unknown GUID means the object was never saved into the current
                    // ObjectFolder. If ObjectFolder has been changed since saving, this is a
                    // different folder from the one used then.
                    throw new Exception("Object with the given object ID was not serialized in the serialized data");
                }

                // A folder entry may only be read as Structured. A file entry requested as
                // anything other than Reference gets past this check but throws in the final else
                // below.
                if ((objectFolderExists == true) && (serializationMethod != SerializationMethod.Structured))
                {
                    throw new Exception("Object with the given object ID was serialized using Structured method but it is attempted to be deserialized using " + serializationMethod.ToString() + " method.");
                }

                // The first four bytes of every stored object body are the type hash that
                // TypeDictionary.Add returned when the object was saved.
                BinaryReader reader = new BinaryReader(infoFile.Stream);
                int hash = reader.ReadInt32();

                if (this.TypeDictionary.Contains(hash) == false)
                {
                    throw new Exception("Serialized type hash not found in the type dictionary during deserialization");
                }

                // These two names are used only to build the error messages further down. They are
                // passed through TypeMappingHelper so the messages show the mapped names.
                string assemblyName = this.TypeDictionary[hash].AssemblyName;
                string typeName = this.TypeDictionary[hash].TypeName;

                // Assembly references may have changed between the time of serialization and the time of
                // deserialization, so the names are mapped to the references that exist now.
                assemblyName = TypeMappingHelper.MapAssemblyFromDundasToBravotor(assemblyName);
                typeName = TypeMappingHelper.MapTypeFromDundasToBravotor(typeName);

                Type type = null;
                // Same assembly-location bracketing as in DeserializeInlineObject, so the loader
                // can search PrivateAssemblyLocations while the stored type is resolved.
                AssemblyLoader.PushLocations(this.PrivateAssemblyLocations);
                try
                {
                    type = this.TypeDictionary[hash].Type;
                }
                finally
                {
                    AssemblyLoader.PopLocations();
                }

                // Unlike the inline path, the context here carries the opened Info file and the
                // method the caller asked for.
                StructuredDeserializationContext context = new StructuredDeserializationContext(this, infoFile, 
                                                                                                this.TypeDictionary, 
                                                                                                this.StringDictionary,
                                                                                                serializationMethod);
                // The archive reads on from the Info file's current position, which is just past
                // the type hash.
                StructuredDeserializationArchive archive = new StructuredDeserializationArchive(infoFile.Stream, context);

                // The same declared-constructor rule as for inline objects applies to structured
                // and reference types.
                ConstructorInfo cInfo = type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic |
                                                            BindingFlags.Instance | BindingFlags.DeclaredOnly, null,
                                                            new Type[] { typeof(StructuredDeserializationArchive) },
                                                            null);
                if (cInfo == null)
                {
                    throw new Exception("Type " + type.ToString() + " is missing the deserialization constructor");
                }

                object o = null;
                // A precreated object is filled in place by re-running its archive constructor;
                // otherwise a new instance is created.
                if (precreatedObject == null)
                {
                    o = cInfo.Invoke(new object[] { archive });
                }
                else
                {
                    cInfo.Invoke(precreatedObject, new object[] { archive });
                    o = precreatedObject;
                }

                // Store the object identifier in the reference object table
                if (this.objectTables.ContainsKey(this.ObjectFolder.Path) == false)
                {
                    // The object is recorded in the current folder's table before Deserialize
                    // runs. A reference back to this GUID met while its own data is still being
                    // read is then answered by GetObject from the table, instead of reading the
                    // same object again.
                    this.objectTables.Add(this.ObjectFolder.Path, new ReferencedObjectTable());                
                }
                (this.objectTables[this.ObjectFolder.Path] as ReferencedObjectTable).AddObject(objectId, o);

                // Worked example for parts: a caller asking for parts 1 while the object's
                // PartsToLoad is 4 deserializes with 5, the union of both bit sets.
                if ((objectFolderExists == true) && (serializationMethod == SerializationMethod.Structured))
                {
                    if ((o is IStructuredSerialization) == false)
                    {
                        throw new Exception("There was an error during deserialization, the serialization method changed during object deserialization.\r\n\r\nLikely there was a missing assembly:\r\n\r\nAssembly:\r\n" + assemblyName + "\r\n\r\nType Name:\r\n" + typeName);
                    }

                    // Deserialize the parts that were requested
                    parts |= (o as IStructuredSerialization).PartsToLoad;

                    (o as IStructuredSerialization).Deserializing = true;
                    (o as IStructuredSerialization).Deserialize(archive, parts);
                    (o as IStructuredSerialization).Deserializing = false;
                }
                else if (serializationMethod == SerializationMethod.Reference)
                {
                    // Reference objects have no parts, so the parts argument is not used on this
                    // branch.
                    if ((o is IReferenceSerialization) == false)
                    {
                        throw new Exception("There was an error during deserialization, the serialization method changed during object deserialization.\r\n\r\nLikely there was a missing assembly:\r\n\r\nAssembly:\r\n" + assemblyName + "\r\n\r\nType Name:\r\n" + typeName);
                    }

                    (o as IReferenceSerialization).Deserializing = true;
                    (o as IReferenceSerialization).Deserialize(archive);
                    (o as IReferenceSerialization).Deserializing = false;
                }
                else
                {
                    // Reached for Inline, NullObject and LastChance requests, and for a file entry
                    // requested as Structured.
                    throw new Exception("Objects serialized with " + serializationMethod.ToString() + " method cannot be deserialized using DeserializeObject.");
                }

                // The object stays in the table after this returns. In this class only
                // ClearReferenceObjectTable removes table entries.
                return o;
            }
            finally
            {
                // Both handles are closed even when a check above throws: the Info file first,
                // then its folder, the reverse of the order they were opened.
                if (infoFile != null)
                {
                    infoFile.Close();
                }
                if (objectFolder != null)
                {
                    objectFolder.Close();
                } 
            }
        }

        /// <summary>
        /// Deserializes an object from the serialized data.
        /// </summary>
        [Description("Deserializes an object from the serialized data.")]
        private void DeserializeObjectParts(object instance, int parts)
        {
            // Callers come through LoadObjectParts, which has already checked that the instance
            // implements IStructuredSerialization and is in the table.
            IStructuredSerialization structuredObject = instance as IStructuredSerialization;

            DocumentFolder objectFolder = null;
            DocumentFile infoFile = null;

            try
            {
                // Only structured objects have parts, so only the folder form is accepted here.
                // The object's own ObjectId selects the folder.
                if (this.ObjectFolder.ContainsFolder(structuredObject.ObjectId.ToString()) == false)
                {
                    throw new Exception("Object with the given object ID was not serialized in the serialized data");
                }

                objectFolder = this.ObjectFolder.OpenFolder(structuredObject.ObjectId.ToString());

                infoFile = objectFolder.OpenFile("Info");
                BinaryReader reader = new BinaryReader(infoFile.Stream);
                int hash = reader.ReadInt32();

                if (this.TypeDictionary.Contains(hash) == false)
                {
                    throw new Exception("Serialized type hash not found in the type dictionary during deserialization");
                }

                // The type must match exactly, so an instance of a subclass of the stored type is
                // rejected.
                if (instance.GetType() != this.TypeDictionary[hash].Type)
                {
                    throw new Exception("Serialized type hash mismatch in the type dictionary during deserialization");
                }

                // No constructor runs here. The existing instance reads only the requested parts
                // from its Info file, and parts is passed as given, without being merged with
                // PartsToLoad.
                StructuredDeserializationContext context = new StructuredDeserializationContext(this, infoFile, this.TypeDictionary, 
                                                                                                this.StringDictionary, SerializationMethod.Structured);
                StructuredDeserializationArchive archive = new StructuredDeserializationArchive(infoFile.Stream, context);
                structuredObject.Deserializing = true;
                structuredObject.Deserialize(archive, parts);
                structuredObject.Deserializing = false;
            }
            finally
            {
                // Closed in the reverse order of opening, even if reading throws.
                if (infoFile != null)
                {
                    infoFile.Close();
                }
                if (objectFolder != null)
                {
                    objectFolder.Close();
                }
            }
        }

        /// <summary>
        /// Gets an object from the ROT or the serialized data.
        /// </summary>
        [Description("Gets an object from the ROT or the serialized data.")]
        public object GetObject(Guid objectId, SerializationMethod serializationMethod)
        {
            // Looks up the table for the current ObjectFolder path, creating an empty one the
            // first time that folder is used.
            object retVal = null;

            if (this.objectTables.ContainsKey(this.ObjectFolder.Path) == false)
            {
                this.objectTables.Add(this.ObjectFolder.Path, new ReferencedObjectTable());
            }

            ReferencedObjectTable referencedObjectTable = this.objectTables[this.ObjectFolder.Path] as ReferencedObjectTable;
            // An entry found in the table is returned as is, so the second and later references to
            // one GUID in a folder yield the same instance.
            if (referencedObjectTable.ContainsObject(objectId) == true)
            {
                retVal = referencedObjectTable.GetObject(objectId);
            }

            // A missing entry, or one holding null, falls through to a full read from storage with
            // parts 1 and no precreated object.
            if (retVal == null)
            {
                retVal = this.DeserializeObject(null, objectId, 1, serializationMethod);
            }
            return retVal;
        }

        /// <summary>
        /// Deserializes an inline object from the serialized data.
        /// </summary>
        [Description("Deserializes an inline object from the serialized data.")]
        public object LoadInlineObject(Stream stream)
        {
            // Reads and checks the tag itself, so the stream must be positioned at the tag byte.
            // LoadObject seeks back one byte before calling it for that reason.
            BinaryReader reader = new BinaryReader(stream);

            byte serializationMethod = reader.ReadByte();
            if ((SerializationMethod)serializationMethod != SerializationMethod.Inline)
            {
                throw new Exception("Object was not serialized as an inline object");
            }

            return this.DeserializeInlineObject(null, stream);
        }

        /// <summary>
        /// Deserializes an inline object from the serialized data.
        /// </summary>
        [Description("Deserializes an inline object from the serialized data.")]
        public object LoadInlineObject(object precreatedObject, Stream stream)
        {
            // Same as the overload above, except that the data is read into precreatedObject by
            // re-running its archive constructor.
            BinaryReader reader = new BinaryReader(stream);

            byte serializationMethod = reader.ReadByte();
            if ((SerializationMethod)serializationMethod != SerializationMethod.Inline)
            {
                throw new Exception("Object was not serialized as an inline object");
            }

            return this.DeserializeInlineObject(precreatedObject, stream);
        }

        /// <summary>
        /// Saves an object to the given stream.
        /// </summary>
        [Description("Saves an object to the given stream.")]
        public object LoadObject(Stream stream)
        {
            // Reads the tag to choose a loader, then seeks back one byte because each loader reads
            // and checks the tag again. The stream therefore has to support seeking.
            BinaryReader reader = new BinaryReader(stream);

            byte serializationMethod = reader.ReadByte();
            switch ((SerializationMethod)serializationMethod)
            {
                // A NullObject tag is the whole record, as written by SaveNullObject, so nothing
                // more is read.
                case SerializationMethod.NullObject:
                {
                    return null;
                }
                case SerializationMethod.Structured:
                {
                    stream.Seek(-1, SeekOrigin.Current);
                    return this.LoadStructuredObject(stream);
                }
                case SerializationMethod.Reference:
                {
                    stream.Seek(-1, SeekOrigin.Current);
                    return this.LoadReferenceObject(stream);
                }
                case SerializationMethod.Inline:
                {
                    stream.Seek(-1, SeekOrigin.Current);
                    return this.LoadInlineObject(stream);
                }
                // LastChance records come from SaveObject's fallback for objects that have no
                // serialization interface. The handler receives the stream positioned at the tag,
                // plus the tag value, and reads the rest itself.
                case SerializationMethod.LastChance:
                {
                    if (this.LastChanceHandler == null)
                    {
                        throw new Exception("Loading last change value without last change handler");
                    }

                    // Seek back the identifier of the serialization method and push it for the last chance object
                    stream.Seek(-1, SeekOrigin.Current);

                    // Unlike every other path in this class, the archive is given no context here.
                    StructuredDeserializationArchive archive = new StructuredDeserializationArchive(stream, null);
                    return LastChanceHandler.LoadObject(archive, (byte)SerializationMethod.LastChance);
                }
                default:
                {
                    // Any tag byte that is not one of the handled SerializationMethod values ends
                    // up here, including when the stream is not positioned at the start of a
                    // record.
                    throw new Exception("Unhandled serialization method in serialized data");
                }
            }
        }

        /// <summary>
        /// Saves an object to the given stream.
        /// </summary>
        [Description("Saves an object to the given stream.")]
        public object LoadObject(object precreatedObject, Stream stream)
        {
            // Same dispatch as LoadObject(Stream), passing precreatedObject on. This overload has
            // no LastChance case, so such a record reaches default and throws.
            BinaryReader reader = new BinaryReader(stream);

            byte serializationMethod = reader.ReadByte();
            switch ((SerializationMethod)serializationMethod)
            {
                case SerializationMethod.NullObject:
                {
                    return null;
                }
                case SerializationMethod.Structured:
                {
                    stream.Seek(-1, SeekOrigin.Current);
                    return this.LoadStructuredObject(precreatedObject, stream);
                }
                case SerializationMethod.Reference:
                {
                    stream.Seek(-1, SeekOrigin.Current);
                    return this.LoadReferenceObject(precreatedObject, stream);
                }
                case SerializationMethod.Inline:
                {
                    stream.Seek(-1, SeekOrigin.Current);
                    return this.LoadInlineObject(precreatedObject, stream);
                }
                default:
                {
                    throw new Exception("Unhandled serialization method in serialized data");
                }
            }
        }

        /// <summary>
        /// Loads the requested parts for an object from the serialized data.
        /// </summary>
        [Description("Loads the requested parts for an object from the serialized data.")]
        public void LoadObjectParts(object instance, int parts)
        {
            // Parts can be loaded only for structured objects that were already loaded or saved in
            // the current ObjectFolder, because the table check below requires the GUID to be in
            // that folder's table.
            if ((instance is IStructuredSerialization) == false)
            {
                throw new Exception("Tried to load an object that does not support structured serialization");
            }

            // A missing table is created empty, which makes the following check throw.
            if (this.objectTables.ContainsKey(this.ObjectFolder.Path) == false)
            {
                this.objectTables.Add(this.ObjectFolder.Path, new ReferencedObjectTable());
            }

            ReferencedObjectTable referencedObjectTable = this.objectTables[this.ObjectFolder.Path] as ReferencedObjectTable;
            if ((referencedObjectTable.ContainsObject((instance as IStructuredSerialization).ObjectId) == false))
            {
                throw new Exception("Tried to load an object that is not in the running object table");
            }

            this.DeserializeObjectParts(instance, parts);
        }

        /// <summary>
        /// Deserializes a reference object from the serialized data.
        /// </summary>
        [Description("Deserializes a reference object from the serialized data.")]
        public object LoadReferenceObject(Stream stream)
        {
            // The record layout is the Reference tag byte followed by the 16-byte GUID written by
            // SaveReferenceObject.
            BinaryReader reader = new BinaryReader(stream);

            byte serializationMethod = reader.ReadByte();
            if ((SerializationMethod)serializationMethod != SerializationMethod.Reference)
            {
                throw new Exception("Object was not serialized as a reference object");
            }

            Guid objectId = ReadGuid(reader);
            // An empty GUID decodes to null without touching storage.
            if (objectId == Guid.Empty)
            {
                return null;
            }

            // Goes through GetObject, so a GUID already seen in this folder returns the same
            // instance.
            return this.GetObject(objectId, SerializationMethod.Reference);
        }

        /// <summary>
        /// Deserializes a reference object from the serialized data.
        /// </summary>
        [Description("Deserializes a reference object from the serialized data.")]
        public object LoadReferenceObject(object precreatedObject, Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);

            byte serializationMethod = reader.ReadByte();
            if ((SerializationMethod)serializationMethod != SerializationMethod.Reference)
            {
                throw new Exception("Object was not serialized as a reference object");
            }

            Guid objectId = ReadGuid(reader);
            if (objectId == Guid.Empty)
            {
                return null;
            }

            // Unlike the overload without precreatedObject, the table is not consulted. The data
            // is always read from storage into the given instance, which is then recorded in the
            // table.
            return this.DeserializeObject(precreatedObject, objectId, 1, SerializationMethod.Reference);
        }

        /// <summary>
        /// Deserializes a structured object from the serialized data.
        /// </summary>
        [Description("Deserializes a structured object from the serialized data.")]
        public object LoadStructuredObject(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);

            byte serializationMethod = reader.ReadByte();
            if ((SerializationMethod)serializationMethod != SerializationMethod.Structured)
            {
                throw new Exception("Object was not serialized as a structured object");
            }

            // Same layout as a reference record, but with the Structured tag, written by
            // SaveStructuredObject.
            Guid objectId = ReadGuid(reader);
            if (objectId == Guid.Empty)
            {
                return null;
            }

            // GetObject reads with parts 1, so only bit 1 plus the object's PartsToLoad is loaded
            // at first. Other parts can be loaded later with LoadObjectParts.
            return this.GetObject(objectId, SerializationMethod.Structured);
        }

        /// <summary>
        /// Deserializes a structured object from the serialized data.
        /// </summary>
        [Description("Deserializes a structured object from the serialized data.")]
        public object LoadStructuredObject(object precreatedObject, Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);

            byte serializationMethod = reader.ReadByte();
            if ((SerializationMethod)serializationMethod != SerializationMethod.Structured)
            {
                throw new Exception("Object was not serialized as a structured object");
            }

            Guid objectId = ReadGuid(reader);
            if (objectId == Guid.Empty)
            {
                return null;
            }

            // Bypasses the table like the reference overload above, reading parts 1 plus
            // PartsToLoad into the given instance.
            return this.DeserializeObject(precreatedObject, objectId, 1, SerializationMethod.Structured);
        }

        /// <summary>
        /// Raises the DocumentLoaded event for the given document.
        /// </summary>
        [Description("Raises the DocumentLoaded event for the given document.")]
        public void RaiseDocumentLoaded(object document)
        {
            DocumentLoadedEventArgs e = new DocumentLoadedEventArgs(document);

            if (this.DocumentLoaded != null)
            {
                // Handlers receive this storage as the sender and the document inside
                // DocumentLoadedEventArgs.
                this.DocumentLoaded(this, e);
            }
        }

        /// <summary>
        /// Reads a GUID to the given reader.
        /// </summary>
        [Description("Reads a GUID to the given reader.")]
        static private Guid ReadGuid(BinaryReader reader)
        {
            // Reads the 16 bytes that WriteGuid writes with Guid.ToByteArray. The Guid(byte[])
            // constructor uses the same byte order, so the value round-trips.
            byte[] buffer = new byte[16];
            reader.Read(buffer, 0, 16);
            return new Guid(buffer);
        }

        #endregion

        #region Serialization

        /// <summary>
        /// Serializes an inline object to the serialized data.
        /// </summary>
        [Description("Serializes an inline object to the serialized data.")]
        public void SaveInlineObject(Stream stream, IInlineSerialization instance)
        {
            // Unlike the private SerializeInlineObject, this public entry point refuses null. A
            // null value has to be saved with SaveNullObject, which SaveObject does.
            if (instance == null)
            {
                // Null pointer
                throw new ArgumentNullException("instance");
            }

            // The Inline tag comes first. The type hash and body follow directly in the same
            // stream.
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write((byte)SerializationMethod.Inline);

            this.SerializeInlineObject(stream, instance);
        }

        /// <summary>
        /// Saves a null object to the given stream.
        /// </summary>
        public void SaveNullObject(Stream stream)
        {
            BinaryWriter writer = new BinaryWriter(stream);
            // A null record is the single NullObject tag byte.
            writer.Write((byte)SerializationMethod.NullObject);
        }

        /// <summary>
        /// Saves an object to the given stream.
        /// </summary>
        [Description("Saves an object to the given stream.")]
        public void SaveObject(Stream stream, object instance)
        {
            // With allowDotNetSerialization false, an object that has none of the serialization
            // interfaces throws instead of going to the last-chance handler.
            this.SaveObject(stream, instance, false);
        }

        /// <summary>
        /// Saves an object to the given stream.
        /// </summary>
        [Description("Saves an object to the given stream.")]
        public void SaveObject(Stream stream, object instance, SerializationMethod serializationMethod)
        {
            this.SaveObject(stream, instance, false);
        }

        /// <summary>
        /// Saves an object to the given stream.
        /// </summary>
        [Description("Saves an object to the given stream.")]
        public void SaveObject(Stream stream, object instance, bool allowDotNetSerialization)
        {
            // The counter tracks nesting. Objects saved from inside another object's Serialize
            // call re-enter SaveObject and raise it further, and only the outermost call brings it
            // back to zero.
            this.serializingCounter++;

            // The interface checks run in order, so a type implementing both
            // IStructuredSerialization and IReferenceSerialization is saved as structured.
            if (instance == null)
            {
                this.SaveNullObject(stream);
            }
            else if (instance is IStructuredSerialization)
            {
                this.SaveStructuredObject(stream, instance as IStructuredSerialization);
            }
            else if (instance is IReferenceSerialization)
            {
                this.SaveReferenceObject(stream, instance as IReferenceSerialization);
            }
            else if (instance is IInlineSerialization)
            {
                this.SaveInlineObject(stream, instance as IInlineSerialization);
            }
            else 
            {
                // Objects with no serialization interface are accepted only when the caller passes
                // true.
                if (allowDotNetSerialization == false)
                {
                    throw new Exception("Cannot save object of type " + instance.GetType().ToString() + " without a serialization interface");
                }

                if (LastChanceHandler != null)
                {
                    // The handler gets an archive over the caller's stream with no context, plus
                    // the LastChance tag. LoadObject later dispatches that tag back to the
                    // handler's LoadObject.
                    StructuredSerializationArchive archive = new StructuredSerializationArchive(stream, null);

                    LastChanceHandler.SaveObject(archive, (byte)SerializationMethod.LastChance, instance);
                }
            }

            this.serializingCounter--;
            // Dictionaries are written to the root folder once per outermost save, not after each
            // nested object. Example: saving A, whose Serialize saves B, raises the counter to 2.
            // B's return takes it to 1 and writes nothing; A's return takes it to 0 and writes
            // both dictionaries if dirty.
            if (this.serializingCounter == 0)
            {
                // The type dictionary is written first and is handed the string dictionary. The
                // string dictionary's Dirty flag is checked only after that, so a change made to
                // it during that step is still written.
                if (this.TypeDictionary.Dirty == true)
                {
                    this.TypeDictionary.Serialize(this.RootFolder, this.StringDictionary);
                }
                if (this.StringDictionary.Dirty == true)
                {
                    this.StringDictionary.Serialize(this.RootFolder);
                }
            }
        }

        /// <summary>
        /// Serializes a reference object to the serialized data.
        /// </summary>
        [Description("Serializes a reference object to the serialized data.")]
        public void SaveReferenceObject(IReferenceSerialization instance)
        {
            if (instance == null)
            {
                // Null pointer
                throw new ArgumentNullException("instance");
            }

            // Writes the object's body into ObjectFolder without writing a tag or GUID to any
            // stream and without checking or updating the table. An object saved earlier is
            // therefore written again.
            this.SerializeReferenceObject(instance);
        }

        /// <summary>
        /// Serializes a reference object to the serialized data.
        /// </summary>
        [Description("Serializes a reference object to the serialized data.")]
        public void SaveReferenceObject(Stream stream, IReferenceSerialization instance)
        {
            if (instance == null)
            {
                // Null pointer
                throw new ArgumentNullException("instance");
            }

            BinaryWriter writer = new BinaryWriter(stream);
            // The tag and GUID go into the caller's stream on every call, even for repeat
            // references, so each reference can be loaded back on its own.
            writer.Write((byte)SerializationMethod.Reference);
            WriteGuid(writer, instance.ObjectId);

            // Check if reference object in the reference object table, and in that case dont serialize
            if (this.objectTables.ContainsKey(this.ObjectFolder.Path) == false)
            {
                this.objectTables.Add(this.ObjectFolder.Path, new ReferencedObjectTable());
            }

            ReferencedObjectTable referencedObjectTable = this.objectTables[this.ObjectFolder.Path] as ReferencedObjectTable;
            // The body is written only the first time this GUID is met in the current folder.
            // Adding the object to the table before serializing means a cycle back to it during
            // its own Serialize call stops at this check instead of recursing.
            if (referencedObjectTable.ContainsObject(instance.ObjectId) == false)
            {
                // Add to the reference object table
                referencedObjectTable.AddObject(instance.ObjectId, instance);

                // Serialize into the storage if it does not exist
                this.SerializeReferenceObject(instance);
            }
        }

        /// <summary>
        /// Serializes a structured object to the serialized data.
        /// </summary>
        [Description("Serializes a structured object to the serialized data.")]
        public void SaveStructuredObject(IStructuredSerialization instance)
        {
            if (instance == null)
            {
                // Null pointer
                throw new ArgumentNullException("instance");
            }

            // Like the reference overload above, this writes the body without tag, GUID or table
            // bookkeeping.
            this.SerializeStructuredObject(instance);
        }

        /// <summary>
        /// Serializes a structured object to the serialized data.
        /// </summary>
        [Description("Serializes a structured object to the serialized data.")]
        public void SaveStructuredObject(Stream stream, IStructuredSerialization instance)
        {
            if (instance == null)
            {
                // Null pointer
                throw new ArgumentNullException("instance");
            }

            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write((byte)SerializationMethod.Structured);
            // The tag and GUID are written on every call; the body below only the first time the
            // GUID is met in this folder.
            WriteGuid(writer, instance.ObjectId);

            // Check if reference object in the reference object table, and in that case dont serialize
            if (this.objectTables.ContainsKey(this.ObjectFolder.Path) == false)
            {
                this.objectTables.Add(this.ObjectFolder.Path, new ReferencedObjectTable());
            }

            ReferencedObjectTable referencedObjectTable = this.objectTables[this.ObjectFolder.Path] as ReferencedObjectTable;
            // Adding the object to the table before serializing stops cycles back to this object
            // at this check, as in SaveReferenceObject.
            if (referencedObjectTable.ContainsObject(instance.ObjectId) == false)
            {
                // Add to the reference object table
                referencedObjectTable.AddObject(instance.ObjectId, instance);

                // Serialize into the storage if it does not exist
                this.SerializeStructuredObject(instance);
            }
        }

        /// <summary>
        /// Serializes the given object inline into the given stream.
        /// </summary>
        [Description("Serializes the given object inline into the given stream.")]
        private void SerializeInlineObject(Stream stream, IInlineSerialization instance)
        {
            // The inline layout is the type hash, or 0 for null, followed by whatever Serialize
            // writes. There is no length prefix, so the reader has to consume exactly what was
            // written for the data after it to line up.
            BinaryWriter writer = new BinaryWriter(stream);
            if (instance == null)
            {
                writer.Write((int)0);
                return;
            }

            // TypeDictionary.Add returns the hash for the type. This is the value
            // DeserializeInlineObject later looks up to find the type again.
            int hash = this.TypeDictionary.Add(instance.GetType());
            writer.Write(hash);

            StructuredSerializationContext context = new StructuredSerializationContext(this, null, 
                                                                                        this.TypeDictionary, this.StringDictionary, 
                                                                                        SerializationMethod.Inline);
            StructuredSerializationArchive archive = new StructuredSerializationArchive(stream, context);
            instance.Serialize(archive);
        }

        /// <summary>
        /// Serializes an object to the serialized data.
        /// </summary>
        [Description("Serializes an object to the serialized data.")]
        private void SerializeReferenceObject(IReferenceSerialization instance)
        {
            DocumentFile infoFile = null;

            try
            {
                // An existing file is reused. The stored hash is read first and must name exactly
                // the instance's type, then Serialize writes from the position just after it.
                if (this.ObjectFolder.ContainsFile(instance.ObjectId.ToString()) == true)
                {
                    infoFile = this.ObjectFolder.OpenFile(instance.ObjectId.ToString());
                    BinaryReader reader = new BinaryReader(infoFile.Stream);
                    int hash = reader.ReadInt32();

                    if (this.typeDictionary.Contains(hash) == false)
                    {
                        throw new Exception("Serialized type hash not found in the type dictionary during deserialization");
                    }

                    if (instance.GetType() != this.typeDictionary[hash].Type)
                    {
                        throw new Exception("Serialized type hash mismatch in the type dictionary during deserialization");
                    }

                    StructuredSerializationContext context = new StructuredSerializationContext(this, infoFile, 
                                                                                                this.TypeDictionary, this.StringDictionary, 
                                                                                                SerializationMethod.Reference);
                    StructuredSerializationArchive archive = new StructuredSerializationArchive(infoFile.Stream, context);
                    instance.Serialize(archive);
                }
                else
                {
                    // A new file gets the hash first, so that DeserializeObject finds it in the
                    // first four bytes.
                    infoFile = this.ObjectFolder.CreateFile(instance.ObjectId.ToString());

                    BinaryWriter writer = new BinaryWriter(infoFile.Stream);
                    
                    int hash = this.TypeDictionary.Add(instance.GetType());
                    writer.Write(hash);

                    StructuredSerializationContext context = new StructuredSerializationContext(this, infoFile, 
                                                                                                this.TypeDictionary, this.StringDictionary, 
                                                                                                SerializationMethod.Reference);

                    StructuredSerializationArchive archive = new StructuredSerializationArchive(infoFile.Stream, context);
                    instance.Serialize(archive);                
                }
            }
            finally
            {
                // The file is closed even if a check or Serialize throws.
                if (infoFile != null)
                {
                    infoFile.Close();
                }
            }
        }

        /// <summary>
        /// Serializes an object to the serialized data.
        /// </summary>
        [Description("Serializes an object to the serialized data.")]
        private void SerializeStructuredObject(IStructuredSerialization instance)
        {
            DocumentFolder objectFolder = null;
            DocumentFile infoFile = null;

            try
            {
                // Same scheme as SerializeReferenceObject, except that the GUID names a folder and
                // the body goes into its Info file.
                if (this.ObjectFolder.ContainsFolder(instance.ObjectId.ToString()) == true)
                {
                    objectFolder = this.ObjectFolder.OpenFolder(instance.ObjectId.ToString());
                    infoFile = objectFolder.OpenFile("Info");

                    BinaryReader reader = new BinaryReader(infoFile.Stream);
                    int hash = reader.ReadInt32();

                    if (this.typeDictionary.Contains(hash) == false)
                    {
                        throw new Exception("Serialized type hash not found in the type dictionary during deserialization");
                    }

                    if (instance.GetType() != this.typeDictionary[hash].Type)
                    {
                        throw new Exception("Serialized type hash mismatch in the type dictionary during deserialization");
                    }

                    StructuredSerializationContext context = new StructuredSerializationContext(this, infoFile, 
                                                                                                this.TypeDictionary, this.StringDictionary, 
                                                                                                SerializationMethod.Structured);
                    StructuredSerializationArchive archive = new StructuredSerializationArchive(infoFile.Stream, context);
                    instance.Serialize(archive);
                }
                else
                {
                    // A new object gets its folder and Info file, and the folder is flushed right
                    // after the file is created, before any data is written.
                    objectFolder = this.ObjectFolder.CreateFolder(instance.ObjectId.ToString());
                    infoFile = objectFolder.CreateFile("Info");
                    
                    objectFolder.Flush();

                    BinaryWriter writer = new BinaryWriter(infoFile.Stream);
                    
                    int hash = this.TypeDictionary.Add(instance.GetType());
                    // The type hash is the first thing in Info, matching what DeserializeObject
                    // and DeserializeObjectParts read first.
                    writer.Write(hash);

                    StructuredSerializationContext context = new StructuredSerializationContext(this, infoFile, 
                                                                                                this.TypeDictionary, this.StringDictionary, 
                                                                                                SerializationMethod.Structured);

                    StructuredSerializationArchive archive = new StructuredSerializationArchive(infoFile.Stream, context);
                    instance.Serialize(archive);                
                }
            }
            finally
            {
                // Closed in the reverse order of opening, even if a check or Serialize throws.
                if (infoFile != null)
                {
                    infoFile.Close();
                }
                if (objectFolder != null)
                {
                    objectFolder.Close();
                }
            }
        }

        /// <summary>
        /// Writes a GUID to the given writer.
        /// </summary>
        [Description("Writes a GUID to the given writer.")]
        static private void WriteGuid(BinaryWriter writer,
                                      Guid guidValue)
        {
            // ToByteArray always yields 16 bytes, the fixed size ReadGuid reads back.
            byte[] buffer = guidValue.ToByteArray();
            writer.Write(buffer);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The collection of private assembly locations for deserialization.
        /// </summary>
        [Description("The collection of private assembly locations for deserialization.")]
        public StringCollection PrivateAssemblyLocations
        {
            get
            {
                // The live collection is returned, so callers add locations to it directly. It is
                // handed to AssemblyLoader each time a stored type is resolved.
                return this.privateAssemblyLocations;
            }
        }

        /// <summary>
        /// The type dictionary for the serialization.
        /// </summary>
        [Description("The type dictionary for the serialization.")]
        public TypeHashDictionary TypeDictionary
        {
            get
            {
                return this.typeDictionary;
            }
        }

        /// <summary>
        /// The string dictionary for the serialization.
        /// </summary>
        [Description("The string dictionary for the serialization.")]
        public StringHashDictionary StringDictionary
        {
            get
            {
                return this.stringDictionary;
            }
        }

        /// <summary>
        /// The root folder for the document storage.
        /// </summary>
        [Description("The root folder for the document storage.")]
        public DocumentFolder RootFolder
        {
            get
            {
                return this.rootFolder;
            }
        }

        /// <summary>
        /// The service provider for the serialization storage.
        /// </summary>
        [Description("The service provider for the serialization storage.")]
        public ISerializationServiceProvider ServiceProvider
        {
            set
            {
                this.serviceProvider = value;
            }
            get
            {
                return this.serviceProvider;
            }
        }

        /// <summary>
        /// The last change serialization handler for the serialization.
        /// </summary>
        [Description("The last change serialization handler for the serialization.")]
        public ISerializationLastChance LastChanceHandler
        {
            set
            {
                // Needed to read LastChance records; if it is null, LoadObject throws on such a
                // record. When saving, a null handler skips the fallback.
                this.lastChanceHandler = value;
            }
            get
            {
                return this.lastChanceHandler;
            }
        }

        /// <summary>
        /// The override object folder for object serialization.
        /// </summary>
        [Description("The override object folder for object serialization.")]
        public DocumentFolder ObjectFolder
        {
            set
            {
                // Changing this changes which folder GUID entries are looked up in and which
                // reference table applies, since tables are keyed by this folder's Path.
                this.objectFolder = value;
            }
            get
            {
                // With no override set, or after setting null, objects are stored in and read from
                // the root folder.
                if (this.objectFolder == null)
                {
                    return this.RootFolder;
                }
                return this.objectFolder;
            }
        }

        /// <summary>
        /// The force-serialization flag for object serialization.
        /// </summary>
        [Description("The force-serialization flag for object serialization.")]
        public bool ForceSerialization
        {
            get
            {
                return this.forceSerialization;
            }
            set
            {
                this.forceSerialization = value;
            }
        }

        #endregion
    }
}
