/*
 * Keeps one set of daily weather inputs, each held as text with a unit, plus a weather-model
 * choice, and sends them to three outputs. The constructor fills text defaults into objects that
 * the field initializers have already created. Serialize writes a version stamp, the seven value
 * objects and the model as an int, and Deserialize must read them back in exactly that order. The
 * XML export copies the raw texts and units. The spreadsheet layout parses each text to a double
 * and uses a different row order. A type converter gives the object a fixed label in a property
 * grid and lets its properties expand.
 */
using System;
using System.ComponentModel;
using System.Xml;
using IxdaLio.Serialization;

using DorvoTec;



namespace DorvoTec
{
    /// <summary>
    /// The converter below only changes the collapsed label; expansion into child properties comes
    /// from its ExpandableObjectConverter base.
    /// </summary>
    [TypeConverter(typeof(DailyWeatherConditionsConverter))]
    [Serializable()]
    public class DailyWeatherConditions : ICloneable, IInlineSerialization
    {
        /// <summary>
        /// Field initializers run before this body, so each value object already exists when its
        /// text is set here, and the model stays at WeatherFile from its initializer. Defaults are
        /// plain decimal text such as "20.0", which the spreadsheet layout later parses with the
        /// invariant culture.
        /// </summary>
        public DailyWeatherConditions()
        {
            maximumTemperature.Temperature = "20.0";
            minimumTemperature.Temperature = "5.0";
            maximumNoonSkyTemperature.Temperature = "25.0";
            minimumNightSkyTemperature.Temperature = "-60.0";
            relativeHumidity.Percentage = "32.0";
            solarDeclination.Degree = "0.0";
            solarAttenuation.Fraction = "0.9";


            objectId = Guid.NewGuid();
        }

        /// <summary>
        /// Only the field initializers run here, so the value objects exist but carry none of the
        /// text defaults set by the parameterless constructor.
        /// </summary>
        protected DailyWeatherConditions(StructuredDeserializationArchive archive)
        {
        }


        public void Serialize(StructuredSerializationArchive archive)
        {
            // The stamp is written first and Deserialize reads it before any value, so nothing may
            // be written ahead of it.
            archive.WriteVersion(2, 0, 0, 0);

            // The seven objects are written in a fixed order and Deserialize reads them back by
            // position. Reordering, adding or removing one here needs the same change there, and
            // streams written before such a change no longer line up.
            archive.WriteObject(maximumTemperature);
            archive.WriteObject(minimumTemperature);
            archive.WriteObject(maximumNoonSkyTemperature);
            archive.WriteObject(minimumNightSkyTemperature);
            archive.WriteObject(relativeHumidity);
            archive.WriteObject(solarDeclination);
            archive.WriteObject(solarAttenuation);

            // The enum is written as a full int; Deserialize reads an int and narrows it through
            // short before casting back to the enum.
            archive.Write((int)weatherModel);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            int version = archive.ReadVersion(2, 0, 0, 0);

            // Each "as" cast yields null instead of throwing when the stored object has another
            // type, so a mismatched stream leaves that field null and the failure only shows
            // later, for example when the spreadsheet layout reads its Unit.
            maximumTemperature = (archive.ReadObject() as TemperatureAndUnit);
            minimumTemperature = (archive.ReadObject() as TemperatureAndUnit);
            maximumNoonSkyTemperature = (archive.ReadObject() as TemperatureAndUnit);
            minimumNightSkyTemperature = (archive.ReadObject() as TemperatureAndUnit);
            relativeHumidity = (archive.ReadObject() as ValueAndPercentage);
            solarDeclination = (archive.ReadObject() as DegreeAndUnit);
            solarAttenuation = (archive.ReadObject() as ValueAndFraction);
            // The int written by Serialize is narrowed to short before it becomes the enum.
            weatherModel = (eWeatherModel)((short)archive.ReadInt32());       
        }


        #region ICloneable Members

        /// <summary>
        /// MemberwiseClone is shallow: the copy holds the same value objects as the source, so
        /// changing MaximumTemperature.Temperature on one changes it on the other, while assigning
        /// a new object to a property of one leaves the other alone.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion

        /// <summary>
        /// A new id is made for each object built by the parameterless constructor. Serialize does
        /// not write it, and Clone copies it, so a clone and its source carry the same id.
        /// </summary>
        private Guid objectId;
        private bool deserializing;

