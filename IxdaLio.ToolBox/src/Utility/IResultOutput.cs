/*
 * Receives results tagged with a ResultOutputType and lets a producer nest them with Indent and
 * Unindent.
 */
namespace IxdaLio.ToolBox.Utility
{
    #region Using Directives

    using System.ComponentModel;

    #endregion

    [Description("Result Output interface.")]
    public interface IResultOutput
    {
        #region Methods

        /// <summary>
        /// Calls are meant to pair with Unindent to open and close nesting levels.
        /// </summary>
        [Description("Indents the output.")]
        void Indent();

        [Description("Adds a result to the output.")]
        void OutputResult(ResultOutputType resultType, string message);

        [Description("Unindents the output.")]
        void Unindent();

        #endregion
    }
}
