using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a stream splitter (one outlet point feeds several streams).</summary>
    public interface IStreamSplitter
    {
    }
}
