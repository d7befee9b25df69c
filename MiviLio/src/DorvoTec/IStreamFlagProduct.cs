using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a product stream flag.</summary>
    public interface IStreamFlagProduct
    {
    }
}
