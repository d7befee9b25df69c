/*
 * Shows a dialog holding one multiline text box, preloaded with the given text, above a bottom
 * panel with OK and Cancel buttons. Each button closes the modal dialog with its own DialogResult,
 * and the caller reads Value afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace DorvoTec
{
    /// <summary>
    /// A dialog that edits a text value, with OK and Cancel.
    /// </summary>
    public class TextEditForm : Form
    {
        private TextBox textBox = new TextBox();

        public TextEditForm(string value, string title)
        {
            this.Text = title;
            this.Size = new Size(420, 300);
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;

            Button okButton = new Button();
            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            okButton.Dock = DockStyle.Right;
            Button cancelButton = new Button();
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Dock = DockStyle.Right;
            Panel buttons = new Panel();
            buttons.Height = 30;
            buttons.Dock = DockStyle.Bottom;
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);

            textBox.Multiline = true;
            textBox.ScrollBars = ScrollBars.Vertical;
            textBox.Dock = DockStyle.Fill;
            textBox.Text = value;
            // The text box is added before the panel; WinForms docks from the last-added control
            // backwards, so the panel takes the bottom strip first and the text box fills the
            // rest.
            this.Controls.Add(textBox);
            this.Controls.Add(buttons);
            this.CancelButton = cancelButton;
        }

        /// <summary>The edited text.</summary>
        public string Value
        {
            // Reads the text box directly, so after the dialog closes it holds the typed text
            // whether OK or Cancel was clicked.
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }
    }
}
