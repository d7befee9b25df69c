namespace IxdaLio.Registrar
{
	using System;
	using System.Collections;
	using System.ComponentModel;

	/// <summary>
	/// Registration Instance Map class.
	/// </summary>
	[Description("Registration Instance Map class.")]
	public sealed class RegistrationInstanceMap : DictionaryBase
	{
		/// <summary>
		/// Adds a registry component dictionary to the dictionary.
		/// </summary>
		/// <param name="folder">Name key.</param>
		/// <param name="dictionary">The RegistryComponentDictionary.</param>
		[Description("Adds a registry component dictionary to the dictionary.")]
		public void Add(string folder, RegistryComponentDictionary dictionary)
		{
			// Callers pass the folder already lower-cased, so lookups ignore case. A folder that
			// is already present makes the underlying Hashtable throw an ArgumentException.
			Dictionary.Add(folder, dictionary);
		}

		/// <summary>
		/// Determines if a registry component dictionary is in the dictionary.
		/// </summary>
		/// <param name="folder">The folder of the registry component dictionary to serach for.</param>
		/// <returns>True if the dictionary has the specified folder name.</returns>
		[Description("Determines if a registry component dictionary is in the dictionary.")]
		public bool Contains(string folder)
		{
			return Dictionary.Contains(folder);
		}

		/// <summary>
		/// Finds the key of the first instance of the registry component dictionary in the dictionary.
		/// </summary>
		/// <param name="dictionary">The RegistryComponentDictionary to find.</param>
		/// <returns>The folder name.</returns>
		[Description("Finds the key of the first instance of the registry component dictionary in the dictionary.")]
		public string FindFirst(RegistryComponentDictionary dictionary)
		{
			// Matches by reference, not by value. Hashtable order is not defined, so "first" means
			// whichever entry the enumeration reaches first.
			foreach(DictionaryEntry d in Dictionary)
			{
				if(d.Value == dictionary)
					return d.Key as string;
			}

			// Null means the dictionary is not held under any folder.
			return null;
		}

		/// <summary>
		/// Removes a registry component dictionary from the dictionary.
		/// </summary>
		/// <param name="folder">The folder of the registry component dictionary to remove.</param>
		[Description("Removes a registry component dictionary from the dictionary.")]
		public void Remove(string folder)
		{
			Dictionary.Remove(folder);
		}

		/// <summary>
		/// The RegistryComponentDictionary at a specified name.
		/// </summary>
		/// <param name="folder">The name of the RegistryComponentDictionary to find.</param>
		/// <returns>The RegistryComponentDictionary at the specified name or null if no RegistryComponentDictionary
		/// could be found at the specified name.</returns>
		[Description("The RegistryComponentDictionary at a specified name.")]
		public RegistryComponentDictionary this[string folder]
		{
			get
			{
				// Returns null for a missing folder instead of throwing, because the underlying
				// Hashtable indexer yields null.
				return Dictionary[folder] as RegistryComponentDictionary;
			}
			set
			{
				// Replaces the entry at an existing folder or adds a new one, with no duplicate
				// check.
				Dictionary[folder] = value;
			}
		}
	}
}
