/*
 * Names four valve directions as Int16 codes 1 to 4, so a default zero matches none.
 */
using System;

namespace CycadProcessPIDLibrary
{
    public enum eTwoWayValveDirection : Int16
    {
        Right = 1,
        Up = 2,
        Left = 3,
        Down = 4,
    }
}
