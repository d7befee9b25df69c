/*
 * Holds one gradation curve: a name, a size unit, two model parameters and a pebble percentage,
 * all kept as strings, plus two lists of sizes and fractions passing. Serialize writes a version
 * stamp and then the five strings, writing a null string as empty. It then writes each list as a
 * count followed by its doubles. Deserialize reads the same fields in the same order, so a new
 * field has to go into both methods at the same position. Clone gives the copy its own X and Y
 * lists, so adding or removing points on one curve leaves the other alone.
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
    /// The overall gradation (product size) curve of a crusher or mill: its model name and parameters, the pebble percentage, and the sizes and fractions passing.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class GradationCurve : ICloneable, IInlineSerialization
    {
        /// <summary>
        /// ToString returns this name, so a new curve displays as an empty string.
        /// </summary>
        private string gradationCurveName = "";
        private string sizeUnit = "mm";
        /// <summary>
        /// The parameters and the pebble percentage are never parsed here, so any text is stored
        /// and serialized as it is.
        /// </summary>
        private string gradationCurveParameter1 = "0.0";
        private string gradationCurveParameter2 = "0.0";
        private string pebblePercentage = "0.0";
        /// <summary>
        /// Each list is written with its own count, so lists of different lengths are saved and
        /// restored with those lengths and nothing here checks that they match.
        /// </summary>
        private ArrayList gradationCurveXValues = new ArrayList();
        private ArrayList gradationCurveYValues = new ArrayList();
        /// <summary>
        /// Only stored; neither Serialize nor Deserialize sets or reads it.
        /// </summary>
        private bool deserializing;

        public GradationCurve()
        {
        }

        /// <summary>
        /// Reads nothing from archive, so the object keeps the field defaults until Deserialize
        /// fills it.
        /// </summary>
        protected GradationCurve(StructuredDeserializationArchive archive)
        {
        }

        public string GradationCurveName
        {
            get { return gradationCurveName; }
            set { gradationCurveName = value; }
        }

        public string SizeUnit
        {
            get { return sizeUnit; }
            set { sizeUnit = value; }
        }

        public string GradationCurveParameter1
        {
            get { return gradationCurveParameter1; }
            set { gradationCurveParameter1 = value; }
        }

        public string GradationCurveParameter2
        {
            get { return gradationCurveParameter2; }
            set { gradationCurveParameter2 = value; }
        }

        public string PebblePercentage
        {
            get { return pebblePercentage; }
            set { pebblePercentage = value; }
        }

        /// <summary>The sizes (doubles).</summary>
        public ArrayList GradationCurveXValues
        {
            get { return gradationCurveXValues; }
            set { gradationCurveXValues = value; }
        }

        /// <summary>The fractions passing at the sizes (doubles).</summary>
        public ArrayList GradationCurveYValues
        {
            get { return gradationCurveYValues; }
            set { gradationCurveYValues = value; }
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
            // A null string is written as "", so after a read-back it comes back as "" and not
            // null.
            archive.Write(gradationCurveName == null ? "" : gradationCurveName);
            archive.Write(sizeUnit == null ? "" : sizeUnit);
            archive.Write(gradationCurveParameter1 == null ? "" : gradationCurveParameter1);
            archive.Write(gradationCurveParameter2 == null ? "" : gradationCurveParameter2);
            archive.Write(pebblePercentage == null ? "" : pebblePercentage);
            WriteDoubles(archive, gradationCurveXValues);
            WriteDoubles(archive, gradationCurveYValues);
        }

        private static void WriteDoubles(StructuredSerializationArchive archive, ArrayList values)
        {
            archive.Write(values.Count);
            foreach (object value in values)
            {
                archive.Write(Convert.ToDouble(value));
            }
        }

        /// <summary>
        /// A count of zero gives a new empty list; each call returns a new ArrayList of boxed
        /// doubles.
        /// </summary>
        private static ArrayList ReadDoubles(StructuredDeserializationArchive archive)
        {
            ArrayList values = new ArrayList();
            int count = archive.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                values.Add(archive.ReadDouble());
            }
            return values;
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            gradationCurveName = archive.ReadString();
            sizeUnit = archive.ReadString();
            gradationCurveParameter1 = archive.ReadString();
            gradationCurveParameter2 = archive.ReadString();
            pebblePercentage = archive.ReadString();
            // Replaces the lists instead of refilling them, so a caller still holding the old list
            // no longer sees the curve's points.
            gradationCurveXValues = ReadDoubles(archive);
            gradationCurveYValues = ReadDoubles(archive);
        }

        public object Clone()
        {
            // Strings are immutable, so sharing them with the copy through MemberwiseClone is
            // harmless.
            GradationCurve c = MemberwiseClone() as GradationCurve;
            // The new ArrayList copies the boxed doubles by reference, which cannot change, so the
            // two curves' points stay independent.
            c.gradationCurveXValues = new ArrayList(gradationCurveXValues);
            c.gradationCurveYValues = new ArrayList(gradationCurveYValues);
            return c;
        }

        public override string ToString()
        {
            return gradationCurveName;
        }
    }
}
