using System;
using System.Collections;

namespace IxdaLio.DrariRix{
#region DisposableObjects class
	/// <summary>
	/// Represents a static class that contains method for resource management.
	/// </summary>
	public class DisposableObjects{
		#region Construction
		private DisposableObjects(){
		}
		#endregion
		#region Instance fields
		static private Hashtable activeObjects = new Hashtable();
		static private bool disposingAllObjects = false;
		#endregion
		#region Methods
		/// <summary>
		/// Adds dependency between disposable object and the owner.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <param name="disposableObject">Disposable object.</param>
		/// <param name="stillInUse">True if disposable object is still in use, false otherwise.</param>
		static public void AddDisposableObject(object owner, IDisposable disposableObject, bool stillInUse){
			// Both arguments are required; null for either throws.
			if(owner == null){
				throw new ArgumentNullException("owner");
			}
			if(disposableObject == null){
				throw new ArgumentNullException("disposableObject");
			}
			// When the owner cannot record undo actions, a no-longer-used object is disposed at
			// once instead of being tracked; elements that preserve page data on container change
			// are still tracked.
			if(!stillInUse && owner is BaseObject){
				if((owner as BaseObject).Application == null || !(owner as BaseObject).Application.CanRecordActions){
					if(!(owner is Element) || !(owner as Element).PreservePageDataOnContainerChange){
						disposableObject.Dispose();
						return;
					}
				}
			}			
			lock(activeObjects){
				Hashtable disposableObjects = activeObjects[owner] as Hashtable;
				if(disposableObjects == null){
					disposableObjects = new Hashtable();
					activeObjects[owner] = disposableObjects;
				}
				// Weak references let the tracked objects be collected; each reference object is a
				// new key, so adding the same object twice gives two entries.
				WeakReference reference = new WeakReference(disposableObject);
				disposableObjects[reference] = true;
			}
		}
	
		/// <summary>
		/// Adds dependency between a collection of disposable objects and the parent.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <param name="disposableObjects">Disposable objects.</param>
		/// <param name="stillInUse">True if disposable object is still in use, false otherwise.</param>
		static public void AddDisposableObjects(object owner, ICollection disposableObjects, bool stillInUse){
			if(owner == null){
				throw new ArgumentNullException("owner");
			}
			if(disposableObjects == null){
				throw new ArgumentNullException("disposableObjects");
			}
			// Unlike the single-object overload, this path disposes immediately without checking
			// PreservePageDataOnContainerChange.
			if(!stillInUse && owner is BaseObject){
				if((owner as BaseObject).Application == null || !(owner as BaseObject).Application.CanRecordActions){
					foreach(object disposableObject in disposableObjects){
						if(disposableObject is IDisposable){
							(disposableObject as IDisposable).Dispose();
						}
					}
					return;
				}
			}			
			lock(activeObjects){
				Hashtable currentDisposableObjects = activeObjects[owner] as Hashtable;
				if(currentDisposableObjects == null){
					currentDisposableObjects = new Hashtable();
					activeObjects[owner] = currentDisposableObjects;
				}
				foreach(object disposableObject in disposableObjects){
					// Entries that are not IDisposable are skipped silently.
					if(disposableObject is IDisposable){
						WeakReference reference = new WeakReference(disposableObject);
						currentDisposableObjects[reference] = true;
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the owner contains dependency to the specified disposable object.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <param name="disposableObject">Disposable object.</param>
		/// <returns>true if dependency exists; otherwise, false.</returns>
		static public bool Contains(object owner, object disposableObject){
			if(owner == null){
				throw new ArgumentNullException("owner");
			}
			if(disposableObject == null){
				throw new ArgumentNullException("disposableObject");
			}
			lock(activeObjects){
				Hashtable disposableObjects = activeObjects[owner] as Hashtable;
				if(disposableObjects != null){
					foreach(WeakReference wRef in disposableObjects.Keys){
						// Collected targets are treated as absent.
						if(wRef.IsAlive && wRef.Target == disposableObject){
							return true;
						}
					}
				}
				return false;
			}
		}
		
		/// <summary>
		/// Disposes all disposable objects.
		/// </summary>
		static public void DisposeAllObjects(){
			// The flag keeps a Dispose callback that re-enters this class from disposing or
			// changing the table while it is being walked.
			if(!disposingAllObjects){
				lock(activeObjects){
					disposingAllObjects = true;
					foreach(Hashtable disposableObjects in activeObjects.Values){
						foreach(WeakReference wRef in disposableObjects.Keys){
							if(wRef.IsAlive){
								(wRef.Target as IDisposable).Dispose();
							}
						}
						disposableObjects.Clear();
					}
					activeObjects.Clear();
					disposingAllObjects = false;
				}
			}
		}
		
		/// <summary>
		/// Disposes all disposable objects of specified hierarchical object.
		/// </summary>
		/// <param name="root">The hierarchical object.</param>
		static public void DisposeAllObjects(BaseObject root){
			if(root == null){
				throw new ArgumentNullException("root");
			}
			if(!disposingAllObjects){
				lock(activeObjects){
					disposingAllObjects = true;
					ArrayList disposedKeys = new ArrayList();
					foreach(object key in activeObjects.Keys){
						if(key is BaseObject){
							// Only the root and its descendants have their objects disposed, and
							// afterwards only their entries are removed from the table.
							if(key == root || BaseObject.IsDescendantObject(root,(key as BaseObject))){
								Hashtable disposableObjects = activeObjects[key] as Hashtable;
								foreach(WeakReference wRef in disposableObjects.Keys){
									if(wRef.IsAlive){
										(wRef.Target as IDisposable).Dispose();
									}
								}
								disposableObjects.Clear();
								disposedKeys.Add(key);
							}
						}
					}
					foreach(object key in disposedKeys){
						activeObjects.Remove(key);
					}
					disposingAllObjects = false;
				}
			}
		}

		/// <summary>
		/// Disposes all disposable objects related to specified owner.
		/// </summary>
		/// <param name="owner">The owner.</param>
		static public void DisposeObjects(object owner){
			if(owner == null){
				throw new ArgumentNullException("owner");
			}
			if(!disposingAllObjects){
				lock(activeObjects){
					Hashtable disposableObjects = activeObjects[owner] as Hashtable;
					if(disposableObjects != null){
						foreach(WeakReference wRef in disposableObjects.Keys){
							if(wRef.IsAlive){
								(wRef.Target as IDisposable).Dispose();
							}
						}
						disposableObjects.Clear();
					}
					// The owner entry is removed even when it had no objects.
					activeObjects.Remove(owner);
				}
			}
		}

		#endregion
	}
	#endregion
}
