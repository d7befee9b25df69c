/*
 * Imports a library export file into a LibraryDatabase. The parameterless ImportLibrary asks the
 * user for a file and passes it to the three-argument overload, which checks the document header
 * and hands the open stream to ImportStructuredLibraryExport. That method checks the schema
 * version and opens structured storage. From one ExportInfo stream it reads a type string, the
 * library object, a template count and the templates, with import assemblies unpacked through
 * ImportAssemblyCache before the count. When a library or template clashes with the database by id
 * or name, dialogs decide if showUI is true and fixed rules apply otherwise. Format errors throw
 * LibraryImportException, and a user cancel returns false.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using IxdaLio.Utility;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix.Library
{
	#region LibraryImportHandler class

	[Description("Library Import Handler class.")]
	internal class LibraryImportHandler
	{
		#region Private constructor

		/// <summary>
		/// Private, so the class is used only through its static methods.
		/// </summary>
		[Description("Constructor.")]
		private LibraryImportHandler()
		{
		}

		#endregion

		#region Import library

		/// <summary>
		/// Imports a library from an exported library file, with user familiarization
		/// if a library by the same name or identifier alerady exists in the database.
		/// </summary>
		[Description("Imports an exported library.")]
		internal static bool ImportLibrary(LibraryDatabase database)
		{
			// Returns false when the user dismisses the file dialog. Otherwise it returns the
			// result of the three-argument overload with the UI on, so clashes prompt the user.
			OpenFileDialog	dlg = new OpenFileDialog();

			dlg.DefaultExt = "libexport";
			dlg.FileName = "*.libexport";
			dlg.Filter = "Library Export Files (*.libexport)|*.libexport|All Files (*.*)|*.*";
			dlg.Title = "Import Library...";
			if (dlg.ShowDialog() != DialogResult.OK)
				return false;

			return ImportLibrary(database, dlg.FileName, true);
		}

		/// <summary>
		/// Returns true after an import and false if the user cancels a library merge prompt.
		/// Header and format problems throw LibraryImportException, after the finally block has
		/// released the stream and deleted any temporary copy.
		/// </summary>
		[Description("Imports an exported library.")]
		internal static bool ImportLibrary(LibraryDatabase database, string filename, bool showUI)
		{
			FileStream	fs = null;
			DocumentStream documentStream = null;
			string			tempFile = null;

			try
			{
				// If the file is read-only, make a temporary copy and read that
				if ((File.GetAttributes(filename) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
				{
					// The copy is needed because the file is opened below with read-write access,
					// which fails on a read-only file. The seed comes from the clock so that
					// separate runs try different names.
					Random		r = new Random((int) DateTime.Now.Ticks);
					
					do
					{
						// The name is relative, so the copy lands in the process's current
						// directory. The loop draws again until it finds a name not already there.
						tempFile = "tempLibEx" + r.Next(999).ToString("###") + ".tmp";
					}
					while (File.Exists(tempFile));
					File.Copy(filename, tempFile, false);
					// File.Copy carries the read-only attribute over, so it is cleared on the copy
					// before the copy is opened for writing.
					File.SetAttributes(tempFile, File.GetAttributes(tempFile) & ~FileAttributes.ReadOnly);
					// From here on every read uses the copy. tempFile stays set so the finally
					// block deletes it.
					filename = tempFile;
				}

				// Open file stream and create reader
				fs = File.Open(filename, FileMode.Open, FileAccess.ReadWrite);
				documentStream = new DocumentStream();
				documentStream.OpenDocumentForReading(fs);
				// The checks run in order: raw file, then file type, then the .NET serialized
				// schema with its own message, then any schema other than structured storage.
				if (documentStream.IsRawFile)
				{
					throw new LibraryImportException(
						LibraryImportSeverityType.Error,
						"Invalid file format for library export");
				}

				// Check file type
				if (documentStream.Header.FileType != "Diagramming.LibraryExport")
				{
					throw new LibraryImportException(
						LibraryImportSeverityType.Error,
						"Failed to load library export, file is not a library export file");
				}

				if (documentStream.Header.DataSchema == DocumentDataSchema.DotNetSerialized)
				{
					throw new LibraryImportException(
						LibraryImportSeverityType.Error,
						"Deserialization of .NET serialized library exports is no longer supported");
				}
				if (documentStream.Header.DataSchema != DocumentDataSchema.StructuredStorage)
				{
					throw new LibraryImportException(
						LibraryImportSeverityType.Error,
						"Failed to load file, unsupported library export data schema");
				}
				// The already opened FileStream is passed on, so the structured reader works on
				// the same file. A false result means the user cancelled a library merge prompt.
				if (!ImportStructuredLibraryExport(
						database,
						documentStream,
						fs,
						showUI))
				{
					return false;
				}
			}
			finally
			{
				// Normal cleanup is that found in the finally block
				if (documentStream != null)
					documentStream.CloseDocument();
				if (fs != null)
					fs.Close();
				// The temporary copy is deleted last, after the document and file stream are
				// closed, because Windows refuses to delete a file that is still open.
				if (tempFile != null)
					File.Delete(tempFile);
			}

			return true;
		}

		#region ImportStructuredLibraryExport method

		/// <summary>
		/// Reads one export from the stream and merges its library and templates into the database.
		/// Returns false only when the user cancels a library merge dialog, and true otherwise.
		/// </summary>
		[Description("Imports structured serialized library export data.")]
		private static bool ImportStructuredLibraryExport(
			LibraryDatabase database,
			DocumentStream documentStream,
			Stream stream,
			bool showUI)
		{
			if (documentStream.Header.SchemaVersion !=
					DottedVersion.BuildVersion((byte) 1, (byte) 0, (byte) 0, (byte) 0))
			{
				throw new LibraryImportException(
					LibraryImportSeverityType.Error,
					"Failed to load file, unsupported library export data schema version");
			}

			SerializationStorage	storage = null;
			DocumentStorage		documentStorage = null;
			DocumentFile			infoFile = null;

			try
			{
				documentStorage = new DocumentStorage();
				documentStorage.OpenStorage(stream);
				storage = new SerializationStorage(documentStorage);
				// The handler and service provider are attached before the first LoadObject call,
				// so every object deserialized below goes through them.
				storage.LastChanceHandler = new DomSerializationLastChance();
				storage.ServiceProvider = new DomSerializationServiceProvider(
					storage,
					storage.RootFolder);

				// Load the export info
				infoFile = storage.RootFolder.OpenFile("ExportInfo");
				// The reader and LoadObject share infoFile.Stream, so the reads below must follow
				// the export's order. That order is the type string, the library, and then, after
				// assembly unpacking, the template count and the templates.
				BinaryReader	reader = new System.IO
					.BinaryReader(infoFile.Stream);
				string			fileType = reader.ReadString();

				if (fileType != "Diagramming.LibraryExport")
				{
					throw new LibraryImportException(
						LibraryImportSeverityType.Error,
						"Failed to load file, invalid stored file type");
				}

				// Load the library
				Library					library =
					storage.LoadObject(infoFile.Stream) as Library;

				// The loaded list is emptied so that the library lists only the templates this
				// import adds.
				library.Templates.Clear();
				// An id match is checked first, and the name only when the id is new. Example: an
				// export whose id is already present gets the id dialog even if its name differs.
				// A new id with an existing name gets the name dialog.
				if (database.LibraryObjects.Contains(library.ObjectId))
				{
					if (showUI)
					{
						// Merge the dropped library with the existing one?
						LibraryMergeOptionDialog	dlg = new LibraryMergeOptionDialog(LibraryMergeAction.Import, true);

						// Cancelling here returns false before any template is read. The finally
						// block still runs.
						if (dlg.ShowDialog() != DialogResult.OK)
							return false;
						switch (dlg.Option)
						{
							case LibraryMergeOption.ReplaceExisting:
							{
								// The database entry is swapped for the imported object, which
								// keeps its own id.
								database.RemoveLibraryById(library.ObjectId);
								database.AddLibrary(library);
								break;
							}

							case LibraryMergeOption.CreateNew:
							{
								// Create the library with a unique ID and name
								library = LibraryMergeHandler.CloneLibrary(database, library);
								database.AddLibrary(library);
								break;
							}

							case LibraryMergeOption.UseExisting:
							{
								// The imported object is dropped. Templates below are added to the
								// existing library's list, merging the two.
								library = database.GetLibrary(library.ObjectId);
								break;
							}

							default:
							{
								throw new Exception("Unhandled merge option");
							}
						}
					}
					else
					{
						// Use the existing library without changing it
						library = database.GetLibrary(library.ObjectId);
					}
				}
				else if (database.LibraryObjects.Contains(library.Name))
				{
					if (showUI)
					{
						// This dialog takes no allowReplace flag, so all three choices are
						// offered.
						LibraryNameMergeOptionDialog	dlg = new LibraryNameMergeOptionDialog(LibraryMergeAction.Import);

						if (dlg.ShowDialog() != DialogResult.OK)
							return false;
						switch (dlg.Option)
						{
							case LibraryNameMergeOption.ReplaceExisting:
							{
								// The current holder of the name is looked up first because
								// removal works by id, and the imported library keeps its own id.
								Library	existingLibrary = database.GetLibrary(library.Name);

								database.RemoveLibraryById(existingLibrary.ObjectId);
								database.AddLibrary(library);
								break;
							}

							case LibraryNameMergeOption.CreateNewName:
							{
								// Create the library with a unique ID and name
								LibraryMergeHandler.EnsureUniqueLibraryName(
									database,
									library);
								database.AddLibrary(library);
								break;
							}

							case LibraryNameMergeOption.UseExisting:
							{
								library = database.GetLibrary(library.Name);
								break;
							}

							default:
							{
								throw new Exception("Unhandled merge option");
							}
						}
					}
					else
					{
						// Use the existing library without changing it
						library = database.GetLibrary(library.Name);
					}
				}
				else
				{
					library.Templates.Clear();
					database.AddLibrary(library);
				}

				// The cache lives for the whole template loop and is disposed when the loop
				// finishes or throws.
				using (ImportAssemblyCache	cache = new ImportAssemblyCache(database.LibraryFilename))
				{
					int		count;

					// Load storage and extract dynamic assemblies.
					cache.UnpackImportAssemblies(storage, infoFile);

					// Load the templates
					count = reader.ReadInt32();
					{
						// These start as AskUser and persist across iterations. Once a prompt
						// returns with ApplyToAll, later clashes of the same kind reuse that
						// choice without asking.
						LibraryTemplateMergeOption		option = LibraryTemplateMergeOption.AskUser;
						LibraryTemplateNameMergeOption	nameOption = LibraryTemplateNameMergeOption.AskUser;
						
						for (int index = 0; index < count; index++)
						{
							Template	template =
								storage.LoadObject(infoFile.Stream) as Template;

							// In case a "proxy" template was serialized, ensure it is deserialized
							// and then gets its serialization clone.
							template.EnsureDeserializationComplete();
							template = (Template) template.SerializationClone();
							// With the UI, each clash branch updates the library's list itself.
							bool	includeTemplate = !showUI ||
								!(database.TemplateObjects.Contains(template.ObjectId) ||
								database.TemplateObjects.Contains(template.Name));

							// Without the UI, a clashing template replaces the stored one by id or
							// by name, the opposite of the library rule above. includeTemplate is
							// then true, so the check at the loop's end lists it.
							if (database.TemplateObjects.Contains(template.ObjectId))
							{
								// Overwrite existing
								if (showUI)
								{
									LibraryTemplateMergeOption	myOption = option;

									if (myOption == LibraryTemplateMergeOption.AskUser)
									{
										LibraryTemplateMergeOptionDialog	dlg = new LibraryTemplateMergeOptionDialog(template.Name);

										// Cancel is turned off and the dialog result is ignored.
										// Only the chosen option is read, so the loop cannot be
										// abandoned midway.
										dlg.AllowCancel = false;
										dlg.ShowDialog();
										myOption = dlg.Option;
										if (dlg.ApplyToAll)
											option = myOption;
									}
									switch (myOption)
									{
										// Skip leaves the template out of the database and,
										// because includeTemplate is false for clashes, out of the
										// library's list.
										case LibraryTemplateMergeOption.Skip:
										{
											// Do nothing.
											break;
										}

										case LibraryTemplateMergeOption.ReplaceExisting:
										{
											database.RemoveTemplateById(template.ObjectId);
											database.AddTemplate(template);
											library.Templates.Add(template.ObjectId);
											break;
										}

										case LibraryTemplateMergeOption.CreateNew:
										{
											// The clone, not the loaded template, goes into the
											// database and the library's list. The loaded one is
											// discarded.
											Template	newTemplate =
												LibraryMergeHandler.CloneTemplate(
													database,
													template);

											database.AddTemplate(newTemplate);
											library.Templates
												.Add(newTemplate.ObjectId);
											break;
										}

										case LibraryTemplateMergeOption.UseExisting:
										{
											// The imported template has the same id as the stored
											// one, so listing that id refers to the stored
											// template.
											library.Templates.Add(template.ObjectId);
											break;
										}
									}
								}
								else
								{
									database.RemoveTemplateById(template.ObjectId);
									database.AddTemplate(template);
								}
							}
							else if (database.TemplateObjects.Contains(template.Name))
							{
								// Handle name conflict
								if (showUI)
								{
									LibraryTemplateNameMergeOption	myNameOption =
										nameOption;

									if (myNameOption ==
											LibraryTemplateNameMergeOption
												.AskUser)
									{
										LibraryTemplateNameMergeOptionDialog	dlg = new LibraryTemplateNameMergeOptionDialog(template.Name);

										dlg.AllowCancel = false;
										dlg.ShowDialog();
										myNameOption = dlg.Option;
										if (dlg.ApplyToAll)
											nameOption = myNameOption;
									}
									switch (myNameOption)
									{
										case LibraryTemplateNameMergeOption.Skip:
										{
											// Do nothing.
											break;
										}

										case
											LibraryTemplateNameMergeOption
											.ReplaceExisting:
										{
											// Removal goes through the stored template's id
											// because the imported one carries a different id.
											Template	existingTemplate =
												database.GetTemplate(template.Name);

											database.RemoveTemplateById(
												existingTemplate.ObjectId);
											database.AddTemplate(template);
											library.Templates.Add(template.ObjectId);
											break;
										}

										case
											LibraryTemplateNameMergeOption
											.CreateNewName:
										{
											// Create the template with a unique name
											LibraryMergeHandler.EnsureUniqueTemplateName(
												database,
												template);
											database.AddTemplate(template);
											library.Templates.Add(template.ObjectId);
											break;
										}

										case
											LibraryTemplateNameMergeOption
											.UseExisting:
										{
											// The stored template's id is listed, since the
											// imported template with the same name is not added.
											Template	existingTemplate =
												database.GetTemplate(template.Name);

											library.Templates
												.Add(existingTemplate.ObjectId);
											break;
										}
									}
								}
								else
								{
									database.RemoveTemplateById(
										database.GetTemplate(template.Name).ObjectId);
									database.AddTemplate(template);
								}
							}
							else
								database.AddTemplate(template);

							// Be sure the template is included
							if (includeTemplate && !library.Templates.Contains(template.ObjectId))
								library.Templates.Add(template.ObjectId);
						}
					}
				}
			}
			finally
			{
				// Normal cleanup is that found in the finally block
				if (infoFile != null)
					infoFile.Close();
				// Cleanup releases the info file, the service provider, the root folder and then
				// the underlying document storage.
				if (storage != null && storage.ServiceProvider != null)
					storage.ServiceProvider.Dispose();
				if (storage != null && storage.RootFolder != null)
					storage.RootFolder.Close();
				if (documentStorage != null)
					documentStorage.Close();

				// Clean out the library folder of old "deleteMe_*" files.  It will
				// be OK to delete most, and will possibly not be able to delete the
				// ones that are being used by an open document.  It would be nice
				// to know which files named "deleteMe_*" were loaded by this process,
				// but the OS does not seem to want to reveal that info.
				string[]	badFiles = Directory.GetFiles(
					Path.GetDirectoryName(database.LibraryFilename),
					"deleteMe_*");

				// Each delete is tried separately and its failure ignored, so one locked file
				// neither stops the rest nor hides an exception from the try block. The sweep also
				// runs after a cancel or a failed import.
				foreach (string file in badFiles)
				{
					try
					{
						File.Delete(file);
					}
					catch
					{
					}
				}
			}

			return true;
		}

		#endregion

		#endregion
	}

	#endregion
}
