using System;
using System.ComponentModel;

namespace IxdaLio.Serialization.FileSystem
{
	/// <summary>
  /// Property Bag Entry Type enumeration.
	/// </summary>
  [Description("Property Bag Entry Type enumeration.")]
  internal enum PropertyBagEntryType : byte
	{
    /// <summary>
    /// The entry is not used (free).
    /// </summary>
    [Description("The entry is not used (free).")]
    Free,
    /// <summary>
    /// The entry is a string.
    /// </summary>
    [Description("The entry is a string.")]
    StringProperty,
    /// <summary>
    /// The entry is a 32-bit integer.
    /// </summary>
    [Description("The entry is a 32-bit integer.")]
    Int32Property,
    /// <summary>
    /// The entry is a blob.
    /// </summary>
    [Description("The entry is a blob.")]
    BlobProperty
	}
}
