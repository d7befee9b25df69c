using System.ComponentModel;

namespace IxdaLio.Serialization.FileSystem
{
  #region enum FolderEntryType
  /// <summary>
  /// Folder Entry Type enumeration.
  /// </summary>
  [Description("Folder Entry Type enumeration.")]
  internal enum FolderEntryType : byte
  {
    /// <summary>
    /// The entry is not used (free).
    /// </summary>
    [Description("The entry is not used (free).")]
    Free,
    /// <summary>
    /// The entry is for a sub folder.
    /// </summary>
    [Description("The entry is for a sub folder.")]
    SubFolder,
    /// <summary>
    /// The entry is for a file.
    /// </summary>
    [Description("The entry is for a file.")]
    File,
    /// <summary>
    /// The entry is for a property bag.
    /// </summary>
    [Description("The entry is for a property bag.")]
    PropertyBag
  }
  #endregion
}
