/*
 * Draws and stores a schematic autoclave compartment, a tank element with a row of agitators, an
 * optional heating coil and named process connection points. The agitator list is kept the same
 * size as the agitator count by ChangeNumberAgitators, which the public constructor and the
 * NumberOfAgitators setter call. Deserialization instead rebuilds both the list and the count from
 * the archive. In standard mode DrawShape draws the body, agitators and coil, then the base shape,
 * then the agitators once more. The coil step adds or removes heat-transfer connection points
 * according to heatTransferEquipment, which the HeatTransfer getter copies from the heatTransfer
 * object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using static IxdaLio.DrariRix.Rendering;
using DorvoTec;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;

namespace ValleDex
{
    /// <summary>
    /// Beyond the base tank, the element's state is the compartment-wall flag, the agitator count
    /// and list, and the coil.
    /// </summary>
    [CustomElementType("AutoclaveMiddle", "Syterix", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]

    public class AutoclaveMiddle : TankBase
    {
        #region Creation
        /// <summary>
        /// When true, DrawAgitators draws a vertical divider between each pair of neighbouring
        /// agitators, so n agitators get n - 1 walls.
        /// </summary>
        private bool compartmentWalls;
        /// <summary>
        /// DrawAgitators loops this many times and indexes agitators by position, so the list must
        /// hold at least this many entries whenever the element is drawn.
        /// </summary>
        private int numberAgitators = 1;
        /// <summary>
        /// Index i is drawn in slot i, counting from the left of the body.
        /// </summary>
        private List<Agitator> agitators = new List<Agitator>();

        /// <summary>
        /// Sized and placed again on every DrawCoil call from the bounding rectangle; cloning and
        /// deserialization replace the instance outright.
        /// </summary>
        public Coils coil = new Coils();

        /// <summary>
        /// Sets a 2 by 2 inch default size, then grows the empty list to the initial count of one
        /// agitator.
        /// </summary>
        public AutoclaveMiddle()
        {
            Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Inch), new MeasurementUnit(2, MeasurementUnitType.Inch));

           
            ChangeNumberAgitators();
        }

        ///<summary>
        ///Constructor
        ///</summary>
        [Description("Constructor.")]
        protected AutoclaveMiddle(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }
        /// <summary>
        /// After the base copy, gives the copy its own coil and agitator objects, so that resizing
        /// or moving them while drawing the clone leaves this element's objects alone. If
        /// shallowCopy is not an AutoclaveMiddle, only the base copy happens. The count and wall
        /// flag are left as the shallow copy holds them.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
            if (shallowCopy as AutoclaveMiddle is null)
                return;
            var schematicElement = shallowCopy as AutoclaveMiddle;
            schematicElement.coil = (Coils)coil.Clone();
            // A fresh list is built so the copy never adds its clones to a list it may share with
            // this element.
            schematicElement.agitators = new List<Agitator>();
            foreach (var agitator in agitators)
                schematicElement.agitators.Add((Agitator)agitator.Clone());
        }
        #endregion
        #region Serialization
        ///<summary>
        ///Serializes the object info part for the element.
        ///</summary>
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            // The field order after this tag is the agitator count, each agitator, then the coil,
            // and DeserializeObjectInfo reads them back in that same order.
            archive.WriteVersion(2, 0, 0, 7);
           
            // The count goes first so the reader knows how many agitator objects follow.
            // numberAgitators itself is not written and is rebuilt from this count.
            archive.Write(agitators.Count);
            foreach (Agitator agitator in agitators)
            {
                archive.WriteObject(agitator);
            }

           archive.WriteObject(coil);



        }
        ///<summary>
        ///Deserializes the object info part for the element.
        ///</summary>
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            // Reads the version tag written by SerializeObjectInfo before reading any fields.
            archive.ReadVersion(2, 0, 0, 7);

            // The field initializer and the base constructor run before this, and the protected
            // archive constructor does not call ChangeNumberAgitators, so the list is filled only
            // from the archive; the agitator count read here is copied into numberAgitators.
            var count = archive.ReadInt32();
            numberAgitators = count;
            for (var i = 0; i < count; i++)
            {
                var agitator = archive.ReadObject() as Agitator;
                agitators.Add(agitator);
            }
            // The coil comes after the agitators, matching the write order.
            coil = archive.ReadObject() as Coils;
        }

        #endregion
        #region Rendering
        /// <summary>
        /// In Standard mode the symbol is drawn before base.DrawShape, so base drawing lands on top
        /// of it. The agitators are drawn again after the base, so they appear in every drawing
        /// mode.
        /// </summary>
        protected override void DrawShape(IRenderEngine engine)
        {
            if (DrawingSelection == eDrawingSelection.Standard)
                DrawSymbol(engine);
            base.DrawShape(engine);
            DrawAgitators(engine);
          
        }
        /// <summary>
        /// The body goes first because it fills the whole bounding rectangle, which would cover
        /// agitators or a coil drawn before it.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            DrawBody(engine);
            DrawAgitators(engine);
            DrawCoil(engine);
        }
        /// <summary>
        /// Fills the bounding rectangle and strokes three edges: the top, the bottom, and the left
        /// side from the bottom up to a point centerX / 2 below the top. The right side gets no
        /// line. Point names do not follow position; for example bottomLeft holds the top-right
        /// corner (Right, Top).
        /// </summary>
        private void DrawBody(IRenderEngine engine)
        {
            var centerX = new MeasurementUnit();

           
            // Despite its name this is half the width, not an X coordinate. For a 2 inch wide body
            // it is 1 inch, so the left edge stops 0.5 inch below the top.
            centerX = (BoundingRectangle.Right - BoundingRectangle.Left) / 2;
            var top = new Point2D
            {
                Y = BoundingRectangle.Top,
                X = BoundingRectangle.Left
            };
            var bottomLeft = new Point2D
            {
                Y = BoundingRectangle.Top,
                X = BoundingRectangle.Right
            };
            var leftBottom = new Point2D
            {
                Y = BoundingRectangle.Bottom,
                X = BoundingRectangle.Left
            };
            var rightBottom = new Point2D
            {
                Y = BoundingRectangle.Bottom,
                X = BoundingRectangle.Right
            };
            var left = new Point2D
            {
                Y = BoundingRectangle.Top + centerX / 2,
                X = BoundingRectangle.Left
            };
            var rightCenter = new Point2D
            {
                X = (BoundingRectangle.Left + BoundingRectangle.Right) / 2,
                Y = rightBottom.Y - centerX / 2,
            };
            var topCenter = new Point2D
            {
                X = (BoundingRectangle.Left + BoundingRectangle.Right) / 2,
                Y = bottomLeft.Y - centerX,

            };
            var agitatorBaseOne = new Point2D
            {
                X = rightCenter.X - centerX/4,
                Y = rightCenter.Y,

            };
            var agitatorBaseTwo = new Point2D
            {
                X = rightCenter.X + centerX / 4,
                Y = rightCenter.Y
            };
            var flowOutRightSide = new Point2D
            {
                Y = BoundingRectangle.Top + centerX / 2 + centerX / 6,
                X = BoundingRectangle.Right + centerX / 6
            };
            var flowOutRightSideBottom = new Point2D
            {
                Y = BoundingRectangle.Bottom - centerX / 2 - centerX / 6,
                X = BoundingRectangle.Right + centerX / 6
            };
            var flowOutLeftSide = new Point2D
            {
                Y = BoundingRectangle.Top + centerX / 2 + centerX / 6,
                X = BoundingRectangle.Left - centerX / 6
            };
            var flowOutLeftSideBottom = new Point2D
            {
                Y = BoundingRectangle.Bottom - centerX / 2 - centerX / 6,
                X = BoundingRectangle.Left - centerX / 6
            };
            var agitator = new Point2D
            {
                Y = BoundingRectangle.Bottom,
                X = (BoundingRectangle.Left + BoundingRectangle.Right) / 2
            };
            var agitatorTop = new Point2D
            {
                Y = BoundingRectangle.Top,
                X = (BoundingRectangle.Right + BoundingRectangle.Left) / 2
            };
            var bottomLeft2 = new Point2D
            {
                Y = BoundingRectangle.Bottom,
                X = BoundingRectangle.Left
            };
            var bottomRight = new Point2D
            {
                Y = BoundingRectangle.Bottom,
                X = BoundingRectangle.Right
            };
            var topLeft = new Rectangle2D(bottomLeft.X, bottomLeft.Y, bottomLeft.X - top.X, leftBottom.Y - top.Y);
         
            var topRight = new Rectangle2D(bottomLeft.X, bottomLeft.Y, centerX, rightBottom.Y - bottomLeft.Y);
          
            var leftCircle = new Polyspline();
   
            var leftLine = new Line(top, bottomLeft);
            var rightLine = new Line(rightBottom, leftBottom);
            var bottomLine = new Line(leftBottom, left);
            // The fill comes first so the edge lines drawn after it stay visible.
            FillGeometryPrimitive(engine, BoundingRectangle);
            DrawLine(engine, top, bottomLeft);
            DrawLine(engine, rightBottom, leftBottom);
            DrawLine(engine, leftBottom, left);

        }

        /// <summary>
        /// Spreads the agitators evenly across the body, inset by a margin on each side. With
        /// height = 1.2H, the margin is height / 6 = 0.2H and the usable width is W - 0.4H.
        /// Agitator i is centred at Left + 0.2H + (i + 0.5) * slot, where slot = usable width / n.
        /// Example: W = H = 2 inches and n = 2 give a margin of 0.4, a usable width of 1.2 and a
        /// slot of 0.6, so the centres sit at Left + 0.7 and Left + 1.3. If n is zero or negative,
        /// nothing is drawn.
        /// </summary>
        private void DrawAgitators(IRenderEngine engine)
        {
            var sizeAgitator = (BoundingRectangle.Height / 2);
            var height = BoundingRectangle.Height * 1.2;
            var agitator = new Point2D
            {
                Y = BoundingRectangle.Top,
                X = BoundingRectangle.Right - height / 6
            };
            // Despite its name this holds the bottom edge; only its Y is used, as the lower end of
            // each divider.
            var agitatorTop = new Point2D
            {
                Y = BoundingRectangle.Bottom,
                X = BoundingRectangle.Right - height / 6
            };
            for (var i = 0; i < numberAgitators; i++)
            {
                var agitatorX = new MeasurementUnit();
                var agitatorWidth = new MeasurementUnit();
                var agitatorTopValue = new MeasurementUnit();
                agitatorWidth = (BoundingRectangle.Width - (height / 3));
                agitatorX = (i * (agitatorWidth / numberAgitators) + agitatorWidth / numberAgitators / 2 + BoundingRectangle.Left + (height / 6));
                // Every agitator top sits 15% of the height below the body top, for example 0.3
                // inch on a 2 inch body.
                agitatorTopValue = BoundingRectangle.Top + BoundingRectangle.Height * 0.150;
                var agitatorTopPoint = new Point2D(agitatorX, agitatorTopValue);

                DrawAgitator(engine, agitators[i], agitatorTopPoint);
                var leftCompartment = new Point2D();
                var rightCompartment = new Point2D();

                // A divider falls on the right boundary of slot i (centre + half a slot) and rises
                // 0.66H from the bottom. The last slot is skipped because there is no neighbour to
                // its right.
                if (compartmentWalls &&
                    i != numberAgitators - 1)
                {
                    leftCompartment.X = agitatorX + (agitatorWidth / numberAgitators) / 2;
                    leftCompartment.Y = agitatorTop.Y;

                    rightCompartment.X = agitatorX + (agitatorWidth / numberAgitators) / 2;
                    rightCompartment.Y = agitatorTop.Y - (BoundingRectangle.Height * 0.66);
                    DrawLine(engine, leftCompartment, rightCompartment);
                }
            }

        }
        /// <summary>
        /// Switches on heatTransferEquipment, which the HeatTransfer getter refreshes. For None it
        /// strips the heat-transfer points and draws nothing. For Coils it sizes, connects and
        /// draws the coil. Any other value leaves both the points and the drawing untouched.
        /// </summary>
        private void DrawCoil(IRenderEngine engine)
        {
            var scaleX = 1.0;
            var scaleY = 1.0;

           
            switch (heatTransferEquipment)
            {
                case eHeatTransferEquipment.None:
                    RemoveHeatTransferPoints();

                    return;
                case eHeatTransferEquipment.Coils:

                    // The raw numeric values of width and height are used as scale factors and
                    // turned back into inches below. A 2 by 2 body gives a coil of 0.8 by 0.5
                    // inches.
                    scaleX = BoundingRectangle.Width.Value / 1.0;
                    scaleY = BoundingRectangle.Height.Value / 1.0;
                    coil.Size = new Size2D
                    {
                        Width =
                        new MeasurementUnit(0.4 * scaleX, MeasurementUnitType.Inch),
                        Height =
                        new MeasurementUnit(0.25 * scaleY, MeasurementUnitType.Inch)
                    };
                    
                    // Runs after the coil is sized, because the inlet and outlet offsets come from
                    // coil.Width.
                    PositionCoilPoints();
                  
                    var p1 = new Point2D();
                 

                    // The coil keeps Location's X and is shifted down by half the body height
                    // minus half the coil height, which centres it vertically. With H = 2 and a
                    // 0.5 inch coil, the shift is 1 - 0.25 = 0.75 inch.
                    p1 = Location;
                    p1.Offset(new Point2D
                    {
                        X = 0 * (BoundingRectangle.Right - BoundingRectangle.Left),
                        Y = BoundingRectangle.Height * 0.5 - (coil.Height * 0.5)
                    });
                    coil.Location = (p1);
                    
                    // The element's style is copied into a temporary style with a heavier outline,
                    // and the element's own Style is restored afterwards so later drawing is
                    // unaffected. The using block disposes the temporary style.
                    using (var coilStyle = new Style())
                    {
                        Style.CopyValue(coilStyle);
                        coilStyle.OutlineProperties.Weight =
                            new LineWeight(new MeasurementUnit(0.35, MeasurementUnitType.Inch));
                        engine.Graphics.SetStyle(coilStyle);
                        coil.Render(engine);
                        coil.DrawTagText(engine);
                        engine.Graphics.SetStyle(Style);
                    }


                  
                    break;
            }
        }
        /// <summary>
        /// Scales each agitator from the body height: sizeAgitator = H / 1.25, then width 0.5 *
        /// sizeAgitator = 0.4H and height 1.25 * sizeAgitator = H. A 2 inch body gives 0.8 by 2
        /// inches. The agitator turns with the element's Angle, and the style is swapped and
        /// restored as in DrawCoil.
        /// </summary>
        private void DrawAgitator(IRenderEngine engine, Agitator agitator, Point2D location)
        {
            var sizeFan = (BoundingRectangle.Width.Value / 1);
            var sizeAgitator = (BoundingRectangle.Height.Value / 1.25);
            agitator.Size = new Size2D(new MeasurementUnit(sizeAgitator * 0.50, MeasurementUnitType.Inch),
                        new MeasurementUnit(sizeAgitator * 1.25, MeasurementUnitType.Inch));

            agitator.Angle = Angle;
            agitator.Location = (location);

            using (var agitatorStyle = new Style())
            {
                Style.CopyValue(agitatorStyle);
                agitatorStyle.OutlineProperties.Weight =
                    new LineWeight(new MeasurementUnit(0.45, MeasurementUnitType.Inch));
                engine.Graphics.SetStyle(agitatorStyle);

                agitator.Render(engine);

                agitator.DrawTagText(engine);
                engine.Graphics.SetStyle(Style);


               
            }
        }
        /// <summary>
        /// Walks backwards so that each removal does not shift the indices of points still to be
        /// checked. The heatTransferPtIn and heatTransferPtOut fields keep their objects, so
        /// PositionCoilPoints later adds the same objects back.
        /// </summary>
        private void RemoveHeatTransferPoints()
        {
            for (var count = ConnectionPoints.Count - 1; count >= 0; count--)
            {
                var cp = ConnectionPoints[count];
                if (cp is HeatTransferPoint)
                    ConnectionPoints.Remove(cp);
            }
        }
        /// <summary>
        /// Creates the inlet and outlet on first use. It then sets their centre-relative offsets to
        /// minus and plus half the coil width; a 0.8 inch coil puts them 0.4 inch left and right.
        /// Each point is added only if it is absent, so drawing many times never duplicates it.
        /// </summary>
        private void PositionCoilPoints()
        {
            var newPoffset = new Point2D();
            var radius = coil.Width / 2;

            if (heatTransferPtIn == null)
            {
                heatTransferPtIn = new HeatTransferPoint
                        (
                        ConnectionPointType.In,
                        ElementPointPositionType.Center
                        );
                heatTransferPtIn.Name = "Heat Transfer Inlet";
            }
            if (heatTransferPtOut == null)
            {
                heatTransferPtOut = new HeatTransferPoint
                      (
                        ConnectionPointType.Out,
                        ElementPointPositionType.Center
                      );
                heatTransferPtOut.Name = "Heat Transfer Outlet";
            }

            if (heatTransferPtIn != null)
            {
                newPoffset.Y = new MeasurementUnit(0, MeasurementUnitType.Inch);
                newPoffset.X = new MeasurementUnit(0, MeasurementUnitType.Inch);
                newPoffset.X -= radius;
                heatTransferPtIn.Offset = new Point2DExtended(newPoffset);

                if (
                    !ConnectionPoints.Contains(heatTransferPtIn as ConnectionPoint)
                   )
                {
                    heatTransferPtIn.Name = "Heat Transfer Inlet";
                    ConnectionPoints.Add(heatTransferPtIn);
                }

            }

            if (heatTransferPtOut != null)
            {
                // Both coordinates are reset before the outlet offset is built, so the inlet's
                // minus-radius X does not carry over.
                newPoffset.Y = new MeasurementUnit(0, MeasurementUnitType.Inch);
                newPoffset.X = new MeasurementUnit(0, MeasurementUnitType.Inch);
                newPoffset.X += radius;
                heatTransferPtOut.Offset = new Point2DExtended(newPoffset);

                if (
                    !ConnectionPoints.Contains(heatTransferPtOut as ConnectionPoint)
                   )
                {
                    heatTransferPtOut.Name = "Heat Transfer Outlet";
                    ConnectionPoints.Add(heatTransferPtOut);
                }

            }
        }
        #endregion
        #region Serialization over
        /// <summary>
        /// Forces a 2 by 2 inch size whatever the size was before. It does this before
        /// PositionConnectionPoints because those offsets are fractions of the bounding rectangle.
        /// It then sets a 0.8 inch tag spacing on each current agitator, colours the points and
        /// puts the element tag at bottom centre.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            
            Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Inch), new MeasurementUnit(2, MeasurementUnitType.Inch));

          
            PositionConnectionPoints();
            foreach (var agitator in agitators)
                agitator.EquipmentTagAndPosition.TagSpacing =
                    new MeasurementUnit(0.8, MeasurementUnitType.Inch);
            ColorAllConnectionPoints();
            this.EquipmentTagAndPosition.Position =eEquipmentTagPosition.BottomCenter;

        }
        /// <summary>
        /// Does nothing unless an "Inlet" point exists, and block mode is handed to its own
        /// positioning routine. Offsets are fractions of the width and height. For a 2 inch body,
        /// Inlet2 is 0.2 inch along the top, Outlet2 is moved by (-0.4, 0.4) and the Vent by -0.2.
        /// The (Top - Top) terms make those Y offsets zero. Each branch sets both X and Y of pt, so
        /// no value leaks from one point to the next.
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
                var pt = new Point2D();

                if (ConnectionPoints.Contains("Inlet"))
                {
                    (ConnectionPoints["Inlet"] as ElementPoint).PositionType = ElementPointPositionType.Bottom;
                }
                if (ConnectionPoints.Contains("Inlet2"))
                {
                    pt.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.1;
                    pt.Y = (BoundingRectangle.Top - BoundingRectangle.Top) * 0.0;
                    (ConnectionPoints["Inlet2"] as ElementPoint).Offset = (Point2DExtended)pt;
                    (ConnectionPoints["Inlet2"] as ElementPoint).PositionType = ElementPointPositionType.Top;
                }
                if (ConnectionPoints.Contains("Outlet"))
                {
                    (ConnectionPoints["Outlet"] as ElementPoint).PositionType = ElementPointPositionType.Right;
                    // Outlet, Outlet2 and Vent get product labels; Outlet2 keeps whatever position
                    // type it already has.
                    ConnectionPoints["Outlet"].Product = "Autoclave Discharge";

                }
                if (ConnectionPoints.Contains("Outlet2"))
                {
                    pt.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.2;
                    pt.Y = (BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.2;

                    (ConnectionPoints["Outlet2"] as ElementPoint).Offset = (Point2DExtended)pt;
                    ConnectionPoints["Outlet2"].Product = "Autoclave Flash";
                }

                if (ConnectionPoints.Contains("Vent"))
                {
                    pt.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.1;
                    pt.Y = (BoundingRectangle.Top - BoundingRectangle.Top) * 0.0;
                    (ConnectionPoints["Vent"] as ElementPoint).Offset = (Point2DExtended)pt;
                    (ConnectionPoints["Vent"] as ElementPoint).PositionType = ElementPointPositionType.Left;
                    ConnectionPoints["Vent"].Product = "Autoclave Vent";
                }

            }
        }
        #endregion
        #region ITiedDrawable interface
        
        /// <summary>
        /// Display names and equipment code for this element, hidden from the property grid.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName => "Autoclave";

        [Browsable(false)]
        public override string FriendlyFullProcessName => "Autoclave Middle Compartment";

        [Browsable(false)]
        public override string EquipmentCode => "AUC";
        #endregion

        protected override void OnElementPointsChanging(Type type, EventArgs e)
        {
            base.OnElementPointsChanging(type, e);
        }
        [CycadElement, Category("Equipment"),
        Description("The number of agitators.")
        ]

        public int NumberOfAgitators
        {
            get => numberAgitators;
            // The list is resized only after the changed event is raised, so handlers of that
            // event see the new count but the old list. Values are not range-checked; a negative
            // value empties the list and DrawAgitators then draws nothing.
            set
            {
                RaisePropertyChangingEvent("NumberofAgitators", false);
                numberAgitators = value;
                RaisePropertyChangedEvent("NumberofAgitators", false);
                ChangeNumberAgitators();
            }


        }
        /// <summary>
        /// Brings the list to numberAgitators entries. Extra agitators are added as new defaults,
        /// and surplus ones are removed from the end, so the agitators at the front keep their
        /// settings. Example: with 3 in the list and a count of 1, the last two are removed. The
        /// Count &gt; 0 guard stops removal once the list is empty, even for a negative count.
        /// </summary>
        private void ChangeNumberAgitators()
        {
            var numAdd = numberAgitators - agitators.Count;
            if (numAdd > 0)
            {
                for (var i = 0; i < numAdd; i++)
                {
                    var agitatorToAdd = new Agitator();
                    agitators.Add(agitatorToAdd);
                }
            }
            if (numAdd < 0)
            {
                for (var i = 0; i < -numAdd && agitators.Count > 0; i++)
                {
                    var i2 = agitators.Count - 1;
                    agitators.RemoveAt(i2);
                }
            }
        }
        #region ITiedProperties

        [Category("EnergyBalance"), CycadElement]
        [Description("Set the information required in order to calculate the heat transfer to the equipment.")]
        public HeatTransfer HeatTransfer
        {
            // Reading this property copies the equipment choice into heatTransferEquipment, which
            // DrawCoil switches on, and invalidates the element. The setter does not copy the
            // choice itself, so the drawing follows a new value only after the property is next
            // read.
            get
            {
                heatTransferEquipment = heatTransfer.HeatTransferEquipment;
                this.Invalidate();
                return heatTransfer;
            }
            set
            {
                // Nothing is raised or invalidated when the same reference is assigned again.
                if (heatTransfer != value)
                {
                    RaisePropertyChangingEvent("HeatTransfer");
                    heatTransfer = value;
                    this.Invalidate();
                    RaisePropertyChangedEvent("HeatTransfer");
                }
            }
        }
      
        #endregion ITiedProperties
    }
}
