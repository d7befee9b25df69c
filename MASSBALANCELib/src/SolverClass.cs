/*
 * Declares the creatable COM class that implements ISolver, so `new SolverClass()` creates the COM
 * object identified by the class Guid, and each method call goes straight to that object. It also
 * declares six events sourced from _ISolverEvents. This lets managed code subscribe with delegates
 * instead of implementing the callback interface itself. Every member is extern with no managed
 * body, and the runtime supplies the call into COM.
 */
namespace MASSBALANCELib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ClassInterfaceType.None means no extra class interface is generated, so callers reach the
    /// object only through the interfaces it implements. The ComSourceInterfaces string is a
    /// null-separated list ending in a double null, and here it names a single source interface.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("9BDCECC4-FAC7-4674-AC18-5252A6C4D2AD"), ComSourceInterfaces("MASSBALANCELib._ISolverEvents\0\0")]
    public class SolverClass : ISolver, Solver, _ISolverEvents_Event
    {
        /// <summary>
        /// These members implement ISolver, so each DispId and signature must stay identical to the
        /// matching ISolver declaration.
        /// </summary>
        [DispId(5)]
        public virtual extern void Calculate();
        [DispId(9)]
        public virtual extern void List();
        [DispId(15)]
        public virtual extern void RunProgress();
        [DispId(0x13)]
        public virtual extern void CalculatePhysicalProperty();
        [DispId(20)]
        public virtual extern void Balance();
        [DispId(0x15)]
        public virtual extern void UnitCharge();
        [DispId(0x16)]
        public virtual extern void Charge();
        [DispId(0x17)]
        public virtual extern void Pause();
        [DispId(0x18)]
        public virtual extern void UnPause();
        [DispId(0x19)]
        public virtual extern void CalculateDynamicE();
        [DispId(0x1a)]
        public virtual extern void InitialiseDynamicE();
        /// <summary>
        /// The unit number is passed by value as a plain int.
        /// </summary>
        [DispId(0x1b)]
        public virtual extern void CalculateDynamicOneAtATime(int unit);
        [DispId(0x1c)]
        public virtual extern void get_TimeStep(ref double timeStep);
        [DispId(0x1d)]
        public virtual extern void get_NumTags(ref int numReadOnly, ref int numReadWrite);
        [DispId(30)]
        public virtual extern void get_TagData(IntPtr ppTagData);
        [DispId(0x1f)]
        public virtual extern void get_TagValues(ref double pTagValues);
        [DispId(0x20)]
        public virtual extern void set_TagValue([In] int index, [In] double value);
        [DispId(0x21)]
        public virtual extern void get_ScriptValue(int uAddr, int strmID, ref double value);
        [DispId(0x22)]
        public virtual extern void set_ScriptValue(int uAddr, int strmID, double value);
        [DispId(0x23)]
        public virtual extern void get_StreamFlow([In] int uAddr, [In] int strmID, IntPtr ppStreamFlow);
        /// <summary>
        /// The stream data goes in as the address of the caller's first byte, while the unit
        /// address and stream id are plain ints.
        /// </summary>
        [DispId(0x24)]
        public virtual extern void set_StreamFlow([In] int uAddr, [In] int strmID, ref byte pStreamFlow);
        [DispId(0x25)]
        public virtual extern void get_Doubles(IntPtr ppDoubles);
        [DispId(0x26)]
        public virtual extern void set_Doubles([In] int size, [In] ref double pDoubles);
        /// <summary>
        /// The input stream is passed by byte address, and the three outputs are raw IntPtr
        /// arguments that are passed through without marshalling.
        /// </summary>
        [DispId(0x27)]
        public virtual extern void separate_Phases(int uAddr, ref byte pInputStream, IntPtr ppGasStream, IntPtr ppLiquidStream, IntPtr ppSolidStream);
        [DispId(40)]
        public virtual extern void calc_EnergyBalance(int uAddr);
        /// <summary>
        /// When the HRESULT signals success, the returned double is the COM method's result value.
        /// </summary>
        [DispId(0x29)]
        public virtual extern double calc_Expression(int uAddr, int streamNo, ref byte expression);
        [DispId(0x2a)]
        public virtual extern void get_StreamComponents(int uAddr, [In] IntPtr ppChars);
        [DispId(0x2b)]
        public virtual extern void get_ScriptUnitValue(int uAddr, int item, ref double value);
        [DispId(0x2c)]
        public virtual extern void set_ScriptUnitValue(int uAddr, int item, double value);
        /// <summary>
        /// Each event uses one of the delegate types that _ISolverEvents_SinkHelper stores, one per
        /// callback of _ISolverEvents.
        /// </summary>
        public virtual extern event _ISolverEvents_OnRunProgressEventEventHandler OnRunProgressEvent;
        public virtual extern event _ISolverEvents_OnRunCompleteEventEventHandler OnRunCompleteEvent;
        public virtual extern event _ISolverEvents_OnMessagesEventEventHandler OnMessagesEvent;
        public virtual extern event _ISolverEvents_OnResultsEventEventHandler OnResultsEvent;
        public virtual extern event _ISolverEvents_OnDynamicResultsEventEventHandler OnDynamicResultsEvent;
        public virtual extern event _ISolverEvents_OnRunScriptEventEventHandler OnRunScriptEvent;
    }
}
