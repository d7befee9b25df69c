/*
 * Builds a diagram element for a furnace, with a fixed default size, a versioned save format, a
 * drawn symbol and a set of named connection points. Drawing and point placement take the same
 * fractions of the bounding rectangle, so the inlets and outlets stay aligned with the outline at
 * any size. When the element is added to a diagram, its gas and outlet points are registered once,
 * then positioned and colored. The size is kept in millimeters rather than display units, because
 * every offset is derived from it.
 */
using System;
using System.ComponentModel;

using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.Serialization;
using DorvoTec;

namespace ValleDex
{
    [CustomElementType( "Ausmelt", "Alex", "Steady State" )]
    [TypeConverter( typeof(CycadElementTypeConverter) )]
    internal class Ausmelt : ValtevoBase, IProcessUnit
    {
        /// <summary>
        /// A new element starts 1.25 mm wide and 2.5 mm high, the size used in the worked numbers
        /// below.
        /// </summary>
        public Ausmelt()
        {
            Size = new Size2D( new MeasurementUnit( 1.25, MeasurementUnitType.Millimeter ), new MeasurementUnit( 2.5, MeasurementUnitType.Millimeter ) );

            Behavior.Protection = Protection.None;
        }

        /// <summary>
        /// Rebuilds a saved element, and all state is restored by the base class from the archive.
        /// </summary>
        [Description( "Constructor." )]
        protected Ausmelt( StructuredDeserializationArchive archive )
            : base( archive )
        {
        }

        /// <summary>
        /// The version must be written after the base data, because DeserializeObjectInfo reads it
        /// back in the same position.
        /// </summary>
        [Description( "Serializes the object info part for the element." )]
        protected override void SerializeObjectInfo( StructuredSerializationArchive archive )
        {
            base.SerializeObjectInfo( archive );

            // Serialize the object info part
            archive.WriteVersion( 2, 0, 0, 7 );
        }

        /// <summary>
        /// Expects exactly the version that SerializeObjectInfo writes, read after the base data to
        /// mirror the write order.
        /// </summary>
        [Description( "Deserializes the object info part for the element." )]
        protected override void DeserializeObjectInfo( StructuredDeserializationArchive archive )
        {
            base.DeserializeObjectInfo( archive );

            // Read back the saved version information
            archive.ReadVersion( 2, 0, 0, 7 );
        }

        /// <summary>
        /// The element adds no state of its own to copy, so only the base copy runs.
        /// </summary>
        protected override void CloneInternals( BaseObject shallowCopy, Boolean resetNontransferableData )
        {
            // Call the base class version
            base.CloneInternals( shallowCopy, resetNontransferableData );
        }

        /// <summary>
        /// The symbol is drawn before the base drawing, so base output is painted over it; for
        /// other drawing selections only the base drawing appears.
        /// </summary>
        protected override void DrawShape( IRenderEngine engine )
        {
            // Standard drawing.
            if ( DrawingSelection == eDrawingSelection.Standard )
                DrawSymbol( engine );
   
            // Base class version.
            base.DrawShape( engine );
        }

