/*
 * Keeps a single-file store of libraries and templates open for the application's lifetime. The
 * file holds a document header and then structured storage, whose root has a Libraries and a
 * Templates index file plus one entry per object named by its GUID: a file for a library, a folder
 * for a template. Unless access is read-only, the original is copied to a LibTemp.N file in the
 * temp folder, every edit is written to that copy, and Close copies it back over the original. The
 * two descriptor indexes are filled at open and can be changed only by this class, which the
 * internal change flags and guard handlers enforce; full Library and Template objects are loaded
 * lazily into the two hashtables on first Get. Each edit to a loaded object arrives through its
 * PropertyChanging/PropertyChanged events, is checked, saved at once and re-raised to this class's
 * subscribers. Open, use, then Close or Dispose; Close releases the storage objects, collections
 * and loaded instances.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Windows.Forms;
using IxdaLio.Serialization;
using IxdaLio.ToolboxCore;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Library
{
	/// <summary>
	/// The database for the library system.
	/// </summary>
	[
	Description("Library Database class.")
	]
	public sealed class LibraryDatabase :
		IDisposable
	{
		#region Construction/Destruction...

		/// <summary>
		/// Constructor.
		/// </summary>
		[
		Description("Constructor.")
		]
		public LibraryDatabase(
			string libraryFilename
			)
			: this(
			libraryFilename,
			true,
			LibraryAccess.Normal
			)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[
		Description("Constructor.")
		]
		public LibraryDatabase(
			string libraryFilename,
			bool allowLibraryCreation
			)
			: this(
			libraryFilename,
			allowLibraryCreation,
			LibraryAccess.Normal
			)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[
		Description("Constructor.")
		]
		public LibraryDatabase(
			string libraryFilename,
			bool allowLibraryCreation,
			LibraryAccess access
			)
		{
			// Either opens the existing file, or first creates an empty database (only when
			// creation is allowed) and then opens it. The guard hooks are attached only after
			// OpenLibraryDatabase has filled both indexes; from then on any Add or Remove made on
			// them outside this class throws. An opening failure leaves this constructor as an
			// exception, after OpenLibraryDatabase has already called Close.
			templateMap = new Hashtable();
			this.access = access;
			if (!File.Exists(libraryFilename))
			{
				// With creation disallowed a missing file is an error, and nothing is created or
				// copied.
				if (!allowLibraryCreation)
				{
					throw (
						new FileNotFoundException(
						"Library database file not found"
						)
						);
				}
				// Creation writes a complete empty database with zero libraries and zero templates
				// and then closes it, so the normal open path below loads it like any other file.
				CreateLibraryDatabase(libraryFilename);
			}
			OpenLibraryDatabase(libraryFilename);
			// Hooked after loading, so the descriptors added during open never reach the guard
			// handlers or this class's subscribers.
			libraryCollection.CollectionChanging +=
				new CollectionChangeEventHandler(
				libraryCollection_CollectionChanging
				);
			libraryCollection.CollectionChanged +=
				new CollectionChangeEventHandler(
				libraryCollection_CollectionChanged
				);
			templateCollection.CollectionChanging +=
				new CollectionChangeEventHandler(
				templateCollection_CollectionChanging
				);
			templateCollection.CollectionChanged +=
				new CollectionChangeEventHandler(
				templateCollection_CollectionChanged
				);
		}

		/// <summary>
		/// Creates an empty library database.
		/// </summary>
		[
		Description("Creates an empty library database.")
		]
		private void CreateLibraryDatabase(
			string libraryFilename
			)
		{
			// Builds the file in the same layers that InternalOpenLibraryDatabase reads back: raw
			// FileStream, document header, structured storage, serialization storage, then the two
			// index files. Each layer starts as null so that the finally block closes exactly the
			// layers that were created, even when a later step throws.
			FileStream libraryStream;
			DocumentStream libraryDocumentStream;
			DocumentStorage libraryDocumentStorage;
			SerializationStorage librarySerializationStorage;
			DocumentFile librariesDocFile;
			DocumentFile templatesDocFile;
			libraryStream = null;
			libraryDocumentStream = null;
			libraryDocumentStorage = null;
			librarySerializationStorage = null;
			librariesDocFile = null;
			templatesDocFile = null;
			try
			{
				libraryStream = File.Create(libraryFilename);
				libraryDocumentStream = new DocumentStream();
				// The file type string and StructuredStorage schema written here are the values
				// InternalOpenLibraryDatabase checks. If either side changes alone, the new files
				// fail to open with "File is not a library database file" or "unsupported document
				// data schema".
				libraryDocumentStream.OpenDocumentForWriting(
					libraryStream,
					"Diagramming.LibraryDatabase",
					DocumentDataSchema.StructuredStorage,
					DottedVersion.BuildVersion(
					1,
					0,
					0,
					0
					),
					new StringDictionary()
					);
				libraryDocumentStorage = new DocumentStorage();
				libraryDocumentStorage.CreateStorage(
					libraryStream,
					128,
					128
					);
				librarySerializationStorage = new SerializationStorage(
					libraryDocumentStorage
					);
				// The same last-chance handler is set here and in InternalOpenLibraryDatabase, so
				// creating and opening serialize with the same fallback.
				librarySerializationStorage.LastChanceHandler =
					new DomSerializationLastChance();
				librariesDocFile =
					librarySerializationStorage.RootFolder.CreateFile(
					"Libraries"
					);
				// Each index file starts with an Int32 count of descriptors. Writing 0 gives an
				// empty index, which the open loop reads as no entries; the writer isn't disposed,
				// so the stream is left for the Close in the finally block.
				new BinaryWriter(
					librariesDocFile.Stream
					).Write(
					(int)0
					);
				// The library GUID collection...
				templatesDocFile =
					librarySerializationStorage.RootFolder.CreateFile(
					"Templates"
					);
				new BinaryWriter(
					templatesDocFile.Stream
					).Write(
					(int)0
					);
				// The template GUID collection...
			}
			finally
			{
				// Closed in reverse order of creation: the two index files before the root folder,
				// the storage before the document stream, and the raw FileStream last.
				if (templatesDocFile != null)
				{
					templatesDocFile.Close();
				}
				if (librariesDocFile != null)
				{
					librariesDocFile.Close();
				}
				if (librarySerializationStorage != null)
				{
					librarySerializationStorage.RootFolder.Close();
				}
				if (libraryDocumentStorage != null)
				{
					libraryDocumentStorage.Close();
				}
				if (libraryDocumentStream != null)
				{
					libraryDocumentStream.CloseDocument();
				}
				if (libraryStream != null)
				{
					libraryStream.Close();
				}
			}
		}

		/// <summary>
		/// Disposes of the library database cleanly.
		/// </summary>
		[
		Description("Disposes of the library database cleanly.")
		]
		public void Dispose(
			)
		{
			// Dispose and Close are the same thing; a second call finds stream null and returns at
			// once.
			Close();
		}

		#endregion
		#region Properties...

		/// <summary>
		/// The collection of library unique ID's for the libraries
		/// in the system.
		/// </summary>
		[
		Description(
			"The collection of library unique ID's for the libraries in the " +
			"system."
			)
		]
		public LibraryObjectCollection LibraryObjects
		{
			get
			{
				// This is the live index. An Add or Remove on it from outside reaches
				// libraryCollection_CollectionChanging while internalLibraryChange is false and
				// throws, so callers change it through AddLibrary and RemoveLibrary.
				return libraryCollection;
			}
		}

		/// <summary>
		/// The library filename for the library file.
		/// </summary>
		[
		Description("The library filename for the library file.")
		]
		public string LibraryFilename
		{
			get
			{
				// This is the original file even when edits go to a temporary copy;
				// InternalOpenLibraryDatabase uses its folder as a private assembly location.
				return sourceFilename;
			}
		}

		/// <summary>
		/// The collection of template unique ID's for the templates
		/// in the system.
		/// </summary>
		[
		Description(
			"The collection of template unique ID's for the templates in the " +
			"system."
			)
		]
		public LibraryObjectCollection TemplateObjects
		{
			get
			{
				// The live template index, guarded the same way as LibraryObjects.
				return templateCollection;
			}
		}

		#endregion
		#region Methods...

		/// <summary>
		/// Adds a library to the library database.
		/// </summary>
		[
		Description("Adds a library to the library database.")
		]
		public void AddLibrary(
			Library library
			)
		{
			// Registers a new library in memory and on disk: validation first, then the cache, the
			// guarded index, the event hooks, the rewritten Libraries index, and last the
			// library's own GUID-named entry, flushed through to the FileStream. Every check runs
			// before any state changes, so a rejected library leaves the map, index and file
			// untouched.
			if (access == LibraryAccess.ReadOnly)
			{
				throw (
					new Exception(
					"Tried to modify a read-only access library database"
					)
					);
			}
			// A library with the same ObjectId is already registered, so it is rejected before the
			// name check.
			if (libraryCollection.Contains(library.ObjectId))
			{
				throw (
					new Exception(
					"Library was already found in the library database"
					)
					);
			}
			int libraryIndex;
			libraryIndex = libraryCollection.IndexOf(
				library.Name
				);
			// Names must be unique across libraries. Example: a library named Shapes with ID A
			// exists; adding another named Shapes with ID B finds the index of A, the IDs differ,
			// and this throws.
			if ((libraryIndex != -1) &&
				(
				libraryCollection[libraryIndex].ObjectId !=
				library.ObjectId
				)
				)
			{
				throw (
					new Exception(
					"A library with that name already exists in the system"
					)
					);
			}
			// Cached before indexing, so GetLibrary for this ID returns this instance instead of
			// loading it from storage.
			libraryMap.Add(
				library.ObjectId,
				library
				);
			// The flag lets the guard handlers accept this one Add; they throw for any change made
			// while it is false.
			internalLibraryChange = true;
			libraryCollection.Add(
				new LibraryObjectDescriptor(
				library
				)
				);
			internalLibraryChange = false;
			// Hooked so that later edits to this library are saved by library_PropertyChanged.
			HookLibraryEvents(library);
			SaveLibrariesFileChanges();
			// The root folder is refreshed before the save and flushed after it, followed by the
			// FileStream, which is the sequence every write path in this class follows.
			storage.RootFolder.Refresh();
			storage.SaveReferenceObject(
				library
				);
			storage.RootFolder.Flush();
			stream.Flush();
		}

		/// <summary>
		/// Adds a template to the library database.
		/// </summary>
		[
		Description("Adds a template to the library database.")
		]
		public void AddTemplate(
			Template template
			)
		{
			// Mirrors AddLibrary for templates. The template is marked dirty and saved as a
			// structured object, which GetTemplate and RemoveTemplate later find as a GUID-named
			// folder.
			if (access == LibraryAccess.ReadOnly)
			{
				throw (
					new Exception(
					"Tried to modify a read-only access library database"
					)
					);
			}
			if (templateCollection.Contains(template.ObjectId))
			{
				throw (
					new Exception(
					"Template was already found in the library database"
					)
					);
			}
			int templateIndex;
			templateIndex = templateCollection.IndexOf(
				template.Name
				);
			// Template names are unique across templates as well; a match under a different
			// ObjectId throws before anything is changed.
			if ((templateIndex != -1) &&
				(
				templateCollection[templateIndex].ObjectId !=
				template.ObjectId
				)
				)
			{
				throw (
					new Exception(
					"A template with that name already exists in the system"
					)
					);
			}
			Template.MakeDirtyForSerialization(template);
			templateMap.Add(
				template.ObjectId,
				template
				);
			// As in AddLibrary, the flag lets exactly this Add past the guard handlers.
			internalTemplateChange = true;
			templateCollection.Add(
				new LibraryObjectDescriptor(
				template
				)
				);
			internalTemplateChange = false;
			HookTemplateEvents(template);
			// Rewrites the whole Templates index so that its count and descriptor list include the
			// new entry.
			SaveTemplatesFileChanges();
			storage.RootFolder.Refresh();
			storage.SaveStructuredObject(
				template
				);
			storage.RootFolder.Flush();
			stream.Flush();
		}

		/// <summary>
		/// Closes the library database.
		/// </summary>
		[
		Description("Closes the library database.")
		]
		public void Close(
			)
		{
			// Tears down in reverse order of opening and disposes each library and template loaded
			// during the session. For a read-write database it then copies the temporary working
			// file back over the original. A null stream means Close already ran or opening never
			// got that far, and nothing is done.
			if (stream == null)
			{
				return;
			}
			// Index files are closed before the root folder, the storage before the document
			// stream, and the FileStream last.
			if (templatesFile != null)
			{
				templatesFile.Close();
			}
			templatesFile = null;
			if (librariesFile != null)
			{
				librariesFile.Close();
			}
			librariesFile = null;
			if (storage != null)
			{
				storage.RootFolder.Close();
			}
			storage = null;
			if (documentStorage != null)
			{
				documentStorage.Close();
			}
			documentStorage = null;
			if (documentStream != null)
			{
				documentStream.CloseDocument();
			}
			documentStream = null;
			if (stream != null)
			{
				stream.Close();
			}
			stream = null;
			if (libraryCollection != null)
			{
				// Each unsubscribe builds a new delegate; Delegate.Remove matches it by target and
				// method, so the handlers attached in the constructor are removed.
				libraryCollection.CollectionChanging -=
					new CollectionChangeEventHandler(
					libraryCollection_CollectionChanging
					);
				libraryCollection.CollectionChanged -=
					new CollectionChangeEventHandler(
					libraryCollection_CollectionChanged
					);
				libraryCollection = null;
			}
			if (templateCollection != null)
			{
				templateCollection.CollectionChanging -=
					new CollectionChangeEventHandler(
					templateCollection_CollectionChanging
					);
				templateCollection.CollectionChanged -=
					new CollectionChangeEventHandler(
					templateCollection_CollectionChanged
					);
				templateCollection = null;
			}
			// Only objects loaded into the maps are disposed, because descriptors of objects never
			// loaded hold no instance. Events are unhooked before disposal, so nothing raised
			// during disposal reaches this database's handlers.
			if (libraryMap != null)
			{
				Library library;
				foreach (
					DictionaryEntry libraryEntry in
					libraryMap
					)
				{
					library = libraryEntry.Value as Library;
					UnhookLibraryEvents(library);
					library.Dispose();
				}
				libraryMap = null;
			}
			if (templateMap != null)
			{
				Template template;
				foreach (
					DictionaryEntry templateEntry in
					templateMap
					)
				{
					template = templateEntry.Value as Template;
					UnhookTemplateEvents(template);
					template.Dispose();
				}
				templateMap = null;
			}
			// A read-only database was opened in place, so there is no temporary copy to write
			// back.
			if (access == LibraryAccess.ReadOnly)
			{
				return;
			}
			// The original's attributes are read before the copy and set again after it, so a
			// ReadOnly flag cleared below is put back.
			FileAttributes attributes;
			attributes = File.GetAttributes(
				sourceFilename
				);
			// Retries until the copy succeeds or the user declines; each failed pass asks again,
			// and a process without a user session never retries.
			while (true)
			{
				try
				{
					// Overwrite true replaces the original. The temporary file is then deleted,
					// and a failed delete is ignored because the copy has already succeeded.
					File.Copy(
						temporaryFilename,
						sourceFilename,
						true
						);
					try
					{
						File.Delete(
							temporaryFilename
							);
					}
					catch
					{
					}
					File.SetAttributes(
						sourceFilename,
						attributes
						);
					break;
				}
				catch (IOException)
				{
					// Any answer but No retries the copy. With no user session, or on No, the loop
					// ends and the edits remain only in the temporary file.
					if (
						Environment.UserInteractive &&
						(
						MessageBox.Show(
						"The original library is currently open." +
						"\r\n\r\n" +
						"Do you wish to overwrite the original library file?" +
						"\r\n\r\nIf yes, please close the library file and click " +
						"'Yes'." +
						"\r\n\r\nIf not, the changes to the libraries will be lost.",
						"DorneNor",
						MessageBoxButtons.YesNo,
						MessageBoxIcon.Question
						) != DialogResult.No
						)
						)
					{
						continue;
					}
					break;
				}
				catch (UnauthorizedAccessException)
				{
					// The offer to clear the attribute and retry is made only when the original
					// carries ReadOnly and a user session exists; any other access failure ends
					// the loop without writing back. Example: attributes ReadOnly|Archive are set
					// to Archive for the copy, and after it succeeds the SetAttributes call above
					// restores ReadOnly|Archive.
					if (
						SystemInformation.UserInteractive &&
						(
						(attributes & FileAttributes.ReadOnly) ==
						FileAttributes.ReadOnly
						) &&
						Environment.UserInteractive &&
						(
						MessageBox.Show(
						"The original library is read-only." +
						"\r\n\r\n" +
						"Do you wish to overwrite the read-only file?" +
						"\r\n\r\nIf not, the changes to the libraries will be lost",
						"DorneNor",
						MessageBoxButtons.YesNo,
						MessageBoxIcon.Question
						) != DialogResult.No
						)
						)
					{
						File.SetAttributes(
							sourceFilename,
							attributes & ~FileAttributes.ReadOnly
							);
						continue;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Creates a new library.
		/// </summary>
		[
		Description("Creates a new library.")
		]
		public bool CreateLibrary(
			)
		{
			// All three creation overloads reject read-only access by throwing and then hand this
			// database to LibraryCreationHandler, whose bool result is returned unchanged.
			if (access == LibraryAccess.ReadOnly)
			{
				throw (
					new Exception(
					"Tried to modify a read-only access library database"
					)
					);
			}
			return LibraryCreationHandler.CreateLibrary(
				this
				);
		}

		/// <summary>
		/// Creates a new library with the given title.
		/// </summary>
		[
		Description("Creates a new library with the given title.")
		]
		public bool CreateLibrary(
			string title
			)
		{
			if (access == LibraryAccess.ReadOnly)
			{
				throw (
					new Exception(
					"Tried to modify a read-only access library database"
					)
					);
			}
			return LibraryCreationHandler.CreateLibrary(
				this,
				title
				);
		}

		/// <summary>
		/// Creates a new library with the given name and title.
		/// </summary>
		[
		Description("Creates a new library with the given name and title.")
		]
		public bool CreateLibrary(
			string name,
			string title
			)
		{
			if (access == LibraryAccess.ReadOnly)
			{
				throw (
					new Exception(
					"Tried to modify a read-only access library database"
					)
					);
			}
			return LibraryCreationHandler.CreateLibrary(
				this,
				name,
				title
				);
		}

		/// <summary>
		/// Duplicates the given library to the library database.
		/// </summary>
		[
		Description("Duplicates the given library to the library database.")
		]
		public bool DuplicateLibrary(
			Library library
			)
		{
			// As with creation, read-only access throws, and LibraryDuplicateHandler does the work
			// with this database passed in.
			if (access == LibraryAccess.ReadOnly)
			{
				throw (
					new Exception(
					"Tried to modify a read-only access library database"
					)
					);
			}
			return LibraryDuplicateHandler.DuplicateLibrary(
				this,
				library
				);
		}

		/// <summary>
		/// Duplicates the given template to the given library.
		/// </summary>
		[
		Description("Duplicates the given template to the given library.")
		]
		public bool DuplicateTemplate(
			Library library,
			Template template
			)
		{
			// The template is duplicated into the given library by TemplateDuplicateHandler, after
			// the same read-only check.
			if (access == LibraryAccess.ReadOnly)
			{
				throw (
					new Exception(
					"Tried to modify a read-only access library database"
					)
					);
			}
			return TemplateDuplicateHandler.DuplicateTemplate(
				this,
				library,
				template
				);
		}

		/// <summary>
		/// Exports a library.
		/// </summary>
		[
		Description("Exports a library.")
		]
		public bool ExportLibrary(
			)
		{
			// None of the export overloads checks access, so a read-only database can still
			// export; they differ only in what they pass to LibraryExportHandler.
			return LibraryExportHandler.ExportLibrary(
				this
				);
		}

		/// <summary>
		/// Exports a given library.
		/// </summary>
		[
		Description("Exports a given library.")
		]
		public bool ExportLibrary(
			Library library
			)
		{
			return LibraryExportHandler.ExportLibrary(
				this,
				library
				);
		}

		/// <summary>
		/// Exports a given library to the given filename.
		/// </summary>
		[
		Description("Exports a given library to the given filename.")
		]
		public bool ExportLibrary(
			Library library,
			string filename
			)
		{
			// A filename given without a showUI flag is exported with UI enabled.
			return LibraryExportHandler.ExportLibrary(
				this,
				library,
				filename,
				true
				);
		}

		/// <summary>
		/// Exports a given library to the given filename.
		/// </summary>
		[
		Description("Exports a given library to the given filename.")
		]
		public bool ExportLibrary(
			Library library,
			string filename,
			bool showUI
			)
		{
			return LibraryExportHandler.ExportLibrary(
				this,
				library,
				filename,
				showUI
				);
		}

		/// <summary>
		/// Gets a library from the library database by the library
		/// collection index.
		/// </summary>
		[
		Description(
			"Gets a library from the library database by the library " +
			"collection index."
			)
		]
		public Library GetLibrary(
			LibraryObjectDescriptor descriptor
			)
		{
			// A template descriptor is rejected here, before its GUID is looked up in the library
			// index.
			if (descriptor.Type != LibraryObjectType.Library)
			{
				throw (
					new Exception(
					"Tried to get a library with a non-library descriptor"
					)
					);
			}
			return GetLibrary(
				descriptor.ObjectId
				);
		}

		/// <summary>
		/// Gets a library from the library database by the library
		/// GUID.
		/// </summary>
		[
		Description(
			"Gets a library from the library database by the library GUID."
			)
		]
		public Library GetLibrary(
			Guid libraryId
			)
		{
			// Resolution order: the ID must be in the index, then the cache is tried, then
			// storage. An indexed ID with no GUID-named file, or whose load throws or yields
			// something other than a Library, returns null. The descriptor stays in the index, so
			// the next call tries storage again.
			if (!libraryCollection.Contains(libraryId))
			{
				throw (
					new Exception(
					"Library was not found in the library database"
					)
					);
			}
			if (libraryMap.ContainsKey(libraryId))
			{
				return (libraryMap[libraryId] as Library);
			}
			storage.RootFolder.Refresh();
			if (!storage.RootFolder.ContainsFile(libraryId.ToString()))
			{
				return (null);
			}
			Library library;
			try
			{
				// Load failures of any kind are swallowed here; unlike GetTemplate, no message is
				// shown.
				library = (storage.GetObject(
					libraryId,
					SerializationMethod.Reference
					) as Library);
			}
			catch (Exception)
			{
				library = null;
			}
			if (library == null)
			{
				return (null);
			}
			// Cached and hooked so that repeated calls return the same instance and its edits are
			// saved; the descriptor is also handed the loaded object.
			libraryMap.Add(
				libraryId,
				library
				);
			HookLibraryEvents(library);
			libraryCollection[libraryId].SetLibraryObject(
				library
				);
			return (library);
		}

		/// <summary>
		/// Gets a library from the library database by the library
		/// collection index.
		/// </summary>
		[
		Description(
			"Gets a library from the library database by the library " +
			"collection index."
			)
		]
		public Library GetLibrary(
			int index
			)
		{
			// Goes through the descriptor overload, so the type check and the lazy load still
			// apply.
			return GetLibrary(
				libraryCollection[index]
				);
		}

		/// <summary>
		/// Gets a library from the library database by the library
		/// collection index.
		/// </summary>
		[
		Description(
			"Gets a library from the library database by the library " +
			"collection index."
			)
		]
		public Library GetLibrary(
			string name
			)
		{
			int index;
			// The name is looked up in the index, so only registered libraries are found; a miss
			// throws instead of returning null.
			index = libraryCollection.IndexOf(
				name
				);
			if (index == -1)
			{
				throw (
					new Exception(
					"Library with the given name not found in the library " +
					"collection"
					)
					);
			}
			return GetLibrary(
				index
				);
		}

		/// <summary>
		/// Gets the drag effect for a library package drop with the
		/// given keys and allowed effects.
		/// </summary>
		[
		Description(
			"Gets the drag effect for a library package drop with the given " +
			"keys and allowed effects."
			)
		]
		public DragDropEffects GetLibraryPackageDragEffect(
			IDataObject dataObject,
			DragKeyStates keys,
			DragDropEffects allowedEffects
			)
		{
			// Read-only returns None instead of throwing, because this only answers a drag-over
			// query; the matching drop method throws.
			if (access == LibraryAccess.ReadOnly)
			{
				return (DragDropEffects.None);
			}
			return (LibraryDropHandler.GetLibraryPackageDragEffect(
				this,
				dataObject,
				keys,
				allowedEffects
				));
		}

		/// <summary>
		/// Gets a template from the library database by the template
		/// collection index.
		/// </summary>
		[
		Description(
			"Gets a template from the library database by the template " +
			"collection index."
			)
		]
		public Template GetTemplate(
			LibraryObjectDescriptor descriptor
			)
		{
			// Same type check as the library overload, here rejecting library descriptors.
			if (descriptor.Type != LibraryObjectType.Template)
			{
				throw (
					new Exception(
					"Tried to get a template with a non-template descriptor"
					)
					);
			}
			return GetTemplate(
				descriptor.ObjectId
				);
		}

		/// <summary>
		/// Gets a template from the library database by the template
		/// GUID.
		/// </summary>
		[
		Description(
			"Gets a template from the library database by the template GUID."
			)
		]
		public Template GetTemplate(
			Guid templateId
			)
		{
			// Same resolution order as GetLibrary(Guid), except that templates are looked up as
			// GUID-named folders and loaded with the structured method.
			if (!templateCollection.Contains(templateId))
			{
				throw (
					new Exception(
					"Template was not found in the library database"
					)
					);
			}
			if (templateMap.ContainsKey(templateId))
			{
				return (templateMap[templateId] as Template);
			}
			storage.RootFolder.Refresh();
			if (!storage.RootFolder.ContainsFolder(templateId.ToString()))
			{
				return (null);
			}
			Template template;
			try
			{
				template = (storage.GetObject(
					templateId,
					SerializationMethod.Structured
					) as Template);
			}
			catch
			{
				// A failed load is reported to an interactive user and returns null. The
				// descriptor is not removed from the index, so each later call retries the load
				// and shows the message again if it fails.
				if (Environment.UserInteractive)
				{
					MessageBox.Show(
						"The template with the ID of '" +
						templateId.ToString() +
						"' seems to be corrupted in the library." +
						"\r\n\r\n" +
						"It will be excluded from the system.",
						"DorneNor",
						MessageBoxButtons.OK,
						MessageBoxIcon.Error
						);
				}
				template = null;
			}
			if (template == null)
			{
				return (null);
			}
			// Cached and hooked exactly as for libraries, and the descriptor is handed the loaded
			// template.
			templateMap.Add(
				templateId,
				template
				);
			HookTemplateEvents(template);
			templateCollection[templateId].SetTemplateObject(
				template
				);
			return (template);
		}

		/// <summary>
		/// Gets a template from the library database by the template
		/// collection index.
		/// </summary>
		[
		Description(
			"Gets a template from the library database by the template " +
			"collection index."
			)
		]
		public Template GetTemplate(
			int index
			)
		{
			return GetTemplate(
				templateCollection[index]
				);
		}

		/// <summary>
		/// Gets a template from the template database by the template
		/// collection index.
		/// </summary>
		[
		Description(
			"Gets a template from the template database by the template " +
			"collection index."
			)
		]
		public Template GetTemplate(
			string name
			)
		{
			int index;
			// A miss throws; otherwise the lookup goes by index and then by descriptor, so the
			// type check still applies.
			index = templateCollection.IndexOf(
				name
				);
			if (index == -1)
			{
				throw (
					new Exception(
					"Template with the given name not found in the template " +
					"collection"
					)
					);
			}
			return GetTemplate(
				index
				);
		}

		/// <summary>
		/// Gets the drag effect for a template package drop with the
		/// given keys and allowed effects.
		/// </summary>
		[
		Description(
			"Gets the drag effect for a template package drop with the given " +
			"keys and allowed effects."
			)
		]
		public DragDropEffects GetTemplatePackageDragEffect(
			Library library,
			IDataObject dataObject,
			DragKeyStates keys,
			DragDropEffects allowedEffects
			)
		{
			// As for libraries, read-only answers None instead of throwing.
			if (access == LibraryAccess.ReadOnly)
			{
				return (DragDropEffects.None);
			}
			return (TemplateDropHandler.GetTemplatePackageDragEffect(
				this,
				library,
				dataObject,
				keys,
				allowedEffects
				));
		}

		/// <summary>
		/// Handles a library package drop.
		/// </summary>
		[
		Description("Handles a library package drop.")
		]
		public bool HandleLibraryPackageDrop(
			IDataObject dataObject,
			DragDropEffects dropEffect
			)
		{
			// Drops and pastes change the database, so read-only access throws before the handler
			// runs.
			if (access == LibraryAccess.ReadOnly)
			{
				throw (
					new Exception(
					"Tried to modify a read-only access library database"
					)
					);
			}
			return (LibraryDropHandler.HandleLibraryPackageDrop(
				this,
				dataObject,
				dropEffect
				));
		}

		/// <summary>
		/// Handles a library package paste.
		/// </summary>
		[
		Description("Handles a library package paste.")
		]
		public bool HandleLibraryPackagePaste(
			IDataObject dataObject
			)
		{
			if (access == LibraryAccess.ReadOnly)
			{
				throw (
					new Exception(
					"Tried to modify a read-only access library database"
					)
					);
			}
			return (LibraryPasteHandler.HandleLibraryPackagePaste(
				this,
				dataObject
				));
		}

		/// <summary>
		/// Handles a template package drop.
		/// </summary>
		[
		Description("Handles a template package drop.")
		]
		public bool HandleTemplatePackageDrop(
			Library library,
			IDataObject dataObject,
			DragDropEffects dropEffect
			)
		{
			if (access == LibraryAccess.ReadOnly)
			{
				throw (
					new Exception(
					"Tried to modify a read-only access library database"
					)
					);
			}
			return (TemplateDropHandler.HandleTemplatePackageDrop(
				this,
				library,
				dataObject,
				dropEffect
				));
		}

		/// <summary>
		/// Handles a template package paste.
		/// </summary>
		[
		Description("Handles a template package paste.")
		]
		public bool HandleTemplatePackagePaste(
			Library library,
			IDataObject dataObject
			)
		{
			if (access == LibraryAccess.ReadOnly)
			{
				throw (
					new Exception(
					"Tried to modify a read-only access library database"
					)
					);
			}
			return (TemplatePasteHandler.HandleTemplatePackagePaste(
				this,
				library,
				dataObject
				));
		}

		/// <summary>
		/// Hooks to the library events for the given library.
		/// </summary>
		[
		Description("Hooks to the library events for the given library.")
		]
		private void HookLibraryEvents(
			Library library
			)
		{
			// Every path that caches a library calls this once, and RemoveLibrary and Close undo
			// it. Hooking the same instance a second time would add a second handler pair, and
			// each edit would then be saved twice.
			library.PropertyChanging +=
				new PropertyChangedEventHandler(
				library_PropertyChanging
				);
			library.PropertyChanged +=
				new PropertyChangedEventHandler(
				library_PropertyChanged
				);
		}

		/// <summary>
		/// Hooks to the template events for the given template.
		/// </summary>
		[
		Description("Hooks to the template events for the given template.")
		]
		private void HookTemplateEvents(
			Template template
			)
		{
			// The template counterpart; its handlers save through SaveStructuredObject instead of
			// SaveReferenceObject.
			template.PropertyChanging +=
				new PropertyChangedEventHandler(
				template_PropertyChanging
				);
			template.PropertyChanged +=
				new PropertyChangedEventHandler(
				template_PropertyChanged
				);
		}

		/// <summary>
		/// Imports an exported library.
		/// </summary>
		[
		Description("Imports an exported library.")
		]
		public bool ImportLibrary(
			)
		{
			// Import adds to the database, so all three overloads reject read-only access. The
			// overload that takes only a filename imports with UI enabled.
			if (access == LibraryAccess.ReadOnly)
			{
				throw (
					new Exception(
					"Tried to modify a read-only access library database"
					)
					);
			}
			return LibraryImportHandler.ImportLibrary(
				this
				);
		}

		/// <summary>
		/// Imports an exported library.
		/// </summary>
		[
		Description("Imports an exported library.")
		]
		public bool ImportLibrary(
			string filename
			)
		{
			if (access == LibraryAccess.ReadOnly)
			{
				throw (
					new Exception(
					"Tried to modify a read-only access library database"
					)
					);
			}
			return LibraryImportHandler.ImportLibrary(
				this,
				filename,
				true
				);
		}

		/// <summary>
		/// Imports an exported library.
		/// </summary>
		[
		Description("Imports an exported library.")
		]
		public bool ImportLibrary(
			string filename
			,
			bool showUI
			)
		{
			if (access == LibraryAccess.ReadOnly)
			{
				throw (
					new Exception(
					"Tried to modify a read-only access library database"
					)
					);
			}
			return LibraryImportHandler.ImportLibrary(
				this,
				filename,
				showUI
				);
		}

		/// <summary>
		/// Does the work of opening the library database file.
		/// </summary>
		[
		Description("Does the work of opening the library database file.")
		]
		private void InternalOpenLibraryDatabase(
			string libraryFilename
			)
		{
			// Opens the file named by the caller: the original for read-only access, the temporary
			// copy otherwise. While it is open, other processes can read it but cannot write to
			// it.
			stream = File.Open(
				libraryFilename,
				FileMode.Open,
				(
				access == LibraryAccess.ReadOnly ?
				FileAccess.Read :
				FileAccess.ReadWrite
				),
				FileShare.Read
				);
			documentStream = new DocumentStream();
			documentStream.OpenDocumentForReading(
				stream
				);
			// Three header checks in order: a real document wrapper, the file type string, and the
			// structured storage schema. Each must match what CreateLibraryDatabase writes, or
			// opening throws.
			if (documentStream.IsRawFile)
			{
				throw (
					new Exception(
					"Invalid file format for library database"
					)
					);
			}
			if (documentStream.Header.FileType !=
				"Diagramming.LibraryDatabase"
				)
			{
				throw (
					new Exception(
					"File is not a library database file"
					)
					);
			}
			if (documentStream.Header.DataSchema !=
				DocumentDataSchema.StructuredStorage
				)
			{
				throw (
					new Exception(
					"Failed to load file, unsupported document data schema"
					)
					);
			}
			documentStorage = new DocumentStorage();
			documentStorage.OpenStorage(
				stream
				);
			storage = new SerializationStorage(
				documentStorage
				);
			storage.LastChanceHandler =
				new DomSerializationLastChance();
			// LibraryFilename returns sourceFilename, which OpenLibraryDatabase sets before
			// calling here, so this is the original file's folder even when the temporary copy is
			// being opened.
			storage.PrivateAssemblyLocations.Add(
				Path.GetDirectoryName(
				LibraryFilename
				)
				);
			// Index layout: an Int32 count, then that many serialized LibraryObjectDescriptor
			// records read one after another from the same stream. Example: a count of 2 reads two
			// descriptors and leaves the stream just past the second.
			librariesFile = storage.RootFolder.OpenFile(
				"Libraries"
				);
			int libraryCount;
			libraryCount = new BinaryReader(
				librariesFile.Stream
				).ReadInt32();
			// The flag is raised around the load loop, as around every other index change.
			internalLibraryChange = true;
			int libraryIndex;
			for (
				libraryIndex = 0;
				libraryIndex < libraryCount;
				libraryIndex++
				)
			{
				libraryCollection.Add(
					storage.LoadObject(
					librariesFile.Stream
					) as
					LibraryObjectDescriptor
					);
			}
			internalLibraryChange = false;
			// The Templates index uses the same count-then-descriptors layout.
			templatesFile = storage.RootFolder.OpenFile(
				"Templates"
				);
			int templateCount;
			templateCount = new BinaryReader(
				templatesFile.Stream
				).ReadInt32();
			internalTemplateChange = true;
			int templateIndex;
			for (
				templateIndex = 0;
				templateIndex < templateCount;
				templateIndex++
				)
			{
				templateCollection.Add(
					storage.LoadObject(
					templatesFile.Stream
					) as
					LibraryObjectDescriptor
					);
			}
			internalTemplateChange = false;
		}

		/// <summary>
		/// Handles the PropertyChanged event for the libraries.
		/// </summary>
		[
		Description("Handles the PropertyChanged event for the libraries.")
		]
		private void library_PropertyChanged(
			object sender,
			PropertyChangedEventArgs e
			)
		{
			// Saves a library edit as soon as it happens: refresh its descriptor, rewrite the
			// Libraries index, save the library's own entry, flush, then notify subscribers. On a
			// read-only database any library edit throws from inside the library's own event.
			if (access == LibraryAccess.ReadOnly)
			{
				throw (
					new Exception(
					"Tried to modify a read-only access library database"
					)
					);
			}
			// The descriptor is refreshed and the index rewritten only for an indexed library; the
			// library's own entry is saved in either case.
			if (libraryCollection.Contains(
				(sender as Library).ObjectId
				))
			{
				libraryCollection[
					(sender as Library).ObjectId
					].SetLibraryObject(
					sender as Library
					);
				SaveLibrariesFileChanges();
			}
			storage.RootFolder.Refresh();
			storage.SaveReferenceObject(
				sender as Library
				);
			storage.RootFolder.Flush();
			stream.Flush();
			// Subscribers receive the library as sender, not this database.
			RaiseLibraryPropertyChanged(
				sender,
				e.PropertyName
				);
		}

		/// <summary>
		/// Handles the PropertyChanging event for the libraries.
		/// </summary>
		[
		Description("Handles the PropertyChanging event for the libraries.")
		]
		private void library_PropertyChanging(
			object sender,
			PropertyChangedEventArgs e
			)
		{
			// Runs before a library property changes and can veto the change by throwing; only a
			// rename is checked. The pending name is looked up in the index: a different library
			// with that name throws, and the library's own name passes. Example: renaming Shapes
			// (ID A) to Flow, held by ID B, throws; renaming it to Shapes finds ID A and passes.
			if (access == LibraryAccess.ReadOnly)
			{
				throw (
					new Exception(
					"Tried to modify a read-only access library database"
					)
					);
			}
			if (
				(e.PropertyName == "Name") &&
				(
				sender is Library
				)
				)
			{
				Library library;
				library = (sender as Library);
				int libraryIndex;
				libraryIndex = libraryCollection.IndexOf(
					library.PendingName
					);
				if ((libraryIndex != -1) &&
					(
					libraryCollection[libraryIndex].ObjectId !=
					library.ObjectId
					)
					)
				{
					throw (
						new Exception(
						"A library with that name already exists in the system"
						)
						);
				}
			}
			// Subscribers are told only after the check passes, so a rejected rename never reaches
			// them.
			RaiseLibraryPropertyChanging(
				sender,
				e.PropertyName
				);
		}

		/// <summary>
		/// Handles the CollectionChanged event for the library collection.
		/// </summary>
		[
		Description(
			"Handles the CollectionChanged event for the library collection."
			)
		]
		private void libraryCollection_CollectionChanged(
			object sender,
			CollectionChangeEventArgs e
			)
		{
			// With internalLibraryChange false the change came from outside this class, and this
			// throws; otherwise it is forwarded to LibraryCollectionChanged.
			if (!internalLibraryChange)
			{
				throw (
					new Exception(
					"Library collection changed by external source"
					)
					);
			}
			RaiseLibraryCollectionChanged(
				e.Element,
				e.Action
				);
		}

		/// <summary>
		/// Handles the CollectionChanging event for the library collection.
		/// </summary>
		[
		Description(
			"Handles the CollectionChanging event for the library collection."
			)
		]
		private void libraryCollection_CollectionChanging(
			object sender,
			CollectionChangeEventArgs e
			)
		{
			// Same guard on the before-change event, so subscribers see LibraryCollectionChanging
			// only for changes this class makes.
			if (!internalLibraryChange)
			{
				throw (
					new Exception(
					"Library collection changed by external source"
					)
					);
			}
			RaiseLibraryCollectionChanging(
				e.Element,
				e.Action
				);
		}

		/// <summary>
		/// Loads the requested template parts from the library database.
		/// </summary>
		[
		Description(
			"Loads the requested template parts from the library database."
			)
		]
		public bool LoadTemplateParts(
			Template template,
			int parts
			)
		{
			// Loads more parts into a template that is already loaded. An unindexed template
			// throws; a missing GUID folder or any load failure returns false, and true means
			// LoadObjectParts completed. The parts value is passed through unchanged.
			if (!templateCollection.Contains(
				template.ObjectId
				))
			{
				throw (
					new Exception(
					"Template was not found in the library database"
					)
					);
			}
			storage.RootFolder.Refresh();
			if (!storage.RootFolder.ContainsFolder(
				template.ObjectId.ToString()
				))
			{
				return (false);
			}
			try
			{
				storage.LoadObjectParts(
					template,
					parts
					);
			}
			catch
			{
				return (false);
			}
			return (true);
		}

		/// <summary>
		/// Opens the library database system.
		/// </summary>
		[
		Description("Opens the library database system.")
		]
		private void OpenLibraryDatabase(
			string libraryFilename
			)
		{
			// Both indexes and both caches start empty here; the constructor attaches its guard
			// hooks to these instances after this method returns.
			libraryCollection = new LibraryObjectCollection();
			libraryMap = new Hashtable();
			templateCollection = new LibraryObjectCollection();
			templateMap = new Hashtable();
			// Read-only access opens the original in place and never makes a copy. sourceFilename
			// is set first because InternalOpenLibraryDatabase reads it through LibraryFilename.
			if (access == LibraryAccess.ReadOnly)
			{
				try
				{
					sourceFilename = libraryFilename;
					InternalOpenLibraryDatabase(
						libraryFilename
						);
				}
				catch (IOException exception)
				{
					// An IOException is reported to an interactive user. Both catch paths close
					// whatever was opened and rethrow, so the constructor fails.
					if (Environment.UserInteractive)
					{
						MessageBox.Show(
							"The library file is currently open." +
							"\r\n\r\n" +
							"The library file must not be open when " +
							"starting the application.",
							"DorneNor",
							MessageBoxButtons.OK,
							MessageBoxIcon.Error
							);
					}
					Close();
					throw exception;
				}
				catch (Exception exception)
				{
					Close();
					throw exception;
				}
				return;
			}

			// Clean up temporary library files...
			foreach (
				string file in
				Directory.GetFiles(
				Path.GetDirectoryName(
				libraryFilename
				),
				"deleteMe_*"
				)
				)
			{
				// Each file matching deleteMe_* in the library's folder is deleted; one that can't
				// be deleted is left behind and the next is tried.
				try
				{
					File.Delete(
						file
						);
				}
				catch
				{
				}
			}

			// Load a copy of the library database...
			string tempPath;
			int fileIndex;
			try
			{
				// Takes the first LibTemp.N in the system temp folder that doesn't exist yet.
				// Example: with LibTemp.0 and LibTemp.1 present, the loop stops at LibTemp.2.
				// Copies left over from sessions whose write-back was declined keep their numbers
				// taken.
				tempPath = Path.GetTempPath();
				for (
					fileIndex = 0;
					fileIndex < int.MaxValue;
					fileIndex++
					)
				{
					temporaryFilename = Path.Combine(
						tempPath,
						string.Format(
						"LibTemp.{0}",
						fileIndex
						)
						);
					if (!File.Exists(
						temporaryFilename
						))
					{
						break;
					}
				}
				// Set before the open, so that LibraryFilename names the original and not the
				// copy.
				sourceFilename = libraryFilename;
				// Overwrite false makes the copy throw an IOException if the chosen name appeared
				// in the meantime, and the catch below handles it.
				File.Copy(
					sourceFilename,
					temporaryFilename,
					false
					);
				// The copy inherits the original's attributes. ReadOnly is cleared so that the
				// read-write open in InternalOpenLibraryDatabase succeeds and all edits go to the
				// copy.
				File.SetAttributes(
					temporaryFilename,
					File.GetAttributes(
					temporaryFilename
					) &
					~FileAttributes.ReadOnly
					);
				InternalOpenLibraryDatabase(
					temporaryFilename
					);
			}
			catch (IOException exception)
			{
				// Same handling as the read-only branch: a message on IOException, then Close and
				// rethrow.
				if (Environment.UserInteractive)
				{
					MessageBox.Show(
						"The library file is currently open." +
						"\r\n\r\n" +
						"The library file must not be open when " +
						"starting the application.",
						"DorneNor",
						MessageBoxButtons.OK,
						MessageBoxIcon.Error
						);
				}
				Close();
				throw exception;
			}
			catch (Exception exception)
			{
				Close();
				throw exception;
			}
		}

		/// <summary>
		/// Raises the LibraryCollectionChanged event.
		/// </summary>
		[
		Description("Raises the LibraryCollectionChanged event.")
		]
		private void RaiseLibraryCollectionChanged(
			object element,
			CollectionChangeAction action
			)
		{
			// Returns early when there are no subscribers. Otherwise it builds the arguments with
			// the action first, as CollectionChangeEventArgs takes them, and raises the event with
			// this database as sender.
			if (libraryCollectionChanged == null)
			{
				return;
			}
			CollectionChangeEventArgs e;
			e = new CollectionChangeEventArgs(
				action,
				element
				);
			libraryCollectionChanged(
				this,
				e
				);
		}

		/// <summary>
		/// Raises the LibraryCollectionChanging event.
		/// </summary>
		[
		Description("Raises the LibraryCollectionChanging event.")
		]
		private void RaiseLibraryCollectionChanging(
			object element,
			CollectionChangeAction action
			)
		{
			if (libraryCollectionChanging == null)
			{
				return;
			}
			CollectionChangeEventArgs e;
			e = new CollectionChangeEventArgs(
				action,
				element
				);
			libraryCollectionChanging(
				this,
				e
				);
		}

		/// <summary>
		/// Raises the LibraryPropertyChanged event.
		/// </summary>
		[
		Description("Raises the LibraryPropertyChanged event.")
		]
		private void RaiseLibraryPropertyChanged(
			object library,
			string propertyName
			)
		{
			// Property events are raised with the changed library as sender, passed through from
			// library_PropertyChanged.
			if (libraryPropertyChanged == null)
			{
				return;
			}
			PropertyChangedEventArgs e;
			e = new PropertyChangedEventArgs(
				propertyName
				);
			libraryPropertyChanged(
				library,
				e
				);
		}

		/// <summary>
		/// Raises the LibraryPropertyChanging event.
		/// </summary>
		[
		Description("Raises the LibraryPropertyChanging event.")
		]
		private void RaiseLibraryPropertyChanging(
			object library,
			string propertyName
			)
		{
			if (libraryPropertyChanging == null)
			{
				return;
			}
			PropertyChangedEventArgs e;
			e = new PropertyChangedEventArgs(
				propertyName
				);
			libraryPropertyChanging(
				library,
				e
				);
		}

		/// <summary>
		/// Raises the TemplateCollectionChanged event.
		/// </summary>
		[
		Description("Raises the TemplateCollectionChanged event.")
		]
		private void RaiseTemplateCollectionChanged(
			object element,
			CollectionChangeAction action
			)
		{
			// The template raise methods follow the same pattern: collection events carry this
			// database as sender, and property events carry the template.
			if (templateCollectionChanged == null)
			{
				return;
			}
			CollectionChangeEventArgs e;
			e = new CollectionChangeEventArgs(
				action,
				element
				);
			templateCollectionChanged(
				this,
				e
				);
		}

		/// <summary>
		/// Raises the TemplateCollectionChanging event.
		/// </summary>
		[
		Description("Raises the TemplateCollectionChanging event.")
		]
		private void RaiseTemplateCollectionChanging(
			object element,
			CollectionChangeAction action
			)
		{
			if (templateCollectionChanging == null)
			{
				return;
			}
			CollectionChangeEventArgs e;
			e = new CollectionChangeEventArgs(
				action,
				element
				);
			templateCollectionChanging(
				this,
				e
				);
		}

		/// <summary>
		/// Raises the TemplatePropertyChanged event.
		/// </summary>
		[
		Description("Raises the TemplatePropertyChanged event.")
		]
		private void RaiseTemplatePropertyChanged(
			object template,
			string propertyName
			)
		{
			if (templatePropertyChanged == null)
			{
				return;
			}
			PropertyChangedEventArgs e;
			e = new PropertyChangedEventArgs(
				propertyName
				);
			templatePropertyChanged(
				template,
				e
				);
		}

		/// <summary>
		/// Raises the TemplatePropertyChanging event.
		/// </summary>
		[
		Description("Raises the TemplatePropertyChanging event.")
		]
		private void RaiseTemplatePropertyChanging(
			object template,
			string propertyName
			)
		{
			if (templatePropertyChanging == null)
			{
				return;
			}
			PropertyChangedEventArgs e;
			e = new PropertyChangedEventArgs(
				propertyName
				);
			templatePropertyChanging(
				template,
				e
				);
		}

		/// <summary>
		/// Removes a library from the library database.
		/// </summary>
		[
		Description("Removes a library from the library database.")
		]
		public void RemoveLibrary(
			Library library
			)
		{
			// Unregisters a library and deletes its GUID-named entry from storage, but doesn't
			// dispose the instance; RemoveLibraryById does, and a direct caller keeps ownership.
			if (access == LibraryAccess.ReadOnly)
			{
				throw (
					new Exception(
					"Tried to modify a read-only access library database"
					)
					);
			}
			if (!libraryCollection.Contains(library.ObjectId))
			{
				throw (
					new Exception(
					"Library was not found in the library database"
					)
					);
			}
			// The guarded removal from the index comes first, then the cache entry if the library
			// had been loaded.
			internalLibraryChange = true;
			libraryCollection.Remove(library.ObjectId);
			internalLibraryChange = false;
			if (libraryMap.ContainsKey(library.ObjectId))
			{
				libraryMap.Remove(library.ObjectId);
			}
			// Unhooked so that further edits to the removed instance are no longer saved.
			UnhookLibraryEvents(library);
			// Rewrites the Libraries index from the smaller collection; at the next open the
			// leading count decides how many descriptors are read back.
			SaveLibrariesFileChanges();
			storage.RootFolder.Refresh();
			if (storage.RootFolder.ContainsFile(library.ObjectId.ToString()))
			{
				storage.RootFolder.RemoveFile(library.ObjectId.ToString());
			}
			storage.RootFolder.Flush();
			stream.Flush();
		}

		/// <summary>
		/// Removes a library from the library database.
		/// </summary>
		[
		Description("Removes a library from the library database.")
		]
		public void RemoveLibraryById(
			Guid libraryId
			)
		{
			Library library;
			// GetLibrary throws for an unindexed ID, and an indexed library that can't be loaded
			// comes back null and stays registered. A loaded library is removed and then disposed,
			// so the caller must not use it afterwards.
			library = GetLibrary(
				libraryId
				);
			if (library != null)
			{
				RemoveLibrary(
					library
					);
				library.Dispose();
			}
		}

		/// <summary>
		/// Removes a template from the library database.
		/// </summary>
		[
		Description("Removes a template from the library database.")
		]
		public void RemoveTemplate(
			Template template
			)
		{
			// Same steps as RemoveLibrary, except that the Templates index is rewritten inline
			// with the same count-then-descriptors layout and the template's GUID-named folder is
			// removed. The instance is not disposed here.
			if (access == LibraryAccess.ReadOnly)
			{
				throw (
					new Exception(
					"Tried to modify a read-only access library database"
					)
					);
			}
			if (!templateCollection.Contains(template.ObjectId))
			{
				throw (
					new Exception(
					"Template was not found in the library database"
					)
					);
			}
			internalTemplateChange = true;
			templateCollection.Remove(template.ObjectId);
			internalTemplateChange = false;
			if (templateMap.ContainsKey(template.ObjectId))
			{
				templateMap.Remove(template.ObjectId);
			}
			UnhookTemplateEvents(template);
			// Written from position 0 over the old index; the new count ahead of the descriptors
			// tells the loader how many to read, and nothing after them is read.
			templatesFile.Stream.Position = 0;
			new BinaryWriter(
				templatesFile.Stream
				).Write(
				templateCollection.Count
				);
			foreach (
				LibraryObjectDescriptor descriptor in
				templateCollection
				)
			{
				storage.SaveObject(
					templatesFile.Stream,
					descriptor
					);
			}
			templatesFile.Flush();
			storage.RootFolder.Refresh();
			if (storage.RootFolder.ContainsFolder(
				template.ObjectId.ToString()
				))
			{
				storage.RootFolder.RemoveFolder(
					template.ObjectId.ToString()
					);
			}
			storage.RootFolder.Flush();
			stream.Flush();
		}

		/// <summary>
		/// Removes a template from the library database.
		/// </summary>
		[
		Description("Removes a template from the library database.")
		]
		public void RemoveTemplateById(
			Guid templateId
			)
		{
			Template template;
			// As in RemoveLibraryById: an unindexed ID throws, an unloadable template returns null
			// and stays registered, and a loaded one is removed and disposed.
			template = GetTemplate(
				templateId
				);
			if (template != null)
			{
				RemoveTemplate(
					template
					);
				template.Dispose();
			}
		}

		/// <summary>
		/// Saves changes to the Libraries file.
		/// </summary>
		[
		Description("Saves changes to the Libraries file.")
		]
		private void SaveLibrariesFileChanges(
			)
		{
			// Rewrites the whole Libraries index from the in-memory collection, in collection
			// order: the count first, then each descriptor. Example: three libraries give a count
			// of 3 followed by three descriptor records. It runs after every index change and
			// after each library edit.
			if (access == LibraryAccess.ReadOnly)
			{
				throw (
					new Exception(
					"Tried to modify a read-only access library database"
					)
					);
			}
			librariesFile.Stream.Position = 0;
			new BinaryWriter(
				librariesFile.Stream
				).Write(
				libraryCollection.Count
				);
			foreach (
				LibraryObjectDescriptor descriptor in
				libraryCollection
				)
			{
				storage.SaveObject(
					librariesFile.Stream,
					descriptor
					);
			}
			librariesFile.Flush();
		}

		/// <summary>
		/// Saves changes to the Templates file.
		/// </summary>
		[
		Description("Saves changes to the Templates file.")
		]
		private void SaveTemplatesFileChanges(
			)
		{
			if (access == LibraryAccess.ReadOnly)
			{
				throw (
					new Exception(
					"Tried to modify a read-only access library database"
					)
					);
			}
			// The same rewrite for the Templates index.
			templatesFile.Stream.Position = 0;
			new BinaryWriter(
				templatesFile.Stream
				).Write(
				templateCollection.Count
				);
			foreach (
				LibraryObjectDescriptor descriptor in
				templateCollection
				)
			{
				storage.SaveObject(
					templatesFile.Stream,
					descriptor
					);
			}
			templatesFile.Flush();
		}

		/// <summary>
		/// Handles the PropertyChanged event for the templates.
		/// </summary>
		[
		Description("Handles the PropertyChanged event for the templates.")
		]
		private void template_PropertyChanged(
			object sender,
			PropertyChangedEventArgs e
			)
		{
			// Works like library_PropertyChanged, but nothing is saved while the template reports
			// a batch edit in progress; subscribers are still notified of each change.
			if (access == LibraryAccess.ReadOnly)
			{
				throw (
					new Exception(
					"Tried to modify a read-only access library database"
					)
					);
			}
			// During a batch edit nothing is written; the first change after the batch ends
			// rewrites the index and saves the structured object.
			if (!(sender as Template).BatchEditInProgress)
			{
				if (templateCollection.Contains(
					(sender as Template).ObjectId
					))
				{
					templateCollection[
						(sender as Template).ObjectId
						].SetTemplateObject(
						sender as Template
						);
					SaveTemplatesFileChanges();
				}
				storage.RootFolder.Refresh();
				storage.SaveStructuredObject(
					sender as Template
					);
				storage.RootFolder.Flush();
				stream.Flush();
			}
			RaiseTemplatePropertyChanged(
				sender,
				e.PropertyName
				);
		}

		/// <summary>
		/// Handles the PropertyChanging event for the templates.
		/// </summary>
		[
		Description("Handles the PropertyChanging event for the templates.")
		]
		private void template_PropertyChanging(
			object sender,
			PropertyChangedEventArgs e
			)
		{
			// Same veto as for libraries: a rename to a name held by a different template throws,
			// and subscribers are told only when the check passes.
			if (access == LibraryAccess.ReadOnly)
			{
				throw (
					new Exception(
					"Tried to modify a read-only access library database"
					)
					);
			}
			if (
				(e.PropertyName == "Name") &&
				(
				sender is Template
				)
				)
			{
				Template template;
				template = (sender as Template);
				int templateIndex;
				templateIndex = templateCollection.IndexOf(
					template.PendingName
					);
				if ((templateIndex != -1) &&
					(
					templateCollection[templateIndex].ObjectId !=
					template.ObjectId
					)
					)
				{
					throw (
						new Exception(
						"A template with that name already exists in the system"
						)
						);
				}
			}
			RaiseTemplatePropertyChanging(
				sender,
				e.PropertyName
				);
		}

		/// <summary>
		/// Handles the CollectionChanged event for the template GUID collection.
		/// </summary>
		[
		Description(
			"Handles the CollectionChanged event for the template GUID collection."
			)
		]
		private void templateCollection_CollectionChanged(
			object sender,
			CollectionChangeEventArgs e
			)
		{
			// Same guard as the library collection handlers, keyed on internalTemplateChange.
			if (!internalTemplateChange)
			{
				throw (
					new Exception(
					"Template GUID collection changed by external source"
					)
					);
			}
			RaiseTemplateCollectionChanged(
				e.Element,
				e.Action
				);
		}

		/// <summary>
		/// Handles the CollectionChanging event for the template GUID collection.
		/// </summary>
		[
		Description(
			"Handles the CollectionChanging event for the template GUID collection."
			)
		]
		private void templateCollection_CollectionChanging(
			object sender,
			CollectionChangeEventArgs e
			)
		{
			if (!internalTemplateChange)
			{
				throw (
					new Exception(
					"Template GUID collection changed by external source"
					)
					);
			}
			RaiseTemplateCollectionChanging(
				e.Element,
				e.Action
				);
		}

		/// <summary>
		/// Hooks from the library events for the given library.
		/// </summary>
		[
		Description("Hooks from the library events for the given library.")
		]
		private void UnhookLibraryEvents(
			Library library
			)
		{
			// Removes the handler pair added by HookLibraryEvents; removing from an instance that
			// was never hooked has no effect.
			library.PropertyChanging -=
				new PropertyChangedEventHandler(
				library_PropertyChanging
				);
			library.PropertyChanged -=
				new PropertyChangedEventHandler(
				library_PropertyChanged
				);
		}

		/// <summary>
		/// Hooks from the template events for the given template.
		/// </summary>
		[
		Description("Hooks from the template events for the given template.")
		]
		private void UnhookTemplateEvents(
			Template template
			)
		{
			template.PropertyChanging -=
				new PropertyChangedEventHandler(
				template_PropertyChanging
				);
			template.PropertyChanged -=
				new PropertyChangedEventHandler(
				template_PropertyChanged
				);
		}

		#endregion
		#region Events...

		/// <summary>
		/// This event is raised when the library collection has been
		/// changed.
		/// </summary>
		[
		Description(
		"This event is raised when the library collection has been changed."
		)
		]
		public event CollectionChangeEventHandler LibraryCollectionChanged
		{
			// Explicit accessors keep the handlers in the libraryCollectionChanged field, which
			// RaiseLibraryCollectionChanged reads; removing a handler that isn't in the list
			// leaves the list as it was.
			add
			{
				libraryCollectionChanged =
					(CollectionChangeEventHandler)
					Delegate.Combine(
					libraryCollectionChanged,
					value
					);
			}
			remove
			{
				libraryCollectionChanged =
					(CollectionChangeEventHandler)
					Delegate.Remove(
					libraryCollectionChanged,
					value
					);
			}
		}

		/// <summary>
		/// This event is raised when the library collection is about to be
		/// changed.
		/// </summary>
		[
		Description(
		"This event is raised when the library collection is about to be " +
		"changed."
		)
		]
		public event CollectionChangeEventHandler LibraryCollectionChanging
		{
			// Handlers stored here are called only for changes this class makes itself, before
			// each change is applied.
			add
			{
				libraryCollectionChanging =
					(CollectionChangeEventHandler)
					Delegate.Combine(
					libraryCollectionChanging,
					value
					);
			}
			remove
			{
				libraryCollectionChanging =
					(CollectionChangeEventHandler)
					Delegate.Remove(
					libraryCollectionChanging,
					value
					);
			}
		}

		/// <summary>
		/// This event is raised when a library property has been changed.
		/// </summary>
		[
		Description(
		"This event is raised when a library property has been changed."
		)
		]
		public event PropertyChangedEventHandler LibraryPropertyChanged
		{
			// Raised after a library edit has already been saved, with the library as sender.
			add
			{
				libraryPropertyChanged =
					(PropertyChangedEventHandler)
					Delegate.Combine(
					libraryPropertyChanged,
					value
					);
			}
			remove
			{
				libraryPropertyChanged =
					(PropertyChangedEventHandler)
					Delegate.Remove(
					libraryPropertyChanged,
					value
					);
			}
		}

		/// <summary>
		/// This event is raised when a library property is about to be
		/// changed.
		/// </summary>
		[
		Description(
		"This event is raised when a library property is about to be changed."
		)
		]
		public event PropertyChangedEventHandler LibraryPropertyChanging
		{
			// Raised only after a rename has passed the uniqueness check; an exception from a
			// subscriber propagates out through library_PropertyChanging to the library that
			// raised the event.
			add
			{
				libraryPropertyChanging =
					(PropertyChangedEventHandler)
					Delegate.Combine(
					libraryPropertyChanging,
					value
					);
			}
			remove
			{
				libraryPropertyChanging =
					(PropertyChangedEventHandler)
					Delegate.Remove(
					libraryPropertyChanging,
					value
					);
			}
		}

		/// <summary>
		/// This event is raised when the template collection has been
		/// changed.
		/// </summary>
		[
		Description(
		"This event is raised when the template collection has been changed."
		)
		]
		public event CollectionChangeEventHandler TemplateCollectionChanged
		{
			// Template collection changes, forwarded from the guard handler after
			// internalTemplateChange has been checked.
			add
			{
				templateCollectionChanged =
					(CollectionChangeEventHandler)
					Delegate.Combine(
					templateCollectionChanged,
					value
					);
			}
			remove
			{
				templateCollectionChanged =
					(CollectionChangeEventHandler)
					Delegate.Remove(
					templateCollectionChanged,
					value
					);
			}
		}

		/// <summary>
		/// This event is raised when the template collection is about to be
		/// changed.
		/// </summary>
		[
		Description(
		"This event is raised when the template collection is about to be " +
		"changed."
		)
		]
		public event CollectionChangeEventHandler TemplateCollectionChanging
		{
			add
			{
				templateCollectionChanging =
					(CollectionChangeEventHandler)
					Delegate.Combine(
					templateCollectionChanging,
					value
					);
			}
			remove
			{
				templateCollectionChanging =
					(CollectionChangeEventHandler)
					Delegate.Remove(
					templateCollectionChanging,
					value
					);
			}
		}

		/// <summary>
		/// This event is raised when a template property has been changed.
		/// </summary>
		[
		Description(
		"This event is raised when a template property has been changed."
		)
		]
		public event PropertyChangedEventHandler TemplatePropertyChanged
		{
			// Raised for every template edit, including edits made during a batch edit that have
			// not been saved yet.
			add
			{
				templatePropertyChanged =
					(PropertyChangedEventHandler)
					Delegate.Combine(
					templatePropertyChanged,
					value
					);
			}
			remove
			{
				templatePropertyChanged =
					(PropertyChangedEventHandler)
					Delegate.Remove(
					templatePropertyChanged,
					value
					);
			}
		}

		/// <summary>
		/// This event is raised when a template property is about to be changed.
		/// </summary>
		[
		Description(
		"This event is raised when a template property is about to be changed."
		)
		]
		public event PropertyChangedEventHandler TemplatePropertyChanging
		{
			// Raised only after the template rename check passes, with the template as sender.
			add
			{
				templatePropertyChanging =
					(PropertyChangedEventHandler)
					Delegate.Combine(
					templatePropertyChanging,
					value
					);
			}
			remove
			{
				templatePropertyChanging =
					(PropertyChangedEventHandler)
					Delegate.Remove(
					templatePropertyChanging,
					value
					);
			}
		}

		#endregion
		#region Member variables...

		/// <summary>
		/// The library access for the database.
		/// </summary>
		[
		Description("The library access for the database.")
		]
		private LibraryAccess access;

		/// <summary>
		/// The document storage for the library data file.
		/// </summary>
		[
		Description("The document storage for the library data file.")
		]
		private DocumentStorage documentStorage;

		/// <summary>
		/// The document stream for the library database file.
		/// </summary>
		[
		Description("The document stream for the library database file.")
		]
		private DocumentStream documentStream;

		/// <summary>
		/// Internal change to library GUID collection in process.
		/// </summary>
		[
		Description(
			"Internal change to library GUID collection in process."
			)
		]
		private bool internalLibraryChange;

		/// <summary>
		/// Internal change to template GUID collection in process.
		/// </summary>
		[
		Description(
			"Internal change to template GUID collection in process."
			)
		]
		private bool internalTemplateChange;

		/// <summary>
		/// The Libraries document file for the library data file.
		/// </summary>
		[
		Description("The Libraries document file for the library data file.")
		]
		private DocumentFile librariesFile;

		/// <summary>
		/// The library collection.
		/// </summary>
		[
		Description("The library collection.")
		]
		private LibraryObjectCollection libraryCollection;

		/// <summary>
		/// The library map of unique ID to library object instance.
		/// </summary>
		[
		Description("The library map of unique ID to library object instance.")
		]
		private Hashtable libraryMap;

		/// <summary>
		/// The source filename for the original library file.
		/// </summary>
		[
		Description("The source filename for the original library file.")
		]
		private string sourceFilename;

		/// <summary>
		/// The serialization storage for the library data file.
		/// </summary>
		[
		Description("The serialization storage for the library data file.")
		]
		private SerializationStorage storage;

		/// <summary>
		/// The file stream for the library database file.
		/// </summary>
		[
		Description("The file stream for the library database file.")
		]
		private FileStream stream;

		/// <summary>
		/// The template collection.
		/// </summary>
		[
		Description("The template collection.")
		]
		private LibraryObjectCollection templateCollection;

		/// <summary>
		/// The template map of unique ID to template object instance.
		/// </summary>
		[
		Description(
			"The template map of unique ID to template object instance."
			)
		]
		private Hashtable templateMap;

		/// <summary>
		/// The Templates document file for the library data file.
		/// </summary>
		[
		Description("The Templates document file for the library data file.")
		]
		private DocumentFile templatesFile;

		/// <summary>
		/// The filename for the temporary library file.
		/// </summary>
		[
		Description(
			"The filename for the temporary library file."
			)
		]
		private string temporaryFilename;

		/// <summary>
		/// Handlers for the LibraryCollectionChanged event.
		/// </summary>
		private CollectionChangeEventHandler libraryCollectionChanged;

		/// <summary>
		/// Handlers for the LibraryCollectionChanging event.
		/// </summary>
		private CollectionChangeEventHandler libraryCollectionChanging;

		/// <summary>
		/// Handlers for the LibraryPropertyChanged event.
		/// </summary>
		private PropertyChangedEventHandler libraryPropertyChanged;

		/// <summary>
		/// Handlers for the LibraryPropertyChanging event.
		/// </summary>
		private PropertyChangedEventHandler libraryPropertyChanging;

		/// <summary>
		/// Handlers for the TemplateCollectionChanged event.
		/// </summary>
		private CollectionChangeEventHandler templateCollectionChanged;

		/// <summary>
		/// Handlers for the TemplateCollectionChanging event.
		/// </summary>
		private CollectionChangeEventHandler templateCollectionChanging;

		/// <summary>
		/// Handlers for the TemplatePropertyChanged event.
		/// </summary>
		private PropertyChangedEventHandler templatePropertyChanged;

		/// <summary>
		/// Handlers for the TemplatePropertyChanging event.
		/// </summary>
		private PropertyChangedEventHandler templatePropertyChanging;

		#endregion
	}
}
