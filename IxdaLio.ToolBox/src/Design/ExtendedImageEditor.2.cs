/*
 * Before handing editing to the base image editor, this collapses every child row of the edited
 * entry when the context is a property-grid GridItem that has children. Any other context goes
 * straight to the base editor.
 */
namespace IxdaLio.ToolBox.Design
{
    using System;
    using System.ComponentModel;
    using System.Drawing.Design;

    /// <summary>
    /// Extended Image Editor class.
    /// </summary>
    [Description("Extended Image Editor class.")]
    public class ExtendedImageEditor : ImageEditor
    {
        /// <summary>
        /// Edits the value of the specified object.
        /// </summary>
        [Description("Edits the value of the specified object.")]
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object objectValue)
        {
            if ((context is System.Windows.Forms.GridItem) && ((context as System.Windows.Forms.GridItem).GridItems != null))
            {
                foreach (System.Windows.Forms.GridItem gi in (context as System.Windows.Forms.GridItem).GridItems)
                {
                    gi.Expanded = false;
                }
            }

            return base.EditValue(context, provider, objectValue);
        }
    }
}
