/*
 * Declares another marker attribute with no data, likewise once per field and not inherited.
 */
using System;

namespace IxdaLio.DrariRix
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class CMXmlFieldAttRef : Attribute
    {
        public CMXmlFieldAttRef()
        {
        }
    }
}
