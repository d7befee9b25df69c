using System;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Describes one custom property of a PropertyTable: its name, type, category, description,
	/// editor and converter, the object it stands for (Guido, looked up through Owner) and its
	/// attributes.
	/// </summary>
	public class PropertySpec
	{
		private Attribute[] attributes;
		private string category;
		private string converterTypeName;
		private string description;
		private string editorTypeName;
		private Guid guido;
		private string name;
		private Document owner;
		private string typeName;

		public PropertySpec(string name, string typeName)
		{
			this.name = name;
			this.typeName = typeName;
		}

		public Attribute[] Attributes
		{
			get { return this.attributes; }
			set { this.attributes = value; }
		}

		public string Category
		{
			get { return this.category; }
			set { this.category = value; }
		}

		public string ConverterTypeName
		{
			get { return this.converterTypeName; }
			set { this.converterTypeName = value; }
		}

		public string Description
		{
			get { return this.description; }
			set { this.description = value; }
		}

		public string EditorTypeName
		{
			get { return this.editorTypeName; }
			set { this.editorTypeName = value; }
		}

		/// <summary>
		/// The object id of the diagram object the property stands for.
		/// </summary>
		public Guid Guido
		{
			get { return this.guido; }
			set { this.guido = value; }
		}

		public string Name
		{
			get { return this.name; }
		}

		/// <summary>
		/// The document that holds the object the property stands for.
		/// </summary>
		public Document Owner
		{
			get { return this.owner; }
			set { this.owner = value; }
		}

		public string TypeName
		{
			get { return this.typeName; }
		}
	}
}
