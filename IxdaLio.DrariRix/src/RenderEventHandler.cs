/*
 * Handler signature for events raised with RenderEventArgs and their sender.
 */
namespace IxdaLio.DrariRix {

	public delegate void RenderEventHandler(object sender, RenderEventArgs e);
}
