/*
 * Holds the tag text for a piece of equipment and how it is drawn: position, border shape,
 * spacing, border line weight and whether it is shown at all. Serialize always writes version
 * 2.0.0.5. Deserialize compares the version it reads with built versions to decide which later
 * fields the archive holds. Fields that an older archive lacks keep the values set by the field
 * initializers, which also run for the deserialization constructor. Clone gives a memberwise copy.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;


namespace ValleDex
	{
[TypeConverter(typeof(DorvoTec.EquipmentTagConverter))]
public class EquipmentTagAndPosition : ICloneable, IInlineSerialization
	{
		private string equipmentTag = "";
		private eEquipmentTagPosition position = eEquipmentTagPosition.BottomCenter;
		private eEquipmentTagBorder borderShape = eEquipmentTagBorder.Rectangle;
		private IxdaLio.DrariRix.Measurement.MeasurementUnit tagSpacing = new
			IxdaLio.DrariRix.Measurement.MeasurementUnit(0.2,IxdaLio.DrariRix.Measurement.MeasurementUnitType.Centimeter);
		private IxdaLio.DrariRix.Measurement.MeasurementUnit borderLineWeight = new
			IxdaLio.DrariRix.Measurement.MeasurementUnit(0.3, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Millimeter);
		private System.Guid objectId;
		private bool deserializing;
		private bool displayTag = false;
		public EquipmentTagAndPosition()
			{
			objectId = System.Guid.NewGuid();
			}

		[Browsable(false)]
		public System.Guid ObjectId
			{
			get { return this.objectId; }
			}

		[Editor(typeof(IxdaLio.DrariRix.Design.MultilineTextEditor), typeof(System.Drawing.Design.UITypeEditor)),]
		public string EquipmentTag
			{
			get { return equipmentTag; }
			set { equipmentTag = value;}
			}
		public eEquipmentTagPosition Position
			{
			get { return position; }
			set { position = value; }
			}
		public eEquipmentTagBorder BorderShape
			{
			get { return borderShape; }
			set { borderShape = value; }
			}
		
		public IxdaLio.DrariRix.Measurement.MeasurementUnit TagSpacing
			{
			get { return tagSpacing; }
			set { tagSpacing = value; }
			}
		public IxdaLio.DrariRix.Measurement.MeasurementUnit LineWeight
			{
			get { return borderLineWeight; }
			set { borderLineWeight = value; }
			}
		[Description("Choose whether to display th etag on the flowsheet.")]
		public bool DisplayTag
			{
			get { return this.displayTag; }
			set
				{
				this.displayTag = value;
				}
			}

		// deserialization construstor for StructureSerialization
		protected EquipmentTagAndPosition(StructuredDeserializationArchive archive)
			{
			}

		public void Serialize(StructuredSerializationArchive archive)
			{
			// Deserialize reads the fields in this order. Enums are stored by their int value and
			// cast back on load.
			archive.WriteVersion(2, 0, 0, 5);
			archive.Write(equipmentTag);
			archive.Write((int)position);
			archive.Write((int)borderShape);
			archive.Write(tagSpacing.Value);
			// Spacing is stored as a number plus its unit, so it reloads in the unit it had when
			// saved.
			archive.Write((int)tagSpacing.UnitType);
			// Only the line weight in millimetres is written; a load rebuilds it in millimetres,
			// so it keeps its size whatever unit it held here.
			archive.Write(borderLineWeight.Millimeter);
			archive.Write(displayTag);
			}

		public void Deserialize(StructuredDeserializationArchive archive)
			{
			
			// The returned version, not the one passed in, decides which of the later fields are
			// read below.
			int version = archive.ReadVersion(2, 0, 0, 5);
			equipmentTag = archive.ReadString();
			position = (eEquipmentTagPosition)archive.ReadInt32();
			borderShape = (eEquipmentTagBorder)archive.ReadInt32();
			if (version > DottedVersion.BuildVersion(2, 0, 0, 3))
				{
				// Added tag spacing and border line weight as measurementunits
				double value =archive.ReadDouble();
				IxdaLio.DrariRix.Measurement.MeasurementUnitType type = (IxdaLio.DrariRix.Measurement.MeasurementUnitType)archive.ReadInt32();
				this.tagSpacing = new IxdaLio.DrariRix.Measurement.MeasurementUnit(value,type);
				double value2 = archive.ReadDouble();
				// Rebuilt in millimetres because Serialize stores only the Millimeter value.
				this.borderLineWeight = new IxdaLio.DrariRix.Measurement.MeasurementUnit(value2, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Millimeter);
				}
			if (version > DottedVersion.BuildVersion(2, 0, 0, 4))
				{
				displayTag = archive.ReadBoolean();
				}
			}
		[Browsable(false)]
		public bool Deserializing
			{
			get { return deserializing; }
			set { deserializing = value; }
			}
		public object Clone()
			{
			// The Guid field is copied as well, so the clone shares its source's ObjectId.
			return MemberwiseClone();
			}
		}
	}
