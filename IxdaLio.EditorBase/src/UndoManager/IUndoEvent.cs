using System.ComponentModel;

namespace IxdaLio.EditorBase.UndoManager
{
	/// <summary>
	///		Undo Event interface
	/// </summary>
	public interface IUndoEvent
	{
        #region Methods
		/// <summary>
		///		Executes the redo actions.
		/// </summary>
        [Description("Executes the redo action.")]
        void ExecuteRedo();
		/// <summary>
		///		Executes the undo actions.
		/// </summary>
        [Description("Executes the undo action.")]
        void ExecuteUndo();
        #endregion

        #region Properties
		/// <summary>
		///		Gets or sets the event description.
		/// </summary>
        [Description("The event description as a string.")]
        string EventDescription
		{ 
            // OpenAtomicEvent receives a name and description. These properties expose them on the
            // event and stay settable afterwards.
            get; set; 
		}

		/// <summary>
		///		Gets or sets the event name.
		/// </summary>
        [Description("The event name as a string.")]
        string EventName
		{ 
            get; set; 
		}
        #endregion
    }
}
