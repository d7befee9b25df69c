/*
 * Passes a graph and its layer collection to handlers when layout starts. The public constructor
 * rejects null for either, and the fields are readonly.
 */
using System;
using IxdaLio.DrariRix.Generator;
namespace IxdaLio.DrariRix
{
	public class InitializeLayeredGraphLayoutEventArgs : EventArgs
	{
		public readonly Graph Graph;
		public readonly GraphLayerCollection Layers;
		/// <summary>
		/// Only this private constructor leaves the fields null.
		/// </summary>
		private InitializeLayeredGraphLayoutEventArgs()
		{
			Graph = null;
			Layers = null;
		}
		public InitializeLayeredGraphLayoutEventArgs(Graph graph, GraphLayerCollection layers)
		{
			if (graph == null) {
				throw new ArgumentNullException("graph");
			}
			if (layers == null) {
				throw new ArgumentNullException("layers");
			}
			Graph = graph;
			Layers = layers;
		}
	}
}
