/*
 * Rewrites legacy assembly and type names to the current IxdaLio prefixes, and TypeHashDescriptor
 * calls it before loading a type. Each method checks two legacy prefixes in turn and replaces only
 * a leading match. Names that match neither prefix are returned unchanged.
 */
using System;
using System.ComponentModel;
using System.IO;

using IxdaLio.Utility;

namespace IxdaLio.Serialization
{
	[Description("Type Mapping Helper class.")]
	public class TypeMappingHelper
	{
		[Description("The old ToolBox assembly prefix.")]
		private const string NewDiagrammingAssemblyPrefix		= "IxdaLio.";
		[Description("The old ToolBox type prefix.")]
		private const string NewDiagrammingTypePrefix			= "IxdaLio.";
		[Description("The old ToolBox assembly prefix.")]
		private const string NewToolBoxAssemblyPrefix			= "IxdaLio.ToolBox.";
		[Description("The old ToolBox type prefix.")]
		private const string NewToolBoxTypePrefix				= "IxdaLio.ToolBox.";
		[Description("The old ToolBox assembly prefix.")]
		private const string OldDiagrammingAssemblyPrefix		= "IxdaLio.Diagramming.";
		[Description("The old ToolBox type prefix.")]
		private const string OldDiagrammingTypePrefix			= "IxdaLio.Diagramming.";
		[Description("The old ToolBox assembly prefix.")]
		private const string OldToolBoxAssemblyPrefix			= "IxdaLio.ToolBox.";
		[Description("The old ToolBox type prefix.")]
		private const string OldToolBoxTypePrefix				= "IxdaLio.ToolBox.";
	
		/// <summary>
		/// The class has only static members, so no instance is ever needed.
		/// </summary>
		[Description("Private constructor to prevent instances.")]
		private TypeMappingHelper()
		{
		}

		[Description("Map a Dundas assembly file name to a Bravotor assembly file name.")]
		public static string MapAssemblyFileFromDundasToBravotor(string typeAssemblyFile)
		{
			// Only the file name without its extension is mapped. The directory and extension are
			// kept as they were.
			string typeAssemblyName = TypeMappingHelper.MapAssemblyFromDundasToBravotor(Path.GetFileNameWithoutExtension(typeAssemblyFile));        
			return Path.Combine(Path.GetDirectoryName(typeAssemblyFile), typeAssemblyName + Path.GetExtension(typeAssemblyFile));
		}
		[Description("Map a Dundas assembly name to a Bravotor assembly name.")]
		public static string MapAssemblyFromDundasToBravotor(string typeAssemblyName)
		{
			// Assembly prefixes match case-insensitively, while type prefixes match
			// case-sensitively. Example: the legacy diagramming prefix followed by "Core" becomes
			// "IxdaLio.Core".
			if (typeAssemblyName.ToLower().StartsWith("Dundas.Diagramming.".ToLower()))
			{
				typeAssemblyName =  NewDiagrammingAssemblyPrefix + typeAssemblyName.Substring("Dundas.Diagramming.".Length);
			}
			if (typeAssemblyName.ToLower().StartsWith("Dundas.ToolBox.".ToLower()))
			{
				typeAssemblyName =  NewToolBoxAssemblyPrefix + typeAssemblyName.Substring("Dundas.ToolBox.".Length);
			}
			return typeAssemblyName;
		}
		[Description("Map a Dundas type name to a Bravotor type name.")]
		public static string MapTypeFromDundasToBravotor(string typeName)
		{
			if (typeName.StartsWith("Dundas.Diagramming."))
			{
				typeName = NewDiagrammingTypePrefix + typeName.Substring("Dundas.Diagramming.".Length);
			}
			if (typeName.StartsWith("Dundas.ToolBox."))
			{
				typeName = NewToolBoxTypePrefix + typeName.Substring("Dundas.ToolBox.".Length);
			}
			return typeName;
		}
	}
}
