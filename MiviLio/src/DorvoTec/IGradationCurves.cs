using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a unit with gradation curves.</summary>
    public interface IGradationCurves
    {
    }
}
