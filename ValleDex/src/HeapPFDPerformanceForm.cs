using System;
using System.Collections;
using System.ComponentModel;
using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// Shows the performance results of a dynamic heap leach.
    /// </summary>
    public class HeapPFDPerformanceForm : ObjectEditForm
    {
        public HeapPFDPerformanceForm(IHeapLeachDynamic heap)
            : base(heap, "Heap Performance")
        {
        }
    }
}
