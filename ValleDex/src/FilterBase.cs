/*
 * Extends the separator element with filter parameters: cake moisture, washing efficiency, wash
 * water ratio and suspended solids. These four values travel through binary archive serialization,
 * cloning and the XML parameter export in a fixed order, and changes reach listeners through
 * property change events. When the element is added to a diagram, its inherited "Outlet" and
 * "Separated" connection points are renamed "Cake" and "Filtrate".
 */
using System;
using System.Resources;
using System.ComponentModel;

using DorvoTec;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Library;
using System.Xml;


namespace ValleDex
{
  /// <summary>
  /// Summary description for FilterBase.
  /// </summary>
  [TypeConverter(typeof(CycadElementTypeConverter))]
  internal class FilterBase : SeparatorBase
   {
    #region Constructors

    public FilterBase() : base()
    { }

    /// <summary>
    /// The archive constructor leaves the fields at their initial values, and DeserializeObjectInfo
    /// later fills them from the archive.
    /// </summary>
    [Description("Constructor.")]
    protected FilterBase(StructuredDeserializationArchive archive) : base(archive)
    { }

    #endregion // Constructors

    #region Serialization

    [Description("Serializes the object info part for the element.")]
    protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
    {
      // The base data is written first and then versioned filter data, so DeserializeObjectInfo
      // must read in exactly this order.
      base.SerializeObjectInfo (archive);
      archive.WriteVersion (1, 0, 0, 1);
      archive.WriteObject (cakeMoisture);
      archive.WriteObject (washingEfficiency);
      archive.Write (washWaterRatio);
      archive.Write (suspendedSolids);
    }

    [Description("Deserializes the object info part for the element.")]
    protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
    {
      base.DeserializeObjectInfo (archive);
      int version = archive.ReadVersion (1, 0, 0, 1);
      // Because the reads use "as", an object of any other type is stored as null rather than
      // throwing.
      cakeMoisture = archive.ReadObject() as ValueAndPercentage;
      washingEfficiency = archive.ReadObject() as ValueAndPercentage;
      washWaterRatio = archive.ReadDouble();
      suspendedSolids = archive.ReadDouble();
    }

    #endregion // Serialization

    #region Clone

    /// <summary>
    /// The two ValueAndPercentage objects are cloned so the copy does not share mutable instances
    /// with this element. The doubles are copied by value.
    /// </summary>
    protected override void CloneInternals (BaseObject shallowCopy, bool resetNontransferableData)
    {
      base.CloneInternals (shallowCopy, resetNontransferableData);

      FilterBase typed = shallowCopy as FilterBase;
      if (null == typed)
        return;

      typed.CakeMoisture			= this.CakeMoisture.Clone() as ValueAndPercentage;
      typed.WashingEfficiency	= this.WashingEfficiency.Clone() as ValueAndPercentage;
      typed.WashWaterRatio		= this.WashWaterRatio;
      typed.SuspendedSolids		= this.SuspendedSolids;
    }

    #endregion // Clone
      
    #region Properties
  

    /// <summary>
    /// The setter compares references, so assigning the same instance raises no events. The
    /// changing and changed events wrap the assignment under the name "Solids".
    /// </summary>
    [Category("Calculation"), CycadElementAttribute]
    [Description("The moisture in the filter cake.")]
    public ValueAndPercentage CakeMoisture
    {
	    get {	return cakeMoisture;  }
	    set {
        if (cakeMoisture != value)
        {
          this.RaisePropertyChangingEvent ("Solids");
          cakeMoisture = value;
          this.RaisePropertyChangedEvent ("Solids");
        }
      }
    }

    [Category("Calculation"),CycadElementAttribute]
    [Description("The ratio of wash water to the feed solids.")]
    public double WashWaterRatio
    {
	    get {	return washWaterRatio;  }
	    set {
        if (washWaterRatio != value)
        {
          this.RaisePropertyChangingEvent ("Wash");
          washWaterRatio = value;
          this.RaisePropertyChangedEvent ("Wash");
        }
      }
    }

