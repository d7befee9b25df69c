/*
 * Holds one thermal contact record, made of a contact surface, the process IDs of the contacting
 * unit and the owning unit, and a name. The record supports versioned inline serialization, a
 * shallow clone and XML export of its parameters. A companion converter shows the object in
 * property grids as the fixed text "Thermal Contact" while keeping it expandable.
 */
using System;
using System.ComponentModel;
using System.Globalization;

using IxdaLio.DrariRix;
using DorvoTec;
using IxdaLio.Serialization;

namespace ValleDex
{
  // ThermalContactType converter
  [TypeConverter(typeof(ThermalContactPropertiesConverter))]
  [Serializable()]
  public class ThermalContact : ICloneable, IInlineSerialization
  {
    #region Constructors and Destructors

    public ThermalContact()
    {
      objectId = Guid.NewGuid();
    }

    /// <summary>
    /// The archive constructor sets only the field initializers, so the values come from a later
    /// Deserialize call.
    /// </summary>
    protected ThermalContact(StructuredDeserializationArchive  archive)
    {
    }

    #endregion // Constructors

    #region Serialization
    /// <summary>
    /// Writes version 2.0.0.1. The surface goes out as an int, followed by both IDs and the name,
    /// and Deserialize reads them in the same order.
    /// </summary>
    public void Serialize(StructuredSerializationArchive archive)
    {
      archive.WriteVersion ((byte)2, (byte)0, (byte)0, (byte)1);
      archive.Write ((int)ContactSurface);
      archive.Write (contactProcessID);
      archive.Write (ownerProcessID); 
      archive.Write (name);
 
    }

    public void Deserialize(StructuredDeserializationArchive archive)
    {
      int version = archive.ReadVersion ((byte)2, (byte)0, (byte)0, (byte)1);
      contactSurface = (eContactSurface)archive.ReadInt32();
      contactProcessID = archive.ReadInt32();
      ownerProcessID = archive.ReadInt32(); 

      if (version > DottedVersion.BuildVersion ((byte)2, (byte)0, (byte)0, (byte)0))
        name = archive.ReadString();
    }

    // deserializing tells whether the connection is executing deserialization
    [Browsable(false)]
    public bool Deserializing
    {
      get
      { 
        return deserializing;
      }
      set
      {
        deserializing = value;
      }
    }

    #endregion

    /// <summary>
    /// A memberwise copy is independent because every field is a value type or an immutable string.
    /// The copy keeps the same objectId.
    /// </summary>
    public object Clone()
    {
      return MemberwiseClone();
    }
    #region Properties

    [CycadElementAttribute]
    [Description("The surface that is in thermal contact with another Process Unit.")]
    public eContactSurface ContactSurface
    {
      get { return contactSurface;  }
      set { contactSurface = value; }
    }

    [CycadElementAttribute]
    [Description("The ProcessUnitID of the unit that this unit is in contact with.")]
    public int ContactProcessID
    {
      get
      {
        return contactProcessID;
      }
      set
      {
        contactProcessID = value;
      }
    }

    [CycadElementAttribute]
    [Description("The ProcessUnitID of this unit.")]
    public int OwnerProcessID
    {
      get
      {
        return ownerProcessID;
      }
      set
      {
        ownerProcessID = value;
      }
    }

    public string Name
    {
      get
      {
        return name;
      }
      set
      {
        name = value;
      }
    }
    #endregion // Properties

    #region Data

    Guid objectId;

    bool deserializing;

    eContactSurface contactSurface = eContactSurface.Top;

    /// <summary>
    /// Both IDs start at -1 until they are assigned.
    /// </summary>
    int contactProcessID = -1;
    int ownerProcessID = -1;

    string name = "";

    #endregion

    #region XML Processing

    /// <summary>
    /// Builds a "ThermalContactParameterList" element from the node's owner document and fills it
    /// with the surface and both IDs. The name is not exported. The element is attached to the node
    /// only after it is filled.
    /// </summary>
    public void XmlThermalContactProperties(System.Xml.XmlNode node,System.Xml.XmlDocument doc)
    {
      //Create list
      System.Xml.XmlElement childNode = node.OwnerDocument.CreateElement("ThermalContactParameterList");

      DorvoTec.CycadXml cx = new DorvoTec.CycadXml();

      cx.AppendXmlParameterNode(childNode, "Contact Surface", this.contactSurface.ToString(), "");
      cx.AppendXmlParameterNode(childNode, "Contact ProcessUnitID", this.contactProcessID.ToString(), "");
      cx.AppendXmlParameterNode(childNode, "Owner ID", this.ownerProcessID.ToString(), "");
      node.AppendChild(childNode);
    }


    #endregion //XML Processing

  }

  internal class ThermalContactPropertiesConverter : ExpandableObjectConverter
  {
    /// <summary>
    /// Only string conversion of a ThermalContact is replaced. All other conversions and the
    /// expansion of properties come from ExpandableObjectConverter.
    /// </summary>
    public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
    {
      if (destinationType == typeof(string) && value is ThermalContact)
      {
        return "Thermal Contact";
      }
      return base.ConvertTo(context, culture, value, destinationType);
    }
  }
}
