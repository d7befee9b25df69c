/*
 * Exercises three assembly utilities. The first loads a freshly emitted assembly from a pushed
 * search folder. The second builds the dependency tree of the registrar assembly under the
 * template filter. The third checks the error a default-value lookup raises for an enum that
 * carries no attributes.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using IxdaLio.Registrar;
using IxdaLio.Utility;
using Xunit;

namespace ScientificComputing.Tests.Base
{
    public class UtilityJobTests
    {
        // A name with a segment that starts with "Dom" (Domain) is loaded under its own name.
        [Theory]
        [InlineData("PushedSample")]
        [InlineData("Pushed.DomainSample")]
        public void AssemblyLoaderFindsAssemblyInPushedLocation(string prefix)
        {
            string folder = Path.Combine(Path.GetTempPath(), "loader-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The GUID suffix keeps the assembly name unique, so no assembly loaded earlier under
            // the same name can satisfy the load.
            string name = prefix + Guid.NewGuid().ToString("N");
            // With Save access and a directory, the emitted dll is written only into the temporary
            // folder, outside the test's own probing path.
            AssemblyBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Save, folder);
            builder.DefineDynamicModule(name, name + ".dll").DefineType("Sample", TypeAttributes.Public).CreateType();
            builder.Save(name + ".dll");

            // Push and Pop are paired through try/finally so the pushed folder does not stay in
            // the search list for later tests.
            AssemblyLoader.PushLocations(new StringCollection { folder });
            try
            {
                Assembly loaded = AssemblyLoader.Load(name);
                // The location proves the file was found in the pushed folder and not elsewhere.
                Assert.Equal(Path.Combine(folder, name + ".dll"), loaded.Location);
                Assert.NotNull(loaded.GetType("Sample"));
            }
            finally
            {
                AssemblyLoader.PopLocations();
            }
        }

        [Fact]
        public void DependencyTreeListsOwnFolderReferences()
        {
            Assembly registrar = typeof(RegistrationManager).Assembly;
            StringCollection tree = AssemblyDependencyTree.AppendSimpleDependencyTree(registrar, new StringCollection(),
                new AssemblyFilter(AssemblyDependencyTree.TemplateAssemblyFilter), false);

            Assert.True(tree.Contains(AssemblyLocationHelper.GetAssemblyLocation(registrar)));
            Assert.True(tree.Contains(AssemblyLocationHelper.GetAssemblyLocation(typeof(AssemblyLoader).Assembly)));
            // A count of exactly two means no location beyond these two made it into the tree.
            Assert.Equal(2, tree.Count);
        }

        enum NoDefault { First, Second }

        [Fact]
        public void MissingEnumDefaultThrowsWithResourceMessage()
        {
            // Assert.Throws requires the exact type Exception, so a derived exception type would
            // fail this check.
            Exception error = Assert.Throws<Exception>(() => DefaultValueHandler.GetValue(typeof(NoDefault), true));
            Assert.Equal("The enumeration has no default value.", error.Message);
        }
    }
}
