/*
 * Style property with a parent that can be cloned. Its local value can be cleared, localized,
 * merged or taken from an external source.
 */
using System;

namespace IxdaLio.DrariRix {

	public interface IStyleProperty : IHierarchicalObject, ICloneable { 

		void ClearLocalValue();

		void Localize(bool replaceCurrentLocalValue);

		IStyleProperty Merge(IStyleProperty mergeWith, BaseStyleProperty parent);

		void SetExternalSource(IStyleProperty external, bool keepLocalValue);

		string Name { get; }
	}
}
