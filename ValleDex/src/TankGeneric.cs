/*
 * Defines a tank process-unit element for a diagram. It holds three display choices (lid, bottom
 * shape and outlet port position) that decide how the tank is drawn and where its connection
 * points sit. Changing a choice raises changing and changed events and invalidates the element,
 * and the choices are written to and read from archives in a fixed order and copied on clone.
 * DrawShape picks one shell routine and one port routine from the bottom and lid, each building
 * its outline from the bounding rectangle with fixed fractions and a 5 cm offset.
 * PositionConnectionPoints uses the same bottom and port choices to place named points, and
 * OnAddToDiagram sets size, points, colours and tag position when the tank joins a diagram.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

using IxdaLio;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

using DorvoTec;

namespace ValleDex
{
    /// TankGeneric element
    [CustomElementType("TankGeneric", "Jordan", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class TankGeneric : TankBase, IProcessUnit, IControllerPointContainer, IDataPointContainer, IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
    {
        /// <summary>
        /// Lid, bottom and port position together select the drawing routines in DrawSymbol and the
        /// placement rules in PositionConnectionPoints. A new tank starts open, flat-bottomed and
        /// with its port low.
        /// </summary>
        private eTankLid lid = eTankLid.Open;
        private eTankBottom bottom = eTankBottom.Flat;
        private eTankPortPosition portPosition = eTankPortPosition.Bottom;

        ///Construction
        public TankGeneric()
        {
            // New tanks start as a 1.5 m square. If the bounding rectangle matches this size, the
            // 10% wall used by the drawing routines is 0.15 m wide.
            this.Size = new Size2D(
                new MeasurementUnit(1.5, MeasurementUnitType.Meter),
                new MeasurementUnit(1.5, MeasurementUnitType.Meter));
        }


        /// Constructor.
        [Description("Constructor.")]
        protected TankGeneric(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }


        /// Serializes the object info part for the element.
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The base part is written first, and the fields below must stay in the same order
            // that DeserializeObjectInfo reads them.
            base.SerializeObjectInfo(archive);

            //
            // TankGeneric specific 
            //
            archive.WriteVersion(2, 0, 0, 8);
            // Enums are stored as their integer values, so renumbering or reordering the enum
            // members would change what saved archives mean.
            archive.Write((int)this.lid);
            archive.Write((int)this.bottom);

            // Written last, after the version above announces it, so the reader can skip it for
            // older archives that end after the bottom value.
            archive.Write((int)this.portPosition); //added in version 2, build 8
        }

        /// Deserializes the object info part for the element.
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            // Reads the base part first, mirroring SerializeObjectInfo.
            base.DeserializeObjectInfo(archive);

            //
            // TankGeneric specific 
            //
            int version = archive.ReadVersion(2, 0, 0, 8);
            // Stored integers are cast back with no range check. An integer outside the enum's
            // members still becomes an enum value, and DrawSymbol then draws no shell for it.
            this.lid = (eTankLid)archive.ReadInt32();
            this.bottom = (eTankBottom)archive.ReadInt32();

            if (version > DottedVersion.BuildVersion(2, 0, 0, 7))
            {
                this.portPosition = (eTankPortPosition)archive.ReadInt32(); //added in version 2, build 8
            }


        }

        /// Clone internals.
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // The base copies its own state first, then the three display choices are copied onto
            // the shallow copy.
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // The choices are transferred only when the target is a TankGeneric, and they are
            // copied whatever resetNontransferableData says.
            if (shallowCopy is TankGeneric)
            {
                TankGeneric culvert = shallowCopy as TankGeneric;
                culvert.lid = this.lid;
                culvert.bottom = this.bottom;

                culvert.portPosition = this.portPosition;//added in version 2, build 8
            }
        }


        /// <summary>
        /// Changing the lid switches between the open and lidded shell routines in DrawSymbol.
        /// Assigning the current value again raises no events and causes no redraw.
        /// </summary>
        [Category("Equipment")]
        [CycadElement]
        public eTankLid Lid
        {
            set
            {
                if (lid != value)
                {
                    // The changing event goes out before the field changes, and the changed event
                    // goes out after Invalidate, so listeners see the old value and then the new
                    // one.
                    this.RaisePropertyChangingEvent("Lid");
                    lid = value;
                    this.Invalidate();
                    this.RaisePropertyChangedEvent("Lid");
                }
            }
            get
            {
                return lid;
            }
        }

        /// <summary>
        /// Bottom picks the shell and port drawing routines and the branch PositionConnectionPoints
        /// uses. Only the Flat branch places Inlet2, Gas In, Vent and Outlet2.
        /// </summary>
        [Category("Equipment")]
        [CycadElement]
        public eTankBottom Bottom
        {
            set
            {
                if (bottom != value)
                {
                    this.RaisePropertyChangingEvent("Bottom");
                    bottom = value;
                    this.Invalidate();
                    this.RaisePropertyChangedEvent("Bottom");
                }
            }
            get
            {
                return bottom;
            }
        }

        /// <summary>
        /// Sets the side-port height for flat and conical tanks and the Outlet placement. Deep-cone
        /// tanks ignore it in both drawing and placement.
        /// </summary>
        [Category("Equipment")]
        [CycadElement]
        public eTankPortPosition PortPosition
        {
            set
            {
                if (portPosition != value)
                {
                    this.RaisePropertyChangingEvent("PortPosition");
                    portPosition = value;
                    this.Invalidate();
                    this.RaisePropertyChangedEvent("PortPosition");
                }
            }
            get
            {
                return portPosition;
            }
        }




        /// Draws the shape.
        protected override void DrawShape(IRenderEngine engine)
        {
            // The tank symbol is drawn only for the Standard drawing selection. Other selections
            // leave only what base.DrawShape draws.
            if (this.DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }

            // Called after the symbol, so anything the base draws lands on top of it.
            base.DrawShape(engine);

        }
        /// <summary>
        /// Chooses one shell and one port routine from the bottom and lid. Any lid or bottom value
        /// outside the handled members draws nothing here. Flat tanks draw the shell first and the
        /// port over it, while conical and deep-cone tanks draw the port first, so the shell is
        /// painted over it wherever they overlap.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            if (this.Bottom == eTankBottom.Flat)
            {
                if (this.Lid == eTankLid.Open)
                {
                    DrawShellOpenFlatBottom(engine);
                    DrawSidePort(engine);
                }
                else if (this.Lid == eTankLid.Flat)
                {
                    DrawShellLidFlatBottom(engine);
                    DrawSidePort(engine);
                }
            }
            else if (this.bottom == eTankBottom.Conical)
            {
                if (this.Lid == eTankLid.Open)
                {
                    DrawSidePortConical(engine);
                    DrawShellOpenLidConicalBottom(engine);
                }
                else if (this.lid == eTankLid.Flat)
                {
                    DrawSidePortConical(engine);
                    DrawShellLidConicalBottom(engine);
                }
            }
            else if (this.bottom == eTankBottom.DeepCone)
            {
                if (this.Lid == eTankLid.Open)
                {
                    DrawSidePortDeepCone(engine);
                    DrawShellOpenLidDeepConeBottom(engine);
                }
                else if (this.lid == eTankLid.Flat)
                {
                    DrawSidePortDeepCone(engine);
                    DrawShellLidDeepConeBottom(engine);
                }
            }
        }



        /// <summary>
        /// Builds an open-topped deep-cone outline as one polyspline. The end points assigned to p2
        /// run right by one wall width to the inner rim, down to mid-height less the 5 cm offset,
        /// diagonally to the bottom centre, up to exactly mid-height on the right, up to the top
        /// edge, and out to the top-right corner. For a 1.5 m square the left wall ends 0.70 m
        /// down, the right wall 0.75 m down, and the apex sits at (0.75, 1.5). The outline is
        /// filled, then drawn.
        /// </summary>
        private void DrawShellOpenLidDeepConeBottom(IRenderEngine engine)
        {
            Point2D p = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
            MeasurementUnit py = this.BoundingRectangle.Bottom - this.BoundingRectangle.Top;
            MeasurementUnit px = this.BoundingRectangle.Right - this.BoundingRectangle.Left;
            // Wall thickness is a tenth of the width, while the offset is a fixed 5 cm whatever
            // the tank size, so on small tanks the offset is a larger share of the height.
            MeasurementUnit wall = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.1f;
            MeasurementUnit offset = new MeasurementUnit(0.05, MeasurementUnitType.Meter);
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Polyspline body = new Polyspline();
            Line line = new Line();
            p1.X = p.X;
            p1.Y = p.Y;
            p2.X = p.X + wall;
            p2.Y = p1.Y;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p1.X;
            // The left wall stops 5 cm above mid-height, whereas the right side further down is
            // set to exactly mid-height.
            p2.Y = p1.Y + py * 0.5 - offset;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p.X + px / 2;
            p2.Y = p.Y + py;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p.X + px - wall;
            p2.Y = p.Y + py * 0.5;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p1.X;
            p2.Y = p.Y;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p1.X + wall;
            p2.Y = p1.Y;
            line = new Line(p1, p2);
            body.AddToTail(line);

            // Fill comes before the outline, so the outline is painted on top of the fill.
            Rendering.FillGeometryPrimitive(engine, body);
            Rendering.DrawGeometryPrimitive(engine, body);
        }

        /// <summary>
        /// Same deep-cone path, but it starts 5 cm below the top edge. A separate full-width line
        /// at the top edge forms the lid.
        /// </summary>
        private void DrawShellLidDeepConeBottom(IRenderEngine engine)
        {
            Point2D p = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
            MeasurementUnit py = this.BoundingRectangle.Bottom - this.BoundingRectangle.Top;
            MeasurementUnit px = this.BoundingRectangle.Right - this.BoundingRectangle.Left;
            MeasurementUnit wall = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.1f;
            MeasurementUnit offset = new MeasurementUnit(0.05, MeasurementUnitType.Meter);
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Polyspline body = new Polyspline();
            Line line = new Line();
            p1.X = p.X;
            p1.Y = p.Y + offset;
            p2.X = p.X + wall;
            p2.Y = p1.Y;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p1.X;
            // Subtracting the offset cancels the 5 cm start, so this wall ends at exactly half the
            // height, level with the right side.
            p2.Y = p1.Y + py * 0.5 - offset;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p.X + px / 2;
            p2.Y = p.Y + py;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p.X + px - wall;
            p2.Y = p.Y + py * 0.5;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p1.X;
            p2.Y = p.Y + offset;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p1.X + wall;
            p2.Y = p1.Y;
            line = new Line(p1, p2);
            body.AddToTail(line);

            Rendering.FillGeometryPrimitive(engine, body);
            Rendering.DrawGeometryPrimitive(engine, body);

            // The lid spans the full width at the top edge, 5 cm above the shell rims. It is drawn
            // after the fill so the fill does not cover it.
            p1.X = p.X;
            p1.Y = p.Y;
            p2.X = p1.X + px;
            p2.Y = p.Y;
            line = new Line(p1, p2);

            Rendering.DrawGeometryPrimitive(engine, line);
        }

        /// <summary>
        /// Open-topped shell with vertical walls down to 85% of the height and a shallow cone to
        /// the bottom centre. This outline is drawn but not filled. For a 1.5 m square the walls
        /// end 1.275 m down, leaving a 0.225 m cone.
        /// </summary>
        private void DrawShellOpenLidConicalBottom(IRenderEngine engine)
        {
            Point2D p = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
            MeasurementUnit py = this.BoundingRectangle.Bottom - this.BoundingRectangle.Top;
            MeasurementUnit px = this.BoundingRectangle.Right - this.BoundingRectangle.Left;
            MeasurementUnit wall = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.1f;
            MeasurementUnit offset = new MeasurementUnit(0.05, MeasurementUnitType.Meter);
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Polyspline body = new Polyspline();
            Line line = new Line();
            p1.X = p.X;
            p1.Y = p.Y;
            p2.X = p.X + wall;
            p2.Y = p1.Y;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p1.X;
            p2.Y = p.Y + py * 0.85;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p.X + px / 2;
            p2.Y = p.Y + py;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p.X + px - wall;
            p2.Y = p.Y + py * 0.85;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p1.X;
            p2.Y = p.Y;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p1.X + wall;
            p2.Y = p1.Y;
            line = new Line(p1, p2);
            body.AddToTail(line);

            Rendering.DrawGeometryPrimitive(engine, body);

        }

        /// <summary>
        /// Lidded conical shell. It starts 5 cm down, and the wall-length step subtracts that
        /// offset again, so both walls end at 85% of the height. The outline is filled and drawn
        /// before the lid line is added along the top edge.
        /// </summary>
        private void DrawShellLidConicalBottom(IRenderEngine engine)
        {
            Point2D p = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
            MeasurementUnit py = this.BoundingRectangle.Bottom - this.BoundingRectangle.Top;
            MeasurementUnit px = this.BoundingRectangle.Right - this.BoundingRectangle.Left;
            MeasurementUnit wall = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.1f;
            MeasurementUnit offset = new MeasurementUnit(0.05, MeasurementUnitType.Meter);
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Polyspline body = new Polyspline();
            Line line = new Line();
            p1.X = p.X;
            p1.Y = p.Y + offset;
            p2.X = p.X + wall;
            p2.Y = p1.Y;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p1.X;
            p2.Y = p1.Y + py * 0.85 - offset;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p.X + px / 2;
            p2.Y = p.Y + py;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p.X + px - wall;
            p2.Y = p.Y + py * 0.85;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p1.X;
            p2.Y = p.Y + offset;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p1.X + wall;
            p2.Y = p1.Y;
            line = new Line(p1, p2);
            body.AddToTail(line);

            Rendering.FillGeometryPrimitive(engine, body);
            Rendering.DrawGeometryPrimitive(engine, body);

            p1.X = p.X;
            p1.Y = p.Y;
            p2.X = p1.X + px;
            p2.Y = p.Y;
            line = new Line(p1, p2);

            Rendering.DrawGeometryPrimitive(engine, line);


        }

        /// <summary>
        /// Lidded flat-bottomed shell drawn as a U with outward rims. It runs from 5 cm below the
        /// top down to the bottom edge, across the inner width, back up to 5 cm below the top, then
        /// out to the right edge. It is outlined only, not filled, and then the lid line is drawn
        /// across the full top edge.
        /// </summary>
        private void DrawShellLidFlatBottom(IRenderEngine engine)
        {
            Point2D p = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
            MeasurementUnit py = this.BoundingRectangle.Bottom - this.BoundingRectangle.Top;
            MeasurementUnit px = this.BoundingRectangle.Right - this.BoundingRectangle.Left;
            MeasurementUnit wall = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.1f;
            MeasurementUnit offset = new MeasurementUnit(0.05, MeasurementUnitType.Meter);
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Polyspline body = new Polyspline();
            Line line = new Line();
            p1.X = p.X;
            p1.Y = p.Y + offset;
            p2.X = p.X + wall;
            p2.Y = p1.Y;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p1.X;
            p2.Y = p1.Y + py - offset;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            // Moving by the width minus two walls puts the right wall at one wall width in from
            // the right edge, mirroring the left. For a 1.5 m square the inner floor is 1.2 m
            // wide.
            p2.X = p1.X + px - wall * 2;
            p2.Y = p1.Y;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p1.X;
            p2.Y = p1.Y - py + offset;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p1.X + wall;
            p2.Y = p1.Y;
            line = new Line(p1, p2);
            body.AddToTail(line);

            Rendering.DrawGeometryPrimitive(engine, body);

            p1.X = p.X;
            p1.Y = p.Y;
            p2.X = p1.X + px;
            p2.Y = p.Y;
            line = new Line(p1, p2);

            Rendering.DrawGeometryPrimitive(engine, line);
        }

        /// <summary>
        /// Open flat-bottomed shell: the same U with rims, but running the full height from the top
        /// edge. It is filled and then outlined, with no lid line.
        /// </summary>
        private void DrawShellOpenFlatBottom(IRenderEngine engine)
        {
            Point2D p = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
            MeasurementUnit py = this.BoundingRectangle.Bottom - this.BoundingRectangle.Top;
            MeasurementUnit px = this.BoundingRectangle.Right - this.BoundingRectangle.Left;
            MeasurementUnit wall = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.1f;
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Polyspline body = new Polyspline();
            Line line = new Line();
            p1.X = p.X;
            p1.Y = p.Y;
            p2.X = p.X + wall;
            p2.Y = p.Y;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p1.X;
            p2.Y = p1.Y + py;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p1.X + px - wall * 2;
            p2.Y = p1.Y;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p1.X;
            p2.Y = p1.Y - py;
            line = new Line(p1, p2);
            body.AddToTail(line);

            p1 = p2;
            p2.X = p1.X + wall;
            p2.Y = p1.Y;
            line = new Line(p1, p2);
            body.AddToTail(line);

            Rendering.FillGeometryPrimitive(engine, body);
            Rendering.DrawGeometryPrimitive(engine, body);
        }

        /// <summary>
        /// Draws the outlet on the right side of a flat tank. A horizontal pipe runs from the inner
        /// wall to 5 cm short of the right edge, with a short vertical tick at the pipe end and
        /// another at the right edge.
        /// </summary>
        private void DrawSidePort(IRenderEngine engine)
        {
            Point2D p = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
            MeasurementUnit py = this.BoundingRectangle.Bottom - this.BoundingRectangle.Top;
            MeasurementUnit px = this.BoundingRectangle.Right - this.BoundingRectangle.Left;
            MeasurementUnit wall = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.1f;
            MeasurementUnit offset = new MeasurementUnit(0.05, MeasurementUnitType.Meter);
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Line line = new Line();
            MeasurementUnit offsetPort = new MeasurementUnit(0, MeasurementUnitType.Centimeter);
            // Pipe height below the top is 90% of the height for Bottom, 15% for Top, and 0 (the
            // top edge itself) for any other value. For a 1.5 m square with Bottom, the pipe sits
            // 1.35 m down.
            if (portPosition == eTankPortPosition.Bottom)
            {
                offsetPort = py * 0.9f;
            }
            else if (portPosition == eTankPortPosition.Top)
            {
                offsetPort = py * 0.15f;
            }

            p1.X = p.X + px - wall;
            p1.Y = p.Y + offsetPort;
            p2.X = p.X + px - offset;
            p2.Y = p1.Y;
            line = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, line);

            // Each tick reaches 5% of the height above and below the pipe. At 1.35 m on a 1.5 m
            // square it spans 1.275 m to 1.425 m.
            p1.X = p.X + px - offset;
            p1.Y = p.Y + offsetPort + py * 0.05f;
            p2.X = p1.X;
            p2.Y = p.Y + offsetPort - py * 0.05f;
            line = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, line);

            p1.X = p.X + px;
            p1.Y = p.Y + offsetPort + py * 0.05f;
            p2.X = p1.X;
            p2.Y = p.Y + offsetPort - py * 0.05f;
            line = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, line);
        }

        /// <summary>
        /// Same pipe and ticks as DrawSidePort, except a Bottom port sits at 80% of the height.
        /// That is above the 85% line where the conical shells' walls end and the cone begins.
        /// </summary>
        private void DrawSidePortConical(IRenderEngine engine)
        {
            Point2D p = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
            MeasurementUnit py = this.BoundingRectangle.Bottom - this.BoundingRectangle.Top;
            MeasurementUnit px = this.BoundingRectangle.Right - this.BoundingRectangle.Left;

            MeasurementUnit wall = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.1f;
            MeasurementUnit offset = new MeasurementUnit(0.05, MeasurementUnitType.Meter);
            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();
            Line line = new Line();
            MeasurementUnit offsetPort = new MeasurementUnit(0, MeasurementUnitType.Centimeter);
            if (portPosition == eTankPortPosition.Bottom)
            {
                offsetPort = py * 0.8f;
            }
            else if (portPosition == eTankPortPosition.Top)
            {
                offsetPort = py * 0.15f;
            }

            p1.X = p.X + px - wall;
            p1.Y = p.Y + offsetPort;
            p2.X = p.X + px - offset;
            p2.Y = p1.Y;
            line = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, line);

            p1.X = p.X + px - offset;
            p1.Y = p.Y + offsetPort + py * 0.05f;
            p2.X = p1.X;
            p2.Y = p.Y + offsetPort - py * 0.05f;
            line = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, line);

            p1.X = p.X + px;
            p1.Y = p.Y + offsetPort + py * 0.05f;
            p2.X = p1.X;
            p2.Y = p.Y + offsetPort - py * 0.05f;
            line = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, line);
        }

        /// <summary>
        /// Draws the deep-cone outlet regardless of PortPosition. A pipe at 90% of the height runs
        /// from the horizontal centre to 5 cm short of three quarters of the width, with ticks from
        /// 85% to 95% of the height at its end and at three quarters of the width. For a 1.5 m
        /// square the pipe runs from x 0.75 m to 1.075 m at y 1.35 m.
        /// </summary>
        private void DrawSidePortDeepCone(IRenderEngine engine)
        {
            Point2D p = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
            MeasurementUnit py = this.BoundingRectangle.Bottom - this.BoundingRectangle.Top;
            MeasurementUnit px = this.BoundingRectangle.Right - this.BoundingRectangle.Left;
            MeasurementUnit wall = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.1f;
            MeasurementUnit offset = new MeasurementUnit(0.05, MeasurementUnitType.Meter);
            Line line = new Line();

            Point2D p1 = new Point2D();
            Point2D p2 = new Point2D();

            //Port
            p1.X = p.X + px / 2;
            p1.Y = p.Y + py * 0.9;
            p2.X = p.X + px * 0.75 - offset;
            p2.Y = p1.Y;

            line = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, line);

            p1.X = p.X + px * 0.75 - offset;
            p1.Y = p.Y + py * 0.95;
            p2.X = p1.X;
            p2.Y = p.Y + py * 0.85;
            line = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, line);
            p1.X = p.X + px * 0.75;
            p1.Y = p.Y + py * 0.95;
            p2.X = p1.X;
            p2.Y = p.Y + py * 0.85;
            line = new Line(p1, p2);
            Rendering.DrawGeometryPrimitive(engine, line);

        }

        /// <summary>
        /// After every size or position change, a size in inches has its unit type switched to
        /// meters, so the element's size does not stay in inches.
        /// </summary>
        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);

            if (this.Size.GetUnitType() == MeasurementUnitType.Inch)
            {
                this.Size.SetUnitType(MeasurementUnitType.Meter);
            }
        }


        /// Event handling for specific actions right after element is included into diagram.
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            // When the tank joins a diagram, an inch-based size is replaced outright by a 1 m
            // square rather than being converted.
            if (this.Size.GetUnitType() == MeasurementUnitType.Inch)
            {
                this.Size = new Size2D(new MeasurementUnit(1, MeasurementUnitType.Meter), new MeasurementUnit(1, MeasurementUnitType.Meter));

            }

            // Connection points are placed after any size reset, and colouring and the tag
            // position follow.
            this.PositionConnectionPoints();

            this.ColorAllConnectionPoints();


            // The tag is centred in the symbol on every add, overwriting any tag position set
            // earlier.
            this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleCentre;

        }


        /// The equipment number or tag.
        [Category("Process Unit")]
        [Description("The equipment number or tag.")]
        [CycadElement]
        public EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            // The setter compares against the base value and stores into the base, raising events
            // around the change. An equal value does nothing.
            set
            {
                if (this.EquipmentTagAndPosition != value)
                {
                    this.RaisePropertyChangingEvent("EquipmentTagAndPosition", false);
                    base.EquipmentTagAndPosition = value;
                    this.Invalidate();
                    this.RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
                }
            }
            get
            {
                return base.EquipmentTagAndPosition;
            }
        }

        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                // Both friendly names are the fixed string "Tank", whatever the lid or bottom.
                return "Tank";
            }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Tank";
            }

        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            // Fixed equipment code, the same for every tank variant.
            get { return "TKN"; }
        }




        /// Position connection points.
        protected override void PositionConnectionPoints()
        {
            // Nothing is repositioned unless an Inlet point exists, so a tank without Inlet keeps
            // whatever offsets its Outlet and other points already had. Block drawing hands the
            // whole job to PositionConnectionPointsDrawAsABlock.
            if (this.ConnectionPoints.Contains("Inlet"))
            {
                if (this.DrawAsBlock)
                {
                    this.PositionConnectionPointsDrawAsABlock();
                }
                else
                {



                    // One offset variable is reused for every point, and each branch sets both X
                    // and Y before assigning it.
                    Point2D offset = new Point2D();

                    if (this.Bottom == eTankBottom.Flat)
                    {
                        if (this.ConnectionPoints.Contains("Inlet"))
                        {
                            // Flat tanks put Inlet 30% of the width left of the top anchor, and
                            // Top minus Top makes Y zero. For a 1.5 m square X is −0.45 m.
                            offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.3f;
                            offset.Y = this.BoundingRectangle.Top - this.BoundingRectangle.Top;
                            this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.NodeTop;
                            this.ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
                        }

                        if (this.ConnectionPoints.Contains("Outlet"))
                        {
                            // Only flat tanks set the Outlet product. The conical and deep-cone
                            // branches leave it as it was.
                            this.ConnectionPoints["Outlet"].Product = "Tank Discharge";
                            // Top minus Bottom is minus the height, so Bottom gives Y = −0.1 of
                            // the height from the bottom anchor, and Top gives +0.15 of the height
                            // from the top-right anchor. These are the same fractions DrawSidePort
                            // uses, and on a 1.5 m square they come to −0.15 m and +0.225 m. A
                            // port position other than Bottom or Top leaves the Outlet where it
                            // was.
                            if (this.portPosition == eTankPortPosition.Bottom)
                            {
                                offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0f;
                                offset.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.1f;
                                this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.NodeBottom;
                                this.ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);
                            }
                            else if (this.portPosition == eTankPortPosition.Top)
                            {
                                offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0f;
                                offset.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.15f;
                                this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.NodeTopRight;
                                this.ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);
                            }

                        }

                        // Inlet2 mirrors Inlet, sitting 30% of the width to the right of the top
                        // anchor (+0.45 m on a 1.5 m square).
                        if (this.ConnectionPoints.Contains("Inlet2"))
                        {
                            offset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.3f;
                            offset.Y = this.BoundingRectangle.Top - this.BoundingRectangle.Top;
                            this.ConnectionPoints["Inlet2"].PositionType = ElementPointPositionType.NodeTop;
                            this.ConnectionPoints["Inlet2"].Offset = (Point2DExtended)(offset);
                        }

                        // Gas In is placed from the bottom-left anchor at X +0.1 of the width and
                        // Y −0.2 of the height, which is (0.15, −0.3) m on a 1.5 m square.
                        if (this.ConnectionPoints.Contains("Gas In"))
                        {
                            offset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.1f;
                            offset.Y = -(this.BoundingRectangle.Bottom - this.BoundingRectangle.Top) * 0.2f;
                            this.ConnectionPoints["Gas In"].PositionType = ElementPointPositionType.NodeBottomLeft;
                            this.ConnectionPoints["Gas In"].Offset = (Point2DExtended)(offset);
                        }

                        // Vent and Outlet2 share the top-right anchor and an X of −20% of the
                        // width. Outlet2 is also shifted by +20% of the height, so on a 1.5 m
                        // square Vent is at (−0.3, 0) and Outlet2 at (−0.3, 0.3).
                        if (this.ConnectionPoints.Contains("Vent"))
                        {
                            offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.2f;
                            offset.Y = (this.BoundingRectangle.Bottom - this.BoundingRectangle.Top) * 0.0f;
                            this.ConnectionPoints["Vent"].PositionType = ElementPointPositionType.NodeTopRight;
                            this.ConnectionPoints["Vent"].Offset = (Point2DExtended)(offset);
                        }

                        if (this.ConnectionPoints.Contains("Outlet2"))
                        {
                            offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.2f;
                            offset.Y = (this.BoundingRectangle.Bottom - this.BoundingRectangle.Top) * 0.2f;
                            this.ConnectionPoints["Outlet2"].PositionType = ElementPointPositionType.NodeTopRight;
                            this.ConnectionPoints["Outlet2"].Offset = (Point2DExtended)(offset);
                        }
                    }
                    else if (this.Bottom == eTankBottom.Conical)
                    {
                        // Conical tanks shift Inlet 20% of the width right of the top anchor and
                        // reposition only Inlet and Outlet. Inlet2, Gas In, Vent and Outlet2 keep
                        // their current offsets.
                        if (this.ConnectionPoints.Contains("Inlet"))
                        {
                            offset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.2f;
                            offset.Y = this.BoundingRectangle.Top - this.BoundingRectangle.Top;
                            this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.NodeTop;
                            this.ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
                        }

                        if (this.ConnectionPoints.Contains("Outlet"))
                        {
                            // A Bottom port is lifted 20% of the height (−0.3 m on a 1.5 m
                            // square), the same fraction as the 80% pipe height in
                            // DrawSidePortConical. Top uses +0.15 of the height, as for flat
                            // tanks.
                            if (this.portPosition == eTankPortPosition.Bottom)
                            {
                                offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0f;
                                offset.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.2f;
                                this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.NodeBottom;
                                this.ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);
                            }
                            else if (this.portPosition == eTankPortPosition.Top)
                            {
                                offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.0f;
                                offset.Y = -(this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.15f;
                                this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.NodeTopRight;
                                this.ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);
                            }
                        }
                    }
                    else if (this.Bottom == eTankBottom.DeepCone)
                    {
                        // Deep-cone tanks use the same 20% Inlet shift and ignore PortPosition for
                        // the Outlet.
                        if (this.ConnectionPoints.Contains("Inlet"))
                        {
                            offset.X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.2f;
                            offset.Y = this.BoundingRectangle.Top - this.BoundingRectangle.Top;
                            this.ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.NodeTop;
                            this.ConnectionPoints["Inlet"].Offset = (Point2DExtended)(offset);
                        }
                        if (this.ConnectionPoints.Contains("Outlet"))
                        {
                            // Outlet gets X −25% of the width and Y −10% of the height from the
                            // bottom anchor, which is −0.375 m and −0.15 m on a 1.5 m square. The
                            // 10% matches the 90% pipe height in DrawSidePortDeepCone.
                            offset.X = -(this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.25f;
                            offset.Y = (this.BoundingRectangle.Top - this.BoundingRectangle.Bottom) * 0.1f;
                            this.ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.NodeBottom;
                            this.ConnectionPoints["Outlet"].Offset = (Point2DExtended)(offset);
                        }
                    }
                }
            }
        }
    }
}