        /// <summary>
        /// Traces the vessel outline as one closed polyspline, then fills and strokes it, and
        /// finally draws a thin upright bar inside the left part of the outline.
        /// </summary>
        private void DrawSymbol( IRenderEngine engine )
        {
            MeasurementUnit wid = new MeasurementUnit();
            wid = BoundingRectangle.Width;

            MeasurementUnit hith = new MeasurementUnit();
            hith = BoundingRectangle.Height;

            MeasurementUnit heb = new MeasurementUnit();
            // heb is a tenth of the height and sets the depth of the bottom strip; at the default
            // 2.5 mm height it is 0.25 mm.
            heb = (BoundingRectangle.Bottom - (BoundingRectangle.Top)) / 10;

            MeasurementUnit wnp1 = new MeasurementUnit();
            MeasurementUnit hnp1 = new MeasurementUnit();
            MeasurementUnit hnp2 = new MeasurementUnit();
            MeasurementUnit hnp3 = new MeasurementUnit();
            // At the default 1.25 x 2.5 mm size these give wnp1 = 1.0, hnp1 = 1.25, hnp2 = 0.25
            // and hnp3 = 0.3125.
            wnp1 = (0.8) * wid;
            hnp1 = (0.5) * hith;
            hnp2 = (0.1) * hith;
            hnp3 = (0.125) * hith;

            Point2D ptul = new Point2D();
            ptul.Y = BoundingRectangle.Top;
            ptul.X = BoundingRectangle.Left;

            Point2D ptur = new Point2D();
            ptur.Y = BoundingRectangle.Top;
            ptur.X = BoundingRectangle.Right;

            Point2D ptbl = new Point2D();
            ptbl.Y = BoundingRectangle.Bottom;
            ptbl.X = BoundingRectangle.Left;

            Point2D ptbr = new Point2D();
            ptbr.Y = BoundingRectangle.Bottom;
            ptbr.X = BoundingRectangle.Right;

            // This strip spans the bottom heb of the box across the first wnp1 of the width, and
            // the closing arc is drawn in it.
            Rectangle2D recb1 = new Rectangle2D( ptbl.X, ptbl.Y - heb, wnp1, heb );

            Point2D pt1 = new Point2D();
            Point2D pt2 = new Point2D();

            // Segments run clockwise from the left edge: a shoulder at hnp3 reaching half the
            // width.
            pt1.Y = ptul.Y + hnp3;
            pt1.X = ptul.X;

            pt2.Y = ptul.Y + hnp3;
            pt2.X = ptul.X + (wid * (0.5));

            Line line1 = new Line( pt1, pt2 );

            pt1.Y = ptul.Y + hnp3;
            pt1.X = ptul.X + (wid * (0.5));

            // Rises to Top at 0.6 of the width, then runs flat to 0.95 of the width.
            pt2.Y = ptul.Y;
            pt2.X = ptul.X + (wid * (0.6));

            Line line2 = new Line( pt1, pt2 );

            pt1.Y = ptul.Y;
            pt1.X = ptul.X + (wid * (0.6));

            pt2.Y = ptul.Y;
            pt2.X = ptul.X + (wid * (0.95));

            Line line3 = new Line( pt1, pt2 );

            pt1.Y = ptul.Y;
            pt1.X = ptul.X + (wid * (0.95));

            // Drops back to hnp3 at the right edge, then runs down that edge by a further hnp2
            // (0.5625 mm below Top at default size).
            pt2.Y = ptul.Y + hnp3;
            pt2.X = ptul.X + wid;

            Line line4 = new Line( pt1, pt2 );

            pt1.Y = ptul.Y + hnp3;
            pt1.X = ptul.X + wid;

            pt2.Y = ptul.Y + hnp3 + hnp2;
            pt2.X = ptul.X + wid;

            Line line5 = new Line( pt1, pt2 );

            pt1.Y = ptul.Y + hnp3 + hnp2;
            pt1.X = ptul.X + wid;

            // Slants inward to wnp1 at half height, then runs straight down to the top of the
            // bottom strip.
            pt2.Y = ptul.Y + hnp1;
            pt2.X = ptul.X + wnp1;

            Line line6 = new Line( pt1, pt2 );

            pt1.Y = ptul.Y + hnp1;
            pt1.X = ptul.X + wnp1;

            pt2.Y = ptul.Y + hith - heb;
            pt2.X = ptul.X + wnp1;

            Line line7 = new Line( pt1, pt2 );

            // Rounds the bottom across the strip before line8 returns up the left edge to the
            // shoulder.
            Arc arc1 = new Arc( recb1, 0, 180 );

            pt1.Y = ptul.Y + hith - heb;
            pt1.X = ptul.X;

            pt2.Y = ptul.Y + hnp3;
            pt2.X = ptul.X;

            Line line8 = new Line( pt1, pt2 );

            Polyspline ps1 = new Polyspline();

            ps1.AddToTail( line1 );
            ps1.AddToTail( line2 );
            ps1.AddToTail( line3 );
            ps1.AddToTail( line4 );
            ps1.AddToTail( line5 );
            ps1.AddToTail( line6 );
            ps1.AddToTail( line7 );
            ps1.AddToTail( arc1 );
            ps1.AddToTail( line8 );

            // The figure must be closed so that the fill covers the whole enclosed vessel.
            ps1.CloseFigure();

            // The outline is drawn after the fill, so it stays visible over the filled area.
            Rendering.FillGeometryPrimitive( engine, ps1 );
            Rendering.DrawGeometryPrimitive( engine, ps1 );

            // The style only gives the bar a 0.5 mm outline, and it is disposed when the block
            // ends.
            using ( Style style2 = new Style() )
            {
                MeasurementUnit wit = new MeasurementUnit( 0.5, MeasurementUnitType.Millimeter );

                style2.OutlineProperties.Weight = new LineWeight( wit );
                engine.Graphics.SetStyle( style2 );

                MeasurementUnit wid2 = new MeasurementUnit();
                MeasurementUnit hith2 = new MeasurementUnit();
                // At default size the bar is 0.0625 mm wide and 2.0 mm tall, which is the height
                // less twice heb.
                wid2 = wid / 20;
                hith2 = hith - (heb * 2);

                // The bar is centred on hnp2 / 2 from the left edge (0.125 mm, so the bar starts
                // at 0.09375 mm) and it starts at Top.
                Rectangle2D rec1 = new Rectangle2D( ptul.X + (hnp2 / 2) - (wid2 / 2), ptul.Y, wid2, hith2 );

                Rendering.FillGeometryPrimitive( engine, rec1 );
                Rendering.DrawGeometryPrimitive( engine, rec1 );
            }
        }

