/*
 * Property-grid editor for an opacity stored as a float. EditValue opens a DesignOpacityEditor
 * drop-down seeded with the current value, plus a preview image when one is available, and returns
 * the editor's value once the drop-down closes. PaintValue draws a small swatch showing the value
 * in the grid.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Drawing.Design;
using IxdaLio.ToolBox.OpacityPicker;

namespace IxdaLio.ToolBox.Design
{
    public class OpacityEditor : UITypeEditor
    {
        public override object EditValue( ITypeDescriptorContext context, IServiceProvider provider, object objectValue )
        {
            if ( provider != null )
            {
                IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService( typeof( IWindowsFormsEditorService ) );
                if ( service != null )
                {
					DesignOpacityEditor editor = new DesignOpacityEditor(service);
					// A null value starts the editor at 1; any other value must be a boxed float,
					// or the cast throws.
					editor.Value = ( objectValue == null ) ? 1f : (float)objectValue;

					// A preview image is supplied only when the edited object implements
					// IPreviewImageProvider.
					if ( context.Instance is IPreviewImageProvider )
						editor.PreviewImage = (context.Instance as IPreviewImageProvider).PreviewImage;
                    service.DropDownControl( editor );
                    objectValue = editor.Value;
                }
            }
            
            return objectValue;
        }

        public override UITypeEditorEditStyle GetEditStyle( ITypeDescriptorContext context )
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override bool GetPaintValueSupported( ITypeDescriptorContext context )
        {
            return true;
        }

        public override void PaintValue( PaintValueEventArgs e )
        {
            // Get the value of the paint context
            if ( e.Value != null )
            {
                float value = (float)e.Value;
                
                // Values outside 0 to 1 paint nothing.
                if ( value >= 0 && value <= 1 )
                {
                    using ( Brush brush = new SolidBrush( Color.Yellow ) )
                        e.Graphics.FillRectangle( brush, e.Bounds );

                    // The left half is blue with alpha (int)(value * 255) over yellow, so 0.5
                    // gives alpha 127 after truncation, and higher opacity shows more blue.
                    Color color = Color.FromArgb( (int)( value * 255 ), Color.Blue );
                    Rectangle rect = new Rectangle( e.Bounds.Left, e.Bounds.Top, e.Bounds.Width/2, e.Bounds.Height );

                    using ( Brush brush = new SolidBrush( color ) )
                        e.Graphics.FillRectangle( brush, rect );
                }
            }
        }
    }
}
