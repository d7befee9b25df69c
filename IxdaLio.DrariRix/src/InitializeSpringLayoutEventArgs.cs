using System;
using System.Collections;
using IxdaLio.DrariRix.Generator;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
    /// Represents the event arguments passed when a spring layout is initialized.
    /// </summary>
	public class InitializeSpringLayoutEventArgs : EventArgs
	{
        /// <summary>
        /// The graph object maintaining the spring layout.
        /// </summary>
		public readonly Graph Graph;

        /// <summary>
        /// Positions of specific nodes in the graph assigned during the spring layout.
        /// </summary>
		public readonly Hashtable NodesLocation;

		/// <summary>
		/// The private constructor allows the readonly fields to stay null only here. Public
		/// construction requires both arguments.
		/// </summary>
		private InitializeSpringLayoutEventArgs()
		{
			this.Graph = null;
			this.NodesLocation = null;
		}

		public InitializeSpringLayoutEventArgs(Graph graph, Hashtable nodesLocation)
		{
			if (graph == null)
			{
				throw new ArgumentNullException("graph");
			}

			if (nodesLocation == null)
			{
				throw new ArgumentNullException("nodesLocation");
			}

			this.Graph = graph;
			// The hashtable is stored by reference, so the caller and the event handlers share the
			// same map of node positions.
			this.NodesLocation = nodesLocation;
		}
	}
}
