using System;
using System.ComponentModel;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Mark Document Dirty Attribute class.
	/// </summary>
	[Description("Mark Document Dirty Attribute class.")]
	[AttributeUsage(AttributeTargets.Property)] 
	public sealed class MarkDocumentDirtyAttribute : Attribute  
	{  
		/// <summary>
		/// The mark document dirty flag.
		/// </summary>
		[Description("The mark document dirty flag.")]
		private bool markDocumentDirty;

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public MarkDocumentDirtyAttribute(bool markDocumentDirty)  
		{
			// Only stores the flag; the attribute itself never marks anything, so whatever reads
			// it decides what a dirty change means.
			this.markDocumentDirty = markDocumentDirty;
		}

		/// <summary>
		/// The mark document dirty flag for this attribute.
		/// </summary>
		[Description("The mark document dirty flag for this attribute.")]
		public bool MarkDocumentDirty
		{
			// Read-only, so a property's dirty marking is fixed once the attribute is applied.
			get
			{
				return markDocumentDirty;
			}
		}
	}
}
