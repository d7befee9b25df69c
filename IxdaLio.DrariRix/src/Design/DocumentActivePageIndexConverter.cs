using System.Collections;
using System.ComponentModel;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Offers the page indexes of the document (and -1 for no active page) as the values of
	/// Document.ActivePageIndex.
	/// </summary>
	public class DocumentActivePageIndexConverter : Int32Converter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return true;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			ArrayList values = new ArrayList();
			values.Add(-1);
			Document document = context != null ? context.Instance as Document : null;
			if (document != null)
			{
				for (int i = 0; i < document.Pages.Count; i++)
					values.Add(i);
			}
			return new StandardValuesCollection(values);
		}
	}
}
