using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

using System.Drawing.Design;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms;

namespace IxdaLio.DrariRix.Design
{
    /// <summary>
    /// A collection editor for layer collections with cross-reference support. 
    /// </summary>
    public class HierarchyLayersCollectionEditor : CrossReferenceLayerCollectionEditor
    {
        #region constructors/destructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="type">The type of the collection the collection editor will handle.</param>
        public HierarchyLayersCollectionEditor(Type type) : base(type)
        {
        }

        #endregion

        #region public methods

        /// <summary>
        /// Edits the specified object's value using the editor style provided by GetEditStyle.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that can be used to gain additional context information.</param>
        /// <param name="provider">An IServiceProvider that this editor can use to obtain services.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns>The new value of the object. If the value of the object has not changed, this should return the same object it was passed.</returns>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // if having collection as a value
            if (value != null && value is SimpleLayerCollection)
            {
                // the name of the layout engines and the parent page are used as cross layers reference
                HierarchicalLayoutEngine layoutEngine = null;

                // Assumes context is not null; it is dereferenced here without a check.
                object instance = context.Instance;
                GridItem gridItem = context as GridItem;

                // loop until the layout engine reference is found or
                // there are no more instances to investigate
                while (instance != null)
                {
                    if (instance is HierarchicalLayoutEngine)
                    {
                        layoutEngine = (HierarchicalLayoutEngine)instance;
                        break;
                    }

                    if (gridItem != null)
                    {
                        instance = null;

                        do
                        {
                            gridItem = gridItem.Parent;

                            if (gridItem == null)
                            {
                                break;
                            }

                            instance = gridItem.Value;

                        } while (instance == null);
                    }
                    else
                    {
                        // Without a GridItem there are no parents to walk, so only
                        // context.Instance is checked.
                        instance = null;
                    }
                }

                // if the layout engine is found, get the page and populate source
                if (layoutEngine != null)
                {
                    // The engine's container is either a Page or an Element that belongs to a
                    // page.
                    Page page = layoutEngine.Container is Page ? layoutEngine.Container as Page : (layoutEngine.Container as Element).Page;
                    if (page != null)
                    {
                        // Cross-reference sources come from the page, so they are filled only when
                        // a page is found; otherwise the base editor runs without them.
                        PopulateSourceCollection(context, provider, page);
                    }
                }
            }

            return base.EditValue(context, provider, value);
        }

        #endregion
    }
}
