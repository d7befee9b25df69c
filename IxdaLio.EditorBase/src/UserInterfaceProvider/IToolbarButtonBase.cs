using System.ComponentModel;
using System.Windows.Forms;
using IxdaLio.EditorBase.CommandManager;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
   /// <summary>
   /// Toolbar Button Base interface.
   /// </summary>
   [Description("Toolbar Button Base interface.")]
   public interface IToolbarButtonBase : IToolbarItem
   {
      #region Methods
      /// <summary>
      /// Determines if the given object is the concrete instance of this toolbar button.
      /// </summary>
      [Description("Determines if the given object is the concrete instance of this toolbar button.")]
      bool InstanceIs(object instance);
      #endregion // Methods
      
      #region Properties
      /// <summary>
      /// The command UI component for this toolbar button if there is one.
      /// </summary>
      [Description("The command UI component for this toolbar button if there is one.")]
      ICommandUserInterfaceComponent Component { get; }

      /// <summary>
      /// The ToolStripButton object.
      /// </summary>
      [Description("The ToolStripButton object.")]
      object TSButton { get; }

      /// <summary>
      /// The description (tooltip) text for the toolbar button.
      /// </summary>
      [Description("The description (tooltip) text for the toolbar button.")]
      string Description { get; set; }

      /// <summary>
      /// The enabled flag for the toolbar button.
      /// </summary>
      [Description("The enabled flag for the toolbar button.")]
      bool Enabled { get; set; }

      /// <summary>
      /// The short cut key for the toolbar button.
      /// </summary>
      [Description("The short cut key for the toolbar button.")]
      Shortcut Shortcut { get; set; }

      /// <summary>
      /// The flag to show image for the toolbar button.
      /// </summary>
      [Description("The flag to show image for the toolbar button.")]
      bool ShowImage { get; set; }

      /// <summary>
      /// The flag to show text for the toolbar button.
      /// </summary>
      [Description("The flag to show text for the toolbar button.")]
      bool ShowText { get; set; }

      /// <summary>
      /// The text for the toolbar button.
      /// </summary>
      [Description("The text for the toolbar button.")]
      string Text { get; set; }
      #endregion // Properties
   }
}
