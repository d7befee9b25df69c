using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using System.Diagnostics.CodeAnalysis;

namespace IxdaLio.DrariRix.Design.Dialogs
{
	/// <summary>
	/// 'Add' style dialog for an <see cref="IxdaLio.DrariRix.ElementPie"/> element.
	/// </summary>
	internal class AddElementPieDialog : AddPrimitiveElementDialog
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="collection">The collection the element should be added to.</param>
		public AddElementPieDialog(ContainerElementCollection collection): base(collection)
		{
		}

		/// <summary>
		/// Gets the primary properties for the current instance.
		/// </summary>
		protected internal override ElementPrimaryProperties GetPrimaryProperties()
		{
			ElementPrimaryProperties primaryProps = new ElementPrimaryProperties();

			// Add the bounding rectangle and the angles of the primitive element as the primary (and required) properties, 
			// all the rest of properties can be modified in the property pad of the main form
			primaryProps["BoundingRectangle", typeof(Rectangle2D)] = GenerateBoundingRectangle();
			// The new pie starts as a quarter: start angle 0 and a 90 degree sweep over the
			// generated bounds.
			primaryProps["StartAngle", typeof(float)] = 0f;
			primaryProps["SweepAngle", typeof(float)] = 90f;

			return primaryProps;
		}

		/// <summary>
		/// Creates and sets all primary properties with values obtained from the <paramref name="primaryProperties"/>.
		/// </summary>
		/// <param name="primaryProperties">A dictionary containing the primary properties set by the user in the collection editor instance.</param>
		/// <returns>A newly <see cref="IxdaLio.DrariRix.Element"/>-derived object created using the primary properties.</returns>
		protected internal override Element SetPrimaryProperties(ElementPrimaryProperties primaryProperties)
		{
			// Read the bounding rectangle and the angles
			Rectangle2D boundingRect = (Rectangle2D)primaryProperties["BoundingRectangle", typeof(Rectangle2D)];
			// The angles are cast straight to float, so the stored values must stay float.
			float startAngle = (float)primaryProperties["StartAngle", typeof(float)];
			float sweepAngle = (float)primaryProperties["SweepAngle", typeof(float)];

			// Create the element now
			return new ElementPie(boundingRect, startAngle, sweepAngle);
		}
	}
}
