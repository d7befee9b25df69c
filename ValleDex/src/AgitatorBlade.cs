/*
 * Draws an agitator symbol in a diagram element, and the symbol's shape depends on the chosen
 * agitator type. It also stores that type in archives and copies it when the element is cloned.
 * DrawShape calls DrawSymbol only in the standard drawing selection. DrawSymbol switches on the
 * stored type, either building the geometry itself or calling the blade helpers. Every shape is
 * placed from the current BoundingRectangle, so resizing the element rescales the symbol. Changing
 * the type through the AgitationEquipment property raises change events and invalidates the page
 * so the new symbol is redrawn.
 */
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Measurement;
using DorvoTec;
using System.ComponentModel;
using System.Xml.Schema;
using IxdaLio.Serialization;

namespace ValleDex
{
    /// <summary>
    /// Diagram element for an agitator symbol whose look is chosen by a single enum; the
    /// registration and converter attributes expose it to the element library and property editing.
    /// </summary>
    [CustomElementType("AgitatorBlade", "Alex Morgan", "Steady State")]
    [TypeConverter(typeof(CycadElementTypeConverter))]
    public class AgitatorBlade : PFDLibTagBase
    {
        /// <summary>
        /// Selects which symbol DrawSymbol renders; it is the only state this class adds, and the
        /// serialization and cloning code below persist and copy exactly this value.
        /// </summary>
        private eAgitatorType agitationEquipment = eAgitatorType.Sweep_Agitator;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public AgitatorBlade()
        {

            // Starts every new element as a 0.5 m by 0.5 m square, so the worked sizes in the
            // drawing code follow from these numbers until the user resizes it.
            this.Size = new Size2D(new MeasurementUnit(0.5, MeasurementUnitType.Meter),
                               new MeasurementUnit(0.5, MeasurementUnitType.Meter));

        }

        #region Serialization
        /// <summary>
        /// Constructor.
        /// </summary>
        [System.ComponentModel.Description("Constructor.")]
      protected AgitatorBlade(StructuredDeserializationArchive archive)
            : base(archive)
        {
        }
        /// <summary>
        /// Serializes the object info part for the element.
        /// </summary>
        [System.ComponentModel.Description("Serializes the object info part for the element.")]
        protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
        {
            // The base data must be written first, because DeserializeObjectInfo reads it back in
            // the same order before reading this class's own fields.
            base.SerializeObjectInfo(archive);

            // The version stamp precedes this class's fields; any new field must be written after
            // the existing int and read in the same position, or old and new archives stop lining
            // up.
            archive.WriteVersion(0x02, 0x00, 0x00, 0x07);

            // The enum is stored as its underlying int, so renumbering eAgitatorType members would
            // make stored elements load as a different agitator type.
            archive.Write((int)agitationEquipment);

        }
        /// <summary>
        /// Deserializes the object info part for the element.
        /// </summary>
        [System.ComponentModel.Description("Deserializes the object info part for the element.")]
        protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
        {
            // Mirrors SerializeObjectInfo step by step: base data, then the version stamp, then
            // the type value.
            base.DeserializeObjectInfo(archive);

            // Reads the version stamp that SerializeObjectInfo writes, keeping the stream position
            // aligned before the int that follows.
            archive.ReadVersion(0x02, 0x00, 0x00, 0x07);


            // Casts the stored int straight back to the enum, with no check that the value names a
            // defined member.
            agitationEquipment = (eAgitatorType)archive.ReadInt32();
        }
        #endregion

        #region Cloning
        /// <summary>
        /// Copies the agitator type onto a clone after the base class has copied its own state.
        /// </summary>
        protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
        {

            // The base copy runs first, so this class's field is layered on top of whatever the
            // base transferred.
            base.CloneInternals(shallowCopy, resetNontransferableData);

            // Copies only onto another AgitatorBlade; any other target type gets just the base
            // copy.
            if (!(shallowCopy is AgitatorBlade))
            {
                // Leaving early here skips the type assignment, which would otherwise fail on a
                // target of another type.
                return;
            }


            ((AgitatorBlade)shallowCopy).AgitationEquipment = this.agitationEquipment;

        }
        #endregion

