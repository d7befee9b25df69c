/*
 * Holds an ordered list of FunctionalSubUnit objects that can be reached by index or by name, and
 * every member reads and writes it through CollectionBase's inner List. Name lookups scan from the
 * front and stop at the first match, so when names repeat only the earliest entry is found. Clone
 * builds a new collection from each element's own Clone rather than sharing the elements.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace IxdaLio.DesktopHost.Functionality
{
	[Description("Functional Sub Unit Collection class.")]
    public sealed class FunctionalSubUnitCollection : CollectionBase, ICloneable
    {
        [Description("Adds a functional sub unit to the collection.")]
        public int Add(FunctionalSubUnit functionalSubUnit)
        {
            // The return value is the position the unit was appended at, e.g. 0 for the first Add
            // on an empty collection.
            return List.Add(functionalSubUnit);
        }

        [Description("Clones this object.")]
        public object Clone()
        {
            FunctionalSubUnitCollection clone = new FunctionalSubUnitCollection();
            foreach(FunctionalSubUnit functionalSubUnit in List)
                clone.Add(functionalSubUnit.Clone() as FunctionalSubUnit);
            return clone;
        }

        [Description("Determines if a functional sub unit is in the collection.")]
        public bool Contains(FunctionalSubUnit functionalSubUnit)
        {
            return List.Contains(functionalSubUnit);
        }
        
        [Description("Determines if a functional sub unit unit with the given name is in the collection.")]
        public bool Contains(string name)
        {
            foreach(FunctionalSubUnit functionalSubUnit in List)
                if (functionalSubUnit.Name == name)
                    return true;
            return false;
        }
        
        [Description("Returns the index of the functional sub unit in the collection.")]
        public int IndexOf(FunctionalSubUnit functionalSubUnit)
        {
            return List.IndexOf(functionalSubUnit);
        }

        [Description("Inserts a functional sub unit in the collection at a specified index.")]
        public void Insert(int index, FunctionalSubUnit functionalSubUnit)
        {
            List.Insert(index, functionalSubUnit);
        }

        [Description("Removes a functional sub unit from the collection.")]
        public void Remove(FunctionalSubUnit functionalSubUnit)
        {
            List.Remove(functionalSubUnit);
        }
        
        [Description("The FunctionalSubUnit with the specified name.")]
        public FunctionalSubUnit this[string name]
        {
            get 
            {
                foreach(FunctionalSubUnit functionalSubUnit in List)
                    if (functionalSubUnit.Name == name)
                        return functionalSubUnit;
                // A missing name throws a plain Exception instead of returning null, so a caller
                // that may miss should test Contains(name) first.
                throw new Exception("Collection does not contain a FunctionalSubUnit with the given name");
            }
        }

        [Description("The FunctionalSubUnit at a specified index.")]
        public FunctionalSubUnit this[int index]
        {
            get { return List[index] as FunctionalSubUnit; }
            set { List[index] = value; }
        }
    }
}
