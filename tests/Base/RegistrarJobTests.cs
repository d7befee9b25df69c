/*
 * Round-trips a registry component through a temporary folder's Registry.xml. The test component
 * writes its Value as an XML attribute and reads it back. The test then checks that a fresh read
 * by the registration manager restores that value.
 */
using System;
using System.IO;
using System.Xml;
using IxdaLio.Registrar;
using Xunit;

namespace ScientificComputing.Tests.Base
{
    public class TestRegistryComponent : IRegistryComponent
    {
        public string Value = "";
        public event EventHandler DirtyNotification;
        /// <summary>
        /// LoadFromNode expects the Value attribute that SaveToNode writes; on a node without it,
        /// the indexer yields null and reading Value throws.
        /// </summary>
        public void LoadFromNode(XmlNode node) { Value = node.Attributes["Value"].Value; }
        public void SaveToNode(XmlNode node)
        {
            XmlAttribute attribute = node.OwnerDocument.CreateAttribute("Value");
            attribute.Value = Value;
            node.Attributes.Append(attribute);
        }
        /// <summary>
        /// This name is the key under which the reread dictionary hands the component back.
        /// </summary>
        public string Name { get { return "TestComponent"; } }
        public RegistrationManager Owner { get; set; }
        public string RegistryFolder { get; set; }
    }

    /// <summary>
    /// xUnit does not run tests of one collection in parallel, which matters because the registry
    /// switches used here are static.
    /// </summary>
    [Collection("Registry")]
    public class RegistrarJobTests
    {
        [Fact]
        public void ComponentAddedToFolderIsSavedAndReadBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), "registrar-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The switch is static, so it is reset in finally; otherwise it would stay on for
            // other tests even if the add throws.
            RegistrationManager.ForceRegistryCreation = true;
            try
            {
                RegistrationManager.AddRegistryComponent(folder, new TestRegistryComponent { Value = "kept" });
            }
            finally
            {
                RegistrationManager.ForceRegistryCreation = false;
            }
            // The file's presence shows the add wrote to disk, which the reread below depends on.
            Assert.True(File.Exists(Path.Combine(folder, "Registry.xml")));

            // The same folder under another spelling is not cached yet, so its Registry.xml is read anew.
            RegistryComponentDictionary reread = RegistrationManager.GetRegistryComponents(folder + Path.DirectorySeparatorChar);
            TestRegistryComponent component = reread["TestComponent"] as TestRegistryComponent;
            Assert.NotNull(component);
            Assert.Equal("kept", component.Value);
        }
    }
}
