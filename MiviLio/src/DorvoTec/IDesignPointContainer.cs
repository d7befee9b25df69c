using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a unit that carries design points.</summary>
    public interface IDesignPointContainer
    {
    }
}
