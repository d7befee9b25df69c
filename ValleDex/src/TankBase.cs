/*
 * Defines a tank process unit for a diagram. It holds volume, utilisation, heat transfer, heat
 * loss, evaporation rate, split-to-second-outlet and agitator settings. These are saved to and
 * loaded from a versioned structured archive, and the extra inlet, gas and second-outlet
 * connection points are added when the tank is placed on a diagram. The split fraction and heat
 * transfer data are also appended to an XML results node. SerializeObjectInfo and
 * DeserializeObjectInfo must handle the fields in exactly the same order, ending with a count of
 * heat transfer points followed by that many point objects.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxdaLio.DrariRix;//for base element
using IxdaLio.Serialization;
using System.Xml;
using DorvoTec;

namespace ValleDex
{
  [System.ComponentModel.TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]
  public class TankBase : PFDLibProcessUnitBase
  {
    //Has a main inlet from base, second inlet for recirculation underflow from hydro cyclone
    ValueAndPercentage flash = new ValueAndPercentage();
    /// <summary>
    /// Saved and restored with the archive, but not used elsewhere in this class.
    /// </summary>
    VolumeAndUnit vol = new VolumeAndUnit();
    ValueAndPercentage volumeUtilisation = new ValueAndPercentage();
        
    // Heat Transfer & heat loss - copy from reactor
    public eHeatTransferEquipment heatTransferEquipment = eHeatTransferEquipment.Jacket;
    public HeatTransfer heatTransfer = new HeatTransfer();
    private EnergyLoss heatloss = new EnergyLoss();
    /// <summary>
    /// Starts out null and is only created during deserialization, when the archive reports at
    /// least one heat transfer point.
    /// </summary>
    private ConnectionPointCollection heatTransferPoints;
    
    //Agitation
    eAgitatorType agitationEquipment = eAgitatorType.Agitator;
    string agitatorTag = "";
    int agitatorNumberOf = 0;
    //Connection points - for multiple non-specific i.e. wet heat transfer
    public ConnectionPoint input2 = new ConnectionPoint(ConnectionPointType.In1, ElementPointPositionType.Top, "Inlet2");
    ConnectionPoint outputMain = new ConnectionPoint(ConnectionPointType.Out1, ElementPointPositionType.Right, "Main Outlet");

    //Ventilation options only.
    public ConnectionPoint gasIn = new ConnectionPoint(ConnectionPointType.In1, ElementPointPositionType.Left, "Gas In");
    public ConnectionPoint gasOut = new ConnectionPoint(ConnectionPointType.Out1, ElementPointPositionType.Bottom, "Vent");
    //Flash or evaporation include second outlet - final or concentrated stream.
    public ConnectionPoint flashOut = new ConnectionPoint(ConnectionPointType.Out1, ElementPointPositionType.Bottom, "Outlet2");
    //heat transfer points like a reactor
    public HeatTransferPoint heatTransferPtIn = new HeatTransferPoint(ConnectionPointType.In1, ElementPointPositionType.Center, "Heat Transfer Inlet");
    public HeatTransferPoint heatTransferPtOut = new HeatTransferPoint(ConnectionPointType.Out1, ElementPointPositionType.Center, "Heat Transfer Outlet");
    
    public TankBase()
    {
    }
    #region Serialization and deserialization
    [Description("Constructor.")]
    protected TankBase(StructuredDeserializationArchive archive) : base(archive) { }

    [Description("Serializes the object info part for the element.")]
    protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
    {
      base.SerializeObjectInfo(archive); 
      // Must match the ReadVersion arguments in DeserializeObjectInfo, or older and newer archives
      // will be read with the wrong layout.
      archive.WriteVersion(2, 0, 0, 8);
      archive.WriteObject(vol);
      archive.WriteObject(volumeUtilisation);
      archive.Write((Int32)heatTransferEquipment);
      archive.WriteObject(heatloss);
      archive.WriteObject(heatTransfer);
      archive.WriteObject(EvaporationRate);
      archive.WriteObject(flash);
      archive.Write((Int32)agitationEquipment);
      archive.Write(agitatorTag);
      archive.Write(agitatorNumberOf);
      // A missing collection is written as a count of zero, so on reading no collection is created
      // and no point objects are expected.
      if (heatTransferPoints == null)
      {
        archive.Write((Int32)0);  //HXpts
        return;
      }
      archive.Write(heatTransferPoints.Count);
      for (Int32 i = 0; i < heatTransferPoints.Count; i++)
      {
        archive.WriteObject((DorvoTec.HeatTransferPoint)heatTransferPoints[i]);
      }
    }

    [Description("Deserializes the object info part for the element.")]
    protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
    {
      base.DeserializeObjectInfo(archive);
      archive.ReadVersion(2, 0, 0, 8);
      vol = archive.ReadObject() as VolumeAndUnit;
      volumeUtilisation = archive.ReadObject() as ValueAndPercentage;
      // The enum is written as Int32 and narrowed to Int16 before casting back, so only values
      // that fit in Int16 come back unchanged.
      heatTransferEquipment = (eHeatTransferEquipment)(Int16)archive.ReadInt32();
      heatloss = archive.ReadObject() as EnergyLoss;
      heatTransfer = archive.ReadObject() as HeatTransfer;
      EvaporationRate = archive.ReadObject() as EvaporationRateAndUnit;
      flash = archive.ReadObject() as ValueAndPercentage;
      agitationEquipment = (eAgitatorType)(Int16)archive.ReadInt32();
      agitatorTag = archive.ReadString();
      agitatorNumberOf = archive.ReadInt32();
      
      Int32 iCount = 0; //HX pts
      iCount = archive.ReadInt32();
       // If a collection already exists, read points are appended to it; for example, one existing
       // point plus a stored count of 2 gives 3 entries.
       if (heatTransferPoints == null && iCount > 0)
      {
        heatTransferPoints = new ConnectionPointCollection(this);
      }
      if (heatTransferPoints != null)
      {
        HeatTransferPoint htpt = new HeatTransferPoint(ConnectionPointType.In1, ElementPointPositionType.North);
        for (Int32 i = 0; i < iCount; i++)
        {
          // A null or non-HeatTransferPoint entry is dropped with a message box, but the loop
          // still consumes it, so later reads stay in step with the archive.
          HeatTransferPoint pt = archive.ReadObject() as HeatTransferPoint;
          if (heatTransferPoints != null && pt != null)
          {
            heatTransferPoints.Add(pt);
          }
          else
          {
            MessageBox.Show("HXpt is null!");
          }
        }
      }
    }
    #endregion
    protected override void CloneInternals(BaseObject shallowCopy, Boolean resetNontransferableData)
    {
      base.CloneInternals(shallowCopy, resetNontransferableData);
    }
    [Browsable(false)]
    override public string Description
    {
      get
      {
        return "TankBase";
      }
    }
    #region OnAddToDiagram
    protected override void OnAddToDiagram(Document document)
    {
      base.OnAddToDiagram(document);
      //each scaffolded element has a connection point added when undoing
      //so add them here if they do not exist.
      
      if (ConnectionPoints.Contains(input2) == false && ConnectionPoints.Contains("Inlet2") == false)
      {
        ConnectionPoints.Add(input2);
      }
      if (ConnectionPoints.Contains(gasIn) == false && ConnectionPoints.Contains("Gas In") == false)
      {
        ConnectionPoints.Add(gasIn);
      }
      if (ConnectionPoints.Contains(gasOut) == false && ConnectionPoints.Contains("Vent") == false)
      {
        ConnectionPoints.Add(gasOut);
      }
      if (ConnectionPoints.Contains(flashOut) == false && ConnectionPoints.Contains("Outlet2") == false)
      {
        ConnectionPoints.Add(flashOut);
      }
    }
    #endregion
    #region DrawShape
    protected override void DrawShape(IRenderEngine engine)
    {
      base.DrawShape(engine);
    }
    #endregion

    #region Properties
    [Category("Calculation")]
    [Description("Sets the fraction of the feed material that is split to the second outlet stream (if the second stream exits).")]
    [CycadElement()]
    [InvalidateOnChanged(true)]
    virtual public ValueAndPercentage SplitToSecondOutlet
    {
      get
      {
        return flash;
      }
      set
      {
        // Assigning the same object raises no events, and changing the existing ValueAndPercentage
        // in place bypasses this setter entirely.
        if (flash != value)
        {
          RaisePropertyChangingEvent("SplitToSecondOutlet", true);
          flash = value;
          RaisePropertyChangedEvent("SplitToSecondOutlet", true);
        }
      }
    }
        #endregion

        #region Xml result interface
        // The Xml functions are used to put data of this unit - keep as sparse as possible
        public override void  XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
      base.XmlProcessUnit(node, doc);
      
      CycadXml cycadXml = new CycadXml();
      // The parameter list is looked up under the node that the base XmlProcessUnit call has just
      // filled.
      XmlNode parameters = node.SelectSingleNode("ParameterList");
      // The split value is written under the label "Flash Fraction" as its percentage together
      // with its unit.
      cycadXml.AppendXmlParameterNode(parameters, "Flash Fraction", flash.Percentage, flash.Unit);
      
      //EnergyBalanceList
      XmlNode energy = parameters.SelectSingleNode("EnergyBalanceList");
      // A fresh HeatTransfer instance only performs the writing, and the tank's own heatTransfer
      // supplies the data placed into the energy element.
      HeatTransfer heat = new HeatTransfer();
      heat.XmlHeatTransfer(heatTransfer, (XmlElement)energy);
      
    }
    #endregion
  }
}
