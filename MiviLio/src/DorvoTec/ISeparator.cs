using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>A unit that separates the feed by a list of separations.</summary>
    public interface ISeparator
    {
        ArrayList SeparationsList { get; set; }
    }
}
