/*
 * Connects the managed events of _ISolverEvents_Event to the provider: each explicit event
 * accessor hands the delegate to the provider's add_ or remove_ method for that event. Finalize
 * tears the connection down, working on the same state those methods share, the connection point
 * and the list of sink helpers, each of which keeps the cookie it was advised with.
 */
namespace MASSBALANCELib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The events of _ISolverEvents_Event, each carried by the provider's add_/remove_ methods.
    /// </summary>
    internal sealed partial class _ISolverEvents_EventProvider
    {
        /// <summary>
        /// Subscribing goes to add_OnRunProgressEvent and unsubscribing to
        /// remove_OnRunProgressEvent; the five events below follow the same pattern.
        /// </summary>
        event _ISolverEvents_OnRunProgressEventEventHandler _ISolverEvents_Event.OnRunProgressEvent
        {
            add { add_OnRunProgressEvent(value); }
            remove { remove_OnRunProgressEvent(value); }
        }
        event _ISolverEvents_OnRunCompleteEventEventHandler _ISolverEvents_Event.OnRunCompleteEvent
        {
            add { add_OnRunCompleteEvent(value); }
            remove { remove_OnRunCompleteEvent(value); }
        }
        event _ISolverEvents_OnMessagesEventEventHandler _ISolverEvents_Event.OnMessagesEvent
        {
            add { add_OnMessagesEvent(value); }
            remove { remove_OnMessagesEvent(value); }
        }
        event _ISolverEvents_OnResultsEventEventHandler _ISolverEvents_Event.OnResultsEvent
        {
            add { add_OnResultsEvent(value); }
            remove { remove_OnResultsEvent(value); }
        }
        event _ISolverEvents_OnDynamicResultsEventEventHandler _ISolverEvents_Event.OnDynamicResultsEvent
        {
            add { add_OnDynamicResultsEvent(value); }
            remove { remove_OnDynamicResultsEvent(value); }
        }
        event _ISolverEvents_OnRunScriptEventEventHandler _ISolverEvents_Event.OnRunScriptEvent
        {
            add { add_OnRunScriptEvent(value); }
            remove { remove_OnRunScriptEvent(value); }
        }

        /// <summary>
        /// Disconnects every sink still advised and releases the connection point (called by Dispose).
        /// </summary>
        private void Finalize()
        {
            // Locking on the provider keeps this teardown from interleaving with any other code
            // that locks the same instance.
            lock (this)
            {
                // A null connection point means there is nothing to tear down, which is also the
                // case on a second call, since the end of this block sets it to null.
                if (m_ConnectionPoint == null)
                {
                    return;
                }
                foreach (_ISolverEvents_SinkHelper esh in m_aEventSinkHelpers)
                {
                    // Each sink is unadvised with its own cookie, so the solver stops calling it
                    // before the connection point is released.
                    m_ConnectionPoint.Unadvise(esh.m_dwCookie);
                }
                Marshal.ReleaseComObject(m_ConnectionPoint);
                // Clearing both fields makes any later call return at the null check above.
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }
    }
}
