using System;

namespace IxdaLio.DrariRix.Actions
{
	/// <summary>
    /// The CancelProgressThreadEventArgs class implements the class for 
    /// the event callback used to let the UI know to cancel the progress thread.
	/// </summary>
    public class CancelProgressThreadEventArgs : EventArgs
    {
        #region Member variables

        /// <summary>
        /// The id says which atomic operation's progress thread should be cancelled.
        /// </summary>
        private Guid instanceId = Guid.Empty;

        #endregion

        #region Construction and finalization

        /// <summary>
        /// Constructor.
        /// </summary>
        public CancelProgressThreadEventArgs(Guid instanceId)
        {
            this.instanceId = instanceId;
        }

        #endregion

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
    }
}
