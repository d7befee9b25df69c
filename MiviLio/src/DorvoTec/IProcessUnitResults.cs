using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a unit that reports calculated results.</summary>
    public interface IProcessUnitResults
    {
    }
}
