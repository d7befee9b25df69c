using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using System.Diagnostics.CodeAnalysis;

namespace IxdaLio.DrariRix.Design.Dialogs
{
	/// <summary>
	/// 'Add' style dialog for an <see cref="IxdaLio.DrariRix.ElementLine"/> element.
	/// </summary>
	internal class AddElementLineDialog: AddPrimitiveElementDialog
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="collection">The collection the element should be added to.</param>
		public AddElementLineDialog(ContainerElementCollection collection): base(collection)
		{
		}

		/// <summary>
		/// Gets the primary properties for the current instance.
		/// </summary>
		protected internal override ElementPrimaryProperties GetPrimaryProperties()
		{
			// Add the starting and ending point of the primitive element as the primary (and required) properties, 
			// all the rest of properties can be modified in the property pad of the main form
			ElementPrimaryProperties primaryProps = new ElementPrimaryProperties("StartPoint", "EndPoint");
			// The default line runs across the generated bounds, from the top-left corner to the
			// bottom-right corner.
			Rectangle2D bounds = GenerateBoundingRectangle();

			primaryProps["StartPoint", typeof(Point2D)] = new Point2D(bounds.Left, bounds.Top);
			primaryProps["EndPoint", typeof(Point2D)] = new Point2D(bounds.Right, bounds.Bottom);

			return primaryProps;
		}

		/// <summary>
		/// Creates and sets all primary properties with values obtained from the <paramref name="primaryProperties"/>.
		/// </summary>
		/// <param name="primaryProperties">A dictionary containing the primary properties set by the user in the collection editor instance.</param>
		/// <returns>A newly <see cref="IxdaLio.DrariRix.Element"/>-derived object created using the primary properties.</returns>
		protected internal override Element SetPrimaryProperties(ElementPrimaryProperties primaryProperties)
		{
			// Read the points and create the element
			Point2D start = (Point2D)primaryProperties["StartPoint", typeof(Point2D)];
			return new ElementLine(start, (Point2D)primaryProperties["EndPoint", typeof(Point2D)]);
		}
	}
}
