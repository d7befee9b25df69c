using System;
using System.Drawing;
using System.IO;
using System.Reflection;

using IxdaLio.Serialization;
using IxdaLio.Utility;

namespace IxdaLio.Serialization
{
	/// <summary>Structured Deserialization Archive class.</summary>
	public class StructuredDeserializationArchive
	{
		/// <summary>The transfer buffer for stream contents copying.</summary>
		private static byte[] transferBuffer = new byte[4096];

		/// <summary>The deserialization context for the deserialization archive.</summary>
		private StructuredDeserializationContext context;

		/// <summary>The internal binary reader for the deserialization archive.</summary>
		private BinaryReader reader = null;

		/// <summary>The stream for the deserialization archive.</summary>
		private Stream stream;

		/// <summary>Constructor</summary>
		public StructuredDeserializationArchive(Stream stream, StructuredDeserializationContext context)
		{
			this.context = context;
			this.stream = stream;
		}
		/// <summary>Reads a chunk of a buffer to the archive.</summary>
		public int Read(byte[] buffer, int index, int count)
		{
			return Reader.Read(buffer, index, count);
		}
		/// <summary>Reads a boolean value from the archive.</summary>
		public bool ReadBoolean()
		{
			return Reader.ReadBoolean();
		}
		/// <summary>Reads a byte value from the archive.</summary>
		public byte ReadByte()
		{
			return Reader.ReadByte();
		}
		/// <summary>Reads a byte array from the archive.</summary>
		public byte[] ReadBytes(int count)
		{
			return Reader.ReadBytes(count);
		}
		/// <summary>Reads a character value from the archive.</summary>
		public char ReadChar()
		{
			return Reader.ReadChar();
		}
		/// <summary>Reads a character array from the archive.</summary>
		public char[] ReadChars(int count)
		{
			return Reader.ReadChars(count);
		}
		/// <summary>Reads a Color to the archive.</summary>
		public Color ReadColor()
		{
			// Read an indicator
			byte serializationMethod = ReadByte();

			// Determine the serialization method
			switch(serializationMethod)
			{
				case 0:
					return Color.Empty;
				case 1:
					return Color.Transparent;
				case 2:
					return Color.FromKnownColor((KnownColor)ReadInt32());
				case 3:
					return Color.FromArgb(ReadByte(), ReadByte(), ReadByte(), ReadByte());
				default:
					throw new Exception("Unknown color serialization method.");
			}
		}
		/// <summary>Reads a double value from the archive.</summary>
		public double ReadDouble()
		{
			return Reader.ReadDouble();
		}
		/// <summary>Reads a Font to the archive.</summary>
		public Font ReadFont()
		{
			string typeface = ReadString();
			float emSize = ReadSingle();
			FontStyle style = (FontStyle)ReadInt32();
			GraphicsUnit unit = (GraphicsUnit)ReadInt32();
			byte charset = ReadByte();
			bool vertical = ReadBoolean();
			try
			{
				return new Font(typeface, emSize, style, unit, charset, vertical);
			}
			catch // Some of the x64 machines are missing an odd number of fonts, let this guy use a generic sans-serif font
			{
				return new Font(System.Drawing.FontFamily.GenericSansSerif.Name, emSize, style, unit, charset, vertical);
			}
		}
		/// <summary>Reads a GUID to the archive.</summary>
		public Guid ReadGuid()
		{
			return new Guid(ReadBytes(16));
		}
		/// <summary>Reads a string that was hashed when serialized.</summary>
		public string ReadHashedString()
		{
			int stringHash = Reader.ReadInt32();

			return Context.StringDictionary[stringHash];
		}
		/// <summary>Reads an image from the archive.</summary>
		public Image ReadImage()
		{
			MemoryStream ms = new MemoryStream();
			ReadStreamContents(ms, true);
			if(ms.Length == 0)
			{
				return null;
			}
			return Image.FromStream(ms,true);
		}
		/// <summary>Reads a 16-bit integer (short) value from the archive.</summary>
		public short ReadInt16()
		{
			return Reader.ReadInt16();
		}
		/// <summary>Reads a 32-bit integer (int) value from the archive.</summary>
		public int ReadInt32()
		{
			return Reader.ReadInt32();
		}
		/// <summary>Reads a 64-bit integer (long) value from the archive.</summary>
		public long ReadInt64()
		{
			return Reader.ReadInt64();
		}
		/// <summary>Reads an object instance from the archive.</summary>
		public object ReadObject()
		{
			return Context.SerializationStorage.LoadObject(Stream);
		}
		/// <summary>Reads a Point to the archive.</summary>
		public System.Drawing.Point ReadPoint()
		{
			return new Point(ReadInt32(), ReadInt32());
		}
		/// <summary>Reads a PointF to the archive.</summary>
		public PointF ReadPointF()
		{
			return new PointF(ReadSingle(), ReadSingle());
		}
		/// <summary>Reads a Rectangle to the archive.</summary>
		public Rectangle ReadRectangle()
		{
			return new Rectangle(ReadInt32(), ReadInt32(), ReadInt32(), ReadInt32());
		}
		/// <summary>Reads a RectangleF to the archive.</summary>
		public RectangleF ReadRectangleF()
		{
			return new RectangleF(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
		}
		/// <summary>Reads a single (float) value from the archive.</summary>
		public float ReadSingle()
		{
			return Reader.ReadSingle();
		}
		/// <summary>Reads a Size to the archive.</summary>
		public Size ReadSize()
		{
			return new Size(ReadInt32(), ReadInt32());
		}
		/// <summary>Reads a SizeF to the archive.</summary>
		public SizeF ReadSizeF()
		{
			return new SizeF(ReadSingle(), ReadSingle());
		}
		/// <summary>Reads the contents of a stream from the archive.</summary>
		public void ReadStreamContents(Stream stream, bool useSize)
		{
			// Get the stream length
			long length;
			if (useSize)
			{
				length = ReadInt64();
			}
			else
			{
				length = Stream.Length - Stream.Position;
			}

			// If there is data to copy
			if (length != 0)
			{
				lock(transferBuffer)
				{
					// Begin the transfer loop
					while(length != 0)
					{
						// Assume the whole stream will be transferred
						int size = transferBuffer.Length;

						// Check to see if the whole stream can be transferred
						if (size > length)
						{
							size = (int)length;
						}

						// Read a chunk to the stream
						int read = Read(transferBuffer, 0, size);
						if (read == 0)
						{
							throw new EndOfStreamException();
						}

						// Write out the read block
						stream.Write(transferBuffer, 0, read);
	
						// Update the total bytes copied
						length -= read;
					}
				}
			}
		}
		/// <summary>Reads the contents of a stream from the archive.</summary>
		public void ReadStreamContents(Stream stream, long length, bool readSize)
		{
			// Get the bitmap length
			long bitmapLength = length;
			if (readSize)
			{
				// Read the bitmap length
				bitmapLength = ReadInt64();
			}
			// Determine if there is a bitmap
			if(bitmapLength != 0)
			{
				lock(transferBuffer)
				{
					// Loop through the bitmap file copy until it's all gone
					while(bitmapLength != 0)
					{
						// Assume the bitmap can be transferred as a whole
						int size = transferBuffer.Length;

						// Check to see if the whole bitmap can be transferred
						if (size > bitmapLength)
						{
							size = (int)bitmapLength;
						}

						// Read a chunk of the bitmap
						int read = Read(transferBuffer, 0, size);
						if (read == 0)
						{
							throw new EndOfStreamException();
						}

						// Write out the read block
						stream.Write(transferBuffer, 0, read);
		
						// Update the total bytes copied
						bitmapLength -= read;
					}
				}
			}
		}
		/// <summary>Reads a string value from the archive.</summary>
		public string ReadString()
		{
			return Reader.ReadString();
		}
		/// <summary>Reads a Type to the archive.</summary>
		public Type ReadType()
		{
			int typeSignature = ReadInt32();

			// Determine if the signature is the hashed type signature
			if (typeSignature == StructuredSerializationArchive.HashedTypeSignature)
			{
				// Read the type hash from the file
				int typeHash = ReadInt32();

				// Determine if it is the null type hash
				if (typeHash == StructuredSerializationArchive.NullTypeSignature)
				{
					// Return null instead of throwing an exception
					return null;
				}
				else if (!Context.TypeDictionary.Contains(typeHash))
				{
					throw new Exception("Serialized type hash not found in the type dictionary during deserialization");
				}

				Type type = null;
				AssemblyLoader.PushLocations(Context.SerializationStorage.PrivateAssemblyLocations);
				try
				{
					type = Context.TypeDictionary[typeHash].Type;
				}
				finally
				{
					AssemblyLoader.PopLocations();
				}
				return type;
			}
			// Otherwise it must be a branched out type
			else if (typeSignature == StructuredSerializationArchive.HashedAssemblyNameSignature)
			{
				// Read the assembly name hash from the file
				string assemblyName = ReadHashedString();
				if (assemblyName.Length == 0)
				{
					// Return null instead of throwing an exception
					return null;
				}

				// Get the assembly
				Assembly assembly = TypeHashDescriptor.LoadAssemblyFromCache(assemblyName);

				// Read the type name hash from the file
				string typeName = ReadHashedString();

				typeName = typeName.Replace("Bravotor.Diagramming.Toolbox", "IxdaLio.ToolBox");
				typeName = typeName.Replace("Bravotor.Diagramming", "IxdaLio");
				typeName = System.Text.RegularExpressions.Regex.Replace(typeName, @"\.Dom(?!\w)", ".DrariRix");
				typeName = typeName.Replace("IxdaLio.ToolBox.Core", "IxdaLio.ToolboxCore");
				// Return the selected type from the selected assembly
				return assembly.GetType(typeName, true, false);
			}
			else
			{
				// Try to change the last int read for a string size
				Stream.Seek(-sizeof(int), SeekOrigin.Current);

				// Read the assembly name from the stream
				string assemblyName = ReadString();			

				// Check to see if this is the null type name
				if (assemblyName.Length == 0)
				{
					// Return null instead of throwing an exception
					return null;
				}

				// Get the assembly
				Assembly assembly = TypeHashDescriptor.LoadAssemblyFromCache(TypeMappingHelper.MapAssemblyFromDundasToBravotor(assemblyName));

				// Read the type name from the stream
				string typeName = TypeMappingHelper.MapTypeFromDundasToBravotor(ReadString());

				// Return the selected type from the selected assembly
				return assembly.GetType(typeName, true, false);
			}
		}
		/// <summary>Reads a dotted-notation version from the archive.</summary>
		public int ReadVersion()
		{
			return ReadInt32();
		}
		/// <summary>Reads and confirms a dotted-notation version from the archive.</summary>
		public int ReadVersion(byte major, byte minor, byte build, byte release)
		{
			int storedVersion = ReadVersion();

			if (storedVersion > DottedVersion.BuildVersion(major, minor, build, release))
			{
				throw new Exception("Saved data is from an application that is newer than the current application");
			}
			return storedVersion;
		}
		/// <summary>The serialization context for the serialization archive.</summary>
		public StructuredDeserializationContext Context
		{
			get {return context;}
		}
		/// <summary>The binary reader for the deserialization archive.</summary>
		private BinaryReader Reader
		{
			get
			{
				if (reader == null)
				{
					reader = new BinaryReader(stream);
				}
				return reader;
			}
		}
		/// <summary>The stream for the deserialization archive.</summary>
		public Stream Stream
		{
			get {return stream;}
		}
	}
}
