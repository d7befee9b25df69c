using System.IO;
using System.Diagnostics;
using System.Windows.Forms;

using IxdaLio.Serialization;

using System;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Clipboard
{
    /// <summary>
    /// Page Clipping Data Object class.
    /// </summary>
    [Description("Page Clipping Data Object class.")]    
    public class PageClippingDataObject : IDataObject
    {
        /// <summary>
        /// The format string for the clipping object stream.
        /// </summary>
        [Description("The format string for the clipping object stream.")]    
        public const string ClippingObjectStreamFormat = "IxdaLio.PageClipping-ClippingObjectStream";

        /// <summary>
        /// The format string for the data object ID.
        /// </summary>
        [Description("The format string for the data object ID.")]    
        public const string DataObjectIdFormat = "IxdaLio.PageClipping-DataObjectId";

        /// <summary>
        /// The format string for the source process ID.
        /// </summary>
        [Description("The format string for the source process ID.")]    
        public const string ProcessIdFormat = "IxdaLio.PageClipping-ProcessId";

        /// <summary>
        /// The page clipping for this object.
        /// </summary>
        [Description("The page clipping for this object.")]    
        private PageClipping clipping;

        /// <summary>
        /// The cached object stream for the page clipping.
        /// </summary>
        [Description("The cached object stream for the page clipping.")]    
        private byte[] objectStream;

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
        public PageClippingDataObject(PageClipping clipping)
        {
            // The process id lets a paste in this same process take the live object by id and skip
            // deserializing it.
            sourceProcessId = Process.GetCurrentProcess().Id;
            // Registering in the table is what lets GetPageClipping(long) find this object again
            // within the process.
            objectId = ClipboardObjectTable.AddClipping(this, true);
            this.clipping = clipping;
        }

        /// <summary>
        /// Determines if there is an page clipping on the clipboard.
        /// </summary>
        [Description("Determines if there is an page clipping on the clipboard.")]    
        static public bool ClipboardContainsPageClipping()
        {
            try
            {
                // Clipboard access can throw, for example when another application holds the
                // clipboard, so any failure counts as no clipping.
                return IsPageClipping(System.Windows.Forms.Clipboard.GetDataObject());
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Gets the page clipping from the clipboard.
        /// </summary>
        [Description("Gets the page clipping from the clipboard.")]    
        static public PageClipping GetClipboardPageClipping()
        {
            PageClipping thePageClipping = null;

            try
            {
                IDataObject dataObject = System.Windows.Forms.Clipboard.GetDataObject();

                if (dataObject == null)
                {
                    return null;
                }

                if (dataObject.GetDataPresent(ProcessIdFormat) == false)
                {
                    return null;
                }

                int sourceId = (int)dataObject.GetData(ProcessIdFormat);

                // Within the same process the clipping is looked up by id, which returns the
                // registered instance itself rather than a copy.
                if (sourceId == Process.GetCurrentProcess().Id)
                {
                    return PageClippingDataObject.GetPageClipping(
                        (long)dataObject.GetData(DataObjectIdFormat));
                }
                else
                {
                    // From another process only the serialized stream can be used, so the clipping
                    // is rebuilt from the bytes.
                    thePageClipping = PageClippingDataObject.GetPageClipping(
                        (byte[])dataObject.GetData(ClippingObjectStreamFormat));
                }
            }
            catch
            {
            }

            return thePageClipping;
        }

        /// <summary>
        /// Gets the data for the given format of data requested.
        /// </summary>
        [Description("Gets the data for the given format of data requested.")]    
        public Object GetData(string format)
        {
            return GetData(format, true);
        }

        /// <summary>
        /// Gets the data for the given type of data requested.
        /// </summary>
        [Description("Gets the data for the given type of data requested.")]    
        public Object GetData(Type format)
        {
            return null;
        }

        /// <summary>
        /// Gets the data for the given format of data requested.
        /// </summary>
        [Description("Gets the data for the given format of data requested.")]    
        public Object GetData(string format, bool autoConvert)
        {
            if (format == PageClippingDataObject.ProcessIdFormat)
            {
                return sourceProcessId;
            }

            if (format == PageClippingDataObject.DataObjectIdFormat)
            {
                // After SetProcessDead the id is no longer offered, so readers have to fall back
                // to the stream.
                if (sourceProcessId == -1)
                {
                    return null;
                }

                return objectId;
            }

            if (format != PageClippingDataObject.ClippingObjectStreamFormat)
            {
                return null;
            }

            // The stream is built lazily on the first request and cached, so later reads return
            // the same bytes even if the clipping has changed since.
            if (objectStream == null)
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

                    serializationStorage.LastChanceHandler = new DomSerializationLastChance() as 
                        ISerializationLastChance;
                    serializationStorage.ServiceProvider = new DomSerializationServiceProvider
                        (serializationStorage, serializationStorage.RootFolder) as 
                        ISerializationServiceProvider;

                    documentFile = serializationStorage.RootFolder.CreateFile("ClippingDocument");

                    serializationStorage.SaveObject(documentFile.Stream, clipping);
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

                // GetBuffer returns the whole internal buffer, which can be longer than the
                // written data; it stays readable after Close.
                objectStream = memoryStream.GetBuffer();
            }

            return objectStream;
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
            if (format == PageClippingDataObject.ProcessIdFormat)
            {
                return true;
            }

            if (format == PageClippingDataObject.DataObjectIdFormat)
            {
                return (sourceProcessId != -1);
            }

            return (format == PageClippingDataObject.ClippingObjectStreamFormat);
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
            // Once the source process is marked dead, only the process id and the stream formats
            // are listed.
            if (sourceProcessId == -1)
            {
                return new string[]
                    {
                        PageClippingDataObject.ProcessIdFormat,
                        PageClippingDataObject.ClippingObjectStreamFormat
                    };
            }

            return new string[]
                {
                    PageClippingDataObject.ProcessIdFormat,
                    PageClippingDataObject.DataObjectIdFormat,
                    PageClippingDataObject.ClippingObjectStreamFormat
                };
        }

        /// <summary>
        /// Gets the page clipping object.
        /// </summary>
        [Description("Gets the page clipping object.")]    
        static private PageClipping GetPageClipping(byte[] objectStream)
        {
            MemoryStream memoryStream = null;
            DocumentStorage documentStorage = null;
            SerializationStorage serializationStorage = null;

            DocumentFile documentFile = null;

            PageClipping pageClipping = null;

            try
            {
                memoryStream = new MemoryStream(objectStream);

                documentStorage = new DocumentStorage();
                documentStorage.OpenStorage(memoryStream);

                serializationStorage = new SerializationStorage(documentStorage);

                serializationStorage.LastChanceHandler = 
                    new DomSerializationLastChance() as ISerializationLastChance;
                serializationStorage.ServiceProvider = 
                    new DomSerializationServiceProvider(serializationStorage, 
                    serializationStorage.RootFolder) as ISerializationServiceProvider;

                documentFile = serializationStorage.RootFolder.OpenFile("ClippingDocument");

                // The loaded object must be a PageClipping, otherwise the result is null.
                pageClipping = serializationStorage.LoadObject(documentFile.Stream) as PageClipping;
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

            return pageClipping;
        }

        /// <summary>
        /// Gets the page clipping object.
        /// </summary>
        [Description("Gets the page clipping object.")]    
        static private PageClipping GetPageClipping(long objectId)
        {
            PageClippingDataObject pageClippingDataObject = 
                ClipboardObjectTable.GetClippingById(objectId) as PageClippingDataObject;

            if (pageClippingDataObject == null)
            {
                return null;
            }

            return pageClippingDataObject.Clipping;
        }

        /// <summary>
        /// Determines if the given data object is an page clipping or not.
        /// </summary>
        [Description("Determines if the given data object is an page clipping or not.")]    
        static public bool IsPageClipping(IDataObject dataObject)
        {
            bool isPageClipping = false;

            try
            {
                if (dataObject.GetDataPresent(PageClippingDataObject.ProcessIdFormat) == false)
                {
                    return false;
                }

                int sourceId = (int)dataObject.GetData(PageClippingDataObject.ProcessIdFormat);

                // A same-process clipping counts only if its id is still offered; the stream is
                // not checked in that case.
                if (sourceId == Process.GetCurrentProcess().Id)
                {
                    return dataObject.GetDataPresent(PageClippingDataObject.DataObjectIdFormat);
                }
            
                isPageClipping = 
                    dataObject.GetDataPresent(PageClippingDataObject.ClippingObjectStreamFormat);
            }
            catch
            {
            }

            return isPageClipping;
        }

        /// <summary>
        /// Sets the page clipping to the clipboard.
        /// </summary>
        [Description("Sets the page clipping to the clipboard.")]    
        static public bool SetClipboardPageClipping(PageClipping clipping)
        {
            try
            {
                PageClippingDataObject dataObject = new PageClippingDataObject(clipping);
                // With false, the data object is not kept on the clipboard after this application
                // exits.
                System.Windows.Forms.Clipboard.SetDataObject(dataObject, false);
                return true;
            }
            catch
            {
                return false;
            }
        }
        
        /// <summary>
        /// Sets the internal data for this object.
        /// </summary>
        [Description("Sets the internal data for this object.")]    
        public void SetData(Object data)
        {
            throw new Exception("SetData is not implemented");
        }

        /// <summary>
        /// Sets the internal data for this object for the given format of data.
        /// </summary>
        [Description("Sets the internal data for this object for the given format of data.")]    
        public void SetData(string format, Object data)
        {
            throw new Exception("SetData is not implemented");
        }

        /// <summary>
        /// Sets the internal data for this object for the given type of data.
        /// </summary>
        [Description("Sets the internal data for this object for the given type of data.")]    
        public void SetData(Type format, Object data)
        {
            throw new Exception("SetData is not implemented");
        }

        /// <summary>
        /// Sets the internal data for this object for the given format of data.
        /// </summary>
        [Description("Sets the internal data for this object for the given format of data.")]    
        public void SetData(string format, bool autoConvert, Object data)
        {
            throw new Exception("SetData is not implemented");
        }

        /// <summary>
        /// Sets the source process as dead.
        /// </summary>
        [Description("Sets the source process as dead.")]    
        public void SetProcessDead()
        {
            // After this call, consumers have to use the serialized stream rather than the object
            // id.
            sourceProcessId = -1;
        }

        /// <summary>
        /// The page clipping for this object.
        /// </summary>
        [Description("The page clipping for this object.")]    
        public PageClipping Clipping
        {
            get
            {
                return clipping;
            }
        }
    }
}
