/*
 * Defines a steady-state conventional flotation cell element built on FlotationBase. Adding it to
 * a diagram replaces a display-unit size with 2.5 m by 1 m, then places and colours its connection
 * points. A later size or position change switches display units to meters. In the standard
 * drawing mode it paints its own symbol before the base drawing. Feed, Tailings and Concentrate
 * points are anchored at the left, right and bottom of the shape. Serialization adds a version
 * marker after the base data, and reading expects it in the same place.
 */
using System;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using DorvoTec;
using System.Xml;

namespace ValleDex
{
    [CustomElementType("FlotationCellConventional", "Orrin", "Steady State"),
    TypeConverter(typeof(CycadElementTypeConverter))]
    internal class FlotationCellConventional : FlotationBase
    {
        public FlotationCellConventional()
            : base()
        {
        }
        /// <summary>
        /// Deserialization constructor: the base reads all stored state, since this class adds no
        /// fields of its own.
        /// </summary>
        [Description("Constructor.")]
        protected FlotationCellConventional(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }
        /// <summary>
        /// With no fields of its own, cloning defers entirely to the base.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }
        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);
            // Written after the base info; DeserializeObjectInfo reads the same marker at the same
            // point, so the two calls must change together.
            archive.WriteVersion(2, 0, 0, 7);
        }
        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            archive.ReadVersion(2, 0, 0, 7);
        }

        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is drawn first, so whatever the base draws lands on top of it.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
            base.DrawShape(engine);
        }
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D  p1 = new Point2D();
            p1.Y =  BoundingRectangle.Top;
            p1.X =  BoundingRectangle.Left;

            Point2D  p2 = new Point2D();
            p2.Y = BoundingRectangle.Top;
            p2.X = BoundingRectangle.Right;

            Point2D  p3 = new Point2D();
            p3.Y = BoundingRectangle.Bottom;
            p3.X = BoundingRectangle.Left;

            MeasurementUnit lineThickness = new MeasurementUnit();
            // Despite the name this is a third of the width, not a stroke width: a 2.5 m wide box
            // gives 0.833 m, so the two vertical lines split it into three equal columns.
            lineThickness = (BoundingRectangle.Width) / 3;

            Point2D[]  p = new Point2D[2];
            Point2D[]  p5 = new Point2D[2];
            Point2D[]  p6 = new Point2D[2];

            Rendering.FillRectangle(engine, BoundingRectangle);
            Rendering.DrawRectangle(engine, BoundingRectangle);

            p[0].X = p1.X + lineThickness;
            p[0].Y = p1.Y;

            p[1].X = p3.X + lineThickness;
            p[1].Y = p3.Y;

            Rendering.DrawLine(engine, p[0], p[1]);

            p[0].X = p1.X + lineThickness *2;
            p[0].Y = p1.Y;

            p[1].X = p3.X + lineThickness *2;
            p[1].Y = p3.Y;

            Rendering.DrawLine(engine, p[0], p[1]);


            p5[0].Y = p1.Y;
            p5[0].X = p1.X;

            // The wedge apex sits a third of the height from the top, at 2.5 thirds (five sixths)
            // of the width: for width 2.5 that is about 2.083 from the left edge.
            p5[1].Y = p1.Y + BoundingRectangle.Height/3;
            p5[1].X = p3.X + lineThickness*2.5;

            Line top = new Line(p5[0], p5[1]);

            p6[0].Y = p1.Y + BoundingRectangle.Height/3;
            p6[0].X = p3.X + lineThickness * 2.5;

            p6[1].Y = p2.Y;
            p6[1].X = p2.X;

            Line bottom = new Line(p6[0], p6[1]);

            Style style = new Style();
            try
            {
                // The temporary style starts as a copy of the element's style, so only weight and
                // join style differ from it.
                Style.CopyValue(style);

                style.OutlineProperties.Weight = new LineWeight(LineWeightType.Normal) ;
                style.OutlineProperties.JoinStyle = LineJoinStyle.Square;
                engine.Graphics.SetStyle(style);


                Polyspline  pl = new Polyspline();

                pl.AddToTail(top);
                pl.AddToTail(bottom);
                // Closing the figure joins the top-right end back to the top-left start, making a
                // triangle that is filled and then outlined.
                pl.CloseFigure();
                Rendering.FillGeometryPrimitive(engine, pl);
                Rendering.DrawGeometryPrimitive(engine, pl);
                // Puts the element's own style back on the engine before the temporary one is
                // disposed in the finally block.
                engine.Graphics.SetStyle(Style);
            }
            finally
            {
                if (style != null) style.Dispose();
            }
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
            // Only a display-unit size is replaced, so a size already in physical units is kept.
            if (Size.GetUnitType() == MeasurementUnitType.Display)
            {
                this.Size = new Size2D(new MeasurementUnit(2.5, MeasurementUnitType.Meter), new MeasurementUnit(1, MeasurementUnitType.Meter));
            }
            // Points are positioned before they are coloured.
            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }
        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);
            if (Size.GetUnitType() == MeasurementUnitType.Display)
            {
                // A size given in display units is switched to meters in place.
                Size.SetUnitType(MeasurementUnitType.Meter);
            }
        }

        public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
        {
            base.XmlProcessUnit(node, doc);
        }
        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get
            {                
                // Both friendly names return the same text.
                return "Flotation Cell";
            }
        }
        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Flotation Cell";
            }
        }
        [Browsable(false)]
        public override string EquipmentCode
        {
            get
            {
                return "FTC";
            }
        }
        protected override void  PositionConnectionPoints()
        {
            
            // All placement depends on a Feed point existing; without one, no connection point is
            // moved.
            if (ConnectionPoints.Contains("Feed"))
            {
                // In block mode the block layout takes over and none of the offsets below are
                // applied.
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return ;
                }

                //*** set the left side
                Point2D v =  new Point2D();

                //*** the position of the connection point for THE FEED
                v.X = -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.00;
                // Both factors are zero, so Feed sits exactly on its LeftMiddle anchor; Tailings
                // gets the same zero offset on RightMiddle.
                v.Y = BoundingRectangle.Height * 0.00;
                if (ConnectionPoints.Contains("Feed"))
                {
                    ConnectionPoints["Feed"].PositionType = ElementPointPositionType.LeftMiddle;
                    ConnectionPoints["Feed"].Offset = (Point2DExtended)(v);
                }

                if (ConnectionPoints.Contains("Tailings"))
                {
                    //*** the position of the connection point for THE TAILING
                    v.X =   -(BoundingRectangle.Right - BoundingRectangle.Left) * 0.00;
                    // The vector is reused across branches, so each branch sets both components
                    // before assigning it.
                    v.Y =   BoundingRectangle.Height * 0.00;

                    if (ConnectionPoints.Contains("Tailings"))
                    {
                        ConnectionPoints["Tailings"].PositionType = ElementPointPositionType.RightMiddle;
                        ConnectionPoints["Tailings"].Offset = (Point2DExtended)(v);
                        ConnectionPoints["Tailings"].Product = "Flotation Tailings";
                    }
                }

                if (ConnectionPoints.Contains("Concentrate"))
                {
                    //*** set the bottom of the item 
                    v.Y =   -2 * BoundingRectangle.Height / 3;
                    //*** position at 33.33% along the shape.
                    v.X =   BoundingRectangle.Width * (1.0 - 2.0 / 3.0);
                    ConnectionPoints["Concentrate"].PositionType = ElementPointPositionType.BottomMiddle;
                    ConnectionPoints["Concentrate"].Offset = (Point2DExtended)(v);
                    ConnectionPoints["Concentrate"].Product = "Flotation Concentrate";
                }
            }
        } 
    }
}
