/*
 * Wraps the inherited list so that callers add, look up, insert, remove and index
 * CustomElementType items by that type, each member passing its call straight to the base class's
 * List.
 */
using System;
using System.Collections;

namespace IxdaLio.DrariRix.Library
{
	#region CustomElementTypeCollection
	/// <summary>
	/// This class "implements a strong-typed collection of CustomElementType objects."
	/// </summary>
	[Serializable]
    [System.ComponentModel.Description("Custom Element Type Collection class")]
	public sealed class CustomElementTypeCollection : System.Collections.CollectionBase
	{
		#region Member Functions
		[System.ComponentModel.Description("Add a element type")]
		public int Add(CustomElementType elementType)
		{
			// Returns the position that the base list reports for the new item, which is the count
			// before the add.
			return ( this.List.Add(elementType) );
		}

		[System.ComponentModel.Description("Check for a element type")]
		public bool Contains(CustomElementType elementType)
		{
			return ( this.List.Contains(elementType) );
		}

		[System.ComponentModel.Description("Return index of a element type")]
		public int IndexOf(CustomElementType elementType)
		{
			// Yields -1 when the item is not in the list.
			return ( this.List.IndexOf(elementType) );
		}

		[System.ComponentModel.Description("Insert a element type")]
		public void Insert(int index, CustomElementType elementType)
		{
			this.List.Insert(index, elementType);
		}

		[System.ComponentModel.Description("Remove a element type")]
		public void Remove(CustomElementType elementType)
		{
			this.List.Remove(elementType);
		}
		#endregion

		#region Properties
		/// <summary>
		/// The getter uses an "as" cast, so it returns null, not an exception, if the stored item
		/// is not a CustomElementType.
		/// </summary>
		[System.ComponentModel.Description("The CustomElementType at a specified index")]
		public CustomElementType this [ int index  ]
		{
			get { return( this.List[index] as CustomElementType); }
			set { this.List[index] = value; }
		}
		#endregion
	} //CustomElementTypeCollection
	#endregion
} //IxdaLio.DrariRix.Library
