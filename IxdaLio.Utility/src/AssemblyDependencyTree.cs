#region Namespaces

using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;

#endregion

namespace IxdaLio.Utility
{
	/// <summary>
	/// Decides if an assembly belongs in a dependency tree.
	/// </summary>
	[Description("Decides if an assembly belongs in a dependency tree.")]
	public delegate bool AssemblyFilter( Assembly assembly );

	/// <summary>
	/// Assembly Dependency Tree class: lists the locations of the assemblies that an
	/// assembly or an object graph depends on.
	/// </summary>
	[Description("Assembly Dependency Tree class.")]
	public class AssemblyDependencyTree
	{
		#region Constructors

		#region AssemblyDependencyTree()

		/// <summary>
		/// Private default constructor to prevent instances.
		/// </summary>
		[Description("Private default constructor to prevent instances.")]
		private AssemblyDependencyTree()
		{
		}

		#endregion

		#endregion

		#region Methods

		#region AppendDependencyTree(Assembly,StringCollection,AssemblyFilter,bool)

		/// <summary>
		/// Appends the given assembly and every assembly it references, wherever they lie.
		/// </summary>
		[Description("Appends the given assembly and every assembly it references, wherever they lie.")]
		public static StringCollection AppendDependencyTree( Assembly assembly, StringCollection assemblies, AssemblyFilter filter, bool throwOnError )
		{
			AppendAssembly( assembly, assemblies, filter, throwOnError, false );
			return assemblies;
		}

		#endregion

		#region AppendSimpleDependencyTree(object,StringCollection,AssemblyFilter,bool)

		/// <summary>
		/// Appends the given assembly (or the assembly of the given object's type) and the
		/// assemblies it references from its own folder.
		/// </summary>
		[Description("Appends the given assembly and the assemblies it references from its own folder.")]
		public static StringCollection AppendSimpleDependencyTree( object item, StringCollection assemblies, AssemblyFilter filter, bool throwOnError )
		{
			Assembly assembly = item as Assembly;
			if ( assembly == null )
			{
				assembly = item.GetType().Assembly;
			}
			AppendAssembly( assembly, assemblies, filter, throwOnError, true );
			return assemblies;
		}

		#endregion

		#region BuildDependencyTree(object,AssemblyFilter,bool)

		/// <summary>
		/// Builds the dependency tree of every object reachable from the given root through its fields.
		/// </summary>
		[Description("Builds the dependency tree of every object reachable from the given root through its fields.")]
		public static StringCollection BuildDependencyTree( object root, AssemblyFilter filter, bool throwOnError )
		{
			StringCollection assemblies = new StringCollection();
			ObjectIDGenerator visited = new ObjectIDGenerator();
			Stack pending = new Stack();
			pending.Push( root );
			while ( pending.Count > 0 )
			{
				object item = pending.Pop();
				bool firstTime;
				if ( item == null || item is Pointer )
				{
					continue;
				}
				visited.GetId( item, out firstTime );
				if ( !firstTime )
				{
					continue;
				}
				AppendAssembly( item.GetType().Assembly, assemblies, filter, throwOnError, false );
				if ( item is Array )
				{
					foreach ( object element in (Array)item )
					{
						pending.Push( element );
					}
					continue;
				}
				for ( Type type = item.GetType(); type != null; type = type.BaseType )
				{
					foreach ( FieldInfo field in type.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
					{
						if ( !field.FieldType.IsPrimitive )
						{
							pending.Push( field.GetValue( item ) );
						}
					}
				}
			}
			return assemblies;
		}

		#endregion

		#region BuildModuleList(string,AssemblyFilter,bool)

		/// <summary>
		/// Lists the module files of the assembly at the given location; none if the filter
		/// refuses the assembly or, without throwOnError, if it cannot be loaded.
		/// </summary>
		[Description("Lists the module files of the assembly at the given location.")]
		public static StringCollection BuildModuleList( string assemblyLocation, AssemblyFilter filter, bool throwOnError )
		{
			StringCollection modules = new StringCollection();
			try
			{
				Assembly assembly = AssemblyLoader.Load( assemblyLocation );
				if ( filter == null || filter( assembly ) )
				{
					// the modules of an assembly lie beside its manifest file
					foreach ( Module module in assembly.GetModules( true ) )
					{
						modules.Add( Path.Combine( Path.GetDirectoryName( assemblyLocation ), module.Name ) );
					}
				}
			}
			catch
			{
				if ( throwOnError )
				{
					throw;
				}
			}
			return modules;
		}

		#endregion

		#region TemplateAssemblyFilter(Assembly)

		/// <summary>
		/// Keeps the assemblies a template must carry: not from the global cache, not core assemblies.
		/// </summary>
		[Description("Keeps the assemblies a template must carry: not from the global cache, not core assemblies.")]
		public static bool TemplateAssemblyFilter( Assembly assembly )
		{
			return !CycadCoreAssemblyAttribute.ExcludeAssembly( assembly, true );
		}

		#endregion

		#region AppendAssembly(Assembly,StringCollection,AssemblyFilter,bool,bool)

		/// <summary>
		/// Appends the location of the assembly and then, once, those of its references.
		/// </summary>
		[Description("Appends the location of the assembly and then, once, those of its references.")]
		private static void AppendAssembly( Assembly assembly, StringCollection assemblies, AssemblyFilter filter, bool throwOnError, bool ownFolderOnly )
		{
			if ( filter != null && !filter( assembly ) )
			{
				return;
			}
			string location = AssemblyLocationHelper.GetAssemblyLocation( assembly );
			if ( location == null || location.Length == 0 || assemblies.Contains( location ) )
			{
				return;
			}
			assemblies.Add( location );
			string folder = Path.GetDirectoryName( location );
			foreach ( AssemblyName referenceName in assembly.GetReferencedAssemblies() )
			{
				Assembly reference;
				try
				{
					reference = AssemblyLoader.Load( referenceName );
				}
				catch
				{
					if ( throwOnError )
					{
						throw;
					}
					continue;
				}
				if ( ownFolderOnly && AssemblyLocationHelper.CompareLocations( AssemblyLocationHelper.GetAssemblyPath( reference ), folder ) != 0 )
				{
					continue;
				}
				AppendAssembly( reference, assemblies, filter, throwOnError, ownFolderOnly );
			}
		}

		#endregion

		#endregion
	}
}
