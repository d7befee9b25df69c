using System.ComponentModel;

namespace IxdaLio.DrariRix.Design
{
    /// <summary>
    /// An empty name makes the nested-object dialog use a meaningful title instead of "Properties";
    /// a readable label for the node needs its own Name property.
    /// </summary>
    public class NoNameExpandableObjectConverter : StaticNameExpandableObjectConverter
    {
        /// <summary>Extracts the static name of a class in order of a preferred hierarchy.</summary>
        protected override string GetStaticName(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, System.Type destinationType)
        {
            // When you convert a nested object to a string (which is what happens when 
            // the converter is used in the combo box) to get a user-friendly representation,
            // if a DynamicPropertyCollection is nested inside and a Properties dialogue is called 
            // up for the nested collection the title of the DynamicPropertyCollection dialogue will 
            // be "Properties" which is meaningless. If you change this to a null or a string.Empty
            // then the dialogue box will have a meaningful title. If you want to return a user-friendly
            // representation for the node in the combo box you have to add some kind of "Name" 
            // property to the nested object rather than using its converted value.
            return string.Empty;
        }
    }
}
