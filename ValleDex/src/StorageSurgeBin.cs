/*
 * Defines a surge bin diagram element that draws a silo rectangle, a tapering conveyor section and
 * a dashed peak line. It then renders an embedded vibratory feeder below them. The feeder is held
 * in the vib field. That field is written and read after the base element data, replaced with a
 * clone when the element is cloned, and resized, repositioned and restyled on every standard draw.
 * When the element is added to a diagram, its connection points are positioned and then colored;
 * in non-block mode, positioning removes the secondary outlet and gas inlet.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using System.Diagnostics;
using DorvoTec;

namespace ValleDex
{
    [CustomElementType("StorageSurgeBin", @"Morgan", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    internal class StorageSurgeBin : StorageBase
    {
        public StorageSurgeBin()
        {
            // The default size is 2 m wide by 3.75 m tall; DrawSymbol sizes its shapes from the
            // bounding rectangle, so this sets the default symbol proportions.
            this.Size = new IxdaLio.DrariRix.Geometry2D.Size2D(new MeasurementUnit(2, MeasurementUnitType.Meter), new MeasurementUnit(3.75, MeasurementUnitType.Meter));
        }

        /// <summary>
        /// Used when loading from an archive; the feeder is restored in DeserializeObjectInfo, not
        /// here.
        /// </summary>
        [Description("Constructor.")]
        protected StorageSurgeBin(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            // The version comes after the base data and before the feeder, and
            // DeserializeObjectInfo must read them in this same order with matching version
            // numbers.
            archive.WriteVersion(2, 0, 0, 8);

            archive.WriteObject(this.vib);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            archive.ReadVersion(2, 0, 0, 8);

            // If the archived object is not a VibratoryFeeder, the as cast leaves vib null.
            this.vib = archive.ReadObject() as VibratoryFeeder;
        }

        /// <summary>
        /// Embedded feeder drawn below the bin; DrawFeeder overwrites its size, location, angle and
        /// style on each standard draw.
        /// </summary>
        public VibratoryFeeder vib = new VibratoryFeeder();

        protected override void CloneInternals(IxdaLio.DrariRix.BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // Only StorageSurgeBin copies get their own feeder from Clone; for any other copy
            // type, the base cloning is all that happens.
            if (!(shallowCopy is StorageSurgeBin))
                return;

            (shallowCopy as StorageSurgeBin).vib = (VibratoryFeeder)this.vib.Clone();
        }

        protected override void DrawShape(IxdaLio.DrariRix.IRenderEngine engine)
        {
            // The symbol is drawn only for the standard drawing selection, and before the base
            // drawing.
            if (this.DrawingSelection == eDrawingSelection.Standard)
                DrawSymbol(engine);

            base.DrawShape(engine);
        }

        private void DrawSymbol(IxdaLio.DrariRix.IRenderEngine engine)
        {
            // All shapes are anchored at the top-left corner of the bounding rectangle.
            Point2D pt = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);

            const double gap = 0.60;
            MeasurementUnit width = new MeasurementUnit();
            width = this.BoundingRectangle.Width * gap;
            MeasurementUnit height = new MeasurementUnit();
            height = this.BoundingRectangle.Height * gap;
            // For a 2 m by 3.75 m bounding rectangle: width 1.2 m, height 2.25 m, heightfan 2.25 ×
            // 0.6 × 0.8 = 1.08 m, smallheight 0.9 m, smallwidth 0.48 m.
            MeasurementUnit heightfan = height * gap * .8;
            MeasurementUnit smallheight = height * .4;
            MeasurementUnit smallwidth = width * .4;

            Polyspline figure = new Polyspline();
            Point2D pt1 = new Point2D();
            Point2D pt2 = new Point2D();
            Line line = new Line();

            //silo x =0, y=0
            pt1 = pt;
            // The silo is a closed rectangle traced from the anchor: +X by width, +Y by
            // smallheight, back −X, then back −Y.
            pt2.X = pt1.X + width;
            pt2.Y = pt1.Y;
            line = new Line(pt1, pt2);
            figure.AddToTail(line);
            pt1 = pt2;
            pt2.X = pt1.X;
            pt2.Y = pt1.Y + smallheight;
            line = new Line(pt1, pt2);
            figure.AddToTail(line);
            pt1 = pt2;
            pt2.X = pt1.X - width;
            pt2.Y = pt1.Y;
            line = new Line(pt1, pt2);
            figure.AddToTail(line);
            pt1 = pt2;
            pt2.X = pt1.X;
            pt2.Y = pt1.Y - smallheight;
            line = new Line(pt1, pt2);
            figure.AddToTail(line);
            figure.CloseFigure();
            // Each figure is filled first and then outlined.
            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, figure);
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, figure);

            //conveyor
            Polyspline figure1 = new Polyspline();
            // The conveyor starts at the silo's lower edge (anchor Y plus smallheight). It forms a
            // trapezoid whose sides move inward by smallwidth each; with the example numbers its
            // far edge is 1.2 − 2 × 0.48 = 0.24 m long.
            pt1.X = pt.X;
            pt1.Y = pt.Y + smallheight;
            pt2.X = pt1.X + width;
            pt2.Y = pt1.Y;
            line = new Line(pt1, pt2);
            figure1.AddToTail(line);
            pt1 = pt2;
            pt2.X = pt1.X - smallwidth;
            pt2.Y = pt.Y + height;
            line = new Line(pt1, pt2);
            figure1.AddToTail(line);
            pt1 = pt2;
            pt2.X = pt1.X - (width - 2 * smallwidth);
            pt2.Y = pt1.Y;
            line = new Line(pt1, pt2);
            figure1.AddToTail(line);
            pt1 = pt2;
            pt2.X = pt1.X - smallwidth;
            // Moving back by height − smallheight and smallwidth lands exactly on the conveyor's
            // starting point, so the four lines already meet before CloseFigure.
            pt2.Y = pt1.Y - (height - smallheight);
            line = new Line(pt1, pt2);
            figure1.AddToTail(line);
            figure1.CloseFigure();
            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, figure1);
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, figure1);

            //fan
            pt1.X = pt.X;
            // Two lines form a peak across the full width: from anchor X at 0.66 × smallheight, to
            // the midpoint shifted −Y by smallheight / 3, then back to the first Y at the right
            // edge; in the example that is 0.594 m with the apex at 0.294 m.
            pt1.Y = pt.Y + smallheight * .66;
            pt2.X = pt1.X + width / 2;
            pt2.Y = pt1.Y - smallheight / 3;
            Line pfLine1 = new Line(pt1, pt2);
            pt1 = pt2;
            pt2.X = pt1.X + width / 2;
            pt2.Y = pt1.Y + smallheight / 3;
            Line pfLine2 = new Line(pt1, pt2);

            // Use the current element style with a smaller outline
            using (Style style = new Style())
            {
                // Copying the element style first means only the weight (0.5 pt) and the dash
                // differ; the new style is disposed when the block ends.
                this.Style.CopyValue(style);
                style.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.5, MeasurementUnitType.Point));
                style.OutlineProperties.DashStyle = LineDashStyle.Dash;
                engine.Graphics.SetStyle(style);

                // Render the pfd symbol
                IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, pfLine1);
                IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, pfLine2);
            }

            // The feeder is offset from the element location by heightfan, which is 1.08 m in the
            // example.
            DrawFeeder(engine, heightfan);
        }

        private void DrawFeeder(IxdaLio.DrariRix.IRenderEngine engine, MeasurementUnit Y)
        {
            // Both factors are 1.0, so the feeder is always 2 m by 1 m whatever the bin's size.
            double reascale = 1.0;
            double reascaley = 1.0;
            this.vib.Size = new IxdaLio.DrariRix.Geometry2D.Size2D(new IxdaLio.DrariRix.Measurement.MeasurementUnit(2.0 * reascale, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Meter),
                    new IxdaLio.DrariRix.Measurement.MeasurementUnit(1.0 * reascaley, IxdaLio.DrariRix.Measurement.MeasurementUnitType.Meter));
            IxdaLio.DrariRix.Geometry2D.Point2D pt = new IxdaLio.DrariRix.Geometry2D.Point2D();
            pt = this.Location;
            // The X term is multiplied by zero, so only the Y offset passed in is applied.
            pt.Offset(new IxdaLio.DrariRix.Geometry2D.Point2D(
         (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0, Y));

            this.vib.Location = pt;
            // The feeder takes the bin's rotation so it turns with the element.
            this.vib.Angle = this.Angle;

            using (Style style = new Style())
            {
                this.Style.CopyValue(this.vib.Style);
                this.vib.Style.OutlineProperties.Weight = this.Style.OutlineProperties.Weight;
                this.vib.Render(engine);
                // The feeder's tag text is drawn after the feeder itself.
                this.vib.DrawTagText(engine);
            }
        }

        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);

            // Keeps the element size in meters whenever a size or position change leaves it in
            // display units.
            if (this.Size.GetUnitType() == IxdaLio.DrariRix.Measurement.MeasurementUnitType.Display)
                this.Size.SetUnitType(MeasurementUnitType.Meter);
        }

        protected override void OnAddToDiagram(IxdaLio.DrariRix.Document document)
        {
            base.OnAddToDiagram(document);

			// Positioning runs before coloring and may remove Outlet2 and GasIn first.
			PositionConnectionPoints();
            ColorAllConnectionPoints();
        }

        [Category("Process Unit")]
        [Description("The equipment number or tag.")]
        [CycadElement]
        public EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            get
            {
                return base.EquipmentTagAndPosition;
            }
            set
            {
                // Events and Invalidate fire only when a different object reference is assigned;
                // reassigning the same instance does nothing, even if its contents changed.
                if (!object.ReferenceEquals(base.EquipmentTagAndPosition, value))
                {
                    // Order is changing event, assignment, redraw request, then changed event.
                    RaisePropertyChangingEvent("EquipmentTagAndPosition", false);
                    base.EquipmentTagAndPosition = value;
                    Invalidate();
                    RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
                }
            }
        }

        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {
                // Fixed display name, independent of tag or configuration.
                return "Surge Bin";
            }
        }
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Surge Bin";
            }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                // Fixed equipment code for every surge bin.
                return "SBN";
            }
        }

		protected override void PositionConnectionPoints()
		{
			// Nothing is positioned unless an Inlet point exists; without it, block mode is
			// skipped too.
			if (ConnectionPoints.Contains("Inlet"))
			{
				// In block mode, positioning is delegated entirely and nothing below runs.
				if (DrawAsBlock)
					PositionConnectionPointsDrawAsABlock();
                else
                {
                    // The Inlet and Outlet position types set here are overwritten to Left further
                    // down; Inlet2 and Vent keep Left.
                    if (ConnectionPoints.Contains("Inlet"))
                        ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Top;
                    if (ConnectionPoints.Contains("Inlet2"))
                        ConnectionPoints["Inlet2"].PositionType = ElementPointPositionType.Left;
                    if (ConnectionPoints.Contains("Outlet"))
                    {
                        ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.BottomLeft;
                        // The outlet's product label is reset each time positioning runs.
                        ConnectionPoints["Outlet"].Product = "Surge Bin Discharge";
                    }
                    if (ConnectionPoints.Contains("Vent"))
                        ConnectionPoints["Vent"].PositionType = ElementPointPositionType.Left;
                    // Outlet2 and GasIn are removed every time this runs in non-block mode.
                    if (ConnectionPoints.Contains("Outlet2"))
                        ConnectionPoints.Remove(ConnectionPoints["Outlet2"]);
                    if (ConnectionPoints.Contains("GasIn"))
                        ConnectionPoints.Remove(ConnectionPoints["GasIn"]);

                    Point2D pt2D = new Point2D();
                    if (ConnectionPoints.Contains("Inlet"))
                    {
                        // The inlet offset is 30% of the bounding width along X; the Y term Top −
                        // Top is always zero. A 2 m wide element gives 0.6 m.
                        pt2D.X = (BoundingRectangle.Right - BoundingRectangle.Left) * 0.3;
                        pt2D.Y = (BoundingRectangle.Top - BoundingRectangle.Top) * 0;
                        ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Left;
                        ConnectionPoints["Inlet"].Offset = (Point2DExtended)(pt2D);
                    }

                    if (ConnectionPoints.Contains("Outlet"))
                    {
                        pt2D.X = (BoundingRectangle.Right - BoundingRectangle.Left);
                        // The outlet offset is the full width along X and 0.8 × (Bottom − Top)
                        // along Y; a 2 m by 3.75 m rectangle gives (2 m, 3.0 m).
                        pt2D.Y = -(BoundingRectangle.Top - BoundingRectangle.Bottom) * .8;
                        ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Left;
                        ConnectionPoints["Outlet"].Offset = (Point2DExtended)(pt2D);
                    }
                }
			}
		}

	}
}
