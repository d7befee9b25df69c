/*
 * Supplies the picture-specific steps of the add-element dialog. It seeds the editable properties
 * with a generated bounding rectangle and an empty image, then builds an ElementPicture from the
 * values the user entered. A null result tells the base dialog not to add anything.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix.Design
{
	internal class AddElementPictureDialog : AddPrimitiveElementDialog
	{	public AddElementPictureDialog( ContainerElementCollection collection ) : base( collection )
		{ }

		protected internal override AddPrimitiveElementDialog.ElementPrimaryProperties GetPrimaryProperties()
		{
			AddPrimitiveElementDialog.ElementPrimaryProperties epp = new AddPrimitiveElementDialog.ElementPrimaryProperties();

			// Each entry is keyed by both a name and a type, and SetPrimaryProperties must read it
			// back with the same pair.
			epp["RenderRectangle",typeof( Geometry2D.Rectangle2D )] = GenerateBoundingRectangle();
			// The image starts as null, so the user must set it before an element can be created.
			epp["Image",typeof( System.Drawing.Image )] = null;
			
			return epp;
		}

		protected internal override Element SetPrimaryProperties( AddPrimitiveElementDialog.ElementPrimaryProperties primaryProperties)
		{	
			Geometry2D.Rectangle2D rect = (Geometry2D.Rectangle2D)primaryProperties["RenderRectangle",typeof(Geometry2D.Rectangle2D)];
			System.Drawing.Image img = (System.Drawing.Image)primaryProperties["Image",typeof(System.Drawing.Image)];

			if( img != null )
			{	ElementPicture baseElem = new ElementPicture( img, rect );
				return baseElem;
			}
			else
			{	// Can't create base elem cause of error condition so don't add and show the error and don't accept dialog
				// The message box only appears in an interactive process. Otherwise the method
				// just returns null and nothing is added.
				if( Environment.UserInteractive )
					MessageBox.Show( "Picture element must have a valid image associated with it.\n\nEdit Image property in the Property Grid.", "Add Element Result", MessageBoxButtons.OK, MessageBoxIcon.Hand );
			}

			return null;
		}
	}
}
