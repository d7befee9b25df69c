/*
 * Int16-backed enums for circuit type and five material hardness levels, numbered from one.
 */
using System;

using IxdaLio.DrariRix;
using IxdaLio.Serialization;
using System.Xml.Serialization;

using DorvoTec;

namespace ZenleTor
{
    public enum eFSLCircuitType : System.Int16 { Crushing = 1, Milling = 2 }
    public enum eMaterialHardness : System.Int16 { Soft = 1, Medium = 2, MediumHard = 3, Hard = 4, VeryHard = 5 }
}
