using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>
    /// A unit whose full state (tag, description, parameters) is written to and read from XML,
    /// which is how its changes are undone and redone.
    /// </summary>
    public interface IXmlProcessUnitVerbose
    {
        void XmlProcessUnitWriteVerbose(XmlNode node, XmlDocument doc);

        void XmlProcessUnitReadVerbose(XmlNode nodeP);
    }
}
