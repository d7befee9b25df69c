/*
 * Connects .NET event handlers to a COM object's outgoing event interface through the
 * connection-point mechanism. The constructor only stores the object as a connection-point
 * container. The first add_ call for any of the six events runs Init, which looks up the
 * connection point and starts an empty list of sink helpers. Each add_ call registers its own sink
 * helper with Advise and keeps the returned cookie; the matching remove_ call unregisters it with
 * Unadvise and, after the last helper is gone, releases the connection point so a later add_
 * starts over with Init. Every add and remove method locks on the instance, so they never change
 * the list or connection point at the same time.
 */
namespace MASSBALANCELib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    internal sealed partial class _ISolverEvents_EventProvider : _ISolverEvents_Event, IDisposable
    {
        /// <summary>
        /// Set once by the constructor; Init asks it for the connection point whenever
        /// m_ConnectionPoint is null.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per successful add_ call, in the order they were added; null
        /// before the first add_ and again after the last helper has been removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until Init runs and again after the last helper is removed; the add_ methods treat
        /// null as the signal to call Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Replaces the helper list with a new empty one, so each caller here invokes it only while
        /// m_ConnectionPoint is null, when no helpers are registered.
        /// </summary>
        private void Init()
        {
        IConnectionPoint connectionPoint ;
        Guid iid = new Guid("{87C501D1-A932-4612-A48C-1394F4197CEA}");
            // A failing HRESULT from the lookup surfaces as an exception, leaving
            // m_ConnectionPoint null and the list unchanged, so the calling add_ fails before any
            // Advise.
            m_ConnectionPointContainer.FindConnectionPoint(ref iid, out connectionPoint);
            m_ConnectionPoint = connectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Subscribes one handler with its own sink helper and its own Advise registration, so
        /// adding the same handler twice gives two helpers and two cookies.
        /// </summary>
        public void add_OnRunProgressEvent(_ISolverEvents_OnRunProgressEventEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _ISolverEvents_SinkHelper esh = new _ISolverEvents_SinkHelper();
                int cookie = 0;
                // Advise runs before the helper is stored, so if it throws nothing is added to the
                // list; the cookie it returns is what Unadvise needs later.
                this.m_ConnectionPoint.Advise(esh, out cookie);
                esh.m_dwCookie = cookie;
                // Only this event's delegate field is set, which is how each remove_ method picks
                // out helpers belonging to its own event.
                esh.m_OnRunProgressEventDelegate = eventSink;
                this.m_aEventSinkHelpers.Add(esh);
            }
        }
        /// <summary>
        /// Removes one registration of the handler: the first helper, in insertion order, whose
        /// progress delegate equals it. A handler added twice needs two remove calls. Delegate
        /// equality compares target and method, so an equivalent delegate instance also matches.
        /// Nothing happens if no match exists or nothing was ever added.
        /// </summary>
        public void remove_OnRunProgressEvent(_ISolverEvents_OnRunProgressEventEventHandler eventSink)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    // count is read before RemoveAt, so it includes the helper being removed; the
                    // loop stops at the first match, so the old bound is never used after a
                    // removal.
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++)
                    {
                        _ISolverEvents_SinkHelper esh = (_ISolverEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((esh.m_OnRunProgressEventDelegate != null) && (esh.m_OnRunProgressEventDelegate.Equals(eventSink)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            // The helper leaves the list before Unadvise; if Unadvise throws, the
                            // helper stays out of the list and the connection point is kept.
                            this.m_ConnectionPoint.Unadvise(esh.m_dwCookie);
                            // Example: with two helpers, count is 2, so one is removed and the
                            // connection point stays for the other; with one helper, count is 1
                            // and execution falls through to release everything.
                            if (count > 1)
                            {
                                break;
                            }
                            // Releasing the connection point and nulling both fields returns the
                            // provider to its starting state, so the next add_ of any event calls
                            // Init again.
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same steps as add_OnRunProgressEvent, storing the handler in the run-complete delegate
        /// field.
        /// </summary>
        public void add_OnRunCompleteEvent(_ISolverEvents_OnRunCompleteEventEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _ISolverEvents_SinkHelper esh = new _ISolverEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(esh, out cookie);
                esh.m_dwCookie = cookie;
                esh.m_OnRunCompleteEventDelegate = eventSink;
                this.m_aEventSinkHelpers.Add(esh);
            }
        }
        /// <summary>
        /// Same matching and teardown as remove_OnRunProgressEvent, looking only at the
        /// run-complete delegate field.
        /// </summary>
        public void remove_OnRunCompleteEvent(_ISolverEvents_OnRunCompleteEventEventHandler eventSink)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++)
                    {
                        _ISolverEvents_SinkHelper esh = (_ISolverEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        // Only helpers made by add_OnRunCompleteEvent can match, since it is the
                        // only add_ method here that sets this field.
                        if ((esh.m_OnRunCompleteEventDelegate != null) && (esh.m_OnRunCompleteEventDelegate.Equals(eventSink)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(esh.m_dwCookie);
                            if (count > 1)
                            {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same steps as add_OnRunProgressEvent, storing the handler in the messages delegate
        /// field.
        /// </summary>
        public void add_OnMessagesEvent(_ISolverEvents_OnMessagesEventEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _ISolverEvents_SinkHelper esh = new _ISolverEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(esh, out cookie);
                esh.m_dwCookie = cookie;
                esh.m_OnMessagesEventDelegate = eventSink;
                this.m_aEventSinkHelpers.Add(esh);
            }
        }
        /// <summary>
        /// Same matching and teardown as remove_OnRunProgressEvent, looking only at the messages
        /// delegate field.
        /// </summary>
        public void remove_OnMessagesEvent(_ISolverEvents_OnMessagesEventEventHandler eventSink)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++)
                    {
                        _ISolverEvents_SinkHelper esh = (_ISolverEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((esh.m_OnMessagesEventDelegate != null) && (esh.m_OnMessagesEventDelegate.Equals(eventSink)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(esh.m_dwCookie);
                            // count also includes helpers of other events, so the connection point
                            // is released only when this was the sole helper of any kind.
                            if (count > 1)
                            {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same steps as add_OnRunProgressEvent, storing the handler in the results delegate field.
        /// </summary>
        public void add_OnResultsEvent(_ISolverEvents_OnResultsEventEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _ISolverEvents_SinkHelper esh = new _ISolverEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(esh, out cookie);
                esh.m_dwCookie = cookie;
                esh.m_OnResultsEventDelegate = eventSink;
                this.m_aEventSinkHelpers.Add(esh);
            }
        }
        /// <summary>
        /// Same matching and teardown as remove_OnRunProgressEvent, looking only at the results
        /// delegate field.
        /// </summary>
        public void remove_OnResultsEvent(_ISolverEvents_OnResultsEventEventHandler eventSink)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++)
                    {
                        _ISolverEvents_SinkHelper esh = (_ISolverEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((esh.m_OnResultsEventDelegate != null) && (esh.m_OnResultsEventDelegate.Equals(eventSink)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(esh.m_dwCookie);
                            if (count > 1)
                            {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same steps as add_OnRunProgressEvent, storing the handler in the dynamic-results
        /// delegate field.
        /// </summary>
        public void add_OnDynamicResultsEvent(_ISolverEvents_OnDynamicResultsEventEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _ISolverEvents_SinkHelper esh = new _ISolverEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(esh, out cookie);
                esh.m_dwCookie = cookie;
                esh.m_OnDynamicResultsEventDelegate = eventSink;
                this.m_aEventSinkHelpers.Add(esh);
            }
        }
        /// <summary>
        /// Same matching and teardown as remove_OnRunProgressEvent, looking only at the
        /// dynamic-results delegate field.
        /// </summary>
        public void remove_OnDynamicResultsEvent(_ISolverEvents_OnDynamicResultsEventEventHandler eventSink)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++)
                    {
                        _ISolverEvents_SinkHelper esh = (_ISolverEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((esh.m_OnDynamicResultsEventDelegate != null) && (esh.m_OnDynamicResultsEventDelegate.Equals(eventSink)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(esh.m_dwCookie);
                            if (count > 1)
                            {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same steps as add_OnRunProgressEvent, storing the handler in the run-script delegate
        /// field.
        /// </summary>
        public void add_OnRunScriptEvent(_ISolverEvents_OnRunScriptEventEventHandler eventSink)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    this.Init();
                }
                _ISolverEvents_SinkHelper esh = new _ISolverEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(esh, out cookie);
                esh.m_dwCookie = cookie;
                esh.m_OnRunScriptEventDelegate = eventSink;
                this.m_aEventSinkHelpers.Add(esh);
            }
        }
        /// <summary>
        /// Same matching and teardown as remove_OnRunProgressEvent, looking only at the run-script
        /// delegate field.
        /// </summary>
        public void remove_OnRunScriptEvent(_ISolverEvents_OnRunScriptEventEventHandler eventSink)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers != null)
                {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int index = 0; index < count; index++)
                    {
                        _ISolverEvents_SinkHelper esh = (_ISolverEvents_SinkHelper) this.m_aEventSinkHelpers[index];
                        if ((esh.m_OnRunScriptEventDelegate != null) && (esh.m_OnRunScriptEventDelegate.Equals(eventSink)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(esh.m_dwCookie);
                            if (count > 1)
                            {
                                break;
                            }
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Makes no COM call; the connection point is looked up only on the first add_. The cast
        /// throws InvalidCastException if the object does not implement IConnectionPointContainer.
        /// </summary>
        public _ISolverEvents_EventProvider(object container)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer) container;
        }

        /// <summary>
        /// Calls Finalize directly, then GC.SuppressFinalize keeps the garbage collector from
        /// calling the finalizer again for this instance.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
