using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;

namespace IxdaLio.EditorBase.UndoManager
{
	/// <summary>
	///		Undo Manager interface
	/// </summary>
    [Description("Undo Manager interface")]
    public interface IUndoManager
	{
		#region Methods
        /// <summary>
		///		Allows the progress to be shown if there in an atomic event open.
		/// </summary>
        [Description("Allows the progress to be shown if there in an atomic event open.")]
        void AllowProgress(string title);
		/// <summary>
		///		Cancels the given atomic undo event.
		/// </summary>
        [Description("Cancels the given atomic undo event.")]
        void CancelAtomicEvent(IUndoEvent atomicEvent);
		
		/// <summary>
		///		Cancels an internal event in the undo system.
		/// </summary>
        [Description("Cancels an internal event in the undo system.")]
		void CancelInternalEvent(IUndoEvent internalEvent); 
		
		/// <summary>
		///		Closes and records the given atomic undo event.
		/// </summary>
        [Description("Closes and records the given atomic undo event.")]
        void CloseAtomicEvent(IUndoEvent atomicEvent);
		
		/// <summary>
		///		Closes an internal event in the undo system.
		/// </summary>
        [Description("Closes an internal event in the undo system.")]
		void CloseInternalEvent(IUndoEvent internalEvent,IInternalAction action); 
		
		/// <summary>
		///		Opens an atomic event so multiple actions can be combined into one
		///		undo step.
		/// </summary>
        [Description("Opens an atomic event.")]
        IUndoEvent OpenAtomicEvent(string name,
            string description,bool canShowProgress);

		/// <summary>
		///		Opens an internal event in the undo system.
		/// </summary>
        [Description("Opens an internal event on the undo system.")]
        IUndoEvent OpenInternalEvent();
        #endregion
    }
}
