using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;

using IxdaLio.Serialization;

namespace IxdaLio.DrariRix.Clipboard
{
    /// <summary>
    /// Element Clipping Data Object class.
    /// </summary>
    [Description("Element Clipping Data Object class.")]
    public class ElementClippingDataObject : IDataObject
    {
        /// <summary>
        /// The format string for the clipping object stream.
        /// </summary>
        [Description("The format string for the clipping object stream.")]
        public const string ClippingObjectStreamFormat = "IxdaLio.ElementClipping-ClippingObjectStream";

        /// <summary>
        /// The format string for the data object ID.
        /// </summary>
        [Description("The format string for the data object ID.")]
        public const string DataObjectIdFormat = "IxdaLio.ElementClipping-DataObjectId";

        /// <summary>
        /// The format string for the source process ID.
        /// </summary>
        [Description("The format string for the source process ID.")]
        public const string ProcessIdFormat = "IxdaLio.ElementClipping-ProcessId";

        /// <summary>
        /// The element clipping for this object.
        /// </summary>
        [Description("The element clipping for this object.")]
        private ElementClipping clipping;

        /// <summary>
        /// The cached object stream for the element clipping.
        /// </summary>
        [Description("The cached object stream for the element clipping.")]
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
        public ElementClippingDataObject(ElementClipping clipping)
        {
            // The process ID lets a reader tell whether the clipboard data came from this same
            // instance, so it can take the live object instead of deserializing the stream.
            this.sourceProcessId = System.Diagnostics.Process.GetCurrentProcess().Id;
            // Registering in ClipboardObjectTable yields the ID that a reader in this process uses
            // to look the object up again.
            this.objectId = ClipboardObjectTable.AddClipping(this, true);
            this.clipping = clipping;
        }

