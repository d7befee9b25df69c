/*
 * Converts image descriptors to and from byte arrays and images for the component model. It also
 * lets a property browser show an image's properties as properties of the descriptor. An incoming
 * byte array or image is wrapped in a new ImageDescriptor. Outgoing conversion returns the image,
 * a text form, or bytes. For bytes, a copy of the descriptor's stored source is returned when it
 * has one; otherwise the image is encoded with an installed encoder that FindEncoder picks.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;	
using System.Drawing.Imaging;
using System.Globalization;
using IxdaLio.DrariRix.Geometry2D;	

namespace IxdaLio.DrariRix.Design{	
	#region ImageDescriptorConverter class
	/// <summary>
	/// Image Descriptor Converter class.
	/// </summary>
	[Description("Image Descriptor Converter class.")]
	public class ImageDescriptorConverter : TypeConverter{
		#region Methods
		/// <summary>
		/// Determines if the value can be converted from the given source type.
		/// </summary>
		[Description("Determines if the value can be converted from the given source type.")]
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType){
			return sourceType == typeof(byte[]) || sourceType == typeof(Image) || base.CanConvertFrom(context, sourceType);
		}
	
		/// <summary>
		/// Determines if the value can be converted to the given destination type.
		/// </summary>
		[Description("Determines if the value can be converted to the given destination type.")]
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType){
			return destinationType == typeof(byte[]) || destinationType == typeof(Image) || base.CanConvertTo(context, destinationType);
		}

		/// <summary>
		/// Converts the value from the given source object.
		/// </summary>
		[Description("Converts the value from the given source object.")]
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value){
			if(value is byte[]){
				return new ImageDescriptor(value as byte[]);
			}
			if(value is Image){
				return new ImageDescriptor(value as Image);
			}
			return base.ConvertFrom (context, culture, value);
		}
	
		/// <summary>
		/// Converts the given value to the given destination type.
		/// </summary>
		[Description("Converts the given value to the given destination type.")]
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType){
			if(destinationType == null){
				throw new ArgumentNullException("destinationType");
			}
			if(destinationType == typeof(string)){
				if(value != null){
					// A null value becomes "None"; otherwise the text comes from the wrapped
					// image's ToString.
					return (value as ImageDescriptor).Image.ToString();
				}
				else{
					return "None";
				}
			}
			if(destinationType == typeof(byte[]))
			{
				// A descriptor that still holds its source bytes returns a copy of that array, so
				// callers cannot alter the stored source.
				if(value != null && (value as ImageDescriptor).Source != null)
				{
					return (value as ImageDescriptor).Source.Clone();
				}
				if(value == null)
				{
					// A null value yields an empty array, not null.
					return new byte[0];
				}
				bool disposeImage = false;
				MemoryStream stream = new MemoryStream();
				Image image = (value as ImageDescriptor).Image;
				// An icon is redrawn into a new Bitmap of the same size before encoding. Only that
				// copy is disposed after saving; the descriptor's own image stays alive.
				if(image.RawFormat.Equals(ImageFormat.Icon))
				{
					image = new Bitmap(image, image.Width, image.Height);
					disposeImage = true;
				}
				ImageFormat format = image.RawFormat;
				// JPEG images are written as PNG, so a JPEG source yields PNG bytes.
				if(format.Equals(ImageFormat.Jpeg))
				{
					format = ImageFormat.Png;
				}
				ImageCodecInfo codec = FindEncoder(format);
				// When no installed encoder matches the image's raw format, PNG is used instead.
				if(codec == null)
				{
					codec = FindEncoder(ImageFormat.Png);
				}
				image.Save(stream, codec, null);
				stream.Close();
				if(disposeImage)
				{
					image.Dispose();
				}
				// MemoryStream.ToArray still returns the written bytes after the stream has been
				// closed.
				return stream.ToArray();
			}
			if(destinationType == typeof(Image))
			{
				return (value as ImageDescriptor).Image;
			}
			return base.ConvertTo (context, culture, value, destinationType);
		}
	
		/// <summary>
		/// Finds the image codec encoder for the given image format.
		/// </summary>			
		[Description("Finds the image codec encoder for the given image format.")]
		private ImageCodecInfo FindEncoder(ImageFormat format)
		{
			// An encoder matches when its FormatID equals the format's Guid; null is returned when
			// none matches.
			foreach(ImageCodecInfo codec in ImageCodecInfo.GetImageEncoders())
			{
				if(codec.FormatID.Equals(format.Guid))
				{
					return codec;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the properties descriptors for the given value and attributes.
		/// </summary>
		[Description("Gets the properties descriptors for the given value and attributes.")]
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes){
			// The value is not inspected: the properties always come from the Image type, each
			// wrapped in an ImageDescriptorPropertyDescriptor.
			PropertyDescriptorCollection imageProperies = TypeDescriptor.GetProperties(typeof(Image), attributes);
			PropertyDescriptorCollection imageDescriptorProperies = new PropertyDescriptorCollection(new PropertyDescriptor[0]);
			foreach(PropertyDescriptor pd in imageProperies){
				imageDescriptorProperies.Add(new ImageDescriptorPropertyDescriptor(pd));
			}
			return imageDescriptorProperies;
		}		
	
		/// <summary>
		/// Determines if GetProperties is supported.
		/// </summary>
		[Description("Determines if GetProperties is supported.")]
		public override bool GetPropertiesSupported(ITypeDescriptorContext context){
			// Returning true makes property grids call GetProperties, so the descriptor can be
			// expanded.
			return true;
		}	
		#endregion		
	}
	#endregion   
}
