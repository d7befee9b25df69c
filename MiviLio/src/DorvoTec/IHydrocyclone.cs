using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a hydrocyclone.</summary>
    public interface IHydrocyclone
    {
    }
}
