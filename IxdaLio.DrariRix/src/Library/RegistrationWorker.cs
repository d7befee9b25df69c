/*
 * Registers and unregisters type assemblies in a TypeAssemblyManager that is kept as a registry
 * component of a given folder, first copying each assembly and the references beside it into the
 * application's own folder. Calls go BeginWork, then any number of Register or Unregister calls,
 * then EndWork: BeginWork fetches or creates the manager the other two use, and EndWork drops it.
 * Each Register or Unregister reports its outcome through the IResultOutput and turns exceptions
 * from loading or registering into a Failure message rather than rethrowing. In verbose mode, the
 * start, end and per-assembly messages are indented in matched pairs.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;

using IxdaLio.Registrar;
using IxdaLio.Utility;
using IxdaLio.ToolBox;
using IxdaLio.ToolBox.Utility;

namespace IxdaLio.DrariRix.Library
{
	/// <summary>
	/// The RegistrationWorker class encapsulates tasks performed during
	/// registration and unregistration of a type assembly.
	/// </summary>
	[Description("Registration Worker class.")]
	public class RegistrationWorker
	{
		[Description("The result output handler.")]
		private IResultOutput output;

		[Description("The folder for the registry file.")]
		private string registryFolder;

		/// <summary>
		/// Set by BeginWork and cleared by EndWork; Register and Unregister rely on it being set.
		/// </summary>
		[Description("The type assembly manager.")]
		private TypeAssemblyManager typeAssemblyManager;

		[Description("The verbose output flag.")]
		private bool verboseOutput;

		[Description("Constructor.")]
		public RegistrationWorker(string registryFolder, IResultOutput output, bool verboseOutput)
		{
			this.registryFolder = registryFolder;
			this.output = output;
			this.verboseOutput = verboseOutput;

		}

		[Description("Begins the work of registration (primes the worker).")]
		public void BeginWork()
		{
			 // Looks up the shared component under the key TypeAssemblyManager; when none exists a
			 // new one is created and added for the folder, so a later lookup on the same folder
			 // finds it.
			 typeAssemblyManager = RegistrationManager.GetRegistryComponents(registryFolder)["TypeAssemblyManager"] as TypeAssemblyManager;
			if(typeAssemblyManager == null) {
				
				typeAssemblyManager = new TypeAssemblyManager();
				RegistrationManager.AddRegistryComponent(registryFolder, typeAssemblyManager);
			}

			if(this.verboseOutput) {
				output.OutputResult(ResultOutputType.Message, "Registration started");
				// Paired with the Unindent in EndWork.
				output.Indent();
			}
		}

		[Description("Copy the referenced assembly to the application's folder recursively.")]
		private void CopyReferencedAssemblyToFolder(string sourceAssembly)
		{
			// Modules are copied only when the target folder lacks a file of this name or holds
			// one with an older file version; the referenced assemblies below are walked in either
			// case.
			bool copyAssembly = true;

			// Make sure we do not over write a newer version of this assembly, that is
			// already in the target directory.
			if(File.Exists(Path.Combine(this.Folder, Path.GetFileName(sourceAssembly)))){

				Version targetAssemblyVersion, sourceAssemblyVersion;
				targetAssemblyVersion = new Version(System.Diagnostics.FileVersionInfo.GetVersionInfo(Path.Combine(this.Folder, Path.GetFileName(sourceAssembly))).FileVersion);
				sourceAssemblyVersion = new Version(System.Diagnostics.FileVersionInfo.GetVersionInfo(sourceAssembly).FileVersion);

				if(targetAssemblyVersion >= sourceAssemblyVersion)
					if (targetAssemblyVersion == sourceAssemblyVersion)
						copyAssembly = false;   //we are already the same version as source.
					else 
						copyAssembly = false;   //we are newer, do not overwrite.
			}

			AssemblyName urlName = new AssemblyName();
			urlName.CodeBase = sourceAssembly;
			// Loading through a CodeBase yields the module and reference lists of the file at
			// sourceAssembly.
			Assembly assembly = Assembly.Load(urlName);
			
			// Copy all the modules of this assembly to the application's folder.
			if(copyAssembly == true) {
				foreach(Module module in assembly.GetModules()) {

					string targetPath = Path.Combine(this.Folder, Path.GetFileName(module.FullyQualifiedName));

					// Since assembly is already loaded, we'll move this one out of the way.
					if(File.Exists(targetPath)) {
						// Chooses a free name for the existing file: deleteMe_X.dll first, then
						// deleteMe_0_X.dll, deleteMe_1_X.dll and so on; count is only used once
						// the plain name is taken.
						int count = 0;
						string targetPathToDelete = Path.Combine(this.Folder, "deleteMe_" + Path.GetFileName(module.FullyQualifiedName));

						while(File.Exists(targetPathToDelete))
							targetPathToDelete = Path.Combine(this.Folder, "deleteMe_" + count++ + "_" + Path.GetFileName(module.FullyQualifiedName));
							
						// The renamed file is left for the deleteMe_* cleanup in
						// EnsureAssemblyIsLocal.
						File.Move(targetPath, targetPathToDelete);
						
						// Attempt to hide the deleted assembly so they don't hose the folder.
						try {
							// A failure to hide the file is ignored and does not stop the copy.
							File.SetAttributes(targetPathToDelete, File.GetAttributes(targetPathToDelete) | FileAttributes.Hidden);
						} catch {
						}
					}

					File.Copy(module.FullyQualifiedName, targetPath, true);
				}
			}
			
			// Recursively copy all referenced assemblies.
			foreach(AssemblyName reference in assembly.GetReferencedAssemblies()) {
				// Only references that have a location and sit in the same directory as
				// sourceAssembly, compared case-insensitively, are copied in turn; references
				// elsewhere are left where they are.
				Assembly refAssembly = Assembly.Load(reference);
				if(AssemblyLocationHelper.GetAssemblyLocation(refAssembly) != null)
					if(AssemblyLocationHelper.GetAssemblyPath(refAssembly).ToLower() == Path.GetDirectoryName(sourceAssembly).ToLower())
						this.CopyReferencedAssemblyToFolder(AssemblyLocationHelper.GetAssemblyLocation(refAssembly));
			}
		}

		[Description("Ends the work of registration (completes the worker).")]
		public void EndWork()
		{
			// A further Register or Unregister needs another BeginWork.
			typeAssemblyManager = null;

			if(this.verboseOutput) {
				output.Unindent();
				output.OutputResult(ResultOutputType.Message, "Registration completed");
			}
		}

		[Description("Ensures the given assembly is local to the application.")]
		private string EnsureAssemblyIsLocal(string assemblyLocation)
		{
			string newAssemblyLocation = assemblyLocation;

			try {
				// check assembly location
				if(Path.GetDirectoryName(assemblyLocation).ToLower() != this.Folder.ToLower()) {
					
					this.CopyReferencedAssemblyToFolder(assemblyLocation);
					// The returned path points at the copy in the application folder, keeping the
					// original file name.
					newAssemblyLocation = Path.Combine(this.Folder, Path.GetFileName(assemblyLocation));
				}								
			
			} finally {

				// Clean up all the files we attempted to delete, but left behind due to errors.
				foreach(string file in Directory.GetFiles(this.Folder, "deleteMe_*")) {
					try {
						File.Delete(file);
					} catch {
						// Do nothing, always expecting an exception.
					}				
				}
			}

			return newAssemblyLocation;
		}

		[Description("Registers the type assembly at the given location.")]
		public void Register(string assemblyLocation)
		{
			// Runs before the try, so an exception while making the assembly local reaches the
			// caller instead of becoming a Failure message.
			assemblyLocation = this.EnsureAssemblyIsLocal(assemblyLocation);

			try {
				if(this.verboseOutput) {
					output.OutputResult(ResultOutputType.Message, string.Format("Assembly: {0}", assemblyLocation));					
					output.Indent();
				}

				Assembly assembly = AssemblyLoader.Load(assemblyLocation);
				if(assembly == null)
					throw new Exception("Could not load assembly");

				ElementTypeAssembly ta = new ElementTypeAssembly();

				// Passing output only in verbose mode lets LoadFromAssembly write its own detail
				// lines; otherwise it gets null.
				if(this.verboseOutput)
					ta.LoadFromAssembly(assembly, output);
				else
					ta.LoadFromAssembly(assembly, null);

				// Entries are keyed by the loaded ElementTypeAssembly's AssemblyName, and an
				// existing entry is replaced rather than added again.
				if(this.typeAssemblyManager.TypeAssemblies.Contains(ta.AssemblyName))
					// Assembly has already been registered, so this will be a refresh operation that will overwrite the
					// existing assembly with the same name.
					this.typeAssemblyManager.TypeAssemblies[ta.AssemblyName] = ta;
				else
					// New assembly being registered.
					this.typeAssemblyManager.TypeAssemblies.Add(ta.AssemblyName, ta);
				
				// Verbose output omits the file name because the Assembly line above already shows
				// it.
				if(this.verboseOutput)
					output.OutputResult(ResultOutputType.Success, string.Format("Assembly registered, {0} instance types and {1} element types registered", ta.InstanceTypes.Count, ta.ElementTypes.Count));
				else
					output.OutputResult(ResultOutputType.Success, string.Format("Register: {0}, {1} instance types and {2} element types registered", Path.GetFileName(assembly.Location), ta.InstanceTypes.Count, ta.ElementTypes.Count));
					
			} catch(Exception e) {
				output.OutputResult(ResultOutputType.Failure, string.Format("{0} exception caught : {1}", assemblyLocation, e.Message));
			} finally {
				// Pairs with the Indent at the top of the try.
				if(this.verboseOutput)
					output.Unindent();
			}
		}

		[Description("Unregisters the type assembly at the given location.")]
		public void Unregister(string assemblyLocation)
		{			
			assemblyLocation = this.EnsureAssemblyIsLocal(assemblyLocation);

			try {
				if(this.verboseOutput) {
					output.OutputResult(ResultOutputType.Message, string.Format("Assembly: {0}", assemblyLocation));					
					output.Indent();
				}

				Assembly assembly = AssemblyLoader.Load(assemblyLocation);
				if(assembly == null)
					throw new Exception("Could not load assembly");

				// Removes the entry under the assembly's simple name.
				this.typeAssemblyManager.TypeAssemblies.Remove(assembly.GetName().Name);
				
				if(this.verboseOutput)
					output.OutputResult(ResultOutputType.Success, string.Format("Assembly unregistered"));
				else
					output.OutputResult(ResultOutputType.Success, string.Format("Unregister: {0}", Path.GetFileName(assembly.Location)));
			} catch(Exception e) {
				output.OutputResult(ResultOutputType.Failure, string.Format("{0} exception caught : {1}", assemblyLocation, e.Message));
			} finally {
				if(this.verboseOutput)
					output.Unindent();
			}
		}

		[Description("The folder where the application is running.")]
		private string Folder {
			get {
				// All copies and the cleanup of renamed files target this directory.
				return AssemblyLocationHelper.GetAssemblyPath();
			}
		}
	}
}
