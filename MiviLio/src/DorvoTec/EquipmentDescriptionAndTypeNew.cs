/*
 * Keeps a unit's description, type, tag flag and model text together for the property grid and for
 * saving. Serialize writes the three fields of this class, then flattens the nested EquipmentModel
 * into its two strings. Deserialize reads them in the same order and rebuilds a fresh
 * EquipmentModel from the last two. Parent, FromConvert and Deserializing are neither written nor
 * read by these methods. Clone gives the copy its own EquipmentModel but keeps the same Parent
 * reference.
 */
using System;
using System.ComponentModel;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;
using ValleDex;

namespace DorvoTec
{
    /// <summary>
    /// The description, type and model of a process unit, and whether the description is drawn
    /// with the tag. This is the live form; ValleDex.EquipmentDescriptionAndType is kept for
    /// reading old files.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(EquipmentDescriptionConverter))]
    public class EquipmentDescriptionAndTypeNew : ICloneable, IInlineSerialization
    {
        private string equipmentDescription = "";
        private string equipmentType = "";
        private bool addDescriptionToTag = false;
        private EquipmentModel model = new EquipmentModel();
        /// <summary>
        /// NonSerialized keeps the owner reference out of runtime serialization, and Serialize does
        /// not write it either.
        /// </summary>
        [NonSerialized()]
        private object parent;
        private bool fromConvert;
        private bool deserializing;

        public EquipmentDescriptionAndTypeNew()
        {
        }

        protected EquipmentDescriptionAndTypeNew(StructuredDeserializationArchive archive)
        {
        }

        [Editor(typeof(System.ComponentModel.Design.MultilineStringEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string EquipmentDescription
        {
            get { return equipmentDescription; }
            set { equipmentDescription = value; }
        }

        public string EquipmentType
        {
            get { return equipmentType; }
            set { equipmentType = value; }
        }

        public bool AddDescriptionToTag
        {
            get { return addDescriptionToTag; }
            set { addDescriptionToTag = value; }
        }

        [TypeConverter(typeof(ExpandableObjectConverter))]
        public EquipmentModel Model
        {
            get { return model; }
            set { model = value; }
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
            // A null string is written as empty, so a description that was null reads back as ""
            // rather than null.
            archive.Write(equipmentDescription == null ? "" : equipmentDescription);
            archive.Write(equipmentType == null ? "" : equipmentType);
            archive.Write(addDescriptionToTag);
            // Only the two strings of the model are written, not the object itself, which is why
            // Deserialize has to create a new EquipmentModel before filling it.
            archive.Write(model.Model == null ? "" : model.Model);
            archive.Write(model.ModelType == null ? "" : model.ModelType);
        }

        public void Deserialize(StructuredDeserializationArchive archive)
        {
            archive.ReadVersion(1, 0, 0, 0);
            equipmentDescription = archive.ReadString();
            equipmentType = archive.ReadString();
            addDescriptionToTag = archive.ReadBoolean();
            model = new EquipmentModel();
            model.Model = archive.ReadString();
            model.ModelType = archive.ReadString();
        }

        public object Clone()
        {
            // The model is cloned so that edits to the copy's model text do not reach the
            // original; Parent and the other fields are copied as they stand.
            EquipmentDescriptionAndTypeNew d = MemberwiseClone() as EquipmentDescriptionAndTypeNew;
            d.model = model.Clone() as EquipmentModel;
            return d;
        }
    }
}
