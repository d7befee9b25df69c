/*
 * Defines a tank diagram element that adds a heat-transfer coil to the generic tank and draws it
 * scaled to the tank's bounding rectangle. The element owns the coil: it is cloned with the
 * element and written to and read from the archive after the base data. When the element is added
 * to a diagram, the inlet and outlet points are registered and placed at the coil's vertical
 * edges. Setters use changing event, assignment, invalidation, changed event.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
   /// <summary>
   /// The coil is a public field; the Coil property returns the same instance.
   /// </summary>
   [CustomElementType("TankCoils",
      "Syterix", 
      "Steady State")]
  [TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]
  class TankCoils : TankGeneric , IProcessUnitResultsExtended
  {
      //coils position
      public Coils coil = new Coils();
    //construtor
    public TankCoils ()
    {
      // Heat transfer starts as jacketted, yet the coil is drawn and its points added whatever
      // this setting is.
      PortPosition = eTankPortPosition.Bottom;
      heatTransfer.HeatTransferEquipment = eHeatTransferEquipment.Jacketted;
    }
    #region CONSTRUCTION & SERIALIZATION
    /// <summary>
    /// The field initializer creates a default coil before the base constructor runs;
    /// DeserializeObjectInfo replaces it.
    /// </summary>
    [System.ComponentModel.Description("Constructor.")]
    protected TankCoils(StructuredDeserializationArchive archive)
      : base(archive)
    {
       
    }
    #endregion
    #region CLONING
    /// <summary>
    /// Base cloning runs first; only a copy of this type gets its coil replaced with a clone of
    /// this element's coil.
    /// </summary>
    protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
    {
      base.CloneInternals(shallowCopy, resetNontransferableData);
      if (!(shallowCopy is TankCoils))
        return;
      (shallowCopy as TankCoils).coil = (Coils)coil.Clone();
        
    }
    #endregion
    #region SERIALIZATION
    [System.ComponentModel.Description("Serializes the object info part for the element.")]
    protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
    {
      base.SerializeObjectInfo(archive);

      // The version and coil order must match DeserializeObjectInfo exactly.
      archive.WriteVersion(2, 0, 0, 7);
      archive.WriteObject(coil);

    }
    [System.ComponentModel.Description("Deserializes the object info part for the element.")]
    protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
    {
      base.DeserializeObjectInfo(archive);

      archive.ReadVersion(2, 0, 0, 7);
      // The as cast leaves coil null if the archive holds another type here, and DrawCoil uses it.
      coil = archive.ReadObject() as Coils;
       

    }
    #endregion

    #region RENDER SHAPE       
    /// <summary>
    /// The base tank is drawn before the coil, so the coil appears on top.
    /// </summary>
    protected override void DrawShape(IRenderEngine engine)
    {
      if (DrawingSelection == eDrawingSelection.Standard)
      {
        DrawSymbol(engine);
      }
      base.DrawShape(engine);

      DrawCoil(engine);
    }
    private void DrawSymbol(IRenderEngine engine)
    {

    }

    /// <summary>
    /// Width and height values become scale factors read as meters: a 2 by 4 rectangle gives a 0.8
    /// by 1.0 coil.
    /// </summary>
    private void DrawCoil(IRenderEngine engine)
    {
        Coils c1 = coil;
        
        double hsfac = 1;
        double vsfac = 1;
        hsfac = this.BoundingRectangle.Width.Value/1;
        vsfac = this.BoundingRectangle.Height.Value/1;

        c1.Size = new Size2D(new MeasurementUnit((0.4) * hsfac, MeasurementUnitType.Meter), new MeasurementUnit((0.25) * vsfac, MeasurementUnitType.Meter));
        Point2D p1 =new Point2D ();
        p1 = this.Location;
        Point2D pTemp=new Point2D();
        // A radial coil is rotated 90 degrees and moved left by half the width less half its
        // height, so width 2 and height 1.0 give -0.5. Otherwise its angle is left as it was.
        if (coil.CoilPosition == eCoilPosition.Radial)
        {
            c1.Angle = new Angle(90, AngleUnitType.Degree);
            pTemp.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 1 / 2 + (c1.Height) / 2;
            pTemp.Y = (this.BoundingRectangle.Height) * 0;
            p1.Offset(pTemp);
        }
        c1.Location = p1;
        
        using (IxdaLio.DrariRix.Style stylesave = new IxdaLio.DrariRix.Style())
        {
            // The element style overwrites the coil's style on every draw, and the coil outline
            // then drops to 0.35 mm.
            Style.CopyValue(c1.Style);

            // set alternate line settings
            c1.Style.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.35, MeasurementUnitType.Millimeter));

            // render the shape itself
            c1.Render(engine);
            c1.DrawTagText(engine);
        }
    }
   
    /// <summary>
    /// Points sit at X zero, relative to the element. The inlet is at half the height minus half
    /// the coil width and the outlet at half the height plus it, so height 4 and width 0.8 give 1.6
    /// and 2.4. A point is named and added only if that name is absent.
    /// </summary>
    private void PositionCoilPoints()
    {
        Point2D p = new Point2D();
        p.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
        p.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
        MeasurementUnit d = new MeasurementUnit();
        if (heatTransferPtIn != null)
        {
            heatTransferPtIn.PositionType = ElementPointPositionType.Relative;

            p.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
            p.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
            d = (this.Height / 2) - (coil.Width / 2);
            p.Y = d;
          
            heatTransferPtIn.Offset = new Point2DExtended(p);
            if (!(ConnectionPoints.Contains("Heat Transfer Inlet")))
            {
                heatTransferPtIn.Name = "Heat Transfer Inlet";
                ConnectionPoints.Add(heatTransferPtIn);
            }
        }
        if (heatTransferPtOut != null)
        {
            heatTransferPtOut.PositionType = ElementPointPositionType.Relative;
            p.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
            p.X = new MeasurementUnit(0, MeasurementUnitType.Meter);

            
            d = (this.Height / 2) + (coil.Width / 2);
            p.Y = d;
            heatTransferPtOut.Offset = new Point2DExtended(p);
           
            if (!(ConnectionPoints.Contains("Heat Transfer Outlet")))
            {
                heatTransferPtOut.Name = "Heat Transfer Outlet";
                heatTransferPtOut.Product = "Tank Coils Outlet";
                ConnectionPoints.Add(heatTransferPtOut);
            }
        }
    }
    /// <summary>
    /// Both missing points are added under the inlet check alone. Base points are positioned before
    /// coil points, and coloring follows positioning.
    /// </summary>
    protected override void OnAddToDiagram(Document document)
    {
        base.OnAddToDiagram(document);
        // need to add the Points to the right collection
        if (heatTransferPtIn != null)
        {
            if (!(ConnectionPoints.Contains("Heat Transfer Inlet")))
            {
                  ConnectionPoints.Add(heatTransferPtIn);
            }
            if (!(ConnectionPoints.Contains("Heat Transfer Outlet")))
            {
                ConnectionPoints.Add(heatTransferPtOut);
            }
        }

        PositionConnectionPoints();
        PositionCoilPoints();
        ColorAllConnectionPoints();
        // The tag corner is reset on every add to a diagram.
        EquipmentTagAndPosition.Position = eEquipmentTagPosition.TopRight;
    }

    protected override void OnElementPointsChanging(Type type, EventArgs e)
    {
      base.OnElementPointsChanging(type, e);
    }
        #endregion
    #region PROPERTIES    
    
    /// <summary>
    /// An unchanged value skips the events; a change raises them under the name
    /// coilEquipmentTagAndPosition.
    /// </summary>
    [Category("Process Unit")]
    [System.ComponentModel.Description("The equipment number or tag.")]
    [CycadElement()]
    public EquipmentTagAndPositionNew CoilTagAndPosition
    {
      get
      {
        return coil.EquipmentTagAndPosition;
      }
      set
      {
        if (coil.EquipmentTagAndPosition != value)
        {
          RaisePropertyChangingEvent("coilEquipmentTagAndPosition", false);

          coil.EquipmentTagAndPosition = value;

          Invalidate();
          RaisePropertyChangedEvent("coilEquipmentTagAndPosition", false);
        }
      }
    }

    public ValleDex.Coils Coil
    {
        get
        {
            return coil;
        }
       
    }
    /// <summary>
    /// A change invalidates the element, so the next DrawCoil applies the new placement.
    /// </summary>
    [Category("Process Unit")]
    [System.ComponentModel.Description("The equipment number or tag.")]
    [CycadElement()]
    public eCoilPosition CoilPosition
    {
        get
        {
            return coil.CoilPosition;
        }
        set
        {
            if (coil.CoilPosition != value)
            {
                RaisePropertyChangingEvent("CoilPosition", false);

                coil.CoilPosition = value;

                Invalidate();
                RaisePropertyChangedEvent("CoilPosition", false);
            }
        }
    }

    [Category("Process Unit")]
    [System.ComponentModel.Description("The equipment number or tag.")]
    [CycadElement()]
    public EquipmentTagAndPositionNew EquipmentTagAndPosition
    {
        get
        {
            return base.EquipmentTagAndPosition;
        }
        set
        {
            if (base.EquipmentTagAndPosition != value)
            {
                RaisePropertyChangingEvent("EquipmentTagAndPosition", false);

                base.EquipmentTagAndPosition = value;

                Invalidate();
                RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
            }
        }
    }

    /// <summary>
    /// Each read copies the equipment choice into heatTransferEquipment and invalidates the
    /// element.
    /// </summary>
    [Category("EnergyBalance")]
    [CycadElement()]
    [System.ComponentModel.Description("Set the information required in order to calculate the heat transfer to the equipment.")]
    public HeatTransfer HeatTransfer
    {
        get
        {
            heatTransferEquipment = heatTransfer.HeatTransferEquipment;
            Invalidate();
            return heatTransfer;
        }
        set
        {
            if (heatTransfer != value)
            {
                RaisePropertyChangingEvent("HeatTransfer");

                heatTransfer = value;

                Invalidate();
                RaisePropertyChangedEvent("HeatTransfer");
            }
        }
    }

    #endregion
  }
}
