using System;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

using IxdaLio.ToolBox;
using IxdaLio.Utility;
using System.Windows.Forms.Design;

namespace IxdaLio.DrariRix.Design {
   /// <summary>
   /// Provides a custom converter of <see cref="IRenderVisibility"/> objects.
   /// </summary>
   public class RenderVisibilityConverter: NoNameExpandableObjectConverter {
      #region GetProperties wrap sorted properties for convenience
      /// <summary>
      /// Gets a collection of properties for the specified value that specifies render visibility.
      /// </summary>
      /// <param name="context">Type descriptor context.</param>
      /// <param name="value">Specifies an object to get properties for.</param>
      /// <param name="filter">Specifies custom attributes that are used as a filter.</param>
      public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter) {
         // Default properties are placed after the per-device entries in one array sized to hold
         // both.
         PropertyDescriptorCollection defaultProperties =TypeDescriptor.GetProperties(value, filter);
         PropertyDescriptor[] moreDescriptors = new PropertyDescriptor[
            RenderingDevices.Devices.Count + defaultProperties.Count];

         int j = 0;
         foreach (string productName in RenderingDevices.Devices) {
            moreDescriptors[j++]= new DevicePropertyDescriptor(productName);
         }

         foreach (PropertyDescriptor elem in defaultProperties) {
            moreDescriptors[j++]= elem;
         }

         PropertyDescriptorCollection collection = new PropertyDescriptorCollection(moreDescriptors);
         if (collection!=null) {
            // DefaultVisibility goes first in the sort order, followed by the device names in
            // device-list order. Any names not listed sort after them.
            string[] embedded = new string[RenderingDevices.Devices.Count+1];
            embedded[0]="DefaultVisibility";
            RenderingDevices.Devices.CopyTo(embedded,1);
            collection = collection.Sort(embedded);
         }

         // Support read-only property if context tells us that is how they've defined us
         ReadOnlyPropertyDescriptor readOnlyDescriptor = context.PropertyDescriptor as ReadOnlyPropertyDescriptor;
         // When the grid reached this value through a read-only descriptor, every sub-property is
         // made read-only too. A null context would throw on the line above.
         if (readOnlyDescriptor!=null)
            return ReadOnlyPropertyDescriptor.ConvertToReadOnly(collection);
         else
            return collection;
      }
      #endregion
   }
}