    [Category("Calculation"), CycadElementAttribute]
    [Description("The efficiency of the washing.")]
    public ValueAndPercentage WashingEfficiency
    {
	    get {	return washingEfficiency;  }
	    set {
        if (washingEfficiency != value)
        {
          this.RaisePropertyChangingEvent ("Washing Efficiency");
          washingEfficiency = value;
          this.RaisePropertyChangedEvent ("Washing Efficiency");
        }
      }
    }

    [Category("Calculation"), CycadElementAttribute]
    [Description("The suspended solids in the filtrate in parts per million.")]
    public double SuspendedSolids
    {
      get {  return suspendedSolids; }
      set {
        if (suspendedSolids != value)
        {
          this.RaisePropertyChangingEvent ("Suspended Solids");
          suspendedSolids = value;
          this.RaisePropertyChangedEvent ("Suspended Solids");
        }
      }
    }

    #endregion // Properties

    #region Protected Methods

    /// <summary>
    /// Each rename works by cloning the point, removing the original and appending the clone under
    /// the new name. The renamed point therefore moves to the end of the list.
    /// </summary>
    protected override void OnAddToDiagram(Document document)
    {
      base.OnAddToDiagram (document);

      // rename and swap connection points

      // Outlet-->Cake
      if (ConnectionPoints.Contains ("Outlet"))
      {
        // The index is looked up again from the named entry so that RemoveAt targets the same
        // object.
        int index = ConnectionPoints.IndexOf (ConnectionPoints["Outlet"]);

        if (index >= 0 && index < ConnectionPoints.Count)
        {
          // clone
          ConnectionPoint cpOutlet = (ConnectionPoint)(ConnectionPoints[index].Clone());
          cpOutlet.Name = "Cake";

          // remove existing one
          ConnectionPoints.RemoveAt (index);

          // If a "Cake" point already exists, the "Outlet" point is still removed and no clone is
          // added.
          if (!ConnectionPoints.Contains ("Cake"))
            ConnectionPoints.Add (cpOutlet);
        }
      }

      // Separated-->Filtrate
      if (ConnectionPoints.Contains ("Separated"))
      {
        int index = ConnectionPoints.IndexOf (ConnectionPoints["Separated"]);
        if (index >= 0 && index < ConnectionPoints.Count)
        {
          // clone
          ConnectionPoint cpOutlet = (ConnectionPoint)(ConnectionPoints[index].Clone());
          cpOutlet.Name = "Filtrate";

          // remove existing one
          ConnectionPoints.RemoveAt (index);

          if (!ConnectionPoints.Contains ("Filtrate"))
            ConnectionPoints.Add (cpOutlet);
        }
      }

      // Coloring runs after both renames so that it sees the final set of points.
      ColorConnectionPoints();
    }
    #endregion

    #region XML processing

    /// <summary>
    /// Appends the four filter parameters to the "ParameterList" child of the node that the base
    /// call has already processed.
    /// </summary>
    public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
    {
      base.XmlProcessUnit (node, doc);

      CycadXml cx = new CycadXml();
      XmlNode child = node.SelectSingleNode("ParameterList");

      // Cake moisture passes its percentage together with its unit. The other three parameters are
      // written as strings with an empty unit.
      cx.AppendXmlParameterNode(child, "Cake Moisture", cakeMoisture.Percentage, cakeMoisture.Unit);
      cx.AppendXmlParameterNode(child, "Wash Water Ratio", this.washWaterRatio.ToString(), "");
      cx.AppendXmlParameterNode(child, "Suspended Solids", this.suspendedSolids.ToString(), "");
      cx.AppendXmlParameterNode(child, "Washing Efficiency", this.washingEfficiency.Percentage.ToString(), "");
    }

    #endregion // XML processing

    #region Data

    /// <summary>
    /// Both ValueAndPercentage fields start as fresh instances, so a newly constructed element can
    /// be cloned and exported without null checks.
    /// </summary>
    ValueAndPercentage cakeMoisture       = new ValueAndPercentage();
    ValueAndPercentage washingEfficiency  = new ValueAndPercentage();
    double washWaterRatio;
    double suspendedSolids;
    #endregion // Data

  }
}