        #region Properties

        /// <summary>
        /// The agitator type shown to users in the Equipment category; setting it is what switches
        /// the drawn symbol.
        /// </summary>
        [CycadElement]
        [System.ComponentModel.Category("Equipment")]
        public eAgitatorType AgitationEquipment
        {
            get { return this.agitationEquipment; }
            set
            {
                // Assigning the current value again does nothing, so no events fire and the page
                // is not invalidated.
                if (this.agitationEquipment != value)
                {
                    // The changing event fires before the field is updated and the changed event
                    // after it, so listeners see the old value first and the new value second.
                    RaisePropertyChangingEvent("AgitationEquipment");
                    this.agitationEquipment = value;
                    RaisePropertyChangedEvent("AgitationEquipment");

                    // The symbol depends only on this value and the bounds, so the page is
                    // invalidated to get the new shape drawn.
                    Page.Invalidate();
                }
            }
        }

        #endregion

        /// <summary>
        /// Draws the agitator symbol first and then lets the base class draw over it.
        /// </summary>
        protected override void DrawShape(IRenderEngine engine)
        {
            // Only the standard drawing selection shows the symbol; any other selection draws just
            // what the base class draws.
            if (this.DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }

            base.DrawShape(engine);
        }

        #region Rendering

        /// <summary>
        /// Builds the symbol for the current agitator type from the bounding rectangle's corners,
        /// centre and size.
        /// </summary>
        private void DrawSymbol(IRenderEngine engine)
        {
            Point2D topLeftPt = new Point2D();
            topLeftPt.Y = BoundingRectangle.Top;
            topLeftPt.X = BoundingRectangle.Left;

            Point2D topRightPt = new Point2D();
            topRightPt.Y = BoundingRectangle.Top;
            topRightPt.X = BoundingRectangle.Right;

            Point2D bottomLeftPt = new Point2D();
            bottomLeftPt.Y = BoundingRectangle.Bottom;
            bottomLeftPt.X = BoundingRectangle.Left;

            Point2D bottomRightPt = new Point2D();
            bottomRightPt.Y = BoundingRectangle.Bottom;
            bottomRightPt.X = BoundingRectangle.Right;

            Point2D point1 = new Point2D();
            Point2D point2 = new Point2D();

            MeasurementUnit height = new MeasurementUnit();
            MeasurementUnit width = new MeasurementUnit();
            height = BoundingRectangle.Height;
            width = BoundingRectangle.Width;

            MeasurementUnit midWidth = new MeasurementUnit();
            // For the default 0.5 m width, midWidth is 0.25 m.
            midWidth = width / 2;

            MeasurementUnit sectionHeight = new MeasurementUnit();
            // For the default 0.5 m height, sectionHeight is about 0.167 m; the sweep blade uses
            // it as the side of each end circle.
            sectionHeight = BoundingRectangle.Height / 3;

            Point2D center1Pt = new Point2D();
            Point2D center2Pt = new Point2D();
            Point2D centerPt = new Point2D();

            centerPt.X = BoundingRectangle.Center.X;
            centerPt.Y = BoundingRectangle.Center.Y;

            Point2D centerTopPt = new Point2D();
            centerTopPt.X = (bottomLeftPt.X + bottomRightPt.X) / 2;
            centerTopPt.Y = topLeftPt.Y;

            switch (this.agitationEquipment)
            {
                // Draws one closed blade: two half-circle ends joined by two crossing diagonals.
                case eAgitatorType.Sweep_Agitator:
                    {

                        #region Sweep Agitator symbol with 2 single blades (2 arcs and 2 lines closed each.)

                        Polyspline pl;


                        pl = new Polyspline();

                        // The left end circle is a square of side sectionHeight that touches the
                        // left edge and is centred on the vertical midpoint.
                        Rectangle2D leftEye = new Rectangle2D(bottomLeftPt.X, centerPt.Y - (sectionHeight / 2), sectionHeight, sectionHeight);

                        // The right end circle is the mirror of the left one, inset by its own
                        // width from the right edge.
                        Rectangle2D rightEye = new Rectangle2D(bottomRightPt.X - sectionHeight, centerPt.Y - (sectionHeight / 2), sectionHeight, sectionHeight);


                        // The arcs use opposite sweep signs, 180 and -180, so the two half circles
                        // bulge outward at each end.
                        Arc leftDip = new Arc(leftEye, 90, 180);
                        Arc rightDip = new Arc(rightEye, 90, -180);
                        // Each diagonal runs from the top of one end circle's centre column to the
                        // bottom of the other's, so the two lines cross at the element centre.
                        point1.X = (bottomLeftPt.X + sectionHeight / 2);
                        point1.Y = centerPt.Y - (sectionHeight / 2);

                        point2.X = bottomRightPt.X - (sectionHeight / 2);
                        point2.Y = centerPt.Y + (sectionHeight / 2);

                        Line diagonalUp = new Line(point1, point2);

                        point1.X = bottomRightPt.X - (sectionHeight / 2);
                        point1.Y = centerPt.Y - (sectionHeight / 2);

                        point2.X = bottomLeftPt.X + (sectionHeight / 2);
                        point2.Y = centerPt.Y + (sectionHeight / 2);

                        Line diagonalDn = new Line(point1, point2);

                        // top blade (connected)
                        pl.AddToTail(leftDip);
                        // The order left arc, up diagonal, right arc, down diagonal walks the
                        // outline as one continuous path before CloseFigure joins it.
                        pl.AddToTail(diagonalUp);
                        pl.AddToTail(rightDip);
                        pl.AddToTail(diagonalDn);
                        pl.CloseFigure();
                        Rendering.DrawGeometryPrimitive(engine, pl);
                        #endregion

                    }
                    break;
                // Draws two copies of the blade through DrawBlade, one with offset 0 and one
                // raised by three quarters of the height.
                case eAgitatorType.Multitiered_Agitator:
                    {
                        // With offset 0, DrawBlade centres this blade an eighth of the height
                        // above the bottom edge, which is 0.0625 m for a 0.5 m tall element.
                        DrawBlade(engine, BoundingRectangle.Height * 0 / 4);
                        // For a 0.5 m element the offset is 0.375 m, which puts this blade's
                        // centre 0.4375 m from the bottom.
                        DrawBlade(engine, BoundingRectangle.Height * 3 / 4);
                    }
                    break;

                // Draws a flat band across the full width through DrawFlatBlade.
                case eAgitatorType.Flat_Blade_Turbine:
                    {

                        DrawFlatBlade(engine, new MeasurementUnit(0, MeasurementUnitType.Meter));

                        break;
                    }
                // Draws a crossed pair of diagonals through DrawPitchBlade.
                case eAgitatorType.Pitch_Blade_Turbine:
                    {

                        DrawPitchBlade(engine, new MeasurementUnit(0, MeasurementUnitType.Meter));

                        break;
                    }
                // Draws an anchor shape standing on the bottom edge: two angled arms that rise to
                // a top bar.
                case eAgitatorType.Anchor_Agitator:
                    {

                        #region Anchor Agitator

                        point1.X = centerPt.X - (midWidth / 4);
                        point1.Y = centerPt.Y;

                        point2.X = centerPt.X + (midWidth / 4);
                        point2.Y = centerPt.Y;

                        // From here on, centerPt sits on the bottom edge, so the anchor is
                        // measured from the bottom rather than the centre.
                        centerPt.Y = BoundingRectangle.Bottom;

                        // Doubling the width means width / 4 equals half the real width; for a 0.5
                        // m element the top bar spans centre ±0.25 m, which is the full element
                        // width.
                        width = BoundingRectangle.Width * 2;
                        height = BoundingRectangle.Height;
                        // The anchor is half the element tall, 0.25 m by default, and its arms
                        // bend at half that height.
                        sectionHeight = height / 2;


                        // The top bar sits one sectionHeight from the bottom edge and spans centre
                        // ± width / 4.
                        point1.X = centerPt.X - (width / 4);
                        point1.Y = centerPt.Y - sectionHeight;
                        point2.X = centerPt.X + (width / 4);
                        point2.Y = centerPt.Y - sectionHeight;

                        Line anchorLine = new Line(point1, point2);

                        // The right arm slopes in from the bar's end to ±width / 6 (about 0.167 m
                        // by default) at half height, then runs straight to the bottom edge.
                        point1.X = centerPt.X + (width / 4);
                        point1.Y = centerPt.Y - sectionHeight;
                        point2.X = centerPt.X + (width / 6);
                        point2.Y = centerPt.Y - (sectionHeight / 2);

                        Line anchorLine1 = new Line(point1, point2);

                        point1.X = centerPt.X + (width / 6);
                        point1.Y = centerPt.Y - (sectionHeight / 2);
                        point2.X = centerPt.X + (width / 6);
                        point2.Y = centerPt.Y;

                        Line anchorLine2 = new Line(point1, point2);

                        point1.X = centerPt.X + (width / 6);
                        point1.Y = centerPt.Y;
                        point2.X = centerPt.X - (width / 6);
                        point2.Y = centerPt.Y;

                        Line anchorLine3 = new Line(point1, point2);

                        point1.X = centerPt.X - (width / 6);
                        point1.Y = centerPt.Y;
                        point2.X = centerPt.X - (width / 6);
                        point2.Y = centerPt.Y - (sectionHeight / 2);

                        Line anchorLine4 = new Line(point1, point2);

                        point1.X = centerPt.X - (width / 6);
                        point1.Y = centerPt.Y - (sectionHeight / 2);
                        point2.X = centerPt.X - (width / 4);
                        point2.Y = centerPt.Y - sectionHeight;

                        Line anchorLine5 = new Line(point1, point2);



                        // The path is assembled left leg, left slope, top bar, right slope, right
                        // leg, so each segment starts where the previous one ends.
                        Polyspline anchorShape = new Polyspline();

                        anchorShape.AddToTail(anchorLine4);
                        anchorShape.AddToTail(anchorLine5);
                        anchorShape.AddToTail(anchorLine);
                        anchorShape.AddToTail(anchorLine1);
                        anchorShape.AddToTail(anchorLine2);

                        // The shape is filled before its outline is stroked, so the outline stays
                        // visible on top of the fill.
                        Rendering.FillGeometryPrimitive(engine, anchorShape);
                        Rendering.DrawGeometryPrimitive(engine, anchorShape);

                        point2.X = centerPt.X;
                        point2.Y = centerPt.Y - (sectionHeight / 2);

                        point1.X = (centerPt.X) - (width / 8);
                        point1.Y = centerPt.Y - (sectionHeight / 2);

                        point2.X = (centerPt.X + width / 8);
                        point2.Y = centerPt.Y - (sectionHeight / 2);
                        #endregion
                        break;


                    }
                // Draws a helical ribbon as a stack of arcs, placed below the element centre and
                // scaled from its width.
                case eAgitatorType.Helical_Ribbon:
                    {

                        #region Helical Ribbon


                        point1.X = centerPt.X - (midWidth / 4);
                        point1.Y = centerPt.Y;

                        point2.X = centerPt.X + (midWidth / 4);
                        point2.Y = centerPt.Y;

                        // Shifts the reference point away from the centre by half the width, which
                        // is 0.25 m for the default size.
                        centerPt.Y = centerPt.Y + (BoundingRectangle.Width / 2);

                        // Both the working width and height come from 1.5 times the element width,
                        // 0.75 m by default, so the ribbon scales with width only.
                        width = BoundingRectangle.Width * 1.5;
                        height = BoundingRectangle.Width * 1.5;
                        sectionHeight = BoundingRectangle.Height / 10;



                        // The main ribbon arcs all use rectangles 0.3 m by 0.1875 m by default
                        // (height / 2.5 by width / 4), shifted by height / 4, / 2.5, * 0.55 and *
                        // 0.7 so that the turns step along the vertical axis.
                        Rectangle2D leftEye = new Rectangle2D(centerPt.X - (width / 6), centerPt.Y - (height / 4), height / 2.5, width / 4);
                        Arc leftDip = new Arc(leftEye, 75, 250);//arc 1

                        // The small inner arcs use rectangles one tenth by one fifteenth of the
                        // scaled size; they sit beside each main turn and join one turn to the
                        // next.
                        Rectangle2D innerEye1 = new Rectangle2D(centerPt.X + width / 13.5, centerPt.Y - height / 4 + width / 60, height / 10, width / 15);
                        Arc innerDip1 = new Arc(innerEye1, 330, 60); //arc2(arc with fixed angle don't use right eye)

                        Rectangle2D rightEye = new Rectangle2D(centerPt.X - (width / 6), centerPt.Y - (height / 2.5), height / 2.5, width / 4);
                        Arc rightDip = new Arc(rightEye, 35, 290); //arc 3 with right arc dipping 35 (different from 290)

                        Rectangle2D innerEye2 = new Rectangle2D(centerPt.X + height / 13.5, (centerPt.Y - height / 2.5) + width / 60, height / 10, width / 15);
                        Arc innerDip2 = new Arc(innerEye2, 330, 60); //arc4(arc with fixed angle don't use right eye)

                        Rectangle2D rightEye2 = new Rectangle2D(centerPt.X - (width / 6), centerPt.Y - (height * 0.55), height / 2.5, width / 4);
                        Arc rightDip2 = new Arc(rightEye2, 35, 290); //arc 5 with right arc dipping 35 (different from 290)

                        Rectangle2D innerEye3 = new Rectangle2D(centerPt.X + height / 13.5, (centerPt.Y - height * 0.55) + width / 60, height / 10, width / 15);
                        Arc innerDip3 = new Arc(innerEye3, 330, 60); //arc6(arc with fixed angle don't use right eye)

                        Rectangle2D rightEye3 = new Rectangle2D(centerPt.X - (width / 6), centerPt.Y - (height * 0.7), height / 2.5, width / 4);
                        Arc rightDip3 = new Arc(rightEye3, 35, 180); // arc 7 rightdipping 35 (different from 290)


                        Polyspline helicalPl = new Polyspline();


                        helicalPl.AddToTail(leftDip);
                        helicalPl.AddToTail(innerDip1);
                        helicalPl.AddToTail(rightDip);
                        helicalPl.AddToTail(innerDip2);
                        helicalPl.AddToTail(rightDip2);
                        helicalPl.AddToTail(innerDip3);
                        helicalPl.AddToTail(rightDip3);

                        // The ribbon is drawn as separate arcs, one per rectangle, each with its
                        // own start and sweep angles.
                        Rendering.DrawArc(engine, leftEye, 150, 175);
                        Rendering.DrawArc(engine, innerEye1, 330, 60);
                        Rendering.DrawArc(engine, rightEye, 35, 290);
                        Rendering.DrawArc(engine, innerEye2, 330, 60);
                        Rendering.DrawArc(engine, rightEye2, 35, 290);
                        Rendering.DrawArc(engine, innerEye3, 330, 60);
                        Rendering.DrawArc(engine, rightEye3, 35, 180);

                        #endregion


                    }
                    break;

            }
        }

