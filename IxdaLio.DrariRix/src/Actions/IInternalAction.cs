/*
 * Contract for a recorded action. The action can log itself to an ILogSystem, be replayed from a
 * journal through PlaybackAction, and be undone or redone as part of an undo history. It also
 * gives a name and a description for display, so an implementer must support the journal path and
 * the undo path.
 */
using System;
using System.ComponentModel;

using IxdaLio.DrariRix.Logging;

namespace IxdaLio.DrariRix.Actions {

	[Description("Internal Action interface.")]
	public interface IInternalAction {

		// methods
		[Description("Logs the action to the provided log system.")]
		void LogAction(ILogSystem logSystem);
		[Description("This is called to replay an action recorded to a journal.")]
		void PlaybackAction();
		[Description("This is called to redo an action recorded as an undoable event.")]
		void Redo();
		[Description("This is called to undo an action recorded as an undoable event.")]
		void Undo();

		// properties
		[Description("The action description for the action.")]
		string ActionDescription { get; }
		[Description("The action name for the action.")]
		string ActionName { get; }
	};
}
