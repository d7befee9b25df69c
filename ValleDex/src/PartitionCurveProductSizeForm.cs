using System;
using System.Collections;
using System.ComponentModel;
using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// Edits the partition curve given by target product size and passing.
    /// </summary>
    public class PartitionCurveProductSizeForm : PartitionCurveForm
    {
        public PartitionCurveProductSizeForm(object unit)
            : base(unit)
        {
            this.Text = "Partition Curve (Product Size)";
        }
    }
}
