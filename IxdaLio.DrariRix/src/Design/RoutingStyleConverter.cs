using System.ComponentModel;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Custom type converter that extends the RoutingStyle name list to have a "None" style.
	/// </summary>
	public class RoutingStyleConverter : TypeConverter
	{

		/// <summary>
		/// <para>Retrieves a collection containing a set of standard values for the data type this validator is designed for.</para>
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context. </param>
		/// <returns>A <see cref="System.ComponentModel.TypeConverter.StandardValuesCollection"/> that holds a standard set of valid values, or <see langword="null"/> if the 
		/// data type does not support a standard set of values.
		/// </returns>
		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) 
		{
			if ((context != null) && (context.Instance != null)) 
			{
				System.Collections.ArrayList col = new System.Collections.ArrayList();
				col.Add("None");
				string[] names = RoutingEngines.GetRegisteredNames();
				col.AddRange(names);
				return new StandardValuesCollection(col);
			}
			return base.GetStandardValues(context);
		}


		/// <summary>
		/// <para>Determines if this object supports a standard set of values that can be picked from a list. </para>
		/// </summary>
		/// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context. </param>
		/// <returns>
		///    <para>
		///       <see langword="true"/> if <see cref="System.ComponentModel.TypeConverter.GetStandardValues"/> 
		///       should be called to find the standard values list for this object; otherwise, 
		///       <see langword="false"/>.
		///    </para>
		/// </returns>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context) 
		{
			return true;
		}

	}
}
