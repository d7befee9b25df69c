using System;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix.Clipboard
{
    /// <summary>
    /// Template Package Data Object class.
    /// </summary>
    [Description("Template Package Data Object class.")]
    public class TemplatePackageDataObject : IDataObject
    {
        /// <summary>
        /// The format string for the data object ID.
        /// </summary>
        [Description("The format string for the data object ID.")]
        public const string DataObjectIdFormat = "IxdaLio.TemplatePackage-DataObjectId";

        /// <summary>
        /// The format string for the library file name.
        /// </summary>
        [Description("The format string for the library file name.")]
        public const string LibraryFileNameFormat = "IxdaLio.TemplatePackage-LibraryFileName";

        /// <summary>
        /// The format string for the library ID.
        /// </summary>
        [Description("The format string for the library ID.")]
        public const string LibraryIdFormat = "IxdaLio.TemplatePackage-LibraryId";

        /// <summary>
        /// The format string for the source process ID.
        /// </summary>
        [Description("The format string for the source process ID.")]
        public const string ProcessIdFormat = "IxdaLio.TemplatePackage-ProcessId";

        /// <summary>
        /// The format string for the referenced assembly locations.
        /// </summary>
        [Description("The format string for the referenced assembly locations.")]
        public const string ReferenceAssemblyLocationsFormat = "IxdaLio.TemplatePackage-ReferenceAssemblyLocations";

        /// <summary>
        /// The format string for the template ID.
        /// </summary>
        [Description("The format string for the template ID.")]
        public const string TemplateIdFormat = "IxdaLio.TemplatePackage-TemplateId";

        /// <summary>
        /// The format string for the template package action.
        /// </summary>
        [Description("The format string for the template package action.")]
        public const string TemplatePackageActionFormat = "IxdaLio.TemplatePackage-TemplatePackageAction";

        /// <summary>
        /// The format string for the template stream.
        /// </summary>
        [Description("The format string for the template stream.")]
        public const string TemplateStreamFormat = "IxdaLio.TemplatePackage-TemplateStream";

        /// <summary>
        /// The library for this object.
        /// </summary>
        [Description("The library for this object.")]
        private Library.Library library;

        /// <summary>
        /// The library database for this object.
        /// </summary>
        [Description("The library database for this object.")]
        private LibraryDatabase libraryDatabase;

        /// <summary>
        /// The template for this object.
        /// </summary>
        [Description("The template for this object.")]
        private Template template;

        /// <summary>
        /// The template package action for this object.
        /// </summary>
        [Description("The template package action for this object.")]
        private TemplatePackageAction templatePackageAction;

        /// <summary>
        /// The cached object stream for the template.
        /// </summary>
        [Description("The cached object stream for the template.")]
        private byte[] templateStream;

        /// <summary>
        /// The object ID for this object.
        /// </summary>
        [Description("The object ID for this object.")]
        private long objectId = -1;

        /// <summary>
        /// The source process ID used to determine format requirements.
        /// </summary>
        [Description("The source process ID used to determine format requirements.")]
        private int sourceProcessId = -1;

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        private TemplatePackageDataObject(Template template,
            Library.Library library,
            LibraryDatabase libraryDatabase,
            TemplatePackageAction templatePackageAction)
        {
            this.sourceProcessId = Process.GetCurrentProcess().Id;
            this.objectId = ClipboardObjectTable.AddClipping(this,
                (templatePackageAction == Clipboard.TemplatePackageAction.Cut) ||
                (templatePackageAction == Clipboard.TemplatePackageAction.Copy));
            this.template = template;
            this.library = library;
            this.libraryDatabase = libraryDatabase;
            this.templatePackageAction = templatePackageAction;
        }

        /// <summary>
        /// Builds a drag drop template package for the given template.
        /// </summary>
        [Description("Builds a drag drop template package for the given template.")]
        public static IDataObject BuildDragDropTemplatePackage(Template template,
            Library.Library library,
            LibraryDatabase libraryDatabase)
        {
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }
            if (libraryDatabase == null)
            {
                throw new ArgumentNullException("libraryDatabase");
            }
            try
            {
                return new TemplatePackageDataObject(template, library, libraryDatabase,
                    Clipboard.TemplatePackageAction.Drag);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Determines if there is a template package on the clipboard.
        /// </summary>
        [Description("Determines if there is a template package on the clipboard.")]
        public static bool ClipboardContainsTemplatePackage()
        {
            try
            {
                return IsTemplatePackage(System.Windows.Forms.Clipboard.GetDataObject());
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
            return this.GetData(format, true);
        }

        /// <summary>
        /// Gets the data for the given type of data requested.
        /// </summary>
        [Description("Gets the data for the given type of data requested.")]
        public object GetData(Type format)
        {
            return null;
        }

        /// <summary>
        /// Gets the data for the given format of data requested.
        /// </summary>
        [Description("Gets the data for the given format of data requested.")]
        public object GetData(string format, bool autoConvert)
        {
            if (format == ProcessIdFormat)
            {
                return this.sourceProcessId;
            }
            else
            if (format == DataObjectIdFormat)
            {
                if (this.sourceProcessId == -1)
                {
                    return null;
                }
                else
                {
                    return this.objectId;
                }
            }
            else
            if (format == TemplateIdFormat)
            {
                return this.template.ObjectId;
            }
            else
            if (format == TemplateStreamFormat)
            {
                if (this.templateStream == null)
                {
                    MemoryStream memoryStream = null;
                    DocumentStorage documentStorage = null;
                    SerializationStorage serializationStorage = null;
                    DocumentFile documentFile = null;
                    try
                    {
                        memoryStream = new MemoryStream();
                        documentStorage = new DocumentStorage();
                        documentStorage.CreateStorage(memoryStream, 128, 128);
                        serializationStorage = new SerializationStorage(documentStorage);
                        serializationStorage.LastChanceHandler = new DomSerializationLastChance();
                        serializationStorage.ServiceProvider = new DomSerializationServiceProvider(serializationStorage,
                            serializationStorage.RootFolder);
                        documentFile = serializationStorage.RootFolder.CreateFile("Package");
                        using (Template template = this.template.SerializationClone())
                        {
                            serializationStorage.SaveObject(documentFile.Stream, template);
                        }
                    }
                    finally
                    {
                        if (documentFile != null)
                        {
                            documentFile.Close();
                        }
                        if (serializationStorage != null &&
                            serializationStorage.ServiceProvider != null)
                        {
                            serializationStorage.ServiceProvider.Dispose();
                        }
                        if (serializationStorage != null &&
                            serializationStorage.RootFolder != null)
                        {
                            serializationStorage.RootFolder.Close();
                        }
                        if (documentStorage != null)
                        {
                            documentStorage.Close();
                        }
                        if (memoryStream != null)
                        {
                            memoryStream.Close();
                        }
                    }
                    this.templateStream = memoryStream.GetBuffer();
                }
                return this.templateStream;
            }
            else
            if (format == LibraryIdFormat)
            {
                return this.library.ObjectId;
            }
            else
            if (format == LibraryFileNameFormat)
            {
                return this.libraryDatabase.LibraryFilename;
            }
            else
            if (format == ReferenceAssemblyLocationsFormat)
            {
                return this.template.BuildDependencyTree(false);
            }
            else
            if (format == TemplatePackageActionFormat)
            {
                return this.templatePackageAction;
            }
            return null;
        }

        /// <summary>
        /// Determines whether or not the given format of data is present.
        /// </summary>
        [Description("Determines whether or not the given format of data is present.")]
        public bool GetDataPresent(string format)
        {
            return this.GetDataPresent(format, true);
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
            if (format == ProcessIdFormat)
            {
                return true;
            }
            else
            if (format == DataObjectIdFormat)
            {
                return !(this.sourceProcessId == -1);
            }
            else
            return format == TemplateIdFormat ||
                format == TemplateStreamFormat ||
                format == LibraryIdFormat ||
                format == LibraryFileNameFormat ||
                format == ReferenceAssemblyLocationsFormat ||
                format == TemplatePackageActionFormat;
        }

        /// <summary>
        /// Gets a string array of supported formats for the data.
        /// </summary>
        [Description("Gets a string array of supported formats for the data.")]
        public string[] GetFormats()
        {
            return this.GetFormats(true);
        }

        /// <summary>
        /// Gets a string array of supported formats for the data.
        /// </summary>
        [Description("Gets a string array of supported formats for the data.")]
        public string[] GetFormats(bool autoConvert)
        {
            if (this.sourceProcessId == -1)
            {
                return new string []
                {
                    ProcessIdFormat,
                    TemplateIdFormat,
                    TemplateStreamFormat,
                    LibraryIdFormat,
                    LibraryFileNameFormat,
                    ReferenceAssemblyLocationsFormat,
                    TemplatePackageActionFormat
                };
            }

            return new string []
                {
                    ProcessIdFormat,
                    DataObjectIdFormat,
                    TemplateIdFormat,
                    TemplateStreamFormat,
                    LibraryIdFormat,
                    LibraryFileNameFormat,
                    ReferenceAssemblyLocationsFormat,
                    TemplatePackageActionFormat
                };
        }

        /// <summary>
        /// Gets the template package action from the given data object.
        /// </summary>
        [Description("Gets the template package action from the given data object.")]
        public static TemplatePackageAction GetTemplatePackageAction(IDataObject dataObject)
        {
            try
            {
                if (dataObject != null)
                {
                    return (TemplatePackageAction)dataObject.GetData(TemplatePackageActionFormat);
                }
            }
            catch
            {
            }
            return Clipboard.TemplatePackageAction.Unknown;
        }

        /// <summary>
        /// Gets the library filename from the given data object.
        /// </summary>
        [Description("Gets the library filename from the given data object.")]
        public static string GetTemplatePackageLibraryFilename(IDataObject dataObject)
        {
            try
            {
                if (dataObject != null)
                {
                    return (string)dataObject.GetData(LibraryFileNameFormat);
                }
            }
            catch
            {
            }
            return string.Empty;
        }

        /// <summary>
        /// Gets the library ID from the given data object.
        /// </summary>
        [Description("Gets the library ID from the given data object.")]
        public static Guid GetTemplatePackageLibraryId(IDataObject dataObject)
        {
            try
            {
                if (dataObject != null)
                {
                    return (Guid)dataObject.GetData(LibraryIdFormat);
                }
            }
            catch
            {
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Gets the template object from the an object stream read from the source data object.
        /// </summary>
        [Description("Gets the template object from the an object stream read from the source data object.")]
        private static Template GetTemplatePackageObject(byte[] templateStream)
        {
            MemoryStream memoryStream = null;
            DocumentStorage documentStorage = null;
            SerializationStorage serializationStorage = null;
            DocumentFile documentFile = null;
            Template template = null;
            try
            {
                memoryStream = new MemoryStream(templateStream);
                documentStorage = new DocumentStorage();
                documentStorage.OpenStorage(memoryStream);
                serializationStorage = new SerializationStorage(documentStorage);
                serializationStorage.LastChanceHandler = new DomSerializationLastChance();
                serializationStorage.ServiceProvider = new DomSerializationServiceProvider(serializationStorage,
                    serializationStorage.RootFolder);
                documentFile = serializationStorage.RootFolder.OpenFile("Package");
                template = serializationStorage.LoadObject(documentFile.Stream) as Template;
                template.EnsureDeserializationComplete();
            }
            finally
            {
                if (documentFile != null)
                {
                    documentFile.Close();
                }
                if (serializationStorage != null &&
                    serializationStorage.ServiceProvider != null)
                {
                    serializationStorage.ServiceProvider.Dispose();
                }
                if (serializationStorage != null &&
                    serializationStorage.RootFolder != null)
                {
                    serializationStorage.RootFolder.Close();
                }
                if (documentStorage != null)
                {
                    documentStorage.Close();
                }
                if (memoryStream != null)
                {
                    memoryStream.Close();
                }
            }
            return template;
        }

        /// <summary>
        /// Gets the template object from an object ID read from the source data object.
        /// </summary>
        [Description("Gets the template object from an object ID read from the source data object.")]
        private static Template GetTemplatePackageObject(long objectId)
        {
            TemplatePackageDataObject templatedDataObject = ClipboardObjectTable.GetClippingById(objectId)
                as TemplatePackageDataObject;
            if (templatedDataObject == null)
            {
                return null;
            }
            return templatedDataObject.Template;
        }

        /// <summary>
        /// Gets the template from the given data object.
        /// </summary>
        [Description("Gets the template from the given data object.")]
        public static Template GetTemplatePackageObject(IDataObject dataObject)
        {
            Template template = null;
            try
            {
                if (dataObject == null)
                {
                    return null;
                }
                if (!dataObject.GetDataPresent(ProcessIdFormat))
                {
                    return null;
                }
                int processId = (int)dataObject.GetData(ProcessIdFormat);
                if (processId == Process.GetCurrentProcess().Id)
                {
                    return GetTemplatePackageObject((long)dataObject.GetData(DataObjectIdFormat));
                }
                else
                {
                    template = GetTemplatePackageObject((byte[])dataObject.GetData(TemplateStreamFormat));
                }
            }
            catch
            {
            }
            return template;
        }

        /// <summary>
        /// Gets the template ID from the given data object.
        /// </summary>
        [Description("Gets the template ID from the given data object.")]
        public static Guid GetTemplatePackageTemplateId(IDataObject dataObject)
        {
            try
            {
                if (dataObject != null)
                {
                    return (Guid)dataObject.GetData(TemplateIdFormat);
                }
            }
            catch
            {
            }
            return Guid.Empty;
        }

        /// <summary>
        /// Gets the collection of referenced assemblies from the given data object.
        /// </summary>
        [Description("Gets the collection of referenced assemblies from the given data object.")]
        public static StringCollection GetTemplateReferencedAssemblyLocations(IDataObject dataObject)
        {
            try
            {
                if (dataObject != null)
                {
                    return (StringCollection)dataObject.GetData(ReferenceAssemblyLocationsFormat);
                }
            }
            catch (FileNotFoundException)
            {
                throw;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Determines if the template package is from the current process or another application.
        /// </summary>
        [Description("Determines if the template package is from the current process or another application.")]
        public static bool IsFromCurrentProcess(IDataObject dataObject)
        {
            bool isSameProcess = false;
            try
            {
                if (dataObject == null)
                {
                    return false;
                }
                if (!dataObject.GetDataPresent(ProcessIdFormat))
                {
                    return false;
                }
                int processId = (int)dataObject.GetData(ProcessIdFormat);
                isSameProcess = (processId == Process.GetCurrentProcess().Id);
            }
            catch
            {
            }
            return isSameProcess;
        }

        /// <summary>
        /// Determines if the given data object is a template package or not.
        /// </summary>
        [Description("Determines if the given data object is a template package or not.")]
        public static bool IsTemplatePackage(IDataObject dataObject)
        {
            try
            {
                if (dataObject != null)
                {
                    if (dataObject.GetDataPresent(ProcessIdFormat))
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Sets the template package to the clipboard.
        /// </summary>
        [Description("Sets the template package to the clipboard.")]
        public static bool SetClipboardTemplatePackage(Template template,
            Library.Library library,
            LibraryDatabase libraryDatabase,
            TemplatePackageAction templatePackageAction)
        {
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }
            if (libraryDatabase == null)
            {
                throw new ArgumentNullException("libraryDatabase");
            }
            if ((templatePackageAction != Clipboard.TemplatePackageAction.Cut) &&
                (templatePackageAction != Clipboard.TemplatePackageAction.Copy))
            {
                throw new ArgumentException("Invalid package action", "templatePackageAction");
            }
            try
            {
                TemplatePackageDataObject templatePackage = new TemplatePackageDataObject(template,
                    library, libraryDatabase, templatePackageAction);
                System.Windows.Forms.Clipboard.SetDataObject(templatePackage, false);
                return true;
            }
            catch
            {
            }
            return false;
        }
        
        /// <summary>
        /// Sets the internal data for this object.
        /// </summary>
        [Description("Sets the internal data for this object.")]
        public void SetData(object data)
        {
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
            this.sourceProcessId = -1;
        }

        /// <summary>
        /// The library for this object.
        /// </summary>
        [Description("The library for this object.")]
        public Library.Library Library
        {
            get
            {
                return this.library;
            }
        }

        /// <summary>
        /// The library database for this object.
        /// </summary>
        [Description("The library database for this object.")]
        public LibraryDatabase LibraryDatabase
        {
            get
            {
                return this.libraryDatabase;
            }
        }

        /// <summary>
        /// The template for this object.
        /// </summary>
        [Description("The template for this object.")]
        public Template Template
        {
            get
            {
                return this.template;
            }
        }

        /// <summary>
        /// The template package action for this object.
        /// </summary>
        [Description("The template package action for this object.")]
        public TemplatePackageAction TemplatePackageAction
        {
            get
            {
                return this.templatePackageAction;
            }
        }
    }
}
