namespace IxdaLio.Registrar
{
	using System;
	using System.Collections;
	using System.ComponentModel;

	/// <summary>
	/// Registry Component Dictionary class
	/// </summary>
	[Description("Registry Component Dictionary class")]
	public sealed class RegistryComponentDictionary : DictionaryBase
	{
		/// <summary>
		/// The registry manager which owns this component dictionary.
		/// </summary>
		[Description("The registry manager which owns this component dictionary.")]
		private RegistrationManager owner;
		/// <summary>
		/// The registry folder for this component dictionary.
		/// </summary>
		[Description("The registry folder for this component dictionary.")]
		private string registryFolder;

		/// <summary>
		/// Constructor
		/// </summary>
		[Description("Constructor")]
		public RegistryComponentDictionary(RegistrationManager owner, string registryFolder)
		{
			// The owner supplies Hook and Unhook for every inserted or removed component. It must
			// not be null.
			this.owner = owner;
			this.registryFolder = registryFolder;
		}

		/// <summary>
		/// Add a registry component
		/// </summary>
		[Description("Add a registry component")]
		public void Add(string name, IRegistryComponent component)
		{
			// Keys are component names and are case-sensitive, unlike folder keys. A duplicate
			// name throws.
			Dictionary.Add(name, component);
		}

		/// <summary>
		/// Check for a registry component
		/// </summary>
		[Description("Check for a registry component")]
		public bool Contains(string name)
		{
			return Dictionary.Contains(name);
		}

		/// <summary>
		/// Find first key for a registry component
		/// </summary>
		[Description("Find first key for a registry component")]
		public string FindFirst(IRegistryComponent component)
		{
			foreach(DictionaryEntry d in Dictionary)
			{
				// Matches by reference. Null means the component is not in this dictionary.
				if(d.Value == component)
					return d.Key as string;
			}
			return null;
		}

		/// <summary>
		/// Handle the clear event
		/// </summary>
		[Description("Handle the clear event")]
		protected override void OnClear()
		{
			IRegistryComponent component;
			// OnClear runs before the entries are removed, so every component can still be reached
			// here to be detached.
			foreach(DictionaryEntry d in Dictionary)
			{
				component = d.Value as IRegistryComponent;

				if(component == null)
					continue;

				owner.Unhook(component);
				// Clearing the owner and folder stops a detached component from being tied back to
				// this registry.
				component.Owner = null;
				component.RegistryFolder = null;

				IDisposable disposable = component as IDisposable;
				if(disposable != null)
					disposable.Dispose();
			}
			base.OnClear();
		}

		/// <summary>
		/// Handle the insert event
		/// </summary>
		[Description("Handle the insert event")]
		protected override void OnInsert(Object key, Object item)
		{
			// The base call runs first, before the component is hooked and tagged. After this, its
			// changes trigger a save of this folder.
			base.OnInsert(key, item);
			IRegistryComponent component = item as IRegistryComponent;

			if(component == null)
				return;

			owner.Hook(component);
			component.Owner = owner;
			component.RegistryFolder = registryFolder;
		}

		/// <summary>
		/// Handle the remove event
		/// </summary>
		[Description("Handle the remove event")]
		protected override void OnRemove(Object key, Object item)
		{
			IRegistryComponent component = item as IRegistryComponent;

			if(component != null)
			{
				// Unhooking comes before disposal, so any notification raised during Dispose does
				// not save the registry.
				owner.Unhook(component);
				component.Owner = null;
				component.RegistryFolder = null;

				IDisposable disposable = component as IDisposable;
				if(disposable != null)
					disposable.Dispose();
			}
			base.OnRemove (key, item);
		}

		/// <summary>
		/// Handle the set event
		/// </summary>
		[Description("Handle the set event")]
		protected override void OnSet(Object key, Object oldItem, Object newItem)
		{
			IRegistryComponent component = oldItem as IRegistryComponent;

			if(component != null)
			{
				// A replaced component is detached but, unlike a removed one, it is not disposed.
				owner.Unhook(component);
				component.Owner = null;
				component.RegistryFolder = null;
			}
		
			base.OnSet (key, oldItem, newItem);
			component = newItem as IRegistryComponent;

			if(component != null) 
			{
				// The new component is hooked only after the old one is released, so only the new
				// component can trigger saves for this key.
				owner.Hook(component);
				component.Owner= owner;
				component.RegistryFolder = registryFolder;
			}
		}

		/// <summary>
		/// Remove a registry component
		/// </summary>
		[Description("Remove a registry component")]
		public void Remove(string name)
		{
			Dictionary.Remove(name);
		}

		/// <summary>
		/// The IRegistryComponent at a specified name
		/// </summary>
		[Description("The IRegistryComponent at a specified name")]
		public IRegistryComponent this[string name]
		{
			get
			{
				return Dictionary[name] as IRegistryComponent;
			}
			set
			{
				// Setting a name that already exists raises OnSet. Setting a new name raises
				// OnInsert.
				Dictionary[name] = value;
			}
		}
	}
}
