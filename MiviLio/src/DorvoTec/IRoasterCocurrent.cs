using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a co-current roaster.</summary>
    public interface IRoasterCocurrent
    {
    }
}
