/*
 * Defines a diagram element for an open thickener, built on ThickenerBase, that draws its own
 * symbol and carries a ThickenerRake child element. When the drawing selection is Standard,
 * DrawSymbol traces a V-bottomed shell, a dashed line, two side lugs and a filled block from
 * fractions of the bounding rectangle. It then sizes, places and renders the rake inside that
 * rectangle. The rake is written to the archive after the base data, read back in the same order,
 * and given its own copy when the element is cloned. When the element is added to a diagram, Cake
 * and Filtrate points become Underflow and Overflow, wash points are removed, and the remaining
 * points are positioned and coloured.
 */
using System;
using System.Linq;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using System.ComponentModel;
using DorvoTec;

namespace ValleDex
{
    [CustomElementTypeAttribute("ThickenerOpen", "FKC", "Steady State"), TypeConverter(typeof(CycadElementTypeConverter))]
    class ThickenerOpen:ThickenerBase
    {
        /// <summary>
        /// The rake is drawn by this element rather than by the diagram. It is serialized,
        /// deserialized and cloned together with its owner.
        /// </summary>
        private ThickenerRake rake = new ThickenerRake();




        public ThickenerOpen()
        {
            // The default size is 3 m wide by 1 m tall. The worked numbers below use this 3:1 box.
            rake.Behavior.ConnectorRouting = ConnectorRouting.NotConnected;
            this.Size = new Size2D((IMeasurementUnit)new MeasurementUnit(3.0, MeasurementUnitType.Meter), (IMeasurementUnit)new MeasurementUnit(1.0, MeasurementUnitType.Meter));

        }

        #region Serialize / Deserialize override

