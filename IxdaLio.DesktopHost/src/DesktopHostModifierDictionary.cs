#region Using Directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using IxdaLio.DesktopHost.Modifiers;

#endregion

namespace IxdaLio.DesktopHost
{
	/// <summary>
	/// Desktop Host Modifier Dictionary class.
	/// </summary>
	/// <remarks>
	/// This class provides a dictionary mapping DesktopHostModifiers to
	/// corresponding IDesktopModifiers.
	/// </remarks>
	[Description("Desktop Host Modifier Dictionary class.")]
	public sealed class DesktopHostModifierDictionary : DictionaryBase
	{
		#region Public Methods

		/// <summary>
		/// Adds a desktop host modifier.
		/// </summary>
		/// <param name="modifier">The modifier.</param>
		/// <param name="desktopModifier">The desktop modifier.</param>
		[Description("Adds a desktop host modifier.")]
		public void Add(DesktopHostModifiers modifier, IDesktopModifier desktopModifier)
		{
			// This throws ArgumentException if the modifier is already present, whereas the
			// indexer setter replaces the existing entry instead.
			Dictionary.Add(modifier, desktopModifier);
		}

		/// <summary>
		/// Checks for a desktop host modifier.
		/// </summary>
		/// <returns><i>True</i> if the modifier is present.</returns>
		[Description("Checks for a desktop host modifier.")]
		public bool Contains(DesktopHostModifiers modifier)
		{
			return Dictionary.Contains(modifier);
		}

		/// <summary>
		/// Remove a desktop host modifier.
		/// </summary>
		/// <param name="modifier">The modifier.</param>
		[Description("Remove a desktop host modifier.")]
		public void Remove(DesktopHostModifiers modifier)
		{
			// Removing a modifier that is not present does nothing.
			Dictionary.Remove(modifier);
		}
		#endregion

		#region Public Properties

		/// <summary>
		/// The IDesktopModifier for a specified modifier.
		/// </summary>
		[Description("The IDesktopModifier for a specified modifier.")]
		public IDesktopModifier this[DesktopHostModifiers modifier]
		{
			get
			{
				// This returns null for a modifier that was never added, rather than throwing.
				return Dictionary[modifier] as IDesktopModifier;
			}
			set
			{
				Dictionary[modifier] = value;
			}
		}

		#endregion
	}
}
