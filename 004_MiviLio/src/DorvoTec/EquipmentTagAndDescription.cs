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
        private MeasurementUnit tagSpacing = new MeasurementUnit(2.0, MeasurementUnitType.Millimeter);
        private MeasurementUnit borderLineWeight = new MeasurementUnit(0.3, MeasurementUnitType.Millimeter);
        private bool displayTag = true;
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
            archive.Write(equipmentTag == null ? "" : equipmentTag);
            archive.Write((int)position);
            archive.Write((int)borderShape);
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
            double spacing = archive.ReadDouble();
            tagSpacing = new MeasurementUnit(spacing, (MeasurementUnitType)archive.ReadInt32());
            double weight = archive.ReadDouble();
            borderLineWeight = new MeasurementUnit(weight, (MeasurementUnitType)archive.ReadInt32());
            displayTag = archive.ReadBoolean();
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// The model text of a piece of equipment (size, rating), written by the sizing forms.
    /// </summary>
    [Serializable()]
    public class EquipmentModel : ICloneable
    {
        private string model = "";
        private string modelType = "";

        public string Model
        {
            get { return model; }
            set { model = value; }
        }

        /// <summary>
        /// The type of the model; the description adds it after the model when the two differ.
        /// </summary>
        public string ModelType
        {
            get { return modelType; }
            set { modelType = value; }
        }

        public object Clone()
        {
            return MemberwiseClone();
        }

        public override string ToString()
        {
            return model;
        }
    }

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
            archive.Write(equipmentDescription == null ? "" : equipmentDescription);
            archive.Write(equipmentType == null ? "" : equipmentType);
            archive.Write(addDescriptionToTag);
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
            EquipmentDescriptionAndTypeNew d = MemberwiseClone() as EquipmentDescriptionAndTypeNew;
            d.model = model.Clone() as EquipmentModel;
            return d;
        }
    }

    /// <summary>
    /// Shows the tag itself as the collapsed text of the tag entry in the property grid.
    /// </summary>
    public class EquipmentTagConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is EquipmentTagAndPositionNew)
            {
                return (value as EquipmentTagAndPositionNew).EquipmentTag;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// Shows the description as the collapsed text of the description entry in the property grid.
    /// </summary>
    public class EquipmentDescriptionConverter : ExpandableObjectConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is EquipmentDescriptionAndTypeNew)
            {
                return (value as EquipmentDescriptionAndTypeNew).EquipmentDescription;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
