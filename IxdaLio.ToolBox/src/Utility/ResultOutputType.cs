namespace IxdaLio.ToolBox.Utility
{
    #region Using Directives

    using System;
    using System.ComponentModel;

    #endregion

    /// <summary>
    /// Values are implicit, 0 to 4 in declaration order, so reordering changes the numbers.
    /// </summary>
    [Description("Result Output Type enumeration.")]
    public enum ResultOutputType
    {
        Information,
        Error,
        Fatal,
        Success,
        // Appended after the four above, so their values (the result form's tree icon indexes)
        // stay as they are.
        Warning,
        // Other names the callers use for the same kinds.
        Message = Information,
        ErrorMessage = Error,
        Failure = Error,
        FatalMessage = Fatal,
        SuccessMessage = Success,
        Confirmation = Success,
    }
}
