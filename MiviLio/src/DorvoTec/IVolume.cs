using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a unit with a volume.</summary>
    public interface IVolume
    {
    }
}
