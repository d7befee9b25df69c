using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace DorvoTec
{
    /// <summary>
    /// Edits the vapour-liquid equilibria text of a unit in a text dialog and returns the new
    /// text when the dialog is accepted.
    /// </summary>
    public class UIVapourLiquidEventEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
                return UITypeEditorEditStyle.Modal;
            return UITypeEditorEditStyle.None;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            TextEditForm form = new TextEditForm(value as string, "Vapour Liquid Equilibria");
            if (form.ShowDialog() == DialogResult.OK)
                return form.Value;
            return value;
        }
    }
}
