using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// Opens the parameters of a stream splitter, distributor or overflow unit (its process
    /// element properties) in a property dialog, where they are edited in place. The property
    /// value itself is returned unchanged.
    /// </summary>
    public class UIParameterEventEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
            {
                return UITypeEditorEditStyle.Modal;
            }
            return UITypeEditorEditStyle.None;
        }

        [RefreshProperties(RefreshProperties.All)]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            ObjectEditForm form = new ObjectEditForm(context.Instance, "Parameters");
            form.ShowDialog();
            return value;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            Image image = new Bitmap(typeof(UIParameterEventEditor), "Resources.Images.Parameters.bmp");
            e.Graphics.DrawImage(image, e.Bounds);
        }
    }
}
