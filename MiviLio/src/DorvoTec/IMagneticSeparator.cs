using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>A magnetic separator with a separation model.</summary>
    public interface IMagneticSeparator
    {
        eMagneticSeparationModel Model { get; }
    }
}
