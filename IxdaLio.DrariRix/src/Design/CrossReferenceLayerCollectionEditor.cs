/*
 * Keeps a list of a page's layers and hands it to the cross-reference editor as the set of items
 * it can choose from. Subclasses refill this list through InnerList.
 */
using System.Collections;
using System.ComponentModel;
using IxdaLio.Utility;

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Base editor for collections that reference the layers of a page.
	/// </summary>
	public abstract class CrossReferenceLayerCollectionEditor : CrossReferenceCollectionEditor
	{
		private ArrayList sourceCollection;

		#region Constructors

		/// <summary>
		/// The list is created empty here, so SourceCollection is never null, even before anything
		/// has populated it.
		/// </summary>
		protected CrossReferenceLayerCollectionEditor(System.Type type) : base(type)
		{
			this.sourceCollection = new ArrayList();
		}

		#endregion

		#region Virtual Methods

		/// <summary>
		/// Replaces the list with every layer of the page. A null page leaves the list empty.
		/// </summary>
		protected virtual void PopulateSourceCollection(ITypeDescriptorContext context, System.IServiceProvider provider, Page page)
		{
			sourceCollection.Clear();
			
			if (page != null)
			{
				foreach (Layer item in page.Layers)
				{	
					sourceCollection.Add(item);
				}			
			}			
		}

		#endregion

		#region Protected Properties

		/// <summary>
		/// Exposes the same list as SourceCollection so overrides can refill it in place.
		/// </summary>
		protected System.Collections.ArrayList InnerList
		{
			get { return this.sourceCollection; }
		}

		#endregion

		#region Overriden Properties

		protected override System.Collections.ICollection SourceCollection
		{
			get { return this.sourceCollection; }
		}

		#endregion
	}
}
