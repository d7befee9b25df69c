/*
 * Exports a library, a set of its templates and the assemblies those templates depend on into one
 * structured-storage file. The three ExportLibrary overloads chain: the first lets the user pick a
 * library, the second picks a file name, and the third picks templates and assemblies when showUI
 * is set and then writes the file. An ExportInfo stream holds, in order, a marker string, a
 * library clone, the assembly entries and then the template clones. PackAssembly and PackFile
 * store each assembly's module files in a storage folder.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.IO;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Reflection;

using IxdaLio.Serialization;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Library
{
	#region LibraryExportHandler class
	/// <summary>
	/// Library Export Handler class.
	/// </summary>
	[Description("Library Export Handler class.")]
	internal class LibraryExportHandler
	{
		#region Constructors 

		[Description("Constructor.")]
		private LibraryExportHandler()
		{
		}

		#endregion // Constructors 

		#region Methods 

		[Description("Exports a library.")]
		internal static bool ExportLibrary(LibraryDatabase database)
		{
			// make sure we have some libraries
			if (database.LibraryObjects.Count == 0)
			{
				throw new LibraryExportException(LibraryExportSeverityType.Warning,
					"There are no libraries in the system to export");
			}

			LibraryExportLibrarySelector frm = new LibraryExportLibrarySelector(database);
			if (frm.ShowDialog() != DialogResult.OK)
				return false;

			Library library = database.GetLibrary(frm.SelectedLibrary);

			// Only this UI path rejects a library that has no templates; direct callers of the
			// other overloads get no such check.
			if (library.Templates.Count == 0)
			{
				throw new LibraryExportException(LibraryExportSeverityType.Warning,
					"This library has no templates to export");
			}

			return ExportLibrary(database, library);
		}

		[Description("Exports a given library.")]
		internal static bool ExportLibrary(LibraryDatabase database, Library library)
		{
			// show save file dialog
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.DefaultExt = "libexport";
			// The suggested name is the library name plus the extension, so a library named Pumps
			// gives Pumps.libexport.
			dlg.FileName = library.Name + ".libexport";
			dlg.Filter = "Library Export Files (*.libexport)|*.libexport|All Files (*.*)|*.*";
			dlg.Title = "Export Library...";
			if (dlg.ShowDialog() != DialogResult.OK)
				return false;

			return ExportLibrary(database, library, dlg.FileName, true);
		}

		[Description("Exports a given library to the given filename.")]
		internal static bool ExportLibrary(LibraryDatabase database, Library library, string filename, bool showUI)
		{
			// show the template selector
			LibraryObjectCollection templates = null;
			if (showUI)
			{
				LibraryExportTemplateSelector templateSelectorDlg = 
					new LibraryExportTemplateSelector(database, library);
				if (templateSelectorDlg.ShowDialog() != DialogResult.OK)
					return false;
				templates = templateSelectorDlg.SelectedTemplates;
				if (templates.Count == 0)
				{
					// Selecting no templates in the dialog is an Error, while the no-UI branch
					// below accepts an empty result.
					throw new LibraryExportException(LibraryExportSeverityType.Error,
						"Failed to export the library, no templates to export");
				}
			}
			else
			{
				templates = new LibraryObjectCollection();
				// Without UI, every database template whose ObjectId is listed in the library is
				// exported, in the database's order.
				foreach (LibraryObjectDescriptor desc in database.TemplateObjects)
				{
					if (library.Templates.Contains(desc.ObjectId))
						templates.Add(desc);
				}
			}

			// build a list of assemblies used by the templates
			ArrayList assemblyNames = new ArrayList();
			foreach (LibraryObjectDescriptor desc in templates)
			{
				// Each template reports its dependent assembly names, and names already in the
				// list are skipped, so an assembly needed by two templates appears once.
				StringCollection dependentAssemblies = database.GetTemplate(desc).BuildDependencyTree(false);
				foreach (string assemblyName in dependentAssemblies)
				{
					if (!assemblyNames.Contains(assemblyName))
						assemblyNames.Add(assemblyName);
				}
			}
			if (assemblyNames.Count != 0 && showUI)
			{
				LibraryExportAssemblySelector assemblySelectorDlg = new LibraryExportAssemblySelector(assemblyNames);
				if (assemblySelectorDlg.ShowDialog() != DialogResult.OK)
					return false;
				assemblyNames = assemblySelectorDlg.SelectedAssemblyNames;
			}

			// export the library
			FileStream exportStream = null;
			DocumentStream documentStream = null;
			DocumentStorage documentStorage = null;
			SerializationStorage serializationStorage = null;
			DocumentFile exportInfoFile = null;
			bool cleanupOnExit = true;
			try
			{
				// FileMode.Create truncates any existing file; the document header and the storage
				// are then both layered on this one stream.
				exportStream = File.Open(filename, FileMode.Create, FileAccess.ReadWrite);
				StringDictionary header = new StringDictionary();
				documentStream = new DocumentStream();
				documentStream.OpenDocumentForWriting(exportStream, "Diagramming.LibraryExport",
					DocumentDataSchema.StructuredStorage, DottedVersion.BuildVersion(1, 0, 0, 0), header);
				documentStorage = new DocumentStorage();
				documentStorage.CreateStorage(exportStream, 256, 128);
				serializationStorage = new SerializationStorage(documentStorage);
				serializationStorage.LastChanceHandler = new DomSerializationLastChance();
				serializationStorage.ServiceProvider = new DomSerializationServiceProvider(serializationStorage, serializationStorage.RootFolder);

				// create a file for export info
				exportInfoFile = serializationStorage.RootFolder.CreateFile("ExportInfo");
				// This writer and the ones PackAssembly creates all write into the ExportInfo
				// stream, so the write order below is the layout a reader must follow.
				BinaryWriter writer = new BinaryWriter(exportInfoFile.Stream);
				writer.Write("Diagramming.LibraryExport");

				// export the library object, save it as a clone
				using (Library exportLibrary = library.Clone() as Library)
				{
					// The library is saved as a clone that is disposed right after, so the
					// database's own library object is not the one serialized.
					serializationStorage.SaveObject(exportInfoFile.Stream, exportLibrary);
				}

				// write the assemblies to the document
				writer.Write(assemblyNames.Count);
				// The selector gives AssemblyName objects; without it the list holds the names
				// the dependency tree gave, which are loaded the way the selector loads them.
				foreach (object assemblyName in assemblyNames)
					PackAssembly(serializationStorage, exportInfoFile, assemblyName is AssemblyName ? (AssemblyName)assemblyName : AssemblyLoader.Load((string)assemblyName).GetName());

				// write the templates to the document as serialization clones
				writer.Write(templates.Count);
				foreach (LibraryObjectDescriptor desc in templates)
				{
					// Templates are saved as serialization clones, each disposed after its save,
					// in the same order as the count written before them.
					using (Template exportTemplate = database.GetTemplate(desc).SerializationClone())
					{
						serializationStorage.SaveObject(exportInfoFile.Stream, exportTemplate);
					}
				}

				// Reached only when every write succeeded; any exception leaves the flag set, so
				// the finally block deletes the partly written file.
				cleanupOnExit = false;
			}
			finally
			{
				// Resources close in reverse order of creation: info file, service provider, root
				// folder, storage, document, then the file stream.
				if (exportInfoFile != null)
					exportInfoFile.Close();
				if (serializationStorage != null && 
					serializationStorage.ServiceProvider != null)
					((IDisposable)serializationStorage.ServiceProvider).Dispose();
				if (serializationStorage != null && 
					serializationStorage.RootFolder != null)
					serializationStorage.RootFolder.Close();
				if (documentStorage != null)
					documentStorage.Close();
				if (documentStream != null)
					documentStream.CloseDocument();
				if (exportStream != null)
					exportStream.Close();
				if (File.Exists(filename) && cleanupOnExit)
					File.Delete(filename);
			}

			return true;
		}

		/// <summary>
		/// Writes one assembly's entry into the info stream (its file name, its module count, then
		/// each module name), while each module's bytes go into a storage folder named after that
		/// file name.
		/// </summary>
		[Description("Packs a template into a stream using the given binary writer.")]
		private static void PackAssembly(SerializationStorage storage, DocumentFile exportInfoFile, AssemblyName assemblyName)
		{
			// get the assembly info and start the writer
			Assembly assembly = AssemblyLoader.Load(assemblyName);
			BinaryWriter exportInfoWriter = new BinaryWriter(exportInfoFile.Stream);
			// Only the file name of the assembly location is kept, so a location ending in Foo.dll
			// gives Foo.dll, which serves as both entry and folder name.
			string assemblyPath = new FileInfo(assembly.Location).Name;
			exportInfoWriter.Write(assemblyPath);

			// save the assembly files as a folder
			DocumentFolder assemblyFolder = storage.RootFolder.CreateFolder(assemblyPath);
			Module[] modules = assembly.GetModules();
			exportInfoWriter.Write(modules.Length);
			foreach (Module module in modules)
			{
				// write the file name to the info file
				exportInfoWriter.Write(module.Name);

				// write the file to the storage
				PackFile(storage, assemblyFolder, module.Name, module.FullyQualifiedName);
			}
			assemblyFolder.Close();
		}

		/// <summary>
		/// Copies a disk file into a new storage file, preceded by its length written as an
		/// eight-byte long.
		/// </summary>
		[Description("Packs a file into the given serialization storage.")]
		private static void PackFile(SerializationStorage storage, DocumentFolder folder, 
			string storageFileName, string sourceFileName)
		{
			DocumentFile storageFile = folder.CreateFile(storageFileName);
			BinaryWriter writer = new BinaryWriter(storageFile.Stream);
			FileStream fileStream = File.OpenRead(sourceFileName);
			byte[] fileData = new byte[4096];
			long length = fileStream.Length;
			writer.Write(length);
			// Copies in chunks of at most 4096 bytes and shrinks the last read to what remains, so
			// a 10000-byte file is read as 4096, 4096 and 1808 bytes.
			while (length > 0)
			{
				int maxRead = fileData.Length;
				if (maxRead > length)
					maxRead = (int)length;
				int bytesRead = fileStream.Read(fileData, 0, maxRead);
				storageFile.Stream.Write(fileData, 0, bytesRead);
				length -= bytesRead;
			}
			fileStream.Close();
			storageFile.Close();
		}
		#endregion // Methods 
	}
	#endregion // LibraryExportHandler class
}
