#region Namespaces

using System;
using System.ComponentModel;
using System.Diagnostics;

#endregion

namespace IxdaLio.Utility
{
	/// <summary>
	/// Delegate Validator class.
	/// </summary>
	[Description("Delegate Validator class.")]
	public class DelegateValidator
	{
		#region Constructors
		
		#region DelegateValidator()

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		private DelegateValidator()
		{
		}

		#endregion

		#endregion

		#region Methods
		
		#region ValidateForAdd(object,string,object,string)

		/// <summary>
		/// Validates an event for a handler addition.
		/// </summary>
		[Conditional("DEBUG")]
		[Description("Validates an event for a handler addition.")]
		public static void ValidateForAdd( object eventOwner, string eventName, object methodOwner, string methodName )
		{
		}
		
		#endregion

		#region ValidateForRemove(object,string,object,string)

		/// <summary>
		/// Validates an event for a handler removal.
		/// </summary>
		[Conditional("DEBUG")]
		[Description("Validates an event for a handler removal.")]
		public static void ValidateForRemove( object eventOwner, string eventName, object methodOwner, string methodName )
		{
		}
		
		#endregion
		
		#endregion
	}
}
