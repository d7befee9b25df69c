/*
 * Dialog for adding an ellipse: GetPrimaryProperties offers X, Y, Width and Height taken from a
 * generated bounding rectangle, and SetPrimaryProperties builds an ElementEllipse from those four
 * values when they come back.
 */
using System.ComponentModel.Design;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix.Design
{
	internal class AddElementEllipseDialog : AddPrimitiveElementDialog
	{
		public AddElementEllipseDialog(ContainerElementCollection collection)
			: base(collection)
		{
		}

		protected internal override ElementPrimaryProperties GetPrimaryProperties()
		{
			ElementPrimaryProperties properties =
				new ElementPrimaryProperties(new string[] { "X", "Y", "Width", "Height" });

			Rectangle2D boundingRect = GenerateBoundingRectangle();

			properties["X", typeof(MeasurementUnit)]=boundingRect.X;
			properties["Y", typeof(MeasurementUnit)]= boundingRect.Y;
			properties["Width", typeof(MeasurementUnit)]=boundingRect.Width;
			properties["Height", typeof(MeasurementUnit)]=boundingRect.Height;

			return properties;
		}

		protected internal override Element SetPrimaryProperties(ElementPrimaryProperties primaryProperties)
		{
			// Each value is cast back to MeasurementUnit, so the cast throws if a stored value is
			// of another type; GetPrimaryProperties stores all four under these same keys.
			MeasurementUnit x = (MeasurementUnit)primaryProperties["X", typeof(MeasurementUnit)];
			MeasurementUnit y = (MeasurementUnit)primaryProperties["Y", typeof(MeasurementUnit)];
			MeasurementUnit width = (MeasurementUnit)primaryProperties["Width", typeof(MeasurementUnit)];
			MeasurementUnit height = (MeasurementUnit)primaryProperties["Height", typeof(MeasurementUnit)];

			// The ellipse's bounding rectangle is rebuilt from the four values in X, Y, Width,
			// Height order.
			return new ElementEllipse(new Rectangle2D(x, y, width, height));
		}
	}
}
