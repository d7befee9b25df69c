/*
 * Defines a diagram element for a roaster process unit that draws its own symbol and places its
 * stream connection points relative to its bounding rectangle. The element starts at 1.5 m by 2 m,
 * but when it is added to a diagram while its size is in meters it is reset to 1 m by 1 m, and
 * only then are its connection points positioned and colored. DrawShape draws the symbol only in
 * standard drawing mode and then lets the base class draw. Symbol points and connection-point
 * offsets are both computed as fractions of the bounding rectangle's width and height, so they
 * scale together with the element. Serialization writes a version stamp after the base data, and
 * deserialization reads the same stamp from the same place.
 */
using System;
using System.ComponentModel;
using CycadDOMLibrary = IxdaLio.DrariRix;
using CycadDOMGeometryLibrary = IxdaLio.DrariRix.Geometry2D;
using CycadDOMMeasurementLibrary = IxdaLio.DrariRix.Measurement;
using CycadDOMLibraryRendering = IxdaLio.DrariRix.Rendering;
using DorvoTec;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;

namespace ValleDex
{
    /// <summary>
    /// The registration and converter attributes expose this class as a placeable steady-state
    /// element type, and the interfaces it lists tie it into the process-unit, controller, data,
    /// design, results and dynamic contracts.
    /// </summary>
    [CustomElementType("RoasterFB", "Morgan", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    class Roaster : ValtevoBase, IProcessUnit, IControllerPointContainer, IDataPointContainer, IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
    {
        /// <summary>
        /// The starting size is 1.5 m wide by 2 m high, but OnAddToDiagram replaces it with 1 m by
        /// 1 m as long as the unit type is still meters.
        /// </summary>
        public Roaster()
        {
            Size = new CycadDOMGeometryLibrary.Size2D(new CycadDOMMeasurementLibrary.MeasurementUnit(1.5, CycadDOMMeasurementLibrary.MeasurementUnitType.Meter), new CycadDOMMeasurementLibrary.MeasurementUnit(2.0, CycadDOMMeasurementLibrary.MeasurementUnitType.Meter));
        }

        /// <summary>
        /// Used when loading from an archive; all state comes from the base class, since this class
        /// adds no fields of its own.
        /// </summary>
        [Description("Constructor.")]
        protected Roaster(StructuredDeserializationArchive archive)
        : base(archive)
        {
        }

        [Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            base.SerializeObjectInfo(archive);

            // The stamp is written after the base data, so DeserializeObjectInfo must read it at
            // the same point; these numbers and the ones in ReadVersion have to be changed
            // together.
            archive.WriteVersion(2, 0, 0, 7);
        }

        [Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            base.DeserializeObjectInfo(archive);

            archive.ReadVersion(2, 0, 0, 7);
        }

        protected override void CloneInternals(CycadDOMLibrary.BaseObject shallowCopy, bool resetNontransferableData)
        {
            base.CloneInternals(shallowCopy, resetNontransferableData);
        }

        protected override void DrawShape(CycadDOMLibrary.IRenderEngine engine)
        {
            // Only the Standard selection gets the roaster symbol; any other selection shows
            // whatever the base class draws.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }
            // The base drawing runs after the symbol, so its output lies on top of it.
            base.DrawShape(engine);
        }

        private void DrawSymbol(CycadDOMLibrary.IRenderEngine engine)
        {
            // Every point below is the upper-left corner plus a fraction of the width and height,
            // so the symbol stretches with the element.
            CycadDOMGeometryLibrary.Point2D upperLeft = new IxdaLio.DrariRix.Geometry2D.Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            CycadDOMMeasurementLibrary.MeasurementUnit originalWidth_x, originalHeight_y;
            originalWidth_x = BoundingRectangle.Width;
            originalHeight_y = BoundingRectangle.Height;

            CycadDOMGeometryLibrary.Point2D p1 = new CycadDOMGeometryLibrary.Point2D(), p2 = new CycadDOMGeometryLibrary.Point2D(), p3 = new CycadDOMGeometryLibrary.Point2D(), p4 = new CycadDOMGeometryLibrary.Point2D(), p5 = new CycadDOMGeometryLibrary.Point2D(), p6 = new CycadDOMGeometryLibrary.Point2D(), p7 = new CycadDOMGeometryLibrary.Point2D(), p8 = new CycadDOMGeometryLibrary.Point2D(), p9 = new CycadDOMGeometryLibrary.Point2D(), p10 = new CycadDOMGeometryLibrary.Point2D(), p11 = new CycadDOMGeometryLibrary.Point2D(), p12 = new CycadDOMGeometryLibrary.Point2D(), p13 = new CycadDOMGeometryLibrary.Point2D(), p14 = new CycadDOMGeometryLibrary.Point2D();//Drawing points.

            // Worked example with the box at (0,0), 1.5 m wide and 2 m high: p1 = (0, 0.24) and p2
            // = (1.305, 0.24), the top edge of the straight body section.
            p1.X = upperLeft.X + originalWidth_x * 0;
            p1.Y = upperLeft.Y + originalHeight_y * 0.12;

            p2.X = upperLeft.X + originalWidth_x * 0.87;
            p2.Y = upperLeft.Y + originalHeight_y * 0.12;

            p3.X = upperLeft.X + originalWidth_x * 0.87;
            p3.Y = upperLeft.Y + originalHeight_y * 0.42;

            p4.X = upperLeft.X + originalWidth_x * 0.75;
            p4.Y = upperLeft.Y + originalHeight_y * 0.58;

            p5.X = upperLeft.X + originalWidth_x * 0.75;
            p5.Y = upperLeft.Y + originalHeight_y * 0.82;

            p6.X = upperLeft.X + originalWidth_x * 0.48;
            // p6 and p7 share the bottom edge at 0.48 and 0.39 of the width, so the body tapers
            // from 0.12–0.75 at 0.82 height down to this narrow base.
            p6.Y = upperLeft.Y + originalHeight_y * 1.0;

            p7.X = upperLeft.X + originalWidth_x * 0.39;
            p7.Y = upperLeft.Y + originalHeight_y * 1.0;

            p8.X = upperLeft.X + originalWidth_x * 0.12;
            p8.Y = upperLeft.Y + originalHeight_y * 0.82;

            p9.X = upperLeft.X + originalWidth_x * 0.12;
            p9.Y = upperLeft.Y + originalHeight_y * 0.58;

            p10.X = upperLeft.X + originalWidth_x * 0;
            p10.Y = upperLeft.Y + originalHeight_y * 0.42;

            // p11 to p14 form a small tab that sticks out right of the body, from 0.87 to 1.0 of
            // the width and 0.16 to 0.26 of the height.
            p11.X = upperLeft.X + originalWidth_x * 0.87;
            p11.Y = upperLeft.Y + originalHeight_y * 0.16;

            p12.X = upperLeft.X + originalWidth_x * 1;
            p12.Y = upperLeft.Y + originalHeight_y * 0.16;

            p13.X = upperLeft.X + originalWidth_x * 1;
            p13.Y = upperLeft.Y + originalHeight_y * 0.26;

            p14.X = upperLeft.X + originalWidth_x * 0.87;
            p14.Y = upperLeft.Y + originalHeight_y * 0.26;

            // A 180-degree sweep starting at 180 degrees over a rectangle 0.87 of the width and
            // 1/4.40 of the height gives the half-ellipse dome that caps the body.
            CycadDOMGeometryLibrary.Arc a1 = new IxdaLio.DrariRix.Geometry2D.Arc(new IxdaLio.DrariRix.Geometry2D.Rectangle2D(BoundingRectangle.Left, BoundingRectangle.Top, originalWidth_x * .87, originalHeight_y / 4.40), 180.0f, 180.0f);

            CycadDOMGeometryLibrary.Line l1 = new IxdaLio.DrariRix.Geometry2D.Line(p1, p2);

            CycadDOMGeometryLibrary.Line l2 = new IxdaLio.DrariRix.Geometry2D.Line(p2, p3);

            CycadDOMGeometryLibrary.Line l3 = new IxdaLio.DrariRix.Geometry2D.Line(p3, p4);

            CycadDOMGeometryLibrary.Line l4 = new IxdaLio.DrariRix.Geometry2D.Line(p4, p5);

            CycadDOMGeometryLibrary.Line l5 = new IxdaLio.DrariRix.Geometry2D.Line(p5, p6);

            CycadDOMGeometryLibrary.Line l6 = new IxdaLio.DrariRix.Geometry2D.Line(p6, p7);

            CycadDOMGeometryLibrary.Line l7 = new IxdaLio.DrariRix.Geometry2D.Line(p7, p8);

            CycadDOMGeometryLibrary.Line l8 = new IxdaLio.DrariRix.Geometry2D.Line(p8, p9);

            CycadDOMGeometryLibrary.Line l9 = new IxdaLio.DrariRix.Geometry2D.Line(p9, p10);

            CycadDOMGeometryLibrary.Line l10 = new IxdaLio.DrariRix.Geometry2D.Line(p10, p1);

            CycadDOMGeometryLibrary.Line l11 = new IxdaLio.DrariRix.Geometry2D.Line(p10, p3);

            CycadDOMGeometryLibrary.Line l12 = new IxdaLio.DrariRix.Geometry2D.Line(p9, p4);

            CycadDOMGeometryLibrary.Line l13 = new IxdaLio.DrariRix.Geometry2D.Line(p8, p5);

            CycadDOMGeometryLibrary.Line l14 = new IxdaLio.DrariRix.Geometry2D.Line(p11, p12);

            CycadDOMGeometryLibrary.Line l15 = new IxdaLio.DrariRix.Geometry2D.Line(p12, p13);

            CycadDOMGeometryLibrary.Line l16 = new IxdaLio.DrariRix.Geometry2D.Line(p13, p14);


            // The body outline chains the dome arc with l2 through l10 around the perimeter; l1 is
            // left out and drawn separately as an internal line across the top.
            CycadDOMGeometryLibrary.Polyspline P1 = new IxdaLio.DrariRix.Geometry2D.Polyspline();
            P1.AddToHead(a1);
            P1.AddToTail(l2);
            P1.AddToTail(l3);
            P1.AddToTail(l4);
            P1.AddToTail(l5);
            P1.AddToTail(l6);
            P1.AddToTail(l7);
            P1.AddToTail(l8);
            P1.AddToTail(l9);
            P1.AddToTail(l10);
            // Closing the figure joins the end of l10 at p1 back to the start of the arc so the
            // outline can be filled.
            P1.CloseFigure();

            // The tab is three open segments; its left side at 0.87 of the width coincides with
            // the body's right edge.
            CycadDOMGeometryLibrary.Polyspline P2 = new IxdaLio.DrariRix.Geometry2D.Polyspline();
            P2.AddToTail(l14);
            P2.AddToTail(l15);
            P2.AddToTail(l16);

            // The tab is filled and stroked before the body, so the body drawn afterwards covers
            // any overlap.
            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, P2);
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, P2);

            IxdaLio.DrariRix.Rendering.FillGeometryPrimitive(engine, P1);
            IxdaLio.DrariRix.Rendering.DrawGeometryPrimitive(engine, P1);
            // l1, l11, l12 and l13 are stroked after the body fill so the horizontal bands at
            // 0.12, 0.42, 0.58 and 0.82 of the height stay visible on top of it.
            CycadDOMLibraryRendering.DrawGeometryPrimitive(engine, l1);
            CycadDOMLibraryRendering.DrawGeometryPrimitive(engine, l11);
            CycadDOMLibraryRendering.DrawGeometryPrimitive(engine, l12);
            CycadDOMLibraryRendering.DrawGeometryPrimitive(engine, l13);
        }

        protected override void OnSizePositionChanged(System.EventArgs e)
        {
            // The base class handles the size or position change first, before the unit-type
            // handling below.
            base.OnSizePositionChanged(e);

            if (Size.GetUnitType() == CycadDOMMeasurementLibrary.MeasurementUnitType.Meter)
            {
                Size.SetUnitType(CycadDOMMeasurementLibrary.MeasurementUnitType.Meter); // Changing for old stored gfile
            }
        }

        protected override void OnAddToDiagram(CycadDOMLibrary.Document document)
        {
            base.OnAddToDiagram(document);

            // When the size is in meters, the element is forced to 1 m by 1 m here, overriding the
            // 1.5 m by 2 m from the constructor.
            if (Size.GetUnitType() == CycadDOMMeasurementLibrary.MeasurementUnitType.Meter)
            {
                Size = new CycadDOMGeometryLibrary.Size2D(new CycadDOMMeasurementLibrary.MeasurementUnit(1, CycadDOMMeasurementLibrary.MeasurementUnitType.Meter), new CycadDOMMeasurementLibrary.MeasurementUnit(1, CycadDOMMeasurementLibrary.MeasurementUnitType.Meter));
            }

            // Points are positioned after the size is settled because their offsets are fractions
            // of BoundingRectangle; coloring follows positioning.
            PositionConnectionPoints();
            ColorAllConnectionPoints();
        }


        #region IProcessUnit Members
        [Category("Process Unit")]
        [Description("The equipment number or tag.")]
        [CycadElement]
        public new EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            get
            {
                return (base.EquipmentTagAndPosition);
            }
            set
            {
                // The equality guard means assigning the current tag raises no change events and
                // causes no redraw.
                if (base.EquipmentTagAndPosition != value)
                {
                    RaisePropertyChangingEvent("EquipmentTagAndPosition", false);
                    base.EquipmentTagAndPosition = value;
                    // The redraw request sits between the changing and changed events, after the
                    // new value is stored, so the tag is rendered with its new text.
                    this.Invalidate();
                    RaisePropertyChangedEvent("EquipmentTagAndPosition", false);
                }
            }
        }