        /// <summary>
        /// Hidden from the property grid; this class only stores and returns the flag.
        /// </summary>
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
        private eWeatherModel weatherModel = eWeatherModel.WeatherFile;
        private TemperatureAndUnit maximumTemperature = new TemperatureAndUnit();
        private TemperatureAndUnit minimumTemperature = new TemperatureAndUnit();
        private TemperatureAndUnit maximumNoonSkyTemperature = new TemperatureAndUnit();
        private TemperatureAndUnit minimumNightSkyTemperature = new TemperatureAndUnit();
        private ValueAndPercentage relativeHumidity = new ValueAndPercentage();
        private DegreeAndUnit solarDeclination = new DegreeAndUnit();
        private ValueAndFraction solarAttenuation = new ValueAndFraction();


        /// <summary>
        /// Browsable(false) hides the model from the property grid, but Serialize still writes it.
        /// </summary>
        [Browsable(false)]
        public eWeatherModel Weather
        {
            get
            {
                return weatherModel;
            }
            set
            {
                // The setter assigns only when the value differs and raises no event, so the check
                // only skips a same-value store; the setters below follow the same pattern.
                if (weatherModel != value)
                {
                    weatherModel = value;
                }
            }
        }
        [Description("Sets the maximu ambient temperature.")]
        public TemperatureAndUnit MaximumTemperature
        {
            get
            {
                return maximumTemperature;
            }
            set
            {
                // For these value-and-unit objects the check uses the type's != operator, which is
                // reference inequality unless that type defines its own.
                if (maximumTemperature != value)
                {
                    maximumTemperature = value;
                }
            }
        }
        [Description("Sets the minimum ambient temperature.")]
        public TemperatureAndUnit MinimumTemperature
        {
            get
            {
                return minimumTemperature;
            }
            set
            {
                if (minimumTemperature != value)
                {
                    minimumTemperature = value;
                }
            }
        }

        [Description("Sets the maximum noon sky temperature.")]
        public TemperatureAndUnit MaximumNoonSkyTemperature
        {
            get
            {
                return maximumNoonSkyTemperature;
            }
            set
            {
                if (maximumNoonSkyTemperature != value)
                {
                    maximumNoonSkyTemperature = value;
                }
            }
        }

        [Description("Sets the minimum night sky temperature.")]
        public TemperatureAndUnit MinimumNightSkyTemperature
        {
            get
            {
                return minimumNightSkyTemperature;
            }
            set
            {
                if (minimumNightSkyTemperature != value)
                {
                    minimumNightSkyTemperature = value;
                }
            }
        }
        /// <summary>
        /// Hidden from the grid like SolarDeclination, yet still serialized, exported to XML and
        /// laid out in the spreadsheet rows.
        /// </summary>
        [Browsable(false), Description("Sets the relative ambient humidity.")]
        public ValueAndPercentage RelativeHumidity
        {
            get
            {
                return relativeHumidity;
            }
            set
            {
                if (relativeHumidity != value)
                {
                    relativeHumidity = value;
                }
            }
        }
        [Description("Gets the solar declination."), Browsable(false)]
        public DegreeAndUnit SolarDeclination
        {
            get
            {
                return solarDeclination;
            }
            set
            {
                if (solarDeclination != value)
                {
                    solarDeclination = value;
                }
            }
        }
        [Description("Sets the solar attentuation factor.")]
        public ValueAndFraction SolarAttenuation
        {
            get
            {
                return solarAttenuation;
            }
            set
            {
                if (solarAttenuation != value)
                {
                    solarAttenuation = value;
                }
            }
        }

        #region XML

