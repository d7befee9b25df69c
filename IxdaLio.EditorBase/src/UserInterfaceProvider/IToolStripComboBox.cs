using System;
using System.Collections.Specialized;
using System.ComponentModel;
using IxdaLio.EditorBase.CommandManager;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
   /// <summary>
   /// Toolbar List interface.
   /// </summary>
   [Description("Toolbar List interface.")]
   public interface IToolStripComboBox : IToolbarItem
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
      /// The flag to allow editing for the toolbar list.
      /// </summary>
      [Description("The flag to allow editing for the toolbar list.")]
      bool AllowEdit { get; set; }

      /// <summary>
      /// The command UI component for this toolbar list if there is one.
      /// </summary>
      [Description("The command UI component for this toolbar list if there is one.")]
      ICommandUserInterfaceComponent Component { get; }

      /// <summary>
      /// The description (tooltip) text for the toolbar list.
      /// </summary>
      [Description("The description (tooltip) text for the toolbar list.")]
      string Description { get; set; }

      /// <summary>
      /// The editor text for the toolbar list.
      /// </summary>
      [Description("The editor text for the toolbar list.")]
      string EditorText { get; set; }

      /// <summary>
      /// The enabled flag for the toolbar list.
      /// </summary>
      [Description("The enabled flag for the toolbar list.")]
      bool Enabled { get; set; }

      /// <summary>
      /// The flag to allow only numbers during editing for the toolbar list.
      /// </summary>
      [Description("The flag to allow only numbers during editing for the toolbar list.")]
      bool NumbersOnly { get; set; }

      /// <summary>
      /// The selected index for the toolbar list.
      /// </summary>
      [Description("The selected index for the toolbar list.")]
      int SelectedIndex { get; set; }

      /// <summary>
      /// The flag to show image for the toolbar list.
      /// </summary>
      [Description("The flag to show image for the toolbar list.")]
      bool ShowImage { get; set; }

      /// <summary>
      /// The flag to show text for the toolbar list.
      /// </summary>
      [Description("The flag to show text for the toolbar list.")]
      bool ShowText { get; set; }

      /// <summary>
      /// The text for the toolbar list.
      /// </summary>
      [Description("The text for the toolbar list.")]
      string Text { get; set; }

      /// <summary>
      /// Returns the tool strip combobox.
      /// </summary>
      [Description("Returns the tool strip combobox.")]
      object TSComboBox { get; }
      #endregion // Properties
   }
}
