namespace IxdaLio.EditorBase.UserInterfaceProvider
{
	#region Using


	#endregion // Using

	#region BrinorioFileMenuItem

	/// <summary>
	/// Brinorio File Menu Item class
	/// </summary>
	public class BrinorioFileMenuItem : BrinorioMenuItem, IFileMenuItem
	{
		#region Public Methods

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="menuItem">The internal menu item for this menu item.</param>
		public BrinorioFileMenuItem(FileOpenMenuItem menuItem) : base(menuItem)
		{
		}

		#endregion // Public Methods

		#region Public Properties

		/// <summary>
		/// The path for the menu item.
		/// </summary>
		public string Path
		{
			get
			{
				// The cast cannot yield null here, because the constructor accepts only a
				// FileOpenMenuItem and the base never replaces its menu item.
				return (this.MenuItem as FileOpenMenuItem).Path;
			}
			set
			{
				(this.MenuItem as FileOpenMenuItem).Path = value;
			}
		}

		#endregion // Public Properties
	}

	#endregion // BrinorioFileMenuItem
}
