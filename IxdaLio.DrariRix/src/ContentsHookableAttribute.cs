/*
 * Class-level attribute that holds one boolean flag, set once by the constructor and exposed
 * read-only through Hookable, so the flag cannot change after the attribute is created.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace IxdaLio.DrariRix
{
	[Description("Contents Hookable Attribute class.")]
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ContentsHookableAttribute : Attribute
	{
		[Description("The hookable flag.")]
		private bool hookable;

		#region CONSTRUCTION

		[Description("Constructor.")]
		public ContentsHookableAttribute(bool hookable)
		{
			this.hookable = hookable;
		}

		#endregion CONSTRUCTION		
		
		#region PROPERTIES

		[Description("The hookable flag for this attribute.")]
		public bool Hookable
		{
			get
			{
				return hookable;
			}
		}
		#endregion
	}
}
