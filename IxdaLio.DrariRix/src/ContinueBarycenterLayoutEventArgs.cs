using System;
using System.Collections;
using IxdaLio.DrariRix.Generator;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Data of the Continue event of the barycenter layout engine, raised after each iteration:
	/// the graph, the locations of the fixed and free nodes, and whether to go on.
	/// </summary>
	public class ContinueBarycenterLayoutEventArgs : EventArgs
	{
		public bool Continue;

		public readonly Graph Graph;

		public readonly Hashtable FixedNodes;

		public readonly Hashtable FreeNodes;

		public ContinueBarycenterLayoutEventArgs(Graph graph, Hashtable fixedNodes, Hashtable freeNodes, bool defaultContinueMode)
		{
			if (graph == null)
				throw new ArgumentNullException("graph");
			this.Graph = graph;
			this.FixedNodes = fixedNodes;
			this.FreeNodes = freeNodes;
			this.Continue = defaultContinueMode;
		}
	}
}
