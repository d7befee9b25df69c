using System;
using System.ComponentModel;
using System.Globalization;
using DorvoTec;
using System.Xml;
using IxdaLio.Serialization;



namespace MiviLio
{
    /// <summary>
    /// Implements the dynamic properties of a heap used in a leach or bioleaching operations.
    /// </summary>
    [TypeConverter(typeof(HeapThermalPropertiesConverter))]
    public class HeapThermalParameters : ICloneable, IInlineSerialization
    {
        /// <summary>
        /// Field initializers already create the value objects and set the doubles, so the body
        /// adds the text defaults and a new objectId; its double assignments repeat the initializer
        /// values.
        /// </summary>
        public HeapThermalParameters()
        {
            initialTemperature.Temperature = "25.0";
            averageHeapHeatCapacity.HeatCapacity = "1000.0";
            thermalConductivity1 = 1.0;
            thermalConductivity.ThermalConductivity = "1.0";
            alphas = 0.7;
            epsilon = 0.9;
            f12 = 1.0;
            surfaceHeatTransferCoefficient.HeatTransferCoefficient = "5.0";
            sideHeatTransferCoefficient.HeatTransferCoefficient = "5.0";
            lewisNumber = 1.25;
            objectId = Guid.NewGuid();
        }

        /// <summary>
        /// Only the field initializers run here, so the value objects exist without the text
        /// defaults the parameterless constructor sets.
        /// </summary>
        protected HeapThermalParameters(StructuredDeserializationArchive archive)
        {
        }
        public void Serialize(StructuredSerializationArchive archive)
        {
            archive.WriteVersion(2, 0, 0, 2);
            archive.WriteObject(initialTemperature);
            archive.WriteObject(averageHeapHeatCapacity);
            // thermalConductivity1 has no property or XML entry, but it is still written here and
            // must be read at the same position to keep the later fields aligned.
            archive.Write(thermalConductivity1);
            archive.Write(alphas);
            archive.Write(epsilon);
            archive.Write(f12);
            archive.WriteObject(surfaceHeatTransferCoefficient);
            archive.WriteObject(sideHeatTransferCoefficient);
            archive.Write(lewisNumber);
            archive.WriteObject(thermalConductivity);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            int version = archive.ReadVersion(2, 0, 0, 2);
            initialTemperature = (archive.ReadObject() as TemperatureAndUnit);
            averageHeapHeatCapacity = (archive.ReadObject() as HeatCapacityAndUnit);
            // Read even though no property exposes it, so the reads after it stay in step with the
            // stream.
            thermalConductivity1 = archive.ReadDouble();
            alphas = archive.ReadDouble();
            epsilon = archive.ReadDouble();
            f12 = archive.ReadDouble();
            surfaceHeatTransferCoefficient = (archive.ReadObject() as HeatTransferAndUnit);
            sideHeatTransferCoefficient = (archive.ReadObject() as HeatTransferAndUnit);
            lewisNumber = archive.ReadDouble();
            if (version == DottedVersion.BuildVersion(2, 0, 0, 1))
            {
                HeatTransferAndUnit v100 = archive.ReadObject() as HeatTransferAndUnit;
                thermalConductivity.ThermalConductivity = v100.HeatTransferCoefficient;
            }

            if (version > DottedVersion.BuildVersion(2, 0, 0, 1))
            {
                thermalConductivity = (archive.ReadObject() as ThermalConductivityAndUnit);
            }
        }


        /// <summary>
        /// A new Guid is set by the parameterless constructor; it is not serialized, and Clone
        /// copies it, so a clone shares its source's id.
        /// </summary>
        private Guid objectId;
        private bool deserializing;

        [Browsable(false)]
        public bool Deserializing
        {
            get
            {
                return deserializing;
            }
            set
            {
                deserializing = value;
            }
        }


