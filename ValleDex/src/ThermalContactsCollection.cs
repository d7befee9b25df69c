/*
 * Keeps an ordered list of ThermalContact items for an owning element. It gives empty names unique
 * generated names, and it refuses edits while Locked is set. Add, Insert and InitializeItem all
 * use GenerateUniqueName. The On* overrides and the indexer setter enforce the lock, and
 * OnValidate allows only ThermalContact items. Serialization writes the items first and then extra
 * data holding the owner and the lock flag. Clone lifts the lock temporarily so that it can copy
 * the items.
 */
using System;
using System.Collections;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Drawing.Design;

using IxdaLio.DrariRix;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Design;

namespace ValleDex
{
  [Editor(typeof(ThermalContactsCollectionEditor),typeof(UITypeEditor))]
  public sealed class ThermalContactsCollection : ExtendedCollectionBase, IList, ICloneable
  {
    #region Constructors and destructors

    /// <summary>
    /// Throws ArgumentNullException for a null owner. Unlike the other constructors, this one does
    /// not set RaiseRefreshOnItemPropertyChanged.
    /// </summary>
    public ThermalContactsCollection(Element owner) : base(true)
    {
      if (null == owner)
        throw new ArgumentNullException ("owner");

      this.owner	= owner;
    }

    [Description("Constructor.")]
    private ThermalContactsCollection(StructuredDeserializationArchive archive) : base (archive)
    {
      RaiseRefreshOnItemPropertyChanged	= true;
    }

    public ThermalContactsCollection() : base(true)
    {
      RaiseRefreshOnItemPropertyChanged	= true;
    }

    #endregion // Constructors and destructors

    #region Methods
    /// <summary>
    /// Each contact appends its own parameter list under one "ThermalContactsList" element. That
    /// element is added to the node after every item has been written.
    /// </summary>
    public void XmlThermalContactsProperties(System.Xml.XmlNode node,System.Xml.XmlDocument doc)
    {
      System.Xml.XmlElement TCListNode = node.OwnerDocument.CreateElement("ThermalContactsList");
      DorvoTec.CycadXml cx = new DorvoTec.CycadXml();

      foreach(object thtcon in this.List)
      {
        ((ThermalContact)thtcon).XmlThermalContactProperties(TCListNode,doc);
      }
      node.AppendChild(TCListNode);
    }
    /// <summary>
    /// The name is generated after the item is in the list, so the scan also sees the new item's
    /// own empty name. Generated names start at index 1.
    /// </summary>
    public int Add(ThermalContact thermalContact)
    {
      int result = List.Add(thermalContact);
      if(   thermalContact.Name.Length==0) 
          thermalContact.Name = GenerateUniqueName(thermalContact);

      return result;
    }

    /// <summary>
    /// The copy is unlocked while items are added so that OnInsert does not throw, and it is then
    /// given the source's Locked state. The parameterless constructor is used, so the owner is not
    /// copied. Each item is a shallow ThermalContact clone.
    /// </summary>
    public object Clone()
    {
      ThermalContactsCollection copy = new ThermalContactsCollection();

      copy.Locked = false;

      foreach (object item in this.List)
      {
        ThermalContact clonedThermalContact = (ThermalContact)(((ThermalContact)item).Clone());

        copy.Add(clonedThermalContact);
      }

      copy.Locked = Locked;

      return copy;
    }

    public bool Contains(ThermalContact thermalContact)
    {
      return List.Contains(thermalContact); 
    }

    /// <summary>
    /// A linear scan that returns true at the first item with the given name.
    /// </summary>
    public bool Contains(string name)
    {
      for (int i = 0; i < Count; i ++)
      {
        if (this[i].Name == name)
          return true;
      }

      return false;
    }

    public void CopyTo(ThermalContact[] array, int index)
    {
      List.CopyTo(array, index);
    }

    /// <summary>
    /// Items are put into InnerList directly rather than through Add, so no names are generated.
    /// HookItem runs only after the extra data has been read.
    /// </summary>
    [Description("Deserializes the object using the given archive.")]
    public override void Deserialize (StructuredDeserializationArchive archive)
    {
      archive.ReadVersion (1, 0, 0, 0);

      int count	= archive.ReadInt32();
      InnerList.Clear ();

      for (int i = 0; i < count; i ++)
      {
        InnerList.Add (MapDeserializedObject (archive.ReadObject()));
      }

      // The owner and the lock flag follow the items in the archive, matching the order in
      // Serialize.
      DeserializeExtraData (archive);

      foreach (object item in InnerList)
        HookItem (item);
    }

    [Description("Serializes extra data for the collection.")]
    protected override void DeserializeExtraData (StructuredDeserializationArchive archive)
    {
      base.DeserializeExtraData (archive);
      int version = archive.ReadVersion (1, 0, 0, 1);

      owner	= archive.ReadObject() as Element;
      if (version < DottedVersion.BuildVersion((byte)1,(byte)0,(byte)0,(byte)1))
      {
        locked = false;
        return;
      }
      locked = archive.ReadBoolean();
    }

    /// <summary>
    /// The owner reference is cleared only on the first disposal. The finally block ensures the
    /// base Dispose always runs.
    /// </summary>
    public override void Dispose()
    {
      try
      {
        if (!Disposed)
          owner		= null;	// release the owner
      }
      finally
      {
        base.Dispose();
      }
    }

