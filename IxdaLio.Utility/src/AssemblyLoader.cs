#region Namespaces

using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

#endregion

namespace IxdaLio.Utility
{
	/// <summary>
	/// Assembly Loader class.
	/// </summary>
	[Description("Assembly Loader class.")]
	public class AssemblyLoader
	{
		#region Constructors
		
		#region AssemblyLoader()

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		private AssemblyLoader()
		{
		}

		#endregion

		#region AssemblyLoader(string)

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		static AssemblyLoader()
		{
			// Both handlers are attached once per application domain, since a static constructor
			// runs only once. Any thread that first touches this class hooks resolution for every
			// thread.
			Application.ThreadExit += new EventHandler(Application_ThreadExit);
			// Every failed bind in the domain passes through Load(string) below, so the name
			// remapping there also applies to references recorded under the older names.
			AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;
		}

		#endregion

		#endregion
	
		#region Properties
		
		#region AssemblyLocations

        /// <summary>
        /// The current collection of assembly locations.
        /// </summary>
        [Description("The current collection of assembly locations.")]
        public static StringCollection AssemblyLocations
		{
			get
			{
				// The collection is per thread. Locations added on one thread are not searched by
				// resolves running on another thread.
				return CurrentThreadData.AssemblyLocations;
			}
		}

		#endregion
		
		#region CurrentThreadData.

        /// <summary>
        /// The assembly loader data for the current thread.
        /// </summary>
        [Description("The assembly loader data for the current thread.")]
        private static AssemblyLoaderData CurrentThreadData
		{
			// Entries are keyed by the Thread object and are created on first access. They are
			// removed only by Application_ThreadExit, so a thread that never raises that event
			// keeps its entry for the life of the domain.
			get
			{
				// get the location stack using the current thread as the key
				AssemblyLoaderData locationData;
				
				// lock the table
				lock ( threadLocationStacks )
				{
					// check if we have location stack for the current thread
					if ( !threadLocationStacks.Contains( Thread.CurrentThread ) )
					{
						// if we don't the add a new one
						threadLocationStacks.Add( Thread.CurrentThread, new AssemblyLoaderData() );
					}
					
					// return the data for this thread
					locationData = threadLocationStacks[ Thread.CurrentThread ] as AssemblyLoaderData;
				}
				
				// return the location data
				return locationData;
			}
		}
		
		#endregion
		
		#endregion
		
		#region Methods
		
		#region Application_ThreadExit(object)

        /// <summary>
        /// Handles the ThreadExit event for the application object.
        /// </summary>
        [Description("Handles the ThreadExit event for the application object.")]
        private static void Application_ThreadExit(object sender, EventArgs e)
		{
			// if the sender is not null
			if ( sender != null )
			{
				// lock the location stack collection
				lock ( threadLocationStacks )
				{
					// check if the collection contains the sender thread
					if ( threadLocationStacks.Contains( sender ) )
					{
						// if it does then remove it
						threadLocationStacks.Remove( sender );
					}
				}
			}
		}
		
		#endregion
				
		#region CurrentDomain_AssemblyResolve(object,ResolveEventArgs)

        /// <summary>
        /// Handles the AssemblyResolve event for the current application domain.
        /// </summary>
        [Description("Handles the AssemblyResolve event for the current application domain.")]
        private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs e)
		{
			// indicates if we are already resolving this assembly
			bool alreadyResolving = false;
			
			// lock the resolving locations
			lock ( CurrentThreadData.ResolvingLocations )
			{
				// check if already resolving
				if ( CurrentThreadData.ResolvingLocations.Contains( e.Name ) )
				{
					// set the already resolving flag
					alreadyResolving = true;
				}
				
				// check if not already resolving
				if ( !alreadyResolving )
				{
					// add the name to the resolving locations
					CurrentThreadData.ResolvingLocations.Add( e.Name );
				}
			}
			
			// if we are already resolving then return prematurely
			if ( alreadyResolving )
			{
				// Returning null here stops a resolve for a name already being resolved on this
				// thread from recursing. Assembly.Load inside Load can raise AssemblyResolve again
				// for the same name.
				return null;
			}
			
			// assume we don't find the assembly
			Assembly assembly = null;
			
			// try
			try
			{
				// load the assembly using our custom load method
				assembly = Load( e.Name );
				
				// catch any exceptions
			}
			catch
			{
				// ignore any exceptions that occurred
				assembly = null;
			}
			
			// lock the resolving locations
			lock ( CurrentThreadData.ResolvingLocations )
			{
				// everything resolved just fine, so just remove the name from the resolving locations
				CurrentThreadData.ResolvingLocations.Remove( e.Name );
			}
			
			// return the resolved assembly
			return assembly;
		}
		

