using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>
    /// A unit whose parameter list is exchanged with the solver: XmlProcessUnit writes the
    /// parameter list under a unit node, XmlProcessUnitResults reads the results back.
    /// </summary>
    public interface IXmlProcessUnitResults
    {
        void XmlProcessUnit(XmlNode node, XmlDocument doc);

        void XmlProcessUnitResults(XmlNode nodeP);
    }
}