        /// <summary>
        /// Draws one closed blade of two end half-circles and two crossing diagonals, with the
        /// blade centre placed from the bottom edge and raised by offset.
        /// </summary>
        private void DrawBlade(IRenderEngine engine, MeasurementUnit offset)
        {

            #region Open Turbine

            Point2D bottomLeftPt = new Point2D(BoundingRectangle.Left, BoundingRectangle.Bottom);
            Point2D bottomRightPt = new Point2D(BoundingRectangle.Right, BoundingRectangle.Bottom);

            MeasurementUnit radius;
            radius = default(MeasurementUnit);
            // The blade size is a quarter of the element height, 0.125 m by default, and it sets
            // the end-circle size and the diagonal spacing.
            radius = BoundingRectangle.Height / 4;

            Point2D point1;
            point1 = default(Point2D);
            Point2D point2;
            point2 = default(Point2D);

            Point2D centerPt;
            centerPt = default(Point2D);
            centerPt.X = BoundingRectangle.Center.X;
            // The blade centre sits half a radius above the bottom edge, plus offset, so an offset
            // of 0 keeps the lowest blade inside the bounds.
            centerPt.Y = (BoundingRectangle.Bottom) - (radius / 2) - (offset);

            Point2D bigRectTop;
            bigRectTop = default(Point2D);
            bigRectTop.X = ((bottomLeftPt.X) + (bottomRightPt.X)) / 2;
            bigRectTop.Y = BoundingRectangle.Top;


            Polyspline pl;
            pl = new Polyspline();

            // Each end square has side radius and is centred vertically on the blade centre; the
            // left one touches the left edge.
            Rectangle2D leftEye = new Rectangle2D(bottomLeftPt.X, (centerPt.Y - radius / 2), radius, radius);

            // The right end square mirrors the left one, inset by radius from the right edge.
            Rectangle2D rightEye = new Rectangle2D(bottomRightPt.X - radius,
                                           (centerPt.Y - radius / 2), radius, radius);

            Arc leftDip;
            leftDip = new Arc(leftEye, 90, 180);
            Arc rightDip;
            rightDip = new Arc(rightEye, 90, -180);

            // The diagonals run between the end circles' centre columns, from the top on one side
            // to the bottom on the other, so they cross on the vertical centre line.
            point1.X = bottomLeftPt.X + (radius / 2);
            point1.Y = (centerPt.Y - radius / 2);

            point2.X = bottomRightPt.X - (radius / 2);
            point2.Y = (centerPt.Y + radius / 2);

            Line diagonalUp;
            diagonalUp = new Line(point1, point2);

            point1.X = (bottomRightPt.X - (radius / 2));
            point1.Y = (centerPt.Y - radius / 2);

            point2.X = (bottomLeftPt.X) + (radius / 2);
            point2.Y = (centerPt.Y + radius / 2);

            Line diagonalDn;
            diagonalDn = new Line(point1, point2);

            // The same path order as the sweep blade makes one continuous outline for CloseFigure
            // to close.
            pl.AddToTail(leftDip);
            pl.AddToTail(diagonalUp);
            pl.AddToTail(rightDip);
            pl.AddToTail(diagonalDn);
            pl.CloseFigure();


            Rendering.DrawGeometryPrimitive(engine, pl);
            #endregion

        }

