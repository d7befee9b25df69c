using System;
using System.ComponentModel;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Type converter class for text properties. It encapsulates the internal measurement for display and modification in an
	/// human readable form.
	/// </summary>
	public class TextPropertiesConverter : NoNameExpandableObjectConverter
    {
        #region Properties

        /// <summary>
        /// Gets a collection of properties for the type of object specified by the value parameter using the specified context and attributes.
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="value">Type of object specified</param>
        /// <param name="filter">Attributes</param>
        /// <returns>Returns a collection of property descriptors</returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter)
		{
			// Sort the properties
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(value, filter);
			// Properties named here come first in this order, and any others follow
			// alphabetically, so the grid always opens with the font settings.
			if (properties != null)
                properties = properties.Sort(new string[] 
                { 
                    "Font", 
                    "Color", 
                    "BackgroundColor", 
                    "HorizontalAlignment", 
                    "VerticalAlignment", 
                    "Trimming", 
                    "Margins", 
                    "Wrap", 
                    "EnableAntialiasing",
                    "ShadowColor" 
                });

            // Return read only descriptors
            if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
            {
                // When the owning property is shown read-only, its nested text settings are made
                // read-only too, so they cannot be edited from inside it.
                return ReadOnlyPropertyDescriptor.ConvertToReadOnly(properties);
            }
            else
            {
                return properties;
            }
		}
        #endregion
    }
}
