/*
 * Modal property-grid editor that edits a ShowElementAttributes value belonging to an
 * ElementBehavior. It shows a ShowElementAttributesDialog through the Windows Forms editor service
 * and keeps the dialog's value only on OK.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
    public class ShowElementAttributesTypeEditor : UITypeEditor
    {
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Should we do something?
            if (context != null && context.Instance != null && provider != null)
            {
                // Obtain editor service.
                IWindowsFormsEditorService edSvc =
                    (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                // Other instance types, other value types or a missing editor service return the
                // value unchanged.
                if (edSvc != null && context.Instance is ElementBehavior && value is ShowElementAttributes)
                {
                    ShowElementAttributesDialog editor =
                        new ShowElementAttributesDialog((ShowElementAttributes)value);

                    // Cancelling the dialog keeps the incoming value.
                    if (edSvc.ShowDialog(editor) == DialogResult.OK)
                        value = editor.Value;
                }
            }

            return value;
        }

        /// <summary>
        /// Modal gives the grid an ellipsis button that opens the dialog.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