        /// <summary>
        /// The new element comes from node.OwnerDocument, so node must belong to a document; an
        /// XmlDocument passed as node has a null OwnerDocument. The texts are copied without
        /// parsing, in the same order Serialize uses, so whatever a value object holds, numeric or
        /// not, appears in the XML.
        /// </summary>
        public void XmlDailyWeatherConditions(XmlNode node)
        {
            XmlElement weatherList = node.OwnerDocument.CreateElement("DailyWeatherConditionsList");

            CycadXml cx = new CycadXml();
            cx.AppendXmlParameterNode(weatherList, "Maximum Ambient Temperature", maximumTemperature.Temperature, maximumTemperature.Unit);
            cx.AppendXmlParameterNode(weatherList, "Minimum Ambient Temperature", minimumTemperature.Temperature, minimumTemperature.Unit);
            cx.AppendXmlParameterNode(weatherList, "Maximum Noon Sky Temperature", maximumNoonSkyTemperature.Temperature, maximumNoonSkyTemperature.Unit);
            cx.AppendXmlParameterNode(weatherList, "Minimum Night Sky Temperature", minimumNightSkyTemperature.Temperature, minimumNightSkyTemperature.Unit);
            cx.AppendXmlParameterNode(weatherList, "Relative Humidity", relativeHumidity.Percentage, relativeHumidity.Unit);
            cx.AppendXmlParameterNode(weatherList, "Solar Declination", solarDeclination.Degree, solarDeclination.Unit);
            cx.AppendXmlParameterNode(weatherList, "Solar Attenuation", solarAttenuation.Fraction, solarAttenuation.Unit);

            // The list is attached only after all seven parameters are added, so the caller's node
            // gains one complete child.
            node.AppendChild(weatherList);
        }
        #endregion


