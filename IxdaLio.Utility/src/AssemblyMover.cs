#region Namespaces

using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;

#endregion

namespace IxdaLio.Utility
{
	/// <summary>
	/// Assembly Mover class.
	/// </summary>
	public class AssemblyMover
	{
		#region Constructors
		
		#region AssemblyMover()

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		private AssemblyMover()
		{
		}

		#endregion

		#endregion
		
		#region Methods
		
		#region CopyAssembliesToLocation(StringCollection,string)

		/// <summary>
		/// Copies the given assembly to the new location.
		/// </summary>
		[Description("Copies the given assembly to the new location.")]
		public static StringCollection CopyAssembliesToLocation( StringCollection assemblyLocations, string newLocation )
		{
			// hold the new assembly locations
			StringCollection newAssemblyLocations = new StringCollection();
			
			// copy each assembly to the new location
			foreach ( string assemblyLocation in assemblyLocations )
			{
				// copy the location
				string newAssemblyLocation = CopyAssemblyToLocation( assemblyLocation, newLocation );
				
				// if we have a new location then add it
				if ( newAssemblyLocation != null )
				{
					// Assemblies whose module list is empty are skipped, so the result can be
					// shorter than the input.
					newAssemblyLocations.Add( newAssemblyLocation );
				}
			}
			
			// return the newly copied assemblies
			return newAssemblyLocations;
		}
		
		#endregion
		
		#region CopyAssemblyToLocation(string,string)

		/// <summary>
		/// Copies the given assembly to the new location.
		/// </summary>
		[Description("Copies the given assembly to the new location.")]
		public static string CopyAssemblyToLocation( string assemblyLocation, string newLocation )
		{
			// build the module listing for this assembly
			StringCollection modules = AssemblyDependencyTree.BuildModuleList(assemblyLocation, null, false);
			
			// if there are no modules then return null
			if ( modules.Count == 0 )
			{
				// The copy runs only when BuildModuleList reports at least one module. Otherwise
				// nothing is copied and null is returned.
				return null;
			}
			
			// for each module
			foreach ( string module in modules )
			{
				// copy the module to the location
				CopyModuleToLocation( module, newLocation );
			}
			
			// delete any delete me files in the location
			foreach ( string filename in Directory.GetFiles(newLocation, "deleteMe_*" ) )
			{
				// try
				try
				{
					// delete the file
					File.Delete(filename);
				}
				catch
				{
					// if cannot delete then ignore
				}
			}

			// return the new location
			return Path.Combine(newLocation, Path.GetFileName(assemblyLocation));
		}

		#endregion
		
		#region CopyModuleToLocation(string,string)

		/// <summary>
		/// Copies a module to the given location.
		/// </summary>
		[Description("Copies a module to the given location.")]
		private static void CopyModuleToLocation( string moduleLocation, string newLocation )
		{
			// if the module location does not exist then throw
			if ( !File.Exists( moduleLocation ) )
			{
				// A missing module fails the whole copy. Modules copied before it stay in place.
				throw new FileNotFoundException(ResourceHelper.GetString("TemplateMissingModule"), moduleLocation);
			}
			
			// determine the new location
			string newName = Path.Combine(newLocation, Path.GetFileName(moduleLocation));
			
			// check if the locations do not the same
			if ( moduleLocation.ToLower() != newName.ToLower() )
			{
				// check if the file exists in that location
				if ( File.Exists( newName ) )
				{
					// track a unique name for the deleted file
					int fileCount = 0;
					// The file already in place is renamed, not deleted, so the move succeeds even
					// while that file is loaded. The deleteMe_ files are cleaned up after all
					// modules are copied.
					string deleteMeName = Path.Combine(newLocation, "deleteMe_" + Path.GetFileName(moduleLocation));
					// Each collision tries a numbered name. For example, "deleteMe_a.dll" is
					// followed by "deleteMe_0_a.dll", then "deleteMe_1_a.dll".
					while ( File.Exists( deleteMeName ) )
					{
						// increment the number and try again
						deleteMeName = Path.Combine(newLocation, "deleteMe_" + fileCount++.ToString() + "_" + Path.GetFileName(moduleLocation));
					}
					
					// if the file exists then try to delete it first
					File.Move(newName, deleteMeName);
					
					// try
					try
					{
						// set the attributes to hidden
						File.SetAttributes(deleteMeName, File.GetAttributes(deleteMeName) | FileAttributes.Hidden);
					}
					catch
					{
						// if cannot hide then ignore
					}
				}
			
				// copy the module _ overwriting if it exists
				File.Copy(moduleLocation, newName, true);
			}
		}
		
		#endregion
		
		#endregion
	}
}
