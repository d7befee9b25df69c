/*
 * Four result categories; Information is 0 and so the default value.
 */
using System.ComponentModel;

namespace IxdaLio.ToolBox.Utility
{
    [Description("Result Output Type enumeration.")]
    public enum ResultOutputType
    {
        Information,
        Error,
        Fatal,
        Success
    }
}
