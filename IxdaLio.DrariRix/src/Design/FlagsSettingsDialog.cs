using System;
using System.Drawing;
using System.Windows.Forms;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// A dialog that edits a [Flags] value: one check box per single-bit member, OK and Cancel.
	/// </summary>
	internal class FlagsSettingsDialog : Form
	{
		private Type enumType;
		private CheckedListBox list;
		private long value;

		protected FlagsSettingsDialog(Type enumType, object value, string title)
		{
			this.enumType = enumType;
			this.value = Convert.ToInt64(value);

			this.Text = title;
			this.ClientSize = new Size(280, 320);
			this.StartPosition = FormStartPosition.CenterParent;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.ShowInTaskbar = false;

			list = new CheckedListBox();
			list.CheckOnClick = true;
			list.SetBounds(8, 8, 264, 270);
			foreach (object member in Enum.GetValues(enumType))
			{
				long bits = Convert.ToInt64(member);
				// Only single flags get a box; None and the combinations are made of them.
				if (bits == 0 || (bits & (bits - 1)) != 0)
					continue;
				list.Items.Add(member, (this.value & bits) == bits);
			}

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(116, 288, 75, 23);
			ok.Click += new EventHandler(OnOkClick);

			Button cancel = new Button();
			cancel.Text = "Cancel";
			cancel.DialogResult = DialogResult.Cancel;
			cancel.SetBounds(197, 288, 75, 23);

			this.Controls.Add(list);
			this.Controls.Add(ok);
			this.Controls.Add(cancel);
			this.AcceptButton = ok;
			this.CancelButton = cancel;
		}

		private void OnOkClick(object sender, EventArgs e)
		{
			// Bits that have no box of their own are kept as they were.
			long result = value;
			for (int i = 0; i < list.Items.Count; i++)
			{
				long bits = Convert.ToInt64(list.Items[i]);
				if (list.GetItemChecked(i))
					result |= bits;
				else
					result &= ~bits;
			}
			value = result;
		}

		/// <summary>
		/// The edited value.
		/// </summary>
		protected object FlagsValue
		{
			get { return Enum.ToObject(enumType, value); }
		}
	}

	/// <summary>
	/// Edits which attributes (points, frame, handles) an element shows.
	/// </summary>
	internal class ShowElementAttributesDialog : FlagsSettingsDialog
	{
		public ShowElementAttributesDialog(ShowElementAttributes value)
			: base(typeof(ShowElementAttributes), value, "Show Element Attributes")
		{
		}

		public ShowElementAttributes Value
		{
			get { return (ShowElementAttributes)FlagsValue; }
		}
	}

	/// <summary>
	/// Edits what an element is protected from.
	/// </summary>
	internal class ProtectionSettingsDialog : FlagsSettingsDialog
	{
		public ProtectionSettingsDialog(Protection value)
			: base(typeof(Protection), value, "Protection Settings")
		{
		}

		public Protection Value
		{
			get { return (Protection)FlagsValue; }
		}
	}
}
