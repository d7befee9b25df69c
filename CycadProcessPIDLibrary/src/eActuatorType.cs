/*
 * Names actuator kinds as Int16 codes 1 to 4, so a default zero matches no member.
 */
using System;

namespace CycadProcessPIDLibrary
{
    public enum eActuatorType : Int16
    {
        None = 1,
        Digital = 2,
        Analogue = 3,
        Pneumatic = 4
    }
}
