/*
 * Keeps an ordered, index-addressable list of IListCommandInstance objects by routing each typed
 * member through the List view that CollectionBase supplies, so callers get typed access without
 * casting. Storage, index checks and validation all live in CollectionBase; these members only
 * narrow the element type.
 */
namespace IxdaLio.EditorBase.CommandManager {
    using System.ComponentModel;

    [Description("List Command Instance Collection class.")]
    public sealed class ListCommandInstanceCollection : System.Collections.CollectionBase {
        [Description("The IListCommandInstance at the specified index.")]
        public IListCommandInstance this[int index] {
          get{
            // The as cast yields null rather than throwing if a stored element is not an
            // IListCommandInstance.
            return List[index] as IListCommandInstance;
          }
          set{
            List[index] = value;
          }
        }

        [Description("Adds a IListCommandInstance to the end of the collection.")]
        public int Add(IListCommandInstance instance)
        {
            // Returns the zero-based position of the new item; CollectionBase's default validation
            // rejects null with an exception.
            return List.Add(instance);
        }

        [Description("Checks for a given IListCommandInstance in the collection.")]
        public bool Contains(IListCommandInstance instance)
        {
            return List.Contains(instance);
        }

        [Description("Returns the index of a IListCommandInstance in the collection.")]
        public int IndexOf(IListCommandInstance instance)
        {
            return List.IndexOf(instance);
        }

        [Description("Inserts a IListCommandInstance into the collection.")]
        public void Insert(int index, IListCommandInstance instance)
        {
            List.Insert(index, instance);
        }

        [Description("Removes a IListCommandInstance from the collection.")]
        public void Remove(IListCommandInstance instance)
        {
            List.Remove(instance);
        }
    }
}
