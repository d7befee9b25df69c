using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Xml;

using IxdaLio.Utility;

namespace IxdaLio.Serialization
{
	/// <summary>Serialization Type Binder class.</summary>
	public class SerializationTypeBinder
	{
		#region Static Members
		/// <summary>The collection of type mapping structures.</summary>
		private static ArrayList typeMappings;

		/// <summary>Constructor.</summary>
		static SerializationTypeBinder()
		{
			// Initialize member variables
			typeMappings = new ArrayList();

			// Get the assembly path
			string path = AssemblyLocationHelper.GetAssemblyPath();

			// For each configuration file
			foreach(string binding in Directory.GetFiles(path, "*.bindings"))
			{
				// Mappings are appended in the order Directory.GetFiles returns the files, and
				// lookups stop at the first match, so that order decides which overlapping binding
				// applies.
				ParseBindingFile(binding);
			}
		}		
		#endregion

		/// <summary>Constructor.</summary>
		private SerializationTypeBinder()
		{}

		/// <summary>Binds from an old type to a new type.</summary>
		public static bool BindToNewType(ref string assemblyName, ref string typeName)
		{
			// Hack in a way to create ExtendedShapes
			if (string.Compare(assemblyName, "IxdaLio.DrariRix, Version=1.0.0.1, Culture=neutral, PublicKeyToken=568729d7a1b9869e") == 0)
			{
				// Names must match exactly, including case, and the version and key are part of
				// the assembly match.
				if (string.Compare(typeName, "IxdaLio.DrariRix.ExtendedShape") == 0)
				{
					// Use the Shape type instead
					typeName = "IxdaLio.DrariRix.Shape";
					return true;
				}
				else if (string.Compare(typeName, "IxdaLio.DrariRix.ExtendedShapePrimitiveCollection") == 0)
				{
					// Use the ShapePrimitiveCollection type instead
					typeName = "IxdaLio.DrariRix.ShapePrimitiveCollection";
					return true;
				}
			}
			// Lock the type mappings so no one can touch them
			lock(typeMappings)
			{
				// New types array
				foreach(TypeMappingStructure typeMapping in typeMappings)
				{
					// A wildcard entry matches any assembly name that begins with its prefix,
					// whatever version or key follows.
					if (typeMapping.OldAssemblyIsWildcard)
					{
						if (assemblyName.StartsWith(typeMapping.OldAssembly))
						{
							if (string.Compare(typeName, typeMapping.OldType) == 0)
							{
								assemblyName = typeMapping.NewAssembly;
								typeName = typeMapping.NewType;
								return true;
							}
						}
					}
					else 
					{
						// See if this is an old type
						if ((string.Compare(assemblyName, typeMapping.OldAssembly) == 0) && (string.Compare(typeName, typeMapping.OldType) == 0))
						{
							// Return the new values
							assemblyName = typeMapping.NewAssembly;
							typeName = typeMapping.NewType;
							return true;
						}
					}
				}
			}

			// No more handling for now return a broken type placeholder
			assemblyName = "IxdaLio.DrariRix, Version=2.51.0.0, Culture=neutral, PublicKeyToken=568729d7a1b9869e";
			// Every unmapped type ends up here, so the method never returns false.
			typeName = "IxdaLio.DrariRix.BrokenElementPlaceholder";

			// Indicate that a new type should be used
			return true;
		}
		/// <summary>Parses a binding XML file.</summary>
		private static void ParseBindingFile(string fileName)
		{
			// Any failure on a file is swallowed, so one bad file neither blocks the others nor
			// fails the static constructor.
			try
			{
				// Attempt to load the document
				XmlDocument xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;

				// Attempt to read the schema from the Xml configuration file
				xmlDocument.Load(fileName);

				// Get the root element of the Xml document
				XmlElement element = xmlDocument.DocumentElement;

				// If the root element is correct, read each binding entry
				if (element.Name == "TypeBindings")
				{
					// Go through each binding in the document
					foreach(XmlNode bindingNode in xmlDocument.GetElementsByTagName("Binding"))
					{
						// A binding that lacks an attribute throws here and only that binding is
						// skipped; the rest of the file still loads.
						try
						{
							// Create a strucutre for the bindings
							TypeMappingStructure typeMapping = new TypeMappingStructure();

							// Check to see if the assembly is a wildcard assembly
							XmlAttribute oldAssembly = bindingNode.Attributes["OldAssembly"];
							typeMapping.OldAssembly = oldAssembly.Value;
							if (typeMapping.OldAssembly.EndsWith("*"))
							{
								// All trailing asterisks are removed, so "Lib*" and "Lib**" both
								// give the prefix "Lib"; a lone "*" leaves an empty prefix that
								// matches every assembly.
								typeMapping.OldAssembly = typeMapping.OldAssembly.TrimEnd('*');
								typeMapping.OldAssemblyIsWildcard = true;
							}

							XmlAttribute oldType = bindingNode.Attributes["OldType"];
							typeMapping.OldType = oldType.Value;

							XmlAttribute newAssembly = bindingNode.Attributes["NewAssembly"];
							typeMapping.NewAssembly = newAssembly.Value;

							XmlAttribute newType = bindingNode.Attributes["NewType"];
							typeMapping.NewType = newType.Value;

							// Add the new type mappings structure to the defaults
							lock(typeMappings)
							{
								typeMappings.Add(typeMapping);
							}
						}
						catch
						{}
					}
				}
			}
			catch
			{}
		}
	}
}
