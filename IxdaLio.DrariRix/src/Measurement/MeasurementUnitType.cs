namespace IxdaLio.DrariRix.Measurement
{
    /// <summary>
    /// Values are explicit, so members can be reordered without changing stored numbers.
    /// </summary>
    public enum MeasurementUnitType
    {
        Millimeter = 0,
        Centimeter = 1,
        Meter = 2,
        Kilometer = 3,
        Inch = 4,
        Foot = 5,
        Mile = 6,
        Pica = 7,
        Point = 8,
        Display = 9,
        Document = 10,
        Twip = 11,
        /// <summary>
        /// A pixel of the primary output device (UnitPixel.PrimaryOutputDeviceDpiX per inch).
        /// </summary>
        Pixel = 12,
    }
}
