/*
 * Carries the loaded document, typed only as Object, to handlers of a document-loaded event; the
 * value is set once in the constructor and can only be read afterwards.
 */
using System;
using System.ComponentModel;

namespace IxdaLio.Serialization
{
	[Description("Document Loaded Event Args class.")]
	public class DocumentLoadedEventArgs : EventArgs
	{
		[Description("The document object instance for the document loaded.")]
		private Object document = null;

		[Description("Constructor.")]
		public DocumentLoadedEventArgs(Object document)
		{
			this.document = document;
		}

		[Description("The document object instance for the document loaded.")]
		public Object Document
		{
			get
			{
				return document;
			}
		}
	}
}
