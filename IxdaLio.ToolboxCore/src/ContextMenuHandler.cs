/*
 * Shows a WinForms context menu by temporarily installing it as a top-level form's context menu
 * and then restoring the form's previous one. A static table holds each form with a swap in
 * progress and its old menu. topLevelForm_MenuComplete is wired to the form's MenuComplete event
 * and is also called directly after Show; it puts the old menu back, removes the entry and unhooks
 * itself.
 */
namespace IxdaLio.ToolboxCore
{
    using System;
    using System.ComponentModel;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;

    [Description("Context Menu Handler class.")]
    public class ContextMenuHandler
    {
        #region Private Members
        /// <summary>
        /// Keys are forms with a swap in progress; the stored value may be null when the form had
        /// no context menu of its own.
        /// </summary>
        [Description("Table of form to original context menu pairs.")]
        private static Hashtable originalContextMenus = new Hashtable();
        #endregion Private Members

        #region Private Constructor
        [Description("Constructor.")]
        private ContextMenuHandler()
        {
        }
        #endregion Private Constructor

        #region Public Methods
        [Description("Shows the menu for the given top-level form and location.")]
        public static void ShowMenu(Form topLevelForm, ContextMenu menu, Point screenLocation)
        {
            if (topLevelForm == null)
            {
                throw new ArgumentNullException("topLevelForm");
            }

            // An entry remains only while a swap is unfinished, so a nested or repeated call on
            // the same form fails here before anything is changed.
            if (ContextMenuHandler.originalContextMenus.Contains(topLevelForm))
            {
                throw new Exception("Context menu already assigned to this form");
            }

            topLevelForm.MenuComplete += new System.EventHandler(ContextMenuHandler.topLevelForm_MenuComplete);
            ContextMenuHandler.originalContextMenus.Add(topLevelForm, topLevelForm.ContextMenu);
            topLevelForm.ContextMenu = menu;

            // The caller gives screen coordinates, but Show expects a point relative to the form,
            // hence the conversion.
            menu.Show(topLevelForm, topLevelForm.PointToClient(screenLocation));
            // Show returns once the menu has closed. Mono raises MenuComplete only when an item is
            // clicked, so a dismissed menu is restored here; after MenuComplete this does nothing.
            ContextMenuHandler.topLevelForm_MenuComplete(topLevelForm, EventArgs.Empty);
        }

        [Description("Shows the menu for the given top-level form and location.")]
        public static void ShowMenu(Control control, ContextMenu menu, Point location, System.Boolean allowFormBased)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }

            // Without form-based display, or when the control's top-level container is not a Form,
            // the menu is shown at the control-relative location with no swap.
            if (allowFormBased == false || false == control.TopLevelControl is Form)
            {
                menu.Show(control, location);
            }
            else
            {
                Form topLevelForm = control.TopLevelControl as Form;
                // The location is relative to the control, so it goes to screen coordinates first
                // and then to form coordinates at the Show call.
                Point screenLocation = control.PointToScreen(location);

                if (ContextMenuHandler.originalContextMenus.Contains(topLevelForm))
                {
                    throw new Exception("Context menu already assigned to this form");
                }

                topLevelForm.MenuComplete += new System.EventHandler(ContextMenuHandler.topLevelForm_MenuComplete);
                ContextMenuHandler.originalContextMenus.Add(topLevelForm, topLevelForm.ContextMenu);
                topLevelForm.ContextMenu = menu;

                menu.Show(topLevelForm, topLevelForm.PointToClient(screenLocation));
                ContextMenuHandler.topLevelForm_MenuComplete(topLevelForm, EventArgs.Empty);
            }
        }
        #endregion Public Methods

        #region Event Handlers
        [Description("Handles the MenuComplete event for the top-level forms.")]
        public static void topLevelForm_MenuComplete(object sender, EventArgs e)
        {
            // The check lets the handler run twice harmlessly: whichever of the event or the
            // direct call comes second finds no entry and does nothing.
            if (ContextMenuHandler.originalContextMenus.Contains(sender))
            {
                (sender as Form).ContextMenu = ContextMenuHandler.originalContextMenus[sender] as ContextMenu;
                ContextMenuHandler.originalContextMenus.Remove(sender);
                (sender as Form).MenuComplete -= new System.EventHandler(ContextMenuHandler.topLevelForm_MenuComplete);
            }
        }
        #endregion Event Handlers
    } // End of class
}
