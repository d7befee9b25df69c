using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>Marks a unit that takes part in a dynamic calculation.</summary>
    public interface IProcessUnitDynamic
    {
    }
}
