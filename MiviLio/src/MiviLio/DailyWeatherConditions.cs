/*
 * Holds one day's weather inputs (four temperatures, relative humidity, solar declination and
 * solar attenuation, each kept as a value-and-unit object) plus a weather model choice, and
 * exposes them as editable properties. A new instance starts with fixed default values written as
 * strings. Serialize writes a version stamp, the seven value objects and then the model as an int,
 * and Deserialize must read them back in that exact order. XmlDailyWeatherConditions exports the
 * same eight settings as parameter nodes under one list element. DailyWeatherConditionsConverter
 * shows the object as a fixed one-line label while letting its members be expanded.
 */
#region Using directives

using IxdaLio.Serialization;
using DorvoTec;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Xml;

#endregion

namespace MiviLio

{
    /// <summary>
    /// The TypeConverter attribute ties this class to the converter at the end of the file, which
    /// supplies the collapsed label and the expandable member list.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(DailyWeatherConditionsConverter))]
    public class DailyWeatherConditions : ICloneable, IInlineSerialization
    {
        #region Declarations

        /// <summary>
        /// A fresh Guid is assigned in the public constructor; Serialize does not write it, and
        /// Clone copies it, so a clone carries the same id as its source.
        /// </summary>
        private Guid objectId;
        private bool deserializing;
        /// <summary>
        /// Stays at this default until the Weather setter or Deserialize replaces it.
        /// </summary>
        private eWeatherModel weatherModel = eWeatherModel.Northern_Chile;
        /// <summary>
        /// Each value field is created here so a new instance never returns null from its getters;
        /// Deserialize replaces these objects, and its "as" casts yield null if the archive holds
        /// an object of another type.
        /// </summary>
        private TemperatureAndUnit maximumTemperature = new TemperatureAndUnit();
        private TemperatureAndUnit minimumTemperature = new TemperatureAndUnit();
        private TemperatureAndUnit maximumNoonSkyTemperature = new TemperatureAndUnit();
        private TemperatureAndUnit minimumNightSkyTemperature = new TemperatureAndUnit();
        private ValueAndPercentage relativeHumidity = new ValueAndPercentage();
        private DegreeAndUnit solarDeclination = new DegreeAndUnit();
        private ValueAndFraction solarAttenuation = new ValueAndFraction();

        #endregion

        #region Construction

        public DailyWeatherConditions()
        {
            // Defaults are set as strings through each wrapper; for example, the night sky minimum
            // starts at "-60.0" and humidity at "32.0". Units keep whatever the wrapper
            // constructors give them.
            maximumTemperature.Temperature = "20.0";
            minimumTemperature.Temperature = "5.0";
            maximumNoonSkyTemperature.Temperature = "25.0";
            minimumNightSkyTemperature.Temperature = "-60.0";
            relativeHumidity.Percentage = "32.0";
            solarDeclination.Degree = "0.0";
            solarAttenuation.Fraction = "0.9";

            objectId = Guid.NewGuid();
        }

        #endregion

        #region Serialization

        protected DailyWeatherConditions(StructuredDeserializationArchive archive)
        {
        }

        public void Serialize(StructuredSerializationArchive archive)
        {
            archive.WriteVersion(2, 0, 0, 0);
            archive.WriteObject((object)maximumTemperature);
            archive.WriteObject((object)minimumTemperature);
            archive.WriteObject((object)maximumNoonSkyTemperature);
            archive.WriteObject((object)minimumNightSkyTemperature);
            archive.WriteObject((object)relativeHumidity);
            archive.WriteObject((object)solarDeclination);
            archive.WriteObject((object)solarAttenuation);
            // The enum is stored as its underlying int value.
            archive.Write((int)weatherModel);
        }

        // Method to deserialize the weather conditions.
        public void Deserialize(StructuredDeserializationArchive archive)
        {
            // This is a unique set of object, but we need to test the version code just the same.
            archive.ReadVersion(2, 0, 0, 0);

            // All objects are read in same order in which they were written.
            // See the Serialize method of this class for the exact order and format.
            maximumTemperature = archive.ReadObject() as TemperatureAndUnit;
            minimumTemperature = archive.ReadObject() as TemperatureAndUnit;
            maximumNoonSkyTemperature = archive.ReadObject() as TemperatureAndUnit;
            minimumNightSkyTemperature = archive.ReadObject() as TemperatureAndUnit;
            relativeHumidity = archive.ReadObject() as ValueAndPercentage;
            solarDeclination = archive.ReadObject() as DegreeAndUnit;
            solarAttenuation = archive.ReadObject() as ValueAndFraction;
            // The int written last by Serialize is narrowed to short and then cast back to the
            // enum, so model values within the short range come back unchanged.
            weatherModel = (eWeatherModel)(short)archive.ReadInt32();
        }
        #endregion

        #region Properties
        // Set and check whether we are deserializing the object.
        [Browsable(false)]
        public bool Deserializing { get => deserializing; set => deserializing = value; }

        /// <summary>
        /// MemberwiseClone is shallow: the clone shares the same seven value objects. Editing
        /// clone.MaximumTemperature.Temperature therefore changes the original, while assigning a
        /// new object through the clone's setter does not.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }

