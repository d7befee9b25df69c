using System;
using System.ComponentModel;
using IxdaLio.EditorBase.CommandManager;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
   /// <summary>
   /// Toolbar Button interface.
   /// </summary>
   [Description("Toolbar Button interface.")]
   public interface IToolStripSplitButton : IToolbarButton
   {

      /// <summary>
      /// The Click event is fired when the user clicks on the toolbar button.
      /// </summary>
      [Description("The Click event is fired when the user clicks on the toolbar button.")]
      new event System.EventHandler Click;

      /// <summary>
      /// Raised while the split button's drop-down is about to open. A handler here can rebuild or
      /// update MenuItems just before they are shown, so the list can reflect current state rather
      /// than what was set when the button was created. Handlers should stay quick, as they run on
      /// each opening.
      /// </summary>
      event EventHandler DropDownOpening;
      /// <summary>
      /// Shows the drop menu for this toolbar button.
      /// </summary>
      [Description("Shows the drop menu for this toolbar button.")]
      void DoDropMenu();
      #region Properties
      /// <summary>
      /// The menu item collection for the drop-down menu for the toolbar button.
      /// </summary>
      [Description("The menu item collection for the drop-down menu for the toolbar button.")]
      SimpleMenuItemCollection MenuItems { get; set; }
      #endregion // Properties
   }
}