        protected override void OnSizePositionChanged( EventArgs e )
        {
            base.OnSizePositionChanged( e );

            // A display-unit size is switched back to millimeters after every size or position
            // change, so the drawing and point offsets keep working in millimeters.
            if ( Size.GetUnitType() == MeasurementUnitType.Display )
                Size.SetUnitType( MeasurementUnitType.Millimeter );
        }

        protected override void OnAddToDiagram( Document document )
        {
            base.OnAddToDiagram( document );

            // Checks by name stop duplicate points when the element is added to a diagram again or
            // is a pasted copy that already holds its own.
            if ( !ConnectionPoints.Contains( output1.Name ) )
                ConnectionPoints.Add( output1 );

            if ( !ConnectionPoints.Contains( flashOut.Name ) )
                ConnectionPoints.Add( flashOut );

            if ( !ConnectionPoints.Contains( gasIn.Name ) )
                ConnectionPoints.Add( gasIn );

            if ( !ConnectionPoints.Contains( gasOut.Name ) )
                ConnectionPoints.Add( gasOut );

            // The points must be in the collection before they are positioned, because output1 and
            // flashOut are placed only when they are found there.
            PositionConnectionPoints();

            ColorAllConnectionPoints();

            EquipmentTagAndPosition.Position = eEquipmentTagPosition.MiddleRight;
        }

        /// <summary>
        /// Hides the base property so that it appears under the "Process Unit" category and raises
        /// change events around each assignment.
        /// </summary>
        [Category( "Process Unit" )]
        [Description( "The equipment number or tag." )]
        [CycadElement]
        public new EquipmentTagAndPositionNew EquipmentTagAndPosition
        {
            get
            {
                return base.EquipmentTagAndPosition;
            }

            set
            {
                // Events and a redraw occur only when the new value differs from the current one,
                // so assigning the same value is silent.
                if ( base.EquipmentTagAndPosition != value )
                {
                    RaisePropertyChangingEvent( "EquipmentTagAndPosition", false );

                    base.EquipmentTagAndPosition = value;
                    // Forces a redraw so that the tag shows at its new value or position.
                    Invalidate();

                    RaisePropertyChangedEvent( "EquipmentTagAndPosition", false );
                }
            }
        }

