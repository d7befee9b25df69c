using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.ComponentModel;

using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	namespace Clipboard
	{
		/// <summary>
		/// Diagram Package Data Object class.
		/// </summary>
		[Description("Diagram Package Data Object class.")]
		public class DiagramPackageDataObject : IDataObject
		{
			/// <summary>
			/// The format string for the data object ID.
			/// </summary>
			[Description("The format string for the data object ID.")]
			public const string	DataObjectIdFormat = "IxdaLio.DiagramPackage-DataObjectId";

			/// <summary>
			/// The format string for the source process ID.
			/// </summary>
			[Description("The format string for the source process ID.")]
			public const string	ProcessIdFormat = "IxdaLio.DiagramPackage-ProcessId";

			/// <summary>
			/// The format string for the base object type.
			/// </summary>
			[Description("The format string for the base object type.")]
			public const string	BaseObjectTypeFormat = "IxdaLio.DiagramPackage-BaseObjectType";

			/// <summary>
			/// The format string for the base object stream.
			/// </summary>
			[Description("The format string for the base object stream.")]
			public const string	BaseObjectStreamFormat = "IxdaLio.DiagramPackage-BaseObjectStream";

			/// <summary>
			/// The format string for the associated base object type.
			/// </summary>
			[Description("The format string for the associated base object type.")]
			public const string	AssociatedBaseObjectTypeFormat = "IxdaLio.DiagramPackage-AssociatedBaseObjectType";

			/// <summary>
			/// The format string for the associated base object stream.
			/// </summary>
			[Description("The format string for the associated base object stream.")]
			public const string	AssociatedBaseObjectStreamFormat = "IxdaLio.DiagramPackage-AssociatedBaseObjectStream";

			/// <summary>
			/// The document object type ID.
			/// </summary>
			[Description("The document object type ID.")]
			public const int	DocumentObjectType = 1;

			/// <summary>
			/// The page object type ID.
			/// </summary>
			[Description("The page object type ID.")]
			public const int	PageObjectType = 2;

			/// <summary>
			/// The layer object type ID.
			/// </summary>
			[Description("The layer object type ID.")]
			public const int	LayerObjectType = 3;

			/// <summary>
			/// The element object type ID.
			/// </summary>
			[Description("The element object type ID.")]
			public const int	ElementObjectType = 4;

			/// <summary>
			/// The object ID for this object.
			/// </summary>
			[Description("The object ID for this object.")]
			private long		objectId;
			
			/// <summary>
			/// The source process ID used to determine format requirements.
			/// </summary>
			[Description("The source process ID used to determine format requirements.")]
			private int			sourceProcessId;
			
			/// <summary>
			/// The base object for this object.
			/// </summary>
			[Description("The base object for this object.")]
			private BaseObject	baseObject;
			
			/// <summary>
			/// The associated base object for this object.
			/// </summary>
			[Description("The associated base object for this object.")]
			private BaseObject	associatedBaseObject;

			/// <summary>
			/// The cached object stream for the base object.
			/// </summary>
			[Description("The cached object stream for the base object.")]
			private byte[]		baseObjectStream;
			
			/// <summary>
			/// The cached object stream for the associated base object.
			/// </summary>
			[Description("The cached object stream for the associated base object.")]
			private byte[]		associatedBaseObjectStream;

			/// <summary>
			/// Constructor.
			/// </summary>
			[Description("Constructor.")]
			public DiagramPackageDataObject(BaseObject baseObject, bool clipboardDataObject)
			{
				// Both IDs start at -1, meaning "no live source". -1 is also the value
				// SetProcessDead restores, and it hides DataObjectIdFormat.
				sourceProcessId = -1;
				objectId = -1;

				sourceProcessId = Process.GetCurrentProcess().Id;
				// The object registers itself before its fields are assigned. Same-process pastes
				// look it up by this ID instead of deserializing, so the ID must come from
				// ClipboardObjectTable.
				objectId = ClipboardObjectTable.AddClipping(this, clipboardDataObject);

				this.baseObject = baseObject;
			}
			
			/// <summary>
			/// Constructor.
			/// </summary>
			[Description("Constructor.")]
			public DiagramPackageDataObject(BaseObject baseObject, BaseObject associatedBaseObject, bool clipboardDataObject)
			{
				// Both IDs start at -1, meaning "no live source". -1 is also the value
				// SetProcessDead restores, and it hides DataObjectIdFormat.
				sourceProcessId = -1;
				objectId = -1;

				sourceProcessId = Process.GetCurrentProcess().Id;
				// The object registers itself before its fields are assigned. Same-process pastes
				// look it up by this ID instead of deserializing, so the ID must come from
				// ClipboardObjectTable.
				objectId = ClipboardObjectTable.AddClipping(this, clipboardDataObject);

				this.baseObject = baseObject;
				this.associatedBaseObject = associatedBaseObject;
			}

			/// <summary>
			/// Determines if there is a diagram package on the clipboard.
			/// </summary>
			[Description("Determines if there is a diagram package on the clipboard.")]
			public static bool ClipboardContainsDiagramPackage()
			{
				// Clipboard access can throw, for example when another application holds the
				// clipboard. Any failure is reported as "no package".
				try
				{
					return IsDiagramPackage(System.Windows.Forms.Clipboard.GetDataObject());
				}
				catch
				{
				}

				return false;
			}

			/// <summary>
			/// Gets the data for the given format of data requested.
			/// </summary>
			[Description("Gets the data for the given format of data requested.")]
			public object GetData(string format)
			{
				return GetData(format, true);
			}

			/// <summary>
			/// Gets the data for the given type of data requested.
			/// </summary>
			[Description("Gets the data for the given type of data requested.")]
			public object GetData(Type format)
			{
				// Type-based requests are not supported and always yield null.
				// GetDataPresent(Type) always answers false to match.
				return null;
			}

			/// <summary>
			/// Gets the data for the given format of data requested.
			/// </summary>
			[Description("Gets the data for the given format of data requested.")]
			public object GetData(string format, bool autoConvert)
			{
				// The process ID is always answered, even when it is -1. Readers use its presence
				// to detect a package and its value to choose between the ID path and the stream
				// path.
				if(format == ProcessIdFormat)
				{
					return sourceProcessId;
				}
				else if(format == DataObjectIdFormat)
				{
					// After SetProcessDead the in-process ID is withheld, so readers cannot
					// resolve it through the object table.
					if(sourceProcessId == -1)
						return null;

					return objectId;
				}
				else if(format == BaseObjectTypeFormat)
				{
					// The order matters only if these types overlap. Answers are 1 to 4, or -1 for
					// any other BaseObject type.
					if(BaseObject is Document)
						return DocumentObjectType;
					else if(BaseObject is Page)
						return PageObjectType;
					else if(BaseObject is Layer)
						return LayerObjectType;
					else if(BaseObject is Element)
						return ElementObjectType;

					return -1;
				}
				else if(format == BaseObjectStreamFormat)
				{
					// The stream is built on the first request and then cached. Changes made to
					// BaseObject after that are not reflected in later reads.
					if(baseObjectStream == null)
					{
						MemoryStream						ms = null;
						DocumentStorage						documentStorage = null;
						SerializationStorage				serializationStorage = null;
						DocumentFile						file = null;

						try
						{
							ms = new MemoryStream();

							documentStorage = new DocumentStorage();
							// The reader opens this storage and then the file named "Package".
							// Both the storage layout and the file name must stay in step with
							// GetDiagramPackageObject(byte[]).
							documentStorage.CreateStorage(ms, 128, 128);

							serializationStorage = new SerializationStorage(documentStorage);
							serializationStorage.LastChanceHandler = new DomSerializationLastChance();
							serializationStorage.ServiceProvider = new DomSerializationServiceProvider(serializationStorage, serializationStorage.RootFolder);

							file = serializationStorage.RootFolder.CreateFile("Package");

							if(BaseObject is Element)
							{
								// A clone is serialized, so the live element is never written or
								// modified here.
								Element				element = BaseObject.Clone() as Element;

								// Inside an ElementContainer the location is container-relative.
								// It is converted to world coordinates so the pasted element does
								// not depend on the original container.
								if((BaseObject as Element).Container is ElementContainer)
								{
									element.Location = (BaseObject as Element).Container.ContainerToWorld((BaseObject as Element).Location);
								}

								serializationStorage.SaveObject(file.Stream, element);
							}
							else
							{
								serializationStorage.SaveObject(file.Stream, BaseObject.Clone());
							}
						}
						finally
						{
							// Resources are released in the reverse order of their creation: file,
							// service provider, root folder, storage, then the memory stream.
							if(file != null)
								file.Close();

							if(serializationStorage != null && serializationStorage.ServiceProvider != null)
								serializationStorage.ServiceProvider.Dispose();

							if(serializationStorage != null && serializationStorage.RootFolder != null)
								serializationStorage.RootFolder.Close();

							if(documentStorage != null)
								documentStorage.Close();

							if(ms != null)
								ms.Close();
						}

						// The buffer is taken only after the storage has been closed, so it holds
						// whatever the close wrote.
						baseObjectStream = ms.GetBuffer();
					}

					return baseObjectStream;
				}
				else if(AssociatedBaseObject != null)
				{
					// The associated formats are answered only when an associated object exists.
					// Otherwise the request falls through to null.
					if(format == AssociatedBaseObjectTypeFormat)
					{
						if(AssociatedBaseObject is Document)
							return DocumentObjectType;
						else if(AssociatedBaseObject is Page)
							return PageObjectType;
						else if(AssociatedBaseObject is Layer)
							return LayerObjectType;
						else if(AssociatedBaseObject is Element)
							return ElementObjectType;

						return -1;
					}
					else if(format == AssociatedBaseObjectStreamFormat)
					{
						// The stream is built on the first request and cached, the same way as the
						// base object stream. Here the clone is saved without any location
						// conversion.
						if(associatedBaseObjectStream == null)
						{
							MemoryStream						ms = null;
							DocumentStorage						documentStorage = null;
							SerializationStorage				serializationStorage = null;
							DocumentFile						file = null;

							try
							{
								ms = new MemoryStream();

								documentStorage = new DocumentStorage();
								documentStorage.CreateStorage(ms, 128, 128);

								serializationStorage = new SerializationStorage(documentStorage);
								serializationStorage.LastChanceHandler = new DomSerializationLastChance();
								serializationStorage.ServiceProvider = new DomSerializationServiceProvider(serializationStorage, serializationStorage.RootFolder);

								// The file name "Package" must match the name opened by
								// GetDiagramPackageAssociatedObject(byte[]).
								file = serializationStorage.RootFolder.CreateFile("Package");

								serializationStorage.SaveObject(file.Stream, AssociatedBaseObject.Clone());
							}
							finally
							{
								if(file != null)
									file.Close();

								if(serializationStorage != null && serializationStorage.ServiceProvider != null)
									serializationStorage.ServiceProvider.Dispose();

								if(serializationStorage != null && serializationStorage.RootFolder != null)
									serializationStorage.RootFolder.Close();

								if(documentStorage != null)
									documentStorage.Close();

								if(ms != null)
									ms.Close();
							}

							associatedBaseObjectStream = ms.GetBuffer();
						}

						return associatedBaseObjectStream;
					}
				}

				return null;
			}

			/// <summary>
			/// Determines whether or not the given format of data is present.
			/// </summary>
			[Description("Determines whether or not the given format of data is present.")]
			public bool GetDataPresent(string format)
			{
				return GetDataPresent(format, true);
			}

			/// <summary>
			/// Determines whether or not the given type of data is present.
			/// </summary>
			[Description("Determines whether or not the given type of data is present.")]
			public bool GetDataPresent(Type format)
			{
				return false;
			}

			/// <summary>
			/// Determines whether or not the given format of data is present.
			/// </summary>
			[Description("Determines whether or not the given format of data is present.")]
			public bool GetDataPresent(string format, bool autoConvert)
			{
				// The answers here must agree with GetData and GetFormats. DataObjectIdFormat is
				// present only while the source process is marked alive.
				if(format == ProcessIdFormat)
				{
					return true;
				}
				else if(format == DataObjectIdFormat)
				{
					return sourceProcessId != -1;
				}
				else if(format == BaseObjectTypeFormat)
				{
					return true;
				}
				else if(format == BaseObjectStreamFormat)
				{
					return true;
				}
				else if(AssociatedBaseObject != null)
				{
					if(format == AssociatedBaseObjectTypeFormat)
					{
						return true;
					}
					else if(format == AssociatedBaseObjectStreamFormat)
					{
						return true;
					}
				}

				return false;
			}

			/// <summary>
			/// Gets the base object from the an object stream read from the source data object.
			/// </summary>
			[Description("Gets the base object from the an object stream read from the source data object.")]
			private static BaseObject GetDiagramPackageAssociatedObject(byte [] baseObjectStream)
			{
				MemoryStream						ms = null;
				BaseObject							baseObject = null;
				DocumentStorage						documentStorage = null;
				SerializationStorage				serializationStorage = null;
				DocumentFile						file = null;
				
				try
				{
					// This is the inverse of the serialization in GetData. It opens the storage
					// and reads the object from the file named "Package".
					ms = new MemoryStream(baseObjectStream);

					documentStorage = new DocumentStorage();
					documentStorage.OpenStorage(ms);

					serializationStorage = new SerializationStorage(documentStorage);
					serializationStorage.LastChanceHandler = new DomSerializationLastChance();
					serializationStorage.ServiceProvider = new DomSerializationServiceProvider(serializationStorage, serializationStorage.RootFolder);

					file = serializationStorage.RootFolder.OpenFile("Package");

					// A stored object that is not a BaseObject yields null.
					baseObject = serializationStorage.LoadObject(file.Stream) as BaseObject;
				}
				finally
				{
					if(file != null)
						file.Close();
					
					if(serializationStorage != null && serializationStorage.ServiceProvider != null)
						serializationStorage.ServiceProvider.Dispose();

					if(serializationStorage != null && serializationStorage.RootFolder != null)
						serializationStorage.RootFolder.Close();

					if(documentStorage != null)
						documentStorage.Close();

					if(ms != null)
						ms.Close();
				}

				return baseObject;
			}
			
			/// <summary>
			/// Gets the base object from an object ID read from the source data object.
			/// </summary>
			[Description("Gets the base object from an object ID read from the source data object.")]
			private static BaseObject GetDiagramPackageAssociatedObject(long objectId)
			{
				// This returns the associated object still held by the package, not a copy.
				object					o = ClipboardObjectTable.GetClippingById(objectId);
				
				// An unknown ID, or a clipping of another type, yields null.
				if((o is DiagramPackageDataObject) == false)
					return null;

				DiagramPackageDataObject			packageObj = o as DiagramPackageDataObject;

				return packageObj.AssociatedBaseObject;
			}
			
			/// <summary>
			/// Gets the associated base object from the given data object.
			/// </summary>
			[Description("Gets the associated base object from the given data object.")]
			public static BaseObject GetDiagramPackageAssociatedObject(IDataObject dataObject)
			{
				BaseObject							baseObject = null;

				try
				{
					if(dataObject == null)
						return null;

					if(dataObject.GetDataPresent(ProcessIdFormat) == false)
						return null;

					// The unboxing cast throws if the value is not an int. The catch turns that
					// into a null result.
					int						processId = (int)dataObject.GetData(ProcessIdFormat);

					// Is the package associated data in the current process?
					if(processId == Process.GetCurrentProcess().Id)
					{
						// If the ID is missing (process marked dead), the cast to long throws and
						// the result is null.
						return GetDiagramPackageAssociatedObject((long)dataObject.GetData(DataObjectIdFormat));
					}

					baseObject = GetDiagramPackageAssociatedObject(dataObject.GetData(AssociatedBaseObjectStreamFormat) as byte []);
				}
				catch
				{
				}

				return baseObject;
			}
			
			/// <summary>
			/// Gets the package associated object type ID from the given data object.
			/// </summary>
			[Description("Gets the package associated object type ID from the given data object.")]
			public static int GetDiagramPackageAssociatedObjectType(IDataObject dataObject)
			{
				int							type = -1;

				try
				{
					if(dataObject == null)
						return -1;

					if(dataObject.GetDataPresent(AssociatedBaseObjectTypeFormat) == false)
						return -1;
					
					// Any failure here yields -1, the same value as "no associated object".
					type = (int)dataObject.GetData(AssociatedBaseObjectTypeFormat);
				}
				catch
				{
				}

				return type;
			}

			/// <summary>
			/// Gets the base object from the an object stream read from the source data object.
			/// </summary>
			[Description("Gets the base object from the an object stream read from the source data object.")]
			private static BaseObject GetDiagramPackageObject(byte [] baseObjectStream)
			{
				MemoryStream						ms = null;
				BaseObject							baseObject = null;
				DocumentStorage						documentStorage = null;
				SerializationStorage				serializationStorage = null;
				DocumentFile						file = null;
				
				try
				{
					// This is the inverse of the serialization in GetData. It opens the storage
					// and reads the object from the file named "Package".
					ms = new MemoryStream(baseObjectStream);

					documentStorage = new DocumentStorage();
					documentStorage.OpenStorage(ms);

					serializationStorage = new SerializationStorage(documentStorage);
					serializationStorage.LastChanceHandler = new DomSerializationLastChance();
					serializationStorage.ServiceProvider = new DomSerializationServiceProvider(serializationStorage, serializationStorage.RootFolder);

					file = serializationStorage.RootFolder.OpenFile("Package");

					// A stored object that is not a BaseObject yields null.
					baseObject = serializationStorage.LoadObject(file.Stream) as BaseObject;
				}
				finally
				{
					if(file != null)
						file.Close();
					
					if(serializationStorage != null && serializationStorage.ServiceProvider != null)
						serializationStorage.ServiceProvider.Dispose();

					if(serializationStorage != null && serializationStorage.RootFolder != null)
						serializationStorage.RootFolder.Close();

					if(documentStorage != null)
						documentStorage.Close();

					if(ms != null)
						ms.Close();
				}

				return baseObject;
			}
			
			/// <summary>
			/// Gets the base object from an object ID read from the source data object.
			/// </summary>
			[Description("Gets the base object from an object ID read from the source data object.")]
			private static BaseObject GetDiagramPackageObject(long objectId)
			{
				// This returns the live object held by the package, not a copy.
				object					o = ClipboardObjectTable.GetClippingById(objectId);
				
				// An unknown ID, or a clipping of another type, yields null.
				if((o is DiagramPackageDataObject) == false)
					return null;

				DiagramPackageDataObject			packageObj = o as DiagramPackageDataObject;

				return packageObj.BaseObject;
			}
			
			/// <summary>
			/// Gets the base object from the given data object.
			/// </summary>
			[Description("Gets the base object from the given data object.")]
			public static BaseObject GetDiagramPackageObject(IDataObject dataObject)
			{
				BaseObject							baseObject = null;

				try
				{
					if(dataObject == null)
						return null;

					if(dataObject.GetDataPresent(ProcessIdFormat) == false)
						return null;

					int						processId = (int)dataObject.GetData(ProcessIdFormat);

					// Is the package data in the current process?
					if(processId == Process.GetCurrentProcess().Id)
					{
						// If the ID is missing (process marked dead), the cast to long throws and
						// the result is null.
						return GetDiagramPackageObject((long)dataObject.GetData(DataObjectIdFormat));
					}

					baseObject = GetDiagramPackageObject(dataObject.GetData(BaseObjectStreamFormat) as byte []);
				}
				catch
				{
				}

				return baseObject;
			}

			/// <summary>
			/// Gets the package object type ID from the given data object.
			/// </summary>
			[Description("Gets the package object type ID from the given data object.")]
			public static int GetDiagramPackageObjectType(IDataObject dataObject)
			{
				int							type = -1;

				try
				{
					if(dataObject == null)
						return -1;

					if(dataObject.GetDataPresent(BaseObjectTypeFormat) == false)
						return -1;
					
					// Any failure here yields -1, the same value as "not a package".
					type = (int)dataObject.GetData(BaseObjectTypeFormat);
				}
				catch
				{
				}

				return type;
			}
			
			/// <summary>
			/// Gets a string array of supported formats for the data.
			/// </summary>
			[Description("Gets a string array of supported formats for the data.")]
			public string[] GetFormats()
			{
				return GetFormats(true);
			}

			/// <summary>
			/// Gets a string array of supported formats for the data.
			/// </summary>
			[Description("Gets a string array of supported formats for the data.")]
			public string[] GetFormats(bool autoConvert)
			{
				// The format list must match GetDataPresent. The ID format is listed only while
				// sourceProcessId is not -1, and the associated formats only when an associated
				// object exists.
				if(AssociatedBaseObject != null)
				{
					if(sourceProcessId == -1)
					{
						return new string[]
							{
								ProcessIdFormat, 
								BaseObjectTypeFormat, BaseObjectStreamFormat,
								AssociatedBaseObjectTypeFormat, AssociatedBaseObjectStreamFormat
							};
					}

					return new string[]
						{
							ProcessIdFormat, DataObjectIdFormat,
							BaseObjectTypeFormat, BaseObjectStreamFormat,
							AssociatedBaseObjectTypeFormat, AssociatedBaseObjectStreamFormat
						};
				}

				if(sourceProcessId == -1)
				{
					return new string[]
						{
							ProcessIdFormat,
							BaseObjectTypeFormat, BaseObjectStreamFormat
						};
				}

				return new string[]
					{
						ProcessIdFormat, DataObjectIdFormat,
						BaseObjectTypeFormat, BaseObjectStreamFormat
					};
			}

			/// <summary>
			/// Determines if the diagram package has an associated base object.
			/// </summary>
			[Description("Determines if the diagram package has an associated base object.")]
			public static bool HasAssociatedBaseObject(IDataObject dataObject)
			{
				try
				{
					if(dataObject != null)
					{
						// An associated object is detected by its type entry alone. Its stream is
						// not checked.
						if(GetDiagramPackageAssociatedObjectType(dataObject) != -1)
							return true;
					}
				}
				catch
				{
				}

				return false;
			}
			
			/// <summary>
			/// Determines if the given data object is a diagram package or not.
			/// </summary>
			[Description("Determines if the given data object is a diagram package or not.")]
			public static bool IsDiagramPackage(IDataObject dataObject)
			{
				try
				{
					// The process ID format marks a package, whatever its value.
					if(dataObject != null && dataObject.GetDataPresent(ProcessIdFormat))
						return true;
				}
				catch
				{
				}

				return false;
			}
			
			/// <summary>
			/// Determines if the diagram package is from the current process or another application.
			/// </summary>
			[Description("Determines if the diagram package is from the current process or another application.")]
			public static bool IsFromCurrentProcess(IDataObject dataObject)
			{
				bool							result = false;

				try
				{
					if(dataObject == null)
						return false;

					if(dataObject.GetDataPresent(ProcessIdFormat) == false)
						return false;

					int						processId = (int)dataObject.GetData(ProcessIdFormat);

					// If the source was marked dead, its process ID is -1 and can never match the
					// current one.
					result = (processId == Process.GetCurrentProcess().Id);
				}
				catch
				{
				}

				return result;
			}

			/// <summary>
			/// Sets the diagram package to the clipboard.
			/// </summary>
			[Description("Sets the diagram package to the clipboard.")]
			public static bool SetClipboardDiagramPackage(BaseObject baseObject, 
														  BaseObject associatedObject)
			{
				try
				{
					DiagramPackageDataObject				dataObject;

					if(associatedObject != null)
					{
						dataObject = new DiagramPackageDataObject(baseObject, associatedObject, true);
					}
					else
					{
						dataObject = new DiagramPackageDataObject(baseObject, true);
					}

					// Passing false means the data is not left on the clipboard after this process
					// exits.
					System.Windows.Forms.Clipboard.SetDataObject(dataObject, false);

					return true;
				}
				catch
				{
					// Any failure, for example a busy clipboard, is reported as false instead of
					// being thrown.
					return false;
				}
			}

			/// <summary>
			/// Sets the internal data for this object.
			/// </summary>
			[Description("Sets the internal data for this object.")]
			public void SetData(object data)
			{
				// Package contents are fixed at construction. Every SetData overload throws.
				throw new Exception("SetData is not implemented");
			}

			/// <summary>
			/// Sets the internal data for this object for the given format of data.
			/// </summary>
			[Description("Sets the internal data for this object for the given format of data.")]
			public void SetData(string format, object data)
			{
				throw new Exception("SetData is not implemented");
			}

			/// <summary>
			/// Sets the internal data for this object for the given type of data.
			/// </summary>
			[Description("Sets the internal data for this object for the given type of data.")]
			public void SetData(Type format, object data)
			{
				throw new Exception("SetData is not implemented");
			}

			/// <summary>
			/// Sets the internal data for this object for the given format of data.
			/// </summary>
			[Description("Sets the internal data for this object for the given format of data.")]
			public void SetData(string format, bool autoConvert, object data)
			{
				throw new Exception("SetData is not implemented");
			}

			/// <summary>
			/// Sets the source process as dead.
			/// </summary>
			[Description("Sets the source process as dead.")]
			public void SetProcessDead()
			{
				// This hides DataObjectIdFormat, so readers can no longer resolve the object
				// through the in-process table.
				sourceProcessId = -1;
			}
			
			/// <summary>
			/// The base object for this object.
			/// </summary>
			[Description("The base object for this object.")]
			public BaseObject BaseObject
			{
				get
				{
					return baseObject;
				}
			}
			
			/// <summary>
			/// The associated base object for this object.
			/// </summary>
			[Description("The associated base object for this object.")]
			public BaseObject AssociatedBaseObject
			{
				get
				{
					return associatedBaseObject;
				}
			}
		}
	}
}
