#region Namespaces

using System;
using System.ComponentModel;
using System.Drawing.Design;

#endregion

namespace IxdaLio.Utility
{
	/// <summary>
	/// Null Type Editor class.
	/// </summary>
	[Description("Null Type Editor class.")]
	internal class NullTypeEditor : UITypeEditor
	{
		#region Constructors
		
		#region NullTypeEditor()

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		public NullTypeEditor( UITypeEditor inner )
		{
			// stor the inner type editor
			this.inner = inner;
		}

		#endregion

		#endregion
				
		#region Methods
		
		#region GetEditStyle(ITypeDescriptorContext)

		/// <summary>
		/// Gets the UI type editor edit style for the UI type editor.
		/// </summary>
		[Description("Gets the UI type editor edit style for the UI type editor.")]
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// return none
			return UITypeEditorEditStyle.None;
		}
		
		#endregion
		
		#endregion
					
		#region Fields
		
		#region inner

		/// <summary>
		/// The inner UI type editor this object aggregates.
		/// </summary>
		[Description("The inner UI type editor this object aggregates.")]
		private UITypeEditor inner;

		#endregion
		
		#endregion
	}
}
