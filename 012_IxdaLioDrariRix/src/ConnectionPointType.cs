using System;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The kind of connection a connection point accepts.
	/// </summary>
	public enum ConnectionPointType
	{
		/// <summary>
		/// Connections come in.
		/// </summary>
		Input,
		/// <summary>
		/// Connections go out.
		/// </summary>
		Output,
		/// <summary>
		/// Connections come in and go out.
		/// </summary>
		InputOutput,
		/// <summary>
		/// Any kind of connection.
		/// </summary>
		Any,
		/// <summary>
		/// A flow connection.
		/// </summary>
		Flow,
		/// <summary>
		/// A reverse flow connection.
		/// </summary>
		Reverse,
		// Names used by the element libraries.
		BidirectionalTransferConnection,
		CPT_OUT,
		ConnectionPointOutput,
		Control,
		INPUT,
		In,
		In1,
		InComing,
		InConnectionPoint,
		InPoint,
		InTerminal,
		Inlet,
		Material,
		OUT,
		OUTPUT,
		Out,
		Out1,
		OutConnectionPoint,
		OutGoing,
		OutPoint,
		OutTerminal,
		Outlet,
		PlugPoint,
		SocketPoint,
		StreamInlet,
		StreamOutlet,
		Through
	}
}
