using System;
using System.Collections;
using System.ComponentModel;
using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// Edits the Karra partition curves of a multi-deck screen.
    /// </summary>
    public class PartitionCurveKarraMultiDeckForm : PartitionCurveMultiDeckForm
    {
        public PartitionCurveKarraMultiDeckForm(object unit)
            : base(unit)
        {
            this.Text = "Karra Partition Curves";
        }
    }
}
