/*
 * Serializes values into one stream. Primitives go through a BinaryWriter that is created on first
 * use. Colors, fonts, images and geometry are split into those primitives in a fixed field order,
 * which a reader must follow. Strings and types written by hash add their text to the context's
 * string dictionary, and only the int goes into the stream. Whole objects are passed to the
 * context's SerializationStorage, which writes straight to the same stream. Raw stream copies
 * share one static buffer guarded by a lock.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

using IxdaLio.Utility;

namespace IxdaLio.Serialization
{
	[Description("Structured Serialization Archive class.")]
	public class StructuredSerializationArchive
	{
		[Description("The serialization context for the serialization archive.")]
		private StructuredSerializationContext context;
		[Description("The stream for the serialization archive.")]
		private Stream stream;
		[Description("The internal binary writer for the serialization archive.")]
		private	BinaryWriter writer;

		/// <summary>
		/// This buffer is shared by every archive instance, which is why both WriteStreamContents
		/// overloads lock it while copying. Its 4096 length caps the size of each copied chunk.
		/// </summary>
		[Description("The transfer buffer for stream contents copying.")]
		private	static	byte[]	transferBuffer	= new byte[4096];

		/// <summary>
		/// Write(Type) puts this value into the output ahead of the hashed names, so it becomes
		/// part of the stored data.
		/// </summary>
		internal static readonly int		HashedAssemblyNameSignature	= 5945052;		//	Don't modify 
		internal static readonly int		HashedTypeSignature			= 7909676;		//	Don't modify 
		internal static readonly int		NullTypeSignature			= -1;

		/// <summary>
		/// The writer is not created here. The context may be null, but WriteHashedString,
		/// Write(Type) and WriteObject dereference it and so need a real one.
		/// </summary>
		[Description("Constructor.")]
		public StructuredSerializationArchive(Stream stream, StructuredSerializationContext context)
		{
			this.context	= context;
			this.stream		= stream;
		}

		/// <summary>
		/// Scans the installed GDI+ encoders for one whose FormatID equals the format's GUID, and
		/// returns null when none matches.
		/// </summary>
		[Description("Finds the image codec encoder for the given image format.")]
		private ImageCodecInfo FindEncoder(ImageFormat format)
		{
			foreach (ImageCodecInfo info in ImageCodecInfo.GetImageEncoders())
			{
				if (info.FormatID.Equals(format.Guid))
				{
					return info;
				}
			}
			return null;
		}

		[Description("Writes a boolean value to the archive.")]
		public void Write(bool value)
		{	
			this.Writer.Write(value);
		}

		[Description("Writes a byte value to the archive.")]
		public void Write(byte value)
		{	
			this.Writer.Write(value);
		}

		[Description("Writes a Color to the archive.")]
		public void Write(Color value)
		{
			// A tag byte selects the layout: 0 for empty, 1 for transparent, 2 for a known color
			// plus its KnownColor as an int, and 3 for raw ARGB bytes. Transparent is tested
			// before IsKnownColor because it is itself a known color and would otherwise get tag
			// 2. Example: Color.FromArgb(128, 255, 0, 0) is not a known color, so it writes 3,
			// 128, 255, 0, 0.
			if (value == Color.Empty)
			{
				this.Write((byte) 0);
				return;
			}
			else if (value == Color.Transparent)
			{
				this.Write((byte) 1);
				return;
			}
			else if (value.IsKnownColor)
			{
				this.Write((byte) 2);
				this.Write((int) value.ToKnownColor());
				return;
			}

			this.Write((byte) 3);
			this.Write(value.A);
			this.Write(value.R);
			this.Write(value.G);
			this.Write(value.B);
		}

		[Description("Writes a character value to the archive.")]
		public void Write(char value)
		{	
			this.Writer.Write(value);
		}

		[Description("Writes a character array to the archive.")]
		public void Write(char[] chars)
		{	
			this.Writer.Write(chars);
		}

		[Description("Writes a double value to the archive.")]
		public void Write(double value)
		{	
			this.Writer.Write(value);
		}

		[Description("Writes a byte array to the archive.")]
		public void Write(byte[] buffer)
		{	
			this.Writer.Write(buffer);
		}

		[Description("Writes a Font to the archive.")]
		public void Write(Font value)
		{
			// Writes six fields in this order: name as a length-prefixed string, size as a float,
			// style and unit as ints, charset as a byte, and the vertical flag as a bool.
			this.Write(value.Name);
			this.Write(value.SizeInPoints);
			this.Write((int) value.Style);
			this.Write((int) value.Unit);
			this.Write(value.GdiCharSet);
			this.Write(value.GdiVerticalFont);
		}

		[Description("Writes an image to the archive.")]
		public void Write(Image value)
		{
			// A null image writes a long zero, the same field that WriteStreamContents writes as
			// the length prefix for a real image, so a zero length marks a missing image.
			if (value == null)
			{
				this.Write((long) 0);
				return;
			}

			MemoryStream imageStream = new MemoryStream();
			ImageFormat format = value.RawFormat;

			// We have to encode Jpeg images into Png format because the Jpeg image format does not support
			// an alpha channel (transparency).
			if (format.Equals(ImageFormat.Jpeg))
			{
				format = ImageFormat.Png;
			}

			ImageCodecInfo encoder = this.FindEncoder(format);
			
			// If the encoder is null, the encoder was not found and a proper encoder will
			// be assumed to exist in the CLR: encode with Png if possible.
			if (encoder == null)
			{
				encoder = this.FindEncoder(ImageFormat.Png);
			}
			value.Save(imageStream, encoder, null);
			// Save leaves the memory stream at its end, and WriteStreamContents copies only from
			// Position to Length. Without this rewind it would write a length of zero and no
			// bytes.
			imageStream.Position = 0;

			this.WriteStreamContents(imageStream, true);
		}

		[Description("Writes a Point to the archive.")]
		public void Write(Point value)
		{
			// Point, Rectangle and Size write 4-byte ints, while the F variants write floats,
			// always in the order X, Y, Width, Height.
			this.Write(value.X);
			this.Write(value.Y);
		}

		[Description("Writes a PointF to the archive.")]
		public void Write(PointF value)
		{
			this.Write(value.X);
			this.Write(value.Y);
		}

		[Description("Writes a Rectangle to the archive.")]
		public void Write(Rectangle value)
		{
			this.Write(value.X);
			this.Write(value.Y);
			this.Write(value.Width);
			this.Write(value.Height);
		}

		[Description("Writes a RectangleF to the archive.")]
		public void Write(RectangleF value)
		{
			this.Write(value.X);
			this.Write(value.Y);
			this.Write(value.Width);
			this.Write(value.Height);
		}

		[Description("Writes a Size to the archive.")]
		public void Write(Size value)
		{
			this.Write(value.Width);
			this.Write(value.Height);
		}

		[Description("Writes a SizeF to the archive.")]
		public void Write(SizeF value)
		{
			this.Write(value.Width);
			this.Write(value.Height);
		}

		[Description("Writes a GUID to the archive.")]
		public void Write(Guid value)
		{
			// BinaryWriter writes a byte array without a length prefix, so a GUID always takes
			// exactly 16 bytes.
			this.Write(value.ToByteArray());
		}

		[Description("Writes a 16-bit integer (short) value to the archive.")]
		public void Write(short value)
		{	
			this.Writer.Write(value);
		}

		[Description("Writes a 32-bit integer (int) value to the archive.")]
		public void Write(int value)
		{	
			this.Writer.Write(value);
		}

		[Description("Writes a 32-bit integer (long) value to the archive.")]
		public void Write(long value)
		{	
			this.Writer.Write(value);
		}

		[Description("Writes a single (float) value to the archive.")]
		public void Write(float value)
		{	
			this.Writer.Write(value);
		}

		[Description("Writes a string value to the archive.")]
		public void Write(string value)
		{	
			this.Writer.Write(value);
		}

		[Description("Writes a Type to the archive.")]
		public void Write(Type value)
		{
			// The layout is the signature, then the hash of the assembly full name, then the hash
			// of the type full name. A null type writes a single hash after the signature instead
			// of two.
			this.Write(HashedAssemblyNameSignature);
			if (value == null)
			{
				this.WriteHashedString("");
			}
			else
			{
				this.WriteHashedString(value.Assembly.FullName);
				this.WriteHashedString(value.FullName);
			}
		}

		[Description("Writes a chunk of a buffer to the archive.")]
		public void Write(byte[] buffer, int index, int count)
		{	
			this.Writer.Write(buffer, index, count);
		}

		[Description("Writes a hashed string value to the archive.")]
		public void WriteHashedString(string value)
		{	
			// Only the int returned by the string dictionary is written, so the text can be
			// recovered only from that dictionary.
			int hash = this.Context.StringDictionary.Add(value);
			this.Writer.Write(hash);
		}

		[Description("Writes an object instance to the archive.")]
		public void WriteObject(object instance)
		{	
			this.WriteObject(instance, false);
		}

		[Description("Writes an object instance to the archive.")]
		public void WriteObject(object instance, SerializationMethod serializationMethod)
		{
			// Only NullObject accepts a null instance. Every other branch dereferences the
			// instance for its type check or error message.
			if (instance == null && serializationMethod != SerializationMethod.NullObject)
			{
				throw new ArgumentNullException("instance");
			}

			switch (serializationMethod)
			{
			case SerializationMethod.NullObject:
				this.Context.SerializationStorage.SaveNullObject(this.Stream);
				break;

			case SerializationMethod.Structured:
				// Each method requires its matching interface. The storage then writes to Stream
				// directly rather than through Writer.
				if (!(instance is IStructuredSerialization))
				{
					throw new Exception("Cannot save object of type " + instance.GetType().ToString() + " using SerializationMethod.Structured method. Given object does not implement IStructuredSerialization interface.");
				}
				this.Context.SerializationStorage.SaveStructuredObject(this.Stream, instance as IStructuredSerialization);
				break;

			case SerializationMethod.Reference:
				if (!(instance is IReferenceSerialization))
				{
					throw new Exception("Cannot save object of type " + instance.GetType().ToString() + " using SerializationMethod.Reference method. Given object does not implement IReferenceSerialization interface.");
				}
				this.Context.SerializationStorage.SaveReferenceObject(this.Stream, instance as IReferenceSerialization);
				break;

			case SerializationMethod.Inline:
				if (!(instance is IInlineSerialization))
				{
					throw new Exception("Cannot save object of type " + instance.GetType().ToString() + " using SerializationMethod.Inline method. Given object does not implement IInlineSerialization interface.");
				}
				this.Context.SerializationStorage.SaveInlineObject(this.Stream, instance as IInlineSerialization);
				break;

			case SerializationMethod.LastChance:
				if (this.Context.SerializationStorage.LastChanceHandler == null)
				{
					throw new Exception("Cannot save object of type " + instance.GetType().ToString() + " using SerializationMethod.LastChance method. Last chance handler is not defined.");
				}
				StructuredSerializationArchive archive = new StructuredSerializationArchive(this.Stream, null);
				this.Context.SerializationStorage.LastChanceHandler.SaveObject(archive, 5, instance);
				break;

			case SerializationMethod.DotNet:
				break;
			}
		}

		[Description("Writes an object instance to the archive.")]
		public void WriteObject(object instance, bool allowDotNetSerialization)
		{	
			this.Context.SerializationStorage.SaveObject(this.Stream, instance, allowDotNetSerialization);
		}

		[Description("Writes the contents of a source stream to the archive.")]
		public void WriteStreamContents(Stream stream, bool includeSize)
		{
			// Copies from the current position to the end, so the caller must position the source
			// first. This overload reads Length and Position and so needs a seekable source.
			long bytesToTransfer = (stream.Length - stream.Position);

			if (includeSize)
			{
				this.Write(bytesToTransfer);
			}

			if (bytesToTransfer != 0)
			{
				int bytesRequested;
				int bytesRead;

				lock (transferBuffer)
				{
					while (bytesToTransfer != 0)
					{
						// Each pass requests at most one buffer's worth and writes only what Read
						// returned. Example: 10000 remaining bytes are copied as 4096, then 4096,
						// then 1808.
						bytesRequested	= transferBuffer.Length;

						if (bytesRequested > bytesToTransfer)
						{
							bytesRequested	= (int) bytesToTransfer;
						}

						bytesRead		= stream.Read(transferBuffer, 0, bytesRequested);
						this.Write(transferBuffer, 0, bytesRead);

						bytesToTransfer	-= bytesRead;
					}
				}
			}
		}

		[Description("Writes the contents of a source stream to the archive.")]
		public void WriteStreamContents(Stream stream, long length, bool includeSize)
		{
			// Copies exactly length bytes from wherever the source currently stands. Since it
			// never reads Length or Position, it can take a section of a larger stream.
			long bytesToTransfer = length;

			if (includeSize)
			{
				this.Write(bytesToTransfer);
			}

			if (bytesToTransfer != 0)
			{
				int bytesRequested;
				int bytesRead;

				lock (transferBuffer)
				{
					while (bytesToTransfer != 0)
					{
						bytesRequested	= transferBuffer.Length;

						if (bytesRequested > bytesToTransfer)
						{
							bytesRequested	= (int) bytesToTransfer;
						}

						bytesRead		= stream.Read(transferBuffer, 0, bytesRequested);
						this.Write(transferBuffer, 0, bytesRead);

						bytesToTransfer	-= bytesRead;
					}
				}
			}
		}

		[Description("Writes a dotted-notation version to the archive.")]
		public void WriteVersion(byte major, byte minor, byte build, byte release)
		{
			// The four parts are packed by DottedVersion.BuildVersion, the same helper
			// TypeHashDictionary uses for its file version.
			this.Write(DottedVersion.BuildVersion(major, minor, build, release));
		}


		[Description("The serialization context for the serialization archive.")]
		public StructuredSerializationContext Context
		{
			get
			{
				return this.context;
			}
		}

		[Description("The stream for the serialization archive.")]
		public Stream Stream
		{
			get
			{
				return this.stream;
			}
		}

		[Description("The binary writer for the serialization archive.")]
		private BinaryWriter Writer
		{
			get
			{
				// Every primitive Write overload goes through this property, so all of them share
				// one writer over the archive's stream.
				if (this.writer == null)
				{
					this.writer = new BinaryWriter(this.stream);
				}
				return this.writer;
			}
		}
	}
}
