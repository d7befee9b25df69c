using IxdaLio.EditorBase.CommandManager;
using IxdaLio.ToolboxCore;

namespace IxdaLio.EditorBase.UserInterfaceProvider
{
    /// <summary>
    /// Cool Command Menu Item class: an owner-drawn menu item (image on the left) that carries
    /// the command it was built for.
    /// </summary>
    [System.ComponentModel.Description("Cool Command Menu Item class.")]
    public class CoolCommandMenuItem : CoolMenuItem, ICommandUserInterfaceComponent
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
        public CoolCommandMenuItem(string text) : base(text) { }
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
                attachedCommand = value;
            }
        }
    }
}
