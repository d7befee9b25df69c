#region Namespaces

using System;
using System.ComponentModel;
using System.Reflection;

#endregion

namespace IxdaLio.Utility
{
	/// <summary>
	/// Cycad Core Assembly Attribute class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	[Description("Cycad Core Assembly Attribute class.")]
	public sealed class CycadCoreAssemblyAttribute : Attribute
	{
		#region ExcludeAssembly(Assembly,bool)

		/// <summary>
		/// Determines if the given assembly should be excluded from referenced assembly handling.
		/// </summary>
		[Description("Determines if the given assembly should be excluded from referenced assembly handling.")]
		public static bool ExcludeAssembly( Assembly assembly, bool excludeGlobalCache )
		{
			// if we are to exclude assemblies from the global cache and this one is from it then return now
			if ( excludeGlobalCache && assembly.GlobalAssemblyCache )
			{
				// Assemblies from the global cache are excluded before the attribute check, and
				// only when excludeGlobalCache is set.
				return true;
			}
			
			// get the custom attributes for this assembly
			object [] attributes = assembly.GetCustomAttributes(typeof(CycadCoreAssemblyAttribute), true);
			
			// return if there are any attributes or if the assembly is one of our toolboxes
			return (attributes != null && attributes.Length > 0) || 
				(assembly.FullName.ToLower().StartsWith("ixdalio.toolbox.") || assembly.FullName.ToLower().StartsWith("mscorlib"));
		}
		
		#endregion
		
		#region ExcludeAssembly(string,bool,bool)

		/// <summary>
		/// Determines if the given assembly should be excluded from referenced assembly handling.
		/// </summary>
		[Description("Determines if the given assembly should be excluded from referenced assembly handling.")]
		public static bool ExcludeAssembly( string assemblyLocation, bool excludeGlobalCache, bool throwOnError )
		{
			// try
			try
			{
				// load the assembly and return the excludeAssembly check
				return ExcludeAssembly( AssemblyLoader.Load( assemblyLocation ), excludeGlobalCache );
			}
			catch
			{
				// throw if we are to throw
				if ( throwOnError )
				{
					// This rethrows the load failure with its original stack. When throwOnError is
					// false, an assembly that cannot be loaded is treated as excluded.
					throw;
				}
			}
			
			// if we didn't throw then exclude
			return true;
		}
		
		#endregion
	}
}
