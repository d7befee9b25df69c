using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a crusher.</summary>
    public interface ICrusher
    {
    }
}
