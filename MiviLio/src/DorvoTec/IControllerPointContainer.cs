using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a unit that carries controller points.</summary>
    public interface IControllerPointContainer
    {
    }
}
