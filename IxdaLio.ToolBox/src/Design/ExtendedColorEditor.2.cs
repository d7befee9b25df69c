/*
 * Swaps the stock color editor's drop-down for a ColorPicker.DesignColorEditor control. If the
 * host supplies the Windows Forms editor service, the current value is loaded into the control,
 * the control is shown as a drop-down, and its value afterwards is returned; otherwise the value
 * comes back unchanged.
 */
namespace IxdaLio.ToolBox.Design
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;
    using System.Windows.Forms.Design;

    /// <summary>
    /// Extended Color Editor class.
    /// </summary>
    [Description("Extended Color Editor class.")]
    public class ExtendedColorEditor : ColorEditor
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

                if (editorService != null)
                {
                    ColorPicker.DesignColorEditor control = new ColorPicker.DesignColorEditor(editorService);
                    control.Value = objectValue;
                    // DropDownControl returns only after the drop-down closes, so the next line
                    // reads the final choice.
                    editorService.DropDownControl(control);
                    objectValue = control.Value;
                }
            }

            return objectValue;
        }
    }
}
