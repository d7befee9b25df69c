/*
 * Filters the properties an expandable Border shows in a property grid, so that only those
 * relevant to its current Type appear, in a fixed order. CustomAllSame keeps Type and All, and
 * CustomIndividual keeps Type plus the four sides. None keeps only Type, and every other type
 * keeps Type and Color. When the property being expanded is itself a ReadOnlyPropertyDescriptor,
 * the returned children are converted to read-only as well.
 */
using System;
using System.Collections;
using System.ComponentModel;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
	public class BorderConverter : NoNameExpandableObjectConverter
	{
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter) 
        {
          // Descriptors come from the value itself, so the filtering below can only drop names and
          // never add ones the Border lacks; a missing name just leaves fewer entries.
          PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(value, filter);
          
          if(pdc != null && value is Border) 
          {
            Border border = value as Border;
                        
            ArrayList tempList = new ArrayList();

            PropertyDescriptorCollection resultPdc = null;      

            if(border.Type == BorderType.CustomAllSame) 
            {              
              foreach(PropertyDescriptor tmpPropertyDescriptor in pdc)
              {             
                if(tmpPropertyDescriptor.Name == "Type" || tmpPropertyDescriptor.Name == "All")
                {
                  tempList.Add(tmpPropertyDescriptor);
                }
              }      
            
              resultPdc = new PropertyDescriptorCollection(tempList.ToArray(typeof(PropertyDescriptor)) as PropertyDescriptor[]);   
              // Sort with a name array returns a new collection with those names first and in that
              // order, so Type comes first; the result has to be reassigned because the original
              // collection is not reordered.
              resultPdc = resultPdc.Sort(new string[]{"Type", "All"});
            }    
            else if(border.Type == BorderType.CustomIndividual) 
            {
              foreach(PropertyDescriptor tmpPropertyDescriptor in pdc)
              {             
                if(tmpPropertyDescriptor.Name == "Type" ||                    
                  tmpPropertyDescriptor.Name == "Left" ||
                  tmpPropertyDescriptor.Name == "Top" ||
                  tmpPropertyDescriptor.Name == "Right" ||
                  tmpPropertyDescriptor.Name == "Bottom")                
                {
                  tempList.Add(tmpPropertyDescriptor);
                }
              }      
            
              resultPdc = new PropertyDescriptorCollection(tempList.ToArray(typeof(PropertyDescriptor)) as PropertyDescriptor[]);    
              // Sides are listed as Left, Right, Top, Bottom, which differs from the Left, Top,
              // Right, Bottom order tested above.
              resultPdc = resultPdc.Sort(new string[]{"Type", "Left", "Right", "Top", "Bottom"});
            }  
            else if(border.Type == BorderType.None)
            {
              foreach(PropertyDescriptor tmpPropertyDescriptor in pdc)
              {             
                if(tmpPropertyDescriptor.Name == "Type")
                {
                  tempList.Add(tmpPropertyDescriptor);
                }
              }      
            
              // With at most one entry there is nothing to order, so no sort follows.
              resultPdc = new PropertyDescriptorCollection(tempList.ToArray(typeof(PropertyDescriptor)) as PropertyDescriptor[]);
            }
            else
            {
              foreach(PropertyDescriptor tmpPropertyDescriptor in pdc)
              {             
                if(tmpPropertyDescriptor.Name == "Type" ||
                  tmpPropertyDescriptor.Name == "Color")
                {
                  tempList.Add(tmpPropertyDescriptor);
                }
              }      
            
              resultPdc = new PropertyDescriptorCollection(tempList.ToArray(typeof(PropertyDescriptor)) as PropertyDescriptor[]);            
              resultPdc = resultPdc.Sort(new string[]{"Type", "Color"});
            }	

            // Wrapping the children keeps nested fields uneditable whenever the parent Border
            // property is shown read-only.
            if(context.PropertyDescriptor is ReadOnlyPropertyDescriptor) 
            {
              return ReadOnlyPropertyDescriptor.ConvertToReadOnly(resultPdc);
            }
            else 
            {
              return resultPdc;
            }
          }
          else 
          {
            // Values that are not a Border, or a null descriptor set, pass through unfiltered but
            // still get the same read-only treatment.
            if(context.PropertyDescriptor is ReadOnlyPropertyDescriptor) 
            {
              return ReadOnlyPropertyDescriptor.ConvertToReadOnly(pdc);
            }
            else 
            {
              return pdc;
            }
          } 
        }
	}
}
