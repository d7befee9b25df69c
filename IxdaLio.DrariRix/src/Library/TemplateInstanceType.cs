/*
 * Describes one template instance type by three strings: a short type name, a display name and a
 * full type name. They are filled either from a .NET type marked with
 * TemplateInstanceTypeAttribute or from the attributes of an XML element. SaveToNode writes them
 * back under the same attribute names, so LoadFromNode reads what SaveToNode writes. The owning
 * ElementTypeAssembly is only held through Owner and is not part of the XML.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Xml;

namespace IxdaLio.DrariRix.Library
{
	public class TemplateInstanceType
	{
		[Description("The friendly name for the instance type.")]
		private string friendlyName = "unknown";
		[Description("The instance type name.")]
		private string instanceType = "";
		[Description("The type name for the instance type.")]
		private string typeName = "unknown";
		
		[Description("The element type assembly that owns this template instance type.")]
		private ElementTypeAssembly owner;

		[Description("Gets the 'IsInstanceType' flag from the custom attributes.")]		
		private static bool IsTemplateInstanceType(Type type)
		{
			// Only attributes declared directly on the type count, since inherit is false, and
			// only the first one found is read.
			object[] attrs = type.GetCustomAttributes(typeof(TemplateInstanceTypeAttribute), false);

			if (attrs.Length == 0)
				return false;

			return (attrs[0] as TemplateInstanceTypeAttribute).IsInstanceType;
		}

		[Description("Gets the friendly name for the type from the custom attributes.")]			
		private static string GetTypeFriendlyName(Type type)
		{
			object[] attrs = type.GetCustomAttributes(typeof(TemplateInstanceTypeAttribute), false);
			
			if (attrs.Length == 0)
				return type.FullName;											

			return (attrs[0] as TemplateInstanceTypeAttribute).FriendlyName;
		}
		
		[Description("Loads an instance type from an XML node.")]		
		public void LoadFromNode(XmlNode node)	
		{
			// A missing attribute makes the indexer return null and the read throws; fields
			// assigned before the failing read have already changed.
			typeName = node.Attributes["Name"].Value;
			friendlyName = node.Attributes["FriendlyName"].Value;
			instanceType = node.Attributes["Type"].Value;
		}
		
		[Description("Loads the type information from the template instance type.")]		
		public void LoadFromType(Type type)
		{
			// Because the attribute's presence is checked here first, the FullName fallback in
			// GetTypeFriendlyName is never reached from this path.
			if (!IsTemplateInstanceType(type))
				throw new Exception("This type is not a template instance type");
				
			// The short name, without namespace, goes to typeName, while instanceType gets the
			// namespace-qualified FullName.
			typeName = type.Name; 
			friendlyName = GetTypeFriendlyName(type);
			instanceType = type.FullName;
		}
		
		[Description("Saves an instance type to an XML node.")]		
		public void SaveToNode(XmlNode node)		
		{
			// RemoveAll drops existing attributes and child nodes, so the element ends up with
			// exactly the three attributes written below.
			node.RemoveAll();
			
			XmlAttribute attr;
			
			attr = node.OwnerDocument.CreateAttribute("Name");
			attr.Value = this.typeName;
			node.Attributes.Append(attr);
			
			attr = node.OwnerDocument.CreateAttribute("FriendlyName");
			attr.Value = this.friendlyName;
			node.Attributes.Append(attr);

			attr = node.OwnerDocument.CreateAttribute("Type");
			attr.Value = this.instanceType;
			node.Attributes.Append(attr);
		}

		[Description("The friendly name for this type instance.")]				
		public string FriendlyName
		{
			get	{ return friendlyName; }
		}
		
		[Description("The fully qualified type name for this type instance.")]						
		public string InstanceType
		{
			get	{ return instanceType; }
		}
		
		[Description("The ElementTypeAssembly that owns this instance type.")]						
		public ElementTypeAssembly Owner
		{
			get	{ return owner; }
			set	{ owner = value; }
		}
		
		[Description("The type name for this type instance.")]						
		public string TypeName
		{
			get	{ return typeName; }
		}
	}
}
