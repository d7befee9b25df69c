using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxdaLio.DrariRix;

namespace IxdaLio.DrariRix.Design
{
	internal class ElementConverterHelper
	{

		#region Class Methods
		
		// gets the page that we are converting for
		static internal Page GetPageFromContext( ITypeDescriptorContext context )
		{

			if (context == null)
			{
				return null;
			}

			Page page = null;
			// Walks from the edited object up through parent grid items until an object yields a
			// page.
			object o = context.Instance;

			// Without a grid item context the walk stops after the first object.
			GridItem gridItem = context as GridItem;

			while (o != null)
			{
				if (o is Page) 
				{
					return (Page)o;
				}
				else if (o is Element)
				{
					return ((Element)o).Page;
				}
				else if (o is Array)
				{
					Element element;

					// A multi-selection gives a page only when every item is an element attached
					// to the same page; otherwise null.
					foreach (object obj in (Array)o)
					{
						element = obj as Element;

						if (element == null)
						{
							// if any objs aren't elements, the page is
							// not applicable
							return null;
						}
						else
						{
							if (page == null)
							{
								page = element.Page;

								if (page == null)
								{
									// we've reached an unattached element
									return null;
								}
							}
							else
							{
								if (page != element.Page)
								{
									//we don't have elements from the same page, 
									//so we don't bother
									return null;
								}
							}
						}
					}

					return page;
				}

				if (gridItem != null)
				{
					o = null;
					// Skips parent items whose value is null; the walk ends at the root item.
					do
					{
						gridItem = gridItem.Parent;
						if (gridItem != null)
						{
							o = gridItem.Value;
						}
					}while(o == null && gridItem != null);
				}
				else
				{
					o = null;
				}
			}

			return page;
		}

		/// <summary>
		/// Returns true if the specified element is somewhere in the context.
		/// </summary>
		/// <param name="context"></param>
		/// <param name="element"></param>
		/// <returns></returns>
		static internal bool IsInContext( ITypeDescriptorContext context, Element element )
		{
			if (element != null) 
			{
				// Matches by reference, either the single edited object or any item of a
				// multi-selection.
				if (element == context.Instance) 
				{
					return true;
				}
				else if (context.Instance is Array) 
				{
					foreach (object obj in (Array)context.Instance) 
					{
						if (element == obj) 
						{
							return true;
						}
					}
				}
			}

			return false;
		}
		#endregion
	}
}