        /// <summary>
        /// Draws the flat blade as a rectangle spanning the full width of the element.
        /// </summary>
        private void DrawFlatBlade(IRenderEngine engine, MeasurementUnit offset)
        {

            #region Flat Blade Turbine 

            Point2D bottomLeftPt = new Point2D(BoundingRectangle.Left, BoundingRectangle.Bottom);
            Point2D bottomRightPt = new Point2D(BoundingRectangle.Right, BoundingRectangle.Bottom);

            MeasurementUnit radius;
            radius = default(MeasurementUnit);
            // The band is one fifth of the element height, 0.1 m for the default size.
            radius = BoundingRectangle.Height / 5;

            // The band is centred on the vertical midpoint and starts at the left edge, so it
            // covers the element's whole width.
            Rectangle2D leftEye = new Rectangle2D(bottomLeftPt.X, BoundingRectangle.Center.Y - radius / 2, BoundingRectangle.Width, radius);

            Rendering.DrawGeometryPrimitive(engine, leftEye);

            #endregion

        }

        /// <summary>
        /// Draws the pitch blade as two diagonals crossing at the element centre inside a band one
        /// fifth of the height tall.
        /// </summary>
        private void DrawPitchBlade(IRenderEngine engine, MeasurementUnit offset)
        {

            #region Pitch Blade

            Point2D bottomLeftPt = new Point2D(BoundingRectangle.Left, BoundingRectangle.Bottom);
            Point2D bottomRightPt = new Point2D(BoundingRectangle.Right, BoundingRectangle.Bottom);

            MeasurementUnit radius;
            radius = default(MeasurementUnit);
            radius = BoundingRectangle.Height / 5;

            Point2D point1;
            point1 = default(Point2D);
            Point2D point2;
            point2 = default(Point2D);
            Point2D centerPt;
            centerPt = default(Point2D);
            centerPt.X = BoundingRectangle.Center.X;
            centerPt.Y = BoundingRectangle.Center.Y;


            Point2D centerUp;
            centerUp = default(Point2D);
            centerUp.X = ((bottomLeftPt.X) + (bottomRightPt.X)) / 2;
            centerUp.Y = BoundingRectangle.Top;

            Polyspline pl = new Polyspline();
            // The first diagonal runs from the left edge on one side of the band to the right edge
            // on the other side, and the second mirrors it, so the two form an X.
            point1.X = bottomLeftPt.X;
            point1.Y = (centerPt.Y - (radius / 2));

            point2.X = bottomRightPt.X;
            point2.Y = (centerPt.Y + (radius / 2));

            Line diagonalDown;

            diagonalDown = new Line(point1, point2);

            point1.X = bottomRightPt.X;
            point1.Y = (centerPt.Y - (radius / 2));

            point2.X = bottomLeftPt.X;
            point2.Y = centerPt.Y + (radius / 2);

            Line diagonalUp;
            diagonalUp = new Line(point1, point2);


            pl.AddToTail(diagonalDown);
            pl.AddToTail(diagonalUp);

            // The figure is closed after both diagonals, so the endpoints are joined into one
            // outlined shape.
            pl.CloseFigure();

            Rendering.DrawGeometryPrimitive(engine, pl);

            #endregion

        }

