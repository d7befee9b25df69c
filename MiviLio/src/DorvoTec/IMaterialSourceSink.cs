using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a material source or sink.</summary>
    public interface IMaterialSourceSink
    {
    }
}
