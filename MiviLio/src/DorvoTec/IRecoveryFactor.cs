using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a unit with recovery factors.</summary>
    public interface IRecoveryFactor
    {
    }
}
