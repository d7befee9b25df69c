/*
 * Gives a ScreenDeck in a property grid a fixed row label when converted to string; every other
 * conversion goes to ExpandableObjectConverter, which lets the grid expand the object's
 * properties.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Drawing.Design;
using IxdaLio.DrariRix;

using DorvoTec;

namespace ValleDex
{
    class ScreenDeckPropertiesConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, Object value, Type destinationType)
        {
            if ((destinationType == typeof(string)) && value is ScreenDeck)
            {
                return "ScreenDeck Properties";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

}
