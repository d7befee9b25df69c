using System;
using System.Collections;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Base for pools that reuse instances. An object is either active (issued) or released (kept
	/// for reuse), never both; all bookkeeping is done under lock on the pool instance.
	/// </summary>
	public abstract class ObjectPoolBase : IObjectPool
	{		
		/// <summary>
		/// List of active objects in this pool (used to check whether object belongs to this pool)
		/// </summary>
		private Hashtable activeObjects = new Hashtable();
		
		/// <summary>
		/// List of released objects that can be reused later
		/// </summary>
		private Hashtable releasedObjects = new Hashtable();

		/// <summary>
		/// Creates new instance of ObjectPoolBase class</summary>
		protected ObjectPoolBase()
		{
		}

		/// <summary>
		/// Clear collection of released objects
		/// </summary>
		public void Clear()
		{
			// Active objects are dropped without being kept, so they are deactivated and disposed
			// before the released set is emptied.
			ReleaseAllObjects(false);
			lock (this)
			{
				foreach (object obj in releasedObjects.Keys)
				{
					if (obj is IDisposable)
					{
						(obj as IDisposable).Dispose();
					}
				}
				releasedObjects.Clear();
			}
		}

		/// <summary>When overridden in derived class, creates new instance of objects to be stored in a pool</summary>
		protected abstract object CreateNewInstance();

		#region IObjectPool Members

		object IObjectPool.GetObject()
		{
			lock (this)
			{
				object obj = null;
				bool firstUse = false;

				// Get object from a collection of released objects, if any
				if (releasedObjects.Count > 0)
				{
					// Hashtable has no "first" entry, so any released key is taken; callers get no
					// ordering guarantee.
					foreach (object key in releasedObjects.Keys)
					{
						obj = key;
						break;
					}

					firstUse = false;
					releasedObjects.Remove(obj);
				}
				else
				{
					// Ther're no any released objects, so create a new one
					obj = CreateNewInstance();
					firstUse = true;
				}

				// Mark object as active
				activeObjects.Add(obj, null);

			    // If activation throws, the object is removed from the active set and is then held
			    // by neither set, so it is dropped from the pool.
			    try
				{
					OnActivate(obj, firstUse);
					return obj;
				}
				catch
				{
					activeObjects.Remove(obj);
					throw;
				}
			}
		}

		void IObjectPool.ReleaseObject(object obj, bool keepInUse)
		{
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}

			lock (this)
			{
				// Only objects issued by this pool and not yet returned are accepted; releasing
				// the same object twice fails here.
				if (!activeObjects.ContainsKey(obj))
				{
					throw new ArgumentException("Specified object does not belong to the collection of active objects in this pool", "obj");
				}

				// Remove instance from the list of active objects
				activeObjects.Remove(obj);

				// Add instance to a collection of released objects for subsequent reuse
				if (keepInUse)
				{
					releasedObjects.Add(obj, null);
				}

				// When OnDeactivate throws, the object is already out of the active set and is not
				// kept, so it leaves the pool undisposed.
				try
				{
					OnDeactivate(obj);
				}
				catch
				{
					if (keepInUse)
					{
						releasedObjects.Remove(obj);
					}
					throw;
				}

				if (!keepInUse && obj is IDisposable)
				{
					((IDisposable)obj).Dispose();
				}
			}
		}

		/// <summary>Invoked when one of pooled objects is activated (issued to consumer)</summary>
		protected virtual void OnActivate(object obj, bool firstUse)
		{
		}

		/// <summary>Invoked when one of pooled objects is deactivated (returned by consumer to pool)</summary>
		protected virtual void OnDeactivate(object obj)
		{
		}

		public void ReleaseAllObjects(bool keepInUse)
		{
			object[] active;
			lock (this)
			{
				if (activeObjects.Count == 0)
				{
					return;
				}
				// Keys are copied and the set cleared first so OnDeactivate can run while the set
				// is not being enumerated.
				active = new object[activeObjects.Count];
				activeObjects.Keys.CopyTo(active, 0);
				activeObjects.Clear();


				foreach (object obj in active)
				{
					if (keepInUse)
					{
						releasedObjects.Add(obj, null);
					}

					try
					{
						OnDeactivate(obj);
					}
					catch
					{
						if (keepInUse)
						{
							releasedObjects.Remove(obj);
						}
						// A failing object stops the loop; the objects after it are no longer
						// active, kept or disposed.
						throw;
					}

					if (!keepInUse && obj is IDisposable)
					{
						(obj as IDisposable).Dispose();
					}
				}
			}
		}
		#endregion

		protected IObjectPool ObjectPool
		{
			get
			{
				return this;
			}
		}
	}
}
