/*
 * Models a carbon-in-leach/pulp tank as a diagram element. It draws a flat-bottomed tank with a
 * dashed screen mark, an agitator and a submerged pump cell, and places its named connection
 * points. It also holds the carbon transfer rate, the carbon loss and the per-component screen
 * factors. The factors live in a list of Separation objects that UpdateComponentsList rebuilds in
 * ComponentsList order, and that cloning, archive serialization and XmlProcessUnit carry along.
 * Each draw resizes and moves the agitator and pump cell from the tank's current bounding
 * rectangle.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Collections;
using System.Resources;
using System.Windows.Forms;
using System.Xml.Serialization;

using IxdaLio;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

using DorvoTec;


namespace ValleDex
{
	/// <summary>
	/// Summary description for CIL.
	/// </summary>
	[CustomElementType("TankCILCIP", "Syterix", "Steady State")] //Name, Type, SubType]
    [System.ComponentModel.TypeConverter(typeof(CycadElementTypeConverter))]
    internal class TankCILCIP : TankGeneric, ISeparator
    {
        /// <summary>
        /// Screen factors, one Separation per process component. UpdateComponentsList builds the
        /// list, and SerializeObjectInfo writes it after the other parts.
        /// </summary>
        private ArrayList separationsList = new ArrayList();

        /// <summary>
        /// Child elements owned by the tank. DrawAgitator and DrawPumpCell overwrite their size,
        /// location and angle on every draw, so values set on them elsewhere are replaced at the
        /// next draw.
        /// </summary>
        public Agitator agitator = new Agitator();
        public PumpSubmerged pumpcell = new PumpSubmerged();
      
        /// <summary>
        /// Backing fields for CarbonTransferRate and CarbonLoss. Both are cloned, archived and
        /// exported to XML.
        /// </summary>
        MassFlowAndUnit transferRate = new MassFlowAndUnit();
        ValueAndPercentage carbonLoss = new ValueAndPercentage();

        /// <summary>
        /// Default construction for a new element; the archive constructor below does not run this
        /// body.
        /// </summary>
        public TankCILCIP()
        {
            this.agitator.Behavior.ConnectorRouting = (ConnectorRouting) (-1);
            this.pumpcell.Behavior.ConnectorRouting = (ConnectorRouting)(-1);

            // Ports sit on the top of the tank by default.
            this.PortPosition = eTankPortPosition.Top;
        }

        /// <summary>
        /// Used when loading from an archive. Field initializers still run, so separationsList
        /// starts as an empty list before any deserialized entries are added.
        /// </summary>
        [System.ComponentModel.Description("Constructor.")]
        protected TankCILCIP(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        /// <summary>
        /// Deep-copies the tank's own parts into shallowCopy after the base class has copied its
        /// share.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // A copy of another type only gets the base state. ArrayList.Clone is shallow, so each
            // Separation is cloned too and the copy's factors are its own.
            if (!(shallowCopy is TankCILCIP))
                return;

            ((TankCILCIP)shallowCopy).agitator = (Agitator)((agitator).Clone());
            ((TankCILCIP)shallowCopy).pumpcell = (PumpSubmerged)((pumpcell).Clone());
            ((TankCILCIP)shallowCopy).transferRate = (MassFlowAndUnit)transferRate.Clone();
            ((TankCILCIP)shallowCopy).carbonLoss = (ValueAndPercentage)carbonLoss.Clone();
            ((TankCILCIP)shallowCopy).SeparationsList = (ArrayList)this.SeparationsList.Clone();
            for (int i = 0; i < this.SeparationsList.Count; i++)
            {
                ((TankCILCIP)shallowCopy).SeparationsList[i] = ((Separation)this.SeparationsList[i]).Clone();
            }
            
        }

        /// <summary>
        /// Writes the tank's parts after the base data under version 2.0.0.8. The write order here
        /// must match the read order in DeserializeObjectInfo.
        /// </summary>
        [System.ComponentModel.Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            archive.WriteVersion(2, 0, 0, 8);

            archive.WriteObject(agitator);
            archive.WriteObject(pumpcell);
            archive.WriteObject(transferRate);
            archive.WriteObject(carbonLoss);

            // The count is written before the entries so the reader knows how many objects to read
            // back.
            archive.Write(this.separationsList.Count);
            for (int i = 0; i < this.separationsList.Count; i++)
            {
                archive.WriteObject(this.separationsList[i]);
            }

        }

        [System.ComponentModel.Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            // v is the version stored in the archive, and it decides below which fields the
            // archive holds.
            int v = archive.ReadVersion(2, 0, 0, 8);

            // Each read uses as, so an object of an unexpected type becomes null instead of
            // throwing.
            agitator = archive.ReadObject() as Agitator;
            pumpcell = archive.ReadObject() as PumpSubmerged;
            transferRate = archive.ReadObject() as MassFlowAndUnit;
            carbonLoss = archive.ReadObject() as ValueAndPercentage;

            if (v > DottedVersion.BuildVersion(2, 0, 0, 7))
            {
                int count = archive.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    this.separationsList.Add(archive.ReadObject() as Separation);
                }
            }
        }

        /// <summary>
        /// Draws in layers: the symbol, then the base tank outline, then the screen mark, agitator
        /// and pump cell over it.
        /// </summary>
        protected override void DrawShape(IRenderEngine engine)
        {
            // Bottom is forced to Flat on every draw, which also selects the flat layout in
            // PositionConnectionPoints.
            Bottom = eTankBottom.Flat;

            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }

            base.DrawShape(engine);

            DrawScreen(engine);
            DrawAgitator(engine);

            // The pump cell is drawn without its motor.
            this.pumpcell.addMotor = false;
            DrawPumpCell(engine);
        }

        private void DrawSymbol(IRenderEngine engine)
        {
        }

        private void DrawScreen(IRenderEngine engine)
        {
            // Draws an L-shaped mark near the top right: a line down from the top edge at 80% of
            // the width, then across to 90%. For a tank 10 units wide starting at 0, LineWeight is
            // 1. The line drops at x = 8 by 7 × 0.05 mm = 0.35 mm, then runs to x = 9.
            Point2D p1 = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit Witdh;
            Witdh = this.BoundingRectangle.Right - this.BoundingRectangle.Left;
            MeasurementUnit LineWeight;
            LineWeight = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.1f;

            MeasurementUnit m = new MeasurementUnit(0.05, MeasurementUnitType.Millimeter);
            Point2D p2 = new Point2D();
            Point2D p3 = new Point2D();

            Polyspline spline = new Polyspline();
            Line l = new Line();
 
            p2.X = p1.X + Witdh - LineWeight * 2;
            p2.Y = p1.Y;
            p3.X = p1.X + Witdh - LineWeight * 2;
            p3.Y = p1.Y + m * 7;            
            l = new Line(p2, p3);
            spline.AddToTail(l);

            p2 = p3;
            p3.X = p1.X + Witdh - LineWeight;
            p3.Y = p2.Y;
            l = new Line(p2, p3);
            spline.AddToTail(l);

            // A temporary dashed 0.35 mm style is applied for the spline, then the element's own
            // style is set back so later drawing is unaffected.
            using (Style style = new Style())
            {
                style.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.35, MeasurementUnitType.Millimeter));
                style.OutlineProperties.DashStyle = LineDashStyle.Dash;
                engine.Graphics.SetStyle(style);
                Rendering.FillGeometryPrimitive(engine, spline);
                Rendering.DrawGeometryPrimitive(engine, spline);
                engine.Graphics.SetStyle(this.Style);
            }
        }

        private void DrawPumpCell(IRenderEngine engine)
        {
            double pumpCellScaleX = 1.0;
            double pumpCellScaleY = 1.0;

            // Dividing by 1.0 leaves the value as it is, so the scale factors equal the bounding
            // width and height values.
            pumpCellScaleX = this.BoundingRectangle.Width.Value / 1.0;
            pumpCellScaleY = this.BoundingRectangle.Height.Value / 1.0;

            // The pump cell is 15% of the tank width by 60% of its height; a 20 by 40 tank gives a
            // 3 by 24 mm pump cell.
            pumpcell.Size = new Size2D(new MeasurementUnit(0.15 * pumpCellScaleX, MeasurementUnitType.Millimeter),
                                   new MeasurementUnit(0.6 * pumpCellScaleY, MeasurementUnitType.Millimeter));

            Point2D location;
            location = this.Location;
            // Shifted from the tank's location by plus 20% of the width and minus 40% of the
            // height.
            location.Offset(new Point2D() { X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.2,
                Y = -(this.BoundingRectangle.Bottom - this.BoundingRectangle.Top) * 0.4 });
            

            this.pumpcell.Location = location;
            // The pump cell follows the tank's rotation.
            this.pumpcell.Angle = this.Angle;

            using (Style styleTemp = new Style())
            {
                Style.CopyValue(pumpcell.Style);
                pumpcell.Style.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.35, MeasurementUnitType.Millimeter));


                this.pumpcell.Render(engine);
                this.pumpcell.DrawTagText(engine);
            }
        }

        private void DrawAgitator(IRenderEngine engine)
        {
            double agitatorScaleX = 1.0;
            double agitatorScaleY = 1.0;

            // As for the pump cell, these scale factors are just the bounding width and height
            // values.
            agitatorScaleX = this.BoundingRectangle.Width.Value / 1.0;
            agitatorScaleY = this.BoundingRectangle.Height.Value / 1.0; 

            // The agitator is half the tank width and 115% of its height.
            this.agitator.Size = new Size2D(new MeasurementUnit(0.5 * agitatorScaleX, MeasurementUnitType.Millimeter),
                                   new MeasurementUnit(1.15 * agitatorScaleY, MeasurementUnitType.Millimeter));

            Point2D agitatorLocation;
            agitatorLocation = this.Location;        

    
            Point2D offset;
            offset = new Point2D();
            offset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0;
            // The first term removes the extra 15% of height, and a further minus 10% of the
            // height is added. For a tank height of 40 the agitator is 46 tall, so Y = -(46 - 40)
            // - 4 = -10.
            offset.Y = -(this.agitator.Height - this.BoundingRectangle.Height)-(this.BoundingRectangle.Bottom - this.BoundingRectangle.Top) * 0.1;

            // A deep cone bottom shortens the agitator by 20% of the tank height and shifts it by
            // the same amount. DrawShape sets Bottom to Flat just before calling this method.
            if (this.Bottom == eTankBottom.DeepCone)
            {
                this.agitator.Height -= (this.BoundingRectangle.Bottom - this.BoundingRectangle.Top) * 0.2;
                offset.Y -= (this.BoundingRectangle.Bottom - this.BoundingRectangle.Top) * 0.2;
            }           

            agitatorLocation.Offset(offset);

            this.agitator.Location = agitatorLocation;
            this.agitator.Angle = this.Angle;

            // Uses a 0.45 mm outline for the agitator, and the element's own style is set back
            // after rendering.
            using (Style styleTemp = new Style())
            {
                Style.CopyValue(styleTemp);
                styleTemp.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.45, MeasurementUnitType.Millimeter));
                engine.Graphics.SetStyle(styleTemp);

                this.agitator.Render(engine);
                this.agitator.DrawTagText(engine);

                engine.Graphics.SetStyle(this.Style); 
            }  
        }

        /// <summary>
        /// Runs when the tank is placed on a diagram: connection points are positioned and colored,
        /// and the tag placements are set.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
		{
            base.OnAddToDiagram(document);

			// Position the Connection points
            PositionConnectionPoints();

            // Position the Agitator tag
            this.AgitatorTagAndPosition.TagSpacing = new MeasurementUnit(0.8, MeasurementUnitType.Millimeter);
            // Color the Connection points
            ColorAllConnectionPoints();

            // The tank's own tag goes to the middle right.
            this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleRight;
        }

        protected override void OnElementPointsChanging(Type type, EventArgs e)
        {
            base.OnElementPointsChanging(type, e); 
        }

       

        #region Properties

        /// <summary>
        /// Exposes the agitator's tag settings as a tank property; the change events are raised
        /// under the name EquipmentTagAndPosition.
        /// </summary>
        [System.ComponentModel.Category("Process Unit")]
        [System.ComponentModel.Description("The equipment number or tag.")]
        [CycadElement]
        public EquipmentTagAndPositionNew AgitatorTagAndPosition
        {
            get
            {
                return this.agitator.EquipmentTagAndPosition;
            }
            set
            {
                if (this.agitator.EquipmentTagAndPosition != value)
                {
                    RaisePropertyChangingEvent("EquipmentTagAndPosition");

                    this.agitator.EquipmentTagAndPosition = value;
                    Invalidate();

                    RaisePropertyChangedEvent("EquipmentTagAndPosition");
                }
            }
        }

        /// <summary>
        /// Read-only access to the owned agitator; the instance is replaced only by cloning or
        /// deserialization.
        /// </summary>
        public Agitator Agitator
        {
            get
            {
                return agitator;
            }
        }

        /// <summary>
        /// Passes through to the agitator's AgitationEquipment and redraws on a change, again
        /// raising events named EquipmentTagAndPosition.
        /// </summary>
        [System.ComponentModel.Category("Process Unit")]
        [System.ComponentModel.Description("The equipment number or tag.")]
        [CycadElement]
        public eAgitatorType AgitatorType
        {
            get
            {
                return this.agitator.AgitationEquipment;
            }
            set
            {
                if (this.agitator.AgitationEquipment != value)
                {
                    RaisePropertyChangingEvent("EquipmentTagAndPosition");

                    this.agitator.AgitationEquipment = value;
                    Invalidate();

                    RaisePropertyChangedEvent("EquipmentTagAndPosition");
                }
            }
        }

        /// <summary>
        /// Hides the base property so that a change raises change events and redraws the element;
        /// the value itself stays stored in the base.
        /// </summary>
        [System.ComponentModel.Category("Process Unit")]
        [System.ComponentModel.Description("The equipment number or tag.")]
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
                    RaisePropertyChangingEvent("EquipmentTagAndPosition");

                    base.EquipmentTagAndPosition = value;
                    Invalidate();

                    RaisePropertyChangedEvent("EquipmentTagAndPosition");
                }
            }
        }

        /// <summary>
        /// Hides the base Bypass so a change raises change events with the extra true argument; the
        /// setter does not call Invalidate itself.
        /// </summary>
        [System.ComponentModel.Category("Calculation")]
        [System.ComponentModel.Description("Enter whether the unit is on bypass")]
        [Hookable( true ), Recordable( true ), InvalidateOnChanged( true )]
        [CycadElement]
        public new bool Bypass
        {
            get
            {
                return base.Bypass;
            }
            set
            {
                if (base.Bypass != value)
                {
                    RaisePropertyChangingEvent("Bypass", true);

                    base.Bypass = value;

                    RaisePropertyChangedEvent("Bypass", true);
                }
            }
        }

        /// <summary>
        /// Slurry mass flow used as the carbon transfer rate; XmlProcessUnit exports its MassFlow
        /// and Unit.
        /// </summary>
        [System.ComponentModel.Category("Calculation")]
        [System.ComponentModel.Description("The rate at which carbon is transfered - specified as the slurry mass flow.")]
        [CycadElement]
        public MassFlowAndUnit CarbonTransferRate
        {
            get
            {
                return transferRate;
            }
            set
            {
                if (transferRate != value)
                {
                    RaisePropertyChangingEvent("CarbonTransferRate");

                    transferRate = value;
                    Invalidate();

                    RaisePropertyChangedEvent("CarbonTransferRate");
                }
            }
        }

        /// <summary>
        /// XmlProcessUnit exports its Percentage and Unit.
        /// </summary>
        [System.ComponentModel.Category("Calculation")]
        [System.ComponentModel.Description("The percentage at which carbon is lost through the screen.")]
        [CycadElement]
        public ValueAndPercentage CarbonLoss
        {
            get
            {
                return carbonLoss;
            }
            set
            {
                if (carbonLoss != value)
                {
                    RaisePropertyChangingEvent("CarbonLoss");

                    carbonLoss = value;
                    Invalidate();

                    RaisePropertyChangedEvent("CarbonLoss");
                }
            }
        }

        /// <summary>
        /// Property-grid entry that opens the screen factor editor.
        /// </summary>
        [XmlIgnore]
        [System.ComponentModel.Category("Calculation")]
        [System.ComponentModel.Description("Factors for allowing material through the screen. A factor of 0.0 means that the " +
                            "component goes through the CIP/L screen, and a factor of 1.0 means it stays in the tank.")]
        [Hookable( true ), InvalidateOnChanged( true )]
        [MergableProperty(false)]
        [CycadElement]
        [Editor( typeof(UISeparatorBaseParameterEventEditor),
             typeof( UITypeEditor ) )]
        public string Separations
        {
            get
            {
                // This is display text only: the screen factors are edited through
                // UISeparatorBaseParameterEventEditor and kept in SeparationsList, and XmlIgnore keeps this
                // text out of XML serialization.
                return "Carbon screen";
            }
        }

        ///The List of component separations
        public ArrayList SeparationsList
        {
            // Returns the backing list itself, so a caller that changes its entries changes the
            // tank's factors without raising change events.
            get
            {
                if (this.separationsList != null)
                    return this.separationsList;
                else
                   return null; 
            }
            // Setting a different list instance raises change events around the swap;
            // CloneInternals uses this setter on the copy.
            set
            {
                if (this.separationsList != value)
                {
                    RaisePropertyChangingEvent("SeparationsList", true);

                    this.separationsList = value;

                    RaisePropertyChangedEvent("SeparationsList", true);
                }
            }
        }   

        /// <summary>
        /// Rebuilds separationsList in the order of ComponentsList and returns that same list
        /// instance. Existing separations are matched to components by ChemicalFormulaName and
        /// State and keep their factors. Separations with no matching component are dropped, and a
        /// component without one gets a new Separation with factor 0.0. When there are no
        /// separations at all, a zero-factor entry is made for every component.
        /// </summary>
        public ArrayList UpdateComponentsList()
        {
            bool found = false;
            int index = -1;
            int i = 0;
            int j = 0;

            ArrayList previousSeparations = new ArrayList();

            // Make sure the components are in the right order, if they are not set to zero
            for (i = 0; i < separationsList.Count; i++)
            {
                previousSeparations.Add(separationsList[i]);
            }

            // The list is cleared in place, so anyone holding a reference to it sees the rebuilt
            // contents.
            separationsList.Clear();

            if (previousSeparations.Count == 0)
            {
                for (i = 0; i < this.ComponentsList.Count; i++)
                {
                    previousSeparations.Add(new Separation(((ProcessComponent)ComponentsList[i]).ChemicalFormulaName,
                              ((ProcessComponent)ComponentsList[i]).State,
                              ((ProcessComponent)ComponentsList[i]).Component,
                              "0.0",
                              ""));
                }
            }

            // First pass: for each component in order, take the first earlier separation with the
            // same formula name and state. After the break, j still holds that matching index.
            for (i = 0; i < this.ComponentsList.Count; i++)
            {
                found = false;

                index = 0;
                  
                for (j = 0; j < previousSeparations.Count; j++)
                {
                    if ((((Separation)previousSeparations[j]).ChemicalFormulaName == ((ProcessComponent)this.ComponentsList[i]).ChemicalFormulaName) &&
                      (((Separation)previousSeparations[j]).State == ((ProcessComponent)ComponentsList[i]).State))
                    {
                        found = true;
                        break;
                    }
                    else
                    {
                        found = false;
                    }
                }

                if (found)
                {
                    this.separationsList.Add(previousSeparations[j]);
                }
            }

            // Second pass: insert a zero-factor Separation for each component that has none. After
            // a full failed scan, index is i; when the list is empty it stays 0. For components A,
            // B, C where only A and C had separations, the list is [A, C]. For B both checks fail,
            // index becomes 1, and inserting B gives [A, B, C].
            for (i = 0; i < this.ComponentsList.Count; i++)
            {
                found = false;
                index = 0;
                for (j = 0; j < this.separationsList.Count; j++)
                {
                    if ((((Separation)this.separationsList[j]).ChemicalFormulaName ==
                            ((ProcessComponent)this.ComponentsList[i]).ChemicalFormulaName) &&
                        (((Separation)this.separationsList[j]).State == ((ProcessComponent)this.ComponentsList[i]).State))
                    {
                        found = true;
                        break;
                    }
                    else
                    {
                        found = false;
                        index = i;
                    }
                }

                if (!found)
                {
                    this.separationsList.Insert(index, new Separation(((ProcessComponent)this.ComponentsList[i]).ChemicalFormulaName,
                              ((ProcessComponent)this.ComponentsList[i]).State,
                              ((ProcessComponent)this.ComponentsList[i]).Component,
                              "0.0",
                              "")); 
                }
            }

            return this.separationsList;
        } 
        #endregion

        #region IPlantProcessUnit

        [System.ComponentModel.Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                return "Carbon in Leach/Pulp Tank";
            }
        }

        [System.ComponentModel.Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Carbon in Leach/Pulp Tank";
            }
        }

        [System.ComponentModel.Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "CIL";
            }
        }

        /// <summary>
        /// Places named connection points as offsets from the tank's edges. Nothing is placed
        /// unless an Inlet point exists. In block drawing mode a separate layout is used; otherwise
        /// this method has a layout only for a flat bottom.
        /// </summary>
        protected override void PositionConnectionPoints()
        {
            if (ConnectionPoints.Contains("Inlet"))
            {
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }

                Point2D offset = new Point2D();

                    
                    if (Bottom == eTankBottom.Flat)
                    {
                        if (ConnectionPoints.Contains("Inlet"))
                        {
                            // Inlet sits on the top edge at minus 30% of the width; its vertical
                            // offset works out to zero. For a width of 10 the X offset is -3.
                            offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.3;
                            offset.Y = this.BoundingRectangle.Top - this.BoundingRectangle.Top;
                            ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.TopEdge;
                            ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
                        }

                        if (ConnectionPoints.Contains("Outlet"))
                        {
                            offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0;
                            // Since -(Top - Bottom) equals Bottom - Top, the Y offset is 15% of
                            // the height.
                            offset.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.15;
                            ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.BottomEdge;
                            ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);
                            // The product labels mark slurry leaving by Outlet and carbon leaving
                            // by Outlet2.
                            ConnectionPoints["Outlet"].Product = "CIL Slurry Product";
                        }

                        if (ConnectionPoints.Contains("Inlet2"))
                        {
                            // Mirrors Inlet at plus 30% of the width, with the default position
                            // type.
                            offset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.3;
                            offset.Y = this.BoundingRectangle.Top - this.BoundingRectangle.Top;
                            ConnectionPoints["Inlet2"].PositionType = default(ElementPointPositionType);
                            ConnectionPoints["Inlet2"].Offset = (Point2DExtended)(offset);
                        }

                        if (ConnectionPoints.Contains("Gas In"))
                        {
                            // Gas In is placed on the surface at plus 10% of the width and minus
                            // 20% of the height.
                            offset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.1;
                            offset.Y = -(this.BoundingRectangle.Bottom - this.BoundingRectangle.Top) * 0.2;
                            ConnectionPoints["Gas In"].PositionType = ElementPointPositionType.Surface;
                            ConnectionPoints["Gas In"].Offset = (Point2DExtended)(offset);
                        }

                        if (ConnectionPoints.Contains("Vent"))
                        {
                            offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.2;
                            offset.Y = (this.BoundingRectangle.Bottom - this.BoundingRectangle.Top) * 0.0;
                            ConnectionPoints["Vent"].PositionType = ElementPointPositionType.BottomEdge;
                            ConnectionPoints["Vent"].Offset = (Point2DExtended)(offset);
                        }

                        if (ConnectionPoints.Contains("Outlet2"))
                        {
                            // Outlet2 shares the bottom edge with Outlet and Vent, at minus 30% of
                            // the width.
                            offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.3;
                            offset.Y = -(this.BoundingRectangle.Bottom - this.BoundingRectangle.Top) * 0.2;
                            ConnectionPoints["Outlet2"].PositionType = ElementPointPositionType.BottomEdge;
                            ConnectionPoints["Outlet2"].Offset = (Point2DExtended)(offset);
                            ConnectionPoints["Outlet2"].Product = "CIL Carbon Transfer";
                        }
                    }
              
            }
        }


        /// <summary>
        /// Adds the tank's parameters to the ParameterList node that the base class has written.
        /// </summary>
        public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);

            CycadXml xml = new CycadXml();

            System.Xml.XmlNode parameterList = node.SelectSingleNode("ParameterList");

            xml.AppendXmlParameterNode(parameterList, "Carbon Transfer Rate", this.transferRate.MassFlow, this.transferRate.Unit);

            xml.AppendXmlParameterNode(parameterList, "Carbon Loss", this.carbonLoss.Percentage, this.carbonLoss.Unit);

            xml.AppendXmlParameterNode(parameterList, "Bypass", this.Bypass.ToString(), "");

            // Separations are written only when the list has entries; the new Separation serves
            // only to write the whole list.
            if (this.SeparationsList.Count > 0)
            {
                Separation s = new Separation();
                s.XmlWriteSeparations(SeparationsList, parameterList as System.Xml.XmlElement);
            }

        }

        #endregion
    }
}
