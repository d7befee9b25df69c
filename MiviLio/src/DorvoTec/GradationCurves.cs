/*
 * Pairs a gradation model choice, Selection by default, with one overall GradationCurve. Serialize
 * writes a version stamp, the model as an int and then the curve as a nested object, and
 * Deserialize reads them back in that order. Clone deep-copies the curve through the curve's own
 * Clone. XmlWriteGradationData writes the model and some of the curve's values as parameter nodes
 * under a new GradationData element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// The gradation (product size) model of a crusher or mill and its overall gradation curve.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GradationCurves : ICloneable, IInlineSerialization
    {
        private eGradationModel gradationModel = eGradationModel.Selection;
        private GradationCurve gradationOverallCurve = new GradationCurve();
        private bool deserializing;

        public GradationCurves()
        {
        }

        protected GradationCurves(StructuredDeserializationArchive archive)
        {
        }

        public eGradationModel GradationModel
        {
            get { return gradationModel; }
            set { gradationModel = value; }
        }

        public GradationCurve GradationOverallCurve
        {
            get { return gradationOverallCurve; }
            set { gradationOverallCurve = value; }
        }

        [Browsable(false)]
        public bool Deserializing
        {
            get { return deserializing; }
            set { deserializing = value; }
        }

        public void Serialize(StructuredSerializationArchive archive)
        {
            archive.WriteVersion(1, 0, 0, 0);
            // The enum is stored as its integer value, so renumbering eGradationModel members
            // would change what saved files mean.
            archive.Write((int)gradationModel);
            archive.WriteObject(gradationOverallCurve);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            gradationModel = (eGradationModel)archive.ReadInt32();
            // `as` leaves the curve null if the archive holds some other object type.
            gradationOverallCurve = archive.ReadObject() as GradationCurve;
        }

        public object Clone()
        {
            GradationCurves c = MemberwiseClone() as GradationCurves;
            // A null curve stays null in the copy. Otherwise the copy gets its own curve, so
            // editing one does not change the other.
            c.gradationOverallCurve = gradationOverallCurve == null ? null : gradationOverallCurve.Clone() as GradationCurve;
            return c;
        }

        /// <summary>
        /// Appends a GradationData node with the gradation model and the overall curve under node.
        /// </summary>
        public void XmlWriteGradationData(XmlElement node)
        {
            // node must belong to a document, because OwnerDocument creates the element, and the
            // overall curve must not be null or the parameter reads throw. The curve's name and
            // its X and Y points are not written.
            CycadXml xml = new CycadXml();
            XmlElement data = node.OwnerDocument.CreateElement("GradationData");
            xml.AppendXmlParameterNode(data, "Gradation Model", gradationModel.ToString(), "");
            // Parameter1 is tagged with the curve's size unit (for example "mm"), Parameter2 has
            // no unit, and the pebble percentage has "%".
            xml.AppendXmlParameterNode(data, "Parameter1", gradationOverallCurve.GradationCurveParameter1, gradationOverallCurve.SizeUnit);
            xml.AppendXmlParameterNode(data, "Parameter2", gradationOverallCurve.GradationCurveParameter2, "");
            xml.AppendXmlParameterNode(data, "Pebble Percentage", gradationOverallCurve.PebblePercentage, "%");
            node.AppendChild(data);
        }

        public override string ToString()
        {
            return gradationModel.ToString();
        }
    }
}
