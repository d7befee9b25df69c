using System;
using System.ComponentModel;
using System.Drawing.Design;
using IxdaLio.DrariRix;
using DorvoTec;

namespace ZenleTor
{
    /// <summary>
    ///  Class implements a custom attribute used to identify JALTELIN process unit properties..
    /// </summary>
    public class CycadJALTELINElementAttribute : Attribute
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, which is how the converter builds
        /// its filter attribute.
        /// </summary>
        string processElementType;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CycadJALTELINElementAttribute()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="processElementType">The process element type name.</param>
        public CycadJALTELINElementAttribute(string processElementType)
        {
            this.processElementType = processElementType;
        }

        /// <summary>
        /// Property provides access to the process element type property.
        /// </summary>
        public string ProcessElementType
        {
            get { return this.processElementType; }
        }

        /// <summary>
        /// Any instance of this attribute matches, regardless of its element type string.
        /// </summary>
        /// <param name="obj">The attribute to compare with.</param>
        /// <returns>True if obj is a CycadJALTELINElementAttribute.</returns>
        public override bool Match(object obj)
        {
            return obj is CycadJALTELINElementAttribute;
        }
    }

    /// <summary>
    /// Class implements the JALTELIN type converter.
    /// </summary>
    public class CycadJALTELINElementTypeConverter : ExpandableObjectConverter
    {
        /// <summary>
        ///  Method returns the custom properties that have the given attributes.
        /// </summary>
        /// <param name="context">The formatter context.</param>
        /// <param name="value">The value for which the attributes are found.</param>
        /// <param name="attributes">The atrributes used to find the matching propertie.</param>
        /// <returns></returns>
        public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, object value, System.Attribute[] attributes)
        {
            // Only properties marked with this attribute and browsable are shown, so unmarked base
            // class properties stay hidden from the property grid.
            Attribute[] attr = { new CycadJALTELINElementAttribute(), new BrowsableAttribute(true) };
            // TypeDescriptor matches attributes through Match, so any instance of the marker
            // attribute selects the marked properties regardless of its element type string.
            PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(value, attr);
            if (propertyDescriptorCollection != null)
            {
                // Sorting by Name gives the property grid a stable alphabetical order instead of
                // reflection order.
                propertyDescriptorCollection = propertyDescriptorCollection.Sort(new string[] { "Name" });
            }
            return propertyDescriptorCollection;
        }

        /// <summary>
        ///  Converts the given object to a string.
        /// </summary>
        /// <param name="context">The formatter context.</param>
        /// <param name="culture">The culture information.</param>
        /// <param name="value">The object value.</param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            // Strings are refused so a typed value in the grid cannot replace the whole expandable
            // object; only its sub-properties are editable.
            if (value is string)
                throw new ArgumentException("Cannot convert ");

            return base.ConvertFrom(context, culture, value);  // Keep this.
        }

        /// <summary>
        /// Converts a string representation to an object representation.
        /// </summary>
        /// <param name="context">The formatter context.</param>
        /// <param name="culture">The culture information.</param>
        /// <param name="value">The string representing the object value.</param>
        /// <param name="destinationType">The destination type for the string.</param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // Passes straight to ExpandableObjectConverter, which for a string destination gives
            // the type's default text.
            return base.ConvertTo(context, culture, value, destinationType); // Keep this.
        }
    }

    /// <summary>
    ///  Class implements a custom attribute used to identify reactor properties.
    /// </summary>
    public class ReactorAttribute : Attribute
    {
        ///<summary>
        /// Constructor.
        /// </summary>
        public ReactorAttribute()
        {
        }
    }

    /// <summary>
    /// Class implements the reactor type converter.
    /// </summary>
    public class ReactorTypeConverter : ExpandableObjectConverter
    {
        /// <summary>
        ///  Method returns the custom properties that have the given attributes.
        /// </summary>
        /// <param name="context">The formatter context.</param>
        /// <param name="value">The value for which the attributes are found.</param>
        /// <param name="attributes">The atrributes used to find the matching properties.</param>
        /// <returns></returns>
        public override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, object value, System.Attribute[] attributes)
        {
            // Unlike the element converter, no BrowsableAttribute filter is added here, so only
            // the reactor marker decides what is shown.
            Attribute[] attr = { new ReactorAttribute() };
            PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(value, attr);
            if (propertyDescriptorCollection != null)
            {
                // Same alphabetical ordering as the element converter.
                propertyDescriptorCollection = propertyDescriptorCollection.Sort(new string[] { "Name" });
            }
            return propertyDescriptorCollection;
        }
    }
}