		#endregion
				
		#region Load(AssemblyName)

        /// <summary>
        /// Loads an assembly with the given assembly name.
        /// </summary>
        [Description("Loads an assembly with the given assembly name.")]
        public static Assembly Load(AssemblyName assemblyName)
		{
		
			// assume we don't find the asembly
			Assembly assembly = null;
			
			// try
			try
			{
				// load the assembly if possible
				assembly = System.Reflection.Assembly.Load(assemblyName);
			}
			catch ( FileNotFoundException )
			{
				// try full searching for the assembly
				assembly = TrackAndLoad(assemblyName.Name);
				
				// if we didn't find the assembly then throw the original exception
				if ( assembly == null )
				{
					// A bare throw rethrows the original FileNotFoundException with its stack.
					// TrackAndLoad itself throws ArgumentNullException when it finds nothing, and
					// that exception escapes before this line is reached.
					throw;
				}
			}
			catch(FileLoadException)
			{
				// try full searching for the assembly
				assembly = TrackAndLoad(assemblyName.Name);
				
				// if we didn't find the assembly then throw the original exception
				if ( assembly == null )
				{
					// This branch is the same as the one above, but for FileLoadException, which
					// covers files that are found but fail to bind.
					throw;
				}
			}
		
			// return the loaded assembly
			return assembly;
		}

		#endregion

		#region Load(string)

        /// <summary>
        /// Loads an assembly with the given string assembly name.
        /// </summary>
        [Description("Loads an assembly with the given string assembly name.")]
        public static Assembly Load(string assemblyName)
		{
			// replace the older diagramming assembly name with IxdaLio
			if ( assemblyName.IndexOf("Dundas.Diagramming") !=  -1)
			{
				// The older names are rewritten before any load attempt. References saved under
				// those names then bind to the current assemblies.
				assemblyName = assemblyName.Replace("Dundas.Diagramming", "IxdaLio");
			}
			
			// replace the other older assembly names with the IxdaLio names
			assemblyName = assemblyName.Replace("Corgent.Diagramming.Toolbox", "IxdaLio.ToolBox");
			// Order matters here. The Toolbox rename runs first, so this broader replacement does
			// not turn "Corgent.Diagramming.Toolbox" into "IxdaLio.Toolbox".
			assemblyName = assemblyName.Replace("Corgent.Diagramming", "IxdaLio");
			// Only a whole ".Dom" segment is rewritten. Segments that merely start with "Dom",
			// such as ".Domain", are left as they are.
			assemblyName = Regex.Replace(assemblyName, @"\.Dom(?!\w)", ".CycadDOM");
			// This runs after the earlier renames, so it also catches names that became
			// "IxdaLio.ToolBox.Core" in the step before.
			assemblyName = assemblyName.Replace("IxdaLio.ToolBox.Core", "IxdaLio.ToolboxCore");

			// assume we don't find the asembly
			Assembly assembly = null;
			
			// try
			try
			{
				// check if the name is a distinct location to an actual assembly
				if ( assemblyName.ToLower().EndsWith(".dll") && File.Exists(assemblyName) )
				{
					// set the assembly location
					AssemblyName nameObj = new AssemblyName();
					// Binding by CodeBase loads from the exact file path rather than probing by
					// display name. It runs only when the string ends in ".dll" and the file
					// exists.
					nameObj.CodeBase = "file://" + assemblyName;
					
					// load the assembly from the specified location
					assembly = System.Reflection.Assembly.Load(nameObj);
				}
				
				// check if unable to find using the previous method
				if ( assembly == null )
				{
					// load the assembly if possible
					assembly = System.Reflection.Assembly.Load(assemblyName);
				}
			}
			catch ( FileNotFoundException )
			{
				// try full searching for the assembly
				assembly = TrackAndLoad(assemblyName);
				
				// if we didn't find the assembly then throw the original exception
				if ( assembly == null )
				{
					// The same fallback as Load(AssemblyName), applied to the remapped name
					// string. TrackAndLoad's own ArgumentNullException escapes instead when
					// nothing is found.
					throw;
				}
			}
			catch(FileLoadException)
			{
				// try full searching for the assembly
				assembly = TrackAndLoad(assemblyName);
				
				// if we didn't find the assembly then throw the original exception
				if ( assembly == null )
				{
					// This repeats the fallback for FileLoadException.
					throw;
				}
			}
		
			// return the loaded assembly
			return assembly;
		}

