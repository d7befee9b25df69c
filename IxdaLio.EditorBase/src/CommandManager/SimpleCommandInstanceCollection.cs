/*
 * Holds ISimpleCommandInstance objects in insertion order and gives a typed indexer plus add,
 * search, insert and remove over the List view inherited from CollectionBase.
 */
namespace IxdaLio.EditorBase.CommandManager {
    using System.ComponentModel;

    [Description("Simple Command Instance Collection class.")]
    public sealed class SimpleCommandInstanceCollection : System.Collections.CollectionBase {
        [Description("The ISimpleCommandInstance at the specified index.")]
        public ISimpleCommandInstance this[int index] {
            get {
                return List[index] as ISimpleCommandInstance;
            }
            set {
                List[index] = value;
            }
        }

        [Description("Adds a ISimpleCommandInstance to the end of the collection.")]
        public int Add(ISimpleCommandInstance instance) {
            return List.Add(instance);
        }

        [Description("Checks for a given ISimpleCommandInstance in the collection.")]
        public bool Contains(ISimpleCommandInstance instance) {
            return List.Contains(instance);
        }

        [Description("Returns the index of a ISimpleCommandInstance in the collection.")]
        public int IndexOf(ISimpleCommandInstance instance) {
            // Matches with Equals and returns -1 when absent, so callers can test membership
            // without a separate Contains call.
            return List.IndexOf(instance);
        }

        [Description("Inserts a ISimpleCommandInstance into the collection.")]
        public void Insert(int index, ISimpleCommandInstance instance) {
            // Valid indexes run from 0 to Count inclusive; inserting at Count appends, and
            // anything outside that range throws ArgumentOutOfRangeException.
            List.Insert(index, instance);
        }

        [Description("Removes a ISimpleCommandInstance from the collection.")]
        public void Remove(ISimpleCommandInstance instance) {
            // Through CollectionBase, removing an instance that is not present throws
            // ArgumentException, so check Contains first if the item may be missing.
            List.Remove(instance);
        }
    }
}
