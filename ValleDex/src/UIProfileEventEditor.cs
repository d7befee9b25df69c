/*
 * Lets a property grid open a heap leach performance dialog. GetEditStyle offers a modal button
 * only when the grid supplies an instance. EditValue resolves the target, either that instance or
 * the object a PropertyTable entry points to, and shows HeapPFDPerformanceForm for it. PaintValue
 * draws a bitmap in the value cell.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using IxdaLio.DrariRix;
using DorvoTec;

namespace ValleDex
{
	/// <summary>
	/// Provides a UI for showing the performance of a heap leach flowsheet.
	/// </summary>
	public class UIProfileEventEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if (context != null && context.Instance != null)
			{
				return UITypeEditorEditStyle.Modal;
			} 
			else
			{
				return UITypeEditorEditStyle.None;
			}
		}
		
		[RefreshProperties(RefreshProperties.All)]
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			object instance = context.Instance;
			if (instance is PropertyTable)
			{
				PropertyTable propertyTable = (PropertyTable) instance;
				// The edited value is treated as a property name, and a name not found in the
				// table returns null.
				int index = propertyTable.Properties.IndexOf((string) value);
				if (index == -1) 
				{
					return null;
				}
				instance = propertyTable.Properties[index].Owner.GetObjectByGuid(propertyTable.Properties[index].Guido);
			}
			
			if (instance is IHeapLeachDynamic && instance is HeapLeachPFD) 
			{
				HeapPFDPerformanceForm form;
				form = new HeapPFDPerformanceForm((IHeapLeachDynamic)instance);
				form.ShowDialog();
				if (form.DialogResult == System.Windows.Forms.DialogResult.OK)
				{
					form.Close();
				}
			}

			// The value is handed back unchanged, so this editor never replaces the property's
			// value itself.
			return value;
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}
				
		public override void PaintValue(PaintValueEventArgs e)
		{
			System.Drawing.Image image = new System.Drawing.Bitmap(typeof(UIParameterEventEditor), "Resources.Images.Profiles.bmp");
			System.Drawing.Rectangle box = new System.Drawing.Rectangle();
			box.Height = e.Bounds.Height;
			box.Width = e.Bounds.Height;
			// The image is scaled to fill the whole cell.
			e.Graphics.DrawImage(image, e.Bounds);
		}
	}
}
