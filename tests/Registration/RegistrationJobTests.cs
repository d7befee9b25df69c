/*
 * These tests cover registering element-type assemblies into a folder's Registry.xml, both through
 * the command-line entry point and directly through RegistrationWorker, and they also cover the
 * ResultForm that shows the results. RunMain calls the private EntryPoint.Main by reflection while
 * Console.Out is redirected, so a test can search the printed text and check the exit code. The
 * worker tests call BeginWork, then Register or Unregister, then EndWork, and read Registry.xml
 * back through RegisteredAssemblies. RegistrationManager.ForceRegistryCreation is static, so each
 * path that sets it clears it again in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using System.Xml;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using RegistrationWorker = IxdaLio.TypeAssemblyRegistration.RegistrationWorker;
using IxdaLio.Registrar;
using IxdaLio.ToolBox.Utility;
using IxdaLio.TypeAssemblyRegistration;
using Xunit;

namespace ScientificComputing.Tests.Registration
{
    // The element type the tests register: this test assembly stands for an element library.
    [CustomElementType("Registration Test Shape")]
    public class RegistrationTestShape : Shape
    {
    }

    /// <summary>
    /// Records each result as "type: message" so tests can search the lines; Indent and Unindent do
    /// nothing, so nesting is not recorded.
    /// </summary>
    public class CollectedOutput : IResultOutput
    {
        public List<string> Lines = new List<string>();
        public void OutputResult(ResultOutputType resultType, string message) { Lines.Add(resultType + ": " + message); }
        public void Indent() { }
        public void Unindent() { }
    }

    /// <summary>
    /// Classes in the same named xUnit collection never run in parallel with each other.
    /// </summary>
    [Collection("Registry")]
    public class RegistrationJobTests
    {
        /// <summary>
        /// CodeBase is a file URI, and Uri.LocalPath turns it into a plain path for Register,
        /// Unregister and the command line.
        /// </summary>
        static readonly string TestAssembly = new Uri(typeof(RegistrationTestShape).Assembly.CodeBase).LocalPath;

        /// <summary>
        /// Returns Main's exit code and hands back everything Main wrote to the console.
        /// </summary>
        static int RunMain(out string output, params string[] arguments)
        {
            StringWriter writer = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(writer);
            try
            {
                MethodInfo main = typeof(EntryPoint).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
                // The string array is wrapped in an object array so Invoke passes it as Main's
                // single parameter and does not spread it as separate arguments.
                return (int)main.Invoke(null, new object[] { arguments });
            }
            finally
            {
                // The restore runs even when Main throws, so a failing test does not leave the
                // console redirected or the static flag set for later tests.
                Console.SetOut(console);
                RegistrationManager.ForceRegistryCreation = false;
                output = writer.ToString();
            }
        }

        /// <summary>
        /// Returns the Name attribute of every TypeAssembly element at any depth, in document
        /// order; an empty array means nothing is registered.
        /// </summary>
        static string[] RegisteredAssemblies(string folder)
        {
            XmlDocument document = new XmlDocument();
            document.Load(Path.Combine(folder, "Registry.xml"));
            return document.SelectNodes("//TypeAssembly").Cast<XmlNode>().Select(n => n.Attributes["Name"].Value).ToArray();
        }

        [Fact]
        public void ConsoleWithoutFileOrWithHelpShowsUsage()
        {
            string output;
            // "-c" without a file, and "-c -h", both print usage and return 0.
            Assert.Equal(0, RunMain(out output, "-c"));
            Assert.Contains("Usage:", output);
            Assert.Equal(0, RunMain(out output, "-c", "-h"));
            Assert.Contains("-u or -unreg", output);
        }

        [Fact]
        public void RegisterKeepsAndUnregisterRemovesTheAssembly()
        {
            // A fresh, uniquely named temp folder means no Registry.xml exists before the first
            // run.
            string folder = Path.Combine(Path.GetTempPath(), "registration-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            RegistrationManager.ForceRegistryCreation = true;
            try
            {
                CollectedOutput output = new CollectedOutput();
                RegistrationWorker worker = new RegistrationWorker(folder, output, false);
                worker.BeginWork();
                worker.Register(TestAssembly);
                worker.EndWork();
                // Only the prefix and the suffix are checked, so the number of element types found
                // in this assembly is not pinned.
                Assert.Contains(output.Lines, l => l.Contains("Register: ScientificComputing.Tests.dll, 0 instance types and ") && l.EndsWith(" element types registered"));
                Assert.Contains("ScientificComputing.Tests", RegisteredAssemblies(folder));

                // A second run reads Registry.xml anew (the folder under another spelling) and finds the entry.
                string again = folder + Path.DirectorySeparatorChar;
                // The trailing separator gives the same folder a different spelling; the "as" cast
                // yields null if the component is not a TypeAssemblyManager, and the next line
                // would then throw.
                TypeAssemblyManager manager = RegistrationManager.GetRegistryComponents(again)["TypeAssemblyManager"] as TypeAssemblyManager;
                Assert.True(manager.TypeAssemblies.Contains("ScientificComputing.Tests"));
                worker = new RegistrationWorker(again, output, false);
                worker.BeginWork();
                // The second worker is built on the re-spelled path, and after Unregister no
                // TypeAssembly element remains in the file.
                worker.Unregister(TestAssembly);
                worker.EndWork();
                Assert.Empty(RegisteredAssemblies(folder));
            }
            finally
            {
                RegistrationManager.ForceRegistryCreation = false;
            }
        }

        [Fact]
        public void LibraryFromAnotherFolderIsCopiedWithItsReferenceBesideIt()
        {
            // Two assemblies are built at run time in a temp folder: Dep holds one empty public
            // type, and Lib holds a Shape subclass marked as the "Pump" element type. Pump has a
            // field of Dep's type, so Lib references Dep. Registering Lib from outside the program
            // folder must leave Dep in the program folder.
            string folder = Path.Combine(Path.GetTempPath(), "library-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // A new id per run keeps the dynamic assembly names and file names from clashing with
            // those of earlier runs or of other assemblies loaded in the same AppDomain.
            string id = Guid.NewGuid().ToString("N");
            // With Save access the assembly is only written to the folder and cannot be run in
            // memory.
            AssemblyBuilder dependency = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("Dep" + id), AssemblyBuilderAccess.Save, folder);
            Type dependencyType = dependency.DefineDynamicModule("Dep" + id, "Dep" + id + ".dll").DefineType("Dep", TypeAttributes.Public).CreateType();
            dependency.Save("Dep" + id + ".dll");
            AssemblyBuilder library = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName("Lib" + id), AssemblyBuilderAccess.Save, folder);
            TypeBuilder pump = library.DefineDynamicModule("Lib" + id, "Lib" + id + ".dll").DefineType("Pump", TypeAttributes.Public, typeof(Shape));
            pump.SetCustomAttribute(new CustomAttributeBuilder(typeof(CustomElementTypeAttribute).GetConstructor(new[] { typeof(string) }), new object[] { "Pump" }));
            // This field is what puts a reference to Dep into Lib's metadata.
            pump.DefineField("dependency", dependencyType, FieldAttributes.Public);
            pump.DefineDefaultConstructor(MethodAttributes.Public);
            pump.CreateType();
            library.Save("Lib" + id + ".dll");

            // The program folder is the directory of the assembly that holds EntryPoint; the test
            // expects the copy of Dep to land there.
            string programFolder = Path.GetDirectoryName(new Uri(typeof(EntryPoint).Assembly.CodeBase).LocalPath);
            RegistrationManager.ForceRegistryCreation = true;
            try
            {
                CollectedOutput output = new CollectedOutput();
                RegistrationWorker worker = new RegistrationWorker(folder, output, false);
                worker.BeginWork();
                worker.Register(Path.Combine(folder, "Lib" + id + ".dll"));
                worker.EndWork();
                // Exactly one element type is expected, namely Pump, and no instance types.
                Assert.Contains(output.Lines, l => l.EndsWith("Register: Lib" + id + ".dll, 0 instance types and 1 element types registered"));
                Assert.True(File.Exists(Path.Combine(programFolder, "Dep" + id + ".dll")));
            }
            finally
            {
                RegistrationManager.ForceRegistryCreation = false;
                // The copies in the program folder are deleted so that later runs do not pile up
                // files there.
                File.Delete(Path.Combine(programFolder, "Lib" + id + ".dll"));
                File.Delete(Path.Combine(programFolder, "Dep" + id + ".dll"));
            }
        }

        [Fact]
        public void MissingFileIsFatalButOthersRunAndUnknownSwitchStops()
        {
            string output;
            // The missing file is reported as FATAL, yet the run still registers the test assembly
            // and returns 0; "-v" adds the per-type lines such as the one for
            // RegistrationTestShape.
            Assert.Equal(0, RunMain(out output, "-c", "-v", "no-such-library.dll", TestAssembly));
            Assert.Contains("FATAL: The file 'no-such-library.dll' was not found for registration", output);
            Assert.Contains("INFO: Registration started", output);
            Assert.Contains("Found CustomElementType Element type: RegistrationTestShape", output);

            // An unknown switch stops the run with exit code 1.
            Assert.Equal(1, RunMain(out output, "-c", "-x", TestAssembly));
            Assert.Contains("FATAL: Unknown switch parameter '-x'", output);
        }

        [Fact]
        public void ResultFormShowsResultsAndEnablesCommandsWhenComplete()
        {
            // Indent makes the next result a child of the previous one, and the first command of
            // the first menu stays disabled until Complete is called.
            ResultForm form = new ResultForm("Registration");
            form.Show();
            form.OutputResult(ResultOutputType.Information, "first");
            form.Indent();
            form.OutputResult(ResultOutputType.Success, "nested");
            MenuItem register = form.Menu.MenuItems[0].MenuItems[0];
            Assert.False(register.Enabled);
            form.Complete();
            // The tree is fetched before Close, and its nodes are checked afterwards.
            TreeView tree = form.Controls.OfType<TreeView>().Single();
            form.Close();
            Assert.Equal("nested", tree.Nodes[0].Nodes[0].Text);
            Assert.True(register.Enabled);
        }
    }
}
