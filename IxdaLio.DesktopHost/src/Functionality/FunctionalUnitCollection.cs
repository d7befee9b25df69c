#region Using Directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace IxdaLio.DesktopHost.Functionality
{
	#region FunctionalUnitCollection Class

	/// <summary>
	/// Function Unit Collection class.
	/// </summary>
	[Description("Function Unit Collection class.")]
	public sealed class FunctionalUnitCollection: CollectionBase, ICloneable
	{
		#region Methods

		/// <summary>
		/// Adds a functional unit to the collection.
		/// </summary>
		[Description("Adds a functional unit to the collection.")]
		public int Add(FunctionalUnit functionUnit)
		{
			// Duplicates and null are accepted; the return is the new item's index.
			return List.Add(functionUnit);
		}

		/// <summary>
		/// Clones this object.
		/// </summary>
		[Description("Clones this object.")]
		public object Clone()
		{
			FunctionalUnitCollection newFuncUnitColl = new FunctionalUnitCollection();
			foreach (FunctionalUnit funcUnit in List)
			{
				// Each unit is cloned, so the copy shares no units with this collection. A Clone
				// that returns another type adds null through the as cast.
				newFuncUnitColl.Add(funcUnit.Clone() as FunctionalUnit);
			}
			return newFuncUnitColl;
		}

		/// <summary>
		/// Determines if a functional unit is in the collection.
		/// </summary>
		[Description("Determines if a functional unit is in the collection.")]
		public bool Contains(FunctionalUnit functionUnit)
		{
			// Matches by Equals, while Contains(string) matches by Name.
			return List.Contains(functionUnit);
		}

		/// <summary>
		/// Determines if a functional unit with the given name is in the collection.
		/// </summary>
		[Description("Determines if a functional unit with the given name is in the collection.")]
		public bool Contains(string name)
		{
			foreach (FunctionalUnit functionUnit in List)
			{
				// The name match is an ordinal, case-sensitive string comparison. Names may
				// repeat, and the first match wins.
				if (functionUnit.Name == name)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the index of the functional unit in the collection.
		/// </summary>
		[Description("Returns the index of the functional unit in the collection.")]
		public int IndexOf(FunctionalUnit functionUnit)
		{
			return List.IndexOf(functionUnit);
		}

		/// <summary>
		/// Inserts a functional unit in the collection at a specified index.
		/// </summary>
		[Description("Inserts a functional unit in the collection at a specified index.")]
		public void Insert(int index, FunctionalUnit functionUnit)
		{
			List.Insert(index, functionUnit);
		}

		/// <summary>
		/// Removes a functional unit from the collection.
		/// </summary>
		[Description("Removes a functional unit from the collection.")]
		public void Remove(FunctionalUnit functionUnit)
		{
			List.Remove(functionUnit);
		}

		#endregion

		#region Properties
	
		/// <summary>
		/// The FunctionalUnit with the specified name.
		/// </summary>
		[Description("The FunctionalUnit with the specified name.")]
		public FunctionalUnit this[string name]
		{
			get 
			{
				foreach (FunctionalUnit functionUnit in List)
				{
					if (functionUnit.Name == name)
					{
						return functionUnit;
					}
				}
				// A missing name throws rather than returning null; check Contains(string) first
				// when absence is expected.
				throw new Exception("Collection does not contain a FunctionalUnit with the given name");
			}
		}

		/// <summary>
		/// The FunctionalUnit at a specified index.
		/// </summary>
		[Description("The FunctionalUnit at a specified index.")]
		public FunctionalUnit this[int index]
		{
			// An index outside 0..Count-1 throws ArgumentOutOfRangeException.
			get { return List[index] as FunctionalUnit; }
			set { List[index] = value; }
		}

		#endregion
	}

	#endregion
}
