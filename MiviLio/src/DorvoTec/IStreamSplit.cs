using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a stream split.</summary>
    public interface IStreamSplit
    {
    }
}
