using System;
using System.Collections;
using System.ComponentModel;
using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// Edits the overall partition curve of a screen or classifier (the whole unit where it has
    /// none).
    /// </summary>
    public class PartitionCurveForm : ObjectEditForm
    {
        public PartitionCurveForm(object unit)
            : base(UnitProperty.Get(unit, "PartitionOverall") != null ? UnitProperty.Get(unit, "PartitionOverall") : unit, "Partition Curve")
        {
        }
    }
}
