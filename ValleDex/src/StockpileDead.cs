/*
 * Defines a stockpile element, 5 m by 2.5 m by default, that draws itself as a heap on a hatched
 * base and lays out its inlet and outlet connection points. DrawShape paints the symbol, only in
 * the standard drawing selection, before the base class draws. OnAddToDiagram runs
 * PositionConnectionPoints and then colours the points, so they are placed when the element enters
 * a document. Serialization adds only a version record after the base data, and cloning adds
 * nothing, because the class holds no fields of its own.
 */
using System;
using System.ComponentModel;
using DorvoTec;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

namespace ValleDex
{
    [CustomElementType("StockpileDead", "Jordan", "Steady State"), TypeConverter(typeof(CycadElementTypeConverter))]
    class StockpileDead : StorageBase
    {
        //Constructors:
        public StockpileDead(  ) : base()
        {
            // The default footprint is 5 m by 2.5 m; DrawSymbol scales every point from the
            // bounding rectangle, so this only sets the starting proportions.
            MeasurementUnit width = new MeasurementUnit(5.0, MeasurementUnitType.Meter);
            MeasurementUnit height = new MeasurementUnit(2.5, MeasurementUnitType.Meter);
            Size = new Size2D(width, height);
        }

        /// <summary>
        /// Restores an element from an archive; all state comes from the base, since this class
        /// declares no fields.
        /// </summary>
        [Description("Constructor.")]
        protected StockpileDead(StructuredDeserializationArchive archive) : base(archive)
        {
        }


        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            const byte MajorVersion = 2;
            const byte MinorVersion = 0;
            const byte MinorMinorVersion = 0;
            const byte InternalVersion = 8;

            // Base info is written first and the version record after it; DeserializeObjectInfo
            // reads in the same order with the same four numbers, so the two methods must change
            // together.
            base.SerializeObjectInfo(archive);

            archive.WriteVersion(MajorVersion, MinorVersion, MinorMinorVersion, InternalVersion);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            const byte MajorVersion = 2;
            const byte MinorVersion = 0;
            const byte MinorMinorVersion = 0;
            const byte InternalVersion = 8;

            base.DeserializeObjectInfo(archive);

            // Expects the same version that SerializeObjectInfo writes.
            archive.ReadVersion(MajorVersion, MinorVersion, MinorMinorVersion, InternalVersion);
        }
        

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {
            // Only delegates, because there is no class-level data to copy into the shallow copy.
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        //Symbol
        protected override void DrawShape(IRenderEngine engine)
        {
            // Base drawing runs after the symbol, so its output is painted over the heap.
            if (this.DrawingSelection == eDrawingSelection.Standard)
                DrawSymbol(engine);

            base.DrawShape(engine);
        }

        private void DrawSymbol(IRenderEngine engine)
        {
            // Coordinates are offsets from the top-left corner, with Y growing downward, so 0.9 of
            // the height is near the bottom.
            Point2D anchor = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit width = BoundingRectangle.Width;
            MeasurementUnit height = BoundingRectangle.Height;

            Point2D point11 = new Point2D();
            Point2D point12 = new Point2D();
            Point2D point13 = new Point2D();
            Point2D point14 = new Point2D();
            Point2D point15 = new Point2D();
            Point2D point16 = new Point2D();
            Point2D point17 = new Point2D();
            Point2D point18 = new Point2D();

            // Eight points trace the heap left to right, rising from 0.9 of the height to the top
            // at 0.45 to 0.55 of the width and falling back; for 5 m by 2.5 m the first point is
            // 0.375 m right and 2.25 m down.
            point11.X = anchor.X + (width * 0.075);; ;
            point11.Y = anchor.Y + (height * 0.9);

            point12.X = anchor.X + (width * 0.2);; ;
            point12.Y = anchor.Y + (height * 0.65);

            point13.X = anchor.X + (width * 0.35);
            point13.Y = anchor.Y + (height * 0.1);

            point14.X = anchor.X + (width * 0.45);
            point14.Y = anchor.Y;

            point15.X = anchor.X + (width * 0.55);
            point15.Y = anchor.Y;

            point16.X = anchor.X + (width * 0.7);
            point16.Y = anchor.Y + (height * 0.4);

            point17.X = anchor.X + (width * 0.8);
            point17.Y = anchor.Y + (height * 0.75);

            point18.X = anchor.X + (width * 0.925);
            point18.Y = anchor.Y + (height * 0.9);

            // The base strip covers the full width and the bottom tenth of the height (2.25 m to
            // 2.5 m by default), meeting the curve's two end points.
            Rectangle2D outer = new Rectangle2D(BoundingRectangle.Left, BoundingRectangle.Top + (height * 0.9), width, height * 0.1);

            CardinalCurve poInner = new CardinalCurve();

            poInner.Add(point11);
            poInner.Add(point12);
            poInner.Add(point13);
            poInner.Add(point14);
            poInner.Add(point15);
            poInner.Add(point16);
            poInner.Add(point17);
            poInner.Add(point18);

            // The heap is filled and outlined with whatever style the engine currently holds.
            Rendering.FillGeometryPrimitive(engine, poInner);
            Rendering.DrawGeometryPrimitive(engine, poInner);

            using (Style oT_4 = new Style())
            {
                // The strip gets its own grey-to-white dotted-diamond hatch, set only for its two
                // draw calls.
                oT_4.FillProperties.Color = System.Drawing.Color.Gray;
                oT_4.FillProperties.EndColor = System.Drawing.Color.White;
                oT_4.FillProperties.HatchType = IxdaLio.DrariRix.HatchType.DottedDiamond;

                engine.Graphics.SetStyle(oT_4);

                Rendering.FillGeometryPrimitive(engine, outer);
                Rendering.DrawGeometryPrimitive(engine, outer);

                // Restores the element's own style so base drawing after this does not inherit the
                // hatch.
                engine.Graphics.SetStyle(Style);
            }
        }

        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            // Points are laid out before they are coloured, and the tag goes middle-left on every
            // add.
            this.PositionConnectionPoints();
            this.ColorAllConnectionPoints();
            this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleLeft;
        }

        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Stockpile"; }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Stockpile"; }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get { return "STP"; }
        }

        protected override void PositionConnectionPoints()
        {
            // Nothing is repositioned unless an "Inlet" point exists; block drawing uses the
            // shared block layout instead.
            if(ConnectionPoints.Contains("Inlet") == true)
            {
                if(DrawAsBlock == true)
                {
                    PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    Point2D pointOffset = new Point2D();
                    pointOffset.Y = new MeasurementUnit(0, MeasurementUnitType.Meter);
                    pointOffset.X = new MeasurementUnit(0, MeasurementUnitType.Meter);

                    MeasurementUnit height = BoundingRectangle.Height;

                    if(ConnectionPoints.Contains("Inlet"))
                    {
                        ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Top;
                    }

                    if(ConnectionPoints.Contains("Outlet"))
                    {
                        // Moves the outlet up by a tenth of the height from bottom-right, e.g.
                        // 0.25 m for 2.5 m, which is the height of the base strip's top edge.
                        pointOffset.Y -= (height * 0.1);

                        ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.BottomRight;
                        ConnectionPoints["Outlet"].Offset = new Point2DExtended(pointOffset);
                        ConnectionPoints["Outlet"].Product = "Stockpile Discharge";
                    }
                }
            }            
        }
    }
}
