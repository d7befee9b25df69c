/*
 * Resolves a type from an assembly name and a type name: first among the given loaded assemblies,
 * then by loading the assembly by name.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Xml.Serialization;

namespace IxdaLio.Serialization
{
	/// <summary>
	/// Summary description for SerializationServices.
	/// </summary>
	public sealed class SerializationServices
	{
		private SerializationServices(){}

		public static Type BindToType( string assemblyName, string typeName, Assembly[] assemblies )
		{
			Type myType			= null;

			if( assemblies != null )
			{
				foreach( Assembly assembly in assemblies )
				{
					// Prefix match on the full name, so "Foo" matches "Foo, Version=..." and also
					// "Foo.Bar, ..."; the first matching assembly that defines the type wins.
					if( assembly.FullName.StartsWith( assemblyName ) )
					{
						myType = assembly.GetType(typeName);
						if( myType != null )
						{
							return myType;
						}
					}
				}
			}

			// Load failures are swallowed so the next attempt, with ".dll" appended, still runs;
			// null means every step failed.
			try
			{
				Assembly myAssembly		= Assembly.Load( assemblyName );
				if( myAssembly != null )
				{
					myType				= myAssembly.GetType( typeName );
					if( myType != null )
					{
						return myType;
					}
				}
			}
			catch{}

			try
			{
				Assembly myAssembly		= Assembly.Load( assemblyName + ".dll" );
				if( myAssembly != null )
				{
					myType				= myAssembly.GetType( typeName );
					if( myType != null )
					{
						return myType;
					}
				}
			}
			catch{}

			return null;
		}

		static FontConverter FontConverter = new FontConverter();
	}
}
