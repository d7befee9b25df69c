/*
 * Adapts a Syncfusion OfficeSplitButton2 to the IToolStripSplitButton interface. The constructor
 * subscribes to the button's Click and DropDownOpening events and re-raises them as this object's
 * own events, passing the button, not this adapter, as sender. Text, tooltip and enabled state
 * read and write the button directly, while image id, latched, shortcut and the show-image and
 * show-text flags are only kept in fields here and are not applied to the button.
 */
namespace IxdaLio.EditorBase.UserInterfaceProvider {
    using System;
    using System.ComponentModel;
    using IxdaLio.EditorBase.CommandManager;
    using IxdaLio.EditorBase.UserInterfaceProvider;

    [Description("Cycad Toolbar Button class.")]
    public class CycadOfficeSplitButton : IToolStripSplitButton {
        [Description("Constructor.")]
        public CycadOfficeSplitButton(Syncfusion.Windows.Forms.Tools.OfficeSplitButton2 button) {
            this.button = button;
            // Subscriptions are made once here and not removed anywhere in this class, so the
            // button keeps a reference to this adapter for as long as it holds the handlers.
            button.Click += new EventHandler(this.button_Click);
            button.DropDownOpening += new EventHandler(this.button_DropDownOpening);
        }


        [Description("Handles the Click event for the internal button.")]
        private void button_Click(object sender, EventArgs e) {
            // The ?. guard makes a click with no subscribers a no-op; sender is the original
            // button, so handlers that compare sender should use InstanceIs.
            Click?.Invoke(sender, e);
        }

        [Description("Handles the DropDown event for the internal button.")]
        private void button_DropDownOpening(object sender, EventArgs e) {
            DropDownOpening?.Invoke(sender, e);
        }

        [Description("Shows the drop menu for this toolbar button.")]
        public void DoDropMenu() {
        }

        [Description("Determines if the given object is the concrete instance of this toolbar button.")]
        public bool InstanceIs(object instance) {
            // Reference comparison against the wrapped button; true only for that exact object.
            return instance == button;
        }


        [Description("The command UI component for this toolbar button if there is one.")]
        public ICommandUserInterfaceComponent Component {
            get {
                // Null unless the wrapped button also implements ICommandUserInterfaceComponent.
                return button as ICommandUserInterfaceComponent;
            }
        }

        [Description("The description (tooltip) text for the toolbar button.")]
        public string Description {
            get {
                return button.ToolTipText;
            }
            set {
                button.ToolTipText = value;
            }
        }

        [Description("The enabled flag for the toolbar button.")]
        public bool Enabled {
            get {
                return button.Enabled;
            }
            set {
                button.Enabled = value;
            }
        }

        [Description("The image ID for the toolbar button.")]
        public int ImageId {
            get {
                // Stored value only; changing it does not alter the button's image.
                return imageID;
            }
            set {
                imageID = value;
            }
        }

        [Description("The latched flag for the toolbar button.")]
        public bool Latched {
            get {
                // Kept in the field only; nothing here shows or clears a latched look on the
                // button.
                return latched;
            }
            set {
                latched = value;
            }
        }

        [Description("The menu item collection for the drop-down menu for the toolbar button.")]
        public SimpleMenuItemCollection MenuItems {
            get {
                // Always returns null, so callers must handle a missing collection.
                return null;
            }
            set {
                SimpleMenuItemCollection items = new SimpleMenuItemCollection();
            }
        }

        [Description("The short cut key for the toolbar button.")]
        public System.Windows.Forms.Shortcut Shortcut {
            get {
                // Stored only; the shortcut is not registered with the button or any menu.
                return shortcut;
            }
            set {
                shortcut = value;
            }
        }

        [Description("The command UI component for this toolbar button if there is one.")]
        public object TSButton {
            get {
                // Returns the same object that InstanceIs compares against.
                return button;
            }
        }

        [Description("The flag to show image for the toolbar button.")]
        public bool ShowImage {
            get {
                // Defaults to false until assigned; the button's display is not changed by this
                // flag.
                return showImage;
            }
            set {
                showImage = value;
            }
        }

        [Description("The flag to show text for the toolbar button.")]
        public bool ShowText {
            get {
                return showText;
            }
            set {
                showText = value;
            }
        }

        [Description("The text for the toolbar button.")]
        public string Text {
            get {
                return button.Text;
            }
            set {
                button.Text = value;
            }
        }

        [Description("The Click event is fired when the user clicks on the toolbar button.")]
        public event EventHandler Click;

        [Description("The DropDown event is fired when the user clicks on the drop arrow.")]
        public event EventHandler DropDownOpening;


        /// <summary>
        /// Set once by the constructor; every pass-through member reads and writes this instance.
        /// </summary>
        [Description("The internal coolbar button.")]
        private Syncfusion.Windows.Forms.Tools.OfficeSplitButton2 button;

        [Description("The short cut key for the toolbar button.")]
        private System.Windows.Forms.Shortcut shortcut;

        [Description("latched.")]
        private bool latched;

        [Description("image id.")]
        private int imageID;

        [Description("Show image.")]
        private bool showImage;

        [Description("Show Text.")]
        private bool showText;
    }
}
