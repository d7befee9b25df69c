/*
 * Draws and describes a steady-state flotation cell element on a diagram, and places its feed,
 * tailings and concentrate connection points. Drawing runs through DrawShape, which adds a symbol
 * built from fractions of the bounding rectangle when the Standard drawing selection is active,
 * then lets the base class draw. Adding the element to a diagram resets an inch-based size and
 * then positions and colors the connection points, so their places follow the new size.
 * Serialization writes and reads only the base data plus a version stamp. Fixed names and an
 * equipment code are reported through read-only properties.
 */
#region Using directives

using System;
using System.ComponentModel;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Library;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Measurement;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;

using DorvoTec;
using System.Linq;

#endregion

namespace ValleDex
{
	#region Class FlotationWemcoCell

	/// <summary>
	/// The TypeConverterAttribute makes .NET component tools use CycadElementTypeConverter when
	/// showing this type; the custom attribute pairs the class with the three strings given.
	/// </summary>
	[CustomElementTypeAttribute("FlotationWemcoCell", "Syterix", "Steady State"), TypeConverterAttribute(typeof(CycadElementTypeConverter)) ]
	class FlotationWemcoCell : FlotationBase
    {
		#region Constructors

		/// <summary>
		/// Constructor.
		/// </summary>
		public FlotationWemcoCell()
        {
			// The starting size is 1.5 by 1.5 inches, but OnAddToDiagram replaces an inch-based
			// size with 1 by 1.5 inches, so this square shape only lasts until the element is
			// added.
			Size = new Size2D(new MeasurementUnit(1.5, MeasurementUnitType.Inch), 
				new MeasurementUnit(1.5, MeasurementUnitType.Inch));
		}
				
		/// <summary>
		/// Deserialization constructor.
		/// </summary> 
		[Description("Constructor.")]
		protected FlotationWemcoCell( StructuredDeserializationArchive archive ) : base( archive )
		{
		}

		#endregion

		#region Clone, Copy, And Comparison Methods
		
		/// <summary>
		/// Initializes the target object, which was shallow copied.
		/// </summary>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
		    // The class declares no fields of its own, so all copy work is done by the base call.
		    base.CloneInternals(shallowCopy, resetNontransferableData);
		}

		#endregion
    
		#region Serialization Support Methods

		#region SerializeObjectInfo
		
		/// <summary>
		/// Serializes the object info part for the element.
		/// </summary>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo( StructuredSerializationArchive archive )
		{
			base.SerializeObjectInfo(archive);
			archive.WriteVersion(2, 0, 0, 7);
		}

		#endregion

		#region DeserializeObjectInfo
		
