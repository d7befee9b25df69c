using System;
using System.Collections;
using System.Threading;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Registry of layout engine types by name.
	/// </summary>
	public class LayoutEngines
	{
		#region Public Methods
        
		/// <summary>
		/// Creates layout engine intance
		/// </summary>
		/// <param name="name">Layout name</param>
		/// <param name="container">Element container</param>
		public static ILayoutEngine CreateEngineInstance( string name, IElementContainer container )
		{
			// The lookup is case-insensitive, so "tree" finds "Tree". This read and the one below
			// are not locked.
			if ( !engines.Contains( name ) )
				return null;

			Type type = engines[name] as Type;
			System.Reflection.ConstructorInfo constructor = 
				type.GetConstructor(new Type[]{typeof(IElementContainer)});

			// An engine is created only through a constructor that takes one IElementContainer; a
			// registered type without one yields null, as does a failed cast to ILayoutEngine.
			if(constructor == null)
				return null;
			else
				return constructor.Invoke(new object[]{container}) as ILayoutEngine;
		}

		/// <summary>
		/// Gets collection of registered layout names.
		/// </summary>
		public static string[] GetRegisteredNames( )
		{
			// Names are sorted after the lock is released, because the array is a private copy.
			string[] names;
			
			// lock collection tihs way to ensure thread safety		
			Monitor.Enter( engines );

			try
			{
				// create array to hold all names
				names = new string[engines.Count];
				// copy all element names from the collection
				engines.Keys.CopyTo( names, 0 );
			}
			finally
			{
				// unlock collection
				Monitor.Exit( engines );
			}

			//sort names
			Array.Sort(names);

			// return all names
			return names;
		}

		/// <summary>
		/// Gets layout engine's type registered for the specified name.
		/// </summary>
		/// <param name="name">Element's name to get registered type for</param>
		/// <returns>Returns layout engine's type or <b>null</b> if there is no element with such a name.</returns>
		public static Type GetRegisteredType( string name )
		{
			return engines.Contains( name ) ? (Type) engines[name] : null;
		}

		/// <summary>
		/// Gets all registered layout engine's types.
		/// </summary>
		public static Type[] GetRegisteredTypes( )
		{
			Type[] engineTypes;
			Type[] returnTypes;
			
			// lock collection tihs way to ensure thread safety		
			Monitor.Enter( engines );

			try
			{
				// create array to hold all types
				engineTypes = new Type[engines.Count];
				// copy all engine types from the collection
				engines.Values.CopyTo( engineTypes, 0 );
				// The array is a snapshot; later Register or Unregister calls do not change it.
				returnTypes = engineTypes;
			}
			finally
			{
				// unlock collection
				Monitor.Exit( engines );
			}

			// return all types
			return returnTypes;
		}

		/// <summary>
		/// Checks whether specified name is already in collection
		/// </summary>
		/// <param name="name">Layout name</param>
		public static bool IsRegistered( string name )
		{			
			return engines.Contains( name );
		}
		#endregion

		#region Public Static Methods
        
		/// <summary>
		/// Registers layout name and its type.
		/// </summary>
		/// <param name="name">Name of the layout type</param>
		/// <param name="type">Type of layout</param>
		public static void Register( string name, Type type )
		{
			// check layout name
			if ( name == null )
				throw new ArgumentNullException( "name" );
			// Empty names are refused.
			if ( name.Length == 0 )
				throw new ArgumentException( "Layout engine's name cannot be an empty string", "name" );

			// check type
			if ( type == null )
				throw new ArgumentNullException( "type" );

			// lock collection
			Monitor.Enter( engines );

			// The indexer replaces an existing registration of the same name, compared without
			// case, instead of throwing.
			try
			{
				// add new pair (name / element type) to collection
				engines[name] = type;
			}
			finally
			{
				// unlock collection
				Monitor.Exit( engines );
			}
		}

		/// <summary>
		/// Unregisers specific layout name.
		/// </summary>
		/// <param name="name">Name of the layout</param>
		public static void Unregister( string name )
		{
			// lock collection
			Monitor.Enter( engines );

			// Removing a name that is not registered is a no-op.
			try
			{
				// remove the element name from collection
				engines.Remove( name );
			}
			finally
			{
				// unlock collection
				Monitor.Exit( engines );
			}
		}
		#endregion

		#region Private Static Members
        
		static LayoutEngines()
		{
			// Equals method is case insensitive
			engines = new Hashtable(StringComparer.CurrentCultureIgnoreCase);
			// Built-in engines are registered once, when the class is first used, so code can
			// override or remove them afterwards.
			Register( "Swimlane", typeof( SwimlaneLayoutEngine ) );
			Register( "Flowchart", typeof( FlowChartLayoutEngine ) );
			Register( "Tree", typeof( TreeLayoutEngine ) );
			Register( "Radial", typeof( RadialLayoutEngine ) );
			Register( "Barycenter", typeof( BarycenterLayoutEngine) );
			Register( "Spring", typeof( SpringLayoutEngine ) );
			Register( "Hierarchical", typeof( HierarchicalLayoutEngine ) );
			Register( "Equally Distributed", typeof( EquallyDistributedLayoutEngine ) );
		}
        
		// Layout engine name / type map
		static private Hashtable engines;
		#endregion

		#region Not-supposed-to-be-inherited Methods
        
		/// <summary>
		/// Private constructor - the class should not be inherited.
		/// </summary>
		private LayoutEngines( )
		{
		}
		#endregion
	}
}
