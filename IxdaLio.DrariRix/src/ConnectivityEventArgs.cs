using System;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Base class for connectivity event args.
	/// </summary>
	public class ConnectivityEventArgs : EventArgs
	{
		/// <summary>
		/// The affected plug point.
		/// </summary>
		public readonly PlugPoint				AffectedPlugPoint;

		/// <summary>
		/// The changed connection point.
		/// </summary>
		public readonly ConnectionPoint			ChangedConnectionPoint;

		/// <summary>
		/// The changed plug point.
		/// </summary>
		public readonly PlugPoint				ChangedPlugPoint;

		/// <summary>
		/// The other element that is connected to this element's connection point.
		/// </summary>
		public readonly Element					ConnectedElement;

		/// <summary>
		/// Default constructor.
		/// </summary>
		private ConnectivityEventArgs ()
		{
			ConnectedElement		= null;
			ChangedConnectionPoint	= null;
			ChangedPlugPoint		= null;
			AffectedPlugPoint		= null;
		}

		/// <summary>
		/// Costructor.
		/// </summary>
		/// <param name="connectedElement">The element that is connected to this element.</param>
		/// <param name="changedConnectionPoint">The changed connection point.</param>
		/// <param name="changedPlugPoint">The changed plug point.</param>
		/// <param name="affectedPlugPoint">The affected plug point.</param>
		public ConnectivityEventArgs (Element connectedElement, ConnectionPoint changedConnectionPoint,
									  PlugPoint changedPlugPoint, PlugPoint affectedPlugPoint)
		{
			// All four references are required. The ConnectionFlow and DirectConnection getters
			// dereference them without checking.
			if(connectedElement == null)
				throw new ArgumentNullException("connectedElement");

			if(changedConnectionPoint == null)
				throw new ArgumentNullException("changedConnectionPoint");

			if(changedPlugPoint == null)
				throw new ArgumentNullException("changedPlugPoint");

			if(affectedPlugPoint == null)
				throw new ArgumentNullException("affectedPlugPoint");

			ConnectedElement		= connectedElement;
			ChangedConnectionPoint	= changedConnectionPoint;
			ChangedPlugPoint		= changedPlugPoint;
			AffectedPlugPoint		= affectedPlugPoint;
		}
		
		/// <summary>
		/// The flow of the connectivity change, in terms of the modified element.
		/// </summary>
		public ConnectionFlow ConnectionFlow
		{
			get
			{
				// Only a start plug point counts as outgoing. Every other plug point type counts
				// as incoming.
				if(AffectedPlugPoint.Type == PlugPointType.Start)
					return ConnectionFlow.Outgoing;

				return ConnectionFlow.Incoming;
			}
		}

		/// <summary>
		/// True if the connection is directly with the other element, or indirectly via
		/// intervening connections with other iterator plug points of the other element.
		/// </summary>
		public bool DirectConnection
		{
			get
			{
				// The connection is direct when both plug points belong to the same owner.
				return ChangedPlugPoint.Owner == AffectedPlugPoint.Owner;
			}
		}
	}
}
