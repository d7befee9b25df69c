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
	///		One undo step: the internal actions recorded while it was open, undone in reverse order,
	///		and the properties changed inside it, given their values back after them.
	/// </summary>
	[Description("One undo step of recorded internal actions and property changes.")]
	public class UndoEvent : IUndoEvent
	{
		/// <summary>A property of an object changed in the step: its values before and after.</summary>
		private class PropertyChange
		{
			public BaseObject Source;
			public PropertyDescriptor Property;
			public object OldValue;
			public object NewValue;
		}

		private string eventName;
		private string eventDescription;
		private ArrayList actions = new ArrayList();
		private ArrayList changes = new ArrayList();

		public UndoEvent(string eventName, string eventDescription)
		{
			this.eventName = eventName;
			this.eventDescription = eventDescription;
		}

		public void Add(IInternalAction action)
		{
			this.actions.Add(action);
		}

		/// <summary>
		///		Keeps the value a property a user can edit has before its first change in the step;
		///		cameIn: the source came into the document, where it was in no container.
		/// </summary>
		public void Record(BaseObject source, string propertyName, bool cameIn)
		{
			PropertyDescriptor property = TypeDescriptor.GetProperties(source)[propertyName];
			if (property == null || !property.IsBrowsable || property.IsReadOnly)
				return;
			foreach (PropertyChange recorded in this.changes)
			{
				if (recorded.Source == source && recorded.Property.Name == propertyName)
					return;
			}
			PropertyChange change = new PropertyChange();
			change.Source = source;
			change.Property = property;
			change.OldValue = cameIn ? null : Copy(property.GetValue(source));
			this.changes.Add(change);
		}

		/// <summary>
		///		Keeps the value a property of the source had before an edit already made.
		/// </summary>
		public void Record(BaseObject source, PropertyDescriptor property, object oldValue)
		{
			PropertyChange change = new PropertyChange();
			change.Source = source;
			change.Property = property;
			change.OldValue = Copy(oldValue);
			this.changes.Add(change);
		}

		/// <summary>
		///		Keeps the values the changed properties have at the end of the step, and forgets
		///		those that ended where they started.
		/// </summary>
		public void Close()
		{
			for (int i = this.changes.Count - 1; i >= 0; i--)
			{
				PropertyChange change = this.changes[i] as PropertyChange;
				change.NewValue = Copy(change.Property.GetValue(change.Source));
				if (Equals(change.OldValue, change.NewValue) || (change.OldValue is Style && (change.OldValue as Style).CompareValue(change.NewValue as Style)))
					this.changes.RemoveAt(i);
			}
		}

		public void ExecuteRedo()
		{
			foreach (IInternalAction action in this.actions)
				action.Redo();
			foreach (PropertyChange change in this.changes)
				Set(change, change.NewValue);
		}

		public void ExecuteUndo()
		{
			for (int i = this.actions.Count - 1; i >= 0; i--)
				(this.actions[i] as IInternalAction).Undo();
			for (int i = this.changes.Count - 1; i >= 0; i--)
				Set(this.changes[i] as PropertyChange, (this.changes[i] as PropertyChange).OldValue);
		}

		/// <summary>Gives a changed property a value back; a style in place (the styles based on it follow it).</summary>
		private static void Set(PropertyChange change, object value)
		{
			Style style = change.Property.GetValue(change.Source) as Style;
			if (style != null && value is Style)
				(value as Style).CopyValue(style);
			else
				change.Property.SetValue(change.Source, Copy(value));
		}

		/// <summary>A copy of a value the object may change later (not of another object of the document).</summary>
		private static object Copy(object value)
		{
			return value is ICloneable && !(value is BaseObject) ? (value as ICloneable).Clone() : value;
		}

		public int Count
		{
			get { return this.actions.Count + this.changes.Count; }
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
	///		events of the host's instance, and the property changes its document bubbles (while
	///		the document records actions), as undo steps; nested events make one step, and the
	///		changes made outside any event until a property edit ends make one step.
	/// </summary>
	[Description("Undo manager of a desktop host.")]
	public class UndoManager : IUndoManager, IDisposable
	{
		private Host host;
		private IUserInterfaceProvider userInterfaceProvider;
		private Stack undoEvents = new Stack();
		private Stack redoEvents = new Stack();
		private Document document;
		private UndoEvent openEvent = new UndoEvent(null, null);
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
		///		Forgets every step and records the host's new document.
		/// </summary>
		public void Clear()
		{
			this.undoEvents.Clear();
			this.redoEvents.Clear();
			this.openEvent = new UndoEvent(null, null);
			this.openDepth = 0;
			if (this.document != null)
			{
				this.document.Bubbled -= new BubbledEventHandler(document_Bubbled);
				this.document.PropertyChanging -= new PropertyChangedEventHandler(document_PropertyChanging);
			}
			this.document = this.host.Document;
			this.document.Bubbled += new BubbledEventHandler(document_Bubbled);
			this.document.PropertyChanging += new PropertyChangedEventHandler(document_PropertyChanging);
		}

		/// <summary>
		///		Makes the property changes made outside any event since the last step one step (a
		///		property-grid edit); when the document bubbled none (an element library raises its
		///		own without), the step is the edited property of the sources, given their old values.
		/// </summary>
		public void RecordPropertyEdit(object[] sources, PropertyDescriptor property, object[] oldValues)
		{
			if (this.openDepth == 0)
			{
				this.openDepth = 1;
				this.openEvent.Close();
				if (this.openEvent.Count == 0 && Records(this.host.InstanceId))
				{
					for (int i = 0; i < sources.Length; i++)
					{
						if (property.ComponentType.IsInstanceOfType(sources[i]))
							this.openEvent.Record(sources[i] as BaseObject, property, oldValues[i]);
					}
				}
				CloseEvent(true);
			}
		}

		public void AllowProgress(string title)
		{
			if (this.openDepth > 0 && this.userInterfaceProvider != null)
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
			this.openEvent.Close();
			if (keep && this.openEvent.Count > 0)
			{
				this.undoEvents.Push(this.openEvent);
				this.redoEvents.Clear();
			}
			this.openEvent = new UndoEvent(null, null);
		}

		/// <summary>
		///		Events of this host while its document records actions and no undo or redo runs.
		/// </summary>
		private bool Records(Guid instanceId)
		{
			Document document = this.host.Document;
			return !this.executing && instanceId == this.host.InstanceId && document != null && document.RecordingActions;
		}

		/// <summary>
		///		A property change of an object of the document; an element that comes into the
		///		document was in no container before.
		/// </summary>
		private void document_Bubbled(object sender, BubbledEventArgs e)
		{
			if (e.EventName == "PropertyChanging")
				Record(e.Source, (e.EventArgs as PropertyChangedEventArgs).PropertyName, false);
			else if (e.EventName == "HierarchyChanged" && e.Source is Element)
				Record(e.Source, "Container", true);
		}

		private void document_PropertyChanging(object sender, PropertyChangedEventArgs e)
		{
			Record(this.document, e.PropertyName, false);
		}

		private void Record(BaseObject source, string propertyName, bool cameIn)
		{
			if (Records(this.host.InstanceId))
				this.openEvent.Record(source, propertyName, cameIn);
		}

		private void OnStartAtomicAction(object sender, StartAtomicActionEventArgs e)
		{
			if (Records(e.InstanceId))
				OpenAtomicEvent(e.Name, e.Description, e.CanShowProgress);
		}

		private void OnEndAtomicAction(object sender, EndAtomicActionEventArgs e)
		{
			if (!Records(e.InstanceId) || this.openDepth == 0)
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
			if (!Records(e.InstanceId) || this.openDepth == 0)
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
