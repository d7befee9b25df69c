using System.Collections;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Offers the segment indexes of the polyspline (and -1 for no selected segment) as the values
	/// of ElementPolyspline.SelectedSegmentIndex.
	/// </summary>
	public class SelectedPolysplineSegmentIndexConverter : Int32Converter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			ArrayList values = new ArrayList();
			values.Add(-1);
			ElementPolyspline polyspline = context != null ? context.Instance as ElementPolyspline : null;
			if (polyspline != null && polyspline.InternalPolyspline != null)
			{
				for (int i = 0; i < polyspline.InternalPolyspline.Elements.Count; i++)
					values.Add(i);
			}
			return new StandardValuesCollection(values);
		}
	}
}
