/*
 * Clipboard clipping kinds: page, layer, element, or Invalid (-1). The value 2 belongs to
 * reserved.
 */
using System.ComponentModel;

namespace IxdaLio.DrariRix.Clipboard {

	[Description("Document Clipping Type enumeration.")]
	public enum DocumentClippingType {

		Page    = 0,

		Layer   = 1,

		Element = 3,

		reserved = 2,

		Invalid  = -1
	};
}
