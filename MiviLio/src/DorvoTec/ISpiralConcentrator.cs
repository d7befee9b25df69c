using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>A spiral concentrator with a model.</summary>
    public interface ISpiralConcentrator
    {
        eSpiralConcentratorModel Model { get; }
    }
}
