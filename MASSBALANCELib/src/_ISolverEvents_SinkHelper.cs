/*
 * Receives callbacks on the _ISolverEvents interface and forwards each to a stored delegate, with
 * one delegate field per callback. Each callback method checks its field for null first, so an
 * event with no stored handler is dropped silently. The internal constructor clears every field,
 * so a new instance starts with no handlers and a zero cookie.
 */
namespace MASSBALANCELib
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The class is sealed and hidden from type-library browsing, and with no class interface, COM
    /// sees it only through _ISolverEvents.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None), TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _ISolverEvents_SinkHelper : _ISolverEvents
    {
        /// <summary>
        /// These public fields are read each time a callback arrives, so replacing or nulling one
        /// affects the next event.
        /// </summary>
        public _ISolverEvents_OnRunProgressEventEventHandler m_OnRunProgressEventDelegate;
        public _ISolverEvents_OnRunCompleteEventEventHandler m_OnRunCompleteEventDelegate;
        public _ISolverEvents_OnMessagesEventEventHandler m_OnMessagesEventDelegate;
        public _ISolverEvents_OnResultsEventEventHandler m_OnResultsEventDelegate;
        public _ISolverEvents_OnDynamicResultsEventEventHandler m_OnDynamicResultsEventDelegate;
        public _ISolverEvents_OnRunScriptEventEventHandler m_OnRunScriptEventDelegate;
        /// <summary>
        /// Starts at zero, and no method of this class reads or changes it.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// The five strings pass through unchanged and in order. The null check keeps a callback
        /// with no handler from throwing NullReferenceException.
        /// </summary>
        public void OnRunProgressEvent(string a, string b, string c, string d, string e)
        {
            if (this.m_OnRunProgressEventDelegate != null)
            {
                this.m_OnRunProgressEventDelegate(a, b, c, d, e);
            }
        }

        public void OnRunCompleteEvent(string a)
        {
            if (this.m_OnRunCompleteEventDelegate != null)
            {
                this.m_OnRunCompleteEventDelegate(a);
            }
        }

        public void OnMessagesEvent(string a)
        {
            if (this.m_OnMessagesEventDelegate != null)
            {
                this.m_OnMessagesEventDelegate(a);
            }
        }

        public void OnResultsEvent(string a)
        {
            if (this.m_OnResultsEventDelegate != null)
            {
                this.m_OnResultsEventDelegate(a);
            }
        }

        public void OnDynamicResultsEvent(string a)
        {
            if (this.m_OnDynamicResultsEventDelegate != null)
            {
                this.m_OnDynamicResultsEventDelegate(a);
            }
        }

        public void OnRunScriptEvent(string a)
        {
            if (this.m_OnRunScriptEventDelegate != null)
            {
                this.m_OnRunScriptEventDelegate(a);
            }
        }

        internal _ISolverEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnRunProgressEventDelegate = null;
            this.m_OnRunCompleteEventDelegate = null;
            this.m_OnMessagesEventDelegate = null;
            this.m_OnResultsEventDelegate = null;
            this.m_OnDynamicResultsEventDelegate = null;
            this.m_OnRunScriptEventDelegate = null;
        }
    }
}
