using System;
using System.ComponentModel;

namespace IxdaLio.DesktopHost.Tools
{
    /// <summary>
    /// Desktop Notification Flags enumeration.
    /// </summary>
    [Flags, Description("Desktop Notification Flags enumeration.")]
    public enum DesktopNotificationFlags : int
    {
        /// <summary>
        /// Element mouse events should be notified.
        /// </summary>
        NotifyElement = 0x02,
        /// <summary>
        /// Element point mouse events should be notified.
        /// </summary>
        NotifyElementPoint = 0x04,
        /// <summary>
        /// Element mouse wheel events should be notified.
        /// </summary>
        NotifyMouseWheel = 0x08,
        /// <summary>
        /// Page mouse events should be notified.
        /// </summary>
        NotifyPage = 0x01,
        /// <summary>
        /// No mouse events should be notified.
        /// </summary>
        NoNotification = 0x00
    }
}
