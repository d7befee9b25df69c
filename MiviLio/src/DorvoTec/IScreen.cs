using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>A screen with a screen model.</summary>
    public interface IScreen
    {
        eScreenModel Model { get; }
    }
}
