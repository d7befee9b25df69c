/*
 * Contract for a component that creates documents and rebuilds existing ones. BuildNewDocument
 * returns a new Document. RebuildDocument works on a given document and returns nothing. One event
 * reports build status and the other signals that a document needs rebuilding. The other
 * properties describe the builder: its name, an image with its transparent color, whether it needs
 * a user interface, and the TimeComsumingRefresh flag.
 */
using IxdaLio.DrariRix.Helpers;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace IxdaLio.DrariRix.Helpers {

	[Description("Document Builder interface.")]
	public interface IDocumentBuilder {

		[Description("The DocumentBuilderStatusChanged event.")]
		event DocumentBuilderStatusEventHandler DocumentBuilderStatusChanged;

		[Description("The DocumentNeedsRebuild event.")]
		event EventHandler DocumentNeedsRebuild;

		[Description("Builds a new document.")]
		Document BuildNewDocument();

		[Description("Called to rebuild the given document.")]
		void RebuildDocument(Document document);

		[Description("The name for the document builder.")]
		string BuilderName { get; }

		[Description("Whether or not the document builder requires any user interface.")]
		bool HasUserInterface { get; }

		[Description("The image for the document builder.")]
		Bitmap Image { get; }

		[Description("The image transparent color for the document builder.")]
		Color ImageTransparentColor { get; }

		[Description("The time-consuming refresh flag for the builder.")]
		bool TimeComsumingRefresh { get; }
	}
}
