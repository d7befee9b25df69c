/*
 * Handler signature for document builder status events that carry DocumentBuildStatusEventArgs.
 */
using System.ComponentModel;

namespace IxdaLio.DrariRix.Helpers {
	[Description("Document Builder Status Event Handler delegate.")]
	public delegate void DocumentBuilderStatusEventHandler(object sender, DocumentBuildStatusEventArgs e);
}
