using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Design;
using IxdaLio;								
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design{	
	#region SelectedElementCollectionEditor class
	/// <summary>
	/// Represents the editor for the selected elements collection.
	/// </summary>
	public class SelectedElementCollectionEditor : CrossReferenceElementCollectionEditor{
		#region Construction
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="type">Current collection type.</param>
		public SelectedElementCollectionEditor(Type type) : base(type){
		}
		#endregion
		#region Methods
		/// <summary>
		///	Handles the editing of the specified value.
		/// </summary>
		/// <param name="context">Type descriptor context.</param>
		/// <param name="provider">Service provider.</param>
		/// <param name="value">Current collection.</param>
		/// <returns>New value collection after editing.</returns>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value){
			// Before editing, the candidate list is filled from the collection owner so elements
			// can be picked from it.
			if(value != null && value is SelectedElementCollection){
				SelectedElementCollection selectedElements = (SelectedElementCollection) value;
				if(selectedElements.Owner != null){
					PopulateSourceCollection(context, provider, selectedElements.Owner, true);
				}
			}
			return base.EditValue(context, provider, value);
		}
		#endregion
	}
	#endregion
}
