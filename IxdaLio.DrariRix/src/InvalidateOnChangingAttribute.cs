using System;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Summary description for InvalidateOnChangingAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class InvalidateOnChangingAttribute : Attribute
    {
        /// <summary>
        /// Same contract as InvalidateOnChanged, but for the changing side. The private
        /// parameterless constructor forces every [InvalidateOnChanging(...)] use to pass the flag,
        /// and AllowMultiple is false, so a property has at most one.
        /// </summary>
        private bool invalidate;

        /// <summary>
        /// Prevent default constructor access
        /// </summary>
        private InvalidateOnChangingAttribute() 
        {
            invalidate = false;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public InvalidateOnChangingAttribute(bool invalidate) 
        {  
            this.invalidate = invalidate;
        }

        /// <summary>
        /// Determines if this property's value should be Invalidated
        /// </summary>
        public bool Invalidate 
        {
            get { return invalidate; }
            set { invalidate = value; }
        }
    }
}
