/*
 * Declares the COM interface that managed code uses to drive a solver object. It covers run
 * control (Calculate, Balance, Charge, Pause and UnPause, dynamic stepping) and reads and writes
 * of tag, script, stream and unit values by integer address. Because the interface is ComImport,
 * no method here has a managed body, and each call is forwarded to the COM object behind the
 * reference.
 */
namespace MASSBALANCELib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// In a ComImport interface the declaration order fixes the vtable slot each method uses, so
    /// methods must not be reordered, inserted or removed. The Guid must match the one the COM
    /// object exposes, or casting to this interface fails.
    /// </summary>
    [ComImport, TypeLibType((short) 0x1040), Guid("21B49408-DCE7-40EC-A750-78C2A67E24C5"), ComConversionLoss]
    public interface ISolver
    {
        [DispId(5)]
        void Calculate();
        [DispId(9)]
        void List();
        [DispId(15)]
        void RunProgress();
        [DispId(0x13)]
        void CalculatePhysicalProperty();
        [DispId(20)]
        void Balance();
        [DispId(0x15)]
        void UnitCharge();
        [DispId(0x16)]
        void Charge();
        [DispId(0x17)]
        void Pause();
        [DispId(0x18)]
        void UnPause();
        [DispId(0x19)]
        void CalculateDynamicE();
        [DispId(0x1a)]
        void InitialiseDynamicE();
        [DispId(0x1b)]
        void CalculateDynamicOneAtATime(int unit);
        /// <summary>
        /// Getters hand back data through ref parameters instead of a return value; without
        /// PreserveSig, a failing HRESULT is raised as an exception.
        /// </summary>
        [DispId(0x1c)]
        void get_TimeStep(ref double timeStep);
        [DispId(0x1d)]
        void get_NumTags(ref int numReadOnly, ref int numReadWrite);
        [DispId(30)]
        void get_TagData(IntPtr ppTagData);
        /// <summary>
        /// A ref double marshals as a pointer to the caller's double, so passing the first element
        /// of an array gives the callee that element's address.
        /// </summary>
        [DispId(0x1f)]
        void get_TagValues(ref double pTagValues);
        [DispId(0x20)]
        void set_TagValue([In] int index, [In] double value);
        [DispId(0x21)]
        void get_ScriptValue(int uAddr, int strmID, ref double value);
        [DispId(0x22)]
        void set_ScriptValue(int uAddr, int strmID, double value);
        [DispId(0x23)]
        void get_StreamFlow([In] int uAddr, [In] int strmID, IntPtr ppStreamFlow);
        /// <summary>
        /// A ref byte likewise passes the address of the caller's byte, which is how a byte buffer
        /// is handed over.
        /// </summary>
        [DispId(0x24)]
        void set_StreamFlow([In] int uAddr, [In] int strmID, ref byte pStreamFlow);
        [DispId(0x25)]
        void get_Doubles(IntPtr ppDoubles);
        [DispId(0x26)]
        void set_Doubles([In] int size, [In] ref double pDoubles);
        [DispId(0x27)]
        void separate_Phases(int uAddr, ref byte pInputStream, IntPtr ppGasStream, IntPtr ppLiquidStream, IntPtr ppSolidStream);
        [DispId(40)]
        void calc_EnergyBalance(int uAddr);
        /// <summary>
        /// The only member of this interface that returns a value.
        /// </summary>
        [DispId(0x29)]
        double calc_Expression(int uAddr, int streamNo, ref byte expression);
        [DispId(0x2a)]
        void get_StreamComponents(int uAddr, [In] IntPtr ppChars);
        [DispId(0x2b)]
        void get_ScriptUnitValue(int uAddr, int item, ref double value);
        [DispId(0x2c)]
        void set_ScriptUnitValue(int uAddr, int item, double value);
    }
}
