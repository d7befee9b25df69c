using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// Where a stream's particle size distribution comes from (one below eFeedPSDDefinition).
    /// </summary>
    public enum ePSDOrigin : short
    {
        Equation = 0,
        UserData = 1,
        DataBase = 2
    }
}
