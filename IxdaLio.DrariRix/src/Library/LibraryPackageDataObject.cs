/*
 * Static helpers read a library package and its accompanying values out of a Windows Forms data
 * object, such as one from a clipboard paste or a drop. Each value sits under its own custom
 * format name, so whatever fills the data object must use these same strings. The small getters
 * catch any exception and return a fallback value. GetLibraryPackageObject instead rebuilds the
 * package by loading a serialized storage that is carried as a byte array.
 */
using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using IxdaLio.Serialization;

namespace IxdaLio.DrariRix.Clipboard
{
	/// <summary>
	/// Reads a library package (a library with its templates) from a clipboard or drag and drop
	/// data object, in the formats named here.
	/// </summary>
	[Description("Library Package Data Object class.")]
	public sealed class LibraryPackageDataObject
	{
		[Description("The format string for the library file name.")]
		public const string LibraryFileNameFormat = "IxdaLio.LibraryPackage-LibraryFileName";

		[Description("The format string for the source process ID.")]
		public const string ProcessIdFormat = "IxdaLio.LibraryPackage-ProcessId";

		[Description("The format string for the referenced assembly locations.")]
		public const string ReferenceAssemblyLocationsFormat = "IxdaLio.LibraryPackage-ReferenceAssemblyLocations";

		[Description("The format string for the library package action.")]
		public const string LibraryPackageActionFormat = "IxdaLio.LibraryPackage-LibraryPackageAction";

		[Description("The format string for the library package stream.")]
		public const string LibraryPackageStreamFormat = "IxdaLio.LibraryPackage-LibraryPackageStream";

		/// <summary>
		/// Private, so the class is used only through its static members.
		/// </summary>
		private LibraryPackageDataObject()
		{
		}

		[Description("Gets the library package action from the given data object.")]
		public static LibraryPackageAction GetLibraryPackageAction(IDataObject dataObject)
		{
			try
			{
				// A missing format gives null, and unboxing null throws, as does a value of
				// another type; both end in the catch and return Unknown.
				if (dataObject != null)
					return (LibraryPackageAction)dataObject.GetData(LibraryPackageActionFormat);
			}
			catch
			{
			}
			return LibraryPackageAction.Unknown;
		}

		[Description("Gets the library filename from the given data object.")]
		public static string GetLibraryPackageLibraryFilename(IDataObject dataObject)
		{
			try
			{
				// A missing format casts to null and is returned as null; only an exception leads
				// to string.Empty.
				if (dataObject != null)
					return (string)dataObject.GetData(LibraryFileNameFormat);
			}
			catch
			{
			}
			return string.Empty;
		}

		[Description("Gets the collection of referenced assemblies from the given data object.")]
		public static StringCollection GetLibraryReferencedAssemblyLocations(IDataObject dataObject)
		{
			try
			{
				// Returns null both when the format is missing and when its value is not a
				// StringCollection.
				if (dataObject != null)
					return (StringCollection)dataObject.GetData(ReferenceAssemblyLocationsFormat);
			}
			catch
			{
			}
			return null;
		}

		[Description("Gets the library package from the package stream of the given data object.")]
		public static LibraryPackage GetLibraryPackageObject(IDataObject dataObject)
		{
			// Returns null when the stream format is absent or holds something other than a byte
			// array.
			if (dataObject == null || !dataObject.GetDataPresent(LibraryPackageStreamFormat))
				return null;
			byte[] packageStream = dataObject.GetData(LibraryPackageStreamFormat) as byte[];
			if (packageStream == null)
				return null;

			MemoryStream memoryStream = null;
			DocumentStorage documentStorage = null;
			SerializationStorage serializationStorage = null;
			DocumentFile documentFile = null;
			LibraryPackage libraryPackage = null;
			// Builds the loading chain in order. The bytes become a memory stream, a document
			// storage is opened on it, and a serialization storage is set up on that with its
			// last-chance handler and service provider. Then the file named Package is opened in
			// the root folder and its stream is loaded.
			try
			{
				memoryStream = new MemoryStream(packageStream);
				documentStorage = new DocumentStorage();
				documentStorage.OpenStorage(memoryStream);
				serializationStorage = new SerializationStorage(documentStorage);
				serializationStorage.LastChanceHandler = new DomSerializationLastChance();
				serializationStorage.ServiceProvider = new DomSerializationServiceProvider(serializationStorage,
					serializationStorage.RootFolder);
				documentFile = serializationStorage.RootFolder.OpenFile("Package");
				// Comes out null if the loaded object is not a LibraryPackage.
				libraryPackage = serializationStorage.LoadObject(documentFile.Stream) as LibraryPackage;
			}
			finally
			{
				// Closes everything in reverse order of opening. Each step is null-checked because
				// an exception may stop the try partway. There is no catch, so such an exception
				// still reaches the caller once cleanup is done.
				if (documentFile != null)
					documentFile.Close();
				if (serializationStorage != null && serializationStorage.ServiceProvider != null)
					serializationStorage.ServiceProvider.Dispose();
				if (serializationStorage != null && serializationStorage.RootFolder != null)
					serializationStorage.RootFolder.Close();
				if (documentStorage != null)
					documentStorage.Close();
				if (memoryStream != null)
					memoryStream.Close();
			}
			return libraryPackage;
		}

		[Description("Determines if the library package is from the current process or another application.")]
		public static bool IsFromCurrentProcess(IDataObject dataObject)
		{
			try
			{
				// Compares the stored process ID with this process's ID; a missing format or a
				// value that is not an int gives false.
				if (dataObject != null && dataObject.GetDataPresent(ProcessIdFormat))
					return (int)dataObject.GetData(ProcessIdFormat) == Process.GetCurrentProcess().Id;
			}
			catch
			{
			}
			return false;
		}

		[Description("Determines if the given data object is a library package or not.")]
		public static bool IsLibraryPackage(IDataObject dataObject)
		{
			try
			{
				// Only the process ID format is checked, so a true result does not ensure that
				// GetLibraryPackageObject finds a package stream.
				if (dataObject != null)
					return dataObject.GetDataPresent(ProcessIdFormat);
			}
			catch
			{
			}
			return false;
		}
	}
}
