/*
 * Summarises a library or a template by kind, ID, name, title and time stamp. The summary can be
 * written to and read from a structured archive. It is built from a Library or a Template, or
 * refilled later through SetLibraryObject or SetTemplateObject. The archive constructor sets only
 * defaults and leaves the real values to Deserialize.
 */
using System;
using System.ComponentModel;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix.Library
{
    /// <summary>
    /// Defines an object descriptor for a library object.
    /// </summary>
    [Description("Library Object Descriptor class.")]
    [Serializable()]
    public class LibraryObjectDescriptor : IInlineSerialization
    {
        [Description("The deserializing flag for deserialization.")]
        bool deserializing;

        [Description("The object name for the object.")]
        string name;

        [Description("The object ID for the library object.")]
        Guid objectId;

        [Description("The time stamp for the object.")]
        DateTime timeStamp;

        [Description("The object title for the object.")]
        string title;

        [Description("The type of library object this represents.")]
        LibraryObjectType type;

        [Description("Constructor.")]
        public LibraryObjectDescriptor(Library library)
        {
            objectId = Guid.Empty;
            timeStamp = DateTime.MinValue;
            SetLibraryObject(library);
        }

        [Description("Constructor.")]
        public LibraryObjectDescriptor(Template template)
        {
            objectId = Guid.Empty;
            timeStamp = DateTime.MinValue;
            SetTemplateObject(template);
        }

        [Description("Constructor.")]
        protected LibraryObjectDescriptor(StructuredDeserializationArchive archive)
        {
            // Only the ID and time-stamp defaults are set here; type, name and title stay unset
            // until Deserialize reads them.
            objectId = Guid.Empty;
            timeStamp = DateTime.MinValue;
        }

        [Description("Deserializes the object using the given archive.")]
        public virtual void Deserialize(StructuredDeserializationArchive archive)
        {
            // The returned value encodes the stored version and is compared with BuildVersion
            // below. The fields after it must be read in exactly the order Serialize writes them.
            int major = archive.ReadVersion(1, 0, 0, 1);
            this.type = (LibraryObjectType)archive.ReadByte();
            this.objectId = archive.ReadGuid();
            this.name = archive.ReadString();
            this.title = archive.ReadString();
            if (major >= DottedVersion.BuildVersion(1, 0, 0, 1))
            {
                this.timeStamp = new DateTime(archive.ReadInt64());
            }
            else
            {
                this.timeStamp = DateTime.MinValue;
            }
        }

        [Description("Serializes the object using the given archive.")]
        public virtual void Serialize(StructuredSerializationArchive archive)
        {
            archive.WriteVersion(1, 0, 0, 1);
            // The type is narrowed to a byte and read back with the same cast, so the enum values
            // must fit in 0 to 255.
            archive.Write((byte)this.type);
            archive.Write(this.objectId);
            archive.Write(this.name);
            archive.Write(this.title);
            // Only the ticks are stored, so the DateTime Kind is lost; Deserialize rebuilds the
            // value with new DateTime(ticks).
            archive.Write(this.timeStamp.Ticks);
        }

        [Description("Resets the descriptor for the given library.")]
        public void SetLibraryObject(Library library)
        {
            this.type = LibraryObjectType.Library;
            this.objectId = library.ObjectId;
            this.name = library.Name;
            this.title = library.Title;
            // A null title becomes an empty string so that Serialize always writes a string. The
            // name is copied unchanged.
            if (this.title == null)
            {
                this.title = "";
            }
            this.timeStamp = library.TimeStamp;
        }

        [Description("Resets the descriptor for the given template.")]
        public void SetTemplateObject(Template template)
        {
            this.type = LibraryObjectType.Template;
            this.objectId = template.ObjectId;
            this.name = template.Name;
            this.title = template.Title;
            if (this.title == null)
            {
                this.title = "";
            }
            this.timeStamp = template.TimeStamp;
        }

        [Browsable(false)]
        [Description("The deserializing flag for the object.")]
        public bool Deserializing
        {
            get
            {
                return this.deserializing;
            }
            set
            {
                this.deserializing = value;
            }
        }

        [Description("The object name for the object.")]
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        [Description("The object ID for the library object.")]
        public Guid ObjectId
        {
            get
            {
                return this.objectId;
            }
        }

        [Description("The timestamp for the object.")]
        public DateTime TimeStamp
        {
            get
            {
                return this.timeStamp;
            }
        }

        [Description("The object title for the object.")]
        public string Title
        {
            get
            {
                return this.title;
            }
        }

        [Description("The type of library object this represents.")]
        public LibraryObjectType Type
        {
            get
            {
                return this.type;
            }
        }
    }
}