        /// <summary>
        /// Until DeserializeObjectInfo runs, the rake is still the instance created by the field
        /// initializer.
        /// </summary>
        [Description("Constructor.")]
        protected ThickenerOpen(StructuredDeserializationArchive archive): base(archive)
		{
		//Structured Archive: Base Class data was already serialized
		}

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // The version written here must match the ReadVersion call in DeserializeObjectInfo.
            // The rake follows the base data, so reading must keep the same order.
            archive.WriteVersion((byte)1, (byte)0, (byte)0, 1);
            archive.WriteObject(this.rake);

        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);
            archive.ReadVersion((byte)1, (byte)0, (byte)0, 1);
            // Reads the rake back in the position where SerializeObjectInfo wrote it.
            rake = archive.ReadObject() as ThickenerRake;
            
        }
        #endregion

        /// <summary>
        /// DrawSymbol changes the rake's size, location, angle and style on every draw. The copy
        /// therefore gets its own rake clone instead of sharing this element's instance.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
            // A copy that is not a ThickenerOpen has no rake field, so only the base state is
            // cloned.
            if (!(shallowCopy is ThickenerOpen))
            {
                return;
            }
            (shallowCopy as ThickenerOpen).rake = (ThickenerRake)(rake.Clone() as BaseObject);
        }
       

        #region Define Symbols

        protected override void DrawShape(IRenderEngine engine)
        {

            
            // The custom symbol is drawn only for the Standard selection. Every other selection is
            // drawn by the base class alone.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
                
            }
            base.DrawShape(engine);
        }


        /// <summary>
        /// Every dimension is a fraction of the bounding rectangle, so the symbol scales with the
        /// element. For a 3 m by 1 m box, rakeAngle is 0.4 m (the floor drop, 40% of the height)
        /// and ShellWidth is 0.15 m (5% of the width).
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {

            MeasurementUnit rakeAngle = new MeasurementUnit();
            rakeAngle = (this.BoundingRectangle.Bottom - this.BoundingRectangle.Top) * 0.4;

            MeasurementUnit ShellWidth = new MeasurementUnit();
            ShellWidth = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.05;

            // a and b are the top corners and d is the bottom-right corner, each inset
            // horizontally by ShellWidth.
            Point2D a = new Point2D();
            Point2D b = new Point2D();
            a.Y = this.BoundingRectangle.Top;
            a.X = this.BoundingRectangle.Left + ShellWidth;
            b.Y = this.BoundingRectangle.Top;
            b.X = this.BoundingRectangle.Right - ShellWidth;
            Point2D c = new Point2D();
            c.Y = this.BoundingRectangle.Bottom;
            c.X = this.BoundingRectangle.Left + ShellWidth;
            Point2D d = new Point2D();
            d.Y = this.BoundingRectangle.Bottom;
            d.X = this.BoundingRectangle.Right - ShellWidth;
            Polyspline shell = new Polyspline();
            Line l1, l2, l3, l4;
            Point2D sp = new Point2D();
            Point2D ep = new Point2D();
            sp.Y = a.Y;
            sp.X = a.X;
            ep.Y = b.Y;
            ep.X = b.X;
            Line top = new Line(sp, ep);

            // The shell runs from l2 down the right wall to the start of the floor, through l3 and
            // l4 to the bottom midpoint and back up, then up the left wall with l1. With Top at 0
            // in the 3 by 1 box, it passes (2.85,0), (2.85,0.6), (1.5,1.0), (0.15,0.6) and
            // (0.15,0). The midpoint is 2.85 − (2.85 − 0.15)/2 = 1.5.
            sp.Y = b.Y;
            sp.X = b.X;
            ep.Y = d.Y - rakeAngle;
            ep.X = d.X;
            l2 = new Line(sp, ep);
            sp.Y = d.Y - rakeAngle;
            sp.X = d.X;
            ep.Y = d.Y;
            ep.X = d.X - ((d.X - a.X) / 2);
            l3 = new Line(sp, ep);
            sp.Y = d.Y;
            sp.X = d.X - ((d.X - a.X) / 2);
            ep.Y = d.Y - rakeAngle;
            ep.X = a.X;
            l4 = new Line(sp, ep);
            sp.Y = d.Y - rakeAngle;
            sp.X = a.X;
            ep.Y = a.Y;
            ep.X = a.X;
            l1 = new Line(sp, ep);
            shell.AddToTail(l2);
            shell.AddToTail(l3);
            shell.AddToTail(l4);
            shell.AddToTail(l1);
            Rendering.FillGeometryPrimitive(engine, shell);
            Rendering.DrawGeometryPrimitive(engine, shell);


            using (Style style = new Style())
            {

                this.Style.CopyValue(style);
                style.OutlineProperties.Weight = new LineWeight((IMeasurementUnit)new MeasurementUnit(0.35, MeasurementUnitType.Millimeter));
                style.OutlineProperties.DashStyle = LineDashStyle.Dash;
                engine.Graphics.SetStyle(style);


                sp.Y = a.Y + ShellWidth;
                sp.X = a.X;
                ep.Y = b.Y + ShellWidth;
                ep.X = b.X;
                Line mb = new Line(sp, ep);
                Rendering.DrawLine(engine, sp, ep);
                engine.Graphics.SetStyle(Style);
            }
            // Draws solid 0.35 mm lugs outside each wall. Each lug goes out by ShellWidth at one
            // ShellWidth below the top, then turns back up to the top edge.
            using (Style style = new Style())
            {


                this.Style.CopyValue(style);
                style.OutlineProperties.Weight = new LineWeight((IMeasurementUnit)new MeasurementUnit(0.35, MeasurementUnitType.Millimeter));
                engine.Graphics.SetStyle(style);

                sp.Y = a.Y + ShellWidth;
                sp.X = a.X;
                ep.Y = a.Y + ShellWidth;
                ep.X = a.X - ShellWidth;
                Line l5 = new Line(sp, ep);
                Rendering.DrawGeometryPrimitive(engine, l5);
                sp.Y = a.Y + ShellWidth;
                sp.X = a.X - ShellWidth;
                ep.Y = a.Y;
                ep.X = a.X - ShellWidth;
                Line l6 = new Line(sp, ep);
                Polyspline lu = new Polyspline();
                lu.AddToTail(l5);
                lu.AddToTail(l6);
                Rendering.DrawGeometryPrimitive(engine, lu);

                sp.Y = b.Y + ShellWidth;
                sp.X = b.X;
                ep.Y = b.Y + ShellWidth;
                ep.X = b.X + ShellWidth;
                Line l7 = new Line(sp, ep);
                sp.Y = b.Y + ShellWidth;
                sp.X = b.X + ShellWidth;
                ep.Y = b.Y;
                ep.X = b.X + ShellWidth;
                Line l8 = new Line(sp, ep);
                Polyspline l9 = new Polyspline();
                l9.AddToTail(l7);
                l9.AddToTail(l8);
                Rendering.DrawGeometryPrimitive(engine, l9);

                // The block is 20% of the width and 20% of the height, centred on the shell
                // midpoint b.X − (d.X − a.X)/2; b.X equals d.X. In the 3 by 1 box, rake_width is
                // 0.6 and rake_height is 0.2, so the left side runs (1.2,0) to (1.2,0.2), then to
                // (1.25,0.25), then to (1.25,0.3).
                MeasurementUnit rake_width = new MeasurementUnit();
                rake_width = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.2;

                MeasurementUnit rake_height = new MeasurementUnit();
                rake_height = (this.BoundingRectangle.Bottom - this.BoundingRectangle.Top) * 0.2;

                sp.Y = b.Y;
                sp.X = b.X - ((d.X - a.X) / 2) - (rake_width / 2);
                ep.Y = b.Y + rake_height;
                ep.X = b.X - ((d.X - a.X) / 2) - (rake_width / 2);
                Line l10 = new Line(sp, ep);
                sp = ep;
                ep.Y = b.Y + rake_height + (rake_height / 4.0);
                // The inward step is rake_height/4 even on the X axis, so the taper depends on the
                // element's height, not its width.
                ep.X = b.X - ((d.X - a.X) / 2) - (rake_width / 2) + (rake_height / 4);
                Line l11 = new Line(sp, ep);
                sp = ep;
                ep.Y = b.Y + rake_height + (rake_height / 2);
                ep.X = b.X - ((d.X - a.X) / 2) - (rake_width / 2) + (rake_height / 4);
                Line l12 = new Line(sp, ep);
                Polyspline l13 = new Polyspline();
                l13.AddToTail(l10);
                l13.AddToTail(l11);
                l13.AddToTail(l12);
                

                sp.Y = b.Y;
                sp.X = b.X - ((d.X - a.X) / 2) + (rake_width / 2);
                ep.Y = b.Y + rake_height;
                ep.X = b.X - ((d.X - a.X) / 2) + (rake_width / 2);
                // The right side is built with its end points swapped and added from bottom to top
                // (l16, l15, l14). l17 then continues from where l13 ends, (1.75,0.3) up to
                // (1.8,0), so the block forms one continuous U-shaped outline that can be filled.
                Line l14 = new Line(ep, sp);
                sp = ep;
                ep.Y = b.Y + rake_height + (rake_height / 4.0);
                ep.X = b.X - ((d.X - a.X) / 2) + (rake_width / 2) - (rake_height / 4);
                Line l15 = new Line(ep, sp);
                sp = ep;
                ep.Y = b.Y + rake_height + (rake_height / 2);
                ep.X = b.X - ((d.X - a.X) / 2) + (rake_width / 2) - (rake_height / 4);
                Line l16 = new Line(ep, sp);
                Polyspline l17 = new Polyspline();
                l17.AddToTail(l16);
                l17.AddToTail(l15);
                l17.AddToTail(l14);

                Polyspline block = new Polyspline();
                block.AddToTail(l13);
                block.AddToTail(l17);
                // The whole block is filled, but only the two side paths are stroked.
                block.RenderFill(engine.Graphics);
                Rendering.DrawGeometryPrimitive(engine, l13);
                Rendering.DrawGeometryPrimitive(engine, l17);

                engine.Graphics.SetStyle(Style);
            }

            // The rake spans the full width and 1.25 times the height. RakeAngle is the floor drop
            // divided by half the inner width, both in millimetres: 400 / ((3000 − 300)/2) ≈
            // 0.296.
            rake.Size = new Size2D((IMeasurementUnit)this.BoundingRectangle.Width, (IMeasurementUnit)(this.BoundingRectangle.Height * 1.25));
            this.rake.RakeAngle = rakeAngle.Millimeter / (((this.BoundingRectangle.Width).Millimeter - 2 * ShellWidth.Millimeter) / 2);
            /////////////////Taking care of the Rake element/////////////////////
            Point2D pt = new Point2D();
            pt = Location;
            // The X offset is always zero. The Y offset is minus half the rake's extra height:
            // −(1.25 − 1.0) × 0.5 = −0.125 m for a 1 m tall element.
            pt.Offset(new Point2D { X = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0, Y = -((rake.Height - this.BoundingRectangle.Height) * 0.5) });

            rake.Location = pt;
            // The rake takes on the element's rotation so it stays aligned with the rotated
            // symbol.
            rake.Angle = Angle;
            using (Style style = new Style())
            {
                // The element style is copied into the rake's own style and set to a 0.35 mm
                // outline; then the rake and its tag are rendered.
                this.Style.CopyValue(rake.Style);
                rake.Style.OutlineProperties.Weight = new LineWeight((IMeasurementUnit)new MeasurementUnit(0.35, MeasurementUnitType.Millimeter));
                rake.Render(engine);
                rake.DrawTagText(engine);
            }
        }
        #endregion

        /// <summary>
        /// Renames are done once before the loop and again inside it, for any point that still
        /// carries an old name. Removing an entry shifts the next one into slot i, so i is
        /// decremented to avoid skipping it.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            this.ReplaceConnectionPointName("Cake", "Underflow");
            this.ReplaceConnectionPointName("Filtrate", "Overflow");

            for (int i = 0; i < ConnectionPoints.Count; i++)
            {
                if (ConnectionPoints[i].Name == "Cake")
                {
                    this.ReplaceConnectionPointName("Cake", "Underflow");
                }

                if (ConnectionPoints[i].Name == "Filtrate")
                {
                    this.ReplaceConnectionPointName("Filtrate", "Overflow");
                }

                if (ConnectionPoints[i].Name == "Wash Water")
                {
                    this.ConnectionPoints.RemoveAt(i);
                    i--;
                    // continue stops the later checks from indexing slot −1 after the first entry
                    // has been removed.
                    continue;
                }

                if (ConnectionPoints[i].Name == "Wash")
                {
                    this.ConnectionPoints.RemoveAt(i);
                    i--;
                }
            }
            // Positioning and colouring run only after the renames and removals, so they see the
            // final set of points.
            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }

        #region Friendly Names
        /// <summary>
        /// The friendly names and the equipment code are hidden from the property browser.
        /// </summary>
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Thickener"; }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Thickener";
            }
        }

        [Browsable(false)]
        public override string EquipmentCode { get { return "THN"; } }
        #endregion

        #region Connection Points
        protected override void PositionConnectionPoints()
        {
            // Nothing is positioned unless an Inlet point exists. In block mode the block layout
            // is used instead.
            if (ConnectionPoints.Contains("Inlet"))
            {
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }

                MeasurementUnit VerticalOffset = new MeasurementUnit( 0.0, MeasurementUnitType.Meter);
                // Despite its name, VerticalOffset is 5% of the width, as is HorizontalOffset's
                // 20% base; for a 3 m width these are 0.15 m and 0.6 m.
                VerticalOffset = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.05;
                
                MeasurementUnit HorizontalOffset = new MeasurementUnit();
                HorizontalOffset = (this.BoundingRectangle.Right - this.BoundingRectangle.Left) * 0.2;
                Point2D pos = new Point2D();
                if (ConnectionPoints.Contains("Inlet"))
                {

                    ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Top;
                    pos.Y = new MeasurementUnit(0.0, MeasurementUnitType.Meter);

                    // The Inlet sits on the top edge, shifted by −0.375 × 0.6 = −0.225 m for a 3 m
                    // width.
                    pos.X = -0.375 * HorizontalOffset;
                    ConnectionPoints["Inlet"].Offset = new Point2DExtended(pos);
                }
                

                if (ConnectionPoints.Contains("Underflow"))
                {
                    // The Underflow point gets only a position type and a product; its offset is
                    // left as it was.
                    ConnectionPoints["Underflow"].PositionType = ElementPointPositionType.Center;
                    ConnectionPoints["Underflow"].Product = "Thickener Underflow";
                }
                if (ConnectionPoints.Contains("Overflow"))
                {
                    
                    // The shared pos is reassigned in both X and Y, so no Inlet value carries
                    // over. Overflow sits 0.5 × 0.15 = 0.075 m along Y on the right edge.
                    pos.X = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                    pos.Y = 0.5 * VerticalOffset;
                    ConnectionPoints["Overflow"].PositionType = ElementPointPositionType.Right;
                    ConnectionPoints["Overflow"].Offset = new Point2DExtended(pos);
                    ConnectionPoints["Overflow"].Product = "Thickener Overflow";
                }

                // OnAddToDiagram removes Wash Water, so this case applies only if the point is
                // still present when positioning runs.
                if (ConnectionPoints.Contains("Wash Water"))
                {
                    pos.X = VerticalOffset;
                    pos.Y = new MeasurementUnit(0.0, MeasurementUnitType.Meter);
                    ConnectionPoints["Wash Water"].PositionType = ElementPointPositionType.Left;
                    ConnectionPoints["Wash Water"].Offset = new Point2DExtended(pos);
                }

            }
        }
        #endregion
        /// <summary>
        /// Delegates to the base class with nothing added.
        /// </summary>
        public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);

        }


    }
}
