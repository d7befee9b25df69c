using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks an electrowinning cell.</summary>
    public interface IElectrowinning
    {
    }
}
