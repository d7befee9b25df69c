using System;
using System.Collections;
using System.ComponentModel;
using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// Edits the concentrate grade of a flotation cell or concentrator.
    /// </summary>
    public class ConcentrateGradeForm : ObjectEditForm
    {
        public ConcentrateGradeForm(object unit)
            : base(UnitProperty.Get(unit, "FlotationRatesList") != null ? UnitProperty.Get(unit, "FlotationRatesList") : unit, "Concentrate Grade")
        {
        }
    }
}
