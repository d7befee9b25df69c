/*
 * Creates an ElementArc in two steps. GetPrimaryProperties supplies the editable defaults: a
 * generated bounding rectangle, a start angle of 0 and a sweep of 90. SetPrimaryProperties reads
 * the same keys back to build the element. The key names and types must match between the two
 * methods, or the lookups will not find the values.
 */
#region using

using System.Windows.Forms;

using IxdaLio.ToolBox;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;

#endregion

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// AddElementArcDialog allows creation of new EllipticArcElements.
	/// </summary>
	internal class AddElementArcDialog : AddPrimitiveElementDialog
	{
		public AddElementArcDialog(ContainerElementCollection collection) :
            base(collection)
        {}

		protected internal override ElementPrimaryProperties GetPrimaryProperties()
		{
            ElementPrimaryProperties elementOptions;

            elementOptions = new ElementPrimaryProperties();
            elementOptions["BoundingRectangle", typeof(Rectangle2D)] = GenerateBoundingRectangle();
            // With these defaults, the arc starts at 0 degrees and covers a quarter turn, ending
            // at 90.
            elementOptions["StartAngle", typeof(float)] = 0.0f;
            elementOptions["SweepAngle", typeof(float)] = 90.0f;

            return elementOptions;
        }

        protected internal override Element SetPrimaryProperties(ElementPrimaryProperties primaryProperties)
        {
            Rectangle2D   boundingRect;
            float          startAngle;
            boundingRect = (Rectangle2D)primaryProperties["BoundingRectangle", typeof(Rectangle2D)];
            startAngle   = (float)primaryProperties["StartAngle", typeof(float)];

            // The sweep is read inline; it uses the same "SweepAngle"/float key that
            // GetPrimaryProperties sets.
            return new ElementArc(boundingRect, startAngle, (float)primaryProperties["SweepAngle", typeof(float)]);
		}
	}
}
