using System;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// An element that connects two other elements through its start and end plug points.
	/// </summary>
	public interface IConnector
	{
		/// <summary>
		/// The connector itself as an element.
		/// </summary>
		Element Element { get; }

		/// <summary>
		/// The plug points of the connector.
		/// </summary>
		PlugPointCollection PlugPoints { get; }

		/// <summary>
		/// Gets the plug point at the start or the end of the connector.
		/// </summary>
		PlugPoint GetPlugPoint(PlugPointType type);
	}
}
