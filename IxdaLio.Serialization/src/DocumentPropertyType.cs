using System;
using System.ComponentModel;

namespace IxdaLio.Serialization
{
  #region enum DocumentPropertyType
	/// <summary>
  /// Document Property Type enumeration.
	/// </summary>
  [Description("Document Property Type enumeration.")]
  public enum DocumentPropertyType
	{
    /// <summary>
    /// String property type.
    /// </summary>
    [Description("String property type.")]
    String,
    /// <summary>
    /// Integer property type.
    /// </summary>
    [Description("Integer property type.")]
    Int32,
    /// <summary>
    /// Blob property type.
    /// </summary>
    [Description("Blob property type.")]
    Blob
  }
  #endregion
}
