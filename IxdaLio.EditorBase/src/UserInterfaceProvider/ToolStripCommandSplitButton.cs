/*
 * Extends ToolStripSplitButton so a command can be attached to it, and turns two show flags into
 * one DisplayStyle at construction.
 */
namespace IxdaLio.EditorBase.UserInterfaceProvider {
    using System.ComponentModel;
    using System.Windows.Forms;
    using IxdaLio.EditorBase.CommandManager;

    [Description("Tool Strip Command Split Button class.")]
    public class ToolStripCommandSplitButton : System.Windows.Forms.ToolStripSplitButton, ICommandUserInterfaceComponent {
        [Description("The currently attached command for the given user interface component.")]
        private ICommand attachedCommand;


        [Description("Constructor.")]
        public ToolStripCommandSplitButton(string text, bool showText, int imageId, bool showImage) : base(text) {
            // ImageIndex selects from the owning tool strip's ImageList, so the image only appears
            // once the button sits on a strip that has one.
            this.ImageIndex = imageId;

            // The four flag combinations map to four styles: both true gives ImageAndText, only
            // showText gives Text, only showImage gives Image, and neither gives None.
            if(showText && showImage) {
                this.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            }
            else if(showText) {
                this.DisplayStyle = ToolStripItemDisplayStyle.Text;
            }
            else if(showImage) {
                this.DisplayStyle = ToolStripItemDisplayStyle.Image;
            }
            else {
                this.DisplayStyle = ToolStripItemDisplayStyle.None;
            }
        }


        [Description("The currently attached command for the given user interface component.")]
        public ICommand AttachedCommand {
            get {
                return attachedCommand;
            }
            set {
                // Plain field store; assigning does not change the button's text, image or enabled
                // state.
                attachedCommand = value;
            }
        }
    }
}
