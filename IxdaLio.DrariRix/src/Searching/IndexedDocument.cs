using IxdaLio.DrariRix;
using IxdaLio.Utility;
using System;
using System.Collections;
using System.Xml;

namespace IxdaLio.DrariRix.Searching {
    public sealed class IndexedDocument {

        public int Count(String searchExpression)
        {
            return Find(searchExpression).Count;
        }

        public int Count(String searchExpression, Type typeOfObjectsToBeReturned, bool includeObjectOfDerivedTypes) {
            // Find with a type filter returns null, so this call throws a NullReferenceException.
            return Find(searchExpression, typeOfObjectsToBeReturned, includeObjectOfDerivedTypes).Count;
        }

        public int Count(String searchExpression, System.Type[] types, bool includeObjectOfDerivedTypes)
        {
            return Find(searchExpression, types, includeObjectOfDerivedTypes).Count;
        }


        /// <summary>
        /// Given an XML query string, return objects discovered using that XPath expression.
        /// </summary>
        /// <param name="searchExpression">XPath expression to use to search for objects</param>
        /// <returns>ArrayList of objects found using the XPath object</returns>
        public ArrayList Find(String searchExpression)
        {
            ArrayList collection = new ArrayList();
            // With no XML document the result is an empty list, never null, so callers such as
            // Count can use it directly.
            if (xmlDocument != null) {
                foreach (XmlNode xn in xmlDocument.SelectNodes(searchExpression)) {
                    // Nodes with no mapped object give null from the Hashtable indexer and are
                    // skipped below, so the list can be shorter than the XPath match count.
                    BaseObject obj = (BaseObject)(mapXmlNodeToBaseObject[xn]);
                    if (obj != null) {
                        collection.Add(obj);
                    }
                }
            }
            return collection;

        }

        public ArrayList Find(String searchExpression, Type typeOfObjectsToBeReturned, bool includeObjectsOfDerivedType) {
            return null;
        }

        public ArrayList Find(String searchExpression, Type[] types, bool includeObjectOfDerivedTypes)
        {
            return null;
        }


        /// <summary>
        /// Given an XML query string, return the a single object that matches that XPath based XML query
        /// </summary>
        /// <param name="searchExpression">XPath expression that is created to get a single object</param>
        public BaseObject FindSingleObject(String searchExpression)
        {
            // Returns null both when there is no XML document and when nothing matches, so callers
            // cannot tell the two apart.
            if (xmlDocument==null) {
                return null;
            }
            XmlNode resultNode = xmlDocument.SelectSingleNode(searchExpression);
            if (resultNode==null) {
                return null;
            }
            return (BaseObject)(mapXmlNodeToBaseObject[resultNode]);
        }
        
        /// <summary>
        /// If there is one or more objects that match the searchExpression example, returns true.
        /// </summary>
        /// <param name="searchExpression">XPath expression to be used</param>
        public bool HasObject(String searchExpression) {
            // Only the first node in document order is checked, so this is false when that node
            // has no mapped object even if a later match has one.
            return (FindSingleObject(searchExpression) != null);
        }

        public bool Load(Document document) {
            if (document == null) {
                throw new ArgumentNullException(nameof(document));
            }
            // Only the node-to-object map is cleared; xmlDocument is left as it was.
            mapXmlNodeToBaseObject.Clear();
            return true;
        }
        System.Collections.Hashtable mapXmlNodeToBaseObject = new System.Collections.Hashtable();
        /// <summary>
        /// Never assigned here, so it stays null and every search finds nothing.
        /// </summary>
        XmlDocument xmlDocument;
        public IndexedDocument()
        {
        }
    }
}
