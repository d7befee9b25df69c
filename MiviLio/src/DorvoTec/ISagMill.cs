using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a SAG mill.</summary>
    public interface ISagMill
    {
    }
}
