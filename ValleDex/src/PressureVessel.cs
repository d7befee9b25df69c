/*
 * Models a pressure vessel as a diagram element. It draws a vessel symbol with elliptical heads,
 * banded tangent lines and four nozzle stubs on the top head, and it places the named connection
 * points around the shape. The portPosition field is the one piece of its own state: serialization
 * writes and reads it, cloning copies it, the PortPosition property edits it, and
 * PositionConnectionPoints reads it to place the outlet. The symbol geometry reads raw measurement
 * values as metres, so the resize and add-to-diagram hooks move sizes still in display units over
 * to metres.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;
using IxdaLio.DrariRix.Library;
using static IxdaLio.DrariRix.Rendering;

namespace ValleDex
{
    /// <summary>
    /// Provides a model of a pressure vessel.
    /// </summary>
    [TypeConverter(typeof(CycadElementTypeConverter))]
    [CustomElementType("PressureVessel", "Sam", "Steady State")]
    internal class PressureVessel : TankBase, IProcessUnit, IControllerPointContainer, IDataPointContainer, IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
    {
        /// <summary>
        /// The position of the outlet ports.
        /// </summary>
        private eTankPortPosition portPosition = eTankPortPosition.Top;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PressureVessel()
        {
            // Sets the default size to 1.5 m by 1.75 m, already in metres, which the worked
            // numbers in DrawSymbol assume.
            Size = new Size2D(
                    new MeasurementUnit(1.5,
                        MeasurementUnitType.Meter), new MeasurementUnit(1.75,
                        MeasurementUnitType.Meter));
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="archive">The <see cref="StructuredDeserializationArchive"/> to deserialize from.</param>
        [Description("Constructor.")]
        protected PressureVessel(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The base class writes its data first, so the version stamp and port position follow
            // it in the stream and must be read back in the same order.
            base.SerializeObjectInfo(archive);
            // The stamp written here is what DeserializeObjectInfo compares against to decide
            // whether a port position follows.
            archive.WriteVersion(2, 0, 0, 8);
            // The enum is stored as its int value, so renumbering eTankPortPosition would change
            // how existing archives read back.
            archive.Write((int)portPosition);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            if (archive.ReadVersion(2, 0, 0, 8) > DottedVersion.BuildVersion(2, 0, 0, 7))
            {
                portPosition = (eTankPortPosition)archive.ReadInt32();
            }
        }

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
            // Only a PressureVessel copy gets the port position; a copy of any other type gets
            // just what the base cloned.
            if (!(shallowCopy is PressureVessel pressureVessel))
            {
                return;
            }

            pressureVessel.portPosition = portPosition;
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            // Only the Standard drawing selection gets the vessel symbol; every other selection
            // leaves drawing to the base class.
            switch (DrawingSelection)
            {
                case eDrawingSelection.Standard:
                    DrawSymbol(engine);
                    break;
            }
            // The base shape is drawn after the symbol, so whatever it draws lands on top of it.
            base.DrawShape(engine);
        }

        private void DrawSymbol(IRenderEngine engine)
        {
            MeasurementUnit ry = default(MeasurementUnit);
            // ry is half the rectangle height, 0.875 m for the default size; ry/4 (0.21875 m) is
            // the depth of each head, and ry/2 is the height of the strip that holds its full
            // ellipse.
            ry = (BoundingRectangle.Height) / 2;
            Point2D p1 = new Point2D();
            p1.Y = BoundingRectangle.Top;
            p1.X = BoundingRectangle.Left;
            Point2D p2 = new Point2D();
            p2.Y = BoundingRectangle.Top;
            p2.X = BoundingRectangle.Right;
            Point2D p3 = new Point2D();
            p3.Y = BoundingRectangle.Bottom;
            p3.X = BoundingRectangle.Left;
            Point2D p4 = new Point2D();
            p4.Y = BoundingRectangle.Bottom;
            p4.X = BoundingRectangle.Right;
            Rectangle2D rect = new Rectangle2D(p1.X, (p1.Y + ry / 4), BoundingRectangle.Width, ry * 2 - ry / 2);
            // rect1 and rect2 are the top and bottom strips, each a quarter of the height (0.4375
            // m by default), as wide as the vessel; the arcs inside them form the two heads.
            Rectangle2D rect1 = new Rectangle2D(p1.X, p1.Y, p2.X - p1.X, ry / 2);
            Rectangle2D rect2 = new Rectangle2D(p3.X, p3.Y - ry / 2, p2.X - p1.X, ry / 2);
            // Each arc sweeps 180° inside its strip, giving half an ellipse whose ends meet the
            // straight sides at the tangent lines ry/4 from the top and bottom edges.
            Arc arc = new Arc(rect1, 0f, -180f);
            Arc arc1 = new Arc(rect2, 180f, -180f);
            Point2D p1a = new Point2D();
            Point2D p2a = new Point2D();
            p1a.X = p1.X;
            p1a.Y = p1.Y + ry / 4;
            p2a.X = p1a.X;
            p2a.Y = p3.Y - ry / 4;
            // Left side, running down from the top tangent line to the bottom one.
            Line line1 = new Line(p1a, p2a);
            p1a.X = p4.X;
            p1a.Y = p4.Y - ry / 4;
            p2a.X = p1a.X;
            p2a.Y = p2.Y + ry / 4;
            // Right side, running up from the bottom tangent line, so that together with the arcs
            // the four pieces chain head to tail round the outline.
            Line line2 = new Line(p1a, p2a);
            // Segments go in outline order (left side, bottom head, right side, top head) so
            // CloseFigure yields one closed shape that can be filled.
            Polyspline ps = new Polyspline();
            ps.AddToTail(line1);
            ps.AddToTail(arc1);
            ps.AddToTail(line2);
            ps.AddToTail(arc);
            ps.CloseFigure();
            // Filling comes before the outline so the fill does not cover the edge.
            FillGeometryPrimitive(engine, ps);
            DrawGeometryPrimitive(engine, ps);
            // A temporary 0.5 mm outline style draws the thin bands at the tangent lines; the
            // using block disposes it once they are drawn.
            using (Style tempStyle = new Style())
            {
                MeasurementUnit newWeight = new MeasurementUnit(0.5,
                    MeasurementUnitType.Millimeter);
                tempStyle.OutlineProperties.Weight = new LineWeight(newWeight);
                engine.Graphics.SetStyle(tempStyle);
                // Each band line reaches 5% of the width past both sides; for the default width
                // that is 0.075 m on each side.
                p1a.X = p1.X - BoundingRectangle.Width * 0.05;
                p1a.Y = p1.Y + ry / 4;
                p2a.X = p2.X + BoundingRectangle.Width * 0.05;
                p2a.Y = p1a.Y;
                DrawLine(engine, p1a, p2a);
                p1a.X = p1.X - BoundingRectangle.Width * 0.05;
                // The second line sits at 1.2 × ry/4, 0.2625 m for the default size, so the pair
                // at each tangent line lies 0.04375 m apart.
                p1a.Y = p1.Y + ry / 4 * 1.2;
                p2a.X = p2.X + BoundingRectangle.Width * 0.05;
                p2a.Y = p1a.Y;
                DrawLine(engine, p1a, p2a);
                p1a.X = p1.X - BoundingRectangle.Width * 0.05;
                // The bottom pair mirrors the top pair, measured up from the bottom edge.
                p1a.Y = p3.Y - ry / 4;
                p2a.X = p2.X + BoundingRectangle.Width * 0.05;
                p2a.Y = p1a.Y;
                DrawLine(engine, p1a, p2a);
                p1a.X = p1.X - BoundingRectangle.Width * 0.05;
                p1a.Y = p3.Y - ry / 4 * 1.2;
                p2a.X = p2.X + BoundingRectangle.Width * 0.05;
                p2a.Y = p1a.Y;
                DrawLine(engine, p1a, p2a);
            }
            // Restores the element's own style so the nozzle stubs below are drawn with it and not
            // with the thin band style.
            engine.Graphics.SetStyle(Style);
            MeasurementUnit w = default(MeasurementUnit);
            w = BoundingRectangle.Width;
            MeasurementUnit h = BoundingRectangle.Height;
            MeasurementUnit rx = default(MeasurementUnit);
            rx = BoundingRectangle.Width / 2;
            MeasurementUnit ryy = default(MeasurementUnit);
            // ryy is the vertical semi-axis of the top head's ellipse, taken from the arc so the
            // stub depth follows the drawn head.
            ryy = arc.BoundingRectangle.Height / 2;
            MeasurementUnit xg = default(MeasurementUnit);
            MeasurementUnit h2 = default(MeasurementUnit);
            double dx = 0;
            double headDepth = 0;
            // dx is the stub's horizontal offset from the vessel's centreline, negative left of
            // centre; its square over rx² stays below 1 for stubs inside the width.
            dx = (.05 * w.Value) - rx.Value;
            // Depth of the top head below the tangent line at horizontal offset xg, using the
            // half-ellipse of width 2·rx and half-height ryy: ryy·(1 − √(1 − (x − rx)²/rx²)). For
            // the default 1.5 m × 1.75 m size at 5% width: rx = 0.75, dx = 0.075 − 0.75 = −0.675,
            // dx²/rx² = 0.81, √0.19 ≈ 0.436, ryy = 0.21875, so h2 ≈ 0.123 m. The nozzle stub then
            // starts on the head surface instead of inside the vessel. The raw Values are read as
            // metres, so this holds only while the bounding rectangle is in metres.
            headDepth = (ryy.Value) - ((ryy.Value) * (Math.Sqrt(1 - ((dx * dx) / rx.Value) / rx.Value)));
            // The depth is wrapped as metres again, matching the raw-value reading of the bounding
            // rectangle.
            h2 = new MeasurementUnit(headDepth, MeasurementUnitType.Meter);
            xg = .05 * w;
            // The stub runs vertically from the head surface, at BoundingRectangle.Y plus the
            // depth, to the rectangle's top edge.
            p1a.X = p1.X + xg;
            p1a.Y = BoundingRectangle.Y + h2;
            p2a.X = p1a.X;
            p2a.Y = p1.Y;
            line1 = new Line(p1a, p2a);
            DrawGeometryPrimitive(engine, line1);
            // A short cross line caps the stub at the top edge; its 0.025 m half-length is fixed,
            // so the cap stays 50 mm wide whatever the vessel size.
            p1a.X = p1.X + xg - new MeasurementUnit(0.025,
                MeasurementUnitType.Meter);
            p1a.Y = p1.Y;
            p2a.X = p1.X + xg + new MeasurementUnit(0.025,
                MeasurementUnitType.Meter);
            line1 = new Line(p1a, p2a);
            DrawGeometryPrimitive(engine, line1);
            // Second stub at 15% of the width. For the default size dx = 0.225 − 0.75 = −0.525,
            // dx²/rx² = 0.49, √0.51 ≈ 0.714, and the depth is 0.21875 × 0.286 ≈ 0.063 m, shallower
            // than at 5% because it is nearer the crown.
            dx = (.15 * w.Value) - rx.Value;
            headDepth = (ryy.Value) - ((ryy.Value) * (Math.Sqrt(1 - ((dx * dx) / rx.Value) / rx.Value)));
            h2 = new MeasurementUnit(headDepth, MeasurementUnitType.Meter);
            xg = .15 * w;
            p1a.X = p1.X + xg;
            p1a.Y = BoundingRectangle.Y + h2;
            p2a.X = p1a.X;
            p2a.Y = p1.Y;
            line1 = new Line(p1a, p2a);
            DrawGeometryPrimitive(engine, line1);
            p1a.X = p1.X + xg - new MeasurementUnit(0.025,
                MeasurementUnitType.Meter);
            p1a.Y = p1.Y;
            p2a.X = p1.X + xg + new MeasurementUnit(0.025,
                MeasurementUnitType.Meter);
            line1 = new Line(p1a, p2a);
            DrawGeometryPrimitive(engine, line1);
            // Third stub at 85%, mirroring 15% about the centreline: dx = +0.525 gives the same ≈
            // 0.063 m depth, since only dx² enters the formula.
            dx = (.85 * w.Value) - rx.Value;
            headDepth = (ryy.Value) - ((ryy.Value) * (Math.Sqrt(1 - ((dx * dx) / rx.Value) / rx.Value)));
            h2 = new MeasurementUnit(headDepth, MeasurementUnitType.Meter);
            xg = .85 * w;
            p1a.X = p1.X + xg;
            p1a.Y = BoundingRectangle.Y + h2;
            p2a.X = p1a.X;
            p2a.Y = p1.Y;
            line1 = new Line(p1a, p2a);
            DrawGeometryPrimitive(engine, line1);
            p1a.X = p1.X + xg - new MeasurementUnit(0.025,
                MeasurementUnitType.Meter);
            p1a.Y = p1.Y;
            p2a.X = p1.X + xg + new MeasurementUnit(0.025,
                MeasurementUnitType.Meter);
            line1 = new Line(p1a, p2a);
            DrawGeometryPrimitive(engine, line1);
            // Fourth stub at 95%, mirroring the 5% stub with the same ≈ 0.123 m depth for the
            // default size.
            dx = (.95 * w.Value) - rx.Value;
            headDepth = (ryy.Value) - ((ryy.Value) * (Math.Sqrt(1 - ((dx * dx) / rx.Value) / rx.Value)));
            h2 = new MeasurementUnit(headDepth, MeasurementUnitType.Meter);
            xg = .95 * w;
            p1a.X = p1.X + xg;
            p1a.Y = BoundingRectangle.Y + h2;
            p2a.X = p1a.X;
            p2a.Y = p1.Y;
            line1 = new Line(p1a, p2a);
            DrawGeometryPrimitive(engine, line1);
            p1a.X = p1.X + xg - new MeasurementUnit(0.025,
                MeasurementUnitType.Meter);
            p1a.Y = p1.Y;
            p2a.X = p1.X + xg + new MeasurementUnit(0.025,
                MeasurementUnitType.Meter);
            line1 = new Line(p1a, p2a);
            DrawGeometryPrimitive(engine, line1);
        }

        /// <see cref="Element.OnSizePositionChanged(EventArgs)"/>
        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);

            // A size in display units is switched to metres after every size or position change,
            // keeping DrawSymbol's metre-based arithmetic valid.
            if (Size.GetUnitType() == MeasurementUnitType.Display)
            {
                Size.SetUnitType(MeasurementUnitType.Meter);
            }
        }

        /// <see cref="Element.OnAddToDiagram(Document)"/>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            // An element arriving with a display-unit size is given a 1 m by 1 m size; a vessel
            // built by the public constructor already has metres and keeps its 1.5 m by 1.75 m.
            if (Size.GetUnitType() == MeasurementUnitType.Display)
            {
                Size = new Size2D(new MeasurementUnit(1d,
                        MeasurementUnitType.Meter), new MeasurementUnit(1d,
                        MeasurementUnitType.Meter));
            }

            // Connection points are placed only after the size is settled, since their offsets are
            // fractions of the bounding width.
            PositionConnectionPoints();
            ColorAllConnectionPoints();

            // The equipment tag is set to sit at the middle left each time the vessel is added to
            // a diagram.
            EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleLeft;
        }

        /// <summary>
        /// The equipment number or tag.
        /// </summary>
        [CycadElement]
        [Category("Process Unit")]
        [Description("The equipment number or tag.")]
        new public EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            get => base.EquipmentTagAndPosition;
            set
            {
                // Events and a redraw happen only when the value actually changes; assigning the
                // same object again does nothing.
                if (base.EquipmentTagAndPosition != value)
                {
                    RaisePropertyChangingEvent(nameof(EquipmentTagAndPosition), false);
                    base.EquipmentTagAndPosition = value;
                    Invalidate();
                    RaisePropertyChangedEvent(nameof(EquipmentTagAndPosition), false);
                }
            }
        }

        /// <see cref="IProcessUnit.FriendlyProcessName"/>
        [Browsable(false)]
        override public string FriendlyProcessName
        {
            get { return "Pressure Vessel"; }
        }

        /// <see cref="IProcessUnit.FriendlyFullProcessName"/>
        [Browsable(false)]
        override public string FriendlyFullProcessName
        {
            get { return "Pressure Vessel"; }
        }

        /// <see cref="IProcessUnitAccessories.EquipmentCode"/>
        [Browsable(false)]
        override public string EquipmentCode
        {
            // Short code for this equipment type, as against the display names above.
            get { return "PVV"; }
        }

        /// <see cref="DorvoTec.IProcessUnitAccessories.PositionConnectionPoints"/>
        override protected void PositionConnectionPoints()
        {
            // Without an "Inlet" point nothing is positioned at all, not even other points that
            // exist, in both the block and the standard branches.
            if (ConnectionPoints.Contains("Inlet"))
            {
                // Block and Image1 drawings use the base class block layout; every other selection
                // takes the fractional layout below.
                if (DrawingSelection == eDrawingSelection.Block ||
                    DrawingSelection == eDrawingSelection.Image1)
                {
                    PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    Point2D tempPoint2D = new Point2D();
                    if (ConnectionPoints.Contains("Inlet"))
                    {
                        // −0.45 and −0.35 of the width equal −(0.5 − 0.05) and −(0.5 − 0.15), the
                        // distances from the middle to DrawSymbol's 5% and 15% stubs; for the
                        // default width they are −0.675 m and −0.525 m.
                        tempPoint2D.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * .45;
                        // Top minus Top is zero, so the Y offset is always zero here; the same
                        // holds for every "× 0" Y below.
                        tempPoint2D.Y = (BoundingRectangle.Top - BoundingRectangle.Top) * 0;
                        ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Absolute;
                        ConnectionPoints["Inlet"].Offset = (Point2DExtended)(tempPoint2D);
                    }
                    if (ConnectionPoints.Contains("Inlet2"))
                    {
                        tempPoint2D.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * .35;
                        tempPoint2D.Y = (BoundingRectangle.Top - BoundingRectangle.Top) * 0;
                        ConnectionPoints["Inlet2"].PositionType = ElementPointPositionType.Absolute;
                        ConnectionPoints["Inlet2"].Offset = (Point2DExtended)(tempPoint2D);
                    }


                    if (ConnectionPoints.Contains("Outlet"))
                    {
                        // With Top, the outlet takes the mirror of the inlet offset, +0.45 of the
                        // width (0.675 m by default), matching the 95% stub.
                        if (portPosition == eTankPortPosition.Top)
                        {
                            tempPoint2D.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.44999999999999996;
                            tempPoint2D.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0;
                            ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Absolute;
                            ConnectionPoints["Outlet"].Offset = (Point2DExtended)(tempPoint2D);
                        }
                        else if (portPosition == eTankPortPosition.Bottom)
                        {
                            // With Bottom, the offset is zeroed and the Bottom position type
                            // places the point.
                            tempPoint2D.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.0;
                            tempPoint2D.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.0;
                            ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Bottom;
                            ConnectionPoints["Outlet"].Offset = (Point2DExtended)(tempPoint2D);
                        }
                        // The product name is set whatever the port position, including values
                        // that match neither branch and leave the point's position unchanged.
                        ConnectionPoints["Outlet"].Product = "Pressure Vessel Product";
                    }



                    if (ConnectionPoints.Contains("Vent"))
                    {
                        // The vent takes +0.35 of the width, mirroring Inlet2 and matching the 85%
                        // stub.
                        tempPoint2D.X = (BoundingRectangle.Right - BoundingRectangle.Left) * .35;
                        tempPoint2D.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0;
                        ConnectionPoints["Vent"].PositionType = ElementPointPositionType.Absolute;
                        ConnectionPoints["Vent"].Offset = (Point2DExtended)(tempPoint2D);
                        ConnectionPoints["Vent"].Product = "Pressure Vessel Vent";
                    }

                    if (ConnectionPoints.Contains("Outlet2"))
                    {
                        // Outlet2 and "Gas In" use named position types (Top and Left) with zero
                        // offsets.
                        tempPoint2D.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.00;
                        tempPoint2D.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.00;
                        ConnectionPoints["Outlet2"].PositionType = ElementPointPositionType.Top;
                        ConnectionPoints["Outlet2"].Offset = (Point2DExtended)(tempPoint2D);
                        ConnectionPoints["Outlet2"].Product = "Pressure Vessel Flash";
                    }

                    if (ConnectionPoints.Contains("Gas In"))
                    {
                        tempPoint2D.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.00;
                        tempPoint2D.Y = (BoundingRectangle.Top - BoundingRectangle.Bottom) * 0.00;
                        ConnectionPoints["Gas In"].PositionType = ElementPointPositionType.Left;
                        ConnectionPoints["Gas In"].Offset = (Point2DExtended)(tempPoint2D);
                    }
                }
            }
        }

        /// <summary>
        /// The position of the outlet ports.
        /// </summary>
        [CycadElement]
        [Category("Equipment")]
        public eTankPortPosition PortPosition
        {
            get => portPosition;
            set
            {
                // Assigning the current value raises no events and forces no redraw.
                if (portPosition != value)
                {
                    // Change events bracket the assignment, and Invalidate asks for a redraw so
                    // the new outlet position can show.
                    RaisePropertyChangingEvent(nameof(PortPosition));
                    portPosition = value;
                    Invalidate();
                    RaisePropertyChangedEvent(nameof(PortPosition));
                }
            }
        }
    }
}
