using System;
using System.Globalization;
using System.ComponentModel;
using System.Reflection;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using IxdaLio.Utility;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Type converter to convert the <see cref="IxdaLio.DrariRix.Geometry2D.Arc"/>
	/// object to and from other representations.
	/// </summary>
	/// <remarks>
	/// Allows conversion to and from <see cref="System.String"/> objects. Also, conversion
	/// to <see cref="System.ComponentModel.Design.Serialization.InstanceDescriptor"/> type is supported.
	/// The class also overrides the <see cref="System.ComponentModel.TypeConverter.GetProperties"/>
	/// to return a <see cref="System.ComponentModel.PropertyDescriptorCollection"/> when showing
	/// different parts of the object in the property pad, and also the properties are made read only
	/// it the original object is read only.
	/// </remarks>
	[SuppressMessage("Microsoft.Interoperability", "CA1405:ComVisibleTypeBaseTypesShouldBeComVisible", Justification="This needs to be converted to managed C++ which removes warnings.")]
	public class ArcConverter : ExpandableObjectConverter 
	{
		/// <summary>
		/// Returns whether this converter can convert an object of the given type, using the specified context.
		/// </summary>
		/// <param name="context">
		/// A <see cref="System.ComponentModel.ITypeDescriptorContext"/> 
		/// that provides a format context.
		/// </param>
		/// <param name="sourceType">
		/// A <see cref="System.Type"/> 
		/// that represents the type you want to convert from.
		/// </param>
		/// <returns>
		/// true if this converter can perform the conversion; otherwise, false.
		/// </returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) 
		{
			return (sourceType == typeof(string) || base.CanConvertFrom(context, sourceType));
		}

		/// <summary>
		/// Returns whether this converter can convert the object to the specified type, using the specified context.
		/// </summary>
		/// <param name="context">
		/// A <see cref="System.ComponentModel.ITypeDescriptorContext"/> 
		/// that provides a format context.
		/// </param>
		/// <param name="destinationType">
		/// A <see cref="System.Type"/> 
		/// that represents the type you want to convert to.
		/// </param>
		/// <returns>
		/// true if this converter can perform the conversion; otherwise, false.
		/// </returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) 
		{
			return (destinationType == typeof(string) || destinationType == typeof(InstanceDescriptor) || base.CanConvertTo(context, destinationType));
		}

		/// <summary>
		/// Converts the given value object to a <see cref="IxdaLio.DrariRix.Geometry2D.Arc"/>.
		/// </summary>
		/// <param name="context">
		/// A <see cref="System.ComponentModel.ITypeDescriptorContext"/> 
		/// that provides a format context.
		/// </param>
		/// <param name="culture">
		/// An optional <see cref="System.Globalization.CultureInfo"/> object.
		/// If the culture is empty the <see cref="System.Globalization.CultureInfo.CurrentCulture"/> is used to convert the object.
		/// </param>
		/// <param name="value">The object to convert.</param>
		/// <returns>The converted object.</returns>
		/// <exception cref="System.NotSupportedException">
		/// Conversion is not supported from the type - only <see cref="System.String"/> objects can be converted.
		/// </exception>
		[SuppressMessage("Microsoft.Design", "CA1062", Justification="The value object is checked in the UITypeEditor's NeedsToConvert method called just before this method.")]
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) 
		{
			// We support string conversions
			if (value is string) 
			{
				// Get the culture
				CultureInfo ci = culture;
				if (ci == null) 
					ci = CultureInfo.CurrentCulture;

				// Input must follow the ConvertTo layout: "Bounds: <rect><sep> Start: <n><sep>
				// Sweep: <n>", using the culture's list separator.
				string source = ((string)value).Trim();
				string separator = ci.TextInfo.ListSeparator;

				// Get the bounds rectangle
				string boundsDescription = source.Substring(0, source.IndexOf(separator + " Start"));
				// The extra +1 skips the single space between the separator and the next label.
				source = source.Substring(boundsDescription.Length + separator.Length + 1);
				Rectangle2D bounds = Rectangle2D.Parse(boundsDescription.Replace("Bounds: ", "").Trim(), ci);

				// Get the start angle
				string startAngleDescription = source.Substring(0, source.IndexOf(separator + " Sweep"));
				source = source.Substring(startAngleDescription.Length + separator.Length + 1);
				// Angles are parsed with the same culture's number format that ConvertTo uses to
				// write them.
				float start = float.Parse(startAngleDescription.Replace("Start: ", "").Trim(), ci.NumberFormat);

				// Parse the sweep angle
				string sweepAngleDescription = source;
				float sweep = float.Parse(sweepAngleDescription.Replace("Sweep: ", "").Trim(), ci.NumberFormat);

				return new Arc(bounds, start, sweep);
			}
			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// Converts the given value object to the specified type, using the specified context and culture information.
		/// </summary>
		/// <param name="context">
		/// A <see cref="System.ComponentModel.ITypeDescriptorContext"/> 
		/// that provides a format context.
		/// </param>
		/// <param name="culture">
		/// An optional <see cref="System.Globalization.CultureInfo"/> object.
		/// If the culture is empty the <see cref="System.Globalization.CultureInfo.CurrentCulture"/> is used to convert the object.
		/// </param>
		/// <param name="value">The object to convert.</param>
		/// <param name="destinationType">
		/// A <see cref="System.Type"/> 
		/// that represents the type you want to convert to.
		/// </param>
		/// <returns>The converted object.</returns>
		/// <exception cref="System.NotSupportedException">
		/// Conversion is not supported to the given <paramref name="destinationType"/>
		/// - only <see cref="System.String"/> and <see cref="System.ComponentModel.Design.Serialization.InstanceDescriptor"/>
		/// conversions are supported.
		/// </exception>
		/// <exception cref="System.ArgumentNullException">
		/// The <paramref name="destinationType"/> parameter is a null reference.
		/// </exception>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// Only an exact Arc type is handled here; derived types and other destinations go to
			// the base converter.
			if (value != null && value.GetType().Equals(typeof(Arc))) 
			{
				// Get the culture
				CultureInfo ci = culture;
				if (ci == null) 
					ci = CultureInfo.CurrentCulture;

				Arc arc = (Arc)value;
				if (destinationType == typeof(string)) 
					return ("Bounds: " + arc.BoundingRectangle.ToString(ci) + ci.TextInfo.ListSeparator + " Start: " + arc.StartAngle.ToString(ci) + ci.TextInfo.ListSeparator + " Sweep: " + arc.SweepAngle.ToString(ci));

				if (destinationType == typeof(InstanceDescriptor)) 
				{
					// This constructor signature must match the values passed in the parameters
					// array, in the same order.
					ConstructorInfo constructor = typeof(Arc).GetConstructor(new Type[] { typeof(Rectangle2D), typeof(float), typeof(float) });
					object[] parameters = new object[] { arc.BoundingRectangle, arc.StartAngle, arc.SweepAngle };
					return new InstanceDescriptor(constructor, parameters);
				}
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		/// <summary>
		/// Creates a new <see cref="IxdaLio.DrariRix.Geometry2D.Arc"/> using the given properties.
		/// </summary>
		/// <param name="context">Descriptor context.</param>
		/// <param name="propertyValues">The dictionary of property values.</param>
		public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues) 
		{
			// Expects X, Y, Width and Height as IMeasurementUnit and both angles as float; missing
			// keys or other types throw.
			return new Arc(new Rectangle2D((IMeasurementUnit)propertyValues["X"], (IMeasurementUnit)propertyValues["Y"], (IMeasurementUnit)propertyValues["Width"], (IMeasurementUnit)propertyValues["Height"]), (float)propertyValues["StartAngle"], (float)propertyValues["SweepAngle"]);
		}

		/// <summary>
		/// Returns a value indicating that this type supports the <see cref="System.ComponentModel.TypeConverter.CreateInstance"/> method.
		/// </summary>
		public override bool GetCreateInstanceSupported(ITypeDescriptorContext context) 
		{
			return true;
		}

		/// <summary>
		/// Gets the collection of properties for the given object and the attributes.
		/// </summary>
		/// <param name="context">Descriptor context.</param>
		/// <param name="value">The object to get the properties descriptor collection for.</param>
		/// <param name="filter">The filter to use to filter the collection.</param>
		/// <returns>Collection of descriptors for the given object properties.</returns>
		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter)
		{
			PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(value, filter);
			if (propertyDescriptorCollection != null)
				propertyDescriptorCollection = propertyDescriptorCollection.Sort(new string[] { "X", "Y", "Width", "Height", "StartAngle", "SweepAngle" });

			if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
				return ReadOnlyPropertyDescriptor.ConvertToReadOnly(propertyDescriptorCollection);
			return propertyDescriptorCollection;
		}
	}
}
