using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>A flotation cell with a flotation model.</summary>
    public interface IFlotationCell
    {
        eFlotationModel Model { get; }
    }
}
