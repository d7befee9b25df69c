#region Namespaces

using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;

#endregion

namespace IxdaLio.Utility
{
	/// <summary>
	/// Assembly Loader Data class.
	/// </summary>
	[Description("Assembly Loader Data class.")]
	internal class AssemblyLoaderData
	{
		#region Properties
		
		#region AssemblyLocations

		/// <summary>
		/// The current collection of assembly locations.
		/// </summary>
		[Description("The current collection of assembly locations.")]
		public StringCollection AssemblyLocations
		{
			// The returned collection is live and is replaced on each push or pop. Callers should
			// not keep it across a push or pop.
			get
			{
				return assemblyLocations;
			}
		}

		#endregion
		
		#region LocationStack

		/// <summary>
		/// The location stack for the loader class.
		/// </summary>
		[Description("The location stack for the loader class.")]
		public Stack LocationStack
		{
			// The stack holds the earlier location collections, with the most recent on top.
			get
			{
				return locationStack;
			}
		}

		#endregion
				
		#region ResolvingLocations

		/// <summary>
		/// The current collection of resolving locations.
		/// </summary>
		[Description("The current collection of resolving locations.")]
		public StringCollection ResolvingLocations
		{
			// These are the names currently being resolved on this thread. AssemblyLoader uses
			// them as a guard against re-entrant resolves.
			get
			{
				return resolvingLocations;
			}
		}

		#endregion
		
		#endregion
		
		#region Methods

		#region PopLocationStack()

		/// <summary>
		/// Pops the current location stack.
		/// </summary>
		[Description("Pops the current location stack.")]
		public void PopLocationStack()
		{
			// pop the process locations off the stack
			assemblyLocations = locationStack.Pop() as StringCollection;
		}
		
		#endregion
		
		#region PushLocationStack()

		/// <summary>
		/// Pushes the current location stack.
		/// </summary>
		[Description("Pushes the current location stack.")]
		public void PushLocationStack()
		{
			// push a copy of the current collection on the location stack
			locationStack.Push(assemblyLocations);
			
			// create a new collection for processing
			assemblyLocations = new StringCollection();
		}

		/// <summary>
		/// Pushes the current location stack.
		/// </summary>
		[Description("Pushes the current location stack.")]
		public void PushLocationStack(StringCollection locations)
		{
			// push a copy of the current collection on the location stack
			locationStack.Push(assemblyLocations);
			
			// create a new collection for processing
			assemblyLocations = locations;
		}
		
		#endregion
		
		#endregion
		
		#region Fields
				
		#region assemblyLocations

		/// <summary>
		/// The current collection of assembly locations.
		/// </summary>
		[Description("The current collection of assembly locations.")]
		private StringCollection assemblyLocations = new StringCollection();

		#endregion
				
		#region locationStack

		/// <summary>
		/// The location stack for the loader class.
		/// </summary>
		[Description("The location stack for the loader class.")]
		private Stack locationStack = new Stack();

		#endregion
				
		#region resolvingLocations

		/// <summary>
		/// The current collection of resolving locations.
		/// </summary>
		[Description("The current collection of resolving locations.")]
		private StringCollection resolvingLocations = new StringCollection();

		#endregion
		
		#endregion
	}
}
