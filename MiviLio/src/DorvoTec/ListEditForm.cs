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
    /// A dialog that edits the items of a list in place, one row per item and one column per
    /// public property, with OK and Cancel; where the item type is known, Add appends a new item.
    /// </summary>
    public class ListEditForm : Form
    {
        protected DataGridView grid = new DataGridView();
        protected Button okButton = new Button();
        protected Button cancelButton = new Button();
        private IList list;
        private IBindingList rows;
        private Type type;

        public ListEditForm(IList list, string title)
            : this(list, null, title)
        {
        }

        public ListEditForm(IList list, Type itemType, string title)
        {
            this.list = list;
            this.Text = title;
            this.Size = new Size(560, 400);
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;

            okButton.Text = "OK";
            okButton.DialogResult = DialogResult.OK;
            okButton.Dock = DockStyle.Right;
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Dock = DockStyle.Right;
            Panel buttons = new Panel();
            buttons.Height = 30;
            buttons.Dock = DockStyle.Bottom;
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);

            grid.Dock = DockStyle.Fill;
            grid.AllowUserToAddRows = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // The grid edits a binding list of the item type (Mono makes a plain list's columns
            // read-only and shows none for an empty one); its changes are copied back to the list.
            type = itemType != null ? itemType : ListBindingHelper.GetListItemType(list);
            rows = (IBindingList)Activator.CreateInstance(typeof(BindingList<>).MakeGenericType(type));
            foreach (object item in list)
                rows.Add(item);
            rows.ListChanged += new ListChangedEventHandler(OnRowsChanged);
            grid.DataSource = rows;
            if (type != typeof(object))
            {
                Button addButton = new Button();
                addButton.Text = "Add";
                addButton.Dock = DockStyle.Left;
                addButton.Click += new EventHandler(OnAddClick);
                buttons.Controls.Add(addButton);
            }
            this.Controls.Add(grid);
            this.Controls.Add(buttons);
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;
        }

        /// <summary>The list the grid edits.</summary>
        public IList List
        {
            get { return list; }
        }

        /// <summary>
        /// Appends a new item of the list's item type, shown as a new row.
        /// </summary>
        public void AddRow()
        {
            rows.Add(Activator.CreateInstance(type));
        }

        private void OnAddClick(object sender, EventArgs e)
        {
            AddRow();
        }

        private void OnRowsChanged(object sender, ListChangedEventArgs e)
        {
            list.Clear();
            foreach (object item in rows)
                list.Add(item);
        }
    }
}
