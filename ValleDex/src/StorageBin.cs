/*
 * Defines a storage bin element, 2 m by 2.75 m by default, drawn as a solid upper block over a
 * tapering hopper with a dotted peaked line inside the block. DrawShape paints this symbol only in
 * the standard drawing selection, before the base class draws. When the element joins a document,
 * OnAddToDiagram places its connection points and then colours them, and PositionConnectionPoints
 * also drops the "Outlet2" and "GasIn" points when drawing normally. OnSizePositionChanged
 * converts a size given in display units to meters. The EquipmentTagAndPosition property shadows
 * the base one and adds change events and a redraw.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using DorvoTec;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;

namespace ValleDex
{
    [CustomElementType("StorageBin", "Jordan", "Steady State"), TypeConverter(typeof(CycadElementTypeConverter))]
    class StorageBin : StorageBase
    {
        //Constructors:
        public StorageBin(  ) : base()
        {
            // The default size is 2 m by 2.75 m; the symbol is built from fractions of the
            // bounding rectangle, so this sets only the starting proportions.
            MeasurementUnit width = new MeasurementUnit(2.0, MeasurementUnitType.Meter);
            MeasurementUnit height = new MeasurementUnit(2.75, MeasurementUnitType.Meter);
            Size = new Size2D(width, height);
        }

        [Description("Constructor.")]
        protected StorageBin(StructuredDeserializationArchive archive) : base(archive)
        {
        }


        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            const byte MajorVersion = 2;
            const byte MinorVersion = 0;
            const byte MinorMinorVersion = 0;
            const byte InternalVersion = 8;

            // Base info first, then the version record; DeserializeObjectInfo must read them in
            // this same order with matching numbers.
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

            archive.ReadVersion(MajorVersion, MinorVersion, MinorMinorVersion, InternalVersion);
        }
        

        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			// Only delegates, because this class keeps no data of its own to copy.
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}

        //Symbol
        protected override void DrawShape(IRenderEngine engine)
        {
            // The symbol is painted first so the base drawing that follows lands on top of it.
            if (this.DrawingSelection == eDrawingSelection.Standard)
                DrawSymbol(engine);

            base.DrawShape(engine);
        }

        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D anchor = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit width = BoundingRectangle.Width;
            MeasurementUnit height = BoundingRectangle.Height;
            // The upper block spans 0.4 of the height and each hopper slope spans 0.4 of the
            // width; for 2 m by 2.75 m that is 1.1 m and 0.8 m.
            MeasurementUnit inner = height * 0.4; ;
            MeasurementUnit innerWidth = width * 0.4;

            Polyspline poHourglassSolid = new Polyspline();
            Point2D before;
            Point2D after = new Point2D();
            Line oLine;
            
            before = anchor;

            // The block is traced clockwise from the top-left corner: right by the width, down by
            // the inner height, left by the width, then back up.
            after.X = before.X + width;
            after.Y = before.Y;

            oLine = new Line(before, after);
            poHourglassSolid.AddToTail(oLine);

            before = after;

            after.X = before.X;
            after.Y = before.Y + inner;

            oLine = new Line(before, after);
            poHourglassSolid.AddToTail(oLine);

            before = after;

            after.X = before.X - width;
            after.Y = before.Y;

            oLine = new Line(before, after);
            poHourglassSolid.AddToTail(oLine);

            before = after;

            after.X = before.X;
            after.Y = before.Y - inner;

            oLine = new Line(before, after);
            poHourglassSolid.AddToTail(oLine);

            poHourglassSolid.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, poHourglassSolid);
            Rendering.DrawGeometryPrimitive(engine, poHourglassSolid);

            //Lower
            Polyspline poHourglassTop = new Polyspline();

            // The hopper starts at the left edge at the block's lower edge and runs right across
            // the full width.
            before.X = anchor.X;
            before.Y = anchor.Y + inner;

            after.X = before.X + width;
            after.Y = before.Y;

            oLine = new Line(before, after);
            poHourglassTop.AddToTail(oLine);

            before = after;

            // It slopes down-left by innerWidth to the bottom edge, so with 0.4 the floor is 0.2
            // of the width (0.4 m, from 0.8 m to 1.2 m by default); factors above 0.5 would make
            // the floor width negative.
            after.X = before.X - innerWidth;
            after.Y = anchor.Y + height;            

            oLine = new Line(before, after);
            poHourglassTop.AddToTail(oLine);

            before = after;

            after.X = before.X - (width - 2*innerWidth);
            after.Y = before.Y;

            oLine = new Line(before, after);
            poHourglassTop.AddToTail(oLine);

            before = after;

            // This step rises by height minus inner (1.65 m by default) back to the block's lower
            // edge, closing the trapezoid.
            after.X = before.X - innerWidth;
            after.Y = before.Y - (height - inner);

            oLine = new Line(before, after);
            poHourglassTop.AddToTail(oLine);

            poHourglassTop.CloseFigure();

            Rendering.FillGeometryPrimitive(engine, poHourglassTop);
            Rendering.DrawGeometryPrimitive(engine, poHourglassTop);

            Line ola_4 = null;
            Line oa5_rel = null;

            before.X = anchor.X;
            // The dotted roof line starts on the left edge at 0.66 of the block height and peaks
            // at the centre a third of the block height higher; by default it runs from 0.726 m
            // down to about 0.36 m at the peak.
            before.Y = anchor.Y + (inner * 0.66);

            after.X = before.X + (width / 2);
            after.Y = before.Y - (inner / 3);

            ola_4 = new Line(before, after);

            before = after;

            // The second segment mirrors the first down to the right edge.
            after.X = before.X + (width / 2);
            after.Y = before.Y + (inner / 3);

            oa5_rel = new Line(before, after);

            using (Style oT_3 = new Style())
            {
                Style.CopyValue(oT_3);
                // The roof lines use a 0.5 mm dotted outline that applies only to these two draw
                // calls.
                oT_3.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.5, MeasurementUnitType.Millimeter));
                oT_3.OutlineProperties.DashStyle = LineDashStyle.Dot;

                engine.Graphics.SetStyle(oT_3);

                Rendering.DrawGeometryPrimitive(engine, ola_4);
                Rendering.DrawGeometryPrimitive(engine, oa5_rel);
            }
        }

        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);

            // A size left in display units after a change is converted to meters, so the stored
            // size stays in meters.
            if(Size.GetUnitType() == MeasurementUnitType.Display)
            {
                Size.SetUnitType(MeasurementUnitType.Meter);
            }
        }

        /// <summary>
        /// Connection points are positioned before they are coloured.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);

            this.PositionConnectionPoints();
            this.ColorAllConnectionPoints();
        }

        /// <summary>
        /// Hides the base property so it can carry its own category, description and element
        /// attribute.
        /// </summary>
        [Category("Process Unit")]
        [Description("The equipment number or tag.")]
        [CycadElementAttribute()]
        public new EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            get { return base.EquipmentTagAndPosition; }
            set
            {
                // Setting an equal value does nothing; otherwise the changing event fires before
                // the assignment, and the redraw and changed event fire after it.
                if (base.EquipmentTagAndPosition != value)
                {
                    RaisePropertyChangingEvent("EquipmentTagAndPosition");
                    base.EquipmentTagAndPosition = value;
                    this.Invalidate();
                    RaisePropertyChangedEvent("EquipmentTagAndPosition");
                }
            }
        }

        [Browsable(false)]
        public override string FriendlyProcessName
        {
            get { return "Storage Bin"; }
        }

        [Browsable(false)]
        public override string FriendlyFullProcessName
        {
            get { return "Storage Bin"; }
        }

        [Browsable(false)]
        public override string EquipmentCode
        {
            get { return "SBN"; }
        }

        protected override void PositionConnectionPoints()
        {
            // Without an "Inlet" point nothing is changed; block drawing uses the shared block
            // layout.
            if(ConnectionPoints.Contains("Inlet") == true)
            {
                if(DrawAsBlock == true)
                {
                    PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    if (ConnectionPoints.Contains("Inlet"))
                    {
                        ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.Top;
                    }
                
                    // The second inlet and the vent float at the centre instead of being fixed to
                    // an edge.
                    if (ConnectionPoints.Contains("Inlet2"))
                    {
                        ConnectionPoints["Inlet2"].PositionType = ElementPointPositionType.FloatingCenter;
                    }

                    if (ConnectionPoints.Contains("Outlet"))
                    {
                        ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.Bottom;
                        ConnectionPoints["Outlet"].Product = "Storage Bin Discharge";
                    }

                    if (ConnectionPoints.Contains("Vent"))
                    {
                        ConnectionPoints["Vent"].PositionType = ElementPointPositionType.FloatingCenter;
                    }

                    // In normal drawing, "Outlet2" and "GasIn" are removed whenever they are
                    // present, so this layout keeps only one outlet and no gas inlet.
                    if (ConnectionPoints.Contains("Outlet2"))
                    {
                        ConnectionPoints.Remove(ConnectionPoints["Outlet2"]);
                    }

                    if (ConnectionPoints.Contains("GasIn"))
                    {
                        ConnectionPoints.Remove(ConnectionPoints["GasIn"]);
                    }
                }         
            }
        }
    }
}
