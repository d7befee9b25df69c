/*
 * A volume value in "m3" that adds a liquid volume string to the base's value and unit. Serialize
 * and Deserialize handle that extra string after the base's own data.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using IxdaLio.Serialization;

namespace DorvoTec
{
    [Serializable()]
    public class VolumeAndUnit : ValueAndUnitBase
    {
        public VolumeAndUnit()
            : base("0.0", "m3")
        {
        }

        protected VolumeAndUnit(StructuredDeserializationArchive archive)
            : base("0.0", "m3")
        {
        }

        [Description("The value.")]
        public string Volume
        {
            get { return value; }
            set { this.value = value; }
        }

        private string volumeLiquid = "0.0";

        /// <summary>
        /// The liquid part of the volume (the working volume).
        /// </summary>
        [Description("The liquid volume.")]
        public string VolumeLiquid
        {
            get { return volumeLiquid; }
            set { volumeLiquid = value; }
        }

        public override void Serialize(StructuredSerializationArchive archive)
        {
            base.Serialize(archive);
            // A null liquid volume is written as an empty string, so after a round trip it comes
            // back as "" rather than null.
            archive.Write(volumeLiquid == null ? "" : volumeLiquid);
        }

        public override void Deserialize(StructuredDeserializationArchive archive)
        {
            base.Deserialize(archive);
            // This read must stay after base.Deserialize and mirror the write order in Serialize,
            // because the extra string follows the base's data in the archive.
            volumeLiquid = archive.ReadString();
        }
    }
}
