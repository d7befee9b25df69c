using System.ComponentModel;
using System.Drawing.Design;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Editor that offers no editing UI, so the property grid shows only the value's text.
	/// </summary>
	public class NoEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.None;
		}
	}
}
