/*
 * Two angle units, where Degree is 0 and Radian is 1.
 */
namespace IxdaLio.DrariRix.Measurement
{
    public enum AngleUnitType
    {
        Degree,
        Radian
    }
}
