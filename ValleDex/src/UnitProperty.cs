using System;
using System.Collections;
using System.ComponentModel;
using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// Finds a named property of a unit through its type descriptor (the units of the different
    /// families hold their curves and lists under the same names without a shared base).
    /// </summary>
    internal static class UnitProperty
    {
        public static object Get(object unit, string name)
        {
            PropertyDescriptor property = TypeDescriptor.GetProperties(unit)[name];
            return property == null ? null : property.GetValue(unit);
        }
    }
}
