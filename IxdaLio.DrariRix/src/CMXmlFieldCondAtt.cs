/*
 * Declares a field attribute that holds a single string, set in the constructor and read or
 * replaced afterward.
 */
using System;

namespace IxdaLio.DrariRix
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class CMXmlFieldCondAtt : Attribute
    {
        string _fieldName;
        public CMXmlFieldCondAtt(string fieldName)
        {
            _fieldName = fieldName;
        }

        /// <summary>
        /// Returns and replaces the string passed to the constructor; null or empty values are
        /// stored as given.
        /// </summary>
        public string BoolToXml
        {
            get { return _fieldName; }
            set { _fieldName = value; }
        }
    }
}
