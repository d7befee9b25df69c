/*
 * Bit flags naming template serialization parts, where Clipping and MaxTemplatePart both equal 2.
 */
namespace IxdaLio.DrariRix.Library
{
	using System.ComponentModel;

	/// <summary>
	/// Template Serialization Parts enumeration.
	/// </summary>
	[DescriptionAttribute("Template Serialization Parts enumeration.")]
	public enum TemplateSerializationParts
	{
		[DescriptionAttribute("The template clipping part.")]
		Clipping = (1 << 1),
		[DescriptionAttribute("The max base part.")]
		MaxTemplatePart = (1 << 1),
		/// <summary>
		/// All is 2 | 1 = 3, so it also sets bit 0, which no named member has.
		/// </summary>
		[DescriptionAttribute("All the serialization parts.")]
		All = Clipping | (1 << 0)
	}
}
