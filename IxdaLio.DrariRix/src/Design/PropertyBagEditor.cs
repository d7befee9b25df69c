/*
 * Lets the property grid add an entry to a PropertyBag through a modal dialog. The dialog builds
 * an entry descriptor; the editor registers that property and stores the entry's value in the bag
 * under the key that registration returns.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Modal editor of a PropertyBag: adds a new property through the CreateExtendedPropertyDialog.
	/// </summary>
	public class PropertyBagEditor : UITypeEditor
	{
		private string title;

		public PropertyBagEditor(Type type, string title)
		{
			this.title = title;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			PropertyBag propertyBag = value as PropertyBag;
			// Values that are not a PropertyBag come back untouched, and no dialog opens.
			if (propertyBag == null)
				return value;
			using (CreateExtendedPropertyDialog dialog = new CreateExtendedPropertyDialog(propertyBag))
			{
				dialog.Text = title;
				if (dialog.ShowDialog() == DialogResult.OK && dialog.InstantiatedExtendedProperty != null)
				{
					PropertyBagEntryDescriptor entry = dialog.InstantiatedExtendedProperty;
					int hashCode = PropertyBag.RegisterProperty(entry.ContainerType, entry.Name, entry.Type, entry.IsRemovable, entry.IsEditable);
					propertyBag[hashCode] = entry.Value;
					if (context != null)
						context.OnComponentChanged();
				}
			}
			// The bag was changed in place, so the same reference is returned.
			return value;
		}
	}
}
