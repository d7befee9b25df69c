using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using IxdaLio.ToolBox.ColorPicker;

namespace IxdaLio.ToolBox.Design
{
    /// <summary>
    /// Replaces the stock ColorEditor drop-down with DesignColorEditor.
    /// </summary>
    public class ExtendedColorEditor : ColorEditor
    {
        public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object objectValue )
        {
            if ( provider != null )
            {
                IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider.GetService( typeof( IWindowsFormsEditorService ) );
                // DropDownControl blocks until the editor calls CloseDropDown or the drop-down is
                // dismissed. Value is read either way, so a dismissal returns the initial value as
                // the getter maps it. Without a provider or service, the value passes through
                // unchanged.
                if ( editorService != null )
                {
                    // Setup the color editor
                    DesignColorEditor editor = new DesignColorEditor( editorService );
                    
                    // Set the value the user is editing
                    editor.Value = objectValue;

                    // Show the drop-down editor
                    editorService.DropDownControl( editor );

                    // Retrieve the new value of the property from the drop-down editor
                    objectValue = editor.Value;
                }
            }

            return objectValue;
        }
    }
}
