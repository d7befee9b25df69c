using System;
using System.Collections;
using System.ComponentModel;

namespace IxdaLio.EditorBase.EditorComponentManager
{
	/// <summary>
	///		Editor Preferences Collection class
	/// </summary>
    [Description("Editor Preferences Collection class.")]
	public sealed class EditorPreferencesCollection : CollectionBase
	{
		/// <summary>
		///		Adds a editor preferences descriptor to the collection.
		/// </summary>
		/// <param name="descriptor">The descriptor to add.</param>
		/// <returns>The index of the newly added member.</returns>
        [Description("Adds a editor preferences descriptor to the collection.")]
		public int Add(EditorPreferencesDescriptor descriptor)
		{
			// Names must be unique within the collection. A duplicate throws before the list
			// changes, and a null descriptor throws NullReferenceException when its Name is read.
			if (Contains(descriptor.Name)) 
			{
				throw new Exception("Descriptor with that name already exists in the collection");
			}
			return List.Add(descriptor);
		}

		/// <summary>
		///		Determines if a editor preferences descriptor is in the collection.
		/// </summary>
		/// <param name="descriptor">The EditorPreferencesDescriptor.</param>
		/// <returns>True/False
		/// </returns>
        [Description("Determines if a editor preferences descriptor is in the collection.")]
		public bool Contains(EditorPreferencesDescriptor descriptor)
		{
			return List.Contains(descriptor);
		}

		/// <summary>
		///		Determines if a editor preferences with the given name is in the collection.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <returns>True/False</returns>
        [Description("Determines if a editor preferences with the given name is in the collection.")]
		public bool Contains(string name)
		{
			// This is a linear scan using string ==, so the match is ordinal and case-sensitive. A
			// null name matches a descriptor whose Name is null.
			foreach (EditorPreferencesDescriptor descriptor in List)
			{
				if (descriptor.Name == name)
				{ 
					return true;
				}
			}
			return false;
		}
        
		/// <summary>
		///		Returns the index of the editor preferences descriptor in the collection.
		/// </summary>
		/// <param name="descriptor">The editor preferences descriptor.</param>
		/// <returns>The index in the collection.</returns>
        [Description("Returns the index of the editor preferences descriptor in the collection.")]
		public int IndexOf(EditorPreferencesDescriptor descriptor)
		{
			return List.IndexOf(descriptor);
		}
        
		/// <summary>
		///		Inserts a editor preferences descriptor in the collection at a specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <param name="descriptor">The EditorPreferencesDescriptor.</param>
        [Description("Inserts a editor preferences descriptor in the collection at a specified index.")]
		public void Insert(int index,EditorPreferencesDescriptor descriptor)
		{
			// The same uniqueness rule as Add applies. It is checked first, so on failure nothing
			// is inserted.
			if (Contains(descriptor.Name)) 
			{
				throw new Exception("Descriptor with that name already exists in the collection");
			}
			List.Insert(index,descriptor);
		}
        
		/// <summary>
		///		Removes a editor preferences descriptor from the collection.
		/// </summary>
		/// <param name="descriptor">The EditorPreferencesDescriptor.</param>
        [Description("Removes a editor preferences descriptor from the collection.")]
		public void Remove(EditorPreferencesDescriptor descriptor)
		{
			// Removal matches the descriptor object, not its name.
			List.Remove(descriptor);
		}

		/// <summary>
		///		The EditorPreferencesDescriptor at a specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>The EditorPreferencesDescriptor</returns>
        [Description("The EditorPreferencesDescriptor at a specified index.")]
		public EditorPreferencesDescriptor this[int index]
		{
			get 
			{ 
				// The "as" cast yields null rather than throwing for a non-descriptor entry.
				return List[index] as EditorPreferencesDescriptor;   
			}
			set
			{
				// No name check happens here; uniqueness is enforced only by Add and Insert.
				List[index] = value;
			}
		}
	}
}
