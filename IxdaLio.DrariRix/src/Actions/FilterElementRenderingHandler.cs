/*
 * Callback signature that takes a render engine, a page and an element collection, and returns
 * nothing.
 */
using System.ComponentModel;

namespace IxdaLio.DrariRix.Actions {

	[Description("The Filter Element Rendering Handler delegate.")]
	public delegate void FilterElementRenderingHandler(IRenderEngine engine, 
		Page page, SimpleElementCollection elements);
}
