using System;
using System.Collections;
using System.ComponentModel;

namespace IxdaLio.DesktopHost.Functionality {
	/// <summary>
	/// Preset Dictionary class.
	/// </summary>
	[Description("Preset Dictionary class.")]
	public sealed class PresetDictionary : DictionaryBase {
		#region Functions

		/// <summary>
		/// Adds a functional units to the dictionary.
		/// </summary>
		[Description("Adds a functional units to the dictionary.")]
		public void Add(string name, FunctionalUnitCollection functionalUnits) {
			// Throws if the name is already present; the indexer setter replaces instead.
			this.Dictionary.Add(name, functionalUnits);
		}

		/// <summary>
		/// Determines if a functional units is in the dictionary.
		/// </summary>
		[Description("Determines if a functional units is in the dictionary.")]
		public bool Contains(string name) {
			return this.Dictionary.Contains(name);
		}

		/// <summary>
		/// Removes a functional units from the dictionary.
		/// </summary>
		[Description("Removes a functional units from the dictionary.")]
		public void Remove(string name) {
			this.Dictionary.Remove(name);
		}
		#endregion
		#region Indexers

		/// <summary>
		/// The FunctionalUnitCollection at a specified name.
		/// </summary>
		[Description("The FunctionalUnitCollection at a specified name.")]
		public FunctionalUnitCollection this[string name] {
			get {
				// A missing name gives null rather than an exception.
				return this.Dictionary[name] as FunctionalUnitCollection;
			}
			set {
				this.Dictionary[name] = value;
			}
		}
		#endregion
	}
}
