using System;
using System.Collections.Specialized;
using System.Windows.Forms;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
	/// <summary>
	/// A Cycad Toolbar Button class.
	/// </summary>
	[System.ComponentModel.Description("Cycad Toolbar Button class.")]
	public class CycadToolStripComboBox : IToolStripComboBox, IToolbarItem
	{
        /// <summary>
        /// The internal coolbar combo box.
        /// </summary>
        [System.ComponentModel.Description("The internal coolbar combo box.")]
        private ToolStripComboBox comboBox;
        /// <summary>
        /// The image ID for the toolbar list.
        /// </summary>
        [System.ComponentModel.Description("The image ID for the toolbar list.")]
        private int imageId = -1;
        /// <summary>
        /// The numbers-only flag for the toolbar list.
        /// </summary>
        [System.ComponentModel.Description("The numbers-only flag for the toolbar list.")]
        private bool numbersOnly;
        /// <summary>
        /// The show-image flag for the toolbar list.
        /// </summary>
        [System.ComponentModel.Description("The show-image flag for the toolbar list.")]
        private bool showImage;
        /// <summary>
        /// The show-text flag for the toolbar list.
        /// </summary>
        [System.ComponentModel.Description("The show-text flag for the toolbar list.")]
        private bool showText;
        /// <summary>
        /// The text for the toolbar list.
        /// </summary>
        [System.ComponentModel.Description("The text for the toolbar list.")]
        private string text = "";
        /// <summary>
        /// The CancelText event is fired when the user looses the focus in an editable list.
        /// </summary>
		[System.ComponentModel.Description("The CancelText event is fired when the user looses the focus in an editable list.")]
		public event System.EventHandler CancelText;
        /// <summary>
        /// The SelectedIndexChanged event is fired when the user changes the selection in a list.
        /// </summary>
		[System.ComponentModel.Description("The SelectedIndexChanged event is fired when the user changes the selection in a list.")]
		public event System.EventHandler SelectedIndexChanged;
        /// <summary>
        /// The TextChanged event is fired when the user changes the text in an editable list.
        /// </summary>
		[System.ComponentModel.Description("The TextChanged event is fired when the user changes the text in an editable list.")]
		public event System.EventHandler TextChanged;
        /// <summary>
        /// Constructor.
        /// </summary>
		[System.ComponentModel.Description("Constructor.")]
		public CycadToolStripComboBox(ToolStripComboBox comboBox)
		{
			// The wrapped control keeps these handlers, so it keeps this wrapper alive for as long
			// as the control lives. A null argument throws on the next line.
			this.comboBox = comboBox;
			this.comboBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedIndexChanged);
			this.comboBox.TextChanged += new System.EventHandler(comboBox_TextChanged);
			// Any focus loss is relayed as CancelText, whether or not the text was edited.
			this.comboBox.LostFocus += new System.EventHandler(comboBox_CancelText);
		}
        /// <summary>
        /// Handles the CancelText event for the internal combo box.
        /// </summary>
        [System.ComponentModel.Description("Handles the CancelText event for the internal combo box.")]
        private void comboBox_CancelText(object sender, System.EventArgs e)
        {
            // Subscribers get the inner ToolStripComboBox as sender, not this wrapper. The same
            // applies to the other two relays.
            if (CancelText != null)
                CancelText.Invoke(sender, e);
        }
        /// <summary>
        /// Handles the SelectedIndexChanged event for the internal combo box.
        /// </summary>
        [System.ComponentModel.Description("Handles the SelectedIndexChanged event for the internal combo box.")]
        private void comboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // This also fires when SelectedIndex is set from code, so a handler that sets it again
            // can re-enter.
            if (SelectedIndexChanged != null)
                SelectedIndexChanged.Invoke(sender, e);
        }
        /// <summary>
        /// Handles the TextChanged event for the internal combo box.
        /// </summary>
        [System.ComponentModel.Description("Handles the TextChanged event for the internal combo box.")]
        private void comboBox_TextChanged(object sender, System.EventArgs e)
        {
            // This also fires when EditorText assigns new text, not only when the user types.
            if (TextChanged != null)
                TextChanged.Invoke(sender, e);
        }
        /// <summary>
        /// Sets the values in the list to the values in the given collection.
        /// </summary>
        [System.ComponentModel.Description("Sets the values in the list to the values in the given collection.")]
        public void SetValues(StringCollection values)
		{
			ToolStripComboBox comboBox = this.comboBox;
            // The list is cleared first so it ends up holding exactly the given values, in order
            // and with duplicates kept. A null collection fails at the foreach after the list is
            // already empty.
            comboBox.Items.Clear();
			foreach (string item in values)
				comboBox.Items.Add(item);
		}
        /// <summary>
        /// The flag to allow editing for the toolbar list.
        /// </summary>
        [System.ComponentModel.Description("The flag to allow editing for the toolbar list.")]
        public bool AllowEdit
        {
            get
            {
                // Only the editable DropDown style counts as editable, so DropDownList and Simple
                // both report false.
                return comboBox.DropDownStyle == ComboBoxStyle.DropDown;
            }
            set
            {
                if (value)
                    comboBox.DropDownStyle = ComboBoxStyle.DropDown;
                else
                    comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            }
        }
        /// <summary>
        /// The command UI component for this toolbar button if there is one.
        /// </summary>
        [System.ComponentModel.Description("The command UI component for this toolbar button if there is one.")]
        public object TSComboBox
        {
            get
            {
                // This is the same control as InnerList, typed as object.
                return comboBox;
            }
        }
        /// <summary>
        /// The command UI component for this toolbar list if there is one.
        /// </summary>
        [System.ComponentModel.Description("The command UI component for this toolbar list if there is one.")]
        public CommandManager.ICommandUserInterfaceComponent Component
        {
            get
            {
                // This is null unless the wrapped control is a subclass that implements the
                // interface.
                return comboBox as CommandManager.ICommandUserInterfaceComponent;
            }
        }
        /// <summary>
        /// The description (tooltip) text for the toolbar list.
        /// </summary>
        [System.ComponentModel.Description("The description (tooltip) text for the toolbar list.")]
        public string Description
        {
            get
            {
                return comboBox.ToolTipText;
            }
            set
            {
                comboBox.ToolTipText = value;
            }
        }
        /// <summary>
        /// The editor text for the toolbar list.
        /// </summary>
        [System.ComponentModel.Description("The editor text for the toolbar list.")]
        public string EditorText
        {
            get
            {
                ToolStripComboBox comboBox = this.comboBox;
                return comboBox.Text;
            }
            set
            {
                ToolStripComboBox comboBox = this.comboBox;

                // The selection is captured before Text is replaced, because assigning Text moves
                // the caret. Restoring it keeps the caret in place while the text is updated.
                int start = comboBox.SelectionStart;
                int length = comboBox.SelectionLength;
                comboBox.Text = value;
                // A failed restore is ignored, for example when the old selection no longer fits
                // the new text. The new text stays assigned either way.
                try
                {
                    comboBox.SelectionStart = start;
                    comboBox.SelectionLength = length;
                }
                catch { }
            }
        }
        /// <summary>
        /// The enabled flag for the toolbar list.
        /// </summary>
        [System.ComponentModel.Description("The enabled flag for the toolbar list.")]
        public bool Enabled
        {
            get
            {
                // The hosted Control's flag is used rather than the ToolStripItem's own Enabled.
                return comboBox.Control.Enabled;
            }
            set
            {
                comboBox.Control.Enabled = value;
            }
        }
        /// <summary>
        /// The image ID for the toolbar list.
        /// </summary>
        [System.ComponentModel.Description("The image ID for the toolbar list.")]
        public int ImageId
        {
            // This is only stored. Nothing in this class applies it to the control.
            get
            {
                return imageId;
            }
            set
            {
                imageId = value;
            }
        }
        /// <summary>
        /// The internal coolbar list.
        /// </summary>
        [System.ComponentModel.Description("The internal coolbar list.")]
        public System.Windows.Forms.ToolStripComboBox InnerList
        {
            get
            {
                return comboBox;
            }
        }
        /// <summary>
        /// The flag to allow only numbers during editing for the toolbar list.
        /// </summary>
        [System.ComponentModel.Description("The flag to allow only numbers during editing for the toolbar list.")]
        public bool NumbersOnly
        {
            get
            {
                // This is only stored. Nothing in this class filters the typed input.
                return numbersOnly;
            }
            set
            {
                numbersOnly = value;
            }
        }
        /// <summary>
        /// The selected index for the toolbar list.
        /// </summary>
        [System.ComponentModel.Description("The selected index for the toolbar list.")]
        public int SelectedIndex
        {
            get
            {
                ToolStripComboBox comboBox = this.comboBox;
                return comboBox.SelectedIndex;
            }
            set
            {
                ToolStripComboBox comboBox = this.comboBox;
                // Setting -1 clears the selection, and an index outside the items throws. Either
                // change raises SelectedIndexChanged.
                comboBox.SelectedIndex = value;
            }
        }
        /// <summary>
        /// The flag to show image for the toolbar list.
        /// </summary>
        [System.ComponentModel.Description("The flag to show image for the toolbar list.")]
        public bool ShowImage
        {
            get
            {
                // This is only stored. Nothing in this class applies it to the control.
                return showImage;
            }
            set
            {
                showImage = value;
            }
        }
        /// <summary>
        /// The flag to show text for the toolbar list.
        /// </summary>
        [System.ComponentModel.Description("The flag to show text for the toolbar list.")]
        public bool ShowText
        {
            get
            {
                return showText;
            }
            set
            {
                showText = value;
            }
        }
        /// <summary>
        /// The text for the toolbar list.
        /// </summary>
        [System.ComponentModel.Description("The text for the toolbar list.")]
        public string Text
        {
            get
            {
                // This is a separate stored value, unrelated to EditorText, which reads and writes
                // the control's own text.
                return text;
            }
            set
            {
                text = value;
            }
        }
	}
}
