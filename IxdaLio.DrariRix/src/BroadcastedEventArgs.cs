using System;

using IxdaLio.DrariRix.Geometry2D;

namespace IxdaLio.DrariRix
{

		
	/// <summary>
	/// EventArgs with all the information needed by Element event broadcast
	/// </summary>
	public class BroadcastedEventArgs : EventArgs
	{

		/// <summary>
		/// Event source
		/// </summary>
		public readonly Element Source;

		/// <summary>
		/// Receiving point inside current Element
		/// </summary>
		public readonly ElementPoint ReceivingPoint;

		/// <summary>
		/// Event name
		/// </summary>
		public readonly string EventName;

		/// <summary>
		/// EventArgs from original event
		/// </summary>
		public readonly EventArgs EventArgs;
		
		/// <summary>
		/// Private so every instance comes through the checking constructor with a source and a
		/// receiving point.
		/// </summary>
		private BroadcastedEventArgs()
		{
			this.Source = null;
			this.ReceivingPoint = null;
			this.EventName = string.Empty;
			this.EventArgs = null;
		}

		/// <summary>
		/// Construct an instance of BroadcastedEventArgs with arguments
		/// </summary>
		/// <param name="source">Event source</param>
		/// <param name="receivingPoint">Receiving point inside current Element</param>
		/// <param name="eventName">Event name</param>
		/// <param name="e">EventArgs from original event</param>
		public BroadcastedEventArgs(Element source, ElementPoint receivingPoint, string eventName, EventArgs e)
		{
			// Source and receiving point are required, while the event name and original EventArgs
			// may be null.
			if (source == null)
			{
				throw new ArgumentNullException("source");
			}
			if (receivingPoint == null)
			{
				throw new ArgumentNullException("receivingPoint");
			}
			this.Source = source;
			this.ReceivingPoint = receivingPoint;
			this.EventName = eventName;
			this.EventArgs = e;
		}
	}
}
