using System;
using System.Collections;
using System.ComponentModel;
using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// Edits the phase separations of a separating unit; the header names the outlet the splits
    /// go to.
    /// </summary>
    public class PhaseSeparationForm : ListEditForm
    {
        public PhaseSeparationForm(object unit)
            : this(unit, "")
        {
        }

        public PhaseSeparationForm(object unit, string header)
            : base(unit is IPhaseSeparator && ((IPhaseSeparator)unit).PhaseSeparationsList != null ? ((IPhaseSeparator)unit).PhaseSeparationsList : new ArrayList(), typeof(PhaseSeparation),
                header == "" ? "Phase Separations" : "Phase Separations to " + header)
        {
        }

        public ArrayList PhaseSeparationsList
        {
            get { return (ArrayList)List; }
        }
    }
}
