using System;
using System.Collections;
using System.ComponentModel;
using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// Edits the partition curves of a multi-deck screen (the screen's decks).
    /// </summary>
    public class PartitionCurveMultiDeckForm : ObjectEditForm
    {
        public PartitionCurveMultiDeckForm(object unit)
            : base(unit, "Partition Curves")
        {
        }
    }
}
