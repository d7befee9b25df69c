/*
 * Parses the command line and registers or unregisters type assemblies through a
 * RegistrationWorker, reporting to either a console or a results window. Main reads the arguments
 * twice. The first pass only picks the output sink, verbosity and whether help was asked for. The
 * second pass walks the arguments in order between BeginWork and EndWork, switching between
 * register and unregister mode and handing each existing file to the worker. In window mode the
 * form stays open afterwards so the user can keep working from its menus.
 */
namespace IxdaLio.TypeAssemblyRegistration
{
   using System;
   using System.Diagnostics;
   using System.IO;
   using System.Drawing;
   using System.Resources;
   using System.Text;
   using System.Windows.Forms;

   using IxdaLio.Registrar;
   using IxdaLio.Utility;

   /// <summary>
   /// Entry Point class.
   /// </summary>
   public class EntryPoint
   {
      /// <summary>
      /// Shows the usage information for the console.
      /// </summary>
      private static void ConsoleUsage()
      {
         Console.WriteLine();
         Console.WriteLine("Usage:");
         // The name is taken from the running process's main module without its extension, so the
         // usage line shows whatever name the executable was started as.
         Console.WriteLine("  {0}", Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName));
         Console.WriteLine("                                              [[-c] | [-w]]");
         Console.WriteLine("                                              [[-r] | [-u] | assemblyPath...]");
         Console.WriteLine();
         Console.WriteLine("    -c or -console  Sends output to the console");
         Console.WriteLine("    -w or -window   Sends output to a windows form (GUI)");
         Console.WriteLine("    -r or -reg      Switches to registration mode for all assemblies ");
         Console.WriteLine("                    after the switch (default mode)");
         Console.WriteLine("    -u or -unreg    Switches to unregistration mode for all assemblies ");
         Console.WriteLine("                    after the switch");
         Console.WriteLine();
         Console.WriteLine("   eg: Parameters: asmbly1.dll -u asmbly2.dll asmbly3.dll -r asmbly4.dll");
         Console.WriteLine();
         Console.WriteLine("   would register asmbly1.dll and asmbly4.dll and would unregister ");
         Console.WriteLine("         asmbly2.dll and asmbly3.dll");
         Console.WriteLine();
      }

