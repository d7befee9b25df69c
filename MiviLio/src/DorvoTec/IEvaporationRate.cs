using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a unit with an evaporation rate.</summary>
    public interface IEvaporationRate
    {
    }
}