        protected override void PositionConnectionPoints()
        {
            // Nothing is placed unless a point named "Inlet" exists, and in block mode placement
            // is delegated entirely and none of the offsets below apply.
            if ( ConnectionPoints.Contains( "Inlet" ) )
            {
                if ( DrawAsBlock )
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }

                MeasurementUnit hith = new MeasurementUnit();
                hith = BoundingRectangle.Height;

                MeasurementUnit wid = new MeasurementUnit();
                wid = BoundingRectangle.Width;

                MeasurementUnit wnp1 = new MeasurementUnit();
                MeasurementUnit hnp1 = new MeasurementUnit();
                MeasurementUnit hnp2 = new MeasurementUnit();
                MeasurementUnit hnp3 = new MeasurementUnit();
                wnp1 = (0.8) * wid;
                hnp1 = (0.5) * hith;
                hnp2 = (0.1) * hith;
                hnp3 = (0.125) * hith;

                Point2D posn = new Point2D();

                if ( input1 != null )
                {
                    posn.Y = new MeasurementUnit( 0, MeasurementUnitType.Millimeter );
                    posn.X = new MeasurementUnit( 0, MeasurementUnitType.Millimeter );

                    posn.Y = posn.Y + hnp3;
                    // Every offset starts from zero millimeters; input1 sits at wnp1 / 8 along and
                    // hnp3 down, which is 0.125 mm and 0.3125 mm at default size.
                    posn.X = posn.X + (wnp1 / 2 / 4);

                    input1.PositionType = ElementPointPositionType.OnLeftSide;

                    input1.Offset = new Point2DExtended( posn );
                }

                if ( input2 != null )
                {
                    posn.Y = new MeasurementUnit( 0, MeasurementUnitType.Millimeter );
                    posn.X = new MeasurementUnit( 0, MeasurementUnitType.Millimeter );

                    posn.Y = posn.Y + hnp3;
                    // wnp1 / 2 / 4 * 2 equals wnp1 / 4, which puts input2 at 0.25 mm at default
                    // size, twice as far along as input1.
                    posn.X = posn.X + (wnp1 / 2 / 4 * 2);

                    input2.PositionType = ElementPointPositionType.OnLeftSide;

                    input2.Offset = new Point2DExtended( posn );
                }

                if ( gasIn != null )
                {
                    posn.Y = new MeasurementUnit( 0, MeasurementUnitType.Millimeter );
                    posn.X = new MeasurementUnit( 0, MeasurementUnitType.Millimeter );

                    posn.Y = posn.Y;
                    // The vertical offset stays zero, and gasIn sits at half of wnp1 (0.5 mm at
                    // default size).
                    posn.X = posn.X + (wnp1 / 2);

                    gasIn.PositionType = ElementPointPositionType.OnLeftSide;

                    gasIn.Offset = new Point2DExtended( posn );
                }

                if ( gasOut != null )
                {
                    posn.Y = new MeasurementUnit( 0, MeasurementUnitType.Millimeter );
                    posn.X = new MeasurementUnit( 0, MeasurementUnitType.Millimeter );

                    posn.Y = posn.Y;
                    // 1.5499999999999998 / 2 is 0.775 of the width, which is the midpoint of the
                    // flat top segment from 0.6 to 0.95 in DrawSymbol; at default width this is
                    // about 0.969 mm.
                    posn.X = posn.X + (wid * 1.5499999999999998 / 2);

                    gasOut.PositionType = ElementPointPositionType.OnLeftSide;

                    gasOut.Offset = new Point2DExtended( posn );
                    gasOut.Product = "Ausmelt Vent";
                }

                // output1 is placed only when it is in the collection, and the outlets take
                // negative offsets equal to the width beyond wnp1 (-0.25 mm at default size).
                if ( output1 != null && ConnectionPoints.Contains( output1 ) )
                {
                    posn.Y = new MeasurementUnit( 0, MeasurementUnitType.Millimeter );
                    posn.X = new MeasurementUnit( 0, MeasurementUnitType.Millimeter );

                    posn.Y = posn.Y + (hith * 0.25);
                    posn.X = posn.X - (wid - wnp1);

                    output1.PositionType = ElementPointPositionType.OnRightSide;

                    output1.Offset = new Point2DExtended( posn );
                    output1.Product = "Ausmelt Metal Discharge";
                }

                // This block runs when either the old "Outlet2" name or flashOut is present, and
                // it places flashOut at an eighth of the height, above output1.
                if ( ConnectionPoints.Contains( "Outlet2" ) || ConnectionPoints.Contains( flashOut ) )
                {
                    ConnectionPoint flashOutlet = flashOut;

                    posn.Y = new MeasurementUnit( 0, MeasurementUnitType.Millimeter );
                    posn.X = new MeasurementUnit( 0, MeasurementUnitType.Millimeter );

                    posn.Y = posn.Y + (hith * 0.125);
                    posn.X = posn.X - (wid - wnp1);

                    flashOutlet.PositionType = ElementPointPositionType.OnRightSide;

                    flashOutlet.Offset = new Point2DExtended( posn );

                    if ( ConnectionPoints.Contains( flashOut ) )
                    {
                        // The rename and the slag product label are applied only when flashOut
                        // itself is in the collection.
                        ReplaceConnectionPointName( "Outlet2", "Slag" );
                        flashOutlet.Product = "Ausmelt Slag Discharge";
                    }
                }
            }
        }

        /// <summary>
        /// The friendly names and equipment code are fixed strings and are hidden from the property
        /// grid.
        /// </summary>
        [Browsable( false )]
        public override string FriendlyProcessName
        {
            get
            {
                return "TSL Furnace";
            }
        }

        [Browsable( false )]
        public override string FriendlyFullProcessName
        {
            get
            {
                return "Top Submerged Lance Furnace";
            }
        }

        [Browsable( false )]
        public override string EquipmentCode
        {
            get
            {
                return "TSL";
            }
        }
    }
}
