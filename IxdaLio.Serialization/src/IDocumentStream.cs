using System.ComponentModel;

namespace IxdaLio.Serialization
{
  #region IDocumentStream
  /// <summary>
	/// Document Stream interface
	/// </summary>
  [Description("Document Stream interface")]
  public interface IDocumentStream
  {
    /// <summary>
    /// The IDocumentHeader interface for the file.
    /// </summary>
    [Description("The IDocumentHeader interface for the file.")]
    IDocumentHeader Header {get;}
  }
  #endregion
}
