using System;
using System.Collections;
using System.ComponentModel;
using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// Edits the breakage and selection functions of a mill, one row per component.
    /// </summary>
    public class MillingParametersForm : ListEditForm
    {
        public MillingParametersForm(object unit)
            : base(unit is IMill ? (IList)((IMill)unit).BreakageList.BreakageFunctions : new ArrayList(), "Milling Parameters")
        {
        }
    }
}
