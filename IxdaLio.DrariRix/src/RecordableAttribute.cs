using System;
using System.ComponentModel;
using IxdaLio.DrariRix;

namespace IxdaLio.DrariRix
{
	///<summary>
	///Recordable Attribute class.
	///</summary>
	[Description("Recordable Attribute class."), AttributeUsage(AttributeTargets.Property | AttributeTargets.Method)]
	public sealed class RecordableAttribute : Attribute
	{
		/// <summary>
		/// Defaults to false; the constructor always sets the value passed in.
		/// </summary>
		[Description("The recordable flag.")]
		private bool    recordable = false;

		///<summary>
		///Constructor.
		///</summary>
		[Description("Constructor.")]
		public RecordableAttribute(bool recordable)
		{
			this.recordable = recordable;
		}

		///<summary>
		///The recordable flag for this attribute.
		///</summary>
		[Description("The recordable flag for this attribute.")]
		public bool Recordable
		{
			get
			{
				return recordable;
			}
		}
	}

}
