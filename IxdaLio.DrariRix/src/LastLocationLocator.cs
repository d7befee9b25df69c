using System.ComponentModel;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Last Location Locator class.
	/// </summary>
	[Description("Last Location Locator class.")]
	internal class LastLocationLocator : FavoritesLocationLocatorBase
	{
		#region Methods
		/// <summary>
		/// Gets the location for this favorites location.
		/// </summary>
		[Description("Gets the location for this favorites location.")]
		public override string GetLocation(DiagramFilePicker picker)
		{
			// This returns LastLocation unchanged and can be null. LastLocationCondition is what
			// keeps this location from being offered before a location exists.
			return picker.LastLocation;
		}

		/// <summary>
		/// The locator type for this favorites location locator.
		/// </summary>
		[Description("The locator type for this favorites location locator.")]
		public override FavoritesLocationLocatorType LocatorType
		{
			get { return FavoritesLocationLocatorType.LastLocation; }
		}
		#endregion
	}
}
