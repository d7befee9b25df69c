/*
 * A contract for a sink of results: callers write typed messages and group nested output between
 * Indent and Unindent calls.
 */
using System.ComponentModel;

namespace IxdaLio.ToolBox.Utility
{
    [Description("Result Output interface.")]
    public interface IResultOutput
    {
        [Description("Indents the output.")]
        void Indent();

        [Description("Adds a result to the output.")]
        void OutputResult ( ResultOutputType resultType, string message );

        [Description("Unindents the output.")]
        void Unindent();
    }
}
