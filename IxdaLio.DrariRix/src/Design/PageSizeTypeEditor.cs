using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Modal editor for the page size, which opens the page setup dialog for the edited page.
	/// Used in the main panel property pad.
	/// </summary>
	[SuppressMessage("Microsoft.Interoperability", "CA1405:ComVisibleTypeBaseTypesShouldBeComVisible", Justification="This needs to be converted to managed C++ which removes warnings.")]
	public class PageSizeTypeEditor: UITypeEditor
	{
		/// <summary>
		/// Edits the given <paramref name="value"/> using the editor style provided by <see cref="GetEditStyle"/>.
		/// </summary>
		/// <param name="context">The context of the editing operation.
		/// <para>
		/// In this implementation the context provides the <see cref="IxdaLio.DrariRix.Page"/> object
		/// that is passed to the page setup dialog.
		/// </para>
		/// </param>
		/// <param name="provider">A service provider object through which editing services may be obtained.</param>
		/// <param name="value">An instance of the object to edit.</param>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// With no context, instance or provider, or an instance that is not a Page, no dialog
			// opens. The value is always returned unchanged because the dialog edits the page
			// itself.
			if (context != null && context.Instance != null && provider != null)
			{
				System.Windows.Forms.Design.IWindowsFormsEditorService service = (System.Windows.Forms.Design.IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
				if (service != null && context.Instance is Page)
				{
					PageSetupDialog dlg = new PageSetupDialog((Page)context.Instance);
					// The start and end edit events bracket the modal dialog.
					IxdaLio.Utility.PropertyEditorUtility.RaiseStartPropertyEditEvent();
					service.ShowDialog(dlg);				
					IxdaLio.Utility.PropertyEditorUtility.RaiseEndPropertyEditEvent();
				}
			}
			return value;
		}

		/// <summary>
		/// Gets the editing style of the Edit method.
		/// </summary>
		/// <remarks>
		/// Returns <see cref="System.Drawing.Design.UITypeEditorEditStyle.Modal"/> indicating that the editor runs modally
		/// if invoked, because the editor shows a dialog.
		/// </remarks>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}
	}
}
