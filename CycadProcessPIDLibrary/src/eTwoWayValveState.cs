/*
 * Names open and closed valve states as Int16 codes 1 and 2, so a default zero matches neither.
 */
using System;

namespace CycadProcessPIDLibrary
{
    public enum eTwoWayValveState : Int16
    {
        Open = 1,
        Closed = 2,
    }


}
