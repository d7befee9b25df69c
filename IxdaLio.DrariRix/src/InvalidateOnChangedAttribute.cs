using System;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Summary description for InvalidateOnChangedAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
	public class InvalidateOnChangedAttribute : Attribute
	{
		/// <summary>
		/// Only the public constructor and the setter assign this. Because the parameterless
		/// constructor is private, attribute syntax must always pass the flag.
		/// </summary>
		private bool invalidate;

		/// <summary>
		/// Prevent default constructor access
		/// </summary>
		private InvalidateOnChangedAttribute() 
		{
			invalidate = false;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public InvalidateOnChangedAttribute(bool invalidate) 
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
