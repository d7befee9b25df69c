using System;
using System.Collections;

namespace IxdaLio.EditorBase.UndoManager
{
	/// <summary>
	/// Undo Event Collection class.
	/// </summary>
    [System.ComponentModel.Description("Undo Event Collection class.")]
    public sealed class UndoEventCollection : System.Collections.CollectionBase
	{
        /// <summary>
        /// Adds an undo event to the collection.
        /// </summary>
        [System.ComponentModel.Description("Adds an undo event to the collection.")]
        public int Add(IUndoEvent undoEvent)
		{
			// This returns the index where the event landed. Nulls and duplicates are accepted.
			return List.Add(undoEvent);
		}
        /// <summary>
        /// Checks for an undo event in the collection.
        /// </summary>
        [System.ComponentModel.Description("Checks for an undo event in the collection.")]
        public bool Contains(IUndoEvent undoEvent)
		{
			// Matching uses Equals, so an equal but distinct instance counts as present.
			return( List.Contains( undoEvent ) );
		}
        /// <summary>
        /// Returns the index of an undo event in the collection.
        /// </summary>
        [System.ComponentModel.Description("Returns the index of an undo event in the collection.")]
        public int IndexOf(IUndoEvent undoEvent)
		{
			return( List.IndexOf( undoEvent ) );
		}
        /// <summary>
        /// Inserts an undo event into the collection.
        /// </summary>
        [System.ComponentModel.Description("Inserts an undo event into the collection.")]
        public void Insert(int index, IUndoEvent undoEvent)
		{
			// An index equal to Count appends, and anything beyond it throws.
			List.Insert( index, undoEvent );
		}
        /// <summary>
        /// Removes an undo event from the collection.
        /// </summary>
        [System.ComponentModel.Description("Removes an undo event from the collection.")]
        public void Remove(IUndoEvent undoEvent)
		{
			// Only the first matching entry is removed, and an event that is absent throws
			// ArgumentException.
			List.Remove( undoEvent );
		}
        /// <summary>
        /// The IUndoEvent at a specified index.
        /// </summary>
        [System.ComponentModel.Description("The IUndoEvent at a specified index.")]
        public IUndoEvent this[int index]
        {
			// An index out of range throws, and a stored null reads back as null.
			get{return( List[index] as IUndoEvent );}
			set{List[index] = value;}
		}
	}
}
