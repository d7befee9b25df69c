/*
 * Collects the process streams plugged into a unit and tells feeds from products by which end of
 * the stream is attached there: an End plug means the stream arrives at the unit, a Start plug
 * means it leaves.
 */
using System;
using System.Collections;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// Finds the process streams that end at (feed) or start from a unit.
    /// </summary>
    public class ProcessUnitHelperClass
    {
        public SimpleElementCollection GetInputStreamsToUnit(Element unit)
        {
            return GetStreams(unit, PlugPointType.End);
        }

        public SimpleElementCollection GetOutputStreamsFromUnit(Element unit)
        {
            return GetStreams(unit, PlugPointType.Start);
        }

        private static SimpleElementCollection GetStreams(Element unit, PlugPointType plugType)
        {
            SimpleElementCollection result = new SimpleElementCollection();
            foreach (ConnectionPoint connectionPoint in unit.ConnectionPoints)
            {
                if (connectionPoint.ConnectionsCount == 0)
                {
                    continue;
                }
                foreach (PlugPoint plugPoint in connectionPoint.Connections)
                {
                    // Only ProcessStream owners count, and Contains keeps each stream once, so a
                    // stream whose End plug is attached at two of the unit's points is returned
                    // once; a unit with no connections gives an empty collection.
                    if (plugPoint.Owner is ProcessStream && plugPoint.Type == plugType && !result.Contains(plugPoint.Owner))
                    {
                        result.Add(plugPoint.Owner);
                    }
                }
            }
            return result;
        }
    }
}