        /// <summary>
        /// Draws a drive housing with a shaft, hanging from the top centre of the element.
        /// </summary>
        private void DrawMotor(IRenderEngine engine)
        {

            #region Drive symbol

            MeasurementUnit height;
            height = default(MeasurementUnit);
            height = BoundingRectangle.Height;

            MeasurementUnit width;
            width = default(MeasurementUnit);
            width = BoundingRectangle.Width;

            Point2D topLeftPt;
            topLeftPt = default(Point2D);
            topLeftPt.Y = BoundingRectangle.Top;
            topLeftPt.X = BoundingRectangle.Left;

            Point2D topRightPt;
            topRightPt = default(Point2D);
            topRightPt.Y = BoundingRectangle.Top;
            topRightPt.X = BoundingRectangle.Right;

            Point2D bottomLeftPt;
            bottomLeftPt = default(Point2D);
            bottomLeftPt.Y = BoundingRectangle.Bottom;
            bottomLeftPt.X = BoundingRectangle.Left;

            Point2D bottomRightPt;
            bottomRightPt = default(Point2D);
            bottomRightPt.Y = BoundingRectangle.Bottom;
            bottomRightPt.X = BoundingRectangle.Right;

            Point2D centerTopPt;
            centerTopPt = default(Point2D);
            centerTopPt.X = BoundingRectangle.Center.X;
            centerTopPt.Y = BoundingRectangle.Top;

            Point2D point1;
            point1 = default(Point2D);

            Point2D point2;
            point2 = default(Point2D);

            // The spacing is a fixed 0.03 m that does not scale with the element, so the housing
            // keeps the same size at every element size.
            MeasurementUnit spacingWidth = new MeasurementUnit(0.03, MeasurementUnitType.Meter);

            MeasurementUnit spacingHeight = new MeasurementUnit(0.03, MeasurementUnitType.Meter);

            MeasurementUnit motorTopPt = centerTopPt.Y;

            // The housing outline is 6 spacings (0.18 m) wide at the top, runs straight for 5
            // spacings (0.15 m), then tapers to 4 spacings wide at 6.5 spacings (0.195 m).
            point1.X = centerTopPt.X - 3 * spacingWidth;
            point1.Y = motorTopPt;

            point2.X = centerTopPt.X + 3 * spacingWidth;
            point2.Y = motorTopPt;

            Line line1 = new Line(point1, point2);

            point1.X = centerTopPt.X + 3 * spacingWidth;
            point1.Y = motorTopPt;

            point2.X = centerTopPt.X + 3 * spacingWidth;
            point2.Y = motorTopPt + 5 * spacingHeight;


            Line line2 = new Line(point1, point2);

            point1.X = centerTopPt.X + 3 * spacingWidth;
            point1.Y = motorTopPt + 5 * spacingHeight;

            point2.X = centerTopPt.X + 2 * spacingWidth;
            point2.Y = motorTopPt + 6.5 * spacingHeight;

            Line line3 = new Line(point1, point2);

            point1.X = centerTopPt.X + 2 * spacingWidth;
            point1.Y = motorTopPt + 6.5 * spacingHeight;

            point2.X = centerTopPt.X - 2 * spacingWidth;
            point2.Y = motorTopPt + 6.5 * spacingHeight;

            Line line4 = new Line(point1, point2);

            point1.X = centerTopPt.X - 2 * spacingWidth;
            point1.Y = motorTopPt + 6.5 * spacingHeight;

            point2.X = centerTopPt.X - 3 * spacingWidth;
            point2.Y = motorTopPt + 5 * spacingHeight;

            Line line5 = new Line(point1, point2);

            point1.X = centerTopPt.X - 3 * spacingWidth;
            point1.Y = motorTopPt + 5 * spacingHeight;

            point2.X = centerTopPt.X - 3 * spacingWidth;
            point2.Y = motorTopPt;

            Line line6 = new Line(point1, point2);

            Polyspline poliSpl = new Polyspline();
            poliSpl.AddToTail(line1);
            poliSpl.AddToTail(line2);
            poliSpl.AddToTail(line3);
            poliSpl.AddToTail(line4);
            poliSpl.AddToTail(line5);
            poliSpl.AddToTail(line6);
            poliSpl.CloseFigure();

            // The housing is filled before it is outlined, so its edge stays visible on top of the
            // fill.
            Rendering.FillGeometryPrimitive(engine, poliSpl);
            Rendering.DrawGeometryPrimitive(engine, poliSpl);


            // Two horizontal bands are drawn across the housing, at 1 and 5 spacings below its
            // top.
            point1.X = centerTopPt.X - 3 * spacingWidth;
            point1.Y = motorTopPt + 1 * spacingHeight;

            point2.X = centerTopPt.X + 3 * spacingWidth;
            point2.Y = motorTopPt + 1 * spacingHeight;

            Rendering.DrawLine(engine, point1, point2);

            point1.X = centerTopPt.X - 3 * spacingWidth;
            point1.Y = motorTopPt + 5 * spacingHeight;

            point2.X = centerTopPt.X + 3 * spacingWidth;
            point2.Y = motorTopPt + 5 * spacingHeight;

            Rendering.DrawLine(engine, point1, point2);

            // The shaft stops 15 percent of the height above the bottom edge, 0.075 m for a 0.5 m
            // element; for a flat blade turbine the factor is 0, so the shaft runs to the bottom
            // edge.
            double motorShaftFactor = 0.15;
            if (agitationEquipment == eAgitatorType.Flat_Blade_Turbine)
            {
                motorShaftFactor = 0;
            }
            // The shaft starts at the housing's lower edge, 6.5 spacings below the top, and runs
            // down the vertical centre line.
            point1.X = centerTopPt.X;
            point1.Y = motorTopPt + 6.5 * spacingHeight;

            point2.X = centerTopPt.X;
            point2.Y = bottomLeftPt.Y - (height * motorShaftFactor);

            Rendering.DrawLine(engine, point1, point2);

            #endregion

        }
        #endregion

        /// <summary>
        /// Adding the element to a diagram performs only the base class's handling; this class adds
        /// nothing of its own.
        /// </summary>
        protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram(document);
        }



    }
}
