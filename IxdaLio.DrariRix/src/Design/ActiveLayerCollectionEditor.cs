#region using

using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

using IxdaLio.Utility;

#endregion

namespace IxdaLio.DrariRix.Design
{
	/// <summary>
	/// Collection editor for an ActiveLayerCollection, offering the layers of the collection's owner.
	/// </summary>
    public class ActiveLayerCollectionEditor : CrossReferenceLayerCollectionEditor
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ActiveLayerCollectionEditor class using the specified collection type.
        /// </summary>
        /// <param name="type">The type of the collection for this editor to edit.</param>
        public ActiveLayerCollectionEditor(Type type) : base(type)
        {
        }
        #endregion

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{	
			// Any other collection type, or null, goes straight to the base editor without a
			// populated source.
			if (( value != null ) && value is ActiveLayerCollection) 
			{
				ActiveLayerCollection items = (ActiveLayerCollection) value; 
				// Without an owner there are no layers to offer, so the source collection is left
				// as it was.
				if (items.Owner != null) 
				{			
					// The owner's layers become the candidate list the editor lets the user pick
					// from, and it must be filled before the base editor opens.
					this.PopulateSourceCollection(context, provider, items.Owner );
				}
			}
			return base.EditValue (context, provider, value);
		}
	}
}
