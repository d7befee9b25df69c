/*
 * Exposes one property of an ImageDescriptor's Image as a read-only row on the descriptor itself.
 * Name, attributes and type come from the wrapped image property, and GetValue reads that property
 * from the descriptor's current image. SetValue throws, and reset and serialization are refused,
 * so the grid never writes back through this row.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// A property of the image of an ImageDescriptor, shown read-only on the descriptor.
	/// </summary>
	public class ImageDescriptorPropertyDescriptor : PropertyDescriptor
	{
		private PropertyDescriptor imageProperty;

		public ImageDescriptorPropertyDescriptor(PropertyDescriptor imageProperty) : base(imageProperty)
		{
			this.imageProperty = imageProperty;
		}

		public override Type ComponentType
		{
			get { return typeof(ImageDescriptor); }
		}

		public override bool IsReadOnly
		{
			get { return true; }
		}

		public override Type PropertyType
		{
			get { return imageProperty.PropertyType; }
		}

		public override bool CanResetValue(object component)
		{
			return false;
		}

		public override object GetValue(object component)
		{
			Image image = ((ImageDescriptor)component).Image;
			// A descriptor without an image shows an empty value, because the wrapped property is
			// never asked to read from null.
			return image == null ? null : imageProperty.GetValue(image);
		}

		public override void ResetValue(object component)
		{
		}

		public override void SetValue(object component, object value)
		{
			throw new NotSupportedException("The properties of the image are read-only");
		}

		public override bool ShouldSerializeValue(object component)
		{
			return false;
		}
	}
}
