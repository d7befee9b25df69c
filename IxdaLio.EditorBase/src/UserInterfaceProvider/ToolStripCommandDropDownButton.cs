namespace IxdaLio.EditorBase.UserInterfaceProvider
{
	#region Using

	using System.Windows.Forms;
	using IxdaLio.EditorBase.CommandManager;

	#endregion // Using

	#region ToolStripCommandDropDownButton

	/// <summary>
	/// Tool Strip Command Drop Down Button class.
	/// </summary>
	public class ToolStripCommandDropDownButton : ToolStripSplitButton, ICommandUserInterfaceComponent
	{
		#region Internal Attributes

		/// <summary>
		/// The currently attached command for the given user interface component.
		/// </summary>
		private ICommand attachedCommand;

		#endregion // Internal Attributes

		#region Public Methods

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="text">The text for this DropDownToolbarButton.</param>
		/// <param name="showText">The flag to show text for this DropDownToolbarButton.</param>
		/// <param name="imageId">The id for the image for this DropDownToolbarButton.</param>
		/// <param name="showImage">The flag to show image for this DropDownToolbarButton.</param>
		public ToolStripCommandDropDownButton(string text, bool showText, int imageId, bool showImage)
			: base(text)
		{
			// ImageIndex is resolved against the owning ToolStrip's ImageList. No image shows
			// until the button sits on a strip that has one.
			this.ImageIndex = imageId;
			// The two flags choose among the four display styles. With both false the style is
			// None, which draws neither text nor image.
			if (showText)
			{
				if (showImage)
				{
					DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
				}
				else
				{
					DisplayStyle = ToolStripItemDisplayStyle.Text;
				}
			}
			else
			{
				if (showImage)
				{
					DisplayStyle = ToolStripItemDisplayStyle.Image;
				}
				else
				{
					DisplayStyle = ToolStripItemDisplayStyle.None;
				}
			}
		}

		#endregion // Public Methods

		#region Public Properties

		/// <summary>
		/// The currently attached command for the given user interface component.
		/// </summary>
		public ICommand AttachedCommand
		{
			get
			{
				return attachedCommand;
			}
			set
			{
				// The command is only stored, and the button does not subscribe to it.
				attachedCommand = value;
			}
		}

		#endregion // Public Properties
	}

	#endregion // ToolStripCommandDropDownButton
}
