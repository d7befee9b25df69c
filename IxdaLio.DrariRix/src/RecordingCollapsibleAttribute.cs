using System;
using System.ComponentModel;

namespace IxdaLio.DrariRix
{
	///<summary>
	///Recording Collapsible Attribute class.
	///</summary>
    [Description("Recording Collapsible Attribute class.")]
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class RecordingCollapsibleAttribute : Attribute
	{
		/// <summary>
		/// Defaults to false, but the only constructor always sets it from its argument.
		/// </summary>
		[Description("The collapsible flag.")]
        private bool    collapsible = false;

		///<summary>
		///Constructor.
		///</summary>
        [Description("Constructor.")]
        public RecordingCollapsibleAttribute(bool collapsible)
		{
            this.collapsible = collapsible;
		}

		///<summary>
		///The collapsible flag for this attribute.
		///</summary>
        [Description("The collapsible flag for this attribute.")]
        public bool Collapsible
		{
			get
			{
				return collapsible;
			}
		}
	}

}
