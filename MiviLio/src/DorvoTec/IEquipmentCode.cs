using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a unit with an equipment code.</summary>
    public interface IEquipmentCode
    {
    }
}
