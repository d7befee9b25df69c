/*
 * Carries the layout engine behind a layout event; the public constructor rejects a null engine
 * with ArgumentNullException.
 */
using System;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Provides data about layout events.
	/// </summary>
	public class LayoutEventArgs : EventArgs
	{
		public readonly ILayoutEngine Engine;

		private LayoutEventArgs() {
			Engine = null;
		}

		public LayoutEventArgs(ILayoutEngine engine) {
			if (engine == null) {
				throw new ArgumentNullException("engine");
			}
			this.Engine = engine;
		}
	}
}
