using System;
using System.Collections;
using System.ComponentModel;

namespace IxdaLio.EditorBase.CommandManager
{
	/// <summary>
	///		Command Dictionary class
	/// </summary>
    [Description("Command Dictionary class.")]
	public sealed class CommandDictionary : DictionaryBase
	{ 
		/// <summary>
		///		Adds a command.
		/// </summary>
        [Description("Adds a command.")]
		public void Add (string name,ICommand command)
		{
			// The underlying Hashtable throws ArgumentException on a duplicate name and
			// ArgumentNullException on a null name. Use the indexer setter to replace an existing
			// entry.
			Dictionary.Add(name,command);
		}

		/// <summary>
		///		Checks for a command.
		/// </summary>
        [Description("Checks for a command.")]
		public bool Contains(string name)
		{
			return Dictionary.Contains(name);
		}

		/// <summary>
		///		Finds the first key for a command.
		/// </summary>
        [Description("Finds the first key for a command.")]
		public string FindFirst (ICommand command)
		{
			// This is a linear scan with reference comparison. Hashtable order is unspecified, so
			// "first" is not insertion order when one command is stored under several names.
			foreach (DictionaryEntry entry in Dictionary) 
			{
				if (entry.Value == command) 
				{
					return entry.Key as string;
				}
			}
			// Null means no name maps to this command.
			return null;
		}

		/// <summary>
		///		Removes a command.
		/// </summary>
        [Description("Removes a command.")]
		public void Remove(string name)
		{
			Dictionary.Remove(name);
		}

		/// <summary>
		///		Get/Set command via indexer.
		/// </summary>
        [Description("Gets or sets the ICommand with the specified name.")]
		public ICommand this[string name]
		{
			get 
			{ 
				// An unknown name returns null instead of throwing.
				return Dictionary[name] as ICommand;   
			}
			set
			{
				// Adds the name if it is absent, otherwise replaces the command stored under it.
				Dictionary[name] = value;
			}
		}
	}
}
