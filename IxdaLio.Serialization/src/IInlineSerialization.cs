using System.ComponentModel;

namespace IxdaLio.Serialization
{
	/// <summary>
  /// Structured Serialization interface.
	/// </summary>
  [Description("Structured Serialization interface.")]
  public interface IInlineSerialization
	{
    /// <summary>
    /// Deserializes the object using the given archive.
    /// </summary>
    [Description("Deserializes the object using the given archive.")]
    void Deserialize(StructuredDeserializationArchive archive);
    /// <summary>
    /// Serializes the object using the given archive.
    /// </summary>
    [Description("Serializes the object using the given archive.")]
    void Serialize(StructuredSerializationArchive archive);
    /// <summary>
    /// The deserializing flag for the object.
    /// </summary>
    [Description("The deserializing flag for the object.")]
    bool Deserializing {get; set;}
  }
}
