#region Using Directives

using System;
using System.Collections;
using System.ComponentModel;

#endregion

namespace IxdaLio.DesktopHost.Modifiers
{
	/// <summary>
	/// Modifier Latched Value Collection class.
	/// </summary>
	/// <remarks>
	/// A modifier value collection is owned by a desktop modifier, and functions as
	/// a "collection" or "enumeration" of modifier values.
	/// </remarks>
	[Description("Modifier Latched Value Collection class.")]
	public sealed class ModifierValueCollection : CollectionBase
	{
		#region Construction

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="owner">The owning desktop modifier.</param>
		[Description("Constructor")]
		public ModifierValueCollection(IDesktopModifier owner)
		{
			this.owner = owner;
		}

		#endregion

		#region Properties

		/// <summary>
		/// The ModifierValue at the specified index.
		/// </summary>
		[Description("The ModifierValue at the specified index.")]
		public ModifierValue this[int index]
		{
			get
			{
				// A negative or too large index throws ArgumentOutOfRangeException.
				return List[index] as ModifierValue;
			}
			set
			{
				List[index] = value;
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Adds a modifier value to the end of the collection.
		/// </summary>
		/// <param name="modifierValue">The modifier value.</param>
		/// <returns>The index value of the added modifier value.</returns>
		[Description("Adds a modifier value to the end of the collection.")]
		public int Add(ModifierValue modifierValue)
		{
			// Duplicates are allowed, but a null value throws ArgumentNullException from the
			// default CollectionBase validation. The returned index equals the Count before the
			// add.
			return List.Add(modifierValue);
		}

		/// <summary>
		/// Checks for a modifier value in the collection.
		/// </summary>
		/// <param name="modifierValue">The modifier value.</param>
		/// <returns><i>True</i> if the modifier value is present.</returns>
		[Description("Checks for a modifier value in the collection.")]
		public bool Contains(ModifierValue modifierValue)
		{
			return List.Contains(modifierValue);
		}

		/// <summary>
		/// Returns the index of a modifier value in the collection.
		/// </summary>
		/// <param name="modifierValue">The modifier value.</param>
		/// <returns>The index of the modifier value.</returns>
		[Description("Returns the index of a modifier value in the collection.")]
		public int IndexOf(ModifierValue modifierValue)
		{
			// This returns the first match, or -1 if the value is absent; matching uses Equals.
			return List.IndexOf(modifierValue);
		}

		/// <summary>
		/// Inserts a modifier value into the collection.
		/// </summary>
		/// <param name="index">The index for insertion.</param>
		/// <param name="modifierValue">The modifier value to insert.</param>
		[Description("Inserts a modifier value into the collection.")]
		public void Insert(int index, ModifierValue modifierValue)
		{
			// An index equal to Count appends, and anything larger throws
			// ArgumentOutOfRangeException.
			List.Insert(index, modifierValue);
		}

		/// <summary>
		/// Removes a modifier value from the collection.
		/// </summary>
		/// <param name="modifierValue">The modifier value to remove.</param>
		[Description("Removes a modifier value from the collection.")]
		public void Remove(ModifierValue modifierValue)
		{
			// This removes only the first match, and a value that is not present throws
			// ArgumentException.
			List.Remove(modifierValue);
		}
		#endregion

		#region Fields

		/// <summary>
		/// The desktop modifier that owns this modifier value collection
		/// </summary>
		[Description("The desktop modifier that owns this modifier value collection")]
		private IDesktopModifier owner;

		#endregion
	}
}
