/*
 * Describes one assembly's custom element types and template instance types, filled either by
 * scanning a loaded assembly with reflection or by reading an XML node, and written back to XML.
 * LoadFromAssembly reads assembly metadata and sorts each qualifying Element subclass into one or
 * both dictionaries keyed by type name. LoadFromNode and SaveToNode mirror each other, using a
 * Name/FriendlyName/Version attribute set plus InstanceTypes and ElementTypes child lists. The Add
 * methods copy the current dictionary values into caller-supplied collections.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;
using System.Xml;

using IxdaLio.DrariRix;

using IxdaLio.ToolBox;
using IxdaLio.ToolBox.Utility;

namespace IxdaLio.DrariRix.Library
{
	///<summary>
	///Element Type Assembly class.
	///</summary>
	[Description("Element Type Assembly class.")]
	public class ElementTypeAssembly
	{
		/// <summary>
		/// These placeholder values stay in place until LoadFromAssembly or LoadFromNode assigns
		/// real ones.
		/// </summary>
		[Description("The assembly name for the type assembly.")]
		private string                       assemblyName    = "unknown";

		[Description("The assembly version.")]
		private string                       assemblyVersion = "0.0.0.0";

		[Description("The friendly name for the type assembly.")]
		private string                       friendlyName    = "unknown";

		/// <summary>
		/// Keyed by each type's TypeName; created in the constructor, so it is not null after
		/// construction.
		/// </summary>
		[Description("The dictionary of element types in this assembly.")]
		private CustomElementTypeDictionary  elementTypes    = null;

		[Description("The dictionary of instance types in this assembly.")]
		private TemplateInstanceTypeDictionary instanceTypes    = null;

		[Description("The type assembly manager that owns this type assembly.")]
		private TypeAssemblyManager       owner           = null;

		///<summary>
		///Constructor.
		///</summary>
		[Description("Constructor.")]
		public ElementTypeAssembly()
		{
			// Both dictionaries receive this instance as their constructor argument.
			instanceTypes = new TemplateInstanceTypeDictionary(this);
			elementTypes = new CustomElementTypeDictionary(this);
		}

		///<summary>
		///Adds the element types in this assembly to the collection.
		///</summary>
		[Description("Adds the element types in this assembly to the collection.")]
		public void AddCustomElementTypes(CustomElementTypeCollection elementTypes)
		{
			// The parameter shadows the field, so this.elementTypes is needed to iterate the
			// dictionary; the cast uses as, so a value of another type would be passed on as null.
			foreach(DictionaryEntry entry in this.elementTypes)
			{
                elementTypes.Add(entry.Value as CustomElementType);
			}
		}

		///<summary>
		///Adds the instance types in this assembly to the collection.
		///</summary>
		[Description("Adds the instance types in this assembly to the collection.")]
		public void AddTemplateInstanceTypes(TemplateInstanceTypeCollection instanceTypes)
		{
			foreach(DictionaryEntry entry in this.instanceTypes)
			{
				instanceTypes.Add(entry.Value as TemplateInstanceType);
			}
		}

		///<summary>
		///The assembly name for the type assembly.
		///</summary>
		[Description("The assembly name for the type assembly.")]
		public string AssemblyName
		{
			get
			{
				return assemblyName;
			}
		}

		///<summary>
		///The assembly version.
		///</summary>
		[Description("The assembly version.")]
		public string AssemblyVersion
		{
			get
			{
				return assemblyVersion;
			}
		}

		///<summary>
		///The dictionary of element types in this assembly.
		///</summary>
		[Description("The dictionary of element types in this assembly.")]
		public CustomElementTypeDictionary ElementTypes
		{
			get
			{
				return elementTypes;
			}
		}

        ///<summary>
        ///The friendly name for the type assembly.
        ///</summary>
        [Description("The friendly name for the type assembly.")]
        public string FriendlyName
		{
			get
			{
				return friendlyName;
			}
		}

		///<summary>
		///Gets the assembly title for the given assembly.
		///</summary>
		[Description("Gets the assembly title for the given assembly.")]
		private static string GetAssemblyTitle(Assembly assembly)
		{
			// Only the first title attribute is used; with none, the simple assembly name is
			// returned, so an assembly named X with no title yields the friendly name X.
			object[] attributes = assembly.GetCustomAttributes(typeof(AssemblyTitleAttribute), false);
			if(attributes.Length == 0)
            {
				return assembly.GetName().Name;
            }
			return((AssemblyTitleAttribute)attributes[0]).Title;
		}

		///<summary>
		///Gets the 'IsElementType' flag from the custom attributes.
		///</summary>
		[Description("Gets the 'IsElementType' flag from the custom attributes.")]
		private static bool IsCustomElementType(Type type)
		{
			// Passing false means an attribute on a base class is not seen, so a subclass of a
			// marked type must carry the attribute itself; an attribute present with the flag
			// false also yields false.
			object[] attributes = type.GetCustomAttributes(typeof(CustomElementTypeAttribute), false);
			if(attributes.Length == 0)
				return false;
			else
			{
				CustomElementTypeAttribute typeAttribute = (CustomElementTypeAttribute)attributes[0];
				return typeAttribute.IsElementType;
			}
		}

		///<summary>
		///Gets the 'IsInstanceType' flag from the custom attributes.
		///</summary>
		[Description("Gets the 'IsInstanceType' flag from the custom attributes.")]
		private static bool IsTemplateInstanceType(Type type)
		{
			object[] attributes = type.GetCustomAttributes(typeof(TemplateInstanceTypeAttribute), false);
			if(attributes.Length == 0)
				return false;
			else
			{
				TemplateInstanceTypeAttribute typeAttribute = (TemplateInstanceTypeAttribute)attributes[0];
				return typeAttribute.IsInstanceType;
			}
		}

		///<summary>
		///Loads all the element types.
		///</summary>
		[Description("Loads all the element types.")]
		private void LoadElementTypes(XmlNode parentNode)
		{
			// Clearing first makes the XML list replace, not merge with, earlier entries.
			elementTypes.Clear();

			foreach(XmlNode node in parentNode.ChildNodes)
			{
				if(node.Name == "ElementType")
				{
					CustomElementType elementType = new CustomElementType();
					elementType.LoadFromNode(node);
					// The key comes from the TypeName that LoadFromNode read from the child node.
					elementTypes.Add(elementType.TypeName, elementType);
				}
			}
		}

		///<summary>
		///Loads the type assembly from an assembly object.
		///</summary>
		[Description("Loads the type assembly from an assembly object.")]
		public void LoadFromAssembly(Assembly assembly, IResultOutput resultOutput)
		{
			//
			// Load the assembly data
			//
			AssemblyName _assemblyName = assembly.GetName();
			// The metadata is assigned before GetTypes is attempted, so it stays updated even when
			// type loading fails below.
			this.assemblyName = _assemblyName.Name;
			this.friendlyName = GetAssemblyTitle(assembly);
			this.assemblyVersion = _assemblyName.Version.ToString();

			Type[] types = null;
			try
			{
				// GetTypes can throw when some types in the assembly cannot be loaded.
				types = assembly.GetTypes();
			}
			catch
			{
				// Any failure ends the load with no message to resultOutput and leaves both
				// dictionaries as they were.
				return;
			}

			// Neither dictionary is cleared here, so entries from earlier loads under other type
			// names remain.
			foreach(Type type in types)
			{
				//
				// Handle Element Template Types
				//
				if(type.IsSubclassOf(typeof(Element)))
				{
					// IsSubclassOf is false for Element itself and for types not derived from it.
					if(IsTemplateInstanceType(type))
					{
						// Type.EmptyTypes matches only a public parameterless instance
						// constructor; types without one are reported as warnings and skipped.
						if(type.GetConstructor(Type.EmptyTypes) != null)
						{
							if (resultOutput != null)
								resultOutput.OutputResult(ResultOutputType.Information, string.Format("Found TemplateInstanceType Element type: {0}", type.Name));

							TemplateInstanceType templateType = new TemplateInstanceType();
							templateType.LoadFromType(type);

							// Removing before Add replaces an existing entry of the same TypeName,
							// so the later type in the GetTypes order wins.
							if(instanceTypes.Contains(templateType.TypeName))
							{
								instanceTypes.Remove(templateType.TypeName);
							}
							instanceTypes.Add(templateType.TypeName, templateType);
						}
						else
						{
							if (resultOutput != null)
								resultOutput.OutputResult(ResultOutputType.Warning, string.Format("Found TemplateInstanceType Element type: {0}, but there are no default constructors", type.Name));
						}
					}
				}

				//
				// Handle Custom Element Types
				//
				if(type.IsSubclassOf(typeof(Element)))
				{
					// This test runs independently of the one above, so a type carrying both
					// attributes is added to both dictionaries.
					if(IsCustomElementType(type))
					{
						if(type.GetConstructor(Type.EmptyTypes) != null)
						{
							if (resultOutput != null)
								resultOutput.OutputResult(ResultOutputType.Information, string.Format("Found CustomElementType Element type: {0}", type.Name));

							CustomElementType elementType = new CustomElementType();
							elementType.LoadFromType(type);

							if(elementTypes.Contains(elementType.TypeName))
							{
								elementTypes.Remove(elementType.TypeName);
							}
							elementTypes.Add(elementType.TypeName, elementType);
						}
						else
						{
							if (resultOutput != null)
								resultOutput.OutputResult(ResultOutputType.Warning, string.Format("Found CustomElementType Element type: {0}, but there are no default constructors", type.Name));
						}
					}
				}
			}
		}

		///<summary>
		///Loads the type assembly from an XML node.
		///</summary>
		[Description("Loads the type assembly from an XML node.")]
		public void LoadFromNode(XmlNode node)
		{
			// All three attributes must exist on the node; a missing one makes the indexer return
			// null and the Value access throw.
			assemblyName = node.Attributes["Name"].Value;
			friendlyName = node.Attributes["FriendlyName"].Value;
			assemblyVersion = node.Attributes["Version"].Value;

			// Element types are cleared only inside LoadElementTypes, so they are replaced only
			// when an ElementTypes child is present.
			instanceTypes.Clear();
			foreach(XmlNode childNode in node.ChildNodes)
			{
				// Children are matched by name, so their order in the XML does not matter and
				// unknown children are ignored.
				if(childNode.Name == "InstanceTypes")
					LoadInstanceTypes(childNode);
				else if(childNode.Name == "ElementTypes")
					LoadElementTypes(childNode);
			}
		}

		///<summary>
		///Loads all the instance types.
		///</summary>
		[Description("Loads all the instance types.")]
		private void LoadInstanceTypes(XmlNode parentNode)
		{
			instanceTypes.Clear();

			foreach(XmlNode node in parentNode.ChildNodes)
			{
				if(node.Name == "InstanceType")
				{
					TemplateInstanceType instanceType = new TemplateInstanceType();
					instanceType.LoadFromNode(node);
					instanceTypes.Add(instanceType.TypeName, instanceType);
				}
			}
		}

		///<summary>
		///Save all the element types.
		///</summary>
		[Description("Save all the element types.")]
		private void SaveElementTypes(XmlNode parentNode)
		{
			// RemoveAll drops both attributes and children of the list node before it is refilled.
			parentNode.RemoveAll();

			foreach(DictionaryEntry entry in elementTypes)
			{
				// Each entry becomes an ElementType child, the name LoadElementTypes looks for
				// when reading back.
				XmlNode node = parentNode.OwnerDocument.CreateElement("ElementType");
				(entry.Value as CustomElementType).SaveToNode(node);
				parentNode.AppendChild(node);
			}
		}
        
		///<summary>
		///Save all the instance types.
		///</summary>
		[Description("Save all the instance types.")]
		private void SaveInstanceTypes(XmlNode parentNode)
		{
			parentNode.RemoveAll();

			foreach(DictionaryEntry entry in instanceTypes)
			{
				// Each entry becomes an InstanceType child, the name LoadInstanceTypes looks for.
				XmlNode node = parentNode.OwnerDocument.CreateElement("InstanceType");
				(entry.Value as TemplateInstanceType).SaveToNode(node);
				parentNode.AppendChild(node);
			}
		}

		///<summary>
		///Saves the type assembly to an XML node.
		///</summary>
		[Description("Saves the type assembly to an XML node.")]
		public void SaveToNode(XmlNode node)
		{
			// Clearing first lets the same node be saved repeatedly without duplicated attributes
			// or lists.
			node.RemoveAll();

			XmlAttribute attribute = node.OwnerDocument.CreateAttribute("Name");
			attribute.Value = assemblyName;
			node.Attributes.Append(attribute);

			attribute = node.OwnerDocument.CreateAttribute("FriendlyName");
			attribute.Value = friendlyName;
			node.Attributes.Append(attribute);

			attribute = node.OwnerDocument.CreateAttribute("Version");
			attribute.Value = assemblyVersion;
			node.Attributes.Append(attribute);

			// Each list node is filled before it is appended to the assembly node.
			XmlNode childNode = node.OwnerDocument.CreateElement("InstanceTypes");
			SaveInstanceTypes(childNode);
			node.AppendChild(childNode);

			childNode = node.OwnerDocument.CreateElement("ElementTypes");
			SaveElementTypes(childNode);
			node.AppendChild(childNode);
		}

        ///<summary>
        ///The dictionary of instance types in this assembly.
        ///</summary>
        [Description("The dictionary of instance types in this assembly.")]
        public TemplateInstanceTypeDictionary InstanceTypes
		{
			get
			{
				return instanceTypes;
			}
		}

        ///<summary>
        ///The TypeAssemblyManager that owns this type assembly.
        ///</summary>
        [Description("The TypeAssemblyManager that owns this type assembly.")]
        public TypeAssemblyManager Owner
		{
			get
			{
				return owner;
			}
			// The setter only stores the reference; it does not register this assembly with the
			// given manager.
			set
			{
				owner = value;
			}
		}
	}
}
