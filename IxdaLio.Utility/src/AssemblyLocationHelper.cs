#region Namespaces

using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;

#endregion

namespace IxdaLio.Utility
{
	/// <summary>
	/// Assembly Location Helper class.
	/// </summary>
	[Description("Assembly Location Helper class.")]
	public class AssemblyLocationHelper
	{
		#region Constructors
		
		#region AssemblyLocationHelper()

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		private AssemblyLocationHelper()
		{
		}

		#endregion

		#endregion
		
		#region Methods
		
		#region CompareLocations(string,string)

		/// <summary>
		/// Compares two assembly locations by ignoring case and ignoring
		/// path separator differences.
		/// </summary>
		[Description("Compares two assembly locations by ignoring case and ignoring path separator differences.")]
		public static int CompareLocations( string location1, string location2 )
		{
			// return the compare value of the locations,
			// all lower case and with forward slashes instead of backward slashes
			return String.Compare
				(
					location1.ToLower().Replace('\\', '/'),
					location2.ToLower().Replace('\\', '/'),
					true
				);
		}
		
		#endregion
		
		#region GetAssemblyLocation()

		/// <summary>
		/// Gets the assembly location for the calling assembly.
		/// </summary>
		[Description("Gets the assembly location for the calling assembly.")]
		public static string GetAssemblyLocation()
		{
			// GetCallingAssembly reports the assembly that calls this method. Inlining of the
			// caller can change which assembly that is.
			return GetAssemblyLocation(Assembly.GetCallingAssembly());
		}
		
		#endregion
		
		#region GetAssemblyLocation(Assembly)

		/// <summary>
		/// Gets the assembly location for the given assembly.
		/// </summary>
		[Description("Gets the assembly location for the given assembly.")]
		public static string GetAssemblyLocation( Assembly assembly )
		{
			// if the assembly code base starts with file:// then get the local path it names
			if ( assembly.CodeBase != null && assembly.CodeBase.StartsWith("file:///") )
			{
				return new Uri(assembly.CodeBase).LocalPath;
			}
			
			// otherwise return the location of the file
			return assembly.Location;
		}
		
		#endregion
		
		#region GetAssemblyPath()

		/// <summary>
		/// Gets the assembly path for the calling assembly.
		/// </summary>
		[Description("Gets the assembly path for the calling assembly.")]
		public static string GetAssemblyPath()
		{
			// This has the same calling-assembly caveat as GetAssemblyLocation().
			return GetAssemblyPath(Assembly.GetCallingAssembly());
		}
		
		#endregion
		
		#region GetAssemblyPath(Assembly)

		/// <summary>
		/// Gets the assembly path for the given assembly.
		/// </summary>
		[Description("Gets the assembly path for the given assembly.")]
		public static string GetAssemblyPath( Assembly assembly )
		{
			// get the location for the assembly
			string location = GetAssemblyLocation(assembly);
			
			// if the location is invalid then return now
			if ( location == null )
			{
				// A null location yields null rather than an exception from Path.GetDirectoryName.
				return null;
			}
			
			// strip the filename from the location
			return Path.GetDirectoryName(location);
		}
		
		#endregion
		
		#endregion
	}
}
