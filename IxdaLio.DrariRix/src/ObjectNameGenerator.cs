/*
 * Produces names for objects. Root objects and collection objects get their cleaned friendly type
 * name, while children of a parent are named by an ObjectDescriptor cached per parent in a shared,
 * locked table. Every result then goes through the object's own generate-name event, which may
 * replace it. ReleaseObjectDescriptor drops a parent's cached descriptor.
 */
namespace IxdaLio.DrariRix
{
	using System;
	using System.Collections;
	using System.Text;

	public sealed class ObjectNameGenerator
	{
		/// <summary>
		/// Maps each parent object to its ObjectDescriptor. Every read and write happens under a
		/// lock on this table, because it is static and shared by all callers.
		/// </summary>
		private static Hashtable Descriptors = new Hashtable();

		private ObjectNameGenerator()
		{
		}

		public static string CreateUniqueObjectName ( BaseObject obj, BaseObject parent )
		{
			if ( obj == null )
			{
				throw new ArgumentNullException( "obj" );
			}

			string desiredName = "";

			if ( parent == null )
			{
				// Falls back to the type name when stripping characters leaves the friendly name
				// empty, for example when the friendly name consists only of spaces.
				desiredName = EnsureValidObjectName( obj.FriendlyTypeName );
				if ( IsValidObjectName( desiredName ) == false )
					desiredName = EnsureValidObjectName( obj.GetType().Name );
			}
			else if ( obj.GetType().IsSubclassOf( typeof(BaseObjectCollection) ) )
			{
				desiredName = EnsureValidObjectName( obj.FriendlyTypeName );
				if ( IsValidObjectName( desiredName ) == false )
					desiredName = EnsureValidObjectName( obj.GetType().Name );
			}
			else
			{
				desiredName = GetObjectDescriptor( parent ).GetObjectName( obj );
			}
			
			// Handlers get the name by reference and may overwrite it, and their value is what the
			// caller receives.
			obj.RaiseGenerateUniqueObjectNameEvent( ref desiredName, parent );
			
			return desiredName;
		}

		public static string CreateUniqueObjectName ( BaseObject obj, BaseObject parent, string desiredName )
		{
			if ( obj == null )
			{
				throw new ArgumentNullException( "obj" );
			}

			if ( desiredName == null )
			{
				throw new ArgumentNullException( "desiredName" );
			}

			if ( desiredName.Length == 0 )
			{
				throw new ArgumentNullException( "desiredName" );
			}

			string name = desiredName;
			
			if ( parent == null )
			{
				name = desiredName;
			}
			else if ( obj.GetType().IsSubclassOf( typeof(BaseObjectCollection) ) )
			{
				name = desiredName;
			}
			else
			{
				name = GetObjectDescriptor( parent ).GetObjectName( obj, desiredName );
			}
			
			obj.RaiseGenerateUniqueObjectNameEvent( ref name, parent );
			
			return name;
		}
		
		public static string EnsureValidObjectName ( string name )
		{
			StringBuilder newName = new StringBuilder( name );
			// Removes spaces, backslashes, slashes and the characters + - * < > = ?, so "Routing
			// Line-1" becomes "RoutingLine1".
			return newName.Replace( " ", "" ).Replace( @"\", "" ).Replace( "/", "" ).Replace( "+", "" ).Replace( "-", "" ).Replace( "*", "" ).Replace( "<", "" ).Replace( ">", "" ).Replace( "=", "" ).Replace( "?", "" ).ToString();
		}

		private static ObjectDescriptor GetObjectDescriptor ( BaseObject obj )
		{
			if ( obj == null )
			{
				throw new ArgumentNullException( "obj" );
			}

			lock( Descriptors )
			{
				// The descriptor is created on first use, so a parent keeps one descriptor across
				// calls until ReleaseObjectDescriptor removes it.
				if( !Descriptors.Contains( obj ) )
				{
					ObjectDescriptor descriptor = new ObjectDescriptor( obj );
					Descriptors[obj] = descriptor;
				}
				
				return (ObjectDescriptor)Descriptors[obj];
			}
		}

		public static bool IsValidObjectName ( string name )
		{
			if ( name.Length == 0 )
				return false;
			return true;
		}

		
		internal static void ReleaseObjectDescriptor ( BaseObject obj )
		{
			if ( obj == null )
			{
				throw new ArgumentNullException( "obj" );
			}
			
			lock( Descriptors )
			{
				Descriptors.Remove( obj );
			}
		}
	}
}