        #endregion

        #region IProcess Members

        [Browsable(false)]
        override public string FriendlyProcessName
        {
            get { return ("Roaster"); }
        }

        [Browsable(false)]
        override public string FriendlyFullProcessName
        {
            get
            {
                return ("Roaster");
            }
        }

        [Browsable(false)]
        override public string EquipmentCode
        {
            get
            {
                // This short code is returned for every instance regardless of state.
                return ("RST");
            }
        }

        protected override void PositionConnectionPoints()
        {
            CycadDOMGeometryLibrary.Point2D connectionPointOffset;
            connectionPointOffset = new IxdaLio.DrariRix.Geometry2D.Point2D();

            // All placement below, block or shaped, happens only when an Inlet point exists;
            // without one, only the Outlet product at the end is set.
            if (ConnectionPoints.Contains("Inlet"))
            {
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                }
                else
                {
                    // The width and height are read once, and each offset below is a fraction of
                    // them, so the points follow the symbol when it is resized.
                    CycadDOMMeasurementLibrary.MeasurementUnit originalWidth_x, originalHeight_y;
                    originalWidth_x = BoundingRectangle.Width;
                    originalHeight_y = BoundingRectangle.Height;

                    if (ConnectionPoints.Contains("Inlet"))
                    {
                        ConnectionPoints["Inlet"].PositionType = IxdaLio.DrariRix.ElementPointPositionType.BottomRightVertical;
                        // Example with a 1 m by 1 m box: the inlet offset is (0.13, 0.15) m from
                        // the bottom-right reference.
                        connectionPointOffset.X = (originalWidth_x * 0.13);
                        connectionPointOffset.Y = (originalHeight_y * 0.15);
                        ConnectionPoints["Inlet"].Offset = (CycadDOMGeometryLibrary.Point2DExtended)(connectionPointOffset);
                    }
                    
                    if (ConnectionPoints.Contains("Gas In"))
                    {
                        connectionPointOffset.X = (originalWidth_x * 0.26);
                        connectionPointOffset.Y = (originalHeight_y * 0.40);
                        ConnectionPoints["Gas In"].Offset = (CycadDOMGeometryLibrary.Point2DExtended)(connectionPointOffset);
                        ConnectionPoints["Gas In"].PositionType = IxdaLio.DrariRix.ElementPointPositionType.BottomRightVertical;

                    }
                    if (ConnectionPoints.Contains("Inlet2"))
                    {

                        connectionPointOffset.X = (originalWidth_x * 0);
                        // The negative Y moves Inlet2 the other way from the positive offsets;
                        // with a 1 m height it is (0, -0.1) m.
                        connectionPointOffset.Y = -(originalHeight_y * 0.1);
                        ConnectionPoints["Inlet2"].Offset = (CycadDOMGeometryLibrary.Point2DExtended)(connectionPointOffset);
                        ConnectionPoints["Inlet2"].PositionType = IxdaLio.DrariRix.ElementPointPositionType.BottomRightVertical;
                    }

                    if (ConnectionPoints.Contains("Outlet"))
                    {
                        // For a 1 m by 1 m box the outlet offset is (-0.23, 0.30) m from the
                        // top-right reference.
                        connectionPointOffset.X = -(originalWidth_x * 0.23);
                        connectionPointOffset.Y = (originalHeight_y * 0.30);
                        ConnectionPoints["Outlet"].Offset = (CycadDOMGeometryLibrary.Point2DExtended)(connectionPointOffset);

                        ConnectionPoints["Outlet"].PositionType = IxdaLio.DrariRix.ElementPointPositionType.TopRightHorizontal;
                        ConnectionPoints["Outlet"].Product = "Roaster Discharge";
                    }
                    if (ConnectionPoints.Contains("Vent"))
                    {
                        // The X term is always zero, and Y is a quarter of the height minus 3.5
                        // percent of it: with a 1 m height that is 0.25 - 0.035 = 0.215 m.
                        connectionPointOffset.X = -((BoundingRectangle.Right - BoundingRectangle.Left) * 0);
                        connectionPointOffset.Y = originalHeight_y / (4) - (originalHeight_y * 0.035);
                        ConnectionPoints["Vent"].Offset = (CycadDOMGeometryLibrary.Point2DExtended)(connectionPointOffset);
                        ConnectionPoints["Vent"].PositionType = IxdaLio.DrariRix.ElementPointPositionType.LeftCenterHorizontal;
                        ConnectionPoints["Vent"].Product = "Gas Out";
                    }
                }
            }


            // This runs after the branch above whenever an Outlet exists, in block mode as well,
            // so the Outlet ends up with this product label.
            if (ConnectionPoints.Contains("Outlet"))
            {
                ConnectionPoints["Outlet"].Product = "Roaster Product";
            }
        }

        #endregion
    }
}
