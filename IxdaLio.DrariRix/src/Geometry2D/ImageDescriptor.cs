using System;
using System.ComponentModel;
using System.Drawing;

using IxdaLio.Serialization;

namespace IxdaLio.DrariRix.Geometry2D
{
	/// <summary>
	/// An image held by a picture or an image fill, with change events.
	/// </summary>
	public class ImageDescriptor : ICloneable, IDisposable, IInlineSerialization
	{
		[Description("The deserializing flag for deserialization.")]
		private bool deserializing;
		private Image image;
		private byte[] source;

		[Description("The PropertyChanged event, raised after the image has been changed.")]
		public event PropertyChangedEventHandler PropertyChanged;

		[Description("The PropertyChanging event, raised when the image is about to be changed.")]
		public event PropertyChangedEventHandler PropertyChanging;

		public ImageDescriptor(Image image)
		{
			this.image = image;
		}

		/// <summary>
		/// Constructor; the image is read from the bytes of an image file, which are kept as its source.
		/// </summary>
		public ImageDescriptor(byte[] source)
		{
			this.source = source;
			if (source != null && source.Length > 0)
				this.image = Image.FromStream(new System.IO.MemoryStream(source));
		}

		[Description("Constructor.")]
		private ImageDescriptor(StructuredDeserializationArchive archive)
		{
		}

		/// <summary>
		/// The image.
		/// </summary>
		[Description("The image.")]
		public Image Image
		{
			get { return this.image; }
			set
			{
				if (this.image != value)
				{
					if (!this.deserializing && PropertyChanging != null)
						PropertyChanging(this, new PropertyChangedEventArgs("Image"));
					this.image = value;
					this.source = null;
					if (!this.deserializing && PropertyChanged != null)
						PropertyChanged(this, new PropertyChangedEventArgs("Image"));
				}
			}
		}

		/// <summary>
		/// The bytes of the image file the image was read from; null for an image given as such.
		/// </summary>
		[Browsable(false)]
		public byte[] Source
		{
			get { return this.source; }
		}

		/// <summary>
		/// The width of the image in pixels; 0 without an image.
		/// </summary>
		[Browsable(false)]
		public int Width
		{
			get { return this.image == null ? 0 : this.image.Width; }
		}

		/// <summary>
		/// The height of the image in pixels; 0 without an image.
		/// </summary>
		[Browsable(false)]
		public int Height
		{
			get { return this.image == null ? 0 : this.image.Height; }
		}

		/// <summary>
		/// Returns a descriptor holding a copy of the image.
		/// </summary>
		public object Clone()
		{
			if (this.source != null)
				return new ImageDescriptor((byte[])this.source.Clone());
			return new ImageDescriptor(this.image == null ? null : (Image)this.image.Clone());
		}

		/// <summary>
		/// Releases the image.
		/// </summary>
		public void Dispose()
		{
			if (this.image != null)
			{
				this.image.Dispose();
				this.image = null;
			}
		}

		[Browsable(false)]
		[Description("The deserializing flag for the object.")]
		public bool Deserializing
		{
			get { return this.deserializing; }
			set { this.deserializing = value; }
		}

		[Description("Serializes the object using the given archive.")]
		public void Serialize(StructuredSerializationArchive archive)
		{
			archive.WriteVersion(1, 0, 0, 0);
			archive.Write(this.image != null);
			if (this.image != null)
				archive.Write(this.image);
		}

		[Description("Deserializes the object using the given archive.")]
		public void Deserialize(StructuredDeserializationArchive archive)
		{
			archive.ReadVersion(1, 0, 0, 0);
			this.image = archive.ReadBoolean() ? archive.ReadImage() : null;
		}
	}
}
