namespace IxdaLio.EditorBase.UserInterfaceProvider
{
	#region Using

	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using IxdaLio.EditorBase.CommandManager;
	using IxdaLio.ToolboxCore;

	#endregion // Using

	#region BrinorioToolStripButton

	/// <summary>
	/// Brinorio Toolbar Button class.
	/// </summary>
	public class BrinorioToolStripButton : IToolStripButton
	{
		#region Internal Attributes

		/// <summary>
		/// The internal coolbar button.
		/// </summary>
		private ToolStripButton button = null;

		/// <summary>
		/// The short cut key for the toolbar button.
		/// </summary>
		private Shortcut shortcut;

		/// <summary>
		/// latched.
		/// </summary>
		private bool latched;

		/// <summary>
		/// image id.
		/// </summary>
		private int imageID;

		/// <summary>
		/// Show image.
		/// </summary>
		private bool showImage;

		/// <summary>
		/// Show Text.
		/// </summary>
		private bool showText;

		#endregion // Internal Attributes

		#region Events

		/// <summary>
		/// The Click event is fired when the user clicks on the toolbar button.
		/// </summary>
		public event EventHandler Click;

		#endregion // Events

		#region Public Methods

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="button">The tool strip button for this BrinorioToolStripButton.</param>
		public BrinorioToolStripButton(ToolStripButton button)
		{
			// Only Text, Enabled, Latched and reading Description reach the ToolStripButton.
			// Shortcut, ShowImage, ShowText and ImageId are only kept in fields of this wrapper.
			this.button = button;
			this.button.Click += new EventHandler(button_Click);
		}

		/// <summary>
		/// Handles the Click event for the internal button.
		/// </summary>
		/// <param name="sender">the object sending the event.</param>
		/// <param name="e">the arg for the event.</param>
		private void button_Click(object sender, EventArgs e)
		{
			// The sender passed on is the ToolStripButton, not this wrapper.
			if (Click != null)
			{
				Click(sender, e);		
			}
		}

		/// <summary>
		/// Determines if the given object is the concrete instance of this toolbar button.
		/// </summary>
		/// <param name="instance">The object to check.</param>
		/// <returns>The flag that determines if the given object is the concrete instance of this toolbar button.</returns>
		public bool InstanceIs(object instance)
		{
			// This is a reference comparison with the wrapped button. It lets code holding the raw
			// ToolStripItem, such as a click sender, find the wrapper for it.
			return (instance == button);
		}

		#endregion // Public Methods

		#region Public Properties

		/// <summary>
		/// The command UI component for this toolbar button if there is one.
		/// </summary>
		public ICommandUserInterfaceComponent Component
		{
			get
			{
				// Null unless the button implements ICommandUserInterfaceComponent.
				return (button as ICommandUserInterfaceComponent);
			}
		}

		/// <summary>
		/// The command UI component for this toolbar button if there is one.
		/// </summary>
		public object TSButton
		{
			get
			{
				return (this.button);
			}
		}

		/// <summary>
		/// The description (tooltip) text for the toolbar button.
		/// </summary>
		public string Description
		{
			get
			{
				return button.ToolTipText;
			}
			set
			{
			}
		}

		/// <summary>
		/// The enabled flag for the toolbar button.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return button.Enabled;
			}
			set
			{
				button.Enabled = value;
			}
		}

		/// <summary>
		/// The latched flag for the toolbar button.
		/// </summary>
		public bool Latched
		{
			get
			{
				// Latched is shown as the button's checked state.
				return button.Checked;
			}
			set
			{
				button.Checked = value;
			}
		}

		/// <summary>
		/// The short cut key for the toolbar button.
		/// </summary>
		public Shortcut Shortcut
		{
			get
			{
				// The value is only stored and is not applied to the button.
				return shortcut;
			}
			set
			{
				this.shortcut = value;
			}
		}

		/// <summary>
		/// The flag to show image for the toolbar button.
		/// </summary>
		public bool ShowImage
		{
			get
			{
				return showImage;
			}
			set
			{
				this.showImage = value;
			}
		}

		/// <summary>
		/// The flag to show text for the toolbar button.
		/// </summary>
		public bool ShowText
		{
			get
			{
				return showText;
			}
			set
			{
				this.showText = value;
			}
		}

		/// <summary>
		/// The image ID for the toolbar button.
		/// </summary>
		public int ImageId
		{
			get
			{
				return imageID;
			}
			set
			{
				this.imageID = value;
			}
		}

		/// <summary>
		/// The text for the toolbar button.
		/// </summary>
		public string Text
		{
			get
			{
				return button.Text;
			}
			set
			{
				button.Text = value;
			}
		}

		#endregion // Public Properties
	}

	#endregion // BrinorioToolStripButton
}
