/*
 * Property-grid editor that opens a dialog chosen by the screen model of the element being edited,
 * and draws a small parameter icon beside the value. Each dialog is given the element itself, and
 * EditValue always returns the incoming value unchanged.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Resources;
using DorvoTec;
using IxdaLio.DrariRix;

namespace  ValleDex
{
    
     /// <summary>
    /// Summary description for UIScreenParameterEventEditor.
    /// </summary>
    public class UIScreenParameterEventEditor : UITypeEditor
    {
        /// <summary>
        /// A modal dialog is offered only when there is an instance to edit.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if ((context != null) && (context.Instance != null))
            {
                return UITypeEditorEditStyle.Modal;
            }
            return UITypeEditorEditStyle.None;
        }

        [RefreshProperties(RefreshProperties.All)]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            Object connectedTo = context.Instance;

            // Multi-deck screens pick a partition curve form by model. If the dialog is not
            // confirmed, or the model is none of these three, control falls through to the IScreen
            // check.
            if (connectedTo is IScreenDecks)
            {
                if (((IScreenDecks)connectedTo).Model == eScreenModel.DeportementScreen)
                {
                    PartitionCurveOverallMultiDeckForm form = new PartitionCurveOverallMultiDeckForm(connectedTo);

                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        return value;
                    }
                }
                else if (((IScreenDecks)connectedTo).Model == eScreenModel.MTSScreen)
                {
                    PartitionCurveKarraMultiDeckForm form = new PartitionCurveKarraMultiDeckForm(connectedTo);

                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        return value;
                    }
                }
                else if (((IScreenDecks)connectedTo).Model == eScreenModel.ProbabilityScreen)
                {
                    PartitionCurveMultiDeckForm form = new PartitionCurveMultiDeckForm(connectedTo);

                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        return value;
                    }
                }
            }
            // For the two VanderWalt models the separations form is shown and its dialog result is
            // ignored.
            if (connectedTo is IScreen)
            {
                if ((((IScreen)connectedTo).Model == eScreenModel.VanderWaltTrommel) ||
                (((IScreen)connectedTo).Model == eScreenModel.VanderWaltDewatering))
                {
                    SeparationsForm form = new SeparationsForm(connectedTo);
                   
                    form.ShowDialog();
                    return value;
                }
            }
            return value;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            Image img;
       
            Type resType = typeof(UIPartitionCurveParameterPropertyEventEditor); //Any type from the same assembly as resource
         
            // The bitmap comes from an embedded resource in the assembly of resType and is
            // stretched over the whole value box.
            img = new Bitmap(resType, "Resources.Images.Parameters.bmp");
            Rectangle r = new Rectangle();
            r.Height = e.Bounds.Height;
            r.Width = e.Bounds.Height;
            e.Graphics.DrawImage(img, e.Bounds); 
        }
    }

    
}
