/*
 * Defines a diagram element for the last compartment of an autoclave that holds a list of
 * agitators and a heat transfer coil. It draws itself as a tank body with the agitators spaced
 * along it and, when a pipe coil is chosen, the coil with its inlet and outlet points. It also
 * places its inlet, outlet and vent connection points. The agitator count property drives
 * ChangeNumberAgitators, which grows or shrinks the list so DrawAgitators can index one agitator
 * per slot. Agitators and coil travel with the element through cloning and through a versioned
 * archive that is written and read in the same order. Drawing sizes and places the agitators and
 * coil from the bounding rectangle on every pass, so they follow any resize.
 */
using IxdaLio.Serialization;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DorvoTec;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;

namespace ValleDex
{
        #region Element

        /// <summary>    
        /// Represents an autoclave last compartment.
        /// </summary>
        [CustomElementType("AutoclaveLast", "Syterix", "Steady State")]
        [TypeConverter(typeof(CycadElementTypeConverter))]
        public class AutoclaveLast : TankBase
        {
            /// <summary>
            /// When true, DrawAgitators draws a vertical wall between each pair of neighbouring
            /// agitator slots.
            /// </summary>
            private bool compartmentWalls = false;
            /// <summary>
            /// Number of agitator slots that are drawn; DrawAgitators indexes the agitators list up
            /// to this count, so the list must be at least this long before a draw.
            /// </summary>
            private int numberAgitators = 1;
            /// <summary>
            /// One Agitator per slot, with slot 0 leftmost; new agitators are appended and surplus
            /// ones are removed from the end.
            /// </summary>
            private List<Agitator> agitators = new List<Agitator>();

            /// <summary>
            /// Coil drawn inside the body when the heat transfer equipment is a pipe coil; cloning
            /// and deserialization replace this object with a clone or a loaded one.
            /// </summary>
            public Coils coil = new Coils();