        /// <summary>
        /// Shallow copy: the clone shares the value objects with its source, so editing
        /// ThermalConductivity.ThermalConductivity on one shows on the other, while the double
        /// fields are copied independently.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        #region Global properties
        private TemperatureAndUnit initialTemperature = new TemperatureAndUnit();
        private HeatCapacityAndUnit averageHeapHeatCapacity = new HeatCapacityAndUnit();
        private ThermalConductivityAndUnit thermalConductivity = new ThermalConductivityAndUnit();
        private double thermalConductivity1 = 1.0;
        private double alphas = 0.7;
        private double epsilon = 0.9;
        private double f12 = 1.0;
        private HeatTransferAndUnit surfaceHeatTransferCoefficient = new HeatTransferAndUnit();
        private HeatTransferAndUnit sideHeatTransferCoefficient = new HeatTransferAndUnit();
        private double lewisNumber = 1.25;

        /// <summary>
        /// precision is built per instance from this static when the object is created, giving
        /// "{0:f4}"; changing decimals later affects only objects created afterwards.
        /// </summary>
        private static int decimals = 4;
        private string precision = "{0:f" + decimals + "}";

        /// <summary>
        /// Gets the initial heap temperature.
        /// </summary>
        [Category("Bulk Properties"), Description("Tank Pressure")]
        public TemperatureAndUnit InitialHeapTemperature
        {
            get
            {
                initialTemperature.Temperature = string.Format(precision, initialTemperature.Temperature);
                return initialTemperature;
            }
        }

        [Category("Bulk Properties"), Description("The average heat capacity of the heap as a whole.")]
        public HeatCapacityAndUnit AverageHeatCapacity
        {
            get
            {
                double hc = 0.0;
                // The text is parsed first so that the f4 format applies, for example "1000.0"
                // becomes "1000.0000". Text that does not parse is returned as it stands. Parsing
                // and formatting both use the invariant culture.
                if (Double.TryParse(averageHeapHeatCapacity.HeatCapacity, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out hc))
                {
                    // Thousands separators are accepted when parsing but f4 writes none, so
                    // "1,250" is stored back as "1250.0000"; the rewrite changes the stored object
                    // itself, not just the returned value.
                    averageHeapHeatCapacity.HeatCapacity = string.Format(CultureInfo.InvariantCulture, precision, hc);
                }
                return averageHeapHeatCapacity;
            }
        }
        [Category("Bulk Properties"), Description("The average thermal conductivity of the heap.")]
        public ThermalConductivityAndUnit ThermalConductivity
        {
            get
            {
                return thermalConductivity;
            }
            set
            {
                // Assigns only when != reports a difference and raises nothing; the setters below
                // follow the same pattern.
                if (thermalConductivity != value)
                {
                    thermalConductivity = value;
                }
            }
        }

        [Category("Radiation Properties"), Description("The solar absortivity of the surface of the heap.")]
        public double SolarAbsorptivity
        {
            get
            {
                return alphas;
            }
            set
            {
                if (alphas != value)
                {
                    alphas = value;
                }
            }
        }

        [Category("Radiation Properties"), Description("The grey body emissivity of the surface of the heap.")]
        public double Emissivity
        {
            get
            {
                return epsilon;
            }
            set
            {
                if (epsilon != value)
                {
                    epsilon = value;
                }
            }
        }
        [Category("Radiation Properties"), Description("The heap-to-sky view factor of the heap.")]
        public double ViewFactor
        {
            get
            {
                return f12;
            }
            set
            {
                if (f12 != value)
                {
                    f12 = value;
                }
            }
        }
        [Category("Convection Properties"), Description("The heat transfer coefficient of the surface of the heap.")]
        public HeatTransferAndUnit SurfaceHeatTransferCoefficient
        {
            get
            {
                return surfaceHeatTransferCoefficient;
            }
            set
            {
                if (surfaceHeatTransferCoefficient != value)
                {
                    surfaceHeatTransferCoefficient = value;
                }
            }
        }

