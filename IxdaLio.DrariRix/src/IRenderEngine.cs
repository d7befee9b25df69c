/*
 * Render engine over an IRenderGraphics that can be cloned onto other graphics and is told when an
 * object starts and finishes rendering.
 */
namespace IxdaLio.DrariRix {
	public interface IRenderEngine {

		// methods
		IRenderEngine CloneEngine(IRenderGraphics graphics);
		void OnFinishRendering(BaseObject obj);
		void OnStartRendering(BaseObject obj);

		// properties
		BaseObject CurrentObject { get; }
		string DeviceName { get; }
		IRenderGraphics Graphics { get; }
		bool RenderSelectionAttributes { get; set; }
	}
}
