/*
 * Draws and stores an agitated tank whose ports sit at the top, with its own Agitator sub-object.
 * The agitator is not a child composite, so on every DrawShape it is resized and repositioned in
 * absolute coordinates from the tank's bounding rectangle, then rendered with a thinner outline.
 * Cloning and serialization carry the agitator alongside the base tank data. Properties pass tag,
 * position and type edits through to the agitator and invalidate the drawing.
 */
using System;
using System.Resources;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;

using DorvoTec;

namespace ValleDex
{
	/// <summary>
	/// Summary description for TankAgitatedTopOfftake.
	/// </summary>
	[TypeConverter(typeof(CycadElementTypeConverter))]
  [CustomElementTypeAttribute("TankAgitatedTopOfftake", "Syterix", "Steady State")]
	internal class TankAgitatedTopOfftake : TankGeneric
	{
		#region Constructors

		public TankAgitatedTopOfftake()
			: base()
    {
      // Applying ~0 sets every bit of the ConnectorRouting value.
      agitator.Behavior.ConnectorRouting = (ConnectorRouting)~0;

      PortPosition = eTankPortPosition.Top;
    }

    [Description("Constructor.")]
    protected TankAgitatedTopOfftake(StructuredDeserializationArchive archive) : base(archive)
    {}

    #endregion // Constructors

    #region Clone

    /// <summary>
    /// The agitator is cloned so that the copy gets its own instance instead of sharing this tank's
    /// agitator.
    /// </summary>
    protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
    {
      base.CloneInternals (shallowCopy, resetNontransferableData);

      TankAgitatedTopOfftake typed = shallowCopy as TankAgitatedTopOfftake;
      if (null == typed)
        return;

      typed.agitator = (Agitator)this.agitator.Clone();
    }

    #endregion // Clone

    #region Serialization

    [Description("Serializes the object info part for the element.")]
    protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
    {
      base.SerializeObjectInfo (archive);
      // record version
      archive.WriteVersion (2, 0, 0, 7);

      // The agitator is written after the base data and the version, and DeserializeObjectInfo
      // reads it back in the same position.
      archive.WriteObject (agitator);
    }

    [Description("Deserializes the object info part for the element.")]
    protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
    {
      base.DeserializeObjectInfo (archive);
      // read version
      int version = archive.ReadVersion (2, 0, 0, 7);

      // A read object that is not an Agitator becomes null through "as".
      agitator = archive.ReadObject() as Agitator;
   }

    #endregion // Serialization

    #region Rendering

    /// <summary>
    /// The tank body is drawn before the agitator, so the agitator appears on top of it.
    /// </summary>
    protected override void DrawShape(IRenderEngine engine)
    {
      if (DrawingSelection == eDrawingSelection.Standard)
        DrawSymbol (engine);

      base.DrawShape(engine);
      // Draw agitator

      DrawAgitator(engine);
    }

    /// <summary>
    /// Has an empty body, so the Standard selection currently adds nothing to the drawing.
    /// </summary>
    void DrawSymbol(IRenderEngine engine)
    {
    }

