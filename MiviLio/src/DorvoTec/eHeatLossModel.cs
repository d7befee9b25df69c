using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// How the heat loss of a unit is given.
    /// </summary>
    public enum eHeatLossModel
    {
        Absolute,
        Percentage,
        HeatTransferCoefficient
    }
}
