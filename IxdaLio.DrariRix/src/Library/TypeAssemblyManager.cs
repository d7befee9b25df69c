/*
 * Registry component that keeps ElementTypeAssembly entries keyed by assembly name and persists
 * them as TypeAssembly child elements of an XML node. LoadFromNode clears the dictionary and
 * rebuilds it from the node's children, while SaveToNode wipes the node and writes one element per
 * entry, so the pair round-trips the same set. GetCustomElementTypes and GetTemplateInstanceTypes
 * merge contributions from every stored assembly into a fresh collection. DirtyNotification is
 * raised only through RaiseDirtyNotificationEvent, and the dictionary is created with a reference
 * to this manager.
 */
using System;
using System.ComponentModel;
using System.Xml;
using IxdaLio.DrariRix;
using IxdaLio.Registrar;
using ToolBox2 = IxdaLio.ToolBox;

namespace IxdaLio.DrariRix.Library
{
	[Description("Type Assembly Manager class.")]
	public class TypeAssemblyManager : IRegistryComponent
	{
		[Description("The DirtyNotification event for the component.")]
		public event EventHandler DirtyNotification;
		[Description("The registration manager that owns this registry component.")]
		private RegistrationManager owner;
		[Description("The registry folder for the registry component.")]
		private string registryFolder;
		[Description("The type assemblies in the system.")]
		private ElementTypeAssemblyDictionary typeAssemblies;

		[Description("Constructor.")]
		public TypeAssemblyManager()
		{
			typeAssemblies = new ElementTypeAssemblyDictionary(this);
		}

		[Description("Gets the custom element types for the entire system.")]
		public CustomElementTypeCollection GetCustomElementTypes()
		{
			CustomElementTypeCollection types = new CustomElementTypeCollection();
			// Every assembly appends into the same collection, so the result is the union of all
			// entries; an empty dictionary yields an empty collection.
			foreach (System.Collections.DictionaryEntry entry in typeAssemblies)
			{
				// The as-cast skips any value that is not an ElementTypeAssembly instead of
				// throwing.
				ElementTypeAssembly asm = entry.Value as ElementTypeAssembly;
				if (asm != null)
				{
					asm.AddCustomElementTypes(types);
				}
			}
			return types;
		}

		[Description("Gets the template instance types for the entire system.")]
		public TemplateInstanceTypeCollection GetTemplateInstanceTypes()
		{
			TemplateInstanceTypeCollection types = new TemplateInstanceTypeCollection();
			foreach (System.Collections.DictionaryEntry entry in typeAssemblies)
			{
				ElementTypeAssembly asm = entry.Value as ElementTypeAssembly;
				if (asm != null)
				{
					asm.AddTemplateInstanceTypes(types);
				}
			}
			return types;
		}

		[Description("Loads the registry component from the given XML node.")]
		public void LoadFromNode(System.Xml.XmlNode node)
		{
			// Clearing first makes loading replace the previous contents rather than merge into
			// them.
			typeAssemblies.Clear();

			foreach (XmlNode childNode in node.ChildNodes)
			{
				// Child elements with any other name are ignored.
				if (childNode.Name == "TypeAssembly")
				{
					ElementTypeAssembly typeAssembly = new ElementTypeAssembly();
					typeAssembly.LoadFromNode(childNode);
					// The key is read from AssemblyName after LoadFromNode, so the XML must supply
					// it before the entry is added.
					typeAssemblies.Add(typeAssembly.AssemblyName, typeAssembly);
				}
			}
		}

		[Description("Internal handling for the DirtyNotification event.")]
		protected virtual void OnDirtyNotification(System.EventArgs e)
		{
			if (DirtyNotification != null)
				DirtyNotification(this, e);
		}

		[Description("Raises the DirtyNotification event for the component.")]
		public void RaiseDirtyNotificationEvent()
		{
			OnDirtyNotification(EventArgs.Empty);
		}

		[Description("Saves the registry component to the given XML node.")]
		public void SaveToNode(System.Xml.XmlNode node)
		{
			// RemoveAll drops the node's existing children and attributes, so saving overwrites
			// rather than appends.
			node.RemoveAll();
			foreach (System.Collections.DictionaryEntry entry in typeAssemblies)
			{
				// Elements are created through OwnerDocument, so the node passed in must belong to
				// a document.
				XmlNode typeAssemblyNode = node.OwnerDocument.CreateElement("TypeAssembly");
				ElementTypeAssembly asm = entry.Value as ElementTypeAssembly;
				asm.SaveToNode(typeAssemblyNode);
				node.AppendChild(typeAssemblyNode);
			}
		}

		[Description("The name for this registry component.")]
		public string Name
		{
			// Constant name, identical for every instance of this component.
			get { return "TypeAssemblyManager"; }
		}

		[Description("The RegistrationManager owner for this registry component.")]
		public RegistrationManager Owner
		{
			get { return owner; }
			set { owner = value; }
		}

		[Description("The registry folder for the registry component.")]
		public string RegistryFolder
		{
			get { return registryFolder; }
			set { registryFolder = value; }
		}

		[Description("The ElementTypeAssemblyDictionary for this type manager.")]
		public ElementTypeAssemblyDictionary TypeAssemblies
		{
			get { return typeAssemblies; }
		}
	}
}
