using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a unit that reports extended (heat transfer) results.</summary>
    public interface IProcessUnitResultsExtended
    {
    }
}
