using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a unit that reports profiles along its length.</summary>
    public interface IProfileResults
    {
    }
}
