using System;

namespace DorneNor
{
    /// <summary>
    /// The licence types GlobalParameters assigns; a development licence combines several.
    /// </summary>
    [Flags]
    public enum eLicenceTypes
    {
        Unregistered = 0,
        RALLETEC = 1,
        JALTELIN = 2,
        DorneNor = 4,
        Viewer = 8
    }
}
