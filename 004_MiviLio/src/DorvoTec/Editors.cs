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
    /// A dialog that edits an object in place through a property grid, with OK and Cancel.
    /// </summary>
    public class ObjectEditForm : Form
    {
        protected PropertyGrid propertyGrid = new PropertyGrid();
        protected Button okButton = new Button();
        protected Button cancelButton = new Button();

        public ObjectEditForm(object selectedObject, string title)
        {
            this.Text = title;
            this.Size = new Size(420, 460);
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

            propertyGrid.Dock = DockStyle.Fill;
            propertyGrid.SelectedObject = selectedObject;
            this.Controls.Add(propertyGrid);
            this.Controls.Add(buttons);
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;
        }

        /// <summary>The object the grid edits.</summary>
        public object SelectedObject
        {
            get { return propertyGrid.SelectedObject; }
        }
    }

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
            this.Controls.Add(textBox);
            this.Controls.Add(buttons);
            this.CancelButton = cancelButton;
        }

        /// <summary>The edited text.</summary>
        public string Value
        {
            get { return textBox.Text; }
            set { textBox.Text = value; }
        }
    }

    /// <summary>
    /// Opens the reactions of a reactor (its ReactionList) in a list dialog; a reaction can be
    /// added there. The property value itself is returned unchanged.
    /// </summary>
    public class UIReactionEventEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance is IReactor)
                return UITypeEditorEditStyle.Modal;
            return UITypeEditorEditStyle.None;
        }

        [RefreshProperties(RefreshProperties.All)]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IReactor reactor = context.Instance as IReactor;
            if (reactor == null || reactor.ReactionList == null)
                return value;

            ReactionsForm form = new ReactionsForm(reactor.ReactionList);
            form.ShowDialog();
            return value;
        }
    }

    /// <summary>
    /// The reactions dialog: one row per reaction (equation, base component), and a button that
    /// adds a reaction.
    /// </summary>
    public class ReactionsForm : ListEditForm
    {
        public ReactionsForm(ReactionExtList reactions)
            : base(reactions.ReactionList, typeof(Reaction), "Reactions")
        {
        }
    }

    /// <summary>
    /// Edits the vapour-liquid equilibria text of a unit in a text dialog and returns the new
    /// text when the dialog is accepted.
    /// </summary>
    public class UIVapourLiquidEventEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
                return UITypeEditorEditStyle.Modal;
            return UITypeEditorEditStyle.None;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            TextEditForm form = new TextEditForm(value as string, "Vapour Liquid Equilibria");
            if (form.ShowDialog() == DialogResult.OK)
                return form.Value;
            return value;
        }
    }
}
