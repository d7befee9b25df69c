/*
 * Event data carrying one read-only CollectionEditingStatus value, fixed when the object is built.
 */
using System;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
    public class CollectionEditingStatusChangedEventArgs : System.EventArgs
    {
        public readonly CollectionEditingStatus Status;

        /// <summary>
        /// Sets the status to EditingStarted, which is the only value a parameterless build can
        /// give.
        /// </summary>
        private CollectionEditingStatusChangedEventArgs()
        {
            Status = CollectionEditingStatus.EditingStarted;
        }

        /// <summary>
        /// Constructor for CollectionEditingStatusChangedEventArgs.
        /// </summary>
        /// <param name="status">The status value</param>
        public CollectionEditingStatusChangedEventArgs(CollectionEditingStatus status)
        {
            Status = status;
        }
    }
}
