using System;
using System.Collections;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Actions;
using IxdaLio.EditorBase.UndoManager;
using IxdaLio.EditorBase.UserInterfaceProvider;
using Host = IxdaLio.DesktopHost.DesktopHost;

namespace IxdaLio.Editor
{
	/// <summary>
	///		One undo step: the internal actions recorded while it was open, undone in reverse order.
	/// </summary>
	[Description("One undo step of recorded internal actions.")]
	public class UndoEvent : IUndoEvent
	{
		private string eventName;
		private string eventDescription;
		private ArrayList actions = new ArrayList();

		public UndoEvent(string eventName, string eventDescription)
		{
			this.eventName = eventName;
			this.eventDescription = eventDescription;
		}

		public void Add(IInternalAction action)
		{
			this.actions.Add(action);
		}

		public void ExecuteRedo()
		{
			foreach (IInternalAction action in this.actions)
				action.Redo();
		}

		public void ExecuteUndo()
		{
			for (int i = this.actions.Count - 1; i >= 0; i--)
				(this.actions[i] as IInternalAction).Undo();
		}

		public int Count
		{
			get { return this.actions.Count; }
		}

		public string EventDescription
		{
			get { return this.eventDescription; }
			set { this.eventDescription = value; }
		}

		public string EventName
		{
			get { return this.eventName; }
			set { this.eventName = value; }
		}
	}

	/// <summary>
	///		Undo manager of a desktop host: records the ActionUtility atomic and internal action
	///		events of the host's instance (while its document records actions) as undo steps;
	///		nested events make one step.
	/// </summary>
	[Description("Undo manager of a desktop host.")]
	public class UndoManager : IUndoManager, IDisposable
	{
		private Host host;
		private IUserInterfaceProvider userInterfaceProvider;
		private Stack undoEvents = new Stack();
		private Stack redoEvents = new Stack();
		private UndoEvent openEvent;
		private int openDepth;
		private bool executing;

		public UndoManager(Host host, IUserInterfaceProvider userInterfaceProvider)
		{
			this.host = host;
			this.userInterfaceProvider = userInterfaceProvider;
			ActionUtility.StartAtomicAction += new StartAtomicActionEventHandler(OnStartAtomicAction);
			ActionUtility.EndAtomicAction += new EndAtomicActionEventHandler(OnEndAtomicAction);
			ActionUtility.StartInternalAction += new StartInternalActionEventHandler(OnStartInternalAction);
			ActionUtility.EndInternalAction += new EndInternalActionEventHandler(OnEndInternalAction);
			ActionUtility.AllowAtomicProgress += new AllowAtomicProgressEventHandler(OnAllowAtomicProgress);
		}

		public void Dispose()
		{
			ActionUtility.StartAtomicAction -= new StartAtomicActionEventHandler(OnStartAtomicAction);
			ActionUtility.EndAtomicAction -= new EndAtomicActionEventHandler(OnEndAtomicAction);
			ActionUtility.StartInternalAction -= new StartInternalActionEventHandler(OnStartInternalAction);
			ActionUtility.EndInternalAction -= new EndInternalActionEventHandler(OnEndInternalAction);
			ActionUtility.AllowAtomicProgress -= new AllowAtomicProgressEventHandler(OnAllowAtomicProgress);
		}

		/// <summary>
		///		Undoes the last step, when there is one and the host allows it.
		/// </summary>
		public bool Undo()
		{
			if (!CanUndo || !this.host.AllowUndoExecution())
				return false;
			UndoEvent undoEvent = this.undoEvents.Pop() as UndoEvent;
			this.executing = true;
			try
			{
				undoEvent.ExecuteUndo();
			}
			finally
			{
				this.executing = false;
			}
			this.redoEvents.Push(undoEvent);
			return true;
		}

