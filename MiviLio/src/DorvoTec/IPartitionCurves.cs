using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a unit with partition curves.</summary>
    public interface IPartitionCurves
    {
    }
}
