using System.ComponentModel;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Last Location Condition class.
	/// </summary>
	[Description("Last Location Condition class.")]
	internal class LastLocationCondition : FavoritesLocationConditionBase
	{
		#region Methods
		/// <summary>
		/// Gets whether or not the system meets the conditions for this favorites location.
		/// </summary>
		[Description("Gets whether or not the system meets the conditions for this favorites location.")]
		public override bool MeetsConditions(DiagramFilePicker picker)
		{
			// Only null is tested. Any non-null LastLocation, whatever it holds, meets the
			// condition.
			return (picker.LastLocation != null);
		}
		#endregion
	}
}
