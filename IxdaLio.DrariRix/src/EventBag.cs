using System;
using System.Collections;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Event handlers of an object stored by event name, so objects with many events keep
	/// storage only for the events that have handlers.
	/// </summary>
	public class EventBag
	{
		private Hashtable handlers = new Hashtable();

		/// <summary>
		/// Adds a handler to the event of the given name.
		/// </summary>
		public void AddHandler(string eventName, Delegate value)
		{
			this.handlers[eventName] = Delegate.Combine(this.handlers[eventName] as Delegate, value);
		}

		/// <summary>
		/// Removes a handler from the event of the given name.
		/// </summary>
		public void RemoveHandler(string eventName, Delegate value)
		{
			Delegate remaining = Delegate.Remove(this.handlers[eventName] as Delegate, value);
			if (remaining == null)
			{
				this.handlers.Remove(eventName);
			}
			else
			{
				this.handlers[eventName] = remaining;
			}
		}

		/// <summary>
		/// True if the event of the given name has at least one handler.
		/// </summary>
		public bool HasEventHandler(string eventName)
		{
			return this.handlers[eventName] != null;
		}

		/// <summary>
		/// The handlers of the event of the given name, or null when it has none.
		/// </summary>
		public Delegate this[string eventName]
		{
			get { return this.handlers[eventName] as Delegate; }
		}
	}
}
