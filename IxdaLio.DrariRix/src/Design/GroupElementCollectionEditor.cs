using System;
using System.ComponentModel;
using IxdaLio.ToolBox;
using IxdaLio.DrariRix.Actions;

namespace IxdaLio.DrariRix.Design {
   /// <summary>
   /// Provides member data editing for a group of elements (children of a container element).
   /// </summary>
   public class GroupElementCollectionEditor : ElementCollectionEditor {
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="type">Type of the value to edit.</param>
      public GroupElementCollectionEditor(Type type) : base(type) {
      }

      /// <summary>
      /// Determines if the value should be removed from the collection.
      /// </summary>
      /// <param name="value">Object to examine.</param>
      /// <returns>
      /// True if the value can be removed from the collection.
      /// <para>False otherwise.</para>
      /// </returns>
      protected override bool CanRemoveInstance(object value) {
         // The as-cast cannot yield null after the is-check. An element outside a Group skips the
         // ungroup rule.
         if (value is Element) {
            Element element = value as Element;
            Group group = element.Container as Group;
            if (group!=null) {
               // Remove only if the element's group can be ungrouped
               if (!ElementFunctionality.CanRemoveElementFromGroup(element)) return false;
            }
         }
         // Even when ungrouping is allowed, the base editor's rules still apply.
         return base.CanRemoveInstance (value);
      }

      /// <summary>
      /// Called when the editing operation is finished.
      /// </summary>
      protected override object OnAfterFinishEditing (System.ComponentModel.ITypeDescriptorContext context, object value, bool discardChanges) {
         // The base is called first, so the empty-group check below sees the collection after the
         // base has finished editing.
         base.OnAfterFinishEditing (context, value, discardChanges);

         // If elements were ungrouped in the editing process all the way to no elements, must delete the group itself
         if (!discardChanges) {
            // Detaching a group with no children from its container removes the empty group.
            // Nothing is done on cancel or for non-Group owners.
            if (value is ContainerElementCollection && (value as ContainerElementCollection).Count==0 && (value as ContainerElementCollection).Owner is Group) {
               (((value as ContainerElementCollection).Owner as Group)).Container = null;
            }
         }
         // The value passed in is returned, not the base's result.
         return value;
      }
   }
}
