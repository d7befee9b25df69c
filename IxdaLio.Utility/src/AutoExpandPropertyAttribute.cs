#region Namespaces

using System;
using System.ComponentModel;
using System.Drawing.Design;

#endregion

namespace IxdaLio.Utility
{
	/// <summary>
	/// Auto Expand Property Attribute class.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	[Description("Auto Expand Property Attribute class.")]
	public class AutoExpandPropertyAttribute : Attribute
	{
		#region Constructors
		
		#region AutoExpandPropertyAttribute()

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public AutoExpandPropertyAttribute()
		{
			// With no argument, the attribute means auto-expand is on.
			AutoExpand = true;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public AutoExpandPropertyAttribute( bool autoExpand )
		{
			// Passing false lets a property carry the attribute while staying collapsed.
			AutoExpand = autoExpand;
		}

		#endregion

		#endregion
						
		#region Properties
		
		#region AutoExpand

		/// <summary>
		/// The auto-expand by default flag.
		/// </summary>
		[Description("The auto-expand by default flag.")]
		public bool AutoExpand
		{
			// The value is set by the constructors and can be changed through the setter.
			get
			{
				return autoExpand;
			}
			set
			{
				autoExpand = value;
			}
		}
		
		#endregion
		
		#endregion
		
		#region Fields
		
		#region autoExpand

		/// <summary>
		/// The auto-expand by default flag.
		/// </summary>
		[Description("The auto-expand by default flag.")]
		private bool autoExpand;
		
		#endregion
		
		#endregion
	}
}
