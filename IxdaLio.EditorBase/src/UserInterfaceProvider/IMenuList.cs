using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using IxdaLio.EditorBase.CommandManager;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
   /// <summary>
   /// Menu List interface.
   /// </summary>
   [Description("Menu List interface.")]
   public interface IMenuList : IMenuItemBase
   {
      #region Events
      /// <summary>
      /// The SelectedIndexChanged event is fired when the user changes the selection in a list.
      /// </summary>
      [Description("The SelectedIndexChanged event is fired when the user changes the selection in a list.")]
      event EventHandler SelectedIndexChanged;

      /// <summary>
      /// The TextChanged event is fired when the user changes the text in an editable list.
      /// </summary>
      [Description("The TextChanged event is fired when the user changes the text in an editable list.")]
      event EventHandler TextChanged;
      #endregion // Events

      #region Methods
      /// <summary>
      /// Sets the values in the list to the values in the given collection.
      /// </summary>
      [Description("Sets the values in the list to the values in the given collection.")]
      void SetValues(StringCollection values);
      #endregion // Methods

      #region Properties
      /// <summary>
      /// The flag to allow editing for the menu list.
      /// </summary>
      [Description("The flag to allow editing for the menu list.")]
      bool AllowEdit { get; set; }

      /// <summary>
      /// The command UI component for this menu list if there is one.
      /// </summary>
      [Description("The command UI component for this menu list if there is one.")]
      ICommandUserInterfaceComponent Component { get; }

      /// <summary>
      /// The description (tooltip) text for the menu list.
      /// </summary>
      [Description("The description (tooltip) text for the menu list.")]
      string Description { get; set; }

      /// <summary>
      /// The editor text for the menu list.
      /// </summary>
      [Description("The editor text for the menu list.")]
      string EditorText { get; set; }

      /// <summary>
      /// The enabled flag for the menu list.
      /// </summary>
      [Description("The enabled flag for the menu list.")]
      bool Enabled { get; set; }

      /// <summary>
      /// The image ID for the menu list.
      /// </summary>
      [Description("The image ID for the menu list.")]
      Image ImageMenuItem { get; set; }

      /// <summary>
      /// The flag to allow only numbers during editing for the menu list.
      /// </summary>
      [Description("The flag to allow only numbers during editing for the menu list.")]
      bool NumbersOnly { get; set; }

      /// <summary>
      /// The selected index for the menu list.
      /// </summary>
      [Description("The selected index for the menu list.")]
      int SelectedIndex { get; set; }

      /// <summary>
      /// The flag to show image for the menu list.
      /// </summary>
      [Description("The flag to show image for the menu list.")]
      bool ShowImage { get; set; }

      /// <summary>
      /// The flag to show text for the menu list.
      /// </summary>
      [Description("The flag to show text for the menu list.")]
      bool ShowText { get; set; }

      /// <summary>
      /// The text for the menu list.
      /// </summary>
      [Description("The text for the menu list.")]
      string Text { get; set; }
      #endregion // Properties
   }
}
