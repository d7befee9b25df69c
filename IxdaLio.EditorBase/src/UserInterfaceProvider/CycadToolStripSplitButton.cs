using System;
using System.Windows.Forms;
using System.ComponentModel;

using IxdaLio.ToolboxCore;
using IxdaLio.EditorBase.CommandManager;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
	/// <summary>
	///		Cycad Toolbar Button class.
	/// </summary>
    [Description("Cycad Toolbar Button class.")]
    public class CycadToolStripSplitButton : IToolStripSplitButton
	{
		#region Pivate Member Variables 
		/// <summary>
		///		The cool bar button.
		/// </summary>
        [Description("The internal coolbar button.")]
        private ToolStripSplitButton button;

		/// <summary>
		///		The short cut key for the toolbar button.
		/// </summary>
        [Description("The short cut key for the toolbar button.")]
        private Shortcut shortcut;

		/// <summary>
		///		latched
		/// </summary>
        [Description("latched.")]
        private bool latched;

		/// <summary>
		///		image id
		/// </summary>
        [Description("image id.")]
		private int imageID;

		/// <summary>
		///		Show image flag.
		/// </summary>
        [Description("Show image.")]
        private bool showImage;

		/// <summary>
		///		Show Text flag.
		/// </summary>
        [Description("Show Text.")]
        private bool showText;
        #endregion

        #region Public Events
        /// <summary>
		///		The Click event.
		/// </summary>
        [Description("The Click event is fired when the user clicks on the toolbar button.")]
		public event EventHandler Click;
		/// <summary>
		///		The DropDown event.
		/// </summary>
        [Description("The DropDown event is fired when the user clicks on the drop arrow.")]
        public event EventHandler DropDownOpening;
        #endregion

        #region Constructors and Destructor
        #region Constructor
        /// <summary>
		///		Constructor.
		/// </summary>
		/// <param name="button">The ToolStripSplitButton</param>
        [Description("Constructor.")]
		public CycadToolStripSplitButton(ToolStripSplitButton button)
		{
			// The button is not checked for null; a null argument fails on the next line with
			// NullReferenceException.
			this.button = button;
			// Subscribes so that clicks on the wrapped button reach this wrapper's Click handlers.
			this.button.Click	+= new EventHandler(button_Click);
			this.button.DropDownOpening	+= new EventHandler(button_DropDownOpening);
		}
		#endregion
		#endregion

		#region Private Methods
		/// <summary>
		///		Handles the Click event for the internal button.
		/// </summary>
		/// <param name="sender">The sender object.</param>
		/// <param name="e">The event arguments.</param>
        [Description("Handles the Click event for the internal button.")]
		private void button_Click(object sender,EventArgs e) 
		{
			// The null check skips raising the event when nobody has subscribed. The sender passed
			// on is the inner ToolStripSplitButton, not this wrapper.
			if (Click != null)
			{
				Click(sender,e);
			}
		}

		/// <summary>
		///		Handles the DropDown event for the internal button.
		/// </summary>
		/// <param name="sender">The sender object.</param>
		/// <param name="e">The event arguments.</param>
        [Description("Handles the DropDown event for the internal button.")]
		private void button_DropDownOpening(object sender,EventArgs e) 
		{
			// The null check skips raising the event when nobody has subscribed. The sender passed
			// on is whatever the inner button supplied.
			if (DropDownOpening != null)
			{
				DropDownOpening(sender,e);
			}
		}
		#endregion

		#region Public Methods
        /// <summary>
		///		Shows the drop menu for this toolbar button.
		/// </summary>
        [Description("Shows the drop menu for this toolbar button.")]
		public void DoDropMenu()
		{ 
 			// When there are no items, no menu or organizer is created.
 			if (MenuItems != null && MenuItems.Count > 0)
			{
				ContextMenu dropMenu		= new ContextMenu();
				CoolMenuOrganizer organizer	= new CoolMenuOrganizer();
				foreach (IMenuItem menuItem in MenuItems)
				{
					// Every item must be a BrinorioMenuItem. Any other IMenuItem makes the as-cast
					// null, and reading MenuItem then throws NullReferenceException.
					dropMenu.MenuItems.Add((menuItem as BrinorioMenuItem).MenuItem);
				}
				// Cleaning happens before attaching, so the organizer receives the menu in its
				// cleaned form.
				MenuHelper.CleanMenu(dropMenu);
				organizer.AttachMenu(dropMenu,true);
				// The organizer is disposed as soon as the menu has been attached, so this method
				// holds no organizer afterwards.
				organizer.Dispose();
			}
		}

		/// <summary>
		///		Determines if the given object is the concrete instance of this,
		///		toolbar button.
		/// </summary>
		/// <param name="instance">The concrete instance.</param>
		/// <returns>True/False</returns>
        [Description("Determines if the given object is the concrete instance of this toolbar button.")]
		public bool InstanceIs(object instance)
		{ 
			// This is reference comparison, so only the exact wrapped ToolStripSplitButton object
			// matches.
			return instance == button;
		}
        #endregion

        #region Public Properties
        /// <summary>
		///		The command UI component for this toolbar button if there is one.
		/// </summary>
        [Description("The command UI component for this toolbar button if there is one.")]
        public ICommandUserInterfaceComponent Component
		{ 
			get 
			{ 
				// Returns null unless the wrapped button itself implements
				// ICommandUserInterfaceComponent.
				return button as ICommandUserInterfaceComponent; 
			}
		}

		/// <summary>
		///		The description (tooltip) text for the toolbar button.
		/// </summary>
        [Description("The description (tooltip) text for the toolbar button.")]
        public string Description
		{
			// Stored on the wrapped button as its tooltip, not in this wrapper.
			get { return button.ToolTipText; }
			set { button.ToolTipText = value; }
		}
        
		/// <summary>
		///		The enabled flag for the toolbar button.
		/// </summary>
        [Description("The enabled flag for the toolbar button.")]
        public bool Enabled
		{
			get { return button.Enabled; }
			set { button.Enabled = value; }
		}

		/// <summary>
		///		The image ID for the toolbar button.
		/// </summary>
        [Description("The image ID for the toolbar button.")]
		public int ImageId
		{
			// Kept only in this wrapper; setting it does not change the wrapped button.
			get { return imageID; }
			set { imageID = value; }
		}

		/// <summary>
		///		The latched flag for the toolbar button.
		/// </summary>
        [Description("The latched flag for the toolbar button.")]
		public bool Latched 
		{
			// Kept only in this wrapper; setting it does not change the wrapped button.
			get { return latched; }
			set { latched = value; }
		}
        
		/// <summary>
		///		The menu item collection for the drop-down menu for the toolbar button.
		/// </summary>
        [Description("The menu item collection for the drop-down menu for the toolbar button.")]
        public SimpleMenuItemCollection MenuItems
		{
			get { return null; }
			set { SimpleMenuItemCollection menuItems = new SimpleMenuItemCollection(); }
		}
        
		/// <summary>
		///		The short cut key for the toolbar button.
		/// </summary>
        [Description("The short cut key for the toolbar button.")]
        public Shortcut Shortcut
		{
			// Kept only in this wrapper; the wrapped button's own keys are not changed.
			get { return shortcut; }
			set { shortcut = value; }
		}

		/// <summary>
		///		The command UI component for this toolbar button if there is one.
		/// </summary>
        [Description("The command UI component for this toolbar button if there is one.")]
        public object TSButton
		{ 
			// Exposes the wrapped button itself, typed as object, so callers must cast to reach
			// ToolStripSplitButton members.
			get { return button; }
		}

		/// <summary>
		///		The flag to show image for the toolbar button.
		/// </summary>
        [Description("The flag to show image for the toolbar button.")]
		public bool ShowImage
		{
			// Kept only in this wrapper; the wrapped button's display style is not changed here.
			get { return showImage; }
			set { showImage = value; }
		}

		/// <summary>
		///		The flag to show text for the toolbar button.
		/// </summary>
        [Description("The flag to show text for the toolbar button.")]
		public bool ShowText
		{
			// Kept only in this wrapper; the wrapped button's display style is not changed here.
			get { return showText; }
			set { showText = value; }
		}
        
		/// <summary>
		///		The text for the toolbar button.
		/// </summary>
        [Description("The text for the toolbar button.")]
        public string Text
		{
			// Text lives on the wrapped button, so reads always reflect the control's current
			// text.
			get { return button.Text; }
			set { button.Text = value; }
		}
        #endregion
    }
}
