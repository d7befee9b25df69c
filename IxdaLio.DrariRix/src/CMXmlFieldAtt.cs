/*
 * Declares a marker attribute with no data, allowed once per field and not inherited.
 */
using System;

namespace IxdaLio.DrariRix
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class CMXmlFieldAtt : Attribute
    {
        public CMXmlFieldAtt()
        {
        }
    }
}
