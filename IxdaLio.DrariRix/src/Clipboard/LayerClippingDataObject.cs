using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix.Clipboard
{
	/// <summary>
	/// Provides a class for passing feature clippings via the clipboard.
	/// </summary>
	[Description("Layer Clipping Data Object class.")]
	public class LayerClippingDataObject : IDataObject
	{
		#region --Private Data--

		// The layer clipping for this object
		[Description("The layer clipping for this object.")]
		private LayerClipping clipping;

		// The cached object stream for the layer clipping
		[Description("The cached object stream for the layer clipping.")]
		private byte[] objectStream = null;

		// The format string for the clipping object stream
		[Description("The format string for the clipping object stream.")]
		public const string ClippingObjectStreamFormat = "IxdaLio.LayerClipping-ClippingObjectStream";

		// The format string for the data object ID
		[Description("The format string for the data object ID.")]
		public const string DataObjectIdFormat = "IxdaLio.LayerClipping-DataObjectId";

		// The object ID for this object
		[Description("The object ID for this object.")]
		private long objectId = -1;

		// The format string for the source process ID
		[Description("The format string for the source process ID.")]
		public const string ProcessIdFormat = "IxdaLio.LayerClipping-ProcessId";

		// The source process ID used to determine format requirements
		[Description("The source process ID used to determine format requirements.")]
		private int sourceProcessId = -1;

		#endregion

		#region --Public Methods--

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public LayerClippingDataObject(LayerClipping clipping)
		{
			// Capture the current process id
			this.sourceProcessId = Process.GetCurrentProcess().Id;

			// Register this object in the clipboard table
			this.objectId = ClipboardObjectTable.AddClipping(this, true);

			// Remember the clipping
			this.clipping = clipping;
		}

		/// <summary>
		/// Determines if there is an layer clipping on the clipboard.
		/// </summary>
		[Description("Determines if there is an layer clipping on the clipboard.")]
		public static bool ClipboardContainsLayerClipping()
		{
			// Clipboard access can throw when another application holds it open; that is reported
			// as no clipping rather than an error.
			try
			{
				return IsLayerClipping(System.Windows.Forms.Clipboard.GetDataObject());
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Gets the layer clipping from the clipboard.
		/// </summary>
		[Description("Gets the layer clipping from the clipboard.")]
		public static LayerClipping GetClipboardLayerClipping()
		{
			// Any failure, including a missing format or a wrong cast, ends as a null result
			// rather than an exception.
			LayerClipping lc = null;
			try
			{
				// Retrieve the data from the clipboard
				IDataObject dataObject = System.Windows.Forms.Clipboard.GetDataObject();
				if (dataObject == null)
				{
					return null;
				}

				// Determine the way to get the layer clipping
				if (!dataObject.GetDataPresent(ProcessIdFormat))
				{
					return null;
				}

				// Retrieve the process id
				int id = (int)dataObject.GetData(ProcessIdFormat);
				// Same process means the live object can be read straight from the clipboard table
				// by id; another process cannot reach that table, so it must rebuild the clipping
				// from the serialized stream.
				if (id == Process.GetCurrentProcess().Id)
				{
					// Retrieve the layer clipping from the clipboard layer clipping table
					lc = GetLayerClipping((long)dataObject.GetData(DataObjectIdFormat));
				}
				else
				{
					// Retrieve the layer clipping from the data object stream
					lc = GetLayerClipping((byte[])dataObject.GetData(ClippingObjectStreamFormat));
				}
			}
			catch
			{
			}
			// Null covers an empty clipboard, foreign content and any read failure alike.
			return lc;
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
			return null;
		}

		/// <summary>
		/// Gets the data for the given format of data requested.
		/// </summary>
		[Description("Gets the data for the given format of data requested.")]
		public object GetData(string format, bool autoConvert)
		{
			// Determine what is being requested
			if (format == LayerClippingDataObject.ProcessIdFormat)
			{
				// Return our process id
				return this.sourceProcessId; 
			}
			// The object id is only meaningful inside the source process; once the source is
			// marked dead it is withheld so readers fall back to the stream.
			if (format == LayerClippingDataObject.DataObjectIdFormat)
			{
				// Determine if the data is available in-process
				if (this.sourceProcessId == -1)
				{
					// Source process is dead, no data available
					return null;
				}

				return this.objectId;
			}
			if (format == LayerClippingDataObject.ClippingObjectStreamFormat)
			{
				// Serialize the layer clipping into a persistent byte array stream
				if (this.objectStream == null)
				{
					MemoryStream objectStream = null;
					DocumentStorage docStorage = null;
					SerializationStorage serStorage = null;
					DocumentFile docFile = null;
					try
					{
						// Create a local persistent stream
						objectStream = new MemoryStream();
						docStorage = new DocumentStorage();
						// The stream and storage are created before the serialization layers on
						// top of them and closed after them in the finally block, innermost first,
						// so each layer is flushed before the one beneath it closes.
						docStorage.CreateStorage(objectStream, 128, 128);
						serStorage = new SerializationStorage(docStorage);
						serStorage.LastChanceHandler = new DomSerializationLastChance();
						serStorage.ServiceProvider = new DomSerializationServiceProvider(serStorage, serStorage.RootFolder);
						docFile = serStorage.RootFolder.CreateFile("ClippingDocument");

						// Save the clipping object onto that stream
						serStorage.SaveObject(docFile.Stream, this.clipping);
					}
					finally
					{
						if (docFile != null)
						{
							docFile.Close();
						}
						if (serStorage != null && serStorage.ServiceProvider != null)
						{
							serStorage.ServiceProvider.Dispose();
						}
						if (serStorage != null && serStorage.RootFolder != null)
						{
							serStorage.RootFolder.Close();
						}
						if (docStorage != null)
						{
							docStorage.Close();
						}
						if (objectStream != null)
						{
							objectStream.Close();
						}
					}

					// Save the stream for future access
					this.objectStream = objectStream.GetBuffer();
				}

				// Return the stream
				return this.objectStream;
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
			// Determine what is being requested
			if (format == LayerClippingDataObject.ProcessIdFormat)
			{
				// We always have a process id format
				return true; 
			}
			if (format == LayerClippingDataObject.DataObjectIdFormat)
			{
				// We have an data object id format if we are not out of process
				return (this.sourceProcessId == -1) ? false : true;
			}
			if (format == LayerClippingDataObject.ClippingObjectStreamFormat)
			{
				// We have an object stream format
				return true;
			}
			return false;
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
			// Determine if the source object is dead or not
			if (this.sourceProcessId == -1)
			{
				// Only return the process id and object stream formats
				return new string[] { ProcessIdFormat, ClippingObjectStreamFormat };
			}

			// Return all of the supported formats
			return new string[] { ProcessIdFormat, DataObjectIdFormat, ClippingObjectStreamFormat };
		}

		/// <summary>
		/// Gets the layer clipping object.
		/// </summary>
		[Description("Gets the layer clipping object.")]
		private static LayerClipping GetLayerClipping(byte[] objectStream)
		{
			MemoryStream objStream = null;
			DocumentStorage docStorage = null;
			SerializationStorage serStorage = null;
			DocumentFile docFile = null;
			LayerClipping lc = null;
			try
			{
				// Create a local persistent stream
				objStream = new MemoryStream(objectStream);
				docStorage = new DocumentStorage();
				docStorage.OpenStorage(objStream);
				serStorage = new SerializationStorage(docStorage);
				serStorage.LastChanceHandler = new DomSerializationLastChance();
				serStorage.ServiceProvider = new DomSerializationServiceProvider(serStorage, serStorage.RootFolder);
				// The file name must match the one used when saving, or no clipping can be opened.
				docFile = serStorage.RootFolder.OpenFile("ClippingDocument");

				// Load the layer clipping object from that stream
				lc = serStorage.LoadObject(docFile.Stream) as LayerClipping;
			}
			finally
			{
				if (docFile != null)
				{
					docFile.Close();
				}
				if (serStorage != null && serStorage.ServiceProvider != null)
				{
					serStorage.ServiceProvider.Dispose();
				}
				if (serStorage != null && serStorage.RootFolder != null)
				{
					serStorage.RootFolder.Close();
				}
				if (docStorage != null)
				{
					docStorage.Close();
				}
				if (objStream != null)
				{
					objStream.Close();
				}
			}
			return lc;
		}

		/// <summary>
		/// Gets the layer clipping object.
		/// </summary>
		[Description("Gets the layer clipping object.")]
		private static LayerClipping GetLayerClipping(long objectId)
		{
			// First determine if the clipping is available in process
			LayerClippingDataObject lcdo = ClipboardObjectTable.GetClippingById(objectId) as LayerClippingDataObject;
			// The id may no longer be in the table, or may belong to another kind of clipping, so
			// both cases give null.
			if (lcdo == null)
			{
				return null;
			}
			return lcdo.Clipping;
		}

		/// <summary>
		/// Determines if the given data object is an layer clipping or not.
		/// </summary>
		[Description("Determines if the given data object is an layer clipping or not.")]
		public static bool IsLayerClipping(IDataObject dataObject)
		{
			// Stays false on any exception, so a malformed or foreign data object is simply not a
			// clipping.
			bool isClipping = false;
			try
			{
				// Determine the format specified by this object
				if (!dataObject.GetDataPresent(ProcessIdFormat))
				{
					return false;
				}

				// Retrieve the process id
				int id = (int)dataObject.GetData(ProcessIdFormat);

				// Determine the check to make
				isClipping = (id == Process.GetCurrentProcess().Id) ? dataObject.GetDataPresent(DataObjectIdFormat) : dataObject.GetDataPresent(ClippingObjectStreamFormat);
			}
			catch 
			{
			}
			return isClipping;
		}

		/// <summary>
		/// Sets the layer clipping to the clipboard.
		/// </summary>
		[Description("Sets the layer clipping to the clipboard.")]
		public static bool SetClipboardLayerClipping(LayerClipping clipping)
		{
			try
			{
				// Constructing the object also registers it in the clipboard table, so a failure
				// after this line still leaves it registered.
				LayerClippingDataObject lcdo = new LayerClippingDataObject(clipping);
				// Passing false keeps the data on the clipboard only while this process runs;
				// other processes read it through the stream format.
				System.Windows.Forms.Clipboard.SetDataObject(lcdo, false);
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
			// After this the object id format is no longer offered, so readers in this process use
			// the stream format.
			this.sourceProcessId = -1;
		}

		#endregion

		#region --Public Properties--

		/// <summary>
		/// Gets the layer clipping for this object.
		/// </summary>
		[Description("The layer clipping for this object.")]
		public LayerClipping Clipping
		{
			get { return this.clipping; }
		}

		#endregion

	} // End of LayerClippingDataObject
}
