using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a stream join.</summary>
    public interface IStreamJoin
    {
    }
}
