using System;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The kind of connection a connection point accepts; the values are flags tested with &amp;.
	/// </summary>
	[Flags]
	public enum ConnectionPointType
	{
		/// <summary>
		/// Connections come in.
		/// </summary>
		Input = 1,
		/// <summary>
		/// Connections go out.
		/// </summary>
		Output = 2,
		/// <summary>
		/// Connections come in and go out.
		/// </summary>
		InputOutput = Input | Output,
		/// <summary>
		/// Any kind of connection.
		/// </summary>
		Any = Input | Output,
		/// <summary>
		/// The points walked for incoming flow: where connections come in.
		/// </summary>
		Flow = Input,
		/// <summary>
		/// The points walked against the flow: where connections go out.
		/// </summary>
		Reverse = Output,
		// Named by the element libraries for points connections come in at.
		INPUT = Input,
		In = Input,
		In1 = Input,
		InComing = Input,
		InConnectionPoint = Input,
		InPoint = Input,
		InTerminal = Input,
		Inlet = Input,
		PlugPoint = Input,
		StreamInlet = Input,
		// Named by the element libraries for points connections go out from.
		CPT_OUT = Output,
		ConnectionPointOutput = Output,
		OUT = Output,
		OUTPUT = Output,
		Out = Output,
		Out1 = Output,
		OutConnectionPoint = Output,
		OutGoing = Output,
		OutPoint = Output,
		OutTerminal = Output,
		Outlet = Output,
		SocketPoint = Output,
		StreamOutlet = Output,
		// Named by the element libraries for points connections come in at and go out from.
		BidirectionalTransferConnection = InputOutput,
		Control = InputOutput,
		Material = InputOutput,
		Through = InputOutput
	}
}
