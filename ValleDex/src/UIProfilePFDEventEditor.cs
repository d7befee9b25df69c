/*
 * Provides a property-grid editor that opens a heap leach performance dialog. It works either for
 * the heap element directly or for a property table row that names one. It always returns the
 * original value, except when a table row name is not found.
 */
using IxdaLio.DrariRix;
using DorvoTec;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace ValleDex
{
    /// <summary>
    /// The UIProfilePFDEventEditor class summary.
    /// </summary>
    public class UIProfilePFDEventEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            if (context != null && context.Instance != null)
                return UITypeEditorEditStyle.Modal;
            return UITypeEditorEditStyle.None;
        }

        [RefreshProperties(RefreshProperties.All)]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            object currentObject;

            currentObject = context.Instance;

            // In a property table the value is a property name. That name is looked up, and the
            // real element is found through its owner by Guido; a name that is not found returns
            // null.
            if (currentObject is PropertyTable)
            {
                PropertyTable propertyTable = (PropertyTable)currentObject;
                int n = propertyTable.Properties.IndexOf((string)value);

                if (n == -1)
                    return null;

                currentObject = propertyTable.Properties[n].Owner.GetObjectByGuid(propertyTable.Properties[n].Guido);
            }
            // The dialog opens only for an object that is both a HeapLeachPFD and an
            // IHeapLeachDynamic; any other instance falls through unchanged.
            if (currentObject is IHeapLeachDynamic && currentObject is HeapLeachPFD)
            {
                HeapPFDPerformanceForm heapPerformanceForm = new HeapPFDPerformanceForm(((IHeapLeachDynamic)currentObject));

                heapPerformanceForm.ShowDialog();
                if (heapPerformanceForm.DialogResult == DialogResult.OK)
                    heapPerformanceForm.Close();
            }


            return value;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            Image image;
            Rectangle rectangle;

            // The resource name is resolved against UIParameterEventEditor's namespace and
            // assembly, not this editor's.
            image = new Bitmap(typeof(UIParameterEventEditor), "Resources.Images.Profiles.bmp");

            rectangle = new Rectangle();

            rectangle.Height = e.Bounds.Height;
            rectangle.Width = e.Bounds.Height;
            e.Graphics.DrawImage(image, e.Bounds);
        }
    }
}
