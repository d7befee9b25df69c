/*
 * Tree node whose children are counted and fetched by index for each supported child type.
 */
using System;

namespace IxdaLio.DrariRix {

	public interface ITraversableHierarchicalObject : IHierarchicalObject
	{		
		ITraversableHierarchicalObject GetChild(int index, Type type);

		int GetChildCount(Type type);

		Type GetSupportedChildType(int index);

		int GetSupportedChildTypeCount();
	}
}
