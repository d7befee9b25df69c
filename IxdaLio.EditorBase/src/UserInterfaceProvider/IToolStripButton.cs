using System.ComponentModel;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
   /// <summary>
   /// Toolbar Button interface.
   /// </summary>
   [Description("Toolbar Button interface.")]
   public interface IToolStripButton : IToolbarButton
   {
      #region Events
      /// <summary>
      /// The Click event is fired when the user clicks on the toolbar button.
      /// </summary>
      [Description("The Click event is fired when the user clicks on the toolbar button.")]
      new event System.EventHandler Click;
      #endregion // Events
   }
}
