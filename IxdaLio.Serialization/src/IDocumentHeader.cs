using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;

namespace IxdaLio.Serialization
{
  #region IDocumentHeader
  /// <summary>
  /// Document Header interface
	/// </summary>
  [Description("Document Header interface")]
  public interface IDocumentHeader
  {
    /// <summary>
    /// Reads the header from the data reader.
    /// </summary>
    [Description("Reads the header from the data reader.")]
    void ReadHeader(Stream stream);
    /// <summary>
    /// Writes the header to the data writer.
    /// </summary>
    [Description("Writes the header to the data writer.")]
    void WriteHeader(Stream stream);
    /// <summary>
    /// The DocumentDataSchema stored in the header.
    /// </summary>
    [Description("The DocumentDataSchema stored in the header.")]
    DocumentDataSchema DataSchema {get; set;}
    /// <summary>
    /// The document's file signature stored in the header.
    /// </summary>
    [Description("The document's file signature stored in the header.")]
    string FileSignature {get; set;}
    /// <summary>
    /// The document's file type stored in the header.
    /// </summary>
    [Description("The document's file type stored in the header.")]
    string FileType {get; set;}
    /// <summary>
    /// The global properties dictionary of properties in the global property bag.
    /// </summary>
    [Description("The global properties dictionary of properties in the global property bag.")]
    StringDictionary GlobalProperties {get;}
    /// <summary>
    /// The document data schema's version stored in the header.
    /// </summary>
    [Description("The document data schema's version stored in the header.")]
    int SchemaVersion {get; set;}
  }
  #endregion
}
