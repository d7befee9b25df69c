using System;

namespace IxdaLio.DrariRix.Actions
{
	/// <summary>
	/// The EndAtomicActionEventArgs class implements the class for the event 
    /// callback used to let the UI know to shutoff the change recording.
	/// </summary>
	public class EndAtomicActionEventArgs : EventArgs
	{
        #region Member variables

        private String actionDescriptionOverride;
        private String actionNameOverride;
        private bool   cancelled = false;
        private Guid   instanceId = Guid.Empty;

        #endregion

        #region Construction and finalization

        /// <summary>
        /// Constructor.
        /// </summary>
        public EndAtomicActionEventArgs(Guid instanceId, bool cancelled) : base()
        {
            // This form carries no overrides, so the name and description stay null and the
            // defaults apply.
            this.instanceId = instanceId;
            this.cancelled = cancelled;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public EndAtomicActionEventArgs(Guid instanceId, String name, String description) : base()
        {
            // This form always commits, never cancels, and overrides how the recorded action is
            // named.
            this.instanceId = instanceId;
            this.cancelled = false;
            this.actionNameOverride = name;
            this.actionDescriptionOverride = description;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Null means no override was given.
        /// </summary>
        public String ActionDescriptionOverride
        {
            get
            {
                return actionDescriptionOverride;
            }
        }

        /// <summary>
        /// Null means no override was given.
        /// </summary>
        public String ActionNameOverride
        {
            get
            {
                return actionNameOverride;
            }
        }

        /// <summary>
        /// Returns whether the user cancelled the atomic operation rather than committing it.
        /// </summary>
        public bool Cancelled
        {
            get
            {
                return cancelled;
            }
        }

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
