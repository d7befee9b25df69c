namespace IxdaLio.ToolBox.Utility
{
    #region Using Directives

    using System;
    using System.ComponentModel;

    #endregion

    /// <summary>
    /// Values are implicit, 0 to 3 in declaration order, so reordering changes the numbers.
    /// </summary>
    [Description("Result Output Type enumeration.")]
    public enum ResultOutputType
    {
        Information,
        Error,
        Fatal,
        Success,
    }
}
