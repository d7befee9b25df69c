/*
 * Registers and unregisters type assemblies in a registry component kept under a given folder.
 * BeginWork fetches the TypeAssemblyManager component from that folder, or creates and adds one.
 * Register and Unregister first copy the named assembly, and any referenced assemblies that sit
 * beside it, into the running application's folder. They then load that local copy and add,
 * replace or remove its entry in the manager. BeginWork must run before them, since both read
 * typeAssemblyManager, and EndWork drops it again.
 */
using System;
using System.Collections.Generic;

using System.Reflection;
using System.ComponentModel;

namespace IxdaLio.TypeAssemblyRegistration
{
	/// <summary>
	/// Registration Worker class.
	/// </summary>
	[Description("Registration Worker class.")]
	public class RegistrationWorker
	{
		/// <summary>
		/// The result output handler.
		/// </summary>
		[Description("The result output handler.")]
		ToolBox.Utility.IResultOutput output;

		/// <summary>
		/// The folder for the registry file.
		/// </summary>
		[Description("The folder for the registry file.")]
		private string registryFolder;

		/// <summary>
		/// The type assembly manager.
		/// </summary>
		[Description("The type assembly manager.")]
		private IxdaLio.DrariRix.Library.TypeAssemblyManager typeAssemblyManager;

		/// <summary>
		/// The verbose output flag.
		/// </summary>
		[Description("The verbose output flag.")]
		private bool verboseOutput;

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public RegistrationWorker(string registryFolder, ToolBox.Utility.IResultOutput output, bool verboseOutput)
		{
			// Only stores settings; nothing is loaded or changed until BeginWork.
			this.registryFolder = registryFolder;
			this.output = output;
			this.verboseOutput = verboseOutput;
		}
		/// <summary>
		/// Begins the work of registration (primes the worker).
		/// </summary>
		[Description("Begins the work of registration (primes the worker).")]
		public void BeginWork()
		{
			// The as cast gives null when the component found under that key is not a
			// TypeAssemblyManager, which falls through to creating one.
			typeAssemblyManager = Registrar.RegistrationManager.GetRegistryComponents(registryFolder)["TypeAssemblyManager"] as IxdaLio.DrariRix.Library.TypeAssemblyManager;
			if (typeAssemblyManager == null)
			{
				typeAssemblyManager = new IxdaLio.DrariRix.Library.TypeAssemblyManager();
				// Adding the new manager to the folder's registry lets later lookups in the same
				// folder find it.
				Registrar.RegistrationManager.AddRegistryComponent(registryFolder, typeAssemblyManager);
			}
			if (verboseOutput)
			{
				// This Indent pairs with the Unindent in EndWork, so messages between the two are
				// nested.
				output.OutputResult(ToolBox.Utility.ResultOutputType.Information, @"Registration started");
				output.Indent();
			}
		}

