/*
 * Holds ElementTypeAssembly objects keyed by string name for one TypeAssemblyManager, using
 * DictionaryBase's hooks to set each stored assembly's Owner to that manager while it is held and
 * back to null when it is removed, replaced or cleared. After every completed insert, set, remove
 * or clear, it calls the manager's RaiseDirtyNotificationEvent. The owner must be non-null, or
 * those completion hooks throw.
 */
using System;
using System.Collections;
using System.Drawing.Design;
using System.Security.Permissions;

namespace IxdaLio.DrariRix.Library
{
	#region ElementTypeAssemblyDictionary
	[Serializable]
	[System.ComponentModel.Description("Template Type Assembly Dictionary class.")]
	public sealed class ElementTypeAssemblyDictionary : DictionaryBase
	{
		#region Member Variables
		[System.ComponentModel.Description("The type assembly manager which owns this dictionary.")]
		private TypeAssemblyManager owner = null;
		#endregion

		[System.ComponentModel.Description("Constructor.")]
		public ElementTypeAssemblyDictionary (TypeAssemblyManager owner)
		{
			this.owner = owner;
		}

		[System.ComponentModel.Description("Add a type assembly.")]
		public void Add (String name, ElementTypeAssembly typeAssembly)
		{
			// Throws ArgumentException if the name is already a key, because the base Hashtable
			// rejects duplicate keys.
			this.Dictionary.Add (name, typeAssembly);
		}

		[System.ComponentModel.Description("Check for a type assembly.")]
		public bool Contains (String name)
		{
			return this.Dictionary.Contains (name);
		}

		[System.ComponentModel.Description("Handle the clear event.")]
		protected override void OnClear ()
		{
			// Owners are cleared while the entries still exist, before the base clear empties the
			// table.
			foreach (DictionaryEntry entry in this.Dictionary)
			{
				ElementTypeAssembly typeAssembly = entry.Value as ElementTypeAssembly;
				if (typeAssembly != null)
				{
					typeAssembly.Owner = null;
				}
			}

			base.OnClear ();
		}

		[System.ComponentModel.Description("Handle the clear complete event.")]
		protected override void OnClearComplete ()
		{
			base.OnClearComplete ();
			// A clear raises the dirty notification once, however many entries were removed.
			this.owner.RaiseDirtyNotificationEvent ();
		}

		[System.ComponentModel.Description("Handle the insert event.")]
		protected override void OnInsert (Object key, Object item)
		{
			base.OnInsert (key, item);
			
			ElementTypeAssembly typeAssembly = item as ElementTypeAssembly;
			if (typeAssembly != null)
			{
				// Owner is set only after the base hook has run, so the item is claimed only if
				// validation passes.
				typeAssembly.Owner = this.owner;
			}
		}

		[System.ComponentModel.Description("Handle the insert complete event.")]
		protected override void OnInsertComplete (Object key, Object item)
		{
			base.OnInsertComplete (key, item);
			this.owner.RaiseDirtyNotificationEvent ();
		}

		[System.ComponentModel.Description("Handle the remove event.")]
		protected override void OnRemove (Object key, Object item)
		{
			// The removed assembly is detached before the base removal.
			ElementTypeAssembly elementTypeAssembly = item as ElementTypeAssembly;
			if (elementTypeAssembly != null)
			{
				elementTypeAssembly.Owner = null;
			}

			base.OnRemove (key, item);
		}

		[System.ComponentModel.Description("Handle the remove complete event.")]
		protected override void OnRemoveComplete (Object key, Object item)
		{
			base.OnRemoveComplete (key, item);
			this.owner.RaiseDirtyNotificationEvent ();
		}
		
		[System.ComponentModel.Description("Handle the set event.")]
		protected override void OnSet (Object key, Object oldItem, Object newItem)
		{
			// A replaced assembly loses its owner and the new one gains it; writing a new key
			// through the indexer comes here with oldItem null, not through OnInsert.
			ElementTypeAssembly oldTypeAssembly = oldItem as ElementTypeAssembly;
			if (oldTypeAssembly != null)
			{
				oldTypeAssembly.Owner = null;
			}

			base.OnSet (key, oldItem, newItem);

			ElementTypeAssembly newTypeAssembly = newItem as ElementTypeAssembly;
			if (newTypeAssembly != null)
			{
				newTypeAssembly.Owner = this.owner;
			}
		}

		[System.ComponentModel.Description("Handle the set complete event.")]
		protected override void OnSetComplete (Object key, Object oldItem, Object newItem)
		{
			base.OnSetComplete (key, oldItem, newItem);
			this.owner.RaiseDirtyNotificationEvent ();
		}

		[System.ComponentModel.Description("Remove a type assembly.")]
		public void Remove (String name)
		{
			this.Dictionary.Remove (name);
		}

		[System.ComponentModel.Description("Removes type assemblies by prefix.")]
		public void RemoveByPrefix (String prefix)
		{
			// Keys are gathered first because removing entries while enumerating the table would
			// throw InvalidOperationException.
			ArrayList toRemove = new ArrayList ();
			foreach (DictionaryEntry entry in this.Dictionary)
			{
				// For example, prefix "ab" matches keys "abc" and "ab" but not "xab".
				if ((entry.Key as String).StartsWith (prefix))
				{
					toRemove.Add (entry.Key as String);
				}
			}

			foreach (String entry in toRemove)
			{
				// Each removal runs the OnRemove hooks, so every matched key gets its own dirty
				// notification.
				this.Dictionary.Remove (entry);
			}
		}

		[System.ComponentModel.Description("The ElementTypeAssembly at a specified name.")]
		public ElementTypeAssembly this [String name]
		{
			get
			{
				// Returns null for a name that is not a key.
				return this.Dictionary [name] as ElementTypeAssembly;
			}
			set
			{
				this.Dictionary [name] = value;
			}
		}
	} //ElementTypeAssemblyDictionary
	#endregion
} //IxdaLio.DrariRix.Library
