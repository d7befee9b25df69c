using System;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// The direction of a connection relative to an element.
	/// </summary>
	public enum ConnectionFlow
	{
		/// <summary>
		/// The connection enters the element.
		/// </summary>
		Incoming,
		/// <summary>
		/// The connection leaves the element.
		/// </summary>
		Outgoing
	}
}
