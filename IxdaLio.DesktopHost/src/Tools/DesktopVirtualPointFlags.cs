using System;
using System.ComponentModel;

namespace IxdaLio.DesktopHost.Tools
{
    /// <summary>
    /// Desktop Virtual Point Flags enumeration.
    /// </summary>
    [Flags, Description("Desktop Virtual Point Flags enumeration.")]
    public enum DesktopVirtualPointFlags : int
    {
        /// <summary>
        /// Virtual mouse position is used.
        /// </summary>
        DefaultForAreaTools = 0x01,
        /// <summary>
        /// Virtual mouse position and glue elements are used.
        /// </summary>
        DefaultForLineTools = 0x0b,
        /// <summary>
        /// Uses virtual glue elements.
        /// </summary>
        UsesVirtualGlueElements = 0x04,
        /// <summary>
        /// Uses virtual glue points.
        /// </summary>
        UsesVirtualGluePoints = 0x02,
        /// <summary>
        /// Uses virtual merge points.
        /// </summary>
        UsesVirtualMergePoints = 0x08,
        /// <summary>
        /// Uses virtual mouse position.
        /// </summary>
        UsesVirtualMousePosition = 0x01,
        /// <summary>
        /// No virtual points are used.
        /// </summary>
        NoVirtualPoints = 0x00
    }
}
