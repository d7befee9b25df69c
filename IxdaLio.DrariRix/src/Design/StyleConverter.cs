using System.ComponentModel;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Lets the property grid expand a Style into its property groups.
	/// </summary>
	public class StyleConverter : ExpandableObjectConverter
	{
	}
}