        /// <summary>
        /// Determines if there is an element clipping on the clipboard.
        /// </summary>
        [Description("Determines if there is an element clipping on the clipboard.")]
        public static bool ClipboardContainsElementClipping()
        {
            try
            {
                // Any clipboard failure, such as another program holding the clipboard open, is
                // swallowed and reported as no clipping.
                return IsElementClipping(System.Windows.Forms.Clipboard.GetDataObject());
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Gets the element clipping from the clipboard.
        /// </summary>
        [Description("Gets the element clipping from the clipboard.")]
        public static ElementClipping GetClipboardElementClipping()
        {
            ElementClipping elementClipping = null;

            try
            {
                System.Windows.Forms.IDataObject dataObject = System.Windows.Forms.Clipboard.GetDataObject();
                if (dataObject == null)
                    return null;

                if (!dataObject.GetDataPresent(ElementClippingDataObject.ProcessIdFormat))
                    return null;

                int processId = (int)dataObject.GetData(ElementClippingDataObject.ProcessIdFormat);
                // Same process: the original clipping object is handed back through the object
                // table, and no stream is built or read.
                if (processId == System.Diagnostics.Process.GetCurrentProcess().Id)
                    return GetElementClipping((long)dataObject.GetData(ElementClippingDataObject.DataObjectIdFormat));

                // Another process: the clipping is rebuilt from the serialized stream, which the
                // source object produces on demand.
                elementClipping = GetElementClipping((byte[])dataObject.GetData(ElementClippingDataObject.ClippingObjectStreamFormat));
            }
            catch
            {
            }

            // Stays null if any step threw, since the catch swallows the error.
            return elementClipping;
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
            // NOTE: this method is not supported
            return null;
        }

        /// <summary>
        /// Gets the data for the given format of data requested.
        /// </summary>
        [Description("Gets the data for the given format of data requested.")]
        public object GetData(string format, bool autoConvert)
        {
            if (format == ProcessIdFormat)
                return this.sourceProcessId;

            if (format == DataObjectIdFormat)
            {
                // After SetProcessDead the in-memory ID can no longer be resolved, so this format
                // is withdrawn and only the stream stays on offer.
                if (this.sourceProcessId == -1)
                    return null;
                return this.objectId;
            }

            if (format != ClippingObjectStreamFormat)
                return null;

            // The stream is built once on first request and cached, so later requests reuse the
            // same bytes.
            if (this.objectStream == null)
            {
                MemoryStream memoryStream = null;
                DocumentStorage archive = null;
                SerializationStorage serializationStorage = null;
                DocumentFile file = null;

                try
                {
                    memoryStream = new MemoryStream();
                    archive = new DocumentStorage();
                    // The storage is created over an in-memory stream, so nothing is written to
                    // disk.
                    archive.CreateStorage(memoryStream, 128, 128);

                    serializationStorage = new SerializationStorage(archive);
                    serializationStorage.LastChanceHandler = new DomSerializationLastChance();
                    serializationStorage.ServiceProvider = new DomSerializationServiceProvider(serializationStorage, serializationStorage.RootFolder);

                    // The name "ClippingDocument" must match the name opened in
                    // GetElementClipping(byte[]), or deserialization finds no file.
                    file = serializationStorage.RootFolder.CreateFile("ClippingDocument");
                    serializationStorage.SaveObject(file.Stream, this.clipping);
                }
                finally
                {
                    // Release order runs from file, to service provider and root folder, to
                    // archive, to memory stream: inner parts close before the containers that own
                    // them.
                    if (file != null)
                        file.Close();
                    if (serializationStorage != null)
                    {
                        if (serializationStorage.ServiceProvider != null)
                            ((IDisposable)serializationStorage.ServiceProvider).Dispose();
                        if (serializationStorage.RootFolder != null)
                            serializationStorage.RootFolder.Close();
                    }
                    if (archive != null)
                        archive.Close();
                    if (memoryStream != null)
                        memoryStream.Close();
                }

                // GetBuffer still works after Close and returns the whole internal buffer, which
                // may be longer than the data written; the storage reader has to tolerate the
                // trailing unused bytes.
                this.objectStream = memoryStream.GetBuffer();
            }

            return this.objectStream;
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
            // NOTE: We don't really support this method
            return false;
        }

        /// <summary>
        /// Determines whether or not the given format of data is present.
        /// </summary>
        [Description("Determines whether or not the given format of data is present.")]
        public bool GetDataPresent(string format, bool autoConvert)
        {
            // The process ID format is always reported, since readers check it first to choose
            // between the ID and the stream.
            if (format == ProcessIdFormat)
                return true;
            if (format == DataObjectIdFormat)
                return (this.sourceProcessId != -1);

            return format == ClippingObjectStreamFormat;
        }

        /// <summary>
        /// Gets the element clipping object.
        /// </summary>
        [Description("Gets the element clipping object.")]
        private static ElementClipping GetElementClipping(byte[] objectStream)
        {
            MemoryStream memoryStream = null;
            DocumentStorage archive = null;
            SerializationStorage serializationStorage = null;
            DocumentFile file = null;
            ElementClipping elementClipping = null;

            try
            {
                // The stream wraps the given bytes directly; a null array throws here, and the
                // caller's catch turns that into a null result.
                memoryStream = new MemoryStream(objectStream);
                archive = new DocumentStorage();
                archive.OpenStorage(memoryStream);

                serializationStorage = new SerializationStorage(archive);
                serializationStorage.LastChanceHandler = new DomSerializationLastChance();
                serializationStorage.ServiceProvider = new DomSerializationServiceProvider(serializationStorage, serializationStorage.RootFolder);

                file = serializationStorage.RootFolder.OpenFile("ClippingDocument");
                // The "as" cast gives null if the stored object is not an ElementClipping.
                elementClipping = serializationStorage.LoadObject(file.Stream) as ElementClipping;
            }
            finally
            {
                if (file != null)
                    file.Close();
                if (serializationStorage != null)
                {
                    if (serializationStorage.ServiceProvider != null)
                        ((IDisposable)serializationStorage.ServiceProvider).Dispose();
                    if (serializationStorage.RootFolder != null)
                        serializationStorage.RootFolder.Close();
                }
                if (archive != null)
                    archive.Close();
                if (memoryStream != null)
                    memoryStream.Close();
            }

            return elementClipping;
        }

        /// <summary>
        /// Gets the element clipping object.
        /// </summary>
        [Description("Gets the element clipping object.")]
        private static ElementClipping GetElementClipping(long objectId)
        {
            // Returns null when the ID is unknown to the table or maps to another kind of object.
            ElementClippingDataObject dataObject = ClipboardObjectTable.GetClippingById(objectId) as ElementClippingDataObject;
            if (dataObject == null)
                return null;

            return dataObject.Clipping;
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
            // Without a live source process only the stream can be resolved, so the object ID
            // format is left out of the list.
            if (this.sourceProcessId == -1)
                return new string[] { ProcessIdFormat, ClippingObjectStreamFormat };
            return new string[] { ProcessIdFormat, DataObjectIdFormat, ClippingObjectStreamFormat };
        }

        /// <summary>
        /// Determines if the given data object is an element clipping or not.
        /// </summary>
        [Description("Determines if the given data object is an element clipping or not.")]
        public static bool IsElementClipping(IDataObject dataObject)
        {
            bool isElementClipping = false;

            try
            {
                // A null dataObject throws here; the catch below turns that into false.
                if (!dataObject.GetDataPresent(ElementClippingDataObject.ProcessIdFormat))
                    return false;

                int processId = (int)dataObject.GetData(ElementClippingDataObject.ProcessIdFormat);
                // In the same process the object ID format must be present; a dead source fails
                // this check even if the stream is still available.
                if (processId == System.Diagnostics.Process.GetCurrentProcess().Id)
                    return dataObject.GetDataPresent(ElementClippingDataObject.DataObjectIdFormat);

                isElementClipping = dataObject.GetDataPresent(ElementClippingDataObject.ClippingObjectStreamFormat);
            }
            catch
            {
            }

            return isElementClipping;
        }

        /// <summary>
        /// Sets the element clipping to the clipboard.
        /// </summary>
        [Description("Sets the element clipping to the clipboard.")]
        public static bool SetClipboardElementClipping(ElementClipping clipping)
        {
            try
            {
                ElementClippingDataObject dataObject = new ElementClippingDataObject(clipping);
                // The false argument leaves the data object on the clipboard after exit, not
                // copied, so other processes still call back into this object for the stream.
                System.Windows.Forms.Clipboard.SetDataObject(dataObject, false);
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
            // -1 marks the source as unavailable; GetData, GetDataPresent and GetFormats then stop
            // offering the object ID.
            this.sourceProcessId = -1;
        }

        /// <summary>
        /// The element clipping for this object.
        /// </summary>
        [Description("The element clipping for this object.")]
        public ElementClipping Clipping
        {
            get { return this.clipping; }
        }
    }
}