		/// <summary>
		/// Deserializes the object info part for the element.
		/// </summary>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo( StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive); 
			// Must mirror SerializeObjectInfo: base data first, then the same version stamp.
			archive.ReadVersion(2, 0, 0, 7);
		}
		#endregion

		#endregion
    
		#region Protected Methods


        #region Drawshape

        protected override void DrawShape(IRenderEngine engine)
        {
            // The cell symbol is drawn only for the Standard selection; any other selection shows
            // only what the base class draws.
            if (DrawingSelection == eDrawingSelection.Standard)
            {
                DrawSymbol(engine);
            }

            // The base drawing runs after the symbol, so anything it paints lands on top of the
            // symbol.
            base.DrawShape(engine);


        }

        #endregion

        #region Shape/Symbol methods
        
        /// <summary>
        /// DrawSymbol
        /// </summary>
        /// <param name="engine"></param>
        private void DrawSymbol(IRenderEngine engine)
        {

            // Every point below is the top-left corner plus a fraction of the width or height, so
            // the symbol scales with the element and needs no fixed sizes.
            Point2D leftTopCorner = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit width = BoundingRectangle.Width;
            MeasurementUnit height = BoundingRectangle.Height;

            Point2D shellLeftTop = new Point2D();
            Point2D shellLeftBottom = new Point2D();
            Point2D shellRightBottom = new Point2D();
            Point2D shellRightTop = new Point2D();
            Point2D leftBaffleBottom = new Point2D();
            Point2D leftBaffleCorner = new Point2D();
            Point2D leftBaffleTop = new Point2D();
            Point2D rightBaffleBottom = new Point2D();
            Point2D rightBaffleCorner = new Point2D();
            Point2D rightBaffleTop = new Point2D();
            Point2D leftLegTop = new Point2D();
            Point2D leftLegBend = new Point2D();
            Point2D leftFootTop = new Point2D();
            Point2D leftFootBottom = new Point2D();
            Point2D rightLegTop = new Point2D();
            Point2D rightLegBend = new Point2D();
            Point2D rightFootTop = new Point2D();
            Point2D rightFootBottom = new Point2D();
            Point2D rotorTopLeft = new Point2D();
            Point2D rotorTopRight = new Point2D();
            Point2D rotorBottomRight = new Point2D();
            Point2D rotorBottomLeft = new Point2D();
            Point2D motorTopLeft = new Point2D();
            Point2D motorTopRight = new Point2D();
            Point2D motorBottomRight = new Point2D();
            Point2D motorBottomLeft = new Point2D();
            Point2D shaftTop = new Point2D();
            Point2D shaftBottom = new Point2D();
            Point2D funnelLeftTop = new Point2D();
            Point2D funnelLeftBottom = new Point2D();
            Point2D funnelRightBottom = new Point2D();
            Point2D funnelRightTop = new Point2D();
            Point2D levelLine1Start = new Point2D();
            Point2D levelLine1End = new Point2D();
            Point2D levelLine2Start = new Point2D();
            Point2D levelLine2End = new Point2D();
            Point2D levelLine3Start = new Point2D();
            Point2D levelLine3End = new Point2D();
            Point2D leftWaveStart = new Point2D();
            Point2D leftWaveEnd = new Point2D();
            Point2D rightWaveStart = new Point2D();
            Point2D rightWaveEnd = new Point2D();

            // shell
            shellLeftTop.X = leftTopCorner.X;
            // The shell walls start 27.8% of the height below the top; for a 1.5 inch height that
            // is 0.417 inch down, which leaves room above for the motor.
            shellLeftTop.Y = leftTopCorner.Y + height * 0.278;
            shellLeftBottom.X = leftTopCorner.X;
            shellLeftBottom.Y = leftTopCorner.Y + height;
            shellRightBottom.X = leftTopCorner.X + width;
            shellRightBottom.Y = leftTopCorner.Y + height;
            shellRightTop.X = leftTopCorner.X + width;
            shellRightTop.Y = leftTopCorner.Y + height * 0.278;

            // The left baffle leaves the left wall at 63.9% of the height, runs diagonally in to
            // 15.4% of the width at 52.8%, then goes straight up to 33.3%.
            leftBaffleBottom.X = leftTopCorner.X;
            leftBaffleBottom.Y = leftTopCorner.Y + height * 0.639;
            leftBaffleCorner.X = leftTopCorner.X + width * 0.154;
            leftBaffleCorner.Y = leftTopCorner.Y + height * 0.528;
            leftBaffleTop.X = leftTopCorner.X + width * 0.154;
            leftBaffleTop.Y = leftTopCorner.Y + height * 0.333;

            // The right baffle runs the same way inward from the right wall, but starts lower, at
            // 75%, with its corner at 66.7%, so the two sides are not mirror images.
            rightBaffleBottom.X = leftTopCorner.X + width;
            rightBaffleBottom.Y = leftTopCorner.Y + height * 0.75;
            rightBaffleCorner.X = leftTopCorner.X + width * 0.846;
            rightBaffleCorner.Y = leftTopCorner.Y + height * 0.667;
            rightBaffleTop.X = leftTopCorner.X + width * 0.846;
            rightBaffleTop.Y = leftTopCorner.Y + height * 0.333;

            // Each leg runs straight down from the rotor top level (66.7%) to a bend at 80.6%,
            // angles out to a foot at 15.4% or 84.6% of the width, then drops to the bottom edge.
            leftLegTop.X = leftTopCorner.X + width * 0.385;
            leftLegTop.Y = leftTopCorner.Y + height * 0.667;
            leftLegBend.X = leftTopCorner.X + width * 0.385;
            leftLegBend.Y = leftTopCorner.Y + height * 0.806;
            leftFootTop.X = leftTopCorner.X + width * 0.154;
            leftFootTop.Y = leftTopCorner.Y + height * 0.944;
            leftFootBottom.X = leftTopCorner.X + width * 0.154;
            leftFootBottom.Y = leftTopCorner.Y + height;

            rightLegTop.X = leftTopCorner.X + width * 0.615;
            rightLegTop.Y = leftTopCorner.Y + height * 0.667;
            rightLegBend.X = leftTopCorner.X + width * 0.615;
            rightLegBend.Y = leftTopCorner.Y + height * 0.806;
            rightFootTop.X = leftTopCorner.X + width * 0.846;
            rightFootTop.Y = leftTopCorner.Y + height * 0.944;
            rightFootBottom.X = leftTopCorner.X + width * 0.846;
            rightFootBottom.Y = leftTopCorner.Y + height;

            // The rotor box sits between 41% and 59% of the width, on the same band (66.7% to
            // 80.6%) as the upper leg sections.
            rotorTopLeft.X = leftTopCorner.X + width * 0.41;
            rotorTopLeft.Y = leftTopCorner.Y + height * 0.667;
            rotorTopRight.X = leftTopCorner.X + width * 0.59;
            rotorTopRight.Y = leftTopCorner.Y + height * 0.667;
            rotorBottomRight.X = leftTopCorner.X + width * 0.59;
            rotorBottomRight.Y = leftTopCorner.Y + height * 0.806;
            rotorBottomLeft.X = leftTopCorner.X + width * 0.41;
            rotorBottomLeft.Y = leftTopCorner.Y + height * 0.806;

            // The motor box spans 42.3% to 57.7% of the width and ends at 11.1% of the height; for
            // a 1 inch width that is 0.423 to 0.577 inch from the left.
            motorTopLeft.X = leftTopCorner.X + width * 0.423;
            motorTopLeft.Y = leftTopCorner.Y;
            motorTopRight.X = leftTopCorner.X + width * 0.577;
            motorTopRight.Y = leftTopCorner.Y;
            motorBottomRight.X = leftTopCorner.X + width * 0.577;
            motorBottomRight.Y = leftTopCorner.Y + height * 0.111;
            motorBottomLeft.X = leftTopCorner.X + width * 0.423;
            motorBottomLeft.Y = leftTopCorner.Y + height * 0.111;

            // The shaft runs along the centre line from the motor's bottom edge down to 80% of the
            // height.
            shaftTop.X = leftTopCorner.X + width * 0.5;
            shaftTop.Y = leftTopCorner.Y + height * 0.111;
            shaftBottom.X = leftTopCorner.X + width * 0.5;
            shaftBottom.Y = leftTopCorner.Y + height * 0.8;

            // The funnel narrows from 23.1%–76.9% of the width at the shell top down to
            // 42.3%–57.7% at 61.1%, matching the motor's width at its lower end.
            funnelLeftTop.X = leftTopCorner.X + width * 0.231;
            funnelLeftTop.Y = leftTopCorner.Y + height * 0.278;
            funnelLeftBottom.X = leftTopCorner.X + width * 0.423;
            funnelLeftBottom.Y = leftTopCorner.Y + height * 0.611;
            funnelRightBottom.X = leftTopCorner.X + width * 0.577;
            funnelRightBottom.Y = leftTopCorner.Y + height * 0.611;
            funnelRightTop.X = leftTopCorner.X + width * 0.769;
            funnelRightTop.Y = leftTopCorner.Y + height * 0.278;

            // Three horizontal lines, spaced 1.2% of the height apart starting at 34.5%, all begin
            // at the left baffle's x; the first ends at the right baffle's x (84.6%), the other
            // two end a little short of it, at 83%.
            levelLine1Start.X = leftTopCorner.X + width * 0.154;
            levelLine1Start.Y = leftTopCorner.Y + height * 0.345;
            levelLine1End.X = leftTopCorner.X + width * 0.846;
            levelLine1End.Y = leftTopCorner.Y + height * 0.345;
            levelLine2Start.X = leftTopCorner.X + width * 0.154;
            levelLine2Start.Y = leftTopCorner.Y + height * 0.357;
            levelLine2End.X = leftTopCorner.X + width * 0.83;
            levelLine2End.Y = leftTopCorner.Y + height * 0.357;
            levelLine3Start.X = leftTopCorner.X + width * 0.154;
            levelLine3Start.Y = leftTopCorner.Y + height * 0.369;
            levelLine3End.X = leftTopCorner.X + width * 0.83;
            levelLine3End.Y = leftTopCorner.Y + height * 0.369;

            // Two short strokes at 38.2% of the height, one on each side of the funnel.
            leftWaveStart.X = leftTopCorner.X + width * 0.175;
            leftWaveStart.Y = leftTopCorner.Y + height * 0.382;
            leftWaveEnd.X = leftTopCorner.X + width * 0.25;
            leftWaveEnd.Y = leftTopCorner.Y + height * 0.382;
            rightWaveStart.X = leftTopCorner.X + width * 0.73;
            rightWaveStart.Y = leftTopCorner.Y + height * 0.382;
            rightWaveEnd.X = leftTopCorner.X + width * 0.81;
            rightWaveEnd.Y = leftTopCorner.Y + height * 0.382;

            Arc arcElement = new Arc(new Rectangle2D(BoundingRectangle.Left, BoundingRectangle.Top, height, height), 0, 360);

            Arc arcElement2 = new Arc(new Rectangle2D(BoundingRectangle.Left + width * 0.875, BoundingRectangle.Top, height, height), 0, 360);

            #region Shape ***DrawLine***

            // Each line runs from the end point of the one before it, so the lines added to one
            // polyspline form a single connected path.
            Line lineShellLeft = new Line(shellLeftTop, shellLeftBottom);
            Line lineShellBottom = new Line(shellLeftBottom, shellRightBottom);
            Line lineShellRight = new Line(shellRightBottom, shellRightTop);
            Line lineLeftBaffleLower = new Line(leftBaffleBottom, leftBaffleCorner);
            Line lineLeftBaffleUpper = new Line(leftBaffleCorner, leftBaffleTop);
            Line lineRightBaffleLower = new Line(rightBaffleBottom, rightBaffleCorner);
            Line lineRightBaffleUpper = new Line(rightBaffleCorner, rightBaffleTop);
            Line lineLeftLegUpper = new Line(leftLegTop, leftLegBend);
            Line lineLeftLegLower = new Line(leftLegBend, leftFootTop);
            Line lineLeftFoot = new Line(leftFootTop, leftFootBottom);
            Line lineRightLegUpper = new Line(rightLegTop, rightLegBend);
            Line lineRightLegLower = new Line(rightLegBend, rightFootTop);
            Line lineRightFoot = new Line(rightFootTop, rightFootBottom);
            Line lineFootBase = new Line(leftFootTop, rightFootTop);
            Line lineRotorTop = new Line(rotorTopLeft, rotorTopRight);
            Line lineRotorRight = new Line(rotorTopRight, rotorBottomRight);
            Line lineRotorBottom = new Line(rotorBottomRight, rotorBottomLeft);
            Line lineRotorLeft = new Line(rotorBottomLeft, rotorTopLeft);
            Line lineMotorTop = new Line(motorTopLeft, motorTopRight);
            Line lineMotorRight = new Line(motorTopRight, motorBottomRight);
            Line lineMotorBottom = new Line(motorBottomRight, motorBottomLeft);
            Line lineMotorLeft = new Line(motorBottomLeft, motorTopLeft);
            Line lineShaft = new Line(shaftTop, shaftBottom);
            Line lineFunnelLeft = new Line(funnelLeftTop, funnelLeftBottom);
            Line lineFunnelBottom = new Line(funnelLeftBottom, funnelRightBottom);
            Line lineFunnelRight = new Line(funnelRightBottom, funnelRightTop);
            Line lineLevel1 = new Line(levelLine1Start, levelLine1End);
            Line lineLevel2 = new Line(levelLine2Start, levelLine2End);
            Line lineLevel3 = new Line(levelLine3Start, levelLine3End);
            Line lineLeftWave = new Line(leftWaveStart, leftWaveEnd);
            Line lineRightWave = new Line(rightWaveStart, rightWaveEnd);

            #endregion

            #region Polygonal Element

            // The shell path is left, bottom, then right wall, with no top edge. The baffle and
            // leg paths are left open too, while the rotor and motor boxes are finished with
            // CloseFigure.
            Polyspline polygonalElement = new Polyspline();
            polygonalElement.AddToTail(lineShellLeft);
            polygonalElement.AddToTail(lineShellBottom);
            polygonalElement.AddToTail(lineShellRight);
            Polyspline polygonalElement1 = new Polyspline();
            polygonalElement1.AddToTail(lineLeftBaffleLower);
            polygonalElement1.AddToTail(lineLeftBaffleUpper);
            Polyspline polygonalElement2 = new Polyspline();
            polygonalElement2.AddToTail(lineRightBaffleLower);
            polygonalElement2.AddToTail(lineRightBaffleUpper);
            Polyspline polygonalElement3 = new Polyspline();
            polygonalElement3.AddToTail(lineLeftLegUpper);
            polygonalElement3.AddToTail(lineLeftLegLower);
            polygonalElement3.AddToTail(lineLeftFoot);
            Polyspline polygonalElement4 = new Polyspline();
            polygonalElement4.AddToTail(lineRightLegUpper);
            polygonalElement4.AddToTail(lineRightLegLower);
            polygonalElement4.AddToTail(lineRightFoot);
            Polyspline polygonalElement5 = new Polyspline();
            polygonalElement5.AddToTail(lineRotorTop);
            polygonalElement5.AddToTail(lineRotorRight);
            polygonalElement5.AddToTail(lineRotorBottom);
            polygonalElement5.AddToTail(lineRotorLeft);
            polygonalElement5.CloseFigure();
            Polyspline polygonalElement6 = new Polyspline();
            polygonalElement6.AddToTail(lineMotorTop);
            polygonalElement6.AddToTail(lineMotorRight);
            polygonalElement6.AddToTail(lineMotorBottom);
            polygonalElement6.AddToTail(lineMotorLeft);
            polygonalElement6.CloseFigure();
            Polyspline polygonalElement155 = new Polyspline();
            polygonalElement155.AddToTail(lineFunnelLeft);
            polygonalElement155.AddToTail(lineFunnelBottom);
            polygonalElement155.AddToTail(lineFunnelRight);

            #endregion

            #region Draw Shape ***DrawPolygonalElement***

            // The shell is filled before it is outlined, so the fill does not paint over its own
            // outline.
            Rendering.FillGeometryPrimitive(engine, polygonalElement);
            Rendering.DrawGeometryPrimitive(engine, polygonalElement);
        
            Rendering.DrawGeometryPrimitive(engine, polygonalElement1);

            Rendering.DrawGeometryPrimitive(engine, polygonalElement2);

           
            Rendering.DrawGeometryPrimitive(engine, polygonalElement3);

           
            Rendering.DrawGeometryPrimitive(engine, polygonalElement4);

            // This line joins the tops of the two feet, bracing the legs.
            Rendering.DrawGeometryPrimitive(engine, lineFootBase);
            #endregion

            #region Draw Shape ***DrawLine***

            // The level lines are drawn after the shell fill so they show above it.
            Rendering.DrawGeometryPrimitive(engine, lineLevel1);
            Rendering.DrawGeometryPrimitive(engine, lineLevel2);
            Rendering.DrawGeometryPrimitive(engine, lineLevel3);
            #endregion

            // The funnel is filled after the level lines, so its fill covers their middle part. At
            // 34.5% of the height the funnel's left edge is at about 27% of the width, since (34.5
            // − 27.8) / (61.1 − 27.8) ≈ 0.2 and 23.1 + 0.2 × 19.2 ≈ 27. The level lines therefore
            // show only between the baffles and the funnel.
            Rendering.FillGeometryPrimitive(engine, polygonalElement155);
            Rendering.DrawGeometryPrimitive(engine, polygonalElement155);

            // At 38.2% of the height the funnel edges are near 29.1% and 70.9% of the width. The
            // strokes at 17.5%–25% and 73%–81% lie outside the funnel and are not hidden by its
            // fill.
            Rendering.DrawGeometryPrimitive(engine, lineLeftWave);
            Rendering.DrawGeometryPrimitive(engine, lineRightWave);


            double dbVal = 0;
            double len = width.Value / 6;

            for (dbVal = 0; dbVal < len; dbVal += 0.06)
            {
                MeasurementUnit val = new MeasurementUnit(dbVal, MeasurementUnitType.Inch);
                rotorTopLeft.X = leftTopCorner.X + width * 0.41 + val;
                rotorTopLeft.Y = leftTopCorner.Y + height * 0.667;
                rotorBottomLeft.X = leftTopCorner.X + width * 0.41 + val;
                rotorBottomLeft.Y = leftTopCorner.Y + height * 0.806;

                Line lineElement13 = new Line(rotorBottomLeft, rotorTopLeft);
            }
        }

        /// <summary>
        /// Builds a five-segment closed outline from the coordinates set in turn: the top edge
        /// across the full width, down 15% of the height at the right, to a centre point 25% down,
        /// to 15% down at the left, then back up to the corner. For a 1.5 inch height the centre
        /// point is 0.375 inch below the top. The outline is filled and then drawn.
        /// </summary>
        private void DrawLaunder(IRenderEngine engine)
        {
            Point2D leftTopCorner = new Point2D(this.BoundingRectangle.Left, this.BoundingRectangle.Top);
            MeasurementUnit height = this.BoundingRectangle.Bottom - this.BoundingRectangle.Top;
            MeasurementUnit width = this.BoundingRectangle.Right - this.BoundingRectangle.Left;

            Point2D point1 = new Point2D();
            Point2D point2 = new Point2D();
            #region Draw Shape ***DrawLine***
            Polyspline polygonalElement = new Polyspline();
            Line lineElement = new Line();
            point1.X = leftTopCorner.X;
            point1.Y = leftTopCorner.Y;
            point2.X = leftTopCorner.X + width;
            point2.Y = leftTopCorner.Y;
            lineElement = new Line(point1, point2);
            polygonalElement.AddToTail(lineElement);
            point1 = point2;
            point2.X = point1.X;
            point2.Y = point1.Y + 0.15 * height;
            lineElement = new Line(point1, point2);
            polygonalElement.AddToTail(lineElement);
            point1 = point2;
            point2.X = leftTopCorner.X + width / 2;
            point2.Y = leftTopCorner.Y + 0.25 * height;
            lineElement = new Line(point1, point2);
            polygonalElement.AddToTail(lineElement);
            point1 = point2;
            point2.X = leftTopCorner.X;
            point2.Y = leftTopCorner.Y + 0.15 * height;
            lineElement = new Line(point1, point2);
            polygonalElement.AddToTail(lineElement);
            point1 = point2;
            point2.X = leftTopCorner.X;
            point2.Y = leftTopCorner.Y;
            lineElement = new Line(point1, point2);
            polygonalElement.AddToTail(lineElement);
            polygonalElement.CloseFigure();
            #endregion

            #region Draw Shape ***DrawPolygonalElement***
            Rendering.FillGeometryPrimitive(engine, polygonalElement);
            Rendering.DrawGeometryPrimitive(engine, polygonalElement);
            #endregion
        }

        /// <summary>
        /// Builds an open U-shaped outline from the coordinates set in turn: a short top ledge from
        /// the left corner, a wall down the full height, a floor across, a wall back up, and a
        /// ledge out to the right edge. It is outlined only, not filled.
        /// </summary>
        private void DrawShell(IRenderEngine engine)
        {
            Point2D leftTopCorner = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit height = this.BoundingRectangle.Bottom - this.BoundingRectangle.Top;
            MeasurementUnit width = this.BoundingRectangle.Right - this.BoundingRectangle.Left;
            MeasurementUnit wallInset = (this.BoundingRectangle).Right - this.BoundingRectangle.Left;
            // wallInset is 5% of the width, used as the inset of the walls. For example, a 1.5 inch
            // width gives 0.075 inch.
            wallInset = wallInset * 0.05000000074505806;

            Point2D point1 = new Point2D();
            Point2D point2 = new Point2D();
            #region Draw Shape ***DrawLine***

            Polyspline polygonalElement = new Polyspline();
            Line lineElement = new Line();

            point1.X = leftTopCorner.X;
            point1.Y = leftTopCorner.Y;
            point2.X = leftTopCorner.X + wallInset;
            point2.Y = leftTopCorner.Y;
            lineElement = new Line(point1, point2);

            polygonalElement.AddToTail(lineElement);

            point1 = point2;
            point2.X = point1.X;
            point2.Y = point1.Y + height;

            lineElement = new Line(point1, point2);
            polygonalElement.AddToTail(lineElement);
            point1 = point2;
            // Subtracting twice the inset puts the right wall one inset in from the right edge.
            // For a 1.5 inch width the floor starts at 0.075 inch and is 1.35 inch long, so it
            // ends at 1.425 inch, which is 0.075 inch short of the edge.
            point2.X = point1.X + width - 2 * wallInset;
            point2.Y = point1.Y;
     
            lineElement = new Line(point1, point2);
            polygonalElement.AddToTail(lineElement);
            point1 = point2;
            point2.X = point1.X;
            point2.Y = point1.Y - height;

            lineElement = new Line(point1, point2);
            polygonalElement.AddToTail(lineElement);
          
            point1 = point2;
            point2.X = point1.X + wallInset;
            point2.Y = point1.Y;

            lineElement = new Line(point1, point2);
            polygonalElement.AddToTail(lineElement);
            #endregion

            #region Draw Shape ***DrawPolygonalElement***
            Rendering.DrawGeometryPrimitive(engine, polygonalElement);
            #endregion

        }

        /// <summary>
        /// Draws two short port stubs on the walls, each a horizontal line from the inner wall to
        /// the outer edge plus vertical ticks 10% of the height tall: the right one centred at 90%
        /// of the height, the left one at 80%. The inset uses the same 5% of the width as
        /// DrawShell, so the stubs start at that method's walls.
        /// </summary>
        private void DrawSidePorts(IRenderEngine engine)
        {
            Point2D leftTopCorner = new Point2D(BoundingRectangle.Left, BoundingRectangle.Top);
            MeasurementUnit height = this.BoundingRectangle.Bottom - this.BoundingRectangle.Top;
            MeasurementUnit width = this.BoundingRectangle.Right - this.BoundingRectangle.Left;
            MeasurementUnit wallInset = (this.BoundingRectangle).Right - this.BoundingRectangle.Left;

            wallInset = wallInset * 0.05000000074505806;

            // This offset is zero inches, so the positions that use it lie on the outer edge of
            // the bounding rectangle.
            MeasurementUnit unit = new MeasurementUnit(0, MeasurementUnitType.Inch);
            Point2D point1 = new Point2D();
            Point2D point2 = new Point2D();
            #region Draw Shape ***DrawLine***
            Line lineElement = new Line();
            point1.X = leftTopCorner.X + width - wallInset;
            point1.Y = leftTopCorner.Y + height * 0.9;
            point2.X = leftTopCorner.X + width - unit;
            point2.Y = leftTopCorner.Y + height * 0.9;
            lineElement = new Line(point1, point2);
            Rendering.DrawGeometryPrimitive(engine, lineElement);
            #endregion

            #region Draw Shape ***DrawLine***
            point1.X = leftTopCorner.X + width - unit;
            point1.Y = leftTopCorner.Y + height * 0.95;
            point2.X = point1.X;
            point2.Y = leftTopCorner.Y + height * 0.85;
            lineElement = new Line(point1, point2);
            Rendering.DrawGeometryPrimitive(engine, lineElement);
            #endregion

            #region Draw Shape ***DrawLine***
            point1.X = leftTopCorner.X + width;
            point1.Y = leftTopCorner.Y + height * 0.95;
            point2.X = point1.X;
            point2.Y = leftTopCorner.Y + height * 0.85;
            lineElement = new Line(point1, point2);
            Rendering.DrawGeometryPrimitive(engine, lineElement);
            #endregion

            #region Draw Shape ***DrawLine***
            point1.X = leftTopCorner.X + wallInset;
            point1.Y = leftTopCorner.Y + height * 0.8;
            point2.X = leftTopCorner.X + unit;
            point2.Y = leftTopCorner.Y + height * 0.8;
            lineElement = new Line(point1, point2);
            Rendering.DrawGeometryPrimitive(engine, lineElement);
            #endregion

            #region Draw Shape ***DrawLine***
            point1.X = leftTopCorner.X + unit;
            point1.Y = leftTopCorner.Y + height * 0.85;
            point2.X = point1.X;
            point2.Y = leftTopCorner.Y + height * 0.75;
            lineElement = new Line(point1, point2);
            Rendering.DrawGeometryPrimitive(engine, lineElement);
            #endregion

            #region Draw Shape ***DrawLine***
            point1.X = leftTopCorner.X;
            point1.Y = leftTopCorner.Y + height * 0.85;
            point2.X = point1.X;
            point2.Y = leftTopCorner.Y + height * 0.75;
            lineElement = new Line(point1, point2);
            Rendering.DrawGeometryPrimitive(engine, lineElement);
            #endregion

        }


		#endregion
	
		#endregion

		#region Event Handlers

		/// <summary>
		/// The base handler runs first. An inch-based size is then replaced with 1 by 1.5 inches
		/// whatever it was before. Connection points are positioned only after that, so their
		/// offsets use the new height, and they are colored once they are in place.
		/// </summary>
		protected override void OnAddToDiagram(Document document)
        {
            base.OnAddToDiagram( document );
            if (Size.GetUnitType() == MeasurementUnitType.Inch) {
                Size = new Size2D(new MeasurementUnit(1d, MeasurementUnitType.Inch), 
                    new MeasurementUnit(1.5d, MeasurementUnitType.Inch));
            }

			PositionConnectionPoints();
            ColorAllConnectionPoints();
		}

        protected override void OnSizePositionChanged(EventArgs e)
        {
            base.OnSizePositionChanged(e);

            if (Size.GetUnitType() == MeasurementUnitType.Inch)
            {
                Size.SetUnitType(MeasurementUnitType.Inch);
            }
        }

        #endregion
		
		#region Xml Support Methods

		/// <summary>
		/// Virtual method to be able to handle deserialized data from the extra deserializer.
		/// </summary>
		/// <param name="node">Xml Node to hold the unit operation.</param>    
		/// <param name="doc">Xml document that hosts all.</param>    
		public override void XmlProcessUnit(System.Xml.XmlNode node, System.Xml.XmlDocument doc)
		{
			// Adds nothing to the base XML handling; the element has no extra XML data of its own.
			base.XmlProcessUnit(node, doc);
		}
		#endregion

		#region Public Properties


		/// <summary>
		/// Browsable(false) keeps these fixed names and the code out of the property grid.
		/// </summary>
		[Browsable(false)]
		public override string FriendlyProcessName
		{
			get
			{
                // Short name for the process.
                return "Flotation Cell";
			}
		}

		[Browsable(false)]
		public override string FriendlyFullProcessName
		{
			get
			{
                // Full name for the process.
                return "Flotation Wemco Cell";
			}
		}

		[Browsable(false)]
		public override string EquipmentCode
		{
			get
			{
				// Fixed equipment code for this element type.
				return @"FTC";
			}
		}
		#endregion 

		#region Protected Methods

		/// <summary>
		/// PositionConnectionPoints
		/// </summary>
		protected override void PositionConnectionPoints()
		{
            // Nothing is positioned unless a "Feed" point exists. In block drawing mode the block
            // layout routine positions the points and the method returns before the symbol offsets
            // below are applied.
            if (ConnectionPoints.Contains("Feed"))
			{
                if (DrawAsBlock)
                {
                    PositionConnectionPointsDrawAsABlock();
                    return;
                }

				// The same offs point is reused for all three connection points. Each branch sets
				// both X and Y before assigning it, so no value carries over from an earlier
				// branch.
				Point2D offs = new Point2D();
                MeasurementUnit h = BoundingRectangle.Height;

                if (ConnectionPoints.Contains("Feed"))
                {
                    // The width term is multiplied by zero, so X is always zero and the feed point
                    // moves only vertically from the middle of the west side, by 0.3 × height; for
                    // a 1.5 inch height that is 0.45 inch.
                    offs.X = -((BoundingRectangle).Right - this.BoundingRectangle.Left) * 0;
                    offs.Y = h * 0.3;


                    ConnectionPoints["Feed"].PositionType = ElementPointPositionType.OnTheWestSideMiddle;
                    ConnectionPoints["Feed"].Offset = (Point2DExtended)(offs);
                }

                if (ConnectionPoints.Contains("Tailings"))
				{
                    offs.X = -((BoundingRectangle).Right - this.BoundingRectangle.Left) * 0;
                    // Tailings use the middle of the east side with a Y offset of 0.4 × height
                    // (0.6 inch for a 1.5 inch height), and the product label is set here as well.
                    offs.Y = h * 0.4;


                    ConnectionPoints["Tailings"].PositionType = ElementPointPositionType.OnTheEastSideMiddle;
                    ConnectionPoints["Tailings"].Offset = (Point2DExtended)(offs);
               
                    ConnectionPoints["Tailings"].Product = "Flotation Tailings";
				}

                if (ConnectionPoints.Contains("Concentrate"))
				{
                    // Concentrate uses the middle of the top side with a Y offset of −0.75 ×
                    // height; for a 1.5 inch height that is −1.125 inch, with X again zero.
                    offs.Y = -0.75 * h;
                    offs.X = (BoundingRectangle).Width * -0;
                    ConnectionPoints["Concentrate"].PositionType = ElementPointPositionType.OnTheTopSideMiddle;
                    ConnectionPoints["Concentrate"].Offset = (Point2DExtended)(offs);
                    ConnectionPoints["Concentrate"].Product = "Flotation Concentrate";
				}
			}
		}

		#endregion
	}
	#endregion
}
