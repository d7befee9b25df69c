using System;
using System.Globalization;
using System.Xml;

namespace DorvoTec
{
    /// <summary>
    /// Writes and reads the parameter lists that the process units exchange with the solver:
    /// plain nodes (&lt;Name&gt;text&lt;/Name&gt;) and parameter nodes
    /// (&lt;Parameter&gt;&lt;Name/&gt;&lt;Value/&gt;&lt;Unit/&gt;&lt;/Parameter&gt;).
    /// </summary>
    public class CycadXml
    {
        public CycadXml()
        {
        }

        /// <summary>
        /// Appends &lt;name&gt;value&lt;/name&gt; under node and returns the new node.
        /// </summary>
        public XmlNode AppendXmlNode(XmlNode node, string name, string value)
        {
            XmlElement e = OwnerOf(node).CreateElement(name);
            e.InnerText = value == null ? "" : value;
            node.AppendChild(e);
            return e;
        }

        /// <summary>
        /// Appends a Parameter node holding Name, Value and Unit under node and returns it.
        /// </summary>
        public XmlNode AppendXmlParameterNode(XmlNode node, string name, string value, string unit)
        {
            XmlElement e = OwnerOf(node).CreateElement("Parameter");
            AppendXmlNode(e, "Name", name);
            AppendXmlNode(e, "Value", value);
            AppendXmlNode(e, "Unit", unit);
            node.AppendChild(e);
            return e;
        }

        /// <summary>
        /// A parameter node without a unit.
        /// </summary>
        public XmlNode AppendXmlParameterNode(XmlNode node, string name, string value)
        {
            return AppendXmlParameterNode(node, name, value, "");
        }

        /// <summary>
        /// A parameter node that also carries the liquid (utilised) volume.
        /// </summary>
        public XmlNode AppendXmlParameterUtilNode(XmlNode node, string name, string value, string unit, string liquidVolume)
        {
            XmlNode e = AppendXmlParameterNode(node, name, value, unit);
            AppendXmlNode(e, "LiquidVolume", liquidVolume);
            return e;
        }

        /// <summary>
        /// Appends a PartitionCurve node for one component (or "Overall") and returns it; the
        /// caller adds the curve parameters under it.
        /// </summary>
        public XmlNode AppendXmlPartitionCurveNode(XmlNode node, string component, string state, string curveName, string curveVariable)
        {
            XmlElement e = OwnerOf(node).CreateElement("PartitionCurve");
            AppendXmlNode(e, "Component", component);
            AppendXmlNode(e, "State", state);
            AppendXmlNode(e, "Name", curveName);
            AppendXmlNode(e, "Variable", curveVariable);
            node.AppendChild(e);
            return e;
        }

        /// <summary>
        /// Reads the text of the child named name; where there is none, the Value of the
        /// Parameter child whose Name is name. Returns "" when neither is found.
        /// </summary>
        public string ReadXmlNode(XmlNode node, string name)
        {
            if (node == null)
            {
                return "";
            }
            XmlNode child = node.SelectSingleNode(name);
            if (child != null)
            {
                return child.InnerText;
            }
            foreach (XmlNode parameter in node.ChildNodes)
            {
                XmlNode n = parameter.SelectSingleNode("Name");
                if ((n != null) && (n.InnerText == name))
                {
                    XmlNode v = parameter.SelectSingleNode("Value");
                    return v == null ? "" : v.InnerText;
                }
            }
            return "";
        }

        public double ReadXmlNodeDouble(XmlNode node, string name)
        {
            double d;
            if (double.TryParse(ReadXmlNode(node, name), NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                return d;
            }
            return 0.0;
        }

        public int ReadXmlNodeInt(XmlNode node, string name)
        {
            int i;
            if (int.TryParse(ReadXmlNode(node, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
            {
                return i;
            }
            return 0;
        }

        public bool ReadXmlNodeBool(XmlNode node, string name)
        {
            return string.Compare(ReadXmlNode(node, name), "True", StringComparison.OrdinalIgnoreCase) == 0;
        }

        private static XmlDocument OwnerOf(XmlNode node)
        {
            return node is XmlDocument ? node as XmlDocument : node.OwnerDocument;
        }
    }
}