            #region Construction Unit
            /// <summary>
            /// Constructor.
            /// </summary>
            public AutoclaveLast()
            {
                // Initialize size to default size
                Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Meter), new MeasurementUnit(2, MeasurementUnitType.Meter));
                // Grows the empty agitators list to the default count of one, so a newly created
                // element has an Agitator for DrawAgitators to index.
                ChangeNumberAgitators();

            }

            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="archive">Deserialization source.</param>
            [Description("Constructor.")]
            protected AutoclaveLast(StructuredDeserializationArchive archive)
                : base(archive)
            {
            }

            /// <summary>
            /// Clones the element to the given target.
            /// </summary>
            /// <param name="shallowCopy">The target element for cloning.</param>
            /// <param name="resetNontransferableData">Is it necessary to reset data that can not be transferred?</param>

            protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
            {
                // The base copy runs first. The coil and agitators in the target are then replaced
                // with clones of this element's, so the copy owns its own objects. A target of any
                // other type keeps only the base copy.
                base.CloneInternals(shallowCopy, resetNontransferableData);
                if (shallowCopy is AutoclaveLast == false)
                {
                    return;
                }
                AutoclaveLast pt = shallowCopy as AutoclaveLast;
                pt.coil = (Coils)this.coil.Clone();
                // A fresh list filled in the same order, so agitator i of the copy is a clone of
                // agitator i here.
                pt.agitators = new List<Agitator>();
               foreach(Agitator a in this.agitators)
                {
                    pt.agitators.Add((Agitator)a.Clone());
                }
            }

            /// <summary>
            /// Serializes the object info part for the element.
            /// </summary>
            /// <param name="archive">Serialization target.</param>
            [Description("Serializes the object info part for the element.")]
            protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
            {
                // The order written here (base data, version, agitator count, each agitator, then
                // the coil) is the order DeserializeObjectInfo reads back, so changing one means
                // changing the other. With two agitators, the archive gets the count 2, two
                // agitator objects and then the coil.
                base.SerializeObjectInfo(archive);
                archive.WriteVersion(2, 0, 0, 7);
                // The count comes first so the reader knows how many agitator objects to read
                // before the coil.
                archive.Write(agitators.Count);
                foreach (Agitator ag in agitators)
                {
                    archive.WriteObject(ag);
                }
                archive.WriteObject(this.coil);
            }


            /// <summary>
            /// Deserializes the object info part for the element.
            /// </summary>
            /// <param name="archive">Deserialization source.</param>
            [Description("Deserializes the object info part for the element.")]
            protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
            {
                // Reads in exactly the order SerializeObjectInfo writes. The archive constructor
                // does not call ChangeNumberAgitators, so on an element built that way the list
                // holds no agitators before the loop below.
                base.DeserializeObjectInfo(archive);
                //Beware of the order of version reading
                archive.ReadVersion(2, 0, 0, 7);
                int agitatorsCount = archive.ReadInt32();
                // Keeping numberAgitators equal to the number of agitators read lets DrawAgitators
                // index each one without running past the list.
                numberAgitators = agitatorsCount;
                for(int i = 0; i < agitatorsCount; i++)
                {
                    var ag = archive.ReadObject() as Agitator;
                    agitators.Add(ag);
                }
                // Loaded elements skip the public constructor, so the coil object replaced here
                // and the agitator list filled above are the only state this class restores;
                // numberAgitators itself is not saved and is set from the saved agitator count.
                this.coil = archive.ReadObject() as Coils;
            }




            #endregion


            #region Rendering and Interactivity

            /// <summary>
            /// Main element shape drawing routine.
            /// </summary>
            /// <param name="engine">Rendering engine.</param>
            protected override void DrawShape(IRenderEngine engine)
            {
                // In Standard mode the full symbol (body, agitators and coil) is drawn before the
                // base shape; in other modes only the base shape and the agitators are drawn.
                if (DrawingSelection == eDrawingSelection.Standard)
                { DrawSymbol(engine); }
                base.DrawShape(engine);
                // Runs in every mode after the base drawing, so in Standard mode the agitators are
                // drawn twice: once inside DrawSymbol and once here.
                this.DrawAgitators(engine);
            }

            private void DrawSymbol(IRenderEngine engine)
            {
                // The body is filled first, so the agitators and coil drawn after it land on top
                // of the fill.
                this.DrawBody(engine);
                this.DrawAgitators(engine);
                this.DrawCoil(engine);


            }
            #region Draw Body
            private void DrawBody(IRenderEngine engine)
            {

                // semiCirclex is half of Bottom minus Top. For the default 2 m by 2 m element it
                // is 1 m, and it sets both the width of the rounded right end and the insets
                // below.
                var semiCirclex = new MeasurementUnit();
                semiCirclex = (this.BoundingRectangle.Bottom - this.BoundingRectangle.Top) / 2;

                // fill in the corners using points
                var topLeft = new Point2D();
                topLeft.Y = this.BoundingRectangle.Top;
                topLeft.X = this.BoundingRectangle.Left;

                // The two right-hand corners are pulled in by semiCirclex, so the top and bottom
                // edges stop where the rounded end begins; with Left 0 and Right 2 m they stop at
                // 1 m.
                var topRight = new Point2D();
                topRight.Y = this.BoundingRectangle.Top;
                topRight.X = this.BoundingRectangle.Right - semiCirclex;

                var botLeft = new Point2D();
                botLeft.Y = this.BoundingRectangle.Bottom;
                botLeft.X = this.BoundingRectangle.Left;

                var botRight = new Point2D();
                botRight.Y = this.BoundingRectangle.Bottom;
                botRight.X = this.BoundingRectangle.Right - semiCirclex;

                // leftTank sits semiCirclex / 2 from the top on the left edge and is where the
                // closing left line of the outline ends; for a 2 m tall body that is 0.5 m from
                // the top.
                var leftTank = new Point2D();
                leftTank.Y = this.BoundingRectangle.Top + semiCirclex / 2;
                leftTank.X = this.BoundingRectangle.Left;

                var middle = new Point2D();
                middle.X = (this.BoundingRectangle.Left + this.BoundingRectangle.Right - semiCirclex / 2) / 2; ;
                middle.Y = botRight.Y - semiCirclex / 2;


                var highMiddle = new Point2D();
                highMiddle.X = (this.BoundingRectangle.Left + this.BoundingRectangle.Right - semiCirclex / 2) / 2;
                highMiddle.Y = topRight.Y - semiCirclex;

                var leftMiddle = new Point2D();
                leftMiddle.X = middle.X - semiCirclex / 4;
                leftMiddle.Y = middle.Y;

                var rightMiddle = new Point2D();
                rightMiddle.X = middle.X + semiCirclex / 4;
                rightMiddle.Y = middle.Y;

                var rightTank = new Point2D();
                rightTank.Y = this.BoundingRectangle.Top + semiCirclex / 2 + semiCirclex / 6;
                rightTank.X = this.BoundingRectangle.Right + (semiCirclex / 6);

                var topBotRight = new Point2D();
                topBotRight.Y = this.BoundingRectangle.Bottom - semiCirclex / 2 - semiCirclex / 6;
                topBotRight.X = this.BoundingRectangle.Right + (semiCirclex / 6);

                var leftBotTank = new Point2D();
                leftBotTank.Y = this.BoundingRectangle.Top + semiCirclex / 2 + semiCirclex / 6;
                leftBotTank.X = this.BoundingRectangle.Left - (semiCirclex / 6);

                var rightBotTank = new Point2D();
                rightBotTank.Y = this.BoundingRectangle.Bottom - semiCirclex / 2 - semiCirclex / 6;
                rightBotTank.X = this.BoundingRectangle.Left - (semiCirclex / 6);

                var bottom = new Point2D();

                bottom.Y = this.BoundingRectangle.Bottom;
                bottom.X = (this.BoundingRectangle.Left + this.BoundingRectangle.Right) / 2;

                var top = new Point2D();

                top.Y = this.BoundingRectangle.Top;

                top.X = (this.BoundingRectangle.Right + this.BoundingRectangle.Left) / 2;

                var topLeftHouse = new Point2D();
                topLeftHouse.Y = this.BoundingRectangle.Bottom;
                topLeftHouse.X = this.BoundingRectangle.Left;

                var topRightHouse = new Point2D();
                topRightHouse.Y = this.BoundingRectangle.Bottom;
                topRightHouse.X = this.BoundingRectangle.Right;

                // fill in the outside box with no semicircle
                var RHStubOutside = new Rectangle2D(topRight.X, topRight.Y, topRight.X - topLeft.X, botLeft.Y - topLeft.Y);

                // fill in the box
                var RHStub = new Rectangle2D(topRight.X, topRight.Y, (semiCirclex), botRight.Y - topRight.Y);

                // fill out the house shape
                var pl = new Polyspline();
                // The outline is traced as one path. It runs along the top edge from left to
                // right, then an arc starting at 270 degrees and sweeping 180 degrees inside
                // RHStub (the box semiCirclex wide and full height at the right end), then the
                // bottom edge from right to left, then the left edge up to leftTank.
                var line1 = new Line(topLeft, topRight);
                var arc1 = new Arc(RHStub, 270f, 180.0f);
                var line2 = new Line(botRight, botLeft);
                var line3 = new Line(botLeft, leftTank);

                pl.AddToTail(line1);
                pl.AddToTail(arc1);
                pl.AddToTail(line2);
                pl.AddToTail(line3);

                // Filling before drawing keeps the outline on top of the fill.
                Rendering.FillGeometryPrimitive(engine, pl);
                Rendering.DrawGeometryPrimitive(engine, pl);
            }
            #endregion

            #region Draw Agitators
            private void DrawAgitators(IRenderEngine engine)
            {
                //draw agitators
                var origHt = this.BoundingRectangle.Height / 2;
                // wid is 1.2 times the height and sets the side margins: the agitator band starts
                // wid / 6 in from the left and is wid / 3 narrower than the body.
                var wid = this.BoundingRectangle.Height * 1.2;

                var agNext = new Point2D();
                agNext.Y = this.BoundingRectangle.Top;
                agNext.X = this.BoundingRectangle.Right - wid / 6;


                var agNextNext = new Point2D();
                agNextNext.Y = this.BoundingRectangle.Bottom;
                agNextNext.X = this.BoundingRectangle.Right - wid / 6;

                // Each agitator is centred in one of numberAgitators equal slots across that band.
                // With a count of zero or less the loop body never runs, so none of the divisions
                // by numberAgitators are evaluated.
                for (int i = 0; i < numberAgitators; i++)
                {
                    var agX = new MeasurementUnit(0, MeasurementUnitType.Meter);
                    var newPace = new MeasurementUnit(0, MeasurementUnitType.Meter);
                    var ydirec = new MeasurementUnit(0, MeasurementUnitType.Meter);
                    newPace = BoundingRectangle.Width - wid / 3;
                    // Example for a 2 m by 2 m body at Left 0 with two agitators: wid is 2.4, the
                    // band is 1.2 and each slot is 0.6, so the centres are at 0.7 m and 1.3 m.
                    // Their location points sit 15% of the height from Top.
                    agX = (i) * (newPace / numberAgitators) + (newPace / numberAgitators / 2) + this.BoundingRectangle.Left + wid / 6;
                    ydirec = this.BoundingRectangle.Top + (this.BoundingRectangle.Height) * 0.15;

                    var sPoint = new Point2D(agX, ydirec);

                    

                    // agitators[i] needs the list to hold at least numberAgitators entries, which
                    // ChangeNumberAgitators and DeserializeObjectInfo arrange.
                    this.DrawAgitator(engine, agitators[i], sPoint);

                    //Draw in some compartment walls.

                    Point2D cWStart = new Point2D();
                    Point2D cWEnd = new Point2D();
                    // Walls go only between slots, so the last slot gets none. Each wall stands at
                    // the right edge of its slot and rises from Bottom through 66% of the height;
                    // in the two-agitator example a single wall stands at 1.0 m.
                    if (compartmentWalls == true && i < numberAgitators - 1)
                    {
                        cWStart.X = agX + (newPace / numberAgitators / 2);
                        cWStart.Y = agNextNext.Y;
                        cWEnd.X = agX + (newPace / numberAgitators / 2);
                        cWEnd.Y = agNextNext.Y - (BoundingRectangle.Height * 0.66);

                        Rendering.DrawLine(engine, cWStart, cWEnd);

                    }
                }
            }
            #endregion

            #region HeatTransferCoil
            //Handle Heat Transfer Coil...

            private void DrawCoil(IRenderEngine engine)
            {
                double xFactor, yFactor;
                
                // Only None and PipeCoil are handled; for any other equipment value neither the
                // coil nor its connection points are touched.
                switch (this.heatTransferEquipment)

                {
                    case eHeatTransferEquipment.None:

                        // With no heat transfer equipment, the coil's inlet and outlet points are
                        // removed from the element's connection points.
                        this.RemoveHeatTransferPoints();

                        break;

                    case eHeatTransferEquipment.PipeCoil:
                        xFactor = 1;
                        yFactor = 1;

                        // The coil is scaled to 40% of the body width and 25% of its height,
                        // taking the raw values as meters; a 2 m by 2 m body gives a 0.8 m by 0.5
                        // m coil.
                        xFactor = this.BoundingRectangle.Width.Value / 1;                      
                        yFactor = this.BoundingRectangle.Height.Value / 1;

                        this.coil.Size = new Size2D(new MeasurementUnit(0.4 * xFactor, MeasurementUnitType.Meter), new MeasurementUnit(0.25 * yFactor, MeasurementUnitType.Meter));
                        // Runs after the resize because the inlet and outlet offsets are taken
                        // from the new coil width.
                        this.PositionCoilPoints();

                        var moveLocation = new Point2D();
                        moveLocation = this.Location;
                        // The coil is placed at the element's Location, offset in Y by half the
                        // body height less half the coil height and not offset in X. For the 2 m
                        // body and 0.5 m coil, the Y offset is 0.75 m.
                        moveLocation.Offset(new Point2D() { X = 0 * (BoundingRectangle.Right - BoundingRectangle.Left), Y = (BoundingRectangle.Height * 0.5) - this.coil.Height * 0.5 }); ;
                        this.coil.Location = moveLocation;
                       


                        // The coil is drawn with a 0.35 mm outline on a copy of the element style.
                        // The element style is set back afterwards so later drawing uses the
                        // element's own outline, and the using block disposes the copy.
                        using (Style tempStyle = new Style())
                        {
                            this.Style.CopyValue(tempStyle);
                            tempStyle.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.35, MeasurementUnitType.Millimeter));
                            engine.Graphics.SetStyle(tempStyle);
                            this.coil.Render(engine);
                            this.coil.DrawTagText(engine);


                            engine.Graphics.SetStyle(this.Style);
                        }

                        break;

                }
            }
            #endregion

            //Draw agitator method. Input agitator and location to draw, can call multiple times potentially.
            //Currently called a number of times consistant with number of agitators.

            private void DrawAgitator(IRenderEngine engine, Agitator agitator, Point2D location)
            {
                var Wid = this.BoundingRectangle.Width.Value / 1;
                // Ht is the height value divided by 1.25, so the agitator comes out half of Ht
                // wide and exactly as tall as the body; a 2 m body gives Ht 1.6 and a 0.8 m by 2 m
                // agitator. Size, angle and location are set on every call, so the agitators
                // follow resizing and rotation of the element.
                var Ht = this.BoundingRectangle.Height.Value / 1.25;

                agitator.Size = new Size2D(new MeasurementUnit(Ht * 0.5, MeasurementUnitType.Meter), new MeasurementUnit(Ht * 1.25, MeasurementUnitType.Meter));

                agitator.Angle = Angle;
                agitator.Location = location;
                using (Style tempStyle = new Style())
                {
                    this.Style.CopyValue(tempStyle);
                    // Same style swap as for the coil, this time with a 0.45 mm outline.
                    tempStyle.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.45, MeasurementUnitType.Millimeter));
                    engine.Graphics.SetStyle(tempStyle);
                    agitator.Render(engine);
                    agitator.DrawTagText(engine);


                    engine.Graphics.SetStyle(this.Style);
                }
            }

            private void RemoveHeatTransferPoints()
            {
                // Walks the collection from the end, so removing an entry does not shift the
                // entries still to be visited.
                for (int i = this.ConnectionPoints.Count - 1; i >= 0; i--)
                {
                    var cP = this.ConnectionPoints[i];

                    if (cP is HeatTransferPoint)
                    {
                        this.ConnectionPoints.Remove(cP);
                    }
                }
            }

            private void PositionCoilPoints()
            {
                var heatPoint = new Point2D();

                // Offset left by size of coils

                MeasurementUnit coilWid;
                // coilWid is half the coil's width, which puts the inlet and outlet at the coil's
                // two ends on either side of the element centre; a 0.8 m coil places them 0.4 m to
                // each side.
                coilWid = this.coil.Width / 2;

                #region Heat Transfer Points instantiation - coils
                // The two points are created once and reused on later draws. The Contains checks
                // below add each one only when it is absent, so repeated draws add no duplicates.
                // After RemoveHeatTransferPoints has taken them off, the next PipeCoil draw adds
                // the same objects back.
                if (heatTransferPtIn == null)
                {
                    heatTransferPtIn = new HeatTransferPoint(ConnectionPointType.Input, ElementPointPositionType.Center);
                    this.heatTransferPtIn.Name = "Heat Transfer Inlet";
                }
               if(this.heatTransferPtOut == null)
                {
                    heatTransferPtOut = new HeatTransferPoint(ConnectionPointType.Output, ElementPointPositionType.Center);
                    this.heatTransferPtOut.Name = "Heat Transfer Outlet";
                }

                if(this.heatTransferPtIn != null)
                {
                    heatPoint.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
                    heatPoint.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
                    heatPoint.X = heatPoint.X - coilWid;
                    this.heatTransferPtIn.Offset = new Point2DExtended(heatPoint);
                    if (!this.ConnectionPoints.Contains(this.heatTransferPtIn))
                    {
                        this.heatTransferPtIn.Name = "Heat Transfer Inlet";
                        this.ConnectionPoints.Add(this.heatTransferPtIn);
                    }
                }

                if(this.heatTransferPtOut != null)
                {
                    heatPoint.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
                    heatPoint.X = new MeasurementUnit(0, MeasurementUnitType.Meter);
                    heatPoint.X = heatPoint.X + coilWid;
                    this.heatTransferPtOut.Offset = new Point2DExtended(heatPoint);
                    if (!this.ConnectionPoints.Contains(this.heatTransferPtOut))
                    {
                        this.heatTransferPtOut.Name = "Heat Transfer Outlet";
                        this.ConnectionPoints.Add(this.heatTransferPtOut);
                    }
                }
                #endregion
            }


            #region Connection Points
            /// <summary>
            /// Called after the element was added to diagram.
            /// </summary>
            /// <param name="document">The Pid to add the element.</param>
            protected override void OnAddToDiagram(Document document)
            {
                // Restores the default 2 m by 2 m size before positioning the connection points,
                // so their offsets are computed from that size. Each agitator's tag spacing is
                // then set to 0.8 m and the element's tag is placed at the top centre.
                base.OnAddToDiagram(document);
                Size = new Size2D(new MeasurementUnit(2, MeasurementUnitType.Meter), new MeasurementUnit(2, MeasurementUnitType.Meter));
                PositionConnectionPoints();
                foreach (Agitator ag in agitators)
                {
                    ag.EquipmentTagAndPosition.TagSpacing = new MeasurementUnit(0.8, MeasurementUnitType.Meter);
                }
                this.ColorAllConnectionPoints();
                this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.TopCenter;
            }

            /// <summary>
            /// Computes and positions the connection point
            /// </summary> 
            protected override void PositionConnectionPoints()
            {
                // Nothing is positioned unless an Inlet point exists; when drawn as a block, the
                // whole layout is handed to PositionConnectionPointsDrawAsABlock.
                if (ConnectionPoints.Contains("Inlet"))
                {
                    if (base.DrawAsBlock)
                    {
                        this.PositionConnectionPointsDrawAsABlock();
                    }
                    else
                    {
                        // cpO is reused for several points, and each branch that uses it sets both
                        // X and Y first, so no value carries over from an earlier branch.
                        Point2D cpO = new Point2D();
                        if (ConnectionPoints.Contains("Inlet"))
                        {
                            ((ElementPoint)this.ConnectionPoints["Inlet"]).PositionType = ElementPointPositionType.Left;
                        }
                        if (ConnectionPoints.Contains("Inlet2"))
                        {
                            // Inlet2 sits on the top edge, offset in X by +10% of the width (0.2 m
                            // on a 2 m wide body); Y comes out as zero.
                            cpO.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.1; ;
                            cpO.Y = (BoundingRectangle.Top - BoundingRectangle.Top) * 0.0;
                            ((ElementPoint)this.ConnectionPoints["Inlet2"]).Offset = (Point2DExtended)cpO;
                            ((ElementPoint)this.ConnectionPoints["Inlet2"]).PositionType = ElementPointPositionType.Top;
                        }
                        if (ConnectionPoints.Contains("Outlet"))
                        {
                            ((ElementPoint)this.ConnectionPoints["Outlet"]).PositionType = ElementPointPositionType.Right;
                            // Each outlet and vent point is given a fixed Product text.
                            ConnectionPoints["Outlet"].Product = "Autoclave Discharge";
                        }
                        if (ConnectionPoints.Contains("Outlet2"))
                        {
                            // Outlet2 is offset by -20% of the width and +20% of the height, which
                            // is (-0.4, 0.4) m on a 2 m body, and it keeps whatever position type
                            // it already has.
                            cpO.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.2; ;
                            cpO.Y = (BoundingRectangle.Bottom - BoundingRectangle.Top) * 0.2;
                            ((ElementPoint)this.ConnectionPoints["Outlet2"]).Offset = (Point2DExtended)cpO;
                            
                            ConnectionPoints["Outlet2"].Product = "Autoclave Flash";
                        }

                        if (ConnectionPoints.Contains("Vent"))
                        {
                            // Vent sits on the bottom edge, offset in X by -10% of the width (-0.2
                            // m on a 2 m body).
                            cpO.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.1; ;
                            cpO.Y = (BoundingRectangle.Top - BoundingRectangle.Top) * 0.0;
                            ((ElementPoint)this.ConnectionPoints["Vent"]).Offset = (Point2DExtended)cpO;
                            ((ElementPoint)this.ConnectionPoints["Vent"]).PositionType = ElementPointPositionType.Bottom;
                            ConnectionPoints["Vent"].Product = "Autoclave Vent";
                        }

                    }
                }
            }


            #endregion
            #endregion

            #region Element Specific Properties

            /// <summary>
            /// Gets the element type friendly name.
            /// </summary>
            [Browsable(false)]

            public override String FriendlyProcessName
            {
                get
                {
                    // Short name shown for this element type.
                    return "Autoclave";
                }
            }


            /// <summary>
            /// Gets the element type friendly name.
            /// </summary>
            [Browsable(false)]

            public override String FriendlyFullProcessName
            {
                get
                {
                    // Full name for this element type.
                    return "Autoclave Last Compartment";
                }
            }


            /// <summary>
            /// Gets the equipment code.
            /// </summary>
            [Browsable(false)]
            public override String EquipmentCode
            {
                get
                {
                    // Fixed equipment code returned by every element of this type.
                    return "AUC";
                }
            }

            protected override void OnElementPointsChanging(Type type, EventArgs e)
            {
                // Only passes the change on to the base class.
                base.OnElementPointsChanging(type, e);

            }

            /// <summary>
            /// Gets or sets the number of agitators.
            /// </summary>
            [CycadElement()]
            [Category("Equipment")]
            [Description("The number of agitators.")]
            public int NumberOfAgitators
            {
                get { return numberAgitators; }
                set
                {
                    // The changed event is raised before ChangeNumberAgitators runs, so handlers
                    // of that event still see the agitators list at its old length.
                    base.RaisePropertyChangingEvent("NumberofAgitators", false);
                    numberAgitators = value;
                    base.RaisePropertyChangedEvent("NumberofAgitators", false);
                    ChangeNumberAgitators();
                }
            }

            private void ChangeNumberAgitators()
            {
                int difference;
                // A positive difference appends new agitators and a negative one removes agitators
                // from the end, so the first agitators and their settings are kept. Going from 3
                // to 1 gives -2 and removes the last two.
                difference = numberAgitators - agitators.Count;
                if (difference > 0)
                {
                    for (int i = 0; i < difference; i++)
                    {
                        Agitator additional = new Agitator();
                        agitators.Add(additional);
                    }

                }
                if (difference < 0)
                {
                    // The Count check stops removal once the list is empty, which happens when
                    // numberAgitators is negative; the list is then left empty and DrawAgitators
                    // draws nothing.
                    for (int j = 0; j < -difference && agitators.Count > 0; j++)
                    {
                        int i = agitators.Count - 1;
                        agitators.RemoveAt(i);
                    }
                }
            }

            //Heat Transfer Handling

            [Category("EnergyBalance")]
            [CycadElement()]
            [Description("Set the information required in order to calculate the heat transfer to the equipment.")]
            public HeatTransfer HeatTransfer
            {
                get
                {
                    // Every read copies the equipment choice from heatTransfer into
                    // heatTransferEquipment and invalidates the element, so the DrawCoil switch on
                    // the next draw follows whatever was edited on the returned object.
                    this.heatTransferEquipment = this.heatTransfer.HeatTransferEquipment;
                    this.Invalidate();
                    return this.heatTransfer;

                }

                set
                {
                    // Only a different object raises the events and a redraw; assigning the same
                    // instance does nothing. heatTransferEquipment is not updated here but on the
                    // next read through the getter.
                    if (this.heatTransfer != value)
                    {
                        base.RaisePropertyChangingEvent("HeatTransfer");

                        this.heatTransfer = value;
                        this.Invalidate();

                        base.RaisePropertyChangedEvent("HeatTransfer");
                    }
                }
            }


            #endregion

        }


        #endregion



    }
