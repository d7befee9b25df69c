using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Xml;

namespace IxdaLio.Serialization
{
  #region class XmlDocumentHeader
  /// <summary>
  /// Xml Document Header class.
	/// </summary>
  [Description("Xml Document Header class.")]
  public class XmlDocumentHeader : IDocumentHeader
  {
    #region IDocumentHeader Members
    /// <summary>
    /// Reads the header from the data reader.
    /// </summary>
    [Description("Reads the header from the data reader.")]
    public void ReadHeader(Stream stream)
    {
      // create a new XmlDocument object and read the XML
      XmlDocument xmlDocument = new XmlDocument();
      // With no resolver set, external entities and DTDs referenced by the header are not fetched
      // during loading.
      xmlDocument.XmlResolver = null;
      string xmlText = "";
      MemoryStream headerBytes = new MemoryStream();
      int result;

      // Read byte by byte up to a 0x00 terminator or the end of the stream, so the stream is left
      // positioned just after the header, where the document data begins.
      for (;;)
      {
        result = stream.ReadByte();

        if (result == 0 || result == -1)
          break;

        // The 0x1a written before the terminator is skipped here so it never reaches the XML
        // parser.
        if (result != 0x1a)
        {
          // The bytes are collected and decoded together as UTF-8, so multi-byte sequences in
          // property values stay whole.
          headerBytes.WriteByte((byte)result);
        }
      }

      xmlText = System.Text.Encoding.UTF8.GetString(headerBytes.ToArray());
      xmlDocument.LoadXml(xmlText);

      // Only these two root names are accepted; WriteHeader always writes "BravotorFile", so the
      // other name is accepted only when reading.
      if (xmlDocument.DocumentElement.Name != "BravotorFile" && xmlDocument.DocumentElement.Name != "DundasFile")
        throw new Exception("Invalid XML header");

      // now save the file signature
      fileSignature = xmlDocument.DocumentElement.Name;

      // get the file type from the file
      fileType = xmlDocument.DocumentElement.Attributes["Type"].Value;

      // now get the data schema
      dataSchema = (DocumentDataSchema)Enum.Parse(typeof(DocumentDataSchema),xmlDocument.DocumentElement["DataSchema"].InnerText);

      // now get the data schema version
      dataSchemaVersion = DottedVersion.FromString(xmlDocument.DocumentElement["SchemaVersion"].InnerText);

      // clear our global properties and get the new list from the xml
      globalProperties.Clear();

      // Only "Property" children count; whitespace, comments and other elements inside
      // GlobalProperties are ignored. A missing Name or Value attribute throws a
      // NullReferenceException, and a repeated name throws from StringDictionary.Add.
      foreach (XmlNode node in xmlDocument.DocumentElement["GlobalProperties"].ChildNodes)
      {
        if (node.Name == "Property")
        {
          string name = node.Attributes["Name"].Value;
          string val = node.Attributes["Value"].Value;
          
          globalProperties.Add(name,val);
        }
      }

      xmlDocument = null;
    }
    /// <summary>
    /// Writes the header to the data writer.
    /// </summary>
    [Description("Writes the header to the data writer.")]
    public void WriteHeader(Stream stream)
    {
      XmlDocument xmlDoc = new XmlDocument();
      XmlNode root = xmlDoc.CreateElement("BravotorFile");

      // save the file type as an attribute
      XmlAttribute attribFileType = xmlDoc.CreateAttribute("Type");      
      attribFileType.Value = fileType;
      root.Attributes.Append(attribFileType);

      // save the data schema
      XmlNode dataSchemaNode = xmlDoc.CreateElement("DataSchema");
      dataSchemaNode.InnerText = DataSchema.ToString();
      root.AppendChild(dataSchemaNode);

      // save the data schema version
      XmlNode dataSchemaVersionNode = xmlDoc.CreateElement("SchemaVersion");
      // The integer version is written in dotted form and parsed back by DottedVersion.FromString
      // in ReadHeader, so the two conversions must stay inverse.
      dataSchemaVersionNode.InnerText = DottedVersion.ToString(this.SchemaVersion);
      root.AppendChild(dataSchemaVersionNode);

      // now save the global properties
      XmlNode globalPropertiesNode = xmlDoc.CreateElement("GlobalProperties");

      foreach (System.Collections.DictionaryEntry entry in globalProperties)
      {
        XmlNode property = xmlDoc.CreateElement("Property");

        // save the property name
        XmlAttribute propertyName = xmlDoc.CreateAttribute("Name");
        // StringDictionary stores its keys in lower case, so names come back lower-cased after a
        // save and reload.
        propertyName.Value = entry.Key as string;
        property.Attributes.Append(propertyName);
        
        // save the property's value
        XmlAttribute propertyValue = xmlDoc.CreateAttribute("Value");
        propertyValue.Value = entry.Value as string;
        property.Attributes.Append(propertyValue);

        globalPropertiesNode.AppendChild(property);
      }

      root.AppendChild(globalPropertiesNode);

      xmlDoc.AppendChild(root);

      // Save writes UTF-8, as no XML declaration names another encoding; ReadHeader decodes the raw
      // bytes as UTF-8, so the two agree.
      xmlDoc.Save(stream);

      // now append 0x1a,0x00 to the end of the stream
      stream.WriteByte(0x1a);
      // The 0x00 marks the end of the header for ReadHeader; without it the reader would consume
      // the document data as XML.
      stream.WriteByte(0x00);
    }
    /// <summary>
    /// The DocumentDataSchema stored in the header.
    /// </summary>
    [Description("The DocumentDataSchema stored in the header.")]
    public DocumentDataSchema DataSchema
    {
      get
      {
        return dataSchema;
      }
      set
      {
        dataSchema = value;
      }
    }
    /// <summary>
    /// The document's file signature stored in the header.
    /// </summary>
    [Description("The document's file signature stored in the header.")]
    public string FileSignature
    {
      get
      {
        return fileSignature;
      }
      set
      {
        fileSignature = value;
      }
    }
    /// <summary>
    /// The document's file type stored in the header.
    /// </summary>
    [Description("The document's file type stored in the header.")]
    public string FileType
    {
      get
      {
        return fileType;
      }
      set
      {
        fileType = value;
      }
    }
    /// <summary>
    /// The global properties dictionary of properties in the global property bag.
    /// </summary>
    [Description("The global properties dictionary of properties in the global property bag.")]
    public System.Collections.Specialized.StringDictionary GlobalProperties
    {
      get
      {
        return globalProperties;
      }
    }
    /// <summary>
    /// The document data schema's version stored in the header.
    /// </summary>
    [Description("The document data schema's version stored in the header.")]
    public int SchemaVersion
    {
      get
      {
        return dataSchemaVersion;
      }
      set
      {
        dataSchemaVersion = value;
      }
    }
    #endregion

    #region protected member variables
    /// <summary>
    /// The signature of file stored in the header.
    /// </summary>
    [Description("The signature of file stored in the header.")]
    private string fileSignature = "";
    /// <summary>
    /// The type of file stored in the header.
    /// </summary>
    [Description("The type of file stored in the header.")]
    private string fileType = "";
    /// <summary>
    /// The document data schema stored in the header.
    /// </summary>
    [Description("The document data schema stored in the header.")]
    private DocumentDataSchema dataSchema;
  	/// <summary>
    /// The document data schema version stored in the header.
    /// </summary>
    [Description("The document data schema version stored in the header.")]
    private int dataSchemaVersion;
    /// <summary>
    /// The global property bag dictionary.
    /// </summary>
    [Description("The global property bag dictionary.")]
  	private System.Collections.Specialized.StringDictionary globalProperties = new System.Collections.Specialized.StringDictionary();
  	#endregion
  }
  #endregion
}
