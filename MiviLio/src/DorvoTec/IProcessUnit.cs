using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>
    /// A unit of the process flow diagram that the mass balance calculates.
    /// </summary>
    public interface IProcessUnit
    {
        int ProcessUnitID { get; }
    }
}
