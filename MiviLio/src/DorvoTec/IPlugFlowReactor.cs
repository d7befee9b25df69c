using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a plug flow reactor.</summary>
    public interface IPlugFlowReactor
    {
    }
}
