/*
 * Extends the WinForms status bar panel with a name that is fixed at construction and exposed only
 * through a read-only property.
 */
namespace IxdaLio.EditorBase.UserInterfaceProvider {
    using System.ComponentModel;
    using System.Windows.Forms;

    [Description("Cycad Status Bar Panel class.")]
    [ToolboxItem(false)]
    public class CycadStatusBarPanel : StatusBarPanel {
        [Description("Constructor.")]
        public CycadStatusBarPanel(string name) {
            this.name = name;
        }

        [Description("The name of this editor status bar panel.")]
        public string Name {
            get {
                // Null if the constructor was given null; nothing here checks it.
                return name;
            }
        }


        [Description("The name of this editor status bar panel.")]
        private string name;
    }
}
