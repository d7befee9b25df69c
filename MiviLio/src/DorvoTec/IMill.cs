using System;
using System.Collections;
using System.Xml;

namespace DorvoTec
{
    /// <summary>A mill with breakage and selection functions.</summary>
    public interface IMill
    {
        BreakageAndSelectionList BreakageList { get; }

        eMillingModel MillingModel { get; }
    }
}
