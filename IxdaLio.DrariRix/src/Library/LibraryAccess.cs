namespace IxdaLio.DrariRix.Library
{
	using System.ComponentModel;

	/// <summary>
	/// Library Access enumeration.
	/// </summary>
	[DescriptionAttribute("The Library Access enumeration.")]
	public enum LibraryAccess: int
	{
		/// <summary>
		/// Values are implicit from zero, so keep this order if values are stored.
		/// </summary>
		Normal,
		ReadOnly
	}
}
