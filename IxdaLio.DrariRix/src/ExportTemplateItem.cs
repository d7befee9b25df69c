using System.ComponentModel;
using IxdaLio.DrariRix.Library;
using System.Windows.Forms;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// ExportTemplateItem
	/// </summary>
	[Description("ExportTemplateItem")]
	public class ExportTemplateItem : ListViewItem
	{
		/// <summary>
		/// The library object descriptor for the template item.
		/// </summary>
		[Description("The library object descriptor for the template item.")]
		private LibraryObjectDescriptor descriptor;

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public ExportTemplateItem(LibraryObjectDescriptor descriptor)
		{
			// Keeps the descriptor so the selected list entry can be mapped back to its library
			// object.
			this.descriptor = descriptor;
			// Text is copied once from the descriptor's Title; later changes to the title do not
			// update the list entry.
			this.Text = this.descriptor.Title;
		}

		/// <summary>
		/// The library object descriptor for this export template item.
		/// </summary>
		[Description("The library object descriptor for this export template item.")]
		public LibraryObjectDescriptor Descriptor
		{
			get
			{
				return descriptor;
			}
		}
	}
}
