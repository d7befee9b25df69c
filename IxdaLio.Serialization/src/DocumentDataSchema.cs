using System.ComponentModel;

namespace IxdaLio.Serialization
{
  #region enum DocumentDataSchema
	/// <summary>
	/// Document Data Schema enumeration.
	/// </summary>
  [Description("Document Data Schema enumeration.")]
  public enum DocumentDataSchema
	{
    /// <summary>
    /// Structured storage file.
    /// </summary>
    [Description("Structured storage file.")]
    StructuredStorage = 1,
    /// <summary>
    /// .NET serialized file (object dump).
    /// </summary>
    [Description(".NET serialized file (object dump).")]
    DotNetSerialized = 0,
    /// <summary>
    /// Extensible text file (XML).
    /// </summary>
    [Description("Extensible text file (XML).")]
    ExtensibleText = 2,
    /// <summary>
    /// .NET XML Soap serialized file (XML object dump).
    /// </summary>
    [Description(".NET XML Soap serialized file (XML object dump).")]
    XmlSoapSerialized = 3
  }
  #endregion
}
