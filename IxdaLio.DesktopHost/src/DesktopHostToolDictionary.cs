using System;
using System.Collections;

namespace IxdaLio.DesktopHost
{
	/// <summary>
	/// Desktop Host Tool Dictionary class.
	/// </summary>
	public sealed class DesktopHostToolDictionary : DictionaryBase
	{
		/// <summary>
		/// Adds a desktop host tool info.
		/// </summary>
		public void Add(DesktopHostToolInfo toolInfo)
		{
            // A duplicate name throws rather than replacing the existing tool.
            if (this.Contains(toolInfo.Name))
			{
				throw new Exception("A tool with that name already exists");
			}
            // Tools are keyed by their Name.
            this.Dictionary.Add(toolInfo.Name, toolInfo);
		}

		/// <summary>
		/// Checks for a desktop host tool info.
		/// </summary>
        public bool Contains(string name)
		{
			// A null name throws ArgumentNullException from the underlying Hashtable.
			return this.Dictionary.Contains(name);
		}

		/// <summary>
		/// Removes a desktop host tool info.
		/// </summary>
        public void Remove(string name)
		{
			// Removing a name that is not present does nothing.
			this.Dictionary.Remove(name);
		}

		/// <summary>
		/// The DesktopHostToolInfo for a specified tool.
		/// </summary>
		public DesktopHostToolInfo this[string name]
		{
			get
			{
                // Returns null for an unknown name.
                return this.Dictionary[name] as DesktopHostToolInfo;
			}
			set
			{
                // Adds or overwrites without the duplicate check in Add. The key need not match
                // the value's Name.
                this.Dictionary[name] = value;
			}
		}
	}
}
