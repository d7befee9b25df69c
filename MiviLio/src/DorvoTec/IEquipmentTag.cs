using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks an element that draws an equipment tag.</summary>
    public interface IEquipmentTag
    {
    }
}
