/*
 * Bundles a crusher's feed and design parameter objects so they move together through archive
 * serialization, deep cloning and XML reading and writing. Each operation hands off to the two
 * parts in a fixed order: the archive methods take feed then design, and the XML methods take
 * design then feed.
 */
using System;
using System.Xml;
using IxdaLio.Serialization;

namespace ZenleTor
{
 public class JALTELINCrusherParameters : IInlineSerialization, ICloneable
  {
   #region Various constructors
   public JALTELINCrusherParameters() { }
   #endregion
   #region Serialization
   /// <summary>
   /// Reads nothing itself, so both fields keep their default objects until Deserialize fills them.
   /// </summary>
   protected JALTELINCrusherParameters(StructuredDeserializationArchive archive) { }
   #region Class implementation of IInlineSerialization interface
   public void Serialize(StructuredSerializationArchive archive)
   {
    archive.WriteVersion((byte)(2), (byte)(0), (byte)(0), (byte)(3));
    archive.WriteObject(feed_parameters);
    archive.WriteObject(design_parameters);
   }
   public void Deserialize(StructuredDeserializationArchive archive)
   {
    // The version and the object order here must match Serialize, or the values read would land in
    // the wrong field.
    archive.ReadVersion((byte)(2), (byte)(0), (byte)(0), (byte)(3));
    // If the archive holds another type here, the "as" cast gives null instead of throwing.
    feed_parameters = archive.ReadObject() as JALTELINCrusherFeedParameters;
    design_parameters = archive.ReadObject() as JALTELINCrusherDesignParameters;
   }
   private bool deserializing = false;
   public bool Deserializing
   {
    get { return deserializing; }
    set { deserializing = value; }
   }
   #endregion
   #endregion
   #region Class implementation of ICloneable interface
   public object Clone()
   {
    // MemberwiseClone copies only the references, so the next two lines give the copy its own
    // parts.
    JALTELINCrusherParameters jaltelin_crsh_prm = this.MemberwiseClone() as JALTELINCrusherParameters;
    // This throws if either part is null, for instance after a null setter value or a failed cast
    // during deserialization.
    jaltelin_crsh_prm.feed_parameters = this.feed_parameters.Clone() as JALTELINCrusherFeedParameters;
    jaltelin_crsh_prm.design_parameters = this.design_parameters.Clone() as JALTELINCrusherDesignParameters;
    return jaltelin_crsh_prm;
   }
   #endregion
   #region Accessor functions
   private JALTELINCrusherFeedParameters feed_parameters = new JALTELINCrusherFeedParameters();
   public JALTELINCrusherFeedParameters FeedParameters
   {
    get { return feed_parameters; }
    set
    {
     // The check compares references only. A null value is still stored.
     if ((object)value != (object)feed_parameters) feed_parameters = value;
    }
   }
   private JALTELINCrusherDesignParameters design_parameters = new JALTELINCrusherDesignParameters();
   public JALTELINCrusherDesignParameters DesignParameters
   {
    get { return design_parameters; }
    set
    {
     if ((object)value != (object)design_parameters) design_parameters = value;
    }
   }
   #endregion
   public void XmlWriteParameters(System.Xml.XmlNode node)
   {
    // Both parts write into the same node.
    design_parameters.XmlWriteParameters(node);
    feed_parameters.XmlWriteParameters(node);
   }
   public void XmlReadParameters(System.Xml.XmlNode node)
   {
    design_parameters.XmlReadParameters(node);
    feed_parameters.XmlReadParameters(node);
   }
  }
}
