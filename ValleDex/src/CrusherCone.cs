/*
 * Defines a cone crusher unit for a process flow diagram: it serializes a version marker after its
 * base data, draws a scaled crusher symbol, and lays out its "Inlet" and "Outlet" connection
 * points. Drawing starts in DrawShape, which, for the standard selection, calls DrawSymbol.
 * DrawSymbol divides the bounding rectangle into a 130 by 125 unit grid and passes the top-left
 * corner and the two unit sizes to a set of part-drawing helpers. Shape is restored from the
 * element's Style after each temporary style block. When the element is added to a diagram,
 * connection points are positioned first and colored afterward.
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
   /// <summary>
   /// Represents a cone crusher process unit element.
   /// </summary>
   [CustomElementType( "CrusherCone", "Alex", "Steady State" )]
   [TypeConverter ( typeof(CycadElementTypeConverter) )]
	internal class CrusherCone : CrusherBase, IGradationCurves
	{
      #region Constructors
      /// <summary>
      /// Constructor.
      /// </summary>
      public CrusherCone ()
			: base ()
		{
         // The default size is 1.65 by 1.5 inches. On DrawSymbol's 130 by 125 grid, that makes one
         // horizontal unit about 0.0127 inch and one vertical unit 0.012 inch, so the grid cells
         // are close to square.
         Size = new Size2D( new MeasurementUnit( 1.65d, MeasurementUnitType.Inch ), new MeasurementUnit( 1.5d, MeasurementUnitType.Inch ) );
		}
      #endregion

      #region Serialization
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="archive">Archive.</param>
      [Description( "Constructor." )]
      protected CrusherCone ( StructuredDeserializationArchive archive )
         : base ( archive )
      {}
      /// <summary>
      /// Serializes the object info part for the element.
      /// </summary>
      /// <param name="archive">Archive</param>
      [Description ( "Serializes the object info part for the element." )]
      protected override void SerializeObjectInfo ( StructuredSerializationArchive archive )
      {
         // The base object info is written first and the version marker follows it.
         // DeserializeObjectInfo reads in the same order, so the two methods must stay in step.
         base.SerializeObjectInfo ( archive );
         // These same four bytes are passed to ReadVersion in DeserializeObjectInfo. Changing one
         // side without the other breaks reading of saved elements.
         archive.WriteVersion ( ( byte ) 2, ( byte ) 0, ( byte ) 0, ( byte ) 8 );
      }
      /// <summary>
      /// Deserializes the object info part for the element.
      /// </summary>
      /// <param name="archive">Archive.</param>
      [Description ( "Deserializes the object info part for the element." )]
      protected override void DeserializeObjectInfo ( StructuredDeserializationArchive archive )
      {
         base.DeserializeObjectInfo ( archive );
         // Reads the marker written by SerializeObjectInfo, after the base part has consumed its
         // own data.
         archive.ReadVersion ( ( byte ) 2, ( byte ) 0, ( byte ) 0, ( byte ) 8 );
      }
      #endregion

      /// <summary>
      /// No state is declared in this class, so cloning is left to the base class. Any field added
      /// here would need copying into shallowCopy at this point.
      /// </summary>
      protected override void CloneInternals ( BaseObject shallowCopy, bool resetNontransferableData )
      {
         base.CloneInternals ( shallowCopy, resetNontransferableData );
      }

      #region Rendering
      protected override void DrawShape ( IRenderEngine engine )
      {
         // The crusher symbol is drawn only for the standard drawing selection. For any other
         // selection, only the base drawing is produced.
         if ( DrawingSelection == eDrawingSelection.Standard )
            DrawSymbol ( engine );
         // The base drawing runs after the symbol, so whatever it draws appears on top of the
         // symbol.
         base.DrawShape ( engine );
      }
      /// <summary>
      /// Parts are drawn in a fixed order, and each later part paints over earlier ones. The solid
      /// body parts come first, then the dashed cone, then the springs, and last the unfilled
      /// flanges, whose outlines lie across the seams between sections.
      /// </summary>
      private void DrawSymbol ( IRenderEngine engine )
      {
         Point2D pTl = new Point2D ( BoundingRectangle.Left, BoundingRectangle.Top );
         Point2D pTr = new Point2D ( BoundingRectangle.Right, BoundingRectangle.Top );
         MeasurementUnit width = BoundingRectangle.Width;
         MeasurementUnit height = BoundingRectangle.Height;

         // Every helper measures x positions in units of d and y positions in units of s. For
         // example, the default 1.65 inch width gives d = 1.65 / 130 ≈ 0.0127 inch, so a part that
         // is 124 units wide spans about 1.57 inches.
         MeasurementUnit d = width / ( 130 );
         MeasurementUnit s = height / ( 125 );

         // Each helper receives the same top-left corner and unit sizes. Each one centres its part
         // horizontally with width / 2, read again from BoundingRectangle.
         DrawHead ( engine, pTl, d, s );
         DrawTopSection ( engine, pTl, d, s );
         DrawBodySection ( engine, pTl, d, s );
         DrawBottomSection ( engine, pTl, d, s );
         // s1 is seeded from the element's Style and then given a dashed outline, so only the cone
         // is drawn dashed.
         using ( Style s1 = new Style () )
         {
            Style.CopyValue ( s1 );
            s1.OutlineProperties.DashStyle = LineDashStyle.Dash;
            engine.Graphics.SetStyle ( s1 );
            DrawCone ( engine, pTl, d, s );
            // Restores the element's own style so the springs are drawn with normal outlines.
            engine.Graphics.SetStyle ( Style );
         }
         DrawMiddleSprings ( engine, pTl, d, s );
         using ( Style s1 = new Style () )
         {
            Style.CopyValue ( s1 );
            // With fill type None, the three flange strips are drawn as outlines only and do not
            // hide the sections beneath them.
            s1.FillProperties.Type = FillType.None;
            s1.FillProperties.Color = System.Drawing.Color.White;
            engine.Graphics.SetStyle ( s1 );
            DrawTopFlange ( engine, pTl, d, s );
            DrawMiddleFlanges ( engine, pTl, d, s );
            DrawBottomFlange ( engine, pTl, d, s );
            engine.Graphics.SetStyle ( Style );
         }
      }

      /// <summary>
      /// Draws a closed trapezoid, 8 units wide at y = 28 and 98 units wide at y = 83, centred on
      /// the symbol. It is traced clockwise from the top-left corner.
      /// </summary>
      private void DrawCone ( IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s )
      {
         MeasurementUnit width = BoundingRectangle.Width;
         Point2D pt1 = new Point2D(), pt2 = new Point2D();
         Line line = new Line ();
         MeasurementUnit a = d * 114;
         Polyspline poly = new Polyspline ();

         // The value of a used for this shape is 8; the earlier 114 is replaced here.
         a = d * 8;
         pt1.X = tl.X + width / 2 - a / 2;
         pt1.Y = tl.Y + s * 28;
         pt2.X = pt1.X + a;
         pt2.Y = pt1.Y;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         pt1.X = pt2.X;
         pt1.Y = pt2.Y;
         // Moves 45 units right and 55 units down, so the bottom-right corner is at centre + 49.
         pt2.X = pt1.X + 45 * d;
         pt2.Y = pt1.Y + 55 * s;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         pt1.X = pt2.X;
         pt1.Y = pt2.Y;
         // Moves 8 + 90 = 98 units left, to centre − 49, which mirrors the right side.
         pt2.X = pt1.X - a - 90 * d;
         pt2.Y = pt1.Y;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         pt1.X = pt2.X;
         pt1.Y = pt2.Y;
         pt2.X = pt1.X + 45 * d;
         pt2.Y = pt1.Y - 55 * s;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         // Closes the outline back to the start point so the shape can be filled as well as
         // outlined.
         poly.CloseFigure ();
         Rendering.FillGeometryPrimitive ( engine, poly );
         Rendering.DrawGeometryPrimitive ( engine, poly );
      }
      /// <summary>
      /// Draws a trapezoid that narrows from 124 units at y = 95 to 44 units at y = 105. Below it
      /// come two stacked rectangles, the second of which ends at y = 125, the bottom of the grid.
      /// </summary>
      private void DrawBottomSection ( IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s )
      {
         MeasurementUnit width = BoundingRectangle.Width;
         Point2D pt1 = new Point2D(), pt2 = new Point2D();
         Line line = new Line ();
         MeasurementUnit a = d * 114;
         Polyspline poly = new Polyspline ();

         // a = 124 is the widest span in the symbol, leaving 3 units of margin on each side of the
         // 130-unit grid.
         a = d * 124;
         pt1.X = tl.X + width / 2 - a / 2;
         pt1.Y = tl.Y + s * 95;
         pt2.X = pt1.X + a;
         pt2.Y = pt1.Y;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         pt1.X = pt2.X;
         pt1.Y = pt2.Y;
         // Steps 40 units left and 10 down from the right end. Together with the mirrored step on
         // the left, this narrows the bottom edge to 124 − 80 = 44 units.
         pt2.X = pt1.X - 40 * d;
         pt2.Y = pt1.Y + 10 * s;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         pt1.X = pt2.X;
         pt1.Y = pt2.Y;
         pt2.X = pt1.X - ( a - 80 * d );
         pt2.Y = pt1.Y;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         pt1.X = pt2.X;
         pt1.Y = pt2.Y;
         pt2.X = pt1.X + ( -40 ) * d;
         pt2.Y = pt1.Y - 10 * s;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         poly.CloseFigure ();
         Rendering.FillGeometryPrimitive ( engine, poly );
         Rendering.DrawGeometryPrimitive ( engine, poly );


         // The first rectangle is 44 units wide, matching the trapezoid's lower edge, and runs
         // from y = 105 to y = 111.
         Rectangle2D r = new Rectangle2D ( tl.X + width / 2 - 22 * d, tl.Y + 105 * s, 44 * d, s * 6 );
         Rendering.FillGeometryPrimitive ( engine, r );
         Rendering.DrawGeometryPrimitive ( engine, r );

         // The second rectangle is 36 units wide and runs from y = 111 to 111 + 14 = 125.
         Rectangle2D r1 = new Rectangle2D ( tl.X + width / 2 - 18 * d, tl.Y + 111 * s, 36 * d, s * 14 );
         Rendering.FillGeometryPrimitive ( engine, r1 );
         Rendering.DrawGeometryPrimitive ( engine, r1 );
      }
      /// <summary>
      /// Draws a strip across the full width of the bounding rectangle, from y = 92 to y = 95. It
      /// covers the joint where the body section's bottom meets the bottom section's top.
      /// </summary>
      private void DrawBottomFlange ( IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s )
      {
         MeasurementUnit width = BoundingRectangle.Width;
         Point2D pt1 = new Point2D(), pt2 = new Point2D();
         Line line = new Line ();
         MeasurementUnit a = d * 114;
         Rectangle2D r;

         r = new Rectangle2D ( tl.X, tl.Y + 92 * s, width, s * 3 );
         Rendering.FillGeometryPrimitive ( engine, r );
         Rendering.DrawGeometryPrimitive ( engine, r );
      }
      /// <summary>
      /// Draws a trapezoid that widens from 110 units at y = 52 to 120 units at y = 92. It fills
      /// the space between the middle flanges and the bottom flange.
      /// </summary>
      private void DrawBodySection ( IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s )
      {
         MeasurementUnit width = BoundingRectangle.Width;
         Point2D pt1 = new Point2D(), pt2 = new Point2D();
         Line line = new Line ();
         MeasurementUnit a = d * 114;
         Polyspline poly = new Polyspline ();

         a = d * 124;
         // The start is 7 units in from the 124-unit span, at centre − 55. The top edge then runs
         // 124 − 14 = 110 units.
         pt1.X = tl.X + width / 2 - a / 2 + d * 7;
         pt1.Y = tl.Y + s * 52;
         pt2.X = pt1.X + a - d * 14;
         pt2.Y = pt1.Y;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         pt1.X = pt2.X;
         pt1.Y = pt2.Y;
         // Steps 5 units outward and 40 units down, reaching centre + 60 at y = 92.
         pt2.X = pt1.X + 5 * d;
         pt2.Y = pt1.Y + 40 * s;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         pt1.X = pt2.X;
         pt1.Y = pt2.Y;
         // Moves left by 124 − 4 = 120 units, to centre − 60. The last step then returns to the
         // start at centre − 55, y = 52.
         pt2.X = pt1.X - a + 4 * d;
         pt2.Y = pt1.Y;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         pt1.X = pt2.X;
         pt1.Y = pt2.Y;
         pt2.X = pt1.X + 5 * d;
         pt2.Y = pt1.Y - 40 * s;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         poly.CloseFigure ();
         Rendering.FillGeometryPrimitive ( engine, poly );
         Rendering.DrawGeometryPrimitive ( engine, poly );

      }
      /// <summary>
      /// Draws two stacked strips, each 114 units wide and 3 units tall, at y = 46 to 49 and y = 49
      /// to 52. They join the top section, which ends at y = 46, to the body, which starts at y =
      /// 52.
      /// </summary>
      private void DrawMiddleFlanges ( IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s )
      {
         MeasurementUnit width = BoundingRectangle.Width;
         MeasurementUnit a = d * 114;
         Rectangle2D r;

         r = new Rectangle2D ( tl.X + width / 2 - a / 2, tl.Y + 46 * s, a, s * 3 );
         Rendering.FillGeometryPrimitive ( engine, r );
         Rendering.DrawGeometryPrimitive ( engine, r );

         r = new Rectangle2D ( tl.X + width / 2 - a / 2, tl.Y + 49 * s, a, s * 3 );
         Rendering.FillGeometryPrimitive ( engine, r );
         Rendering.DrawGeometryPrimitive ( engine, r );
      }
      /// <summary>
      /// Draws two vertical bars, 3 units wide and 24 units tall, from y = 22 to y = 46. They sit
      /// at the one-third and two-thirds points of the 99-unit top section.
      /// </summary>
      private void DrawMiddleSprings ( IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s )
      {
         MeasurementUnit width = BoundingRectangle.Width;
         MeasurementUnit a = d * 99;
         MeasurementUnit b = d * 3;
         Rectangle2D r;

         // The left edge of the 99-unit span is at centre − 49.5; adding a / 3 = 33 and
         // subtracting b / 2 centres the bar on centre − 16.5.
         r = new Rectangle2D ( tl.X + width / 2 - a / 2 + a / 3 - b / 2, tl.Y + 22 * s, b, s * 24 );
         Rendering.FillGeometryPrimitive ( engine, r );
         Rendering.DrawGeometryPrimitive ( engine, r );
         // Mirrors the first bar: adding 2a / 3 = 66 centres this bar on centre + 16.5.
         r = new Rectangle2D ( tl.X + width / 2 - a / 2 + a * 2 / 3 - b / 2, tl.Y + 22 * s, b, s * 24 );
         Rendering.FillGeometryPrimitive ( engine, r );
         Rendering.DrawGeometryPrimitive ( engine, r );
      }
      /// <summary>
      /// Draws a 99 by 24 unit block from y = 22 to 46, with an 85-unit-wide, 7-unit-deep notch cut
      /// into the middle of its top edge. A second trapezoid is then drawn over it, widening from
      /// 70 units at y = 22 to 90 units at y = 46.
      /// </summary>
      private void DrawTopSection ( IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s )
      {
         MeasurementUnit width = BoundingRectangle.Width;
         Point2D pt1 = new Point2D(), pt2 = new Point2D();
         Line line = new Line ();
         Polyspline poly = new Polyspline ();

         MeasurementUnit a = d * 99;

         // Starts at the block's top-left corner, centre − 49.5, and runs down the left side
         // first.
         pt1.X = tl.X + width / 2 - a / 2;
         pt1.Y = tl.Y + s * 22;

         pt2.X = pt1.X;
         pt2.Y = pt1.Y + s * 24;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         pt1.X = pt2.X;
         pt1.Y = pt2.Y;
         pt2.X = pt1.X + a;
         pt2.Y = pt1.Y;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         pt1.X = pt2.X;
         pt1.Y = pt2.Y;
         pt2.X = pt1.X;
         pt2.Y = pt1.Y - 24 * s;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         // From the top-right corner the outline steps 7 units left and 7 units down. This begins
         // the notch in the top edge.
         pt1.X = pt2.X;
         pt1.Y = pt2.Y;
         pt2.X = pt1.X - 7 * d;
         pt2.Y = pt1.Y;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         pt1.X = pt2.X;
         pt1.Y = pt2.Y;
         pt2.X = pt1.X;
         pt2.Y = pt1.Y + 7 * s;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         pt1.X = pt2.X;
         pt1.Y = pt2.Y;
         // Runs a − 14 = 85 units left along the notch floor at y = 29, leaving 7-unit shoulders
         // at both ends.
         pt2.X = pt1.X - ( a - 14 * d );
         pt2.Y = pt1.Y;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         pt1.X = pt2.X;
         pt1.Y = pt2.Y;
         pt2.X = pt1.X;
         pt2.Y = pt1.Y - 7 * s;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         pt1.X = pt2.X;
         pt1.Y = pt2.Y;
         pt2.X = pt1.X - 7 * d;
         pt2.Y = pt1.Y;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         poly.CloseFigure ();
         Rendering.FillGeometryPrimitive ( engine, poly );
         Rendering.DrawGeometryPrimitive ( engine, poly );

         // The second figure is built as a new polyspline so it is filled and outlined on its own,
         // over the notched block.
         Polyspline poly1 = new Polyspline ();

         a = d * 70;
         pt1.X = tl.X + width / 2 - a / 2;
         pt1.Y = tl.Y + s * 22;

         pt2.X = pt1.X + a;
         pt2.Y = pt1.Y;
         line = new Line ( pt1, pt2 );
         poly1.AddToTail ( line );

         pt1.X = pt2.X;
         pt1.Y = pt2.Y;
         pt2.X = pt1.X + 10 * d;
         pt2.Y = pt1.Y + 24 * s;
         line = new Line ( pt1, pt2 );
         poly1.AddToTail ( line );

         pt1.X = pt2.X;
         pt1.Y = pt2.Y;
         // Moves left by 70 + 20 = 90 units, because each slanted side moved 10 units outward.
         pt2.X = pt1.X - a - 20 * d;
         pt2.Y = pt1.Y;
         line = new Line ( pt1, pt2 );
         poly1.AddToTail ( line );

         pt1.X = pt2.X;
         pt1.Y = pt2.Y;
         pt2.X = pt1.X + 10 * d;
         pt2.Y = pt1.Y - 24 * s;
         line = new Line ( pt1, pt2 );
         poly1.AddToTail ( line );

         poly1.CloseFigure ();
         Rendering.FillGeometryPrimitive ( engine, poly1 );
         Rendering.DrawGeometryPrimitive ( engine, poly1 );

      }
      /// <summary>
      /// Draws a strip 99 units wide from y = 18 to y = 22. It lies along the top of the top
      /// section and under the foot of the head.
      /// </summary>
      private void DrawTopFlange ( IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s )
      {
         MeasurementUnit width = BoundingRectangle.Width;
         Rectangle2D r;
         MeasurementUnit a;

         a = d * 99;
         r = new Rectangle2D ( tl.X + width / 2 - a / 2, tl.Y + 18 * s, a, s * 4 );
         Rendering.FillGeometryPrimitive ( engine, r );
         Rendering.DrawGeometryPrimitive ( engine, r );
      }

      /// <summary>
      /// Draws a 45 by 5 unit cap at the top of the grid. Below it comes a trapezoid that narrows
      /// from 45 units at y = 5 to 29 units at y = 18, where the top flange begins.
      /// </summary>
      private void DrawHead ( IRenderEngine engine, Point2D tl, MeasurementUnit d, MeasurementUnit s )
      {
         MeasurementUnit width = BoundingRectangle.Width;
         Point2D pt1 = new Point2D(), pt2 = new Point2D();
         Line line = new Line ();
         MeasurementUnit a = d * 45;
         Rectangle2D rect = new Rectangle2D ( tl.X + width / 2 - a / 2, tl.Y, a, s * 5 );
         Rendering.FillGeometryPrimitive ( engine, rect );
         Rendering.DrawGeometryPrimitive ( engine, rect );

         // The trapezoid starts at the cap's bottom-left corner, so its top edge matches the cap's
         // bottom edge.
         Polyspline poly = new Polyspline ();
         pt1.X = tl.X + width / 2 - a / 2;
         pt1.Y = tl.Y + s * 5;

         pt2.X = pt1.X + a;
         pt2.Y = pt1.Y;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         pt1.X = pt2.X;
         pt1.Y = pt2.Y;
         // Steps 8 units inward and 13 down, so the lower edge runs from centre − 14.5 to centre +
         // 14.5.
         pt2.X = pt1.X - 8 * d;
         pt2.Y = pt1.Y + 13 * s;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         pt1.X = pt2.X;
         pt1.Y = pt2.Y;
         // These x positions are computed from the centre rather than from pt1, so the outline
         // closes exactly on the cap's left edge.
         pt2.X = tl.X + width / 2 - a / 2 + 8 * d;
         pt2.Y = pt1.Y;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         pt1.X = pt2.X;
         pt1.Y = pt2.Y;
         pt2.X = tl.X + width / 2 - a / 2;
         pt2.Y = pt1.Y - 13 * s;
         line = new Line ( pt1, pt2 );
         poly.AddToTail ( line );

         poly.CloseFigure ();
         Rendering.FillGeometryPrimitive ( engine, poly );
         Rendering.DrawGeometryPrimitive ( engine, poly );
      }
      /// <summary>
      /// Builds a different symbol from fractions of the bounding rectangle instead of a unit grid.
      /// It draws a filled outer outline with arcs bulging from both sides, two dotted strokes, and
      /// a filled inner quadrilateral.
      /// </summary>
      private void DrawSymbol1 ( IRenderEngine engine )
      {
         Point2D pOutTL = new Point2D ( BoundingRectangle.Left, BoundingRectangle.Top );
         MeasurementUnit width = BoundingRectangle.Width;
         MeasurementUnit height = BoundingRectangle.Height;
         Point2D pt1 = new Point2D(), pt2 = new Point2D(), pt3 = new Point2D(), pt4 = new Point2D(), pt5 = new Point2D(), pt6 = new Point2D(), pt7 = new Point2D(), pt8 = new Point2D(), pt9 = new Point2D(), pt10 = new Point2D(), pt11 = new Point2D(), pt12 = new Point2D(), pt13 = new Point2D(), pt14 = new Point2D(), pt15 = new Point2D(), pt16 = new Point2D(), pt17 = new Point2D(), pt18 = new Point2D(), pt19 = new Point2D(), pt20 = new Point2D();
         pt1.X = pOutTL.X;
         // The left and right edges stop near 0.16 of the height from the top and resume at 0.833.
         // The arcs built below fill the gap between those points.
         pt1.Y = pOutTL.Y + height * 0.16;
         pt2.X = pOutTL.X;
         pt2.Y = pOutTL.Y;
         pt3.X = pOutTL.X + width;
         pt3.Y = pOutTL.Y;
         pt4.X = pOutTL.X + width;
         pt4.Y = pOutTL.Y + height * 0.166;
         pt5.X = pOutTL.X + width;
         pt5.Y = pOutTL.Y + height * 0.833;
         pt6.X = pOutTL.X + width;
         pt6.Y = pOutTL.Y + height;
         pt7.X = pOutTL.X;
         pt7.Y = pOutTL.Y + height;
         pt8.X = pOutTL.X;
         pt8.Y = pOutTL.Y + height * 0.833;
         // pt9, pt10 and pt11 form a stroke that slants from a quarter of the width at the top to
         // 0.35 of the width at 0.778 of the height, then drops straight to the bottom. pt12 to
         // pt14 mirror it about the centre.
         pt9.X = pOutTL.X + width * 0.25;
         pt9.Y = pOutTL.Y;
         pt10.X = pOutTL.X + width * 0.35;
         pt10.Y = pOutTL.Y + height * 0.778;
         pt11.X = pOutTL.X + width * 0.35;
         pt11.Y = pOutTL.Y + height;
         pt12.X = pOutTL.X + width * 0.65;
         pt12.Y = pOutTL.Y + height;
         pt13.X = pOutTL.X + width * 0.65;
         pt13.Y = pOutTL.Y + height * 0.778;
         pt14.X = pOutTL.X + width * 0.75;
         pt14.Y = pOutTL.Y;
         // pt15 to pt18 make a quadrilateral that is 0.34 of the width across at 0.111 of the
         // height and 0.2 across at 0.8.
         pt15.X = pOutTL.X + width * 0.33;
         pt15.Y = pOutTL.Y + height * 0.111;
         pt16.X = pOutTL.X + width * 0.67;
         pt16.Y = pOutTL.Y + height * 0.111;
         pt17.X = pOutTL.X + width * 0.6;
         pt17.Y = pOutTL.Y + height * 0.8;
         pt18.X = pOutTL.X + width * 0.4;
         pt18.Y = pOutTL.Y + height * 0.8;

         // Each arc's bounding rectangle is a quarter of the width wide and is centred on one side
         // edge. Its height of height / 1.5 runs from about 0.165 to 0.832 of the height, matching
         // where the straight side edges stop.
         Arc arc1 = new Arc ( new Rectangle2D ( BoundingRectangle.Left - width * 0.125, BoundingRectangle.Top + height * 0.165, width / 4, height / 1.5 ), 90, -180 );
         Arc arc2 = new Arc ( new Rectangle2D ( BoundingRectangle.Left + width * 0.87, BoundingRectangle.Top + height * 0.165, width / 4, height / 1.5 ), 270, -180 );

         Line line1 = new Line ( pt1, pt2 );
         Line line2 = new Line ( pt2, pt3 );
         Line line3 = new Line ( pt3, pt4 );
         Line line4 = new Line ( pt5, pt6 );
         Line line5 = new Line ( pt6, pt7 );
         Line line6 = new Line ( pt7, pt8 );
         Line line7 = new Line ( pt9, pt10 );
         Line line8 = new Line ( pt10, pt11 );
         Line line9 = new Line ( pt12, pt13 );
         Line line10 = new Line ( pt13, pt14 );
         Line line11 = new Line ( pt15, pt16 );
         Line line12 = new Line ( pt16, pt17 );
         Line line13 = new Line ( pt17, pt18 );
         Line line14 = new Line ( pt18, pt15 );

         // The outline is assembled in order around the shape (left arc, left edge up, top, right
         // edge down, right arc, right edge down, bottom, left edge up) and then closed so it can
         // be filled.
         Polyspline poly1 = new Polyspline ();
         poly1.AddToTail ( arc1 );
         poly1.AddToTail ( line1 );
         poly1.AddToTail ( line2 );
         poly1.AddToTail ( line3 );
         poly1.AddToTail ( arc2 );
         poly1.AddToTail ( line4 );
         poly1.AddToTail ( line5 );
         poly1.AddToTail ( line6 );
         poly1.CloseFigure ();


         // poly2 and poly3 are left open, so they are only stroked and never filled.
         Polyspline poly2 = new Polyspline ();
         poly2.AddToTail ( line7 );
         poly2.AddToTail ( line8 );

         Polyspline poly3 = new Polyspline ();
         poly3.AddToTail ( line9 );
         poly3.AddToTail ( line10 );

         Polyspline poly4 = new Polyspline ();
         poly4.AddToTail ( line11 );
         poly4.AddToTail ( line12 );
         poly4.AddToTail ( line13 );
         poly4.AddToTail ( line14 );
         poly4.CloseFigure ();


         // The outer outline is filled first, so the strokes and the inner quadrilateral drawn
         // next stay visible on top of it.
         Rendering.FillGeometryPrimitive ( engine, poly1 );
         Rendering.DrawGeometryPrimitive ( engine, poly1 );

         // Starts from the element's outline properties, then switches to a thick dotted line for
         // the inner strokes and the quadrilateral.
         using ( Style s = new Style () )
         {
            s.OutlineProperties = Style.OutlineProperties;

            s.OutlineProperties.DashStyle = LineDashStyle.Dot;
            s.OutlineProperties.Weight = new LineWeight ( LineWeightType.Thick );
            engine.Graphics.SetStyle ( s );
            Rendering.DrawGeometryPrimitive ( engine, poly2 );
            Rendering.DrawGeometryPrimitive ( engine, poly3 );

            Rendering.FillGeometryPrimitive ( engine, poly4 );
            Rendering.DrawGeometryPrimitive ( engine, poly4 );
         }

      }
      #endregion

      #region Events
      /// <summary>
      /// Called when the element is added to a diagram.
      /// </summary>
      /// <param name="pfd">Document.</param>
      protected override void OnAddToDiagram(Document pfd)
		{
			// The base handling runs first. Then the connection points are positioned before they
			// are colored.
			base.OnAddToDiagram(pfd);
			
			// position custom connection points
			PositionConnectionPoints();
			// color all connection points
			ColorAllConnectionPoints();
		}
      #endregion

      #region PFD Properties
      /// <summary>
      /// Friendly process unit name.
      /// </summary>
      [Browsable ( false )]      
      public override string FriendlyProcessName
      {
         get
         {
            // The same fixed text is returned for both the short name and the full name.
            return "Cone Crusher";
         }
      }
      /// <summary>
      /// Fully friendly process unit name.
      /// </summary>
      [Browsable ( false )]
      public override string FriendlyFullProcessName
      {
         get
         {
            return "Cone Crusher";
         }
      }
      /// <summary>
      /// Equipment code.
      /// </summary>
      [Browsable ( false )]
      public override string EquipmentCode
      {
         get
         {
            // A constant equipment code; it does not depend on any state of the element.
            return "CRC";
         }
      }
      #endregion

      #region Utilities
      /// <summary>
      /// Positions the connection points.
      /// </summary>
      protected override void PositionConnectionPoints()
      {
         // Nothing is positioned unless an "Inlet" point exists. In that case the "Outlet" point
         // is also left as it was, even if it is present.
         if ( ConnectionPoints.Contains ( "Inlet" ) )
         {
            // In block mode the block layout replaces everything below, including the outlet's
            // product assignment.
            if ( DrawAsBlock )
            {
               PositionConnectionPointsDrawAsABlock ();
               return;
            }

            // One offset object is reused for both points. It is filled in again before each
            // assignment.
            Point2D offset = new Point2D();
            if ( ConnectionPoints.Contains ( "Inlet" ) )
            {
               // Both factors are 0.0, so the inlet gets a zero offset from its bounding-rectangle
               // reference point.
               offset.X = - ( BoundingRectangle.Right - BoundingRectangle.Left ) * 0.0;
               offset.Y = ( BoundingRectangle.Top - BoundingRectangle.Top ) * 0.0;
               ConnectionPoints [ "Inlet" ].PositionType = ElementPointPositionType.OffsetFromBoundingRectangle;
               ConnectionPoints [ "Inlet" ].Offset = (Point2DExtended)(offset);
            }
            if ( ConnectionPoints.Contains ( "Outlet" ) )
            {
               offset.X = - ( BoundingRectangle.Right - BoundingRectangle.Left ) * 0.0;
               offset.Y = ( BoundingRectangle.Top - BoundingRectangle.Bottom ) * 0.00;
               // With a zero offset, the outlet sits exactly at the bottom centre of the bounding
               // rectangle.
               ConnectionPoints [ "Outlet" ].PositionType = ElementPointPositionType.OffsetFromBottomCenter;
               ConnectionPoints [ "Outlet" ].Offset = (Point2DExtended)(offset);
               // Tags the outlet with a fixed product name. This is done only on the non-block
               // path.
               ConnectionPoints [ "Outlet" ].Product = "Cone Crusher Product";
            }
         }
      }
      #endregion

      #region XML Interface
      /// <summary>
      /// Processes the element's node in the XML document.
      /// </summary>
      /// <param name="node">XML node.</param>
      /// <param name="doc">XML document.</param>
      public override void XmlProcessUnit ( System.Xml.XmlNode node, System.Xml.XmlDocument doc )
      {
         // No element-specific XML is processed here; the node is handled entirely by the base
         // class.
         base.XmlProcessUnit(node, doc);
      }
      #endregion
   }
}
