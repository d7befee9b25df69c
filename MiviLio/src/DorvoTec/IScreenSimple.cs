using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a simple (single model) screen.</summary>
    public interface IScreenSimple
    {
    }
}
