namespace MASSBALANCELib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Handlers of the six solver events; the arguments are those the sink helper passes on.
    /// </summary>
    public delegate void _ISolverEvents_OnRunProgressEventEventHandler(string a, string b, string c, string d, string e);
    public delegate void _ISolverEvents_OnRunCompleteEventEventHandler(string a);
    public delegate void _ISolverEvents_OnMessagesEventEventHandler(string a);
    public delegate void _ISolverEvents_OnResultsEventEventHandler(string a);
    public delegate void _ISolverEvents_OnDynamicResultsEventEventHandler(string a);
    public delegate void _ISolverEvents_OnRunScriptEventEventHandler(string a);

    /// <summary>
    /// The outgoing (source) interface the solver calls; its GUID is the one the event provider
    /// asks the connection point container for. The type library's dispatch ids are not in the
    /// tree, so none are given here.
    /// </summary>
    [ComImport, Guid("87C501D1-A932-4612-A48C-1394F4197CEA"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch), TypeLibType(TypeLibTypeFlags.FDispatchable)]
    public interface _ISolverEvents
    {
        void OnRunProgressEvent(string a, string b, string c, string d, string e);
        void OnRunCompleteEvent(string a);
        void OnMessagesEvent(string a);
        void OnResultsEvent(string a);
        void OnDynamicResultsEvent(string a);
        void OnRunScriptEvent(string a);
    }

    /// <summary>
    /// The managed events of the solver; the runtime connects them through the event provider.
    /// </summary>
    [ComEventInterface(typeof(_ISolverEvents), typeof(_ISolverEvents_EventProvider)), ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _ISolverEvents_Event
    {
        event _ISolverEvents_OnRunProgressEventEventHandler OnRunProgressEvent;
        event _ISolverEvents_OnRunCompleteEventEventHandler OnRunCompleteEvent;
        event _ISolverEvents_OnMessagesEventEventHandler OnMessagesEvent;
        event _ISolverEvents_OnResultsEventEventHandler OnResultsEvent;
        event _ISolverEvents_OnDynamicResultsEventEventHandler OnDynamicResultsEvent;
        event _ISolverEvents_OnRunScriptEventEventHandler OnRunScriptEvent;
    }

    /// <summary>
    /// The coclass interface: `new Solver()` creates a SolverClass.
    /// </summary>
    [ComImport, Guid("21B49408-DCE7-40EC-A750-78C2A67E24C5"), CoClass(typeof(SolverClass))]
    public interface Solver : ISolver, _ISolverEvents_Event
    {
    }
}