		#endregion

		#region PopLocations()

        /// <summary>
        /// Pops the last pushed collection of location off the location stack.
        /// </summary>
        [Description("Pops the last pushed collection of location off the location stack.")]
        public static void PopLocations()
		{
			// pop the current location stack
			CurrentThreadData.PopLocationStack();
		}
		
		#endregion
		
		#region PushLocations()

        /// <summary>
        /// Pushes the current collection of locations onto the location stack.
        /// </summary>
        [Description("Pushes the current collection of locations onto the location stack.")]
        public static void PushLocations()
		{
			// push the current location stack
			CurrentThreadData.PushLocationStack();
		}

        /// <summary>
        /// Pushes the current collection of locations onto the location stack.
        /// </summary>
        [Description("Pushes the current collection of locations onto the location stack.")]
        public static void PushLocations(StringCollection locations)
		{
			// push the given location collection
			CurrentThreadData.PushLocationStack(locations);
		}
		
		#endregion

		#region TrackAndLoad(string)

        /// <summary>
        /// Tracks and loads an assembly using full searching for the file.
        /// </summary>
        [Description("Tracks and loads an assembly using full searching for the file.")]
        private static Assembly TrackAndLoad(string assemblyName)
		{
			// assume we don't find the assembly
			Assembly assembly = null;
			
			// ensure we don't store any type data that might be attached to the name string
			string keyName = assemblyName;
			int separatorPos = keyName.IndexOf(',');
			if ( separatorPos != -1 )
			{
				// If there is no comma, the whole string is used as the key.
				keyName = keyName.Substring(0, separatorPos);
			}
			
			// try
			try
			{
				// LoadFrom would fail if trying to retrieve the file stream again
				if (keyName != @"CycadProcess.MinProcessLibrary")
				{
					// load from the key name
					assembly = System.Reflection.Assembly.Load(keyName);
				}
				
			}
			catch ( FileNotFoundException )
			{
				// set back to null
				assembly = null;
				
				// add the extension if it is not already there
				if ( !keyName.ToLower().EndsWith(".dll" ) )
				{
					// The extension is appended so that LoadFrom and Path.Combine probe a file
					// name. For example, "Foo" becomes "Foo.dll".
					keyName += ".dll";
				}
				
				// try
				try
				{
					// if it fails then load from the key name
					assembly = System.Reflection.Assembly.LoadFrom( keyName );
				}
				catch
				{
					// try each location
					foreach ( string assemblyLocation in AssemblyLocations )
					{
						// try
						try
						{
							// if it fails then load from the key name
							assembly = System.Reflection.Assembly.LoadFrom( Path.Combine( assemblyLocation, keyName ) );
							
							// stop searching once the assembly is found
							break;
						}
						catch ( FileNotFoundException )
						{
							// set back to null
							assembly = null;
						}
					}
				}
			}
		
			// if we don't have an assembly then throw
			if ( assembly == null )
			{
				// A search that finds nothing is signalled with an exception. The callers in Load
				// catch only FileNotFound and FileLoad exceptions, so this one propagates to them
				// instead of their rethrowing the original. Also, a non-FileNotFound failure
				// inside the location loop leaves the loop early.
				throw new ArgumentNullException();
			}
		
			// return the assembly
			return assembly;
		}

		#endregion
		
		#endregion
		
		#region Fields
		
		#region threadLocationStacks

		/// <summary>
		/// The assembly loader data for each thread.
		/// </summary>
		[Description("The assembly loader data for each thread.")]
		private static Hashtable threadLocationStacks = new Hashtable();

		#endregion
		
		#endregion
	}
}
