using System;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// EventArgs of the Bubbled event: an event of an object lower in the hierarchy passed up.
	/// </summary>
	public class BubbledEventArgs : EventArgs
	{
		/// <summary>
		/// The object that initiated the bubbling of the original event
		/// </summary>
		public readonly BaseObject Source;

		/// <summary>
		/// Name of the original event
		/// </summary>
		public readonly string EventName;

		/// <summary>
		/// EventArgs of the original event
		/// </summary>
		public readonly EventArgs EventArgs;

		public BubbledEventArgs(BaseObject source, string eventName, EventArgs e)
		{
			this.Source = source;
			this.EventName = eventName;
			this.EventArgs = e;
		}
	}
}
