using System;
using System.Collections;
using IxdaLio.DrariRix.Generator;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Data of the FinalizeLayout event of a graph layout engine: the graph and the computed
	/// location (Point2D) of each node, keyed by node ID. Handlers may change the locations.
	/// </summary>
	public class FinalizeGraphLayoutEventArgs : EventArgs
	{
		public readonly Graph Graph;

		public readonly Hashtable NodesLocation;

		public FinalizeGraphLayoutEventArgs(Graph graph, Hashtable nodesLocation)
		{
			if (graph == null)
				throw new ArgumentNullException("graph");
			this.Graph = graph;
			this.NodesLocation = nodesLocation;
		}
	}
}
