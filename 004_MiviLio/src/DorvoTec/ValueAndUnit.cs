using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// A process quantity held as the text the user typed and the text of its unit. The named
    /// accessor of each derived class (Temperature, Pressure, ...) reads and writes the value.
    /// Cloneable and saved inline through the structured archive.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ValueAndUnitConverter))]
    public abstract class ValueAndUnitBase : ICloneable, IInlineSerialization
    {
        protected string value;
        protected string unit;
        [NonSerialized()]
        private object parent;
        private bool fromConvert;
        private bool deserializing;

        protected ValueAndUnitBase(string value, string unit)
        {
            this.value = value;
            this.unit = unit;
        }

        /// <summary>
        /// The unit text shown beside the value.
        /// </summary>
        [Description("The unit of the value.")]
        public string Unit
        {
            get { return unit; }
            set { unit = value; }
        }

        /// <summary>
        /// The element that owns this value (set by the owner's AssignPaternity).
        /// </summary>
        [Browsable(false)]
        public object Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        /// <summary>
        /// True while the owner loads the value from XML (set by the owner's CanUndo).
        /// </summary>
        [Browsable(false)]
        public bool FromConvert
        {
            get { return fromConvert; }
            set { fromConvert = value; }
        }

        [Browsable(false)]
        public bool Deserializing
        {
            get { return deserializing; }
            set { deserializing = value; }
        }

        public virtual void Serialize(StructuredSerializationArchive archive)
        {
            archive.WriteVersion(1, 0, 0, 0);
            archive.Write(value == null ? "" : value);
            archive.Write(unit == null ? "" : unit);
        }

        public virtual void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            value = archive.ReadString();
            unit = archive.ReadString();
        }

        public virtual object Clone()
        {
            return this.MemberwiseClone();
        }

        /// <summary>
        /// The value text alone; callers write it where the unit goes in its own field.
        /// </summary>
        public override string ToString()
        {
            return value;
        }
    }

    /// <summary>
    /// Shows "value unit" for the collapsed entry in a property grid and lets the value and the
    /// unit be expanded and edited.
    /// </summary>
    public class ValueAndUnitConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is ValueAndUnitBase)
            {
                ValueAndUnitBase v = value as ValueAndUnitBase;
                return (v.ToString() + " " + v.Unit).Trim();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    [Serializable()]
    public class ValueAndPercentage : ValueAndUnitBase
    {
        public ValueAndPercentage()
            : base("0.0", "%")
        {
        }

        public ValueAndPercentage(string percentage)
            : base(percentage, "%")
        {
        }

        protected ValueAndPercentage(StructuredDeserializationArchive archive)
            : base("0.0", "%")
        {
        }

        [Description("The value.")]
        public string Percentage
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class ValueAndFraction : ValueAndUnitBase
    {
        public ValueAndFraction()
            : base("0.0", "-")
        {
        }

        protected ValueAndFraction(StructuredDeserializationArchive archive)
            : base("0.0", "-")
        {
        }

        [Description("The value.")]
        public string Fraction
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class LengthAndUnit : ValueAndUnitBase
    {
        public LengthAndUnit()
            : base("0.0", "m")
        {
        }

        protected LengthAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "m")
        {
        }

        [Description("The value.")]
        public string Length
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class TemperatureAndUnit : ValueAndUnitBase
    {
        public TemperatureAndUnit()
            : base("25.0", "C")
        {
        }

        protected TemperatureAndUnit(StructuredDeserializationArchive archive)
            : base("25.0", "C")
        {
        }

        [Description("The value.")]
        public string Temperature
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class EvaporationRateAndUnit : ValueAndUnitBase
    {
        public EvaporationRateAndUnit()
            : base("0.0", "kg/h")
        {
        }

        protected EvaporationRateAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "kg/h")
        {
        }

        [Description("The value.")]
        public string EvaporationRate
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Appends an "Evaporation Rate" parameter (value and unit of rate) under node.
        /// </summary>
        public void XmlWriteEvaporation(EvaporationRateAndUnit rate, System.Xml.XmlNode node)
        {
            CycadXml cycXml = new CycadXml();
            cycXml.AppendXmlParameterNode(node, "Evaporation Rate", rate.EvaporationRate, rate.Unit);
        }
    }

    [Serializable()]
    public class VolumeAndUnit : ValueAndUnitBase
    {
        public VolumeAndUnit()
            : base("0.0", "m3")
        {
        }

        protected VolumeAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "m3")
        {
        }

        [Description("The value.")]
        public string Volume
        {
            get { return value; }
            set { this.value = value; }
        }

        private string volumeLiquid = "0.0";

        /// <summary>
        /// The liquid part of the volume (the working volume).
        /// </summary>
        [Description("The liquid volume.")]
        public string VolumeLiquid
        {
            get { return volumeLiquid; }
            set { volumeLiquid = value; }
        }

        public override void Serialize(StructuredSerializationArchive archive)
        {
            base.Serialize(archive);
            archive.Write(volumeLiquid == null ? "" : volumeLiquid);
        }

        public override void Deserialize(StructuredDeserializationArchive archive)
        {
            base.Deserialize(archive);
            volumeLiquid = archive.ReadString();
        }
    }

    [Serializable()]
    public class EnergyRateAndUnit : ValueAndUnitBase
    {
        public EnergyRateAndUnit()
            : base("0.0", "kW")
        {
        }

        protected EnergyRateAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "kW")
        {
        }

        [Description("The value.")]
        public string EnergyRate
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class PressureAndUnit : ValueAndUnitBase
    {
        public PressureAndUnit()
            : base("101.325", "kPa")
        {
        }

        protected PressureAndUnit(StructuredDeserializationArchive archive)
            : base("101.325", "kPa")
        {
        }

        [Description("The value.")]
        public string Pressure
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class SpeedAndUnit : ValueAndUnitBase
    {
        public SpeedAndUnit()
            : base("0.0", "m/s")
        {
        }

        protected SpeedAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "m/s")
        {
        }

        [Description("The value.")]
        public string Speed
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class MassFlowAndUnit : ValueAndUnitBase
    {
        public MassFlowAndUnit()
            : base("0.0", "t/h")
        {
        }

        protected MassFlowAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "t/h")
        {
        }

        [Description("The value.")]
        public string MassFlow
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class PowerAndUnit : ValueAndUnitBase
    {
        public PowerAndUnit()
            : base("0.0", "kW")
        {
        }

        protected PowerAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "kW")
        {
        }

        [Description("The value.")]
        public string Power
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class MotorPowerAndUnit : ValueAndUnitBase
    {
        public MotorPowerAndUnit()
            : base("0.0", "kW")
        {
        }

        protected MotorPowerAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "kW")
        {
        }

        [Description("The value.")]
        public string Power
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class DegreeAndUnit : ValueAndUnitBase
    {
        public DegreeAndUnit()
            : base("0.0", "deg")
        {
        }

        protected DegreeAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "deg")
        {
        }

        [Description("The value.")]
        public string Degree
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class AreaAndUnit : ValueAndUnitBase
    {
        public AreaAndUnit()
            : base("0.0", "m2")
        {
        }

        protected AreaAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "m2")
        {
        }

        [Description("The value.")]
        public string Area
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class DensityAndUnit : ValueAndUnitBase
    {
        public DensityAndUnit()
            : base("0.0", "t/m3")
        {
        }

        protected DensityAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "t/m3")
        {
        }

        [Description("The value.")]
        public string Density
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class HeatTransferAndUnit : ValueAndUnitBase
    {
        public HeatTransferAndUnit()
            : base("0.0", "W/m2.K")
        {
        }

        protected HeatTransferAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "W/m2.K")
        {
        }

        [Description("The value.")]
        public string HeatTransferCoefficient
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class VolumeFlowAndUnit : ValueAndUnitBase
    {
        public VolumeFlowAndUnit()
            : base("0.0", "m3/h")
        {
        }

        protected VolumeFlowAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "m3/h")
        {
        }

        [Description("The value.")]
        public string VolumeFlow
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class MassAndUnit : ValueAndUnitBase
    {
        public MassAndUnit()
            : base("0.0", "kg")
        {
        }

        public MassAndUnit(float mass, string unit)
            : base(mass.ToString(CultureInfo.InvariantCulture), unit)
        {
        }

        protected MassAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "kg")
        {
        }

        [Description("The value.")]
        public string Mass
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class IrrigationRateAndUnit : ValueAndUnitBase
    {
        public IrrigationRateAndUnit()
            : base("0.0", "L/h.m2")
        {
        }

        protected IrrigationRateAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "L/h.m2")
        {
        }

        [Description("The value.")]
        public string IrrigationRate
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class DiffusivityAndUnit : ValueAndUnitBase
    {
        public DiffusivityAndUnit()
            : base("0.0", "m2/s")
        {
        }

        protected DiffusivityAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "m2/s")
        {
        }

        [Description("The value.")]
        public string Diffusivity
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class ConcentrationAndUnit : ValueAndUnitBase
    {
        public ConcentrationAndUnit()
            : base("0.0", "g/L")
        {
        }

        protected ConcentrationAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "g/L")
        {
        }

        [Description("The value.")]
        public string Concentration
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class CompositionValueAndUnit : ValueAndUnitBase
    {
        public CompositionValueAndUnit()
            : base("0.0", "%")
        {
        }

        protected CompositionValueAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "%")
        {
        }

        [Description("The value.")]
        public string Composition
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class VelocityAndUnit : ValueAndUnitBase
    {
        public VelocityAndUnit()
            : base("0.0", "m/h")
        {
        }

        public VelocityAndUnit(double velocity)
            : base(velocity.ToString(CultureInfo.InvariantCulture), "m/h")
        {
        }

        protected VelocityAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "m/h")
        {
        }

        [Description("The value.")]
        public string Velocity
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class TimeAndUnit : ValueAndUnitBase
    {
        public TimeAndUnit()
            : base("0.0", "hr")
        {
        }

        public TimeAndUnit(string time, string unit)
            : base(time, unit)
        {
        }

        protected TimeAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "hr")
        {
        }

        [Description("The value.")]
        public string Time
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class ThermalConductivityAndUnit : ValueAndUnitBase
    {
        public ThermalConductivityAndUnit()
            : base("0.0", "W/m.K")
        {
        }

        protected ThermalConductivityAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "W/m.K")
        {
        }

        [Description("The value.")]
        public string ThermalConductivity
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class RotationSpeedAndUnit : ValueAndUnitBase
    {
        public RotationSpeedAndUnit()
            : base("0.0", "rpm")
        {
        }

        protected RotationSpeedAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "rpm")
        {
        }

        [Description("The value.")]
        public string RotationSpeed
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class LengthReciprocalAndUnit : ValueAndUnitBase
    {
        public LengthReciprocalAndUnit()
            : base("0.0", "1/m")
        {
        }

        public LengthReciprocalAndUnit(double lengthReciprocal)
            : base(lengthReciprocal.ToString(CultureInfo.InvariantCulture), "1/m")
        {
        }

        protected LengthReciprocalAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "1/m")
        {
        }

        [Description("The value.")]
        public string LengthReciprocal
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class HeatCapacityAndUnit : ValueAndUnitBase
    {
        public HeatCapacityAndUnit()
            : base("0.0", "J/kg.K")
        {
        }

        protected HeatCapacityAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "J/kg.K")
        {
        }

        [Description("The value.")]
        public string HeatCapacity
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class WorkIndexAndUnit : ValueAndUnitBase
    {
        public WorkIndexAndUnit()
            : base("0.0", "kWh/t")
        {
        }

        protected WorkIndexAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "kWh/t")
        {
        }

        [Description("The value.")]
        public string WorkIndex
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class AbrasionIndexAndUnit : ValueAndUnitBase
    {
        public AbrasionIndexAndUnit()
            : base("0.0", "-")
        {
        }

        protected AbrasionIndexAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "-")
        {
        }

        [Description("The value.")]
        public string AbrasionIndex
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class SpecificEnergyAndUnit : ValueAndUnitBase
    {
        public SpecificEnergyAndUnit()
            : base("0.0", "kWh/t")
        {
        }

        protected SpecificEnergyAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "kWh/t")
        {
        }

        [Description("The value.")]
        public string SpecificEnergy
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class VoltageAndUnit : ValueAndUnitBase
    {
        public VoltageAndUnit()
            : base("0.0", "V")
        {
        }

        protected VoltageAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "V")
        {
        }

        [Description("The value.")]
        public string Voltage
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    [Serializable()]
    public class ElectricalConductivityAndUnit : ValueAndUnitBase
    {
        public ElectricalConductivityAndUnit()
            : base("0.0", "S/m")
        {
        }

        protected ElectricalConductivityAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "S/m")
        {
        }

        [Description("The value.")]
        public string ElectricalConductivity
        {
            get { return value; }
            set { this.value = value; }
        }
    }

    /// <summary>
    /// The length, outer and inner diameter and fill of a cylindrical unit (kiln, reactor).
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class DimensionAndUnit : ICloneable, IInlineSerialization
    {
        private LengthAndUnit length = new LengthAndUnit();
        private LengthAndUnit outerDiameter = new LengthAndUnit();
        private LengthAndUnit innerDiameter = new LengthAndUnit();
        private ValueAndPercentage fill = new ValueAndPercentage();
        private bool deserializing;

        public DimensionAndUnit()
        {
        }

        protected DimensionAndUnit(StructuredDeserializationArchive archive)
        {
        }

        public LengthAndUnit Length
        {
            get { return length; }
            set { length = value; }
        }

        public LengthAndUnit OuterDiameter
        {
            get { return outerDiameter; }
            set { outerDiameter = value; }
        }

        public LengthAndUnit InnerDiameter
        {
            get { return innerDiameter; }
            set { innerDiameter = value; }
        }

        public ValueAndPercentage Fill
        {
            get { return fill; }
            set { fill = value; }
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
            archive.WriteObject(length);
            archive.WriteObject(outerDiameter);
            archive.WriteObject(innerDiameter);
            archive.WriteObject(fill);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            length = archive.ReadObject() as LengthAndUnit;
            outerDiameter = archive.ReadObject() as LengthAndUnit;
            innerDiameter = archive.ReadObject() as LengthAndUnit;
            fill = archive.ReadObject() as ValueAndPercentage;
        }

        public object Clone()
        {
            DimensionAndUnit d = this.MemberwiseClone() as DimensionAndUnit;
            d.length = length.Clone() as LengthAndUnit;
            d.outerDiameter = outerDiameter.Clone() as LengthAndUnit;
            d.innerDiameter = innerDiameter.Clone() as LengthAndUnit;
            d.fill = fill.Clone() as ValueAndPercentage;
            return d;
        }

        public override string ToString()
        {
            return "Dimensions";
        }
    }
}
