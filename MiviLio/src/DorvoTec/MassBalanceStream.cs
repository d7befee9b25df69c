/*
 * Holds the mass balance of one stream: its list of Flow objects, its total masses, densities,
 * moisture, volume flow, temperature, pressure, overall size distribution with a flag, and its
 * material properties. The values are only stored; nothing here works out the totals from the
 * flows, so whoever sets them keeps them consistent. Serialize writes a version stamp, the flow
 * count and each Flow, then ten doubles in a fixed order, the distribution, the flag and the
 * material properties. Deserialize reads them back in exactly that order, so a new field must go
 * into both methods at the same position. Clone deep-copies the flows, the distribution and the
 * material properties.
 */
using System;
using System.Collections;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;

namespace DorvoTec
{
    /// <summary>
    /// The mass balance of a stream: its component flows and its totals, densities, moisture,
    /// volume flow, temperature and pressure.
    /// </summary>
    [Serializable()]
    public class MassBalanceStream : ICloneable, IInlineSerialization
    {
        /// <summary>
        /// Serialize and Clone cast every item to Flow, so an item of another type throws
        /// InvalidCastException; in Clone a null item throws NullReferenceException.
        /// </summary>
        private ArrayList flowList = new ArrayList();
        private double streamTotalMass;
        private double streamTotalMassSolid;
        private double streamTotalMassLiquid;
        private double densitySolid;
        private double densityLiquid;
        private double density;
        private double moisture;
        private double volmetricFlow;
        private double temperature;
        private double pressure;
        /// <summary>
        /// Created up front so a new stream always has a distribution to serialize and clone, even
        /// when PSDOverallCheck is false.
        /// </summary>
        private Distribution psdOverall = new Distribution();
        /// <summary>
        /// Stored and serialized separately from the distribution, so the distribution object
        /// exists whether the flag is true or false.
        /// </summary>
        private bool psdOverallCheck;
        /// <summary>
        /// Created up front because Clone calls its Clone without a null check.
        /// </summary>
        private MaterialProperties materialProperties = new MaterialProperties();
        private bool deserializing;

        public MassBalanceStream()
        {
        }

        /// <summary>
        /// Reads nothing from archive; the fields keep their defaults until Deserialize fills them.
        /// </summary>
        protected MassBalanceStream(StructuredDeserializationArchive archive)
        {
        }

        public ArrayList FlowList
        {
            get { return flowList; }
            set { flowList = value; }
        }

        public double StreamTotalMass
        {
            get { return streamTotalMass; }
            set { streamTotalMass = value; }
        }

        public double StreamTotalMassSolid
        {
            get { return streamTotalMassSolid; }
            set { streamTotalMassSolid = value; }
        }

        public double StreamTotalMassLiquid
        {
            get { return streamTotalMassLiquid; }
            set { streamTotalMassLiquid = value; }
        }

        public double DensitySolid
        {
            get { return densitySolid; }
            set { densitySolid = value; }
        }

        public double DensityLiquid
        {
            get { return densityLiquid; }
            set { densityLiquid = value; }
        }

        public double Density
        {
            get { return density; }
            set { density = value; }
        }

        public double Moisture
        {
            get { return moisture; }
            set { moisture = value; }
        }

        /// <summary>
        /// The volume flow, m3/h.
        /// </summary>
        public double VolmetricFlow
        {
            get { return volmetricFlow; }
            set { volmetricFlow = value; }
        }

        public double Temperature
        {
            get { return temperature; }
            set { temperature = value; }
        }

        public double Pressure
        {
            get { return pressure; }
            set { pressure = value; }
        }

        /// <summary>
        /// The particle size distribution of the stream's solids.
        /// </summary>
        public Distribution PSDOverall
        {
            get { return psdOverall; }
            set { psdOverall = value; }
        }

        /// <summary>
        /// True when the stream carries a particle size distribution.
        /// </summary>
        public bool PSDOverallCheck
        {
            get { return psdOverallCheck; }
            set { psdOverallCheck = value; }
        }

        public MaterialProperties MaterialProperties
        {
            get { return materialProperties; }
            set { materialProperties = value; }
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
            // The count goes first so Deserialize knows how many Flow objects to read before the
            // doubles start.
            archive.Write(flowList.Count);
            foreach (Flow f in flowList)
            {
                archive.WriteObject(f);
            }
            // These ten doubles must be read back in this same order. Swapping two writes, for
            // example, would silently load the solid mass into the total mass.
            archive.Write(streamTotalMass);
            archive.Write(streamTotalMassSolid);
            archive.Write(streamTotalMassLiquid);
            archive.Write(densitySolid);
            archive.Write(densityLiquid);
            archive.Write(density);
            archive.Write(moisture);
            archive.Write(volmetricFlow);
            archive.Write(temperature);
            archive.Write(pressure);
            archive.WriteObject(psdOverall);
            // The flag sits between the two objects, so Deserialize reads it after the
            // distribution and before the material properties.
            archive.Write(psdOverallCheck);
            archive.WriteObject(materialProperties);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            // Starts a new list so any flows from before the read are dropped rather than added
            // to.
            flowList = new ArrayList();
            int count = archive.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                // `as Flow` adds null when the archive holds another object type, and Clone later
                // throws on that entry.
                flowList.Add(archive.ReadObject() as Flow);
            }
            streamTotalMass = archive.ReadDouble();
            streamTotalMassSolid = archive.ReadDouble();
            streamTotalMassLiquid = archive.ReadDouble();
            densitySolid = archive.ReadDouble();
            densityLiquid = archive.ReadDouble();
            density = archive.ReadDouble();
            moisture = archive.ReadDouble();
            volmetricFlow = archive.ReadDouble();
            temperature = archive.ReadDouble();
            pressure = archive.ReadDouble();
            // `as` leaves these fields null for an object of the wrong type; Clone then throws on
            // the null distribution or material properties.
            psdOverall = archive.ReadObject() as Distribution;
            psdOverallCheck = archive.ReadBoolean();
            materialProperties = archive.ReadObject() as MaterialProperties;
        }

        public object Clone()
        {
            // MemberwiseClone copies all the doubles and bools, and the three reference fields are
            // replaced below so the copy shares none of them.
            MassBalanceStream m = MemberwiseClone() as MassBalanceStream;
            m.flowList = new ArrayList();
            foreach (Flow f in flowList)
            {
                // Each flow is cloned with its own Clone, so changing a flow in the copy does not
                // touch the original stream.
                m.flowList.Add(f.Clone());
            }
            // Cloned without a null check, so a null distribution or null material properties make
            // Clone throw.
            m.psdOverall = psdOverall.Clone() as Distribution;
            m.materialProperties = materialProperties.Clone() as MaterialProperties;
            return m;
        }
    }
}
