/*
 * Object in a tree that exposes its parent, which is also hierarchical.
 */
namespace IxdaLio.DrariRix {
	public interface IHierarchicalObject {

		IHierarchicalObject Parent { get; }
	}
}
