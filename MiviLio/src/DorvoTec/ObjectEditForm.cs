/*
 * Shows a fixed-size dialog centred on its parent, with a property grid filling the body and OK
 * and Cancel buttons in a strip along the bottom. The caller learns which button was used from the
 * dialog result, and reads the edited values from the object it passed in.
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
    /// A dialog that edits an object in place through a property grid, with OK and Cancel.
    /// </summary>
    public class ObjectEditForm : Form
    {
        protected PropertyGrid propertyGrid = new PropertyGrid();
        protected Button okButton = new Button();
        protected Button cancelButton = new Button();

        /// <summary>
        /// The grid is bound to selectedObject at once, so each change lands in that object as the
        /// user makes it, and a Cancel result does not roll those changes back.
        /// </summary>
        public ObjectEditForm(object selectedObject, string title)
        {
            this.Text = title;
            this.Size = new Size(420, 460);
            this.StartPosition = FormStartPosition.CenterParent;
            this.MinimizeBox = false;
            this.MaximizeBox = false;

            okButton.Text = "OK";
            // A button with a DialogResult closes a modal dialog with that result when clicked;
            // AcceptButton and CancelButton below also tie Enter and Esc to these buttons.
            okButton.DialogResult = DialogResult.OK;
            okButton.Dock = DockStyle.Right;
            cancelButton.Text = "Cancel";
            cancelButton.DialogResult = DialogResult.Cancel;
            cancelButton.Dock = DockStyle.Right;
            Panel buttons = new Panel();
            buttons.Height = 30;
            buttons.Dock = DockStyle.Bottom;
            // Both buttons dock right, and docking starts from the last added control, so Cancel
            // takes the far right and OK sits to its left.
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);

            propertyGrid.Dock = DockStyle.Fill;
            propertyGrid.SelectedObject = selectedObject;
            // The grid is added before the panel so the panel takes the bottom strip first and the
            // grid fills the space that remains.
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
}
