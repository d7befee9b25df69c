/*
 * Builds in code a modal dialog for editing multiline text. The caller passes the starting text,
 * shows the form and, on an OK result, reads EditedText. OK and Cancel close the dialog through
 * their DialogResult, and Escape presses Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Dialog of the MultilineTextEditor: a multiline text box with OK and Cancel.
	/// </summary>
	public class MultilineTextEditorForm : Form
	{
		private TextBox textBox;

		public MultilineTextEditorForm(string text)
		{
			this.Text = "Text Editor";
			this.ClientSize = new Size(400, 260);
			this.StartPosition = FormStartPosition.CenterParent;
			this.ShowInTaskbar = false;
			this.MinimizeBox = false;
			this.MaximizeBox = false;

			textBox = new TextBox();
			textBox.Multiline = true;
			// AcceptsReturn and AcceptsTab keep Enter and Tab inside the text. As a result, Enter
			// adds a line instead of pressing the accept button, and Tab does not move focus.
			textBox.AcceptsReturn = true;
			textBox.AcceptsTab = true;
			textBox.ScrollBars = ScrollBars.Both;
			textBox.WordWrap = false;
			textBox.Text = text;
			textBox.SetBounds(8, 8, 384, 208);
			// The border is left sizable, so anchoring on all sides lets the box grow with the
			// form while the buttons stay at the bottom right.
			textBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(236, 226, 75, 23);
			ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(317, 226, 75, 23);
			cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			this.Controls.Add(textBox);
			this.Controls.Add(ok);
			this.Controls.Add(cancel);
			this.AcceptButton = ok;
			this.CancelButton = cancel;
		}

		/// <summary>
		/// The text as edited in the dialog.
		/// </summary>
		public string EditedText
		{
			get { return textBox.Text; }
		}
	}
}
