using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Collections;
using System.Design;

namespace IxdaLio.DrariRix.Design{	
	#region ForceDirectedFixedElementsCollectionEditor class
	/// <summary>
	/// Represents the editor for the fixed elements collection.
	/// </summary>
	public class ForceDirectedFixedElementsCollectionEditor : CrossReferenceElementCollectionEditor{
		#region Construction
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="type">Current collection type.</param>
		public ForceDirectedFixedElementsCollectionEditor(Type type) : base(type){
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
			if(value != null && value is SimpleElementCollection){
				ForceDirectedLayoutEngineBase layout = null;
				// Find the layout engine, whose property is being edited.
				// This works with both PropertyGrid's context and PropertyGridEx's context that follows WinForms PropertyGrid grid items organization.
				object instance = context.Instance;
				GridItem item = context as GridItem;
				while(instance != null){
					if(instance is ForceDirectedLayoutEngineBase){
						layout = (ForceDirectedLayoutEngineBase)instance;
						break;
					}
					if(item != null){
						instance = null;
						do{
							item = item.Parent;
							if(item == null){
								break;
							}
							instance = item.Value;
						}while(instance == null);
					}
					else{
						// Without a GridItem context only the direct instance is checked.
						instance = null;
					}
				}
				if(layout != null && layout.Container != null){
					PopulateSourceCollection(context, provider, layout.Container, false);
					if(SourceCollection is IList){
						// Connectors are removed backwards so indices of the remaining items stay
						// valid; the fixed-element list offers only non-connector elements.
						for(int i = SourceCollection.Count - 1; i >= 0; i--){
							if(((Element)((IList)SourceCollection)[i]).IsConnector){
								((IList)SourceCollection).RemoveAt(i);
							}
						}
					}
				}
			}
			return base.EditValue(context, provider, value);
		}
		#endregion
	}
	#endregion
}
