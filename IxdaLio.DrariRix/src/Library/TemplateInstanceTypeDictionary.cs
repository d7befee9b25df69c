using System;
using System.Collections;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Library
{
	/// <summary>
	/// Template Instance Type Dictionary class
	/// </summary>
	[Description("Template Instance Type Dictionary class")]
	public sealed class TemplateInstanceTypeDictionary : DictionaryBase
	{
		/// <summary>
		/// The element type assembly that owns this dictionary.
		/// </summary>
		[Description("The element type assembly that owns this dictionary.")]
		private ElementTypeAssembly owner;

		/// <summary>
		/// Constructor
		/// </summary>
		[Description("Constructor")]
		public TemplateInstanceTypeDictionary( ElementTypeAssembly owner)
		{
			this.owner = owner;
		}

		/// <summary>
		/// The TemplateInstanceType at a specified name
		/// </summary>
		[Description("The TemplateInstanceType at a specified name")]
		public TemplateInstanceType this[string name]
		{
			get
			{
				return Dictionary[name] as TemplateInstanceType;
			}
			set
			{
				Dictionary[name] = value;
			}
		}

		/// <summary>
		/// Add a instance type
		/// </summary>
		[Description("Add a instance type")]
		public void Add(string name, TemplateInstanceType instanceType)
		{
			// A duplicate name makes Dictionary.Add throw, while the indexer setter replaces the
			// existing entry instead.
			Dictionary.Add(name, instanceType);
		}

		/// <summary>
		/// Check for a instance type
		/// </summary>
		[Description("Check for a instance type")]
		public bool Contains(string name)
		{
			return Dictionary.Contains(name);
		}

		/// <summary>
		/// Handle the clear event
		/// </summary>
		[Description("Handle the clear event")]
		protected override void OnClear()
		{
			// Runs before the entries are removed, so every stored type still sees its owner reset
			// to null; afterwards the dictionary would be empty.
			foreach( DictionaryEntry entry in Dictionary)
			{
				TemplateInstanceType templateInstanceType = entry.Value as TemplateInstanceType;
				if ( templateInstanceType != null)
				{
					// Entries that are not TemplateInstanceType are skipped rather than failing
					// the clear.
					templateInstanceType.Owner = null;
				}
			}

			base.OnClear ();
		}

		/// <summary>
		/// Handle the clear complete event
		/// </summary>
		[Description("Handle the clear complete event")]
		protected override void OnClearComplete()
		{
			base.OnClearComplete ();
			// owner is never null-checked, so a dictionary built with a null owner throws here;
			// only the owner's own Owner may be missing.
			if ( owner.Owner != null)
			{
				// Every completed clear, insert, remove or set marks the document dirty, even
				// clearing an already empty dictionary.
				owner.Owner.RaiseDirtyNotificationEvent();
			}
		}

		/// <summary>
		/// Handle the insert event
		/// </summary>
		[Description("Handle the insert event")]
		protected override void OnInsert(object key, object item)
		{
			base.OnInsert (key, item);
			TemplateInstanceType templateInstanceType = item as TemplateInstanceType;
			if ( templateInstanceType != null)
			{
				// Ownership is assigned before the entry is stored; if the insert then fails, for
				// example on a duplicate key, the item keeps this owner.
				templateInstanceType.Owner = owner;
			}
		}

		/// <summary>
		/// Handle the insert complete event
		/// </summary>
		[Description("Handle the insert complete event")]
		protected override void OnInsertComplete(object key, object item)
		{
			base.OnInsertComplete (key, item);
			if ( owner.Owner != null)
			{
				owner.Owner.RaiseDirtyNotificationEvent();
			}
		}

		/// <summary>
		/// Handle the remove event
		/// </summary>
		[Description("Handle the remove event")]
		protected override void OnRemove(object key, object item)
		{
			// The owner link is dropped before removal, so the old item no longer points at this
			// assembly once it leaves the dictionary.
			TemplateInstanceType templateInstanceType = item as TemplateInstanceType;
			if ( templateInstanceType != null)
			{
				templateInstanceType.Owner = null;
			}
			base.OnRemove (key, item);
		}

		/// <summary>
		/// Handle the remove complete event
		/// </summary>
		[Description("Handle the remove complete event")]
		protected override void OnRemoveComplete(object key, object item)
		{
			base.OnRemoveComplete (key, item);
			if ( owner.Owner != null)
			{
				owner.Owner.RaiseDirtyNotificationEvent();
			}
		}

		/// <summary>
		/// Handle the set event
		/// </summary>
		[Description("Handle the set event")]
		protected override void OnSet(object key, object oldItem, object newItem)
		{
			// Replacing an entry detaches the old item first, then attaches the new one, so the
			// same name never leaves two items claiming this owner.
			TemplateInstanceType templateInstanceType = oldItem as TemplateInstanceType;
			if ( templateInstanceType != null)
			{
				templateInstanceType.Owner = null;
			}
			base.OnSet (key, oldItem, newItem);
			templateInstanceType = newItem as TemplateInstanceType;
			if ( templateInstanceType != null)
			{
				templateInstanceType.Owner = owner;
			}
		}

		/// <summary>
		/// Handle the set complete event
		/// </summary>
		[Description("Handle the set complete event")]
		protected override void OnSetComplete(object key, object oldItem, object newItem)
		{
			base.OnSetComplete (key, oldItem, newItem);
			if ( owner.Owner != null)
			{
				owner.Owner.RaiseDirtyNotificationEvent();
			}
		}

		/// <summary>
		/// Remove a instance type
		/// </summary>
		[Description("Remove a instance type")]
		public void Remove(string name)
		{
			// Removing a name that is not present changes nothing and raises no dirty
			// notification.
			Dictionary.Remove(name);
		}
}
}
