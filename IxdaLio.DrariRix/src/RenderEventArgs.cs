using System;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// EventArgs of the rendering events: the engine that renders.
	/// </summary>
	public class RenderEventArgs : EventArgs
	{
		/// <summary>
		/// The object that provides rendering infrastructure
		/// </summary>
		public readonly IRenderEngine Engine;

		public RenderEventArgs(IRenderEngine engine)
		{
			this.Engine = engine;
		}
	}
}
