/*
 * Describes a particle size distribution either as class sizes with cumulative values or as a
 * named model with up to four parameters, plus a P80. GetDistributionAtSize picks a formula by
 * PsdName and falls back to linear interpolation over the two lists. CalculateXSizes builds the
 * size list from PsdMaxXClass and PsdXClasses, and CalculateXDistribution must come after it to
 * fill the values from the model. Serialize and Deserialize stream every field in one fixed order,
 * and Clone gives the copy its own lists and P80.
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
    /// A particle size distribution: the class sizes and the cumulative values at them, or the
    /// named model (Rosin Rammler, Swebrec, ...) with its parameters, and its P80.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class Distribution : ICloneable, IInlineSerialization
    {
        /// <summary>
        /// Selects the model in GetDistributionAtSize by exact, case-sensitive match; any other
        /// name means interpolation.
        /// </summary>
        private string psdName = "";
        private string psdType = "Size";
        private string psdFunction = "Distribution";
        private string psdIncrementType = "";
        private string psdUnitXClass = "mm";
        private string psdUnitYClass = "%";
        private int psdDimension = 1;
        /// <summary>
        /// These two drive CalculateXSizes only. Nothing keeps psdXClasses equal to the list
        /// counts, and both are streamed separately.
        /// </summary>
        private int psdMaxXClass;
        private int psdXClasses;
        private ArrayList psdXSizes = new ArrayList();
        private ArrayList psdXValues = new ArrayList();
        /// <summary>
        /// The meaning of each parameter depends on the model; see GetDistributionAtSize.
        /// </summary>
        private double psdParameter1;
        private double psdParameter2;
        private double psdParameter3;
        private double psdParameter4;
        private ePSDOrigin psdOrigin = ePSDOrigin.Equation;
        private LengthAndUnit p80 = new LengthAndUnit();
        private bool deserializing;

        public Distribution()
        {
        }

        protected Distribution(StructuredDeserializationArchive archive)
        {
        }

        public string PsdName { get { return psdName; } set { psdName = value; } }

        public string PsdType { get { return psdType; } set { psdType = value; } }

        public string PsdFunction { get { return psdFunction; } set { psdFunction = value; } }

        public string PsdIncrementType { get { return psdIncrementType; } set { psdIncrementType = value; } }

        public string PsdUnitXClass { get { return psdUnitXClass; } set { psdUnitXClass = value; } }

        public string PsdUnitYClass { get { return psdUnitYClass; } set { psdUnitYClass = value; } }

        public int PsdDimension { get { return psdDimension; } set { psdDimension = value; } }

        public int PsdMaxXClass { get { return psdMaxXClass; } set { psdMaxXClass = value; } }

        /// <summary>The number of size classes.</summary>
        public int PsdXClasses { get { return psdXClasses; } set { psdXClasses = value; } }

        /// <summary>The class sizes (doubles).</summary>
        public ArrayList PsdXSizes { get { return psdXSizes; } set { psdXSizes = value; } }

        /// <summary>The cumulative values at the class sizes (doubles).</summary>
        public ArrayList PsdXValues { get { return psdXValues; } set { psdXValues = value; } }

        public double PsdParameter1 { get { return psdParameter1; } set { psdParameter1 = value; } }

        public double PsdParameter2 { get { return psdParameter2; } set { psdParameter2 = value; } }

        public double PsdParameter3 { get { return psdParameter3; } set { psdParameter3 = value; } }

        public double PsdParameter4 { get { return psdParameter4; } set { psdParameter4 = value; } }

        public ePSDOrigin PSDOrigin { get { return psdOrigin; } set { psdOrigin = value; } }

        public LengthAndUnit P80 { get { return p80; } set { p80 = value; } }

        [Browsable(false)]
        public bool Deserializing
        {
            get { return deserializing; }
            set { deserializing = value; }
        }

        /// <summary>
        /// Null strings are written as "" so that Deserialize's ReadString calls stay aligned. Each
        /// list is written as its count followed by that many doubles.
        /// </summary>
        public void Serialize(StructuredSerializationArchive archive)
        {
            archive.WriteVersion(1, 0, 0, 0);
            archive.Write(psdName == null ? "" : psdName);
            archive.Write(psdType == null ? "" : psdType);
            archive.Write(psdFunction == null ? "" : psdFunction);
            archive.Write(psdIncrementType == null ? "" : psdIncrementType);
            archive.Write(psdUnitXClass == null ? "" : psdUnitXClass);
            archive.Write(psdUnitYClass == null ? "" : psdUnitYClass);
            archive.Write(psdDimension);
            archive.Write(psdMaxXClass);
            archive.Write(psdXClasses);
            archive.Write(psdXSizes.Count);
            foreach (object size in psdXSizes)
            {
                archive.Write(Convert.ToDouble(size));
            }
            archive.Write(psdXValues.Count);
            foreach (object value in psdXValues)
            {
                archive.Write(Convert.ToDouble(value));
            }
            archive.Write(psdParameter1);
            archive.Write(psdParameter2);
            archive.Write(psdParameter3);
            archive.Write(psdParameter4);
            archive.Write((int)psdOrigin);
            archive.WriteObject(p80);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            psdName = archive.ReadString();
            psdType = archive.ReadString();
            psdFunction = archive.ReadString();
            psdIncrementType = archive.ReadString();
            psdUnitXClass = archive.ReadString();
            psdUnitYClass = archive.ReadString();
            psdDimension = archive.ReadInt32();
            psdMaxXClass = archive.ReadInt32();
            psdXClasses = archive.ReadInt32();
            // The lists are rebuilt rather than cleared, so an ArrayList handed out earlier by
            // PsdXSizes or PsdXValues keeps its old contents.
            psdXSizes = new ArrayList();
            int count = archive.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                psdXSizes.Add(archive.ReadDouble());
            }
            psdXValues = new ArrayList();
            count = archive.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                psdXValues.Add(archive.ReadDouble());
            }
            psdParameter1 = archive.ReadDouble();
            psdParameter2 = archive.ReadDouble();
            psdParameter3 = archive.ReadDouble();
            psdParameter4 = archive.ReadDouble();
            // The origin is read back as a plain int cast, so a number with no ePSDOrigin member
            // is kept as it is.
            psdOrigin = (ePSDOrigin)archive.ReadInt32();
            p80 = archive.ReadObject() as LengthAndUnit;
        }

        public object Clone()
        {
            // The new ArrayLists hold the same boxed doubles, which cannot change, so the copy's
            // lists are independent. Strings are shared because they are immutable, and p80 is
            // cloned.
            Distribution d = MemberwiseClone() as Distribution;
            d.psdXSizes = new ArrayList(psdXSizes);
            d.psdXValues = new ArrayList(psdXValues);
            d.p80 = p80.Clone() as LengthAndUnit;
            return d;
        }

        /// <summary>
        /// The fraction passing size x (in PsdUnitXClass) of the named model: "Rosin Rammler D80"
        /// (parameter 1 the D80, 2 alpha; 80 % passes the D80), "Gaudin-Meloy" (D1, alpha) or
        /// "Swebrec" (d50, b, F100). Without a model the class values are interpolated.
        /// </summary>
        public double GetDistributionAtSize(double x)
        {
            // Sizes at or below zero give 0, so the Log and Pow calls below never see a zero or
            // negative ratio.
            if (x <= 0)
            {
                return 0.0;
            }
            if (psdName == "Rosin Rammler D80" || psdName == "Rosin Rammler")
            {
                // Math.Log(0.2) makes the result 1 - 0.2 = 0.8 at x = D80. For example, D80 = 100,
                // alpha = 1, x = 50 gives 1 - exp(-1.609 * 0.5) = 1 - 0.447 = 0.553.
                return 1.0 - Math.Exp(Math.Log(0.2) * Math.Pow(x / psdParameter1, psdParameter2));
            }
            if (psdName == "Gaudin-Meloy")
            {
                // Capped at 1 above D1. For example, D1 = 200, alpha = 0.5, x = 50 gives
                // sqrt(0.25) = 0.5.
                return Math.Min(1.0, Math.Pow(x / psdParameter1, psdParameter2));
            }
            if (psdName == "Swebrec")
            {
                // At or above F100 the whole sample passes; this also keeps Log(F100 / x) from
                // going negative.
                if (x >= psdParameter3)
                {
                    return 1.0;
                }
                // At x = d50 the ratio is 1, so the result is 1 / 2 = 0.5. For example, d50 = 10,
                // b = 2, F100 = 100, x = 1 gives (ln 100 / ln 10)^2 = 4 and 1 / 5 = 0.2.
                return 1.0 / (1.0 + Math.Pow(Math.Log(psdParameter3 / x) / Math.Log(psdParameter3 / psdParameter1), psdParameter2));
            }
            return Interpolate(x);
        }

        /// <summary>
        /// Fills PsdXSizes with PsdXClasses sizes in the square-root-of-two (Tyler) series, rising
        /// to PsdMaxXClass.
        /// </summary>
        public void CalculateXSizes()
        {
            // Builds the sizes from the smallest up by dividing by sqrt(2)^i for i counting down.
            // For example, max 8 with 3 classes gives 4, 5.657, 8; zero or negative classes give
            // an empty list.
            psdXSizes = new ArrayList();
            for (int i = psdXClasses - 1; i >= 0; i--)
            {
                psdXSizes.Add(psdMaxXClass / Math.Pow(Math.Sqrt(2.0), i));
            }
        }

        /// <summary>
        /// Fills PsdXValues with the model's fraction passing at each of PsdXSizes.
        /// </summary>
        public void CalculateXDistribution()
        {
            // psdXValues is replaced before the loop. With no named model, Interpolate therefore
            // sees only the values added so far, which is none at the first size and gives 0.0.
            psdXValues = new ArrayList();
            foreach (object size in psdXSizes)
            {
                psdXValues.Add(GetDistributionAtSize(Convert.ToDouble(size)));
            }
        }

        /// <summary>
        /// Assumes ascending sizes and finds the first size at or above x. Below the first size it
        /// returns the first value, and past the last it returns the last value. For example, sizes
        /// 1, 2, 4 with values 0.1, 0.3, 0.7 and x = 3 give 0.3 + 0.4 * 1 / 2 = 0.5.
        /// </summary>
        private double Interpolate(double x)
        {
            // Stops at the shorter list when the counts differ. Equal adjacent sizes never divide
            // by zero, because an x at or below the first of them has already returned.
            for (int i = 0; i < psdXSizes.Count && i < psdXValues.Count; i++)
            {
                double xi = Convert.ToDouble(psdXSizes[i]);
                if (x <= xi)
                {
                    if (i == 0)
                    {
                        return Convert.ToDouble(psdXValues[0]);
                    }
                    double x0 = Convert.ToDouble(psdXSizes[i - 1]);
                    double y0 = Convert.ToDouble(psdXValues[i - 1]);
                    return y0 + (Convert.ToDouble(psdXValues[i]) - y0) * (x - x0) / (xi - x0);
                }
            }
            // With no values at all the result is 0.0.
            return psdXValues.Count > 0 ? Convert.ToDouble(psdXValues[psdXValues.Count - 1]) : 0.0;
        }

        public override string ToString()
        {
            // The model name becomes the collapsed text in a property grid, so an unnamed
            // distribution shows as empty.
            return psdName;
        }
    }
}