        #endregion

        #region Element Parameters
        [Category("Calculation")]
        [Description("Sets whether the heap is exposed to weather conditions or not.")]
        [CycadElement()]
        public eWeatherModel Weather
        {
            get { return weatherModel; }
            set
            {
                // Assigns only when the model differs; assigning the current value leaves the
                // state as it was.
                if (weatherModel != value)
                {
                    weatherModel = value;
                }
            }
        }

        [Category("Bulk Properties")]
        [Description("Tank Pressure")]
        public TemperatureAndUnit MaximumTemperature
        {
            get { return maximumTemperature; }
            set
            {
                // The object casts force a reference comparison. Assigning the same instance does
                // nothing, while a different instance holding equal values still replaces it. Null
                // is accepted and stored.
                if ((object)maximumTemperature != (object)value)
                {
                    maximumTemperature = value;
                }
            }
        }

        [Category("Bulk Properties")]
        [Description("Tank Pressure")]
        public TemperatureAndUnit MinimumTemperature
        {
            get { return minimumTemperature; }
            set
            {
                if ((object)minimumTemperature != (object)value)
                {
                    minimumTemperature = value;
                }
            }
        }

        [Category("Bulk Properties")]
        [Description("Tank Pressure")]
        public TemperatureAndUnit MaximumNoonSkyTemperature
        {
            get { return maximumNoonSkyTemperature; }
            set
            {
                if ((object)maximumNoonSkyTemperature != (object)value)
                {
                    maximumNoonSkyTemperature = value;
                }
            }
        }

        [Category("Bulk Properties")]
        [Description("Tank Pressure")]
        public TemperatureAndUnit MinimumNightSkyTemperature
        {
            get { return minimumNightSkyTemperature; }
            set
            {
                if ((object)minimumNightSkyTemperature != (object)value)
                {
                    minimumNightSkyTemperature = value;
                }
            }
        }

        [Category("Bulk Properties")]
        [Description("Tank Pressure")]
        public ValueAndPercentage RelativeHumidity
        {
            get { return relativeHumidity; }
            set
            {
                if ((object)relativeHumidity != (object)value)
                {
                    relativeHumidity = value;
                }
            }
        }

        [Category("Bulk Properties")]
        [Description("Tank Pressure")]
        public DegreeAndUnit SolarDeclination
        {
            get { return solarDeclination; }
            set
            {
                if ((object)solarDeclination != (object)value)
                {
                    solarDeclination = value;
                }
            }
        }

        [Category("Bulk Properties")]
        [Description("Tank Pressure")]
        public ValueAndFraction SolarAttenuation
        {
            get { return solarAttenuation; }
            set
            {
                if ((object)solarAttenuation != (object)value)
                {
                    solarAttenuation = value;
                }
            }
        }

        #endregion


        #region Export/Import Support


        /// <summary>
        /// Builds a DailyWeatherConditionsList element with one parameter node per setting (model
        /// first, then the seven values in serialization order) and attaches it under node. The
        /// element is created through node.OwnerDocument.
        /// </summary>
        public void XmlDailyWeatherConditions(XmlNode node, XmlDocument doc)
        {
            // The list element every weather parameter is written into
            XmlElement weatherList = node.OwnerDocument.CreateElement("DailyWeatherConditionsList");

            CycadXml xml = new CycadXml();
            // The model is written by its enum name with an empty unit, unlike the other
            // parameters, which pass both their value string and their unit.
            xml.AppendXmlParameterNode(weatherList, "Weather Model", weatherModel.ToString(), "");
            xml.AppendXmlParameterNode(weatherList, "Maximum Temperature", maximumTemperature.Temperature, maximumTemperature.Unit);
            xml.AppendXmlParameterNode(weatherList, "Minimum Temperature", minimumTemperature.Temperature, minimumTemperature.Unit);
            xml.AppendXmlParameterNode(weatherList, "Maximum Noon Sky Temperature", maximumNoonSkyTemperature.Temperature, maximumNoonSkyTemperature.Unit);
            xml.AppendXmlParameterNode(weatherList, "Minimum Night Sky Temperature", minimumNightSkyTemperature.Temperature, minimumNightSkyTemperature.Unit);
            xml.AppendXmlParameterNode(weatherList, "Relative Humidity", relativeHumidity.Percentage, relativeHumidity.Unit);
            xml.AppendXmlParameterNode(weatherList, "Solar Declination", solarDeclination.Degree, solarDeclination.Unit);
            xml.AppendXmlParameterNode(weatherList, "Solar Attenuation", solarAttenuation.Fraction, solarAttenuation.Unit);
            // The list is attached only after all eight parameter nodes have been added to it.
            node.AppendChild(weatherList);
        }

        #endregion
    }

    #region Type Converters

    internal class DailyWeatherConditionsConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            // Only a conversion of this type to string gets the fixed label. Every other request
            // goes to ExpandableObjectConverter, which provides the expandable member list.
            if (destinationType == typeof(string) && value is DailyWeatherConditions)
            {
                return "Daily Weather Conditions";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    #endregion
}
