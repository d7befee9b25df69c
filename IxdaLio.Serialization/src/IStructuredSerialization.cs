using System;
using System.ComponentModel;

namespace IxdaLio.Serialization
{
  #region IStructuredSerialization
	/// <summary>
  /// Structured Serialization interface.
	/// </summary>
  [Description("Structured Serialization interface.")]
  public interface IStructuredSerialization
  {
    /// <summary>
    /// Deserializes the requested parts.
    /// </summary>
    [Description("Deserializes the requested parts.")]
    void Deserialize(StructuredDeserializationArchive archive,int parts);
    /// <summary>
    /// Serializes the object's dirty parts using the given archive.
    /// </summary>
    [Description("Serializes the object's dirty parts using the given archive.")]
    void Serialize(StructuredSerializationArchive archive);
    /// <summary>
    /// The deserializing flag for the object.
    /// </summary>
    [Description("The deserializing flag for the object.")]
    bool Deserializing {get; set;}
    /// <summary>
    /// The unique object ID for the object.
    /// </summary>
    [Description("The unique object ID for the object.")]
    Guid ObjectId {get;}
    /// <summary>
    /// The bitmask of parts for this object.
    /// </summary>
    [Description("The bitmask of parts for this object.")]
    int Parts {get;}
    /// <summary>
    /// The bitmap of parts to load for this object when the initial load occurs.
    /// </summary>
    [Description("The bitmap of parts to load for this object when the initial load occurs.")]
    int PartsToLoad {get;}
  }
  #endregion
}
