using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace IxdaLio.ToolBox.Design
{
    public class ExtendedImageEditor : ImageEditor
    {
        /// <summary>
        /// Before the base image editor runs, every child row under the edited grid item is
        /// collapsed. Contexts that are not GridItem go straight to the base.
        /// </summary>
        public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object objectValue )
        {
            // Collapse the current item if it is a grid item and child items are defined
            if ( context is System.Windows.Forms.GridItem && ( context as System.Windows.Forms.GridItem).GridItems != null )
                foreach ( System.Windows.Forms.GridItem childItem in ( context as System.Windows.Forms.GridItem).GridItems )
                    childItem.Expanded = false;

            return base.EditValue( context, provider, objectValue );
        }
    }
}
