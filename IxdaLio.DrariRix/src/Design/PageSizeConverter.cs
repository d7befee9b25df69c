using System;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel;
using System.Collections;

using IxdaLio.Utility;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix.Design
{
    /// <summary>
    /// Provides a type converter to convert PageSize objects to and from various other representations.
    /// </summary>
    /// <remarks>
    /// This class is used by design-time infrastructure.
    /// </remarks>
    public class PageSizeConverter : NoNameExpandableObjectConverter 
    {
        /// <summary>
        /// Creates an instance of the PageSize type.
        /// </summary>
        /// <param name="context">This describes the operation and sets the type of the object.</param>
        /// <param name="propertyValues">The values of the new object's properties.</param>
        /// <returns>The newly constructed PageSize, or null if it could not be created. </returns>        
        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues) 
        {
            Size2D logicalSize = (Size2D)propertyValues["LogicalSize"];
            PageDisplaySize displaySize = (PageDisplaySize)propertyValues["DisplaySize"];            
            PageOrientation orientation = (PageOrientation)propertyValues["Orientation"];
            Scale scale = (Scale)propertyValues["Scale"];

            // get the page from context; it can be null if this type converter is used from some other scenario
            PageSize pageSize = GetPageSizeFromContext(context);
            PageSize result = null;

            if (pageSize != null)
            {
                // Only the first detected difference is applied, checked in order: orientation,
                // then scale, then logical size; a grid edit changes one property at a time.
                if (pageSize.Orientation != orientation)
                {
                    // An orientation change keeps both the display size and the logical size and
                    // applies the new orientation.
                    result = new PageSize(displaySize, logicalSize);
                    result.Orientation = orientation;

                    return result;
                }
                
                if (pageSize.Scale != scale)
                {
                    // A scale change keeps the display size and derives the logical size from the
                    // new scale.
                    return new PageSize(displaySize, scale);
                }

                if (pageSize.LogicalSize != logicalSize)
                {
                    // A logical size change keeps the scale; the display size is derived from the
                    // two.
                    return new PageSize(logicalSize, scale);
                }

                // Without any of those changes, the display size was edited, so the logical size
                // is recomputed from the current scale.
                result = new PageSize(displaySize, scale);

                bool unitTypeAmbiguous;
                MeasurementUnitType unitType = pageSize.LogicalSize.GetUnitType(out unitTypeAmbiguous);

                // The recomputed logical size is converted back to the page's unit type when that
                // type is unambiguous, so editing the display size does not change units.
                if( !unitTypeAmbiguous )
                {
                    Size2D convertedSize = result.LogicalSize;
                    convertedSize.SetUnitType( unitType );
                    result.SetLogicalSize( convertedSize, true );
                }

                return result;
            }

            // With no page in context there is nothing to compare against, so all edited values
            // are used as given.
            result = new PageSize(displaySize, logicalSize);
            result.Orientation = orientation;

            return result;
        }

        /// <summary>
        /// Determines if this object supports creating an instance.
        /// </summary>
        /// <param name="context">This describes the operation and sets the type of the object.</param>
        /// <returns>Always true - this converter always supports object creation. </returns>
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context) 
        {
            return true;
        }

        /// <summary>
        /// Gets the page from the context.
        /// </summary>
        /// <param name="context">This describes the operation to perform and sets the type of the object.</param>
        /// <returns>The page from which the size is being set, or 'null' if the page cannot be determined from this context.</returns>
        /// <remarks>
        /// PaseSize is implemented as types that can be used for other purposes, for example, as a resource types of standalone objects.
        /// To set the page-specific information (like orientation), the context is used by the property browser to provide the page instance.
        /// </remarks>
        protected virtual PageSize GetPageSizeFromContext(ITypeDescriptorContext context)
        {
            PageSize pageSize = null;

            if( context != null && context.Instance != null )
            {
                // this would be likely result of Control.SelectedObject = page.PageSize
                if( context.Instance is Page )
                {
                    // A Page instance yields its own PageSize directly.
                    return ((Page)context.Instance).PageSize;
                }
                
                // this would be likely result of PropertyGrid.SelectedObject = page.PageSize
                if( context.Instance is PageSize )
                {
                    pageSize = (PageSize)(context.Instance);
                }
            }

            return pageSize;
        }

        /// <summary>
        /// Returns the set of properties for PageSize.
        /// </summary>
        /// <param name="context">This describes the operation to perform and sets the type of the object.</param>
        /// <param name="value">The type of object to get the properties for.</param>
        /// <param name="filter">The array of System.Attribute objects that describe the properties.</param>
        /// <returns>The set of properties PageSize has, or 'null' if there are no properties.</returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] filter) 
        {
            PropertyDescriptorCollection result = TypeDescriptor.GetProperties(value, filter);

            if (result != null) 
            {
                // Fixes the grid order; the array has exactly four entries.
                result = result.Sort(new string[4] { "LogicalSize", "DisplaySize", "Orientation", "Scale" });
            }

            // filter read only properties if necessary
            if (context != null && context.PropertyDescriptor is ReadOnlyPropertyDescriptor)
            {
                return ReadOnlyPropertyDescriptor.ConvertToReadOnly(result);
            }
            else
            {
                return result;
            }
        }
    }
}
