/*
 * Modal property-grid editor that edits a Protection value belonging to an ElementBehavior. It
 * opens a ProtectionSettingsDialog through the Windows Forms editor service.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
    public class ProtectionTypeEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, 
            object value)
        {
            // Should we do something?
            if (context != null && context.Instance != null && provider != null)
            {
                // Obtain editor service.
                IWindowsFormsEditorService edSvc =
                    (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                // Any other instance type, value type or a missing editor service leaves the value
                // untouched.
                if (edSvc != null && context.Instance is ElementBehavior && value is Protection)
                {
                    ProtectionSettingsDialog editor =
                        new ProtectionSettingsDialog((Protection)value);

                    // Only an OK result replaces the value; cancelling returns the incoming value
                    // unchanged.
                    if (edSvc.ShowDialog(editor) == DialogResult.OK)
                        value = editor.Value;
                }
            }

            return value;
        }

        /// <summary>
        /// Modal makes the grid show an ellipsis button that calls EditValue.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
