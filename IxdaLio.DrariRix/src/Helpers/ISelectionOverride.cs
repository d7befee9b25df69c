/*
 * Declares a single read-only property through which an implementing type hands out an object used
 * as its selection override.
 */
namespace IxdaLio.DrariRix.Helpers
{
    using System.ComponentModel;

    [DescriptionAttribute("Selection Override interface.")]
    public interface ISelectionOverride
    {
        [DescriptionAttribute("The selection override for the object implementing this interface.")]
        object SelectionOverride
        {
            get;
        }
    }
}
