using System.ComponentModel;

namespace IxdaLio.Serialization.FileSystem
{
  #region enum BlockAllocation
  /// <summary>
  /// Block Allocation enumeration.
  /// </summary>
  [Description("Block Allocation enumeration.")]
  internal enum BlockAllocation : byte
  {
    /// <summary>
    /// The given block is free (no disk space allocated).
    /// </summary>
    [Description("The given block is free (no disk space allocated).")]
    FreeBlock,
    /// <summary>
    /// The given block is allocated but unused.
    /// </summary>
    [Description("The given block is allocated but unused.")]
    AllocatedBlock,
    /// <summary>
    /// The given block is used.
    /// </summary>
    [Description("The given block is used.")]
    UsedBlock
  }
  #endregion
}
