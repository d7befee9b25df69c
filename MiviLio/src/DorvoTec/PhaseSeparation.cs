using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// The split of one phase (solids, liquid, gas) to the first outlet of a separator.
    /// </summary>
    [Serializable()]
    public class PhaseSeparation : Separation
    {
        public PhaseSeparation()
        {
        }

        public PhaseSeparation(string chemicalFormulaName, string state, string component, string expression, string expression2)
            : base(chemicalFormulaName, state, component, expression, expression2)
        {
        }

        protected PhaseSeparation(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }
    }
}
