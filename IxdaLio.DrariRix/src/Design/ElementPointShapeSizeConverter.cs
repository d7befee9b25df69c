using System;
using System.Collections;
using System.ComponentModel;
using Point2D = IxdaLio.DrariRix.Geometry2D.Point2D;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Summary description for ElementPointShapeSizeConverter.
	/// </summary>
	public class ElementPointShapeSizeConverter:EnumConverter
	{
		public ElementPointShapeSizeConverter(System.Type type):base(type)
		{
			
		}
		#region EnumConverter Overrides

		/// <summary>
		/// Add all standard ElementPointShapeSize's to converter except the Custom enum value.
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override  StandardValuesCollection  GetStandardValues(ITypeDescriptorContext context)
		{
			var ct = new ArrayList();
			var values = Enum.GetValues(typeof(ElementPointShapeSize));
			
			// Enum.GetValues yields each value once, in order of the underlying numbers.
			foreach ( ElementPointShapeSize value in values )
			{
				// Custom is left out of the drop-down list, so users can pick only the standard
				// sizes from it.
				if ( value != ElementPointShapeSize.Custom )
					ct.Add( value );
			}

			return new StandardValuesCollection( ct );
		}

		#endregion
	}
}
