/*
 * Holds a free-text equipment description, an equipment type string and a flag for adding the
 * description to the tag, together with a Guid identity. Serialize and Deserialize move the three
 * settings to and from a structured archive, always in the same order and under version 2.0.0.2.
 * The identity is not written, so a loaded object does not get back the Guid it had before saving.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxdaLio.DrariRix;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;


namespace ValleDex
	{
	[TypeConverter(typeof(DorvoTec.EquipmentDescriptionConverter))]
	public class EquipmentDescriptionAndType : ICloneable, IInlineSerialization
		{
		private bool addDescriptionToTag = false;
		private string equipmentDescription = "";
		private string equipmentType = "";
		private System.Guid objectId;
		private bool deserializing;
		public EquipmentDescriptionAndType()
			{
			// Each instance built through this public constructor gets its own new Guid; there is
			// no setter.
			objectId = System.Guid.NewGuid();
			}

		[Browsable(false)]
		public System.Guid ObjectId
			{
			get { return this.objectId; }
			}

		[Editor(typeof(IxdaLio.DrariRix.Design.MultilineTextEditor), typeof(System.Drawing.Design.UITypeEditor)),]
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
		// deserialization construstor for StructureSerialization
		protected EquipmentDescriptionAndType(StructuredDeserializationArchive archive)
			{
			}

		public void Serialize(StructuredSerializationArchive archive)
			{
			// Deserialize reads the same version and then the fields in this exact order:
			// description, type, flag, so any change here must be made in both methods.
			archive.WriteVersion(2, 0, 0, 2);
			archive.Write(equipmentDescription);
			archive.Write(equipmentType);
			archive.Write(addDescriptionToTag);
			}

		public void Deserialize(StructuredDeserializationArchive archive)
			{
			// The version passed here matches the one Serialize writes, and the reads follow the
			// written order one for one.
			archive.ReadVersion(2, 0, 0, 2);
			equipmentDescription = archive.ReadString();
			equipmentType = archive.ReadString();
			addDescriptionToTag = archive.ReadBoolean();
			}
		[Browsable(false)]
		public bool Deserializing
			{
			get { return deserializing; }
			set { deserializing = value; }
			}
		public object Clone()
			{
			// The Guid field is copied rather than regenerated, so a clone reports the same
			// ObjectId as its source.
			return MemberwiseClone();
			}
		}
	}
