using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a mixer settler.</summary>
    public interface IMixerSettler
    {
    }
}
