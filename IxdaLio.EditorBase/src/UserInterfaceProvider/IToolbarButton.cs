using System.ComponentModel;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
   /// <summary>
   /// Toolbar Button interface.
   /// </summary>
   [Description("Toolbar Button interface.")]
   public interface IToolbarButton : IToolbarButtonBase
   {
      #region Events
      /// <summary>
      /// The Click event is fired when the user clicks on the toolbar button.
      /// </summary>
      [Description("The Click event is fired when the user clicks on the toolbar button.")]
      event System.EventHandler Click;
      #endregion // Events

      #region Properties
      /// <summary>
      /// The latched flag for the toolbar button.
      /// </summary>
      [Description("The latched flag for the toolbar button.")]
      bool Latched { get; set; }
      #endregion // Properties
   }
}
