/*
 * A fixed-size dialog that lists the items of a source collection not already held by an existing
 * collection, with the first one preselected. Double-clicking an item or pressing OK sets
 * DialogResult.OK, and SelectedValue then gives the picked item.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Picks an item of the source collection that the edited collection does not hold yet.
	/// </summary>
	internal class AddCrossReferenceDialog : Form
	{
		private ListBox list;

		public AddCrossReferenceDialog(ICollection existingItems, ICollection sourceCollection)
		{
			this.Text = "Add Reference";
			this.ClientSize = new Size(280, 320);
			this.StartPosition = FormStartPosition.CenterParent;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.ShowInTaskbar = false;

			list = new ListBox();
			list.SetBounds(8, 8, 264, 270);
			// ArrayList.Contains compares with Equals, so an item equal to one already held is
			// left out; duplicates within the source itself are all listed.
			ArrayList existing = new ArrayList(existingItems);
			foreach (object item in sourceCollection)
			{
				if (!existing.Contains(item))
					list.Items.Add(item);
			}
			// With the first item preselected, OK returns it without a click; an empty list leaves
			// SelectedValue null.
			if (list.Items.Count > 0)
				list.SelectedIndex = 0;
			list.DoubleClick += new EventHandler(OnListDoubleClick);

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(116, 288, 75, 23);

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

		private void OnListDoubleClick(object sender, EventArgs e)
		{
			// The dialog closes only when an item is selected, so a double-click on an empty list
			// does nothing.
			if (list.SelectedItem != null)
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		/// <summary>
		/// The picked item, or null.
		/// </summary>
		public object SelectedValue
		{
			get { return list.SelectedItem; }
		}
	}
}
