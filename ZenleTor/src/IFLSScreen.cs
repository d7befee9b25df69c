/*
 * Contract for units that process their results from an XML node.
 */
using System.Xml;

namespace ZenleTor
{
    public interface IFLSScreen
    {
        void XmlProcessUnitResults(XmlNode nodeP);
    }
}
