using System;
using System.Collections;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// Sums the mass and volume flows of the streams into and out of a unit, for the equipment
    /// list and the design criteria.
    /// </summary>
    public class MassAndEnergyFlowsProcessUnit
    {
        private ProcessUnitHelperClass helper = new ProcessUnitHelperClass();

        /// <summary>The total mass flow of the streams feeding unit.</summary>
        public double MassToUnit(Element unit)
        {
            double mass = 0;
            foreach (ProcessStream s in helper.GetInputStreamsToUnit(unit))
            {
                mass += s.MBStream.StreamTotalMass;
            }
            return mass;
        }

        /// <summary>The total mass flow of the streams leaving unit.</summary>
        public double MassFromUnit(Element unit)
        {
            double mass = 0;
            foreach (ProcessStream s in helper.GetOutputStreamsFromUnit(unit))
            {
                mass += s.MBStream.StreamTotalMass;
            }
            return mass;
        }

        /// <summary>The total volume flow of the streams feeding unit.</summary>
        public double VolumeToUnit(Element unit)
        {
            double volume = 0;
            foreach (ProcessStream s in helper.GetInputStreamsToUnit(unit))
            {
                volume += s.MBStream.VolmetricFlow;
            }
            return volume;
        }

        /// <summary>
        /// The volume flow feeding unit times the unit's design factor (1 for a unit without
        /// one).
        /// </summary>
        public double VolumeDesignToUnit(Element unit)
        {
            double factor = 1.0;
            PropertyDescriptor designFactor = TypeDescriptor.GetProperties(unit)["DesignFactor"];
            if (designFactor != null && designFactor.PropertyType == typeof(double))
            {
                factor = (double)designFactor.GetValue(unit);
            }
            return VolumeToUnit(unit) * factor;
        }

        /// <summary>The unit of the stream volume flows.</summary>
        public string ProcessStreamVolumeUnits()
        {
            return "m3/h";
        }
    }
}
