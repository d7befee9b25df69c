namespace IxdaLio.TypeAssemblyRegistration
{
   using System;
   using System.Resources;
   using System.Windows.Forms;
   using IxdaLio.ToolBox;

   /// <summary>
   /// Result Console class.
   /// </summary>
   public class ResultConsole : IxdaLio.ToolBox.Utility.IResultOutput
   {
      /// <summary>
      /// The application name for the output.
      /// </summary>
      private string applicationName;

      /// <summary>
      /// The current indent for the output.
      /// </summary>
      private int indent = 0;

      /// <summary>
      /// The verbose output flag.
      /// </summary>
      private bool verboseOutput;

      /// <summary>
      /// Constructor.
      /// </summary>
      public ResultConsole(string applicationName, bool verboseOutput)
      {
         this.applicationName = applicationName;
         this.verboseOutput = verboseOutput;
      }
      
      /// <summary>
      /// Indents the output.
      /// </summary>
      public void Indent()
      {
         indent++;
      }

      /// <summary>
      /// Adds a result to the output.
      /// </summary>
      public void OutputResult(IxdaLio.ToolBox.Utility.ResultOutputType resultType, string message)
      {
         // Each indent level adds three spaces, e.g. level 2 gives six leading spaces.
         string outputText = new string(' ', indent * 3);
         if (verboseOutput)
         {
            outputText += "'" + applicationName + "': ";
         }
         // ERROR and FATAL prefixes are always written. INFO and SUCCESS appear only in verbose
         // mode, and any other type gets no prefix.
         switch (resultType)
         {
            case IxdaLio.ToolBox.Utility.ResultOutputType.Information:
               if (verboseOutput)
               {
                  outputText += "INFO: ";
               }
               break;
            case IxdaLio.ToolBox.Utility.ResultOutputType.ErrorMessage:
               outputText += "ERROR: ";
               break;
            case IxdaLio.ToolBox.Utility.ResultOutputType.FatalMessage:
               outputText += "FATAL: ";
               break;
            case IxdaLio.ToolBox.Utility.ResultOutputType.SuccessMessage:
               if (verboseOutput)
               {
                  outputText += "SUCCESS: ";
               }
               break;
         }
         Console.Write(outputText);
         Console.WriteLine(message);
      }

      /// <summary>
      /// Unindents the output.
      /// </summary>
      public void Unindent()
      {
         // Each Unindent has to match an earlier Indent. The counter never goes below zero.
         if (indent == 0)
         {
            throw new Exception("Cannot unindent when there are no indents");
         }
         indent--;
      }
   }
}
