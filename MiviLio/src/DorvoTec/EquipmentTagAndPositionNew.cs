/*
 * Holds the text of an equipment tag and its drawing settings. The defaults are bottom centre, no
 * border, 2 mm spacing, 0.3 mm line weight, and shown. Serialize writes eight items after a
 * version mark: the tag, the two enums as integers, each measurement as its value followed by its
 * unit type as an integer, and the display flag. Deserialize reads them back in that order and
 * builds a new MeasurementUnit from each value and unit pair. Parent, FromConvert and
 * Deserializing take no part in saving.
 */
using System;
using System.ComponentModel;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;
using ValleDex;

namespace DorvoTec
{
    /// <summary>
    /// The equipment tag of a process unit and how it is drawn: where beside the symbol, inside
    /// which border, how far away, with which border line weight, and whether it is shown at all.
    /// This is the live form; ValleDex.EquipmentTagAndPosition is kept for reading old files.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(EquipmentTagConverter))]
    public class EquipmentTagAndPositionNew : ICloneable, IInlineSerialization
    {
        private string equipmentTag = "";
        private eEquipmentTagPosition position = eEquipmentTagPosition.BottomCenter;
        private eEquipmentTagBorder borderShape = eEquipmentTagBorder.None;
        /// <summary>
        /// Defaults to 2 mm. Serialize splits it into its number and unit type, for example 2.0 and
        /// the integer of Millimeter, and Deserialize joins the two again.
        /// </summary>
        private MeasurementUnit tagSpacing = new MeasurementUnit(2.0, MeasurementUnitType.Millimeter);
        private MeasurementUnit borderLineWeight = new MeasurementUnit(0.3, MeasurementUnitType.Millimeter);
        private bool displayTag = true;
        /// <summary>
        /// NonSerialized keeps the owner reference out of runtime serialization, and Serialize does
        /// not write it either.
        /// </summary>
        [NonSerialized()]
        private object parent;
        private bool fromConvert;
        private bool deserializing;

        public EquipmentTagAndPositionNew()
        {
        }

        protected EquipmentTagAndPositionNew(StructuredDeserializationArchive archive)
        {
        }

        [Description("The equipment number or tag.")]
        public string EquipmentTag
        {
            get { return equipmentTag; }
            set { equipmentTag = value; }
        }

        [Description("Where the tag is drawn beside the symbol.")]
        public eEquipmentTagPosition Position
        {
            get { return position; }
            set { position = value; }
        }

        [Description("The border drawn round the tag.")]
        public eEquipmentTagBorder BorderShape
        {
            get { return borderShape; }
            set { borderShape = value; }
        }

        [Description("The space between the symbol and the tag.")]
        public MeasurementUnit TagSpacing
        {
            get { return tagSpacing; }
            set { tagSpacing = value; }
        }

        [Description("The line weight of the tag border.")]
        public MeasurementUnit LineWeight
        {
            get { return borderLineWeight; }
            set { borderLineWeight = value; }
        }

        [Description("Choose whether to display the tag on the flowsheet.")]
        public bool DisplayTag
        {
            get { return displayTag; }
            set { displayTag = value; }
        }

        [Browsable(false)]
        public object Parent
        {
            get { return parent; }
            set { parent = value; }
        }

        [Browsable(false)]
        public bool FromConvert
        {
            get { return fromConvert; }
            set { fromConvert = value; }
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
            // A null tag is written as empty text, so it reads back as "" rather than null.
            archive.Write(equipmentTag == null ? "" : equipmentTag);
            // Both enums are stored as integers, so the order of their members fixes what a stored
            // number means.
            archive.Write((int)position);
            archive.Write((int)borderShape);
            // The value goes before its unit type for both measurements, and Deserialize must read
            // the double before the integer to stay in step.
            archive.Write(tagSpacing.Value);
            archive.Write((int)tagSpacing.UnitType);
            archive.Write(borderLineWeight.Value);
            archive.Write((int)borderLineWeight.UnitType);
            archive.Write(displayTag);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            equipmentTag = archive.ReadString();
            position = (eEquipmentTagPosition)archive.ReadInt32();
            borderShape = (eEquipmentTagBorder)archive.ReadInt32();
            // The double is read into a local first, so it is taken from the archive before the
            // unit type, in the order Serialize wrote them.
            double spacing = archive.ReadDouble();
            tagSpacing = new MeasurementUnit(spacing, (MeasurementUnitType)archive.ReadInt32());
            double weight = archive.ReadDouble();
            borderLineWeight = new MeasurementUnit(weight, (MeasurementUnitType)archive.ReadInt32());
            displayTag = archive.ReadBoolean();
        }

        public object Clone()
        {
            // Every field is copied as it stands by MemberwiseClone, including the Parent
            // reference.
            return MemberwiseClone();
        }
    }
}
