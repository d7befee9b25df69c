/*
 * Saved graphics state that can save and restore itself on its graphics.
 */
namespace IxdaLio.DrariRix {
	public interface IRenderGraphicsState {

		void RestoreState();

		void SaveState();

		IRenderGraphics Graphics { get; }
	}
}
