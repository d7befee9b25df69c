using System;

namespace IxdaLio.DrariRix.Actions
{
	/// <summary>
	/// The ChangeRecordingEventArgs class implements the class for the event 
    /// callback used to let the UI know to turn on the change recording.
	/// </summary>
    public class ChangeRecordingEventArgs : EventArgs
    {
        #region Member variables

        /// <summary>
        /// The id marks where change recording starts for one atomic operation, matched by the same
        /// id when it ends.
        /// </summary>
        private Guid instanceId = Guid.Empty;

        #endregion

        #region Construction and finalization

        /// <summary>
        /// Constructor.
        /// </summary>
        public ChangeRecordingEventArgs(Guid instanceId)
        {
            this.instanceId = instanceId;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Returns the identifier for which this invocation of this atomic event is 
        /// assoicated with.
        /// </summary>
        public Guid InstanceId
        {
            get
            {
                return instanceId;
            }
        }
 
        #endregion
    }
}
