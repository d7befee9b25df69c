using System;
using System.Collections;
using System.ComponentModel;
using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// Edits the overall partition curves of a multi-deck screen.
    /// </summary>
    public class PartitionCurveOverallMultiDeckForm : PartitionCurveMultiDeckForm
    {
        public PartitionCurveOverallMultiDeckForm(object unit)
            : base(unit)
        {
            this.Text = "Overall Partition Curves";
        }
    }
}
