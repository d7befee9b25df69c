/*
 * Maps Guid ids to objects held only through weak references, so the table does not keep its
 * objects alive. A lookup treats a collected object as absent and drops its entry along the way,
 * which lets an id be reused once its object is gone. The public methods check presence first and
 * throw on a duplicate or missing id; the private overloads can skip that check.
 */
using System;
using System.ComponentModel;
using System.Collections;

namespace IxdaLio.Serialization
{

	#region Referenced Object Table Class

	[Description("Referenced Object Table class.")]
	public class ReferencedObjectTable
	{

		#region Private Data

		[Description("The hashtable that will hold the objects in the system.")]
		private Hashtable				objectTable							= new Hashtable();

		#endregion

		#region Methods

		[Description("Adds an object to the ROT.")]
		public void AddObject( Guid objectId, object instance )
		{
			AddObject( objectId, instance, true );
		}

		[Description("Adds an object to the ROT.")]
		private void AddObject( Guid objectId, object instance, bool checkContents )
		{
			// A collected object's old entry is removed by ContainsObject here, so the Add below
			// does not fail on a duplicate key.
			if( checkContents && ContainsObject( objectId ) )
			{
				throw new ArgumentException("Object ID is already used in the ROT","objectId");
			}
			if( instance ==  null )
			{
				throw new ArgumentNullException("instance","Object instance cannot be null");
			}
			System.WeakReference	weakReference				= new WeakReference( instance );
			objectTable.Add( objectId, weakReference );
		}

		[Description("Determines if the ROT contains an object and if the object is still alive.")]
		public bool ContainsObject( Guid objectId )
		{
			if( !objectTable.ContainsKey( objectId ) )
			{
				return false;
			}
			// Besides testing liveness, this lookup removes the entry when its target has been
			// collected.
			if( GetObject( objectId, false ) == null )
			{
				return false;	// Object is no longer alive.
			}
			return true;
		}

		[Description("Gets an object in the ROT.")]
		public object GetObject( Guid objectId )
		{
			return GetObject( objectId, true );
		}

		[Description("Gets an object in the ROT.")]
		private object GetObject( Guid objectId, bool checkContents )
		{
			if( checkContents && !ContainsObject( objectId ) )
			{
				throw new ArgumentException("Object ID is not used in the ROT","objectId");
			}
			System.WeakReference	weakReference				= objectTable[objectId] as WeakReference;
			// A dead entry is removed and null is returned, and ContainsObject relies on that
			// null.
			if( !weakReference.IsAlive )
			{
				RemoveObject( objectId, checkContents );
				return null;
			}
			return weakReference.Target;
		}

		[Description("Removes an object from the ROT.")]
		public void RemoveObject( Guid objectId )
		{
			RemoveObject( objectId, true );
		}

		[Description("Removes an object from the ROT.")]
		private void RemoveObject( Guid objectId, bool checkContents )
		{
			if( checkContents && !ContainsObject( objectId ) )
			{
				throw new ArgumentException("Object ID is not used in the ROT","objectId");
			}
			objectTable.Remove( objectId );
		}

		#endregion

	}

	#endregion

}
