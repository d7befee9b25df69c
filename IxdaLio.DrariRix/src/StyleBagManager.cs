namespace IxdaLio.DrariRix { 

	using System;
	using System.Collections;

	/// <summary>
	/// This class implements the logic for tracking the style bags which use a particular style.
	/// </summary>
	public sealed class StyleBagManager {

		/// <summary>
		/// The array list of all style bags
		/// </summary>
		static ArrayList StyleBags = new ArrayList();


		/// <summary>
		/// Prevents instances of this class from being created.
		/// </summary>
		private StyleBagManager() {
		}// StyleBagManager


		/// <summary>
		/// Looks for the registered style bag that holds the given style. The search is made under a lock.
		/// </summary>
		/// <param name="style">The style instance to check</param>
		/// <returns>If successfull, this method will return the style bag that contains this style, otherwise <c>null</c> will be returned.</returns>
		public static StyleBag GetStyleBag(Style style) {
			// Both the bag list and each bag's entries are scanned linearly. The first bag holding
			// this exact instance wins.
			lock (StyleBags) {
				foreach (StyleBag sb in StyleBags) {
					foreach (DictionaryEntry de in sb) {
						if (de.Value == style) {
							return sb;
						}
					}
				}
			}
			return null;
		}// GetStyleBag


		/// <summary>
		/// Registers the given style bag if it is not registered yet. This is made under a lock.
		/// </summary>
		/// <param name="styleBag">The style bag to register.</param>
		internal static void Register(StyleBag styleBag) {
			lock (StyleBags) {
				// Checking before adding keeps each bag in the list once, even when Deserialize
				// registers a bag again.
				if (!StyleBags.Contains(styleBag)) {
					StyleBags.Add(styleBag);
				}
			}
		}// Register

		/// <summary>
		/// Unregisters the given style bag if it is registered. This is made under a lock.
		/// </summary>
		/// <param name="styleBag">The style bag to be unregistered.</param>
		internal static void Unregister(StyleBag styleBag) {
			lock (StyleBags) {
				if (StyleBags.Contains(styleBag)) {
					StyleBags.Remove(styleBag);
				}
			}
		}// Unregister


	}// StyleBagManager

}// IxdaLio.CycadDOM 