    /// <summary>
    /// Worked example: a 2 by 4 bounding rectangle gives an agitator of 1 by 4.6 and a Y offset of
    /// -(4.6-4)-0.4 = -1.0. With a deep cone, the height drops by 0.8 to 3.8 and the Y offset
    /// becomes -1.8. The X offset is always zero, so the agitator stays centered horizontally.
    /// </summary>
    private void DrawAgitator(IRenderEngine engine)
    {
      double unitWidth=1;
      double unitHeight=1;

      unitWidth = BoundingRectangle.Width.Value/1;
      unitHeight = BoundingRectangle.Height.Value/1;
      this.agitator.Size = new Size2D(new MeasurementUnit(0.5*unitWidth, MeasurementUnitType.Meter),
        new MeasurementUnit(1.15*unitHeight, MeasurementUnitType.Meter));

      Point2D drawAgitator=new Point2D();
      drawAgitator = Location;
      Point2D computeOffsetPoint = new Point2D();
      // All locations are absolute values since the support components are not composite objects
      // move agitator to the center bottom of the unit
      // the offset point is relative to the center of the unit 
      computeOffsetPoint.X = (BoundingRectangle.Right-BoundingRectangle.Left)*0/1;
      // The first term uses the height just assigned, so this line must follow the Size
      // assignment.
      computeOffsetPoint.Y = -(this.agitator.Height-BoundingRectangle.Height)-(BoundingRectangle.Bottom-BoundingRectangle.Top)*0.1;
      if (this.Bottom == eTankBottom.DeepCone)
      {
        this.agitator.Height-=(BoundingRectangle.Bottom-BoundingRectangle.Top)*0.2;
        computeOffsetPoint.Y-=(BoundingRectangle.Bottom-BoundingRectangle.Top)*0.2; 
      }
      drawAgitator.Offset(computeOffsetPoint);
      this.agitator.Location = drawAgitator;
      this.agitator.Angle = base.Angle;
      // The agitator is drawn with a copy of the tank's style with a 0.35 mm outline. The tank's
      // own style is restored afterwards so that later drawing is not affected, and the temporary
      // style is disposed.
      using (Style agitatorStyle = new Style())
      {
        this.Style.CopyValue (agitatorStyle);
        agitatorStyle.OutlineProperties.Weight = new LineWeight( new MeasurementUnit(0.35, MeasurementUnitType.Millimeter));
        engine.Graphics.SetStyle (agitatorStyle);
        this.agitator.Render (engine);
        agitator.DrawTagText (engine);
        engine.Graphics.SetStyle (this.Style);
      }
    }
     
    /// <summary>
    /// After the base setup, this positions and colors the connection points, sets the agitator tag
    /// spacing to 0.8 m and places the equipment tag at the bottom center.
    /// </summary>
    protected override void OnAddToDiagram(Document document)
    {
      base.OnAddToDiagram (document);

      PositionConnectionPoints();
      this.AgitatorTagAndPosition.TagSpacing = new MeasurementUnit(0.8, MeasurementUnitType.Meter);
      ColorAllConnectionPoints(); 
      EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
    }

    #endregion	// Rendering

    #region Connection point handling

    protected override void OnElementPointsChanging(Type type, EventArgs e)
    {
      base.OnElementPointsChanging (type, e);
    }

    #endregion // Connection point handling

    #region Properties

    /// <summary>
    /// Reads and writes go straight to the agitator's tag object. A change invalidates the element
    /// so that the tag is redrawn.
    /// </summary>
    [Category("Process Unit"),CycadElementAttribute]
		[Description("The equipment number or tag.")]
		public EquipmentTagAndPositionNew AgitatorTagAndPosition
		{
      get { return this.agitator.EquipmentTagAndPosition;  }
			set {
        if (agitator.EquipmentTagAndPosition != value)
        {
          RaisePropertyChangingEvent ("EquipmentTagAndPosition", false); 
          this.agitator.EquipmentTagAndPosition = value;
          Invalidate();
          RaisePropertyChangedEvent ("EquipmentTagAndPosition", false); 
        }
      }
    }
    
		public Agitator Agitator
    {
      get {  return this.agitator;  }
    } 

    [Category("Process Unit"),CycadElementAttribute]
    [Description("The equipment number or tag.")]
    public eAgitatorType AgitatorType
    {
      get { return this.agitator.AgitationEquipment;  }
      set {
        if (agitator.AgitationEquipment != value)
        {
          RaisePropertyChangingEvent ("EquipmentTagAndPosition", false); 
          this.agitator.AgitationEquipment  = value;
          Invalidate();
          RaisePropertyChangedEvent ("EquipmentTagAndPosition", false); 
        }
      }
    }    

    [Category("Process Unit"),CycadElementAttribute]
    [Description("The equipment number or tag.")]
    public new EquipmentTagAndPositionNew EquipmentTagAndPosition
    {
	    get {	return base.EquipmentTagAndPosition;	}
      set {
        if (base.EquipmentTagAndPosition != value)
        {
          RaisePropertyChangingEvent ("EquipmentTagAndPosition", false); 
          base.EquipmentTagAndPosition = value;
          Invalidate();
          RaisePropertyChangedEvent ("EquipmentTagAndPosition", false); 
        }
      }
    }
    #endregion // Properties

    #region Data

    /// <summary>
    /// Created with the tank, replaced by Clone and by deserialization, and resized on every draw.
    /// </summary>
    public Agitator agitator = new Agitator();

    #endregion // Data

  }
}
