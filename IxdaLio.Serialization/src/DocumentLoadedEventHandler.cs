using System.ComponentModel;

namespace IxdaLio.Serialization
{
	/// <summary>
  /// Document Loaded Event Handler delegate.
	/// </summary>
  [Description("Document Loaded Event Handler delegate.")]
  public delegate void DocumentLoadedEventHandler(object sender,DocumentLoadedEventArgs e);
}
