using System;
using System.Collections;
using System.ComponentModel;
using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// Edits the separations (split of each component to the first outlet) of a separating unit.
    /// </summary>
    public class SeparationsForm : ListEditForm
    {
        public SeparationsForm(object unit)
            : base(unit is ISeparator && ((ISeparator)unit).SeparationsList != null ? ((ISeparator)unit).SeparationsList : new ArrayList(), typeof(Separation), "Separations")
        {
        }

        public ArrayList SeparationsList
        {
            get { return (ArrayList)List; }
        }
    }
}
