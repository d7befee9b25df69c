using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Drop down editor for a [Flags] enumeration: one check box per named flag, the checked flags
	/// combined into the new value.
	/// </summary>
	public class FlaggedEnumTypeEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (value == null || provider == null)
				return value;
			IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (service == null)
				return value;

			Type enumType = value.GetType();
			long current = Convert.ToInt64(value);
			CheckedListBox list = new CheckedListBox();
			list.CheckOnClick = true;
			list.BorderStyle = BorderStyle.None;
			foreach (object flag in Enum.GetValues(enumType))
			{
				long flagValue = Convert.ToInt64(flag);
				// A zero member (None) is the state of no check box, so it gets none of its own.
				if (flagValue == 0)
					continue;
				list.Items.Add(flag, (current & flagValue) == flagValue);
			}
			service.DropDownControl(list);

			long result = 0;
			foreach (object flag in list.CheckedItems)
				result |= Convert.ToInt64(flag);
			return Enum.ToObject(enumType, result);
		}
	}
}
