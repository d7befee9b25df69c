/*
 * Edits which layers an element belongs to. Locked layers are left out of the choices, and any
 * already assigned cannot be removed. The choices are rebuilt from the element's page each time
 * editing starts.
 */
using System.ComponentModel;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Editor for the layers an element belongs to; locked layers are not offered.
	/// </summary>
	public class ElementLayerCollectionEditor : CrossReferenceLayerCollectionEditor
	{
		#region Constructors

		public ElementLayerCollectionEditor(System.Type type) : base(type)
		{
		}
		
		#endregion

		#region Overriden Methods

		/// <summary>
		/// Removal is refused only for locked layers. Every other value is left to the base rule.
		/// </summary>
		protected override bool CanRemoveInstance(object value)
		{
			if (value is Layer)
			{
				DrariRix.Layer layer = value as DrariRix.Layer;
				if (layer.Locked)					
					return false;
			}

			return base.CanRemoveInstance (value);
		}

		public override object EditValue(ITypeDescriptorContext context, System.IServiceProvider provider, object value)
		{
			// The list is refilled only when the collection's owner sits on a page. Otherwise the
			// list is left as it was.
			if (value != null && value is ElementLayerCollection)
			{
				ElementLayerCollection layerCollection = value as ElementLayerCollection;
				if (layerCollection.Owner != null && layerCollection.Owner.Page != null)
				{
					this.PopulateSourceCollection(context, provider, layerCollection.Owner.Page);
				}
			}

			return base.EditValue (context, provider, value);
		}

		/// <summary>
		/// This replaces the base fill rather than calling it, so locked layers never enter the
		/// list.
		/// </summary>
		protected override void PopulateSourceCollection(ITypeDescriptorContext context, System.IServiceProvider provider, Page page)
		{			
			InnerList.Clear();
			
			if (page != null)
			{
				foreach (DrariRix.Layer item in page.Layers)
				{
					if (!item.Locked)
						InnerList.Add(item);
				}			
			}			
		}
		#endregion
	}
}
