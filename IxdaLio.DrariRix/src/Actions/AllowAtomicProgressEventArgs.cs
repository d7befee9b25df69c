using System;

namespace IxdaLio.DrariRix.Actions
{
	/// <summary>
    /// The AllowAtomicProgressEventArgs class implements the class for the event 
    /// callback used to let the UI know whether to display the progress information.
	/// </summary>
	public class AllowAtomicProgressEventArgs : EventArgs
	{
        #region Member variables

        private string title;
        /// <summary>
        /// The instance id links this event to the other events raised for the same atomic
        /// operation.
        /// </summary>
        private Guid instanceId = Guid.Empty;

        #endregion

        #region Construction and finalization

        /// <summary>
        /// Constructor.
        /// </summary>
        public AllowAtomicProgressEventArgs(Guid instanceId, string title) : base()
        {
            // Title may be null; the UI uses it only when it chooses to show progress.
            this.instanceId = instanceId;
            this.title = title;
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

        /// <summary>
        /// Returns the title that contains information to be displayed in the UI if 
        /// it should display progress information.
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }
        }
	}
}
