/*
 * Represents a tank with a bottom port that owns an Agitator sub-element. It serializes and clones
 * the agitator along with the tank. Each DrawShape call resizes and repositions the agitator from
 * the tank's bounds and then renders it after the base drawing, so it appears over the tank.
 * Property wrappers expose the agitator's tag and type and the tank's own tag to the property
 * grid, raising change events and invalidating the element so it redraws.
 */
using System;
using System.ComponentModel;
using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using DorvoTec;

namespace ValleDex
{
    /// <summary>
    /// High level class to represent a tank.
    /// </summary>
    [CustomElementTypeAttribute("TankAgitatedBottomOfftake", "Casey", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    class TankAgitated1 : TankGeneric
    {
        #region private data
        /// <summary>
        /// The tank owns this agitator. Clones get their own copy, and DrawAgitator overwrites its
        /// Size, Location and Angle on every draw.
        /// </summary>
        public Agitator agitator = new Agitator();
        #endregion

        #region constructors

        public TankAgitated1() :
            base()
        {
            agitator.Behavior.ConnectorRouting = ConnectorRouting.None;

            // Ports are placed at the bottom of the tank. This is set only in the default
            // constructor, so the deserialization constructor relies on the base restoring it.
            this.PortPosition = eTankPortPosition.Bottom;
        }

        #endregion

        #region serialization/deserialization

        /// <summary>
        /// Constructor.
        /// </summary>
        [Description("Constructor.")]
        protected TankAgitated1(StructuredDeserializationArchive archive)
            : base(archive)
        {

        }

        /// <summary>
        /// Clones all derived pieces.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // Base cloning runs for any copy, but only a TankAgitated1 copy gets its agitator
            // replaced with agitator.Clone() instead of sharing the reference.
            if (!(shallowCopy is TankAgitated1))
                return;

            (shallowCopy as TankAgitated1).agitator = agitator.Clone() as Agitator;
        }

        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // The agitator is written after the base data and version 2.0.0.7.
            // DeserializeObjectInfo reads the same sequence back.
            archive.WriteVersion(2, 0, 0, 7);
            archive.WriteObject(agitator);
           
        }

        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion(2, 0, 0, 7);
            // If the stored object is not an Agitator, the as-cast leaves the field null.
            agitator = archive.ReadObject() as Agitator;
          
        }

        #endregion

        #region rendering

        /// <summary>
        /// The agitator is drawn last, after the base shape, so it sits on top of the tank drawing.
        /// </summary>
        protected override void DrawShape(IRenderEngine engine)
        {
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }

            base.DrawShape(engine);

            DrawAgitator(engine);
        }

        private void DrawSymbol(IRenderEngine engine)
        {
        }

        /// <summary>
        /// The raw Value numbers of the bounding width and height are used as millimetre counts,
        /// since dividing by 1.0 changes nothing. For a tank 10 wide and 20 high, the agitator
        /// becomes 5 mm wide and 23 mm high.
        /// </summary>
        private void DrawAgitator(IRenderEngine engine)
        {
            double wFactor = 1.0;
            double hFactor = 1.0;
            wFactor = BoundingRectangle.Width.Value / 1.0;
            hFactor = BoundingRectangle.Height.Value / 1.0;

            agitator.Size = new Size2D(new MeasurementUnit(0.5 * wFactor, MeasurementUnitType.Millimeter),
                new MeasurementUnit(1.15 * hFactor, MeasurementUnitType.Millimeter));

            
            Point2D location = new Point2D();
            location = this.Location;
            // set the height of the agitator to sit in the side of the tank
            var dLocationOffset = new Point2D();
            // A deep cone bottom lifts the agitator by 20% of the tank height. Otherwise it is
            // lifted by the agitator's overhang above the tank height plus 10% of that height. For
            // a height of 20 and an agitator 23 high: -(23-20)-2 = -5.
            if (Bottom == eTankBottom.DeepCone)
            {
                dLocationOffset.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                dLocationOffset.Y = -(BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.2;
            }
            else
            {
                dLocationOffset.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                dLocationOffset.Y = (-(agitator.Height - BoundingRectangle.Height) - (BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.1);
            }

            location.Offset(dLocationOffset);

            agitator.Location = location;

            // The agitator turns with the tank.
            agitator.Angle = Angle;

            // The element style is copied with a 0.45 pt outline weight for the agitator and its
            // tag. The element Style is restored before changedStyle is disposed.
            using (Style changedStyle = new Style())
            {
                Style.CopyValue(changedStyle);
                changedStyle.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.45, MeasurementUnitType.Point));
                engine.Graphics.SetStyle(changedStyle);
                agitator.Render(engine);
                agitator.DrawTagText(engine);
                engine.Graphics.SetStyle(Style);
            }
        }

        #endregion

        #region Diagram Management

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
         
            // Connection points are positioned before coloring. The agitator's tag gets a 0.8 mm
            // spacing, and the tank's own tag is centred below.
            PositionConnectionPoints();

            agitator.EquipmentTagAndPosition.TagSpacing = new MeasurementUnit(0.8, MeasurementUnitType.Millimeter);
            
            ColorAllConnectionPoints();

            EquipmentTagAndPosition.Position = eEquipmentTagPosition.BottomCenter;
        }

        protected override void OnElementPointsChanging(Type type, EventArgs e)
        {
            base.OnElementPointsChanging(type, e);
        }
        #endregion

        #region Properties

        [Category("Process Unit")]
        [Description("The equipment number or tag.")]
        [CycadElement]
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
                    // Invalidate runs between the changing and changed events, so the diagram
                    // redraws with the agitator's new tag. The events use the name
                    // "EquipmentTagAndPosition".
                    RaisePropertyChangingEvent("EquipmentTagAndPosition", false);
                    agitator.EquipmentTagAndPosition = value;
                    Invalidate();
                    RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
                }
            }
        }

        public Agitator Agitator
        {
            get
            {
                return agitator;
            }
        }

        /// <summary>
        /// This reads and writes the agitator's AgitationEquipment. Its change events carry the
        /// name "EquipmentTagAndPosition", the same name the two tag properties use.
        /// </summary>
        [Category("Process Unit")]
        [Description("The equipment number or tag.")]
        [CycadElement]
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
        /// The new modifier hides the base property, so these attributes and the Invalidate call
        /// apply only when the tank is accessed as TankAgitated1. A base-typed reference reaches
        /// the base property directly.
        /// </summary>
        [Category("Process Unit")]
        [Description("The equipment number or tag.")]
        [CycadElement]
        public new EquipmentTagAndPositionNew EquipmentTagAndPosition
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
        #endregion
    }
}