        [Category("Convection Properties"), Description("The heat transfer coefficient of the sides of the heap.")]
        public HeatTransferAndUnit SideHeatTransferCoefficient
        {
            get
            {
                return sideHeatTransferCoefficient;
            }
            set
            {
                if (sideHeatTransferCoefficient != value)
                {
                    sideHeatTransferCoefficient = value;
                }
            }
        }
        [Category("Evaporation Properties"), Description("The Lewis Number for the top of the heap.")]
        public double LewisNumber
        {
            get
            {
                return lewisNumber;
            }
            set
            {
                if (lewisNumber != value)
                {
                    lewisNumber = value;
                }
            }
        }

        #endregion

        #region XML

        /// <summary>
        /// Elements are created through node.OwnerDocument, so node must belong to a document. The
        /// four sub-lists are appended to eTP in order, and eTP is attached to node last.
        /// </summary>
        public void XmlHeapThermalParameters(XmlNode node, XmlDocument doc)
        {
            XmlElement eTP = node.OwnerDocument.CreateElement("ThermalParameterList");
            CycadXml cx = new CycadXml();

            XmlElement eBulk = node.OwnerDocument.CreateElement("BulkParameterList");
            // These read the fields directly, so the heat capacity appears in four-decimal form
            // only if the AverageHeatCapacity getter has already rewritten it.
            cx.AppendXmlParameterNode(eBulk, "Initial Temperature", initialTemperature.Temperature, initialTemperature.Unit);
            cx.AppendXmlParameterNode(eBulk, "Average Heap Heat Capacity", averageHeapHeatCapacity.HeatCapacity, averageHeapHeatCapacity.Unit);
            cx.AppendXmlParameterNode(eBulk, "Thermal Conductivity", thermalConductivity.ThermalConductivity, thermalConductivity.Unit);

            eTP.AppendChild(eBulk);

            XmlElement eRP = node.OwnerDocument.CreateElement("RadiationParameterList");
            // These doubles carry no unit, so an empty unit is passed; ToString uses the current
            // culture, so 0.7 can appear as "0,7" on a machine whose decimal separator is a comma.
            cx.AppendXmlParameterNode(eRP, "Heap Surface Solar Absorptivity", alphas.ToString(), "");
            cx.AppendXmlParameterNode(eRP, "Heap Surface Grey Body Emissivity", epsilon.ToString(), "");
            cx.AppendXmlParameterNode(eRP, "Heap-To-Sky View Factor", f12.ToString(), "");

            eTP.AppendChild(eRP);

            XmlElement eCP = node.OwnerDocument.CreateElement("ConvectionParameterList");
            cx.AppendXmlParameterNode(eCP, "Surface Heat Transfer Coefficient", surfaceHeatTransferCoefficient.HeatTransferCoefficient, surfaceHeatTransferCoefficient.Unit);
            cx.AppendXmlParameterNode(eCP, "Side Heat Transfer Coefficient", sideHeatTransferCoefficient.HeatTransferCoefficient, sideHeatTransferCoefficient.Unit);
            eTP.AppendChild(eCP);

            XmlElement eEP = node.OwnerDocument.CreateElement("EvaporationParameterList");
            // The Lewis number, like the radiation values, is written with current-culture
            // ToString and no unit.
            cx.AppendXmlParameterNode(eEP, "Water Vapor-In-Air Lewis Number", lewisNumber.ToString(), "");
            eTP.AppendChild(eEP);

            node.AppendChild(eTP);
        }
        #endregion
        

    }
    /// <summary>
    /// Replaces only the collapsed label with "Thermal Properties" for a HeapThermalParameters
    /// value; other conversions, including the child property list, come from
    /// ExpandableObjectConverter.
    /// </summary>
    class HeapThermalPropertiesConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture, object value,
            Type destinationType)
        {
            if (destinationType == typeof(string) && value is HeapThermalParameters)
            {
                return "Thermal Properties";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
