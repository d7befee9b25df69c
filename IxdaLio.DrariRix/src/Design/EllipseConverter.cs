/*
 * Converts an Ellipse to and from text through the string form of its bounding Rectangle2D, so an
 * ellipse reads and writes like its rectangle. It also builds an InstanceDescriptor that recreates
 * the ellipse from that rectangle, for designer code serialization. Other types and targets go to
 * the base TypeConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using IxdaLio.DrariRix.Geometry2D;
using System.ComponentModel.Design.Serialization ;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Summary description for EllipseConverter.
	/// </summary>
	public class EllipseConverter:TypeConverter
	{
		#region Class Methods

		public override bool CanConvertFrom(ITypeDescriptorContext context,Type sourceType)
		{
			if(sourceType == typeof(string) )
				return true;
			return base.CanConvertFrom(context,sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context,Type destinationType)
		{
			if((destinationType == typeof(string)) ||
				(destinationType == typeof(InstanceDescriptor) ) )
			{
				return true;
			}

			return base.CanConvertTo(context,destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context,CultureInfo culture,object value)
		{
			if (value is string){

				// A null culture falls back to the current culture, so separators follow the
				// user's locale.
				var ci = culture ?? CultureInfo.CurrentCulture;
				var rect = Rectangle2D.Parse((string) value,ci);

				return new Ellipse(rect);
			}

			return base.ConvertFrom(context,culture,value);
		}

		public override object ConvertTo(ITypeDescriptorContext context,CultureInfo culture,object value,Type destinationType)
		{
			// Exact type match: a subclass of Ellipse is passed to the base converter instead.
			if (value != null && value.GetType().Equals(typeof(Ellipse))){
				var ci = culture ?? CultureInfo.CurrentCulture;

				var ellipse = (Ellipse)value;
				if (destinationType == typeof(string)){
					// Round-tripping relies on this converter's text matching what
					// Rectangle2D.Parse accepts in ConvertFrom.
					return TypeDescriptor.GetConverter(typeof(Rectangle2D)).ConvertToString(context,ci,ellipse.BoundingRectangle);
				}

				if (destinationType == typeof(InstanceDescriptor)){

					// GetConstructor returns null if Ellipse has no public constructor taking one
					// Rectangle2D.
					var ctor = typeof(Ellipse).GetConstructor(new Type[]{typeof(Rectangle2D)});
					var arguments = new object[]{ellipse.BoundingRectangle};

					return new InstanceDescriptor(ctor,arguments);
				}

			}

			return base.ConvertTo(context,culture,value,destinationType);
		}

		#endregion
	}
}