    /// <summary>
    /// Example: if the list holds "ThermalContact1" and "ThermalContact2", a new ThermalContact
    /// receives "ThermalContact3". Duplicate existing names are skipped when the hashtable is
    /// filled, so Add does not throw.
    /// </summary>
    string GenerateUniqueName(ThermalContact thermalContact)
    {
      if (null == thermalContact)
        throw new ArgumentNullException ("thermalContact");

      // fill the hashtable with existing names
      Hashtable hashtable = new Hashtable();
      for (int i = 0; i < Count; i ++)
      {
        if (hashtable.Contains (this[i].Name))
          continue;

        hashtable.Add (this[i].Name, null);
      }

      // generate a base name
      string baseName	= thermalContact.GetType().Name;
      int baseIndex	= 1;

      string generatedName	= string.Empty;
      // The do/while tries base name plus 1, 2, 3 and so on, returning the first name that is not
      // already used.
      do { generatedName = baseName + baseIndex.ToString (); ++baseIndex; } while (hashtable.ContainsKey (generatedName));

      return generatedName;
    }

    public int IndexOf(ThermalContact thermalContact)
    {
      return List.IndexOf(thermalContact);
    }

    protected override void InitializeItem(object item)
    {
      base.InitializeItem (item);

      // Only ThermalContact items with an empty name are given one. Any other item passes through
      // unchanged.
      if (item is ThermalContact)
      {
        ThermalContact typed	= item as ThermalContact;

        if (typed.Name.Length == 0)
          typed.Name = GenerateUniqueName (typed);
      }
    }

    public void Insert(int index, ThermalContact thermalContact)
    {
      List.Insert(index, thermalContact);
      if(thermalContact.Name.Length==0)
        thermalContact.Name = GenerateUniqueName(thermalContact);
    }

    /// <summary>
    /// The Clear, Insert, Remove and Set hooks all throw while Locked is true. This is why Clone
    /// and deserialization avoid these hooks while locked.
    /// </summary>
    protected override void OnClear()
    {
      if (Locked)
        throw new Exception ("This collection is in locked state and therefore contained items are not allowed to be removed");
      base.OnClear();
    }

    protected override void OnInsert(int index, object item)
    {
      if (Locked)
        throw new Exception ("This collection is in locked state and therefore new items are not allowed to be added");
      base.OnInsert(index, item);
    }

    protected override void OnRemove(int index, object item)
    {
      if (Locked)
        throw new Exception ("This collection is in locked state and therefore contained items are not allowed to be removed");
      base.OnRemove(index, item);
    }

    protected override void OnSet(int index, object oldItem, object newItem)
    {
      if (Locked)
        throw new Exception ("This collection is in locked state and therefore new items are not allowed to be added");
      base.OnSet(index, oldItem, newItem);
    }

    protected override void OnValidate(object value)
    {
      base.OnValidate(value);

      if (!(value is ThermalContact))
        throw new Exception ("This collection only handles items of ThermalContact type");
    }

    /// <summary>
    /// The Contains check makes removing an item that is not in the list a no-op instead of a call
    /// into List.Remove.
    /// </summary>
    public void Remove(ThermalContact thermalContact)
    {
      if (Contains(thermalContact))
      	List.Remove(thermalContact);
    }

    protected override void ResetItem(object item)
    {
      base.ResetItem (item);
    }

    /// <summary>
    /// Writes the version, the count and each item, then the extra data. Deserialize expects
    /// exactly this layout.
    /// </summary>
    [Description("Serializes the object using the given archive.")]
    public override void Serialize (StructuredSerializationArchive archive)
    {
      archive.WriteVersion (1, 0, 0, 0);

      archive.Write (Count);
      foreach (ThermalContact value in InnerList)
      {
        archive.WriteObject (value);
      }

      SerializeExtraData (archive);
    }

    [Description("Serializes extra data for the collection.")]
    protected override void SerializeExtraData (StructuredSerializationArchive archive)
    {
      base.SerializeExtraData (archive);
      archive.WriteVersion (1, 0, 0, 1);

      archive.WriteObject (owner);
      archive.Write (this.Locked);
    }

    #endregion

    #region Properties

    protected override BaseObject BaseObjectOwner
    {
      get  {  return Owner; }
    }

    /// <summary>
    /// Returns the first item whose name matches, or null when no item matches.
    /// </summary>
    public new ThermalContact this[string name]
    {
      get
      {
        for (int i = 0; i < Count; i ++)
        {
          ThermalContact item = this[i];
          if (item.Name == name)
            return item;
        }

        return null;
      }
    }

    public new ThermalContact this[int index]
    {
      get	{ return List[index] as ThermalContact; }
      set
      {
        // This check rejects an indexed set before List is touched. OnSet repeats the same test.
        if (Locked)
          throw new Exception ("Cannot modify the collection - it is in locked state.");

        List[index] = value;
      }
    }

    [Description ("Flag that specifies whether the collection is in a locked state. When a collection is locked then all contained connection "
      + "points are prevented from being removed and new elements are prevented from being added to the collection.")]
    [Category ("Behavior")]
    [Recordable (true)]
    [DefaultValue (false)]
    public bool Locked
    {
      get  {  return locked;  }
      set
      {
        if (locked != value)
        {
          RaisePropertyChangingEvent ("Locked");
          locked = value;
          RaisePropertyChangedEvent ("Locked");
        }
      }
    }

    [Browsable(false), Recordable(false), Hookable(false)]
    public Element Owner
    {
      get { return owner; }
      set
      {
        if (owner != value)
        {
          owner = value;
        }
      }
    }
    /// <summary>
    /// A locked collection reports itself as fixed-size and read-only to callers that use the
    /// collection through IList.
    /// </summary>
    bool IList.IsFixedSize { get { return InnerList.IsFixedSize || Locked; } }
    bool IList.IsReadOnly { get { return InnerList.IsReadOnly || Locked; } }
    #endregion

    #region Data
    bool locked;
    Element owner;
    #endregion
  }
}
