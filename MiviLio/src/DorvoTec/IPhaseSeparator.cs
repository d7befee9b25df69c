using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>A unit that separates the feed by phase.</summary>
    public interface IPhaseSeparator
    {
        ArrayList PhaseSeparationsList { get; set; }
    }
}
