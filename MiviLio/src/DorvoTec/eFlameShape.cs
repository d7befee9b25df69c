using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// The shape of a burner flame.
    /// </summary>
    public enum eFlameShape
    {
        Cylindrical,
        Conical
    }
}
