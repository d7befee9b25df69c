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
        [Fact]
        public void AssemblyLoaderFindsAssemblyInPushedLocation()
        {
            string folder = Path.Combine(Path.GetTempPath(), "loader-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string name = "PushedSample" + Guid.NewGuid().ToString("N");
            AssemblyBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Save, folder);
            builder.DefineDynamicModule(name, name + ".dll").DefineType("Sample", TypeAttributes.Public).CreateType();
            builder.Save(name + ".dll");

            AssemblyLoader.PushLocations(new StringCollection { folder });
            try
            {
                Assembly loaded = AssemblyLoader.Load(name);
                Assert.Equal(Path.Combine(folder, name + ".dll"), loaded.Location);
                Assert.NotNull(loaded.GetType("Sample"));
            }
            finally
            {
                AssemblyLoader.PopLocations();
            }
        }

        [Fact]
        public void AssemblyLoaderLoadsANameWithADomainSegment()
        {
            string folder = Path.Combine(Path.GetTempPath(), "loader-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string name = "Pushed.Domain" + Guid.NewGuid().ToString("N");
            AssemblyBuilder builder = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Save, folder);
            builder.DefineDynamicModule(name, name + ".dll").DefineType("Sample", TypeAttributes.Public).CreateType();
            builder.Save(name + ".dll");

            AssemblyLoader.PushLocations(new StringCollection { folder });
            try
            {
                Assert.Equal(name, AssemblyLoader.Load(name).GetName().Name);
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
            Assert.Equal(2, tree.Count);
        }

        enum NoDefault { First, Second }

        [Fact]
        public void MissingEnumDefaultThrowsWithResourceMessage()
        {
            Exception error = Assert.Throws<Exception>(() => DefaultValueHandler.GetValue(typeof(NoDefault), true));
            Assert.Equal("The enumeration has no default value.", error.Message);
        }
    }
}
