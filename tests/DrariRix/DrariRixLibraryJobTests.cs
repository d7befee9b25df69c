/*
 * Job tests for the element library. A library database is saved, reopened, exported, and imported
 * both into itself and into a new database. A type assembly built from this test assembly is
 * registered in a folder's Registry.xml and read back with its element types.
 */
using System;
using System.IO;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.Registrar;
using Xunit;

namespace ScientificComputing.Tests.DrxLib
{
    /// <summary>An element type of this test assembly, as an element library declares one.</summary>
    [CustomElementType("Test box")]
    public class TestBoxElement : ElementRectangle
    {
    }

    /// <summary>
    /// Each test makes its own temporary folder, so the tests share no files with each other or
    /// with other runs.
    /// </summary>
    public class DrariRixLibraryJobTests
    {
        private static string TempFolder()
        {
            // The GUID in the folder name keeps each call's folder unique.
            string folder = Path.Combine(Path.GetTempPath(), "drx-lib-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void LibraryDatabaseSavesOpensExportsAndImports()
        {
            string folder = TempFolder();
            string databaseFile = Path.Combine(folder, "Test.library");
            string exportFile = Path.Combine(folder, "Test.libexport");

            LibraryDatabase database = new LibraryDatabase(databaseFile);
            Library library = new Library();
            library.Name = "Shapes";
            database.AddLibrary(library);
            Template template = new Template();
            template.Name = "Box";
            database.AddTemplate(template);
            // The library holds only the template's ObjectId; the template itself is added to the
            // database separately.
            library.Templates.Add(template.ObjectId);
            database.Close();

            database = new LibraryDatabase(databaseFile, false);
            Library opened = database.GetLibrary("Shapes");
            Assert.NotNull(opened);
            // The reopened library must still link the same ObjectId, so the id survives a save
            // and reopen.
            Assert.True(opened.Templates.Contains(template.ObjectId));
            Assert.True(database.ExportLibrary(opened, exportFile, false));
            // Imported, without dialogs, into the database that holds its templates already, the
            // library keeps them.
            Assert.True(database.ImportLibrary(exportFile, false));
            Assert.Equal("Box", database.GetTemplate(template.ObjectId).Name);
            Assert.True(database.GetLibrary("Shapes").Templates.Contains(template.ObjectId));
            database.Close();

            LibraryDatabase target = new LibraryDatabase(Path.Combine(folder, "Target.library"));
            // The target database starts without the template, so the import has to bring the
            // template along with the library.
            Assert.True(target.ImportLibrary(exportFile, false));
            Library imported = target.GetLibrary("Shapes");
            Assert.NotNull(imported);
            // Exactly one template is linked, so the import added no duplicate and dropped
            // nothing.
            Assert.Equal(1, imported.Templates.Count);
            Assert.Equal("Box", target.GetTemplate(template.ObjectId).Name);
            target.Close();
        }

        [Fact]
        public void TypeAssemblyManagerRegistersElementTypesAndReloadsThem()
        {
            string folder = TempFolder();
            ElementTypeAssembly typeAssembly = new ElementTypeAssembly();
            // Loading this test assembly picks up TestBoxElement, which is declared with a
            // CustomElementType attribute.
            typeAssembly.LoadFromAssembly(typeof(TestBoxElement).Assembly, null);
            TypeAssemblyManager manager = new TypeAssemblyManager();
            manager.TypeAssemblies.Add(typeAssembly.AssemblyName, typeAssembly);
            // An existing (empty) Registry.xml is written to without forcing its creation, a
            // static switch other tests set too.
            File.WriteAllText(Path.Combine(folder, "Registry.xml"), "<Registry Version=\"1.0.0.0\" />");
            RegistrationManager.AddRegistryComponent(folder, manager);

            // Another spelling of the folder is not cached, so Registry.xml is read again.
            RegistryComponentDictionary reread = RegistrationManager.GetRegistryComponents(folder + Path.DirectorySeparatorChar);
            // The manager is looked up by the key "TypeAssemblyManager"; a different key or type
            // gives null and fails the next assertion.
            TypeAssemblyManager reloaded = reread["TypeAssemblyManager"] as TypeAssemblyManager;
            Assert.NotNull(reloaded);
            Assert.True(reloaded.TypeAssemblies.Contains(typeAssembly.AssemblyName));
            // The reloaded manager must list the test element by its type name, not only hold the
            // assembly entry.
            Assert.Contains(typeof(TestBoxElement).Name, TypeNames(reloaded));
        }

        /// <summary>
        /// Collects the TypeName of every custom element type of the manager into a string array
        /// for Assert.Contains.
        /// </summary>
        private static string[] TypeNames(TypeAssemblyManager manager)
        {
            System.Collections.ArrayList names = new System.Collections.ArrayList();
            foreach (CustomElementType type in manager.GetCustomElementTypes())
                names.Add(type.TypeName);
            return (string[])names.ToArray(typeof(string));
        }
    }
}