		/// <summary>
		/// Copy the referenced assembly to the application's folder recursively.
		/// </summary>
		[Description("Copy the referenced assembly to the application's folder recursively.")]
		private void CopyReferencedAssemblyToFolder(string sourceAssembly)
		{
			bool copyAssembly = true;
			if (System.IO.File.Exists(System.IO.Path.Combine(Folder, System.IO.Path.GetFileName(sourceAssembly))))
			{
				Version currentVersion = new Version(System.Diagnostics.FileVersionInfo.GetVersionInfo(System.IO.Path.Combine(this.Folder, System.IO.Path.GetFileName(sourceAssembly))).FileVersion);
				Version sourceVersion = new Version(System.Diagnostics.FileVersionInfo.GetVersionInfo(sourceAssembly).FileVersion);
				if (currentVersion >= sourceVersion)
				{
					if (currentVersion == sourceVersion)
					{
						copyAssembly = false;
					}
					else
					{
						copyAssembly = false;
					}
				}
			}
			// The source is loaded even when no copy is made, because its references must still be
			// walked.
			AssemblyName assemblyName = new AssemblyName();
			assemblyName.CodeBase = sourceAssembly;
			Assembly assembly = Assembly.Load(assemblyName);
			if (copyAssembly)
			{
				foreach (Module module in assembly.GetModules())
				{
					// Each module file of the assembly is copied into Folder under its own file
					// name.
					string fullyQualifiedFileName = System.IO.Path.Combine(Folder, System.IO.Path.GetFileName(module.FullyQualifiedName));
					if (System.IO.File.Exists(fullyQualifiedFileName))
					{
						int deleteCount = 0;
						// An existing target is moved aside to the first free name among
						// deleteMe_name, deleteMe_0_name, deleteMe_1_name and so on, so the copy
						// can write a fresh file under the original name.
						string deleteFile = System.IO.Path.Combine(Folder, "deleteMe_" + System.IO.Path.GetFileName(module.FullyQualifiedName));
						while (System.IO.File.Exists(deleteFile))
						{
							deleteFile = System.IO.Path.Combine(Folder, "deleteMe_" + deleteCount++.ToString() + "_" + System.IO.Path.GetFileName(module.FullyQualifiedName));
						}
						System.IO.File.Move(fullyQualifiedFileName, deleteFile);
						try
						{
							// Hiding the moved file is cosmetic, so any failure here is ignored.
							System.IO.File.SetAttributes(deleteFile, System.IO.File.GetAttributes(deleteFile)|System.IO.FileAttributes.Hidden);
						}
						catch {}
					}
					System.IO.File.Copy(module.FullyQualifiedName, fullyQualifiedFileName, true);
				}
			}
			// A reference is followed only when the helper gives it a location whose folder
			// matches the source's folder, compared without case, so references found elsewhere
			// are not copied.
			foreach (AssemblyName referencedAssemblyName in assembly.GetReferencedAssemblies())
			{
				// A reference that sits beside the source is loaded from there when it is not found by name.
				if (System.IO.File.Exists(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(sourceAssembly), referencedAssemblyName.Name + ".dll")))
					referencedAssemblyName.CodeBase = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(sourceAssembly), referencedAssemblyName.Name + ".dll");
				Assembly referencedAssembly = Assembly.Load(referencedAssemblyName);
				if (Utility.AssemblyLocationHelper.GetAssemblyLocation(referencedAssembly) != null)
				if (Utility.AssemblyLocationHelper.GetAssemblyPath(referencedAssembly).ToLower() == System.IO.Path.GetDirectoryName(sourceAssembly).ToLower())
				{
					// The recursive call applies the same version check and copying to each such
					// reference.
					CopyReferencedAssemblyToFolder(Utility.AssemblyLocationHelper.GetAssemblyLocation(referencedAssembly));
				}
			}
		}

		/// <summary>
		/// Ends the work of registration (completes the worker).
		/// </summary>
		[Description("Ends the work of registration (completes the worker).")]
		public void EndWork()
		{
			// Register or Unregister called after this point fail on the null manager and report
			// an error.
			typeAssemblyManager = null;
			if (verboseOutput)
			{
				output.Unindent();
				output.OutputResult(ToolBox.Utility.ResultOutputType.Information, @"Registration completed");
			}
		}

		/// <summary>
		/// Ensures the given assembly is local to the application.
		/// </summary>
		[Description("Ensures the given assembly is local to the application.")]
		private string EnsureAssemblyIsLocal(string assemblyLocation)
		{
			// A path typed relative to the working folder is made full, so folders compare as they are.
			assemblyLocation = System.IO.Path.GetFullPath(assemblyLocation);
			// When the file already lies in Folder, the full path is returned unchanged and
			// nothing is copied.
			string localAssemblyLocation = assemblyLocation;
			try
			{
				if (System.IO.Path.GetDirectoryName(assemblyLocation).ToLower() != this.Folder.ToLower())
				{
					CopyReferencedAssemblyToFolder(assemblyLocation);
					localAssemblyLocation = System.IO.Path.Combine(Folder, System.IO.Path.GetFileName(assemblyLocation));
				}
			}
			finally
			{
				// The finally block deletes every deleteMe_ file in Folder, including ones left by
				// earlier runs, even if copying threw; files that cannot be deleted stay for a
				// later sweep.
				foreach (string f in System.IO.Directory.GetFiles(Folder, "deleteMe_*"))
				{
					try
					{
						System.IO.File.Delete(f);
					}
					catch { }
				}
			}
			return localAssemblyLocation;
		}
		
		/// <summary>
		/// Registers the type assembly at the given location.
		/// </summary>
		[Description("Registers the type assembly at the given location.")]
		public void Register(string assemblyLocation)
		{
			// Called outside the try block, so copy failures reach the caller instead of being
			// reported as an error.
			assemblyLocation = EnsureAssemblyIsLocal(assemblyLocation);
			try
			{
				if (verboseOutput)
				{
					output.OutputResult(ToolBox.Utility.ResultOutputType.Information, string.Format(@"Assembly: {0}", assemblyLocation));
					output.Indent();
				}
				Assembly assembly = Assembly.LoadFrom(assemblyLocation);
				if (assembly == null)
					throw new Exception(@"Could not load assembly");
				IxdaLio.DrariRix.Library.ElementTypeAssembly elementTypeAssembly = new IxdaLio.DrariRix.Library.ElementTypeAssembly();
				// The output handler is passed only in verbose mode, so loading stays silent
				// otherwise.
				if (verboseOutput)
					elementTypeAssembly.LoadFromAssembly(assembly, output);
				else
					elementTypeAssembly.LoadFromAssembly(assembly, null);
				// An assembly that is already registered has its entry replaced, so registering it
				// again updates the entry instead of adding a second one.
				if (typeAssemblyManager.TypeAssemblies.Contains(elementTypeAssembly.AssemblyName))
				{
					typeAssemblyManager.TypeAssemblies[elementTypeAssembly.AssemblyName] = elementTypeAssembly;
				}
				else
				{
					typeAssemblyManager.TypeAssemblies.Add(elementTypeAssembly.AssemblyName, elementTypeAssembly);
				}
				// Verbose output omits the file name because it was already written above; the
				// short form includes it.
				if (verboseOutput)
					output.OutputResult(ToolBox.Utility.ResultOutputType.Confirmation, string.Format(@"Assembly registered, {0} instance types and {1} element types registered", elementTypeAssembly.InstanceTypes.Count, elementTypeAssembly.ElementTypes.Count));
				else
					output.OutputResult(ToolBox.Utility.ResultOutputType.Confirmation, string.Format(@"Register: {0}, {1} instance types and {2} element types registered", System.IO.Path.GetFileName(assembly.Location), elementTypeAssembly.InstanceTypes.Count, elementTypeAssembly.ElementTypes.Count));
			}
			catch (Exception exception)
			{
				// Errors inside the try are reported through the output handler and not rethrown,
				// so Register returns normally.
				output.OutputResult(ToolBox.Utility.ResultOutputType.Error, string.Format(@"{0} exception caught : {1}", assemblyLocation, exception.Message));
			}
			finally
			{
				// Pairs with the Indent done when verbose output starts, so nesting stays balanced
				// on failure too.
				if (verboseOutput)
					output.Unindent();
			}
		}

		/// <summary>
		/// Unregisters the type assembly at the given location.
		/// </summary>
		[Description("Unregisters the type assembly at the given location.")]
		public void Unregister(string assemblyLocation)
		{
			// Unregistering also copies the assembly into Folder first, as Register does.
			assemblyLocation = EnsureAssemblyIsLocal(assemblyLocation);
			try
			{
				if (verboseOutput)
				{
					output.OutputResult(ToolBox.Utility.ResultOutputType.Information, string.Format(@"Assembly: {0}", assemblyLocation));
					output.Indent();
				}
				Assembly assembly = Assembly.LoadFrom(assemblyLocation);
				if (assembly == null)
					throw new Exception(@"Could not load assembly");
				// The entry is removed by the loaded assembly's simple name.
				typeAssemblyManager.TypeAssemblies.Remove(assembly.GetName().Name);
				if (verboseOutput)
					output.OutputResult(ToolBox.Utility.ResultOutputType.Confirmation, string.Format(@"Assembly unregistered"));
				else
					output.OutputResult(ToolBox.Utility.ResultOutputType.Confirmation, string.Format(@"Unregister: {0}", System.IO.Path.GetFileName(assembly.Location)));
			}
			catch (Exception exception)
			{
				output.OutputResult(ToolBox.Utility.ResultOutputType.Error, string.Format(@"{0} exception caught : {1}", assemblyLocation, exception.Message));
			}
			finally
			{
				if (verboseOutput)
					output.Unindent();
			}
		}

		/// <summary>
		/// The folder where the application is running.
		/// </summary>
		[Description("The folder where the application is running.")]
		private string Folder
		{
			get
			{
				// Read on every access, so each path comparison and copy target uses the helper's
				// current answer.
				return Utility.AssemblyLocationHelper.GetAssemblyPath();
			}
		}
	}
}
