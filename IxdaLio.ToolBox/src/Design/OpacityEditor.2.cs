/*
 * Edits a float opacity through a drop-down OpacityPicker.DesignOpacityEditor and draws a small
 * swatch for it in the property grid. EditValue loads the current value, treating null as fully
 * opaque 1.0, passes on a preview image when the edited object implements IPreviewImageProvider,
 * shows the drop-down and returns the control's value. GetEditStyle and GetPaintValueSupported
 * tell the host to show a drop-down and to call PaintValue.
 */
namespace IxdaLio.ToolBox.Design
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Windows.Forms.Design;

    /// <summary>
    /// Opacity Editor class.
    /// </summary>
    [Description("Opacity Editor class.")]
    public class OpacityEditor : UITypeEditor
    {
        /// <summary>
        /// Edits the value of the specified object.
        /// </summary>
        [Description("Edits the value of the specified object.")]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object objectValue)
        {
            if (provider != null)
            {
                IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

                // Without the editor service no drop-down can be shown, so the value is returned
                // untouched.
                if (editorService == null)
                {
                    return objectValue;
                }

                OpacityPicker.DesignOpacityEditor control = new OpacityPicker.DesignOpacityEditor(editorService);
                // The cast unboxes, so a non-null value must be a boxed float.
                control.Value = objectValue == null ? 1.0f : (float)objectValue;

                // The preview image is optional and is taken only from instances that implement
                // the interface.
                if (context.Instance is IPreviewImageProvider)
                {
                    control.PreviewImage = (context.Instance as IPreviewImageProvider).PreviewImage;
                }

                editorService.DropDownControl(control);
                objectValue = control.Value;
            }

            return objectValue;
        }

        /// <summary>
        /// Gets the edit style for the type editor.
        /// </summary>
        [Description("Gets the edit style for the type editor.")]
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Determines if PaintValue is supported by this type editor.
        /// </summary>
        [Description("Determines if PaintValue is supported by this type editor.")]
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// Paints a representation of the value of an object using the specified paint value event arguments.
        /// </summary>
        [Description("Paints a representation of the value of an object using the specified paint value event arguments.")]
        public override void PaintValue(PaintValueEventArgs e)
        {
            if (e.Value != null)
            {
                float opacity = (float)e.Value;

                // Values outside 0 to 1 leave the cell unpainted.
                if ((opacity >= 0.0) && (opacity <= 1.0))
                {
                    using (SolidBrush backgroundBrush = new SolidBrush(Color.Silver))
                    {
                        e.Graphics.FillRectangle(backgroundBrush, e.Bounds);
                    }

                    // Alpha is opacity scaled to 0–255 and truncated; for example 0.5 gives
                    // (int)127.5 = 127. Only the left half of the cell gets this tint over the
                    // silver background, so the right half stays plain silver.
                    Color fillColor = Color.FromArgb((int)(opacity * 255.0), Color.DarkGray);
                    Rectangle fillRectangle = new Rectangle(e.Bounds.Left, e.Bounds.Top, (e.Bounds.Width / 2), e.Bounds.Height);

                    using (SolidBrush fillBrush = new SolidBrush(fillColor))
                    {
                        e.Graphics.FillRectangle(fillBrush, fillRectangle);
                    }
                }
            }
        }
    }
}