		/// <summary>
		///		Redoes the last undone step, when there is one and the host allows it.
		/// </summary>
		public bool Redo()
		{
			if (!CanRedo || !this.host.AllowRedoExecution())
				return false;
			UndoEvent undoEvent = this.redoEvents.Pop() as UndoEvent;
			this.executing = true;
			try
			{
				undoEvent.ExecuteRedo();
			}
			finally
			{
				this.executing = false;
			}
			this.undoEvents.Push(undoEvent);
			return true;
		}

		/// <summary>
		///		Forgets every step (a new document was set).
		/// </summary>
		public void Clear()
		{
			this.undoEvents.Clear();
			this.redoEvents.Clear();
			this.openEvent = null;
			this.openDepth = 0;
		}

		public void AllowProgress(string title)
		{
			if (this.openEvent != null && this.userInterfaceProvider != null)
				this.userInterfaceProvider.SetMainStatusBarPanelText(title);
		}

		public void CancelAtomicEvent(IUndoEvent atomicEvent)
		{
			CloseEvent(false);
		}

		public void CancelInternalEvent(IUndoEvent internalEvent)
		{
			CloseEvent(false);
		}

		public void CloseAtomicEvent(IUndoEvent atomicEvent)
		{
			CloseEvent(true);
		}

		public void CloseInternalEvent(IUndoEvent internalEvent, IInternalAction action)
		{
			(internalEvent as UndoEvent).Add(action);
			CloseEvent(true);
		}

		public IUndoEvent OpenAtomicEvent(string name, string description, bool canShowProgress)
		{
			return OpenEvent(name, description);
		}

		public IUndoEvent OpenInternalEvent()
		{
			return OpenEvent(null, null);
		}

		/// <summary>
		///		Opens the outermost event, or joins the one already open.
		/// </summary>
		private IUndoEvent OpenEvent(string name, string description)
		{
			if (this.openDepth == 0)
				this.openEvent = new UndoEvent(name, description);
			this.openDepth++;
			return this.openEvent;
		}

		/// <summary>
		///		Closes one level; the outermost close records the step when it is kept and holds
		///		actions. A cancelled outermost event is dropped.
		/// </summary>
		private void CloseEvent(bool keep)
		{
			if (this.openDepth == 0)
				return;
			this.openDepth--;
			if (this.openDepth > 0)
				return;
			if (keep && this.openEvent.Count > 0)
			{
				this.undoEvents.Push(this.openEvent);
				this.redoEvents.Clear();
			}
			this.openEvent = null;
		}

		/// <summary>
		///		Events of this host while its document records actions and no undo or redo runs.
		/// </summary>
		private bool Records(Guid instanceId)
		{
			Document document = this.host.Document;
			return !this.executing && instanceId == this.host.InstanceId && document != null && document.RecordingActions;
		}

		private void OnStartAtomicAction(object sender, StartAtomicActionEventArgs e)
		{
			if (Records(e.InstanceId))
				OpenAtomicEvent(e.Name, e.Description, e.CanShowProgress);
		}

		private void OnEndAtomicAction(object sender, EndAtomicActionEventArgs e)
		{
			if (!Records(e.InstanceId) || this.openEvent == null)
				return;
			if (e.Cancelled)
				CancelAtomicEvent(this.openEvent);
			else
				CloseAtomicEvent(this.openEvent);
		}

		private void OnStartInternalAction(object sender, StartInternalActionEventArgs e)
		{
			if (Records(e.InstanceId))
				OpenInternalEvent();
		}

		private void OnEndInternalAction(object sender, EndInternalActionEventArgs e)
		{
			if (!Records(e.InstanceId) || this.openEvent == null)
				return;
			if (e.Cancelled || e.Action == null)
				CancelInternalEvent(this.openEvent);
			else
				CloseInternalEvent(this.openEvent, e.Action);
		}

		private void OnAllowAtomicProgress(object sender, AllowAtomicProgressEventArgs e)
		{
			if (Records(e.InstanceId))
				AllowProgress(e.Title);
		}

		public bool CanUndo
		{
			get { return this.undoEvents.Count > 0; }
		}

		public bool CanRedo
		{
			get { return this.redoEvents.Count > 0; }
		}
	}
}