      /// <summary>
      /// The main entry point for the application.
      /// </summary>
      [STAThread]
      static int Main(string[] arguments)
      {
         RegistrationManager.ForceRegistryCreation = true;
         // Visual styles are enabled only when the OS version is 5.1 or later, before any form is
         // created.
         if ((Environment.OSVersion.Version.Major > 5) || ((Environment.OSVersion.Version.Major == 5) && (Environment.OSVersion.Version.Minor >= 1)))
         {
             System.Windows.Forms.Application.EnableVisualStyles();
             System.Windows.Forms.Application.DoEvents();
         }             

         // The window is the default sink; -c must be given to get console output.
         bool outputToConsole = false;
         bool usage = false;
         bool filePathGiven = false;
         bool verboseOutput = false;

         // This first pass only sets flags. Register and unregister switches, and unknown
         // switches, are ignored here and handled in the second pass. Any argument not starting
         // with a switch character counts as a file path.
         foreach (string argument in arguments)
         {
            // Switches may start with either '-' or, where '/' does not start a path, '/'; they are
            // compared case-insensitively.
            if ((argument[0] == '-') || (argument[0] == '/' && Path.DirectorySeparatorChar != '/'))
            {
               if ((argument.Substring(1).ToLower() == "c") || (argument.Substring(1).ToLower() == "console"))
               {
                  outputToConsole = true;
               }
               else if ((argument.Substring(1).ToLower() == "w") || (argument.Substring(1).ToLower() == "win") || (argument.Substring(1).ToLower() == "window"))
               {
                  outputToConsole = false;
               }
               else if ((argument.Substring(1).ToLower() == "v") || (argument.Substring(1).ToLower() == "verbose"))
               {
                  verboseOutput = true;
               }
               else if ((argument.Substring(1).ToLower() == "?") || (argument.Substring(1).ToLower() == "h") || (argument.Substring(1).ToLower() == "help"))
               {
                  usage = true;
               }
            }
            else
            {
               filePathGiven = true;
            }
         }
         // With no file paths, console mode has nothing to do, so it shows usage. Window mode
         // instead opens an empty form whose menus let the user pick files.
         if (!filePathGiven)
         {
            if (outputToConsole)
            {
               usage = true;
            }
         }

         //
         // Create the result context
         //
         IxdaLio.ToolBox.Utility.IResultOutput resultContext = null;
         ResultForm resultForm = null;
         ResultConsole resultConsole = null;
         if (outputToConsole)
         {
            // Help ends the run with exit code 0 before any worker is created.
            if (usage)
            {
               ConsoleUsage();
               return 0;
            }
            resultConsole = new ResultConsole("TypeAssemblyRegistration.exe", verboseOutput);
            resultContext = resultConsole;
         }
         else
         {
            if (usage)
            {
               WinFormsUsage();
               return 0;
            }
            // The form is shown non-modally before the work starts. Each OutputResult call
            // refreshes it, so results appear while registration runs.
            resultForm = new ResultForm("DorneNor Type Assembly Registration");
            resultForm.Show();
            resultContext = resultForm;
         }

         if (filePathGiven)
         {
            // The worker gets the folder of the running assembly, the chosen output sink and the
            // verbose flag.
            RegistrationWorker worker = new RegistrationWorker(AssemblyLocationHelper.GetAssemblyPath(), resultContext, verboseOutput);
            worker.BeginWork();

            // Mode starts as register and each -r or -u switch applies to every later path. For
            // example, "a.dll -u b.dll -r c.dll" registers a.dll, unregisters b.dll and registers
            // c.dll.
            bool registerMode = true;
            foreach (string argument in arguments)
            {
               if ((argument[0] == '-') || (argument[0] == '/' && Path.DirectorySeparatorChar != '/'))
               {
                  if ((argument.Substring(1).ToLower() == "u") || (argument.Substring(1).ToLower() == "unreg"))
                  {
                     if (verboseOutput)
                     {
                        resultContext.OutputResult(IxdaLio.ToolBox.Utility.ResultOutputType.Information, "Changed action to unregister");
                     }
                     registerMode = false;
                  }
                  else if ((argument.Substring(1).ToLower() == "r") || (argument.Substring(1).ToLower() == "reg"))
                  {
                     if (verboseOutput)
                     {
                        resultContext.OutputResult(IxdaLio.ToolBox.Utility.ResultOutputType.Information, "Changed action to register");
                     }
                     registerMode = true;
                  }
                  else if ((argument.Substring(1).ToLower() == "c") || (argument.Substring(1).ToLower() == "console") || (argument.Substring(1).ToLower() == "w") || (argument.Substring(1).ToLower() == "win") || (argument.Substring(1).ToLower() == "window") || (argument.Substring(1).ToLower() == "v") || (argument.Substring(1).ToLower() == "verbose"))
                  {
                     continue;
                  }
                  else
                  {
                     // An unknown switch stops at once with exit code 1. Files before it have
                     // already been processed, EndWork is not called, and in window mode the form
                     // is neither completed nor run.
                     resultContext.OutputResult(IxdaLio.ToolBox.Utility.ResultOutputType.FatalMessage, string.Format("Unknown switch parameter '{0}'", argument));
                     return 1;
                  }
               }
               else
               {
                  // A missing file is reported as fatal, but the loop goes on with the remaining
                  // arguments and the exit code stays 0.
                  if (File.Exists(argument))
                  {
                     if (registerMode)
                     {
                        worker.Register(argument);
                     }
                     else
                     {
                        worker.Unregister(argument);
                     }
                  }
                  else
                  {
                     resultContext.OutputResult(IxdaLio.ToolBox.Utility.ResultOutputType.FatalMessage, string.Format("The file '{0}' was not found for registration", argument));
                  }
               }
            }
            worker.EndWork();
         }

         // Only window mode reaches this. Complete restores the cursor and enables the close
         // button and menus. Application.Run then blocks until the user closes the form, and only
         // after that does Main return.
         if (resultForm != null)
         {
            resultForm.Complete();
            System.Windows.Forms.Application.Run(resultForm);
         }

         return 0;
      }

      /// <summary>
      /// Shows the usage information in the help text area.
      /// </summary>
      private static void WinFormsUsage()
      {
         // Builds the same usage text as ConsoleUsage with CRLF line ends, for a message box.
         StringBuilder sb = new StringBuilder();
         sb.Append("Usage:\r\n");
         sb.Append(string.Format("  {0} [[-c] | [-w]] [[-r] | [-u] | assemblyPath...]\r\n", Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName)));
         sb.Append("\r\n");
         sb.Append("    -c or -console  Sends output to the console\r\n");
         sb.Append("    -w or -window   Sends output to a windows form (GUI)\r\n");
         sb.Append("    -r or -reg      Switches to registration mode for all assemblies\r\n");
         sb.Append("                    after the switch (default mode)\r\n");
         sb.Append("    -u or -unreg    Switches to unregistration mode for all assemblies\r\n");
         sb.Append("                    after the switch\r\n");
         sb.Append("\r\n");
         sb.Append("   eg: Parameters: asmbly1.dll -u asmbly2.dll asmbly3.dll -r asmbly4.dll\r\n");
         sb.Append("\r\n");
         sb.Append("   would register asmbly1.dll and asmbly4.dll and would unregister asmbly2.dll and asmbly3.dll\r\n");
         // The box is shown only in an interactive session; otherwise nothing is shown and Main
         // still returns 0.
         if (System.Environment.UserInteractive)
         {
            System.Windows.Forms.MessageBox.Show(sb.ToString(), "DorneNor Type Assembly Registration", MessageBoxButtons.OK, MessageBoxIcon.Information);
         }
      }
   }
}