        /// <summary>
        /// Lays out a header row at "row" and seven value rows below it, and returns 7. The
        /// caller's next free row is therefore row + 8. The sheet needs at least 47 columns,
        /// because the value cells start at column 43 and span 4. Every value is read with
        /// double.Parse in the invariant culture, which throws FormatException on text that is not a
        /// number.
        /// </summary>
        private int WeatherProperties(FarPoint.Win.Spread.SheetView sh, int row)
        {
            // step is both the row offset below the header and the number shown in column 3, so
            // row r+3 is labelled 3.
            int step = 0;
            int r = 0;
            r = row;
            // t is used twice, on the header row and on the last value row, so both ends of the
            // block share one side style; t1 is used only on the header.
            FarPoint.Win.ComplexBorderSide t = new FarPoint.Win.ComplexBorderSide(true, System.Drawing.Color.Gray, 1,
            System.Drawing.Drawing2D.DashStyle.Solid, null, new float[] { 1, 1 });
            FarPoint.Win.ComplexBorderSide t1 = new FarPoint.Win.ComplexBorderSide(true, System.Drawing.Color.DarkGray, 1,
            System.Drawing.Drawing2D.DashStyle.Solid, null, new float[] { 0, 1 });
            FarPoint.Win.Spread.CellType.TextCellType ct = new FarPoint.Win.Spread.CellType.TextCellType();
            System.Drawing.Font f = new System.Drawing.Font("Calibri", 9, System.Drawing.FontStyle.Regular);
            System.Drawing.Font f1 = new System.Drawing.Font("Calibri", 10, System.Drawing.FontStyle.Bold);
            FarPoint.Win.Spread.CellType.NumberCellType nt = new FarPoint.Win.Spread.CellType.NumberCellType();
            ct.WordWrap = true;
            ct.Multiline = true;
            // ct makes the block wrapping text cells; nt shows numbers with four decimals, so the
            // default maximum temperature 20.0 displays as 20.0000.
            nt.DecimalPlaces = 4;

            // Rows r through r+7 across every column start as text cells; value cells that later
            // receive nt override this, and ColumnCount-1 means the sheet must already have its
            // columns before the call.
            sh.Cells[r, 0, r + 7, sh.ColumnCount - 1].CellType = ct;
            // The header border runs from column 3 to ColumnCount-4, the same span as the closing
            // border on the last row.
            sh.Cells[r, 3, r, sh.ColumnCount - 4].Border = new FarPoint.Win.ComplexBorder(null, t1, null, t);
            // The title spans 20 columns from 3, units 4 from 33 and values 4 from 43; each row's
            // label also spans 20 from column 4, ending at 23, well before the units at 33.
            sh.Cells[r, 3].ColumnSpan = 20;
            sh.Cells[r, 3].Font = f1;
            sh.Cells[r, 3].Text = "Weather Conditions";

            sh.Cells[r, 33].ColumnSpan = 4;
            sh.Cells[r, 33].Font = f1;
            sh.Cells[r, 33].Text = "Units";
            sh.Cells[r, 33].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            sh.Cells[r, 43].ColumnSpan = 4;
            sh.Cells[r, 43].Font = f1;
            sh.Cells[r, 43].Text = "Value";
            sh.Cells[r, 43].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Right;

            // Each block fills number, label, unit and value for one row. The order here starts
            // with minimum temperature and differs from the serialization and XML order, so moving
            // a row means changing its step value.
            step = 1;
            sh.Cells[r + step, 3].Text = step.ToString();
            sh.Cells[r + step, 3].Font = f;
            sh.Cells[r + step, 3].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            sh.Cells[r + step, 4].ColumnSpan = 20;
            sh.Cells[r + step, 4].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            sh.Cells[r + step, 4].Font = f;
            sh.Cells[r + step, 4].Text = "Minimum temperature";
            sh.Cells[r + step, 33].ColumnSpan = 4;
            sh.Cells[r + step, 33].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            sh.Cells[r + step, 33].Font = f;
            sh.Cells[r + step, 33].Text = minimumTemperature.Unit;
            sh.Cells[r + step, 43].ColumnSpan = 4;
            sh.Cells[r + step, 43].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Right;
            sh.Cells[r + step, 43].Font = f;
            // The invariant culture reads "5.0" as 5.0 whatever the machine culture; a null text
            // throws ArgumentNullException.
            sh.Cells[r + step, 43].Value = double.Parse(minimumTemperature.Temperature, System.Globalization.CultureInfo.InvariantCulture);

            step = 2;
            sh.Cells[r + step, 3].Text = step.ToString();
            sh.Cells[r + step, 3].Font = f;
            sh.Cells[r + step, 3].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            sh.Cells[r + step, 4].ColumnSpan = 20;
            sh.Cells[r + step, 4].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            sh.Cells[r + step, 4].Font = f;
            sh.Cells[r + step, 4].Text = "Maximum temperature";
            sh.Cells[r + step, 33].ColumnSpan = 4;
            sh.Cells[r + step, 33].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            sh.Cells[r + step, 33].Font = f;
            sh.Cells[r + step, 33].Text = maximumTemperature.Unit;
            sh.Cells[r + step, 43].ColumnSpan = 4;
            sh.Cells[r + step, 43].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Right;
            sh.Cells[r + step, 43].Font = f;
            sh.Cells[r + step, 43].CellType = nt;
            sh.Cells[r + step, 43].Value = double.Parse(maximumTemperature.Temperature, System.Globalization.CultureInfo.InvariantCulture);

            step = 3;
            sh.Cells[r + step, 3].Text = step.ToString();
            sh.Cells[r + step, 3].Font = f;
            sh.Cells[r + step, 3].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            sh.Cells[r + step, 4].ColumnSpan = 20;
            sh.Cells[r + step, 4].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            sh.Cells[r + step, 4].Font = f;
            sh.Cells[r + step, 4].Text = "Minimum night sky temperature";
            sh.Cells[r + step, 33].ColumnSpan = 4;
            sh.Cells[r + step, 33].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            sh.Cells[r + step, 33].Font = f;
            // From here on the public properties are read instead of the fields; their getters
            // return the fields unchanged, so the result is the same.
            sh.Cells[r + step, 33].Text = MinimumNightSkyTemperature.Unit;
            sh.Cells[r + step, 43].ColumnSpan = 4;
            sh.Cells[r + step, 43].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Right;
            sh.Cells[r + step, 43].Font = f;
            sh.Cells[r + step, 43].CellType = nt;
            sh.Cells[r + step, 43].Value = double.Parse(MinimumNightSkyTemperature.Temperature, System.Globalization.CultureInfo.InvariantCulture);

            step = 4;
            sh.Cells[r + step, 3].Text = step.ToString();
            sh.Cells[r + step, 3].Font = f;
            sh.Cells[r + step, 3].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            sh.Cells[r + step, 4].ColumnSpan = 20;
            sh.Cells[r + step, 4].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            sh.Cells[r + step, 4].Font = f;
            sh.Cells[r + step, 4].Text = "Maximum noon sky temperature";
            sh.Cells[r + step, 33].ColumnSpan = 4;
            sh.Cells[r + step, 33].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            sh.Cells[r + step, 33].Font = f;
            sh.Cells[r + step, 33].Text = MaximumNoonSkyTemperature.Unit;
            sh.Cells[r + step, 43].ColumnSpan = 4;
            sh.Cells[r + step, 43].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Right;
            sh.Cells[r + step, 43].Font = f;
            sh.Cells[r + step, 43].CellType = nt;
            sh.Cells[r + step, 43].Value = double.Parse(MaximumNoonSkyTemperature.Temperature, System.Globalization.CultureInfo.InvariantCulture);

            step = 5;
            sh.Cells[r + step, 3].Text = step.ToString();
            sh.Cells[r + step, 3].Font = f;
            sh.Cells[r + step, 3].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            sh.Cells[r + step, 4].ColumnSpan = 20;
            sh.Cells[r + step, 4].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            sh.Cells[r + step, 4].Font = f;
            sh.Cells[r + step, 4].Text = "Relative himidity";
            sh.Cells[r + step, 33].ColumnSpan = 4;
            sh.Cells[r + step, 33].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            sh.Cells[r + step, 33].Font = f;
            sh.Cells[r + step, 33].Text = RelativeHumidity.Unit;
            sh.Cells[r + step, 43].ColumnSpan = 4;
            sh.Cells[r + step, 43].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Right;
            sh.Cells[r + step, 43].Font = f;
            sh.Cells[r + step, 43].CellType = nt;
            // RelativeHumidity is hidden from the property grid yet still shown here; its default
            // "32.0" displays as 32.0000.
            sh.Cells[r + step, 43].Value = double.Parse(RelativeHumidity.Percentage, System.Globalization.CultureInfo.InvariantCulture);

            step = 6;
            sh.Cells[r + step, 3].Text = step.ToString();
            sh.Cells[r + step, 3].Font = f;
            sh.Cells[r + step, 3].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            sh.Cells[r + step, 4].ColumnSpan = 20;
            sh.Cells[r + step, 4].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            sh.Cells[r + step, 4].Font = f;
            sh.Cells[r + step, 4].Text = "Solar attenuation";
            sh.Cells[r + step, 33].ColumnSpan = 4;
            sh.Cells[r + step, 33].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            sh.Cells[r + step, 33].Font = f;
            sh.Cells[r + step, 33].Text = SolarAttenuation.Unit;
            sh.Cells[r + step, 43].ColumnSpan = 4;
            sh.Cells[r + step, 43].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Right;
            sh.Cells[r + step, 43].Font = f;
            sh.Cells[r + step, 43].CellType = nt;
            sh.Cells[r + step, 43].Value = double.Parse(SolarAttenuation.Fraction, System.Globalization.CultureInfo.InvariantCulture);

            step = 7;
            sh.Cells[r + step, 3].Text = step.ToString();
            sh.Cells[r + step, 3].Font = f;
            sh.Cells[r + step, 3].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            sh.Cells[r + step, 4].ColumnSpan = 20;
            sh.Cells[r + step, 4].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            sh.Cells[r + step, 4].Font = f;
            sh.Cells[r + step, 4].Text = "Solar declination";
            sh.Cells[r + step, 33].ColumnSpan = 4;
            sh.Cells[r + step, 33].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Left;
            sh.Cells[r + step, 33].Font = f;
            sh.Cells[r + step, 33].Text = SolarDeclination.Unit;
            sh.Cells[r + step, 43].ColumnSpan = 4;
            sh.Cells[r + step, 43].HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.Right;
            sh.Cells[r + step, 43].Font = f;
            sh.Cells[r + step, 43].CellType = nt;
            sh.Cells[r + step, 43].Value = double.Parse(SolarDeclination.Degree, System.Globalization.CultureInfo.InvariantCulture);

            // Drawn on the last row, r+7 after step 7, closing the block with the same side used
            // on the header row.
            sh.Cells[r + step, 3, r + step, sh.ColumnCount - 4].Border = new FarPoint.Win.ComplexBorder(null, null, null, t);

            return step;

        }


    }

    /// <summary>
    /// Only the string conversion of a DailyWeatherConditions value is changed; every other request
    /// goes to ExpandableObjectConverter, which supplies the child properties.
    /// </summary>
    class DailyWeatherConditionsConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture, object value,
            Type destinationType)
        {
            // When both tests pass, the grid shows the fixed label instead of the type name; a
            // null value fails the is test and falls through to the base.
            if (destinationType == typeof(string) && value is DailyWeatherConditions)
            {
                return "Daily Weather Conditions";
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

}
