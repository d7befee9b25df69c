/*
 * Supplies the fill properties a property grid shows for a Background. It finds the object that
 * owns the Background by walking up the grid's item tree. ShadowColor is kept only when that owner
 * is a Page. The remaining properties are put in a fixed order and made read-only when the parent
 * descriptor is read-only.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Converter to handle the Region level properties of the Background element.
	/// Hides the Background specific 'ShadowColor' property when the outlying element
	/// is not a Page
	/// </summary>
	public class BackgroundFillPropertiesConverter : FillPropertiesConverter
	{
		/// <summary>
		/// Returns the value of the first non-null grid item above the nearest Background, or null
		/// if the context is not a GridItem or no such item exists.
		/// </summary>
		private object GetOwnerFromContext(ITypeDescriptorContext context)
		{
			if (context == null)
				return null;

			object owner = context.Instance;

			GridItem gridItem = context as GridItem;
			bool valueFound = false;

			while (owner != null)
			{
				// Each pass moves up to the nearest ancestor with a non-null value. Because of
				// this, context.Instance itself is never tested for Background.
				if (gridItem != null)
				{
					owner = null;

					do
					{
						gridItem = gridItem.Parent;

						if (gridItem == null)
							break;
						
						owner = gridItem.Value;
					}
					while (owner == null);
				}
				else
				{
					owner = null;
				}

				if (owner != null)
				{
					// A non-null value is returned only on the pass after a Background was seen.
					// For a chain of fill item, Background item and Page item, the Page is
					// returned.
					if (valueFound == true)
						return owner;
				}

				if (owner is Background)
					valueFound = true;
			}
			
			return null;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter)
		{
			PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value, filter);
			
			if (props != null)
			{			
				ArrayList propList = new ArrayList();

				// Any owner that is not a Page, including a null one, hides ShadowColor.
				bool isPage = (this.GetOwnerFromContext(context) is Page);

				if (isPage)
					propList.AddRange(props);
				else
				{
					foreach (PropertyDescriptor prop in props)
					{			
						if (prop.Name != "ShadowColor")
							propList.Add(prop);										
					}
				}
						
				PropertyDescriptorCollection newProps = new PropertyDescriptorCollection(propList.ToArray(typeof(PropertyDescriptor)) as PropertyDescriptor[]);
				
				// Sort places the named properties first in this order, followed by any other
				// properties in the collection's default order.
				if (isPage == true)
					newProps = newProps.Sort(new string[]{"Type", "Color", "EndColor", "HatchType", "GradientType", "EnableGammaCorrection", "Image", "ImageWrapMode", "ShadowColor"});
				else
					newProps = newProps.Sort(new string[]{"Type", "Color", "EndColor", "HatchType", "GradientType", "EnableGammaCorrection", "Image", "ImageWrapMode"});

				// A read-only parent descriptor makes every child descriptor read-only too.
				if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
					return ReadOnlyPropertyDescriptor.ConvertToReadOnly(newProps);
				else
					return newProps;
			}
				
			// This branch runs only when TypeDescriptor returned no properties, so the base
			// converter decides.
			if (context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
				return ReadOnlyPropertyDescriptor.ConvertToReadOnly(base.GetProperties(context, value, filter));
			else
				return base.GetProperties(context, value, filter);
		}
	}
}
