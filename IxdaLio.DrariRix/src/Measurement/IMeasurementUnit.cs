/*
 * Contract for a length that can be read and written in millimeters, inches or its own unit,
 * reports its unit kind and whether it is empty, converts to pixels for a given dpi, and offers
 * add, subtract, multiply and divide operations that each return an IMeasurementUnit, along with
 * cloning and comparison.
 */
namespace IxdaLio.DrariRix.Measurement
{
    using System;
    using System.ComponentModel;

    using IxdaLio.DrariRix.Design;
    using IxdaLio.Serialization;

    [TypeConverterAttribute(typeof(MeasurementUnitConverter))]
    public interface IMeasurementUnit : ICloneable, IComparable
    {
        double Millimeter
		{
			get;
			set;
		}

        double Inch
		{
			get;
			set;
		}

        double Value
		{
			get;
			set;
		}

        MeasurementUnitType UnitType
		{
			get;
		}

		bool IsEmpty
		{
			get;
		}
        
        IMeasurementUnit AddValue(IMeasurementUnit unit);

        IMeasurementUnit DivideValue(double denominator);
        
        bool Equals(Object obj);

        int GetHashCode();

        double GetPixel(float dpi);

        IMeasurementUnit MultiplyValue(double multiplexor);

        IMeasurementUnit SubtractValue(IMeasurementUnit unit);
    }
}
