using System;
using System.ComponentModel;

namespace IxdaLio.Serialization
{
	/// <summary>
  /// Serialization Service Provider interface.
	/// </summary>
  [Description("Serialization Service Provider interface.")]
  public interface ISerializationServiceProvider : IDisposable
	{
    /// <summary>
    /// Gets the given service.
    /// </summary>
    [Description("Gets the given service.")]
    object GetService(string name);
    /// <summary>
    /// Determines if the given service exists.
    /// </summary>
    [Description("Determines if the given service exists.")]
    bool HasService(string name);
	}
}
