using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a feed stream flag.</summary>
    public interface IStreamFlagFeed
    {
    }
}
