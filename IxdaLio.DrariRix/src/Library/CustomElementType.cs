namespace IxdaLio.DrariRix.Library
{
	using System;
	using System.ComponentModel;
	using System.Xml;

	/// <summary>
	/// Custom element type in element type library.
	/// </summary>
	public class CustomElementType
	{

		[Description("The element type name.")]
		private string elementType = "";

		[Description("The friendly name for the element type.")]
		private string friendlyName = "unknown";

		[Description("The type name for the element type.")]
		private string typeName = "unknown";

		[Description("The element type assembly that owns this custom element type.")]
		private ElementTypeAssembly owner;

		/// <summary>
		/// Loads an element type from an XML node.
		/// </summary>
		[Description("Loads an element type from an XML node.")]
		public void LoadFromNode(XmlNode node)
		{
			// All three attributes must be present, since a missing one leaves the indexer null
			// and reading Value throws. "Name" holds the short type name and "Type" holds the full
			// name, the same layout SaveToNode writes.
			this.typeName		= node.Attributes["Name"].Value;
			this.friendlyName	= node.Attributes["FriendlyName"].Value;
			this.elementType	= node.Attributes["Type"].Value;
		}

		/// <summary>
		/// Loads the type information from the custom element type.
		/// </summary>
		[Description("Loads the type information from the custom element type.")]
		public void LoadFromType(Type type)
		{
			// Only types carrying CustomElementTypeAttribute with IsElementType set are accepted.
			if(!IsCustomElementType(type))
				throw(new Exception("This type is not a custom element type"));

			// For a type A.B.Shape this gives Name "Shape" and Type "A.B.Shape". The friendly name
			// falls back to "A.B.Shape" when the attribute is absent.
			this.typeName		= type.Name;
			this.friendlyName	= GetTypeFriendlyName(type);
			this.elementType	= type.FullName;
		}

		/// <summary>
		/// Saves an element type to an XML node.
		/// </summary>
		[Description("Saves an element type to an XML node.")]
		public void SaveToNode(XmlNode node)
		{
			// RemoveAll drops existing attributes and children, so afterwards the node holds
			// exactly these three attributes. The node must belong to a document, because
			// OwnerDocument creates the attributes.
			node.RemoveAll();

			XmlAttribute attrib;

			attrib = node.OwnerDocument.CreateAttribute("Name");
			attrib.Value = this.typeName;
			node.Attributes.Append(attrib);

			attrib = node.OwnerDocument.CreateAttribute("FriendlyName");
			attrib.Value = this.friendlyName;
			node.Attributes.Append(attrib);

			attrib = node.OwnerDocument.CreateAttribute("Type");
			attrib.Value = this.elementType;
			node.Attributes.Append(attrib);
		}

		/// <summary>
		/// The type name for this type element.
		/// </summary>
		[Description("The type name for this type element.")]
		public string ElementType
		{
			get
			{
				return elementType;
			}
		}

		/// <summary>
		/// The friendly name for this type element.
		/// </summary>
		[Description("The friendly name for this type element.")]
		public string FriendlyName
		{
			get
			{
				return friendlyName;
			}
		}

		/// <summary>
		/// The ElementTypeAssembly that owns this element type.
		/// </summary>
		[Description("The ElementTypeAssembly that owns this element type.")]
		public ElementTypeAssembly Owner
		{
			get
			{
				return owner;
			}
			set
			{
				owner = value;
			}
		}

		/// <summary>
		/// The type name for this type element.
		/// </summary>
		[Description("The type name for this type element.")]
		public string TypeName
		{
			get
			{
				return typeName;
			}
		}

		/// <summary>
		/// Gets the friendly name for the type from the custom attributes.
		/// </summary>
		[Description("Gets the friendly name for the type from the custom attributes.")]
		static private string GetTypeFriendlyName(Type type)
		{
			// Passing false ignores attributes on base classes. Only the first matching attribute
			// is read.
			object[] attributes = type.GetCustomAttributes(typeof(CustomElementTypeAttribute),false);

			if(attributes.Length == 0)
				return type.FullName;
			
			return ((CustomElementTypeAttribute)attributes[0]).FriendlyName;
		}

		/// <summary>
		/// Gets the 'IsElementType' flag from the custom attributes.
		/// </summary>
		[Description("Gets the 'IsElementType' flag from the custom attributes.")]
		static private bool IsCustomElementType(Type type)
		{
			// A type without the attribute is never treated as a custom element type.
			object[] attributes = type.GetCustomAttributes(typeof(CustomElementTypeAttribute),false);

			if(attributes.Length == 0)
				return false;
			
			return ((CustomElementTypeAttribute)attributes[0]).IsElementType;
		}
	}
}
