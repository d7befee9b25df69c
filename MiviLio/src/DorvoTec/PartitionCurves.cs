/*
 * Groups one overall partition curve with a list of per-component curves and saves them as one
 * block: the overall curve as a nested object, then the list length, then each list item. Clone
 * calls Clone on the overall curve and on each list item instead of passing the original
 * references to the copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// The overall partition curve of a separator and the curves of individual components.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class PartitionCurves : ICloneable, IInlineSerialization
    {
        private PartitionCurve partitionOverallCurve = new PartitionCurve();
        /// <summary>
        /// Untyped list: Clone needs every item to implement ICloneable, otherwise the as cast
        /// gives null and the Clone call throws NullReferenceException.
        /// </summary>
        private ArrayList partitionIndividualCurves = new ArrayList();
        private bool deserializing;

        public PartitionCurves()
        {
        }

        protected PartitionCurves(StructuredDeserializationArchive archive)
        {
        }

        public PartitionCurve PartitionOverallCurve
        {
            get { return partitionOverallCurve; }
            set { partitionOverallCurve = value; }
        }

        public ArrayList PartitionIndividualCurves
        {
            get { return partitionIndividualCurves; }
            set { partitionIndividualCurves = value; }
        }

        [Browsable(false)]
        public bool Deserializing
        {
            get { return deserializing; }
            set { deserializing = value; }
        }

        public void Serialize(StructuredSerializationArchive archive)
        {
            archive.WriteVersion(1, 0, 0, 0);
            archive.WriteObject(partitionOverallCurve);
            // The count comes before the items so Deserialize knows how many objects to read; with
            // two curves the block is the overall curve, 2, then the two curve objects.
            archive.Write(partitionIndividualCurves.Count);
            for (int i = 0; i < partitionIndividualCurves.Count; i++)
            {
                archive.WriteObject(partitionIndividualCurves[i]);
            }
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            // If the stored object is not a PartitionCurve, the as cast leaves the overall curve
            // null.
            partitionOverallCurve = archive.ReadObject() as PartitionCurve;
            // A new list replaces the old one, so curves held before Deserialize are dropped, not
            // merged.
            partitionIndividualCurves = new ArrayList();
            int countPartitionIndividualCurves = archive.ReadInt32();
            for (int i = 0; i < countPartitionIndividualCurves; i++)
            {
                partitionIndividualCurves.Add(archive.ReadObject());
            }
        }

        public object Clone()
        {
            // MemberwiseClone carries over the deserializing flag; both curve fields are then
            // replaced so the copy does not hold the original's curve objects.
            PartitionCurves c = MemberwiseClone() as PartitionCurves;
            c.partitionOverallCurve = partitionOverallCurve == null ? null : partitionOverallCurve.Clone() as PartitionCurve;
            c.partitionIndividualCurves = new ArrayList();
            for (int i = 0; i < partitionIndividualCurves.Count; i++)
            {
                c.partitionIndividualCurves.Add((partitionIndividualCurves[i] as ICloneable).Clone());
            }
            return c;
        }

        public override string ToString()
        {
            return "Partition Curves";
        }
    }
}
