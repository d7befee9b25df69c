/*
 * Defines a tank diagram element that adds an agitator and a heat-transfer coil to the generic
 * tank and exposes their settings as editable properties. The element owns both parts: they are
 * cloned with it, and they are written to and read from the archive after the base data. On every
 * draw they are resized and placed from the tank's bounding rectangle. When the element is added
 * to a diagram, the heat-transfer inlet and outlet points are registered and placed at the coil's
 * vertical edges. Property setters follow one pattern: changing event, assignment, invalidation,
 * changed event.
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
   /// The agitator and coil are public fields, so outside code can replace them directly; the
   /// Agitator and Coil properties return these same instances.
   /// </summary>
   [CustomElementType("TankAgitatedCoils",
      "Syterix", 
      "Steady State")]
  [TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]
  class TankAgitatedCoils : TankGeneric , IProcessUnitResultsExtended
  {
      //agitator element
      public Agitator agitator = new Agitator();
      //coils position
      public Coils coil = new Coils();
      //construtor
      public TankAgitatedCoils() 
    {
        agitator.Behavior.ConnectorRouting = (ConnectorRouting)(-1);
      // Ports start at the bottom and heat transfer starts as jacketted, yet the coil is still
      // drawn and its points still added whatever this setting is.
      PortPosition = eTankPortPosition.Bottom;
      heatTransfer.HeatTransferEquipment = eHeatTransferEquipment.Jacketted;
    }
    #region CONSTRUCTION & SERIALIZATION
    /// <summary>
    /// Field initializers have already created a default agitator and coil before the base
    /// constructor runs, and DeserializeObjectInfo replaces them when it reads the archive.
    /// </summary>
    [System.ComponentModel.Description("Constructor.")]
    protected TankAgitatedCoils(StructuredDeserializationArchive archive)
      : base(archive)
    {
       
    }
    #endregion
    #region CLONING
    /// <summary>
    /// Base cloning runs first; then, only when the copy is of this type, its agitator and coil are
    /// replaced with clones of this element's own.
    /// </summary>
    protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
    {
      base.CloneInternals(shallowCopy, resetNontransferableData);
      if (!(shallowCopy is TankAgitatedCoils))
        return;
      (shallowCopy as TankAgitatedCoils).agitator =(Agitator)agitator.Clone();
      (shallowCopy as TankAgitatedCoils).coil = (Coils)coil.Clone();
        
    }
    #endregion
    #region SERIALIZATION
    [System.ComponentModel.Description("Serializes the object info part for the element.")]
    protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
    {
      base.SerializeObjectInfo(archive);

      // Writes the version stamp, then the agitator, then the coil; DeserializeObjectInfo reads
      // the same version and the same order, so a change here must be made there too.
      archive.WriteVersion(2, 0, 0, 7);
      archive.WriteObject(agitator);
      archive.WriteObject(coil);

    }
    [System.ComponentModel.Description("Deserializes the object info part for the element.")]
    protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
    {
      base.DeserializeObjectInfo(archive);

      archive.ReadVersion(2, 0, 0, 7);
      // The as casts leave a field null if the archive holds another type at that position, and
      // both fields are used later when drawing.
      agitator = archive.ReadObject() as Agitator;
      coil = archive.ReadObject() as Coils;
       

    }
    #endregion

    #region RENDER SHAPE
    /// <summary>
    /// Draws the empty symbol hook for the standard selection, then the base tank, then the
    /// agitator and coil on top of it.
    /// </summary>
    protected override void DrawShape(IRenderEngine engine)
    {
      if (DrawingSelection == eDrawingSelection.Standard)
      {
        DrawSymbol(engine);
      }
      base.DrawShape(engine);

      DrawAgitator(engine);
      DrawCoil(engine);
    }
    private void DrawSymbol(IRenderEngine engine)
    {

    }

    /// <summary>
    /// The bounding rectangle's numeric width and height act as scale factors read as meters, so a
    /// 2 by 4 rectangle gives a 0.8 by 1.0 coil.
    /// </summary>
    private void DrawCoil(IRenderEngine engine)
    {
        Coils c1 = coil;

        double hsfac = 1;
        double vsfac = 1;
        hsfac = this.BoundingRectangle.Width.Value / 1;
        vsfac = this.BoundingRectangle.Height.Value / 1;

        c1.Size = new Size2D(new MeasurementUnit((0.4) * hsfac, MeasurementUnitType.Meter), new MeasurementUnit((0.25) * vsfac, MeasurementUnitType.Meter));
        Point2D p1 = new Point2D();
        p1 = this.Location;
        Point2D pTemp = new Point2D();
        // A radial coil is turned 90 degrees and moved left by half the rectangle width less half
        // the coil height: width 2 and coil height 1.0 give -1 + 0.5 = -0.5. Other positions keep
        // the element location and whatever angle the coil already has.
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
            // The element style is copied into the coil's own style, so each draw overwrites any
            // coil style; the outline is then thinned to 0.35 mm before rendering.
            Style.CopyValue(c1.Style);

            // set alternate line settings
            c1.Style.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.35, MeasurementUnitType.Millimeter));

            // render the shape itself
            c1.Render(engine);
            c1.DrawTagText(engine);
        }
    }
  /// <summary>
  /// The agitator is 0.5 of the width by 1.15 of the height and is centred horizontally. Its Y
  /// offset subtracts its overhang past the tank height plus a tenth of that height: height 4 gives
  /// an agitator height of 4.6 and an offset of -(0.6) - 0.4 = -1.0.
  /// </summary>
  private void DrawAgitator(IRenderEngine engine)
    {
        double hsfac = 1;
        double vsfac = 1;
        hsfac = this.BoundingRectangle.Width.Value / 1;
        vsfac = this.BoundingRectangle.Height.Value / 1;

        agitator.Size = new Size2D(new MeasurementUnit((0.5) * hsfac, MeasurementUnitType.Meter), new MeasurementUnit((1.15) * vsfac, MeasurementUnitType.Meter));
        Point2D p1 = new Point2D();
        p1 = this.Location;
        Point2D pTemp = new Point2D();
        pTemp.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0;
        pTemp.Y = -((agitator.Height - this.BoundingRectangle.Height) ) - (this.BoundingRectangle.Bottom - this.BoundingRectangle.Top) * 0.1;
        // Deep-cone bottoms replace that offset with a fixed 20% of the height, which is -0.8 for
        // height 4.
        if (this.Bottom == eTankBottom.DeepCone)
        {
            pTemp.Y = -(this.BoundingRectangle.Bottom - this.BoundingRectangle.Top) * 0.20;
        }
        p1.Offset(pTemp);
        agitator.Location = p1;
        // The agitator follows the element's rotation, while the coil's angle is set only for
        // radial placement.
        agitator.Angle = this.Angle;
        using (Style stylesave = new Style())
        {
            // A temporary copy of the element style carries the 0.45 mm outline into the graphics
            // state, and the element style is restored afterwards so later drawing is unaffected.
            Style.CopyValue(stylesave);

            // set alternate line settings
            stylesave.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.45, MeasurementUnitType.Millimeter));

            // render the shape itself
            engine.Graphics.SetStyle(stylesave);
            agitator.Render(engine);
            agitator.DrawTagText(engine);

            engine.Graphics.SetStyle(this.Style);
        }
    }
    /// <summary>
    /// Places both heat-transfer points on the element's vertical axis with relative positioning.
    /// The inlet sits at half the height minus half the coil width and the outlet at half the
    /// height plus it, so height 4 and coil width 0.8 give 1.6 and 2.4. Each point is named and
    /// added only when no entry of that name exists, so repeated calls only move the points.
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
                // Only the outlet gets a product label.
                heatTransferPtOut.Product = "Tank Coils Outlet";
                ConnectionPoints.Add(heatTransferPtOut);
            }
        }
    }
    /// <summary>
    /// Adds the inlet and outlet to ConnectionPoints when they are missing, with both additions
    /// resting on the inlet check. Base points are positioned before coil points, and coloring
    /// waits until all points are placed.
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
        // The agitator tag spacing and the main tag corner are reset on every add to a diagram,
        // which overrides earlier edits.
        AgitatorTagAndPosition.TagSpacing = new MeasurementUnit(0.8, MeasurementUnitType.Meter);
        ColorAllConnectionPoints();
      EquipmentTagAndPosition.Position = eEquipmentTagPosition.TopRight;
    }

    protected override void OnElementPointsChanging(Type type, EventArgs e)
    {
      base.OnElementPointsChanging(type, e);
    }
        #endregion
    #region PROPERTIES    
    /// <summary>
    /// Exposes the agitator's tag and skips the setter's events when the value is unchanged.
    /// </summary>
    [Category("Process Unit")]
    [System.ComponentModel.Description("The equipment number or tag.")]
    [CycadElement()]
    public EquipmentTagAndPositionNew AgitatorTagAndPosition
    {
      get
      {
        return agitator.EquipmentTagAndPosition;
      }
      set
      {
        if (agitator.EquipmentTagAndPosition != value)
        {
          RaisePropertyChangingEvent("EquipmentTagAndPosition", false);

          agitator.EquipmentTagAndPosition = value;

          Invalidate();
          RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
        }
      }
    }

    public ValleDex.Agitator Agitator
    {
        get
        {
            return agitator;
        }
    }

    /// <summary>
    /// Change events for this property are raised under the name EquipmentTagAndPosition, so
    /// listeners keyed on property name see it as a tag change.
    /// </summary>
    [Category("Process Unit")]
    [System.ComponentModel.Description("The equipment number or tag.")]
    [CycadElement()]
    public eAgitatorType AgitatorType
    {
        get
        {
            return agitator.AgitationEquipment;
        }
        set
        {
            if (agitator.AgitationEquipment != value)
            {
                RaisePropertyChangingEvent("EquipmentTagAndPosition", false);

                agitator.AgitationEquipment = value;

                Invalidate();
                RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
            }
        }
    }
    /// <summary>
    /// Events use the name coilEquipmentTagAndPosition.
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
    /// A change invalidates the element, and the next DrawCoil applies or skips the radial rotation
    /// and offset.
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

    /// <summary>
    /// Forwards to the base tag with the same compare, notify and invalidate steps.
    /// </summary>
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
    /// Each read copies the equipment choice from heatTransfer into the heatTransferEquipment field
    /// and invalidates the element, so that field is refreshed whenever the getter runs.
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
