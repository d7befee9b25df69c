using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a unit that carries data points.</summary>
    public interface IDataPointContainer
    {
    }
}
