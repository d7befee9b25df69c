/*
 * Creates an ElementArtisticText. GetPrimaryProperties offers a default text and a layout
 * rectangle for editing. SetPrimaryProperties then builds the element from whatever values those
 * two keys hold.
 */
#region using

using System;
using System.Windows.Forms;

using IxdaLio.ToolBox;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;

#endregion

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// AddElementArtisticTextDialog allows creation of new ArtisticTextElements.
	/// </summary>
	internal class AddElementArtisticTextDialog : AddPrimitiveElementDialog
	{
		public AddElementArtisticTextDialog(ContainerElementCollection collection) :
            base(collection)
        {}

		protected internal override ElementPrimaryProperties GetPrimaryProperties()
		{
            ElementPrimaryProperties primaryProperties;
            
            // The name array lists exactly the two keys filled in below, "Text" first and then
            // "LayoutRectangle".
            primaryProperties = new ElementPrimaryProperties(new String[]{"Text", "LayoutRectangle"});
            primaryProperties["LayoutRectangle", typeof(Rectangle2D)] = GenerateBoundingRectangle();
            // "{text}" is the text the new element shows unless the user edits it.
            primaryProperties["Text", typeof(String)] = "{text}";

            return primaryProperties;
        }

        protected internal override Element SetPrimaryProperties(ElementPrimaryProperties primaryProperties)
        {
            Rectangle2D layoutRectangle;

            layoutRectangle = (Rectangle2D)primaryProperties["LayoutRectangle", typeof(Rectangle2D)];

            // The text is cast to String, so it must still be stored under the String type that
            // GetPrimaryProperties used.
            return new ElementArtisticText((String)primaryProperties["Text", typeof(String)], layoutRectangle);
        }
    }
}
