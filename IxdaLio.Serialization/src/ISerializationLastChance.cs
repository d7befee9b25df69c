using System.ComponentModel;

namespace IxdaLio.Serialization
{
  #region ISerializationLastChance
  /// <summary>
	/// Serialization Last Chance interface.
	/// </summary>
  [Description("Serialization Last Chance interface.")]
  public interface ISerializationLastChance
	{
    /// <summary>
    /// Loads a last change object instance from the given stream.
    /// </summary>
    [Description("Loads a last change object instance from the given stream.")]
    object LoadObject(StructuredDeserializationArchive archive,byte valueSemaphore);
    /// <summary>
    /// Optionally saves the object instance to the given stream.
    /// </summary>
    [Description("Optionally saves the object instance to the given stream.")]
    bool SaveObject(StructuredSerializationArchive archive,byte valueSemaphore,object instance);
	}
  #endregion
}
