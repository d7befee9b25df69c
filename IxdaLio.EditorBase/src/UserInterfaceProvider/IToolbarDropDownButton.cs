using System;
using System.ComponentModel;
using IxdaLio.EditorBase.CommandManager;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
   /// <summary>
   /// Toolbar Drop Down Button interface.
   /// </summary>
   [Description("Toolbar Drop Down Button interface.")]
   public interface IToolbarDropDownButton : IToolbarButtonBase
   {
      /// <summary>
      /// Raised while this drop-down button's menu is about to open, before the entries in
      /// MenuItems are shown. Handlers can refill or enable entries in MenuItems at that moment.
      /// DoDropMenu opens the same menu from code, so both paths meet here.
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
