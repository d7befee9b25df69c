using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a dynamic heap leach.</summary>
    public interface IHeapLeachDynamic
    {
    }
}
