using System.Windows.Forms;

using IxdaLio.EditorBase.CommandManager;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
    /// <summary>
    /// Tool Strip Command Menu Item class.
    /// </summary>
    [System.ComponentModel.Description("Tool Strip Command Menu Item class.")]
    public class ToolStripCommandMenuItem : ToolStripMenuItem, ICommandUserInterfaceComponent
    {
        /// <summary>
        /// The currently attached command for the given user interface component.
        /// </summary>
        [System.ComponentModel.Description("The currently attached command for the given user interface component.")]
        private ICommand attachedCommand = null;
        /// <summary>
        /// Constructor.
        /// </summary>
        [System.ComponentModel.Description("Constructor.")]
        public ToolStripCommandMenuItem(string text) : base(text) { }
        /// <summary>
        /// The currently attached command for the given user interface component.
        /// </summary>
        [System.ComponentModel.Description("The currently attached command for the given user interface component.")]
        public ICommand AttachedCommand 
        {
            get
            {
                return attachedCommand;
            }
            set
            {
                // Only the reference is held. Assigning it neither runs nor subscribes to the
                // command, and null detaches it.
                attachedCommand = value;
            }
        }
    }
}
