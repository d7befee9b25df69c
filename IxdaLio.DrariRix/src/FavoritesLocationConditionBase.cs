using System.ComponentModel;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Base class for Favorites Location Condition classes.
	/// </summary>
	[Description("Favorites Location Condition Base class.")]
	internal abstract class FavoritesLocationConditionBase
	{
		#region Constructor

		/// <summary>
		/// Default Constructor
		/// </summary>
		protected FavoritesLocationConditionBase()
		{
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Public method to define whether the given Favorites Location meets its conditions or not.
		/// </summary>
		/// <param name="picker">Reference to the DiagramFilePicker instance for FavoritesLocation is to be tested.</param>
		/// <returns>True if given Favorites Location meets its conditions, false otherwise.</returns>
		[Description("Gets whether or not the system meets the conditions for this favorites location.")]
		public abstract bool MeetsConditions(DiagramFilePicker picker);

		#endregion
	}
}
