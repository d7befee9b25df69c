using System;
using System.ComponentModel;

namespace DorvoTec
{
    /// <summary>
    ///  Class implements a custom attribute used to identify process element properties (classes and
    ///  properties, with an optional category) that the property grid shows through the
    ///  CycadElementTypeConverter.
    /// </summary>
    public class CycadElementAttribute : Attribute
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, which is how the converter builds
        /// its filter attribute.
        /// </summary>
        string processElementType;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CycadElementAttribute()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="processElementType">The process element type name (category).</param>
        public CycadElementAttribute(string processElementType)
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
        /// Any instance of the marker matches any other, so the converter's filter selects every
        /// marked property whatever its element type string.
        /// </summary>
        public override bool Match(object obj)
        {
            return obj is CycadElementAttribute;
        }
    }

    /// <summary>
    /// Class implements the process element type converter: it shows only the browsable
    /// properties marked with CycadElementAttribute, sorted by name.
    /// </summary>
    public class CycadElementTypeConverter : ExpandableObjectConverter
    {
        /// <summary>
        ///  Method returns the custom properties that have the given attributes.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            Attribute[] attr = { new CycadElementAttribute(), new BrowsableAttribute(true) };
            PropertyDescriptorCollection propertyDescriptorCollection = TypeDescriptor.GetProperties(value, attr);
            if (propertyDescriptorCollection != null)
            {
                propertyDescriptorCollection = propertyDescriptorCollection.Sort(new string[] { "Name" });
            }
            return propertyDescriptorCollection;
        }

        /// <summary>
        ///  Strings are refused so a typed value in the grid cannot replace the whole expandable
        ///  object; only its sub-properties are editable.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
                throw new ArgumentException("Cannot convert ");

            return base.ConvertFrom(context, culture, value);
        }
    }
}
