using System;
using System.ComponentModel;
using System.Xml;

using System.Drawing;      
using System.Drawing.Drawing2D;

using IxdaLio.Serialization;
using IxdaLio.DrariRix;

using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;

using IxdaLio.DrariRix.Library;

using DorvoTec;

namespace ValleDex
{
	/// <summary>
	/// These values register the element type under this name, group and mode so the library can
	/// offer it.
	/// </summary>
	[ CustomElementTypeAttribute("HydrocycloneCluster", "Syterix", "Steady State")]  // this attribute lets it appear directly as a property choice
	// when 'PROCESS UNITS' is the selection in the library tree
	[TypeConverter(typeof(DorvoTec.CycadElementTypeConverter))]

	public class HydrocycloneCluster : HydrocycloneBase
	{
		#region Constructors and Inner Classes

		/// <summary>
		/// The default of 2.4 m by 2.0 m gives the 120 by 100 grid square units of 20 mm each.
		/// </summary>
		public  HydrocycloneCluster()
			: base()
		{
			// Default Size
			Size = new Size2D(new MeasurementUnit(2.4, MeasurementUnitType.Meter), new MeasurementUnit(2.0, MeasurementUnitType.Meter));
		}

		/// <summary>
		/// This constructor is used when the element is restored from an archive. It keeps the
		/// stored size instead of setting the default.
		/// </summary>
		[Description("Constructor.")]
		protected HydrocycloneCluster(StructuredDeserializationArchive archive)
			: base(archive)
		{ }

		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo(archive);

			// This version must match the one read in DeserializeObjectInfo. It is written after
			// the base part, and the read must follow the same order.
			archive.WriteVersion(2, 0, 0, 8);
		}

		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo(archive);

			// This is read after the base part, in the same order that SerializeObjectInfo wrote
			// it.
			archive.ReadVersion(2, 0, 0, 8);
		}

		#endregion

		#region Cloning

		/// <summary>
		/// This class has no fields of its own to copy, so cloning is left entirely to the base
		/// class.
		/// </summary>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);
		}

		#endregion

		#region Drawing

        #region RenderEngine-based Drawing methods
        protected override void DrawShape(IRenderEngine engine)
		{
			if (DrawingSelection == eDrawingSelection.Standard)
			{
				DrawSymbol(engine);
			}

			// The base drawing runs after the symbol, so anything it draws appears on top. It also
			// runs for selections other than Standard, in which case the symbol is not drawn at
			// all.
			base.DrawShape(engine);
		}
        #endregion

		#region different drawing modes

		/// <summary>
		/// Parts are painted in call order, and each later part covers the earlier ones. The side
		/// cones go first so they sit behind the distributor, the chamber and the front cone. All
		/// offsets are measured from the top left, top centre or top right corner of the bounding
		/// rectangle.
		/// </summary>
		protected void DrawSymbol(IRenderEngine engine)
		{
			// points for the structure of the cyclone
			Point2D TL = new Point2D();    // top left
			TL.Y = BoundingRectangle.Top;
			TL.X = BoundingRectangle.Left;

			Point2D TR = new Point2D();    // top righ
			TR.Y = BoundingRectangle.Top;
			TR.X = BoundingRectangle.Right;

			Point2D TC = new Point2D();   // top center
			TC.Y = BoundingRectangle.Top;
			TC.X = BoundingRectangle.Center.X;

			// UNITS - we expect the bounding rectangle for the unit to always be 240 wide by 200 high (mm)
			// It should not be stretched or it will distort the shape!
			MeasurementUnit Hunit = new MeasurementUnit();
			Hunit = BoundingRectangle.Right - BoundingRectangle.Left;  // expect 240 mm long
			MeasurementUnit Vunit = new MeasurementUnit();
			Vunit = BoundingRectangle.Bottom - BoundingRectangle.Top;

            // Each millimeter was doubled to accomodate new system to draw using Size2D vs viewport values
            MeasurementUnit d = new MeasurementUnit();    // increment in x direction
			// The box is split into a grid 120 units wide and 100 units high, and every shape
			// below is placed in these units. With the default 2.4 m by 2.0 m size, d = 2400 / 120
			// = 20 mm and s = 2000 / 100 = 20 mm, so one unit is square. If the box is resized
			// unevenly, d and s differ and the symbol stretches.
			d = Hunit / 120.0 ;
			MeasurementUnit s = new MeasurementUnit();    // increment in the y direction
			s = Vunit / 100.0;

			// LEFT CONE
			//define a new style
			using (Style NStyle = new Style())
			{
				// make a copy of our style to modify
				Style.CopyValue(NStyle);

				// change the style to be used
				NStyle.FillProperties.Type = FillType.Solid;
				NStyle.FillProperties.Color = Color.LightGray;
				// A copy of the element style is modified so that Style itself keeps its own fill.
				// The original is set back before the using block disposes the copy, so later
				// drawing and the next part start from the element's style.
				engine.Graphics.SetStyle(NStyle);

				// call the routine to draw the left side cone
				DrawLeftCone(engine, TL, d, s);

				// RIGHT CONE FACING UP
				DrawRightCone(engine, TL, d, s);

				// change the style back
				engine.Graphics.SetStyle(Style);
			}


			// TOP COLLECTOR
			using (Style NStyle = new Style())
			{
				Style.CopyValue(NStyle);

				// change the style to be used
				NStyle.FillProperties.Type = FillType.Solid;
				NStyle.FillProperties.Color = Color.DarkGray;
				engine.Graphics.SetStyle(NStyle);

				// call the routine to draw the top collector
				DrawTopDistributor(engine, TC, d, s);

				// change the style back
				engine.Graphics.SetStyle(Style);
			}


			// collection chamber
			using (Style NStyle = new Style())
			{
				Style.CopyValue(NStyle);

				NStyle.FillProperties.Type = FillType.Solid;
				NStyle.FillProperties.Color = Color.Gray;
				engine.Graphics.SetStyle(NStyle);

				// call the routine to draw the collection chamber (middle rectangle)
				DrawOverflowCollection(engine, TC, d, s);

				// call the routine to draw the overflow flange
				DrawOverflowFlange(engine, TR, d, s);

				// change the style back
				engine.Graphics.SetStyle(Style);
			}


			// Main Cone
			using (Style NStyle = new Style())
			{
				Style.CopyValue(NStyle);

				// change the style to be used
				NStyle.FillProperties.Type = FillType.Solid;
				NStyle.FillProperties.Color = Color.LightGray;
				engine.Graphics.SetStyle(NStyle);

				// call the routine to draw the Cone
				DrawFrontCone(engine, TC, d, s);

				// change the style back
				engine.Graphics.SetStyle(Style);
			}

			
			// inlet flange
			using (Style NStyle = new Style())
			{
				Style.CopyValue(NStyle);

				// change the style to be used
				NStyle.FillProperties.Type = FillType.Solid;
				NStyle.FillProperties.Color = Color.DarkGray;
				engine.Graphics.SetStyle(NStyle);

				// call the routine to draw the inlet flange at the top
				DrawInletFlange(engine, TC, d, s);

				// change the style back
				engine.Graphics.SetStyle(Style);
			}

			
			// underflow
			using (Style NStyle = new Style())
			{
				Style.CopyValue(NStyle);

				// change the style to be used
				NStyle.FillProperties.Type = FillType.Solid;
				NStyle.FillProperties.Color = Color.LightGray;
				engine.Graphics.SetStyle(NStyle);

				// call the routine to draw the underflow flange 
				DrawUnderflowFlange(engine, TL, d, s);
				// call the routine to draw the collection chamber at the bottom
				DrawBottomCollection(engine, TL, d, s);

				// change the style back
				engine.Graphics.SetStyle(Style);
			}
		}
		#endregion


		#region draw all the lines

		private void DrawOverflowFlange(IRenderEngine engine, Point2D TR, MeasurementUnit d, MeasurementUnit s)
		{
			Point2D P1 = new Point2D();
			Point2D P2 = new Point2D();
			Line line;
			Polyspline OF = new Polyspline();

			// TX = (O - 3)d, TY = (49 +1 + 3 - 3)s, BX = (O - 46)d, BY = (49 +1 + 3 - 3)s
			P1.X = TR.X - 3 * d;
			P1.Y = TR.Y + 64 * s;
			P2.X = TR.X - 46 * d;
			P2.Y = P1.Y;
			line = new Line(P1, P2);
			OF.AddToTail(line);

			// rectangle 2
			// TX = (O - 3)d, TY = (49 +1 + 3 - (21 -1))s, BX = 3d, BY = 16s
			Rectangle2D r2 = new Rectangle2D(TR.X - 3 * d, TR.Y + 50 * s, 3 * d, 16 * s);
			Rendering.FillGeometryPrimitive(engine, r2);
			Rendering.DrawGeometryPrimitive(engine, r2);
			
			// arc
			// For the front drawn vortex 
			// TX = (O - 60)d, TY = (49 + 1)s, BX = 5d, BY = 14d, SA = 85, Sw = 175
			Arc cycloneOFA = new Arc(new Rectangle2D(TR.X - 60 * d + 18.5 * d, TR.Y + 50.5 * s, 5 * d, d * 14), 85, 175);

			// rotate arc 30 degrees about center of arc
			Point2D rotationCenter = new Point2D(TR.X - 60 * d + 18.5 * d, TR.Y + 50.5 * s);

			TransformOperationQueue myQueue = new TransformOperationQueue();
			myQueue.Enqueue(new TransformRotate(new Angle(30, AngleUnitType.Degree), rotationCenter));

			// The arc's box starts at rotationCenter, so the 30 degree turn is about the top left
			// corner of that box, not about the arc's middle. The rotated arc is added to the same
			// outline as the straight lines.
			OF.AddToTail((IGeometry1DPrimitive)cycloneOFA.Transform(myQueue));

			// OVERFLOW TUBE
			// TX = (O - 41)d, TY = (49 +1+2)s, BX = (O - 3)d, BY = (49 +1+3-1)s
			P1.X = TR.X - 41 * d;
			P1.Y = TR.Y + 52 * s;
			P2.X = TR.X - 3 * d;
			P2.Y = P1.Y;
			line = new Line(P1, P2);
			OF.AddToTail(line);
			
			
			// Both ends of this segment are the same point, so it adds no length to the outline.
			P1.X = TR.X - 3 * d;
			P1.Y = TR.Y + 52 * s;
			P2.X = TR.X - 3 * d;
			P2.Y = TR.Y + 52 * s;
			line = new Line(P1, P2);
			OF.AddToTail(line);

			// CloseFigure joins the last segment back to the first one, so the shape can be filled
			// as a single region.
			OF.CloseFigure();// get the poly spline to close up
         
			Rendering.FillGeometryPrimitive(engine, OF);
			Rendering.DrawGeometryPrimitive(engine, OF);
		}

		private void DrawUnderflowFlange(IRenderEngine engine, Point2D TL, MeasurementUnit d, MeasurementUnit s)
		{
			// underflow outer rectangle
			// TX = (O + 27)d, TY = (49+1+33 + 2)s, BX = 10s, BY = 12d
			Rectangle2D r1 = new Rectangle2D(TL.X + 27 * d, TL.Y + 84 * s, 10 * s, 12 * d);

			// underflow inner rectangle
			//TX = (O + 25)d, TY = (49 +1+33+10 + 2)s, BX = 14s, BY = 3d
			Rectangle2D r2 = new Rectangle2D(TL.X + 25 * d, TL.Y + 96 * s, 14 * s, 3 * d);

         
			Rendering.FillGeometryPrimitive(engine, r1);
			Rendering.DrawGeometryPrimitive(engine, r1);
          
			Rendering.FillGeometryPrimitive(engine, r2);
			Rendering.DrawGeometryPrimitive(engine, r2);
		}
		private void DrawInletFlange(IRenderEngine engine, Point2D TC, MeasurementUnit d, MeasurementUnit s)
		{
			// inlet flange outer rectangle
			// TX = (O-5)d, TY = (49+1+33 + 2)s, BX = 10s, BY = 12d
			Rectangle2D r1 = new Rectangle2D(TC.X - 5 * d, TC.Y + 84 * s, 10 * s, 12 * d);

			// inlet flange inner rectangle
			//TX = (O - 7)d, TY = (49 +1+33+10 + 2)s, BX = 14s, BY = 3d
			Rectangle2D r2 = new Rectangle2D(TC.X - 7 * d, TC.Y + 96 * s, 14 * s, 3 * d);

			Rendering.FillGeometryPrimitive(engine, r1);
			Rendering.DrawGeometryPrimitive(engine, r1);

			Rendering.FillGeometryPrimitive(engine, r2);
			Rendering.DrawGeometryPrimitive(engine, r2);
		}

		/// <summary>
		/// This draws a six-sided outline 28d wide. It widens from 8d at the top to 28d at 6s, has
		/// straight sides down to 16s, and narrows to a point on the centre line at 34s.
		/// </summary>
		private void DrawTopDistributor(IRenderEngine engine, Point2D TC, MeasurementUnit d, MeasurementUnit s)
		{
			Point2D P1 = new Point2D();
			Point2D P2 = new Point2D();
			Line line;
			Polyspline Td = new Polyspline();
			
			P1.X = TC.X - d * 4;
			P1.Y = TC.Y;
			P2.X = TC.X + d * 4;
			P2.Y = TC.Y;
			line = new Line(P1, P2);
			Td.AddToTail(line);	// top flat part

			P1.X = P2.X;
			P1.Y = P2.Y;
			P2.X = TC.X + d * 14;
			P2.Y = P1.Y + s * 6;
			line = new Line(P1, P2);
			Td.AddToTail(line);	// lower right part
			
			P1.X = P2.X;
			P1.Y = P2.Y;
			P2.X = P1.X;
			P2.Y = P1.Y + s * 10;
			line = new Line(P1, P2);
			Td.AddToTail(line);	// right side
			
			P1.X = P2.X;
			P1.Y = P2.Y;
			P2.X = TC.X ;
			P2.Y = P1.Y + s * 18;
			line = new Line(P1, P2);
			Td.AddToTail(line);	// lower right part
			
			P1.X = P2.X;
			P1.Y = P2.Y;
			P2.X = TC.X - d * 14;
			P2.Y = P1.Y - s * 18;
			line = new Line(P1, P2);
			Td.AddToTail(line);	// lower left part

			P1.X = P2.X;
			P1.Y = P2.Y;
			P2.X = P1.X;
			P2.Y = P1.Y - s * 10;
			line = new Line(P1, P2);
			Td.AddToTail(line);	// left side
			
			P1.X = P2.X;
			P1.Y = P2.Y;
			P2.X = TC.X - 4 * d;
			P2.Y = P1.Y - s * 6;
			line = new Line(P1, P2);
			Td.AddToTail(line);	// left lower part
			Td.CloseFigure();// get the poly spline to close up

         
			Rendering.FillGeometryPrimitive(engine, Td);
			Rendering.DrawGeometryPrimitive(engine, Td);

			// draw the diamond pattern
			P1.X = TC.X - d * 14;
			P1.Y = TC.Y + s * 6;
			P2.X = TC.X + d * 14;
			P2.Y = TC.Y + s * 6;
			Line dLine = new Line(P1, P2);
			Rendering.DrawGeometryPrimitive(engine, dLine);

			P1.X = TC.X - d * 14;
			P1.Y = TC.Y + s * 16;
			P2.X = TC.X + d * 14;
			P2.Y = TC.Y + s * 16;
			Line eLine = new Line(P1, P2);
			Rendering.DrawGeometryPrimitive(engine, eLine);



		}

		/// <summary>
		/// This draws a triangle 54d wide at 36s, with its point on the centre line 60s lower, at
		/// 96s.
		/// </summary>
		private void DrawOverflowCollection(IRenderEngine engine, Point2D TC, MeasurementUnit d, MeasurementUnit s)
		{
			Point2D P1 = new Point2D();
			Point2D P2 = new Point2D();
			Line line;
			Polyspline middleRect = new Polyspline();
			
			// top line
			// TX = (O-27)d, TY = (49+1+33-13)s, BX = (O+27)d, BY = (49+1+33-13)s
			P1.X = TC.X - d * 27;
			P1.Y = TC.Y + 36 * s;
			P2.X = TC.X + d * 27;
			P2.Y = P1.Y;
			line = new Line(P1, P2);
			middleRect.AddToTail(line);
			
			// middle line
			// TX = (O+27)d, TY = (49+1+33-13)s, BX = O, BY = (49+1+33-13 + 60)s
			P1.X = P2.X;
			P1.Y = P2.Y;
			P2.X = TC.X;
			P2.Y = P1.Y + s * 60;
			line = new Line(P1,P2);
			middleRect.AddToTail(line);

			// lower line
			// TX = O, TY = (49 + 1 + 33 - 13 + 60)s, BX = (O - 27)d, BY = (49 + 1 + 33 - 13 + 60 - 60)s
			P1.X = P2.X;
			P1.Y = P2.Y;
			P2.X = TC.X - d * 27;
			P2.Y = P1.Y - s * 60;
			line = new Line(P1,P2);
			middleRect.AddToTail(line);

			middleRect.CloseFigure();// get the poly spline to close up

			
			Rendering.FillGeometryPrimitive(engine, middleRect);
			Rendering.DrawGeometryPrimitive(engine, middleRect);
		}

		private void DrawBottomCollection(IRenderEngine engine, Point2D TL, MeasurementUnit d, MeasurementUnit s)
		{
			// TX = (O + 16)d, TY = (34 + 0 - 7 + 27 + 1)s, BX = 88d, BY = 16s
			Rectangle2D r = new Rectangle2D(TL.X + 16 * d, TL.Y + 72 * s, d * 88, s * 16);
			Rendering.FillGeometryPrimitive(engine, r);
			Rendering.DrawGeometryPrimitive(engine, r);
		}

		private void DrawFrontCone(IRenderEngine engine, Point2D TC, MeasurementUnit d, MeasurementUnit s)
		{
			Point2D P1 = new Point2D();
			Point2D P2 = new Point2D();
			Line line;
			
			// top rectangle (outer)
			// TX = (O - 6)d, TY = (34 + 35 + 21)s, BX = 12d, BY = 18s
			Rectangle2D r1 = new Rectangle2D(TC.X - 6 * d, TC.Y + 24 * s, 12 * d, 18 * s);
			Rendering.FillGeometryPrimitive(engine, r1);
			Rendering.DrawGeometryPrimitive(engine, r1);
			
			// top rectangle (inner)
			// TX = (O - 2.5)d, TY = (34 + 35 + 21 - 4)s, BX = 5d, BY = 4s
			Rectangle2D r2 = new Rectangle2D(TC.X - 2.5 * d, TC.Y + 20 * s, 5 * d, 4 * s);
			Rendering.FillGeometryPrimitive(engine, r2);
			Rendering.DrawGeometryPrimitive(engine, r2);
         

			//big polyspline
			Polyspline bpoly = new Polyspline();

			//normal left line from inner bottom to body of the two circles
			P1.X = TC.X - 2.5 * d;
			P1.Y = TC.Y + s * 24;
			P2.X = TC.X - 2.5 * d;
			P2.Y = TC.Y + s * 15;
			line = new Line(P1, P2);        //added this line to the poly line

			bpoly.AddToTail(line);
			//SEMICIRCLE small circle
			Arc cir = new Arc(new Rectangle2D(TC.X - 2.5 * d, TC.Y + 10 * s, 5 * d, 5 * s), 180, 180);
			bpoly.AddToTail(cir);

			//normal right line from inner bottom to body o the two circles
			P1.X = TC.X + 2.5 * d;
			P1.Y = TC.Y + s * 15;
			P2.X = TC.X + 2.5 * d;
			P2.Y = TC.Y + s * 24;
			line = new Line(P1,P2);
			bpoly.AddToTail(line);

			//horizontal line closing the rectangle
			P1.X = P2.X;
			P1.Y = P2.Y;
			P2.X = TC.X - 2.5 * d;
			P2.Y = TC.Y + s * 24;
			line = new Line(P1,P2);
			bpoly.AddToTail(line);

			bpoly.CloseFigure();

			Rendering.FillGeometryPrimitive(engine, bpoly); 
			Rendering.DrawGeometryPrimitive(engine, bpoly);

			// break the cone by drawing the outer line  starting point the outer corner of the 2 circles
			// TX = (O - 6)d, TY =  (34 + 35 + 21+ (2-1))s, BX = 12d, BY = (34 + 35 +21+(42 - (2-1) )) 

			Polyspline broke_cone = new Polyspline();
			P1.X = TC.X - 6 * d;
			P1.Y = TC.Y + 42 * s;
			P2.X = P1.X + 12 *d;
			P2.Y = P1.Y;
			line = new Line(P1,P2);
			broke_cone.AddToTail(line);

			// bottom line
			// TX = (O - 6)d, TY = (34 +35 + 21 + (42 - (2-1))d), BX = O, BY = (34 + 35 + 21+(42 - (2-1)))s
			P1.X = P2.X;
			P1.Y = P2.Y;
			P2.X = TC.X;
			P2.Y = P1.Y + 40 * s;
			line = new Line(P1,P2);
			broke_cone.AddToTail(line);

			// left line
			// TX = (O - 6)d, TY = (34 +35 + 21 + ((42 + 40) - (2-1))d, BX = (O - 6)d, BY = (34 +35 + 21+( (42-40) - (2-1)))s
			P1.X = P2.X ;
			P1.Y = P2.Y ;
			P2.X = TC.X - 6 * d;
			P2.Y = P1.Y - 40 *s;
			line = new Line(P1,P2);
			broke_cone.AddToTail(line);

			Rendering.FillGeometryPrimitive(engine, broke_cone);
			Rendering.DrawGeometryPrimitive(engine, broke_cone);
		}

		

		private void DrawRightCone(IRenderEngine engine, Point2D TL, MeasurementUnit d, MeasurementUnit s)
		{
			// have to first mirror the diagram about the horizontal, then rotate it
			// the rotation point is the top left corner
			TransformOperationQueue myQueue = new TransformOperationQueue();
			// The queue applies its steps in order: flip about the top left corner, then rotate 20
			// degrees about the same corner, then shift. Reordering them moves the mirrored cone
			// somewhere else, because a flip and a rotation about the same point do not give the
			// same result in either order.
			myQueue.Enqueue(new TransformFlip(FlipType.FlipX, TL));
			myQueue.Enqueue(new TransformRotate(new Angle(20, AngleUnitType.Degree), TL));
			// The shift is built from d and s, so it grows and shrinks with the box. It brings the
			// mirrored and rotated cone back across to the right side of the symbol.
			myQueue.Enqueue(new TransformTranslate(new Point2D(d.Millimeter/10.0 * 120, s.Millimeter/10.0 * 9, MeasurementUnitType.Meter)));

			Point2D P1 = new Point2D();
			Point2D P2 = new Point2D();
			Line line;
			
			// top center of the cone
			Point2D TC = new Point2D();
			// The cone's own centre line is 6d in from the left edge, so its 12d wide top
			// rectangle (from -6d to +6d) starts exactly at TL.X before the transform is applied.
			TC.X = TL.X + 6 * d;
			TC.Y = TL.Y;
			
			// top rectangle (outer)
			// TX = (O - 6)d, TY = (34 + 35 + 21)s, BX = 12d, BY = 18s
			Rectangle2D r1 = new Rectangle2D(TC.X - 6 * d, TC.Y + 24 * s, 12 * d, 18 * s);
			Rendering.FillGeometryPrimitive(engine, r1.Transform(myQueue));
			Rendering.DrawGeometryPrimitive(engine, r1.Transform(myQueue));
			// top rectangle (inner)
			// TX = (O - 2.5)d, TY = (34 + 35 + 21 - 4)s, BX = 5d, BY = 4s
			Rectangle2D r2 = new Rectangle2D(TC.X - 2.5 * d, TC.Y + 20 * s, 5 * d, 4 * s);
			Rendering.FillGeometryPrimitive(engine, r2.Transform(myQueue));
			Rendering.DrawGeometryPrimitive(engine, r2.Transform(myQueue));

			Polyspline cone = new Polyspline();

			// break the cone by drawing the outer line  starting point the outer corner of the 2 circles
			// TX = (O - 6)d, TY =  (34 + 35 + 21+ (2-1))s, BX = 12d, BY = (34 + 35 +21+(42 - (2-1) )) 
			P1.X = TC.X - 6 * d;
			P1.Y = TC.Y + 42 * s;
			P2.X = P1.X + 12 * d;
			P2.Y = P1.Y;
			line = new Line (P1, P2);
			cone.AddToTail (line);

			// bottom line
			// TX = (O - 6)d, TY = (34 +35 + 21 + (42 - (2-1))d), BX = O, BY = (34 + 35 + 21+(42 - (2-1)))s
			P1.X = P2.X;
			P1.Y = P2.Y;
			P2.X = TC.X;
			P2.Y = P1.Y + 40 * s;
			line = new Line (P1, P2);
			cone.AddToTail (line);

			// left line
			// TX = (O - 6)d, TY = (34 +35 + 21 + ((42 + 40) - (2-1))d, BX = (O - 6)d, BY = (34 +35 + 21+( (42-40) - (2-1)))s
			P1.X = P2.X ;
			P1.Y = P2.Y ;
			P2.X = TC.X - 6 * d;
			P2.Y = P1.Y - 40 *s;
			line = new Line (P1, P2);
			cone.AddToTail (line);

			Rendering.FillGeometryPrimitive(engine, cone.Transform(myQueue));
			Rendering.DrawGeometryPrimitive(engine, cone.Transform(myQueue));

			//big polyspline
			Polyspline rsp = new Polyspline();

            //SEMICIRCLE small circle
            // TX = (O-2.5)d, TY = (2+35+21+1)s, BX = 20d, BY = 20d, SA = 180, Sw = 90
            // TX = (O-2.5+10)d, TY = (2+35+21+1)s, BX =5d, BY = 0 
            // ARC ; TX = (2.5 + 10 + 5/2)d, TY = (2 + 35 + 21+1 + 10/2)s, BX = 10d, BY = 10d,   SA = 270, Sw = -90
            // TX = (O - 2.5 + 10 + 5/2)d, TY =  (2 + 35 + 21 + 1 + 10 + 10/2)s, BX = 5d, BY = 0
            // ARC; TX = (O - 2.5 + 10 + 5 + 10/2)d, TY = (2+35+21+1+10 +5+10/2)s, BX = 10d, BY = 10d, SA = 0, Sw = -90
            // TX = (O - 2.5 + 10 + 5 + 5/2)d, TY = (2 + 35 + 21 + 1 + 10)s, BX = 0, BY = 5d;
            // BOTTOM RECT 
            // TX = (O - 2.5 + 10 + 5/2)d, TY = (2+35+21 + 1 + 10)s, BX = 10d, BY = 5d

            Arc cir = new Arc(new Rectangle2D(TC.X - 2.5 * d, TC.Y + 10 * s, 20 * d, 20 * d), 180, 90);
            rsp.AddToTail(cir);

            P1.X = TC.X - 2.5 * d + 10 * d;
            P1.Y = TC.Y + 10 * s;
            P2.X = P1.X;
            P2.Y = P1.Y + 5 * d;
            line = new Line(P1, P2);
            rsp.AddToTail(line);

            Arc cir2 = new Arc(new Rectangle2D(TC.X - 2.5 * d + 5 * d, TC.Y + 10 * s + 5 * d, 10 * d, 10 * d), 270, -90);
            rsp.AddToTail(cir2);

		

			//straight line 
			P1.X = TC.X - 2.5 * d + 5 * d;
			P1.Y = TC.Y + 10 * s + 10 * d;
			P2.X = P1.X - 5 * d;
			P2.Y = P1.Y;
			line = new Line(P1,P2);
			rsp.AddToTail(line);

			rsp.CloseFigure ();

			Rendering.FillGeometryPrimitive(engine, rsp.Transform(myQueue));
			Rendering.DrawGeometryPrimitive(engine, rsp.Transform(myQueue));

			// bottom rectangle (the little bottom rect)
			// TX = (O - 2.5 + 10)d, TY = (2 + 35 + 21 + 1 + 10)s, BX = 10d, BY = 5d
			Rectangle2D r3 = new Rectangle2D(TC.X - 2.5 * d + d * 10, TC.Y + 10 * s, 10 * d, 5 * d);
			Rendering.FillGeometryPrimitive(engine, r3.Transform(myQueue));
			Rendering.DrawGeometryPrimitive(engine, r3.Transform(myQueue));

			//another polyspine
			Polyspline dysplan = new Polyspline();

            //SEMICIRCLE big circle  
            //  TX =( O - 2.5 + 10)d, TY = (2 + 35 + 21 + 1)s, BX = 20d, BY = 20d, SA = 270, Sw = 90  
            //  TX = (O - 2.5 + 10 + 10/2)d, TY = (2 + 35 + 21 + 1)s, BX = 10d, BY = 0
            //  ARC ;  TX = (O - 2.5+10 + 10/2)d, TY = (2 + 35 + 21 + 1 + 10/2)s, BX = 10d, BY = 10d, SA = 0, Sw = -90
            // TX = (O - 2.5 + 10 + 10 + 5/2)d, TY =  (2 + 35 + 21 + 1 + 10 + 5/2)d, BX = 5d, BY = 0
            // ARC ;TX = (O -2.5+10+10+5+5/2)d, TY = (2 + 35 + 21 + 1 + 10)s, BX = 5d, BY = 5d, SA = 90, Sw = -90
            // TX = (O -2.5 +15 + 20 + 5/2)d, TY = (2+35+21+1+10)d, BX = 10d, BY = 10d
            // TX = (O -2.5+10+10+5/2)d, TY = (2+35+21+1+10)s, BX = 10d, BY = 0

            //semicircle big circle draw
            //TX = (O-2.5+10)d, Ty = (2+35+21+1)s, BX =0, BY = 20d, SA = 270, Sw = 90
            Arc circle = new Arc(new Rectangle2D(TC.X - 2.5 * d + d * 10, TC.Y + 10 * s, 20 * d, 20 * d), 270, 90);
            dysplan.AddToTail(circle);

            P1.X = TC.X - 2.5 * d + 30 * d;
            P1.Y = TC.Y + 10 * s + 10 * d;
            P2.X = P1.X - 5 * d;
            P2.Y = P1.Y;
            line = new Line(P1,P2);
            dysplan.AddToTail(line);

            // from the semicircle to the bottom line
            // TX ( see line above) = (O 2.5+10+10+10 + 5/2)d, TY = (2+35+29+1+10+5/2)s, BX = 0, BY = - 5d
            Arc circle2 = new Arc(new Rectangle2D(TC.X - 2.5 * d + 15 * d, TC.Y + 10 * s + 5 * d, 10 * d, 10 * d), 0, -90);
            dysplan.AddToTail(circle2);

            P1.X = TC.X - 2.5 * d + 20 * d;
            P1.Y = TC.Y + 10 * s + 5 * d;
            P2.X = P1.X;
            P2.Y = P1.Y - 5 * d;
            line = new Line(P1, P2);
            dysplan.AddToTail(line);

			dysplan.CloseFigure ();

			Rendering.FillGeometryPrimitive(engine, dysplan.Transform(myQueue));
			Rendering.DrawGeometryPrimitive(engine, dysplan.Transform(myQueue));

			P1.X = TC.X - 2.5 * d + 30 * d;
			P1.Y = TC.Y + 10 * s + 10 * d;
			Rectangle2D r4 = new Rectangle2D(TC.X - 2.5 * d + d * 25, TC.Y + 10 * s + 10 * d, 5 * d, 30* d);
			Rendering.FillGeometryPrimitive(engine, r4.Transform(myQueue));
			Rendering.DrawGeometryPrimitive(engine, r4.Transform(myQueue));

			// TX = (O + 3)d TY = (2 + 33 + 28)d, BX = [O + 3 - (O + 37))]d, BY = [2 + 33 + 28 - (2 + 33 + 28)]d
			Rectangle2D r5 = new Rectangle2D(TC.X + 3 * d, TC.Y + 28 * s, 42 * d, 5 * d);
			Rendering.FillGeometryPrimitive(engine, r5.Transform(myQueue));

			// TX = (O + 3)d, TY = 2 + 33 + 28, BX = (O + 3 + 42)d, BY = ((2+33+28) - (2+33+28 ))d
			P1.X = TC.X + 3 * d;
			P1.Y = TC.Y + 28 * s;
			P2.X = P1.X + 42 * d;
			P2.Y = P1.Y;
			line = new Line(P1, P2);
			Rendering.DrawGeometryPrimitive(engine, line.Transform(myQueue));
		
		
			// TX = (O + 3)d, TY = (2 + 33 + 28 + 5)s, BX = ( O + 3 + 42)d, BY = (2 + 33+ 28 + 5-(2 + 33 + 28 + 5) )
			P1.X = TC.X + 3 * d;
			P1.Y = TC.Y + 28 * s + 5 * d;
			P2.X = P1.X + 42 * d;
			P2.Y = P1.Y;
			line = new Line(P1, P2);
			Rendering.DrawGeometryPrimitive(engine, line.Transform(myQueue));
		}

		private void DrawLeftCone(IRenderEngine engine, Point2D TL, MeasurementUnit d, MeasurementUnit s)
		{
			// have to rotate around the top left corner by -20 degrees,
			// then move down by 9
			// the rotation point is the top left corner
			TransformOperationQueue myQueue = new TransformOperationQueue();
			// The cone is rotated -20 degrees about the top left corner first, and only then moved
			// down by 9 vertical units. This is the opposite tilt to the right cone, so the two
			// frame the middle cone.
			myQueue.Enqueue(new TransformRotate(new Angle(-20, AngleUnitType.Degree), TL));
			myQueue.Enqueue(new TransformTranslate(new Point2D(0, s.Millimeter/10.0 * 9, MeasurementUnitType.Meter)));


			Point2D P1 = new Point2D();
			Point2D P2 = new Point2D();
			Line line;
			
			// top center of the cone
			Point2D TC = new Point2D();
			TC.X = TL.X + 6 * d;
			TC.Y = TL.Y;
			
			// top rectangle (outer)
			// TX = (O - 6)d, TY = (34 + 35 + 21)s, BX = 12d, BY = 18s
			Rectangle2D r1 = new Rectangle2D(TC.X - 6 * d, TC.Y + 24 * s, 12 * d, 18 * s);
			Rendering.FillGeometryPrimitive(engine, r1.Transform(myQueue));
			Rendering.DrawGeometryPrimitive(engine, r1.Transform(myQueue));
			// top rectangle (inner)
			// TX = (O - 2.5)d, TY = (34 + 35 + 21 - 4)s, BX = 5d, BY = 4s
			Rectangle2D r2 = new Rectangle2D(TC.X - 2.5 * d, TC.Y + 20 * s, 5 * d, 4 * s);
			Rendering.FillGeometryPrimitive(engine, r2.Transform(myQueue));
			Rendering.DrawGeometryPrimitive(engine, r2.Transform(myQueue));

			Polyspline cone = new Polyspline();

			// break the cone by drawing the outer line  starting point the outer corner of the 2 circles
			// TX = (O - 6)d, TY =  (34 + 35 + 21+ (2-1))s, BX = 12d, BY = (34 + 35 +21+(42 - (2-1) )) 
			P1.X = TC.X - 6 * d;
			P1.Y = TC.Y + 42 * s;
			P2.X = P1.X + 12 * d;
			P2.Y = P1.Y;
			line = new Line (P1, P2);
			cone.AddToTail (line);

			// bottom line
			// TX = (O - 6)d, TY = (34 +35 + 21 + (42 - (2-1))d), BX = O, BY = (34 + 35 + 21+(42 - (2-1)))s
			P1.X = P2.X;
			P1.Y = P2.Y;
			P2.X = TC.X;
			P2.Y = P1.Y + 40 * s;
			line = new Line (P1, P2);
			cone.AddToTail (line);

			// left line
			// TX = (O - 6)d, TY = (34 +35 + 21 + ((42 + 40) - (2-1))d, BX = (O - 6)d, BY = (34 +35 + 21+( (42-40) - (2-1)))s
			P1.X = P2.X ;
			P1.Y = P2.Y ;
			P2.X = TC.X - 6 * d;
			P2.Y = P1.Y - 40 *s;
			line = new Line (P1, P2);
			cone.AddToTail (line);

			Rendering.FillGeometryPrimitive(engine, cone.Transform(myQueue));
			Rendering.DrawGeometryPrimitive(engine, cone.Transform(myQueue));

			//big polyspline
			Polyspline rsp = new Polyspline();			

            //SEMICIRCLE small circle
            // TX = (O-2.5)d, TY = (2+35+21+1)s, BX = 20d, BY = 20d, SA = 180, Sw = 90
            // TX = (O-2.5+10)d, TY = (2+35+21+1)s, BX =5d, BY = 0 
            // ARC ; TX = (2.5 + 10 + 5/2)d, TY = (2 + 35 + 21+1 + 10/2)s, BX = 10d, BY = 10d,   SA = 270, Sw = -90
            // TX = (O - 2.5 + 10 + 5/2)d, TY =  (2 + 35 + 21 + 1 + 10 + 10/2)s, BX = 5d, BY = 0
            // ARC; TX = (O - 2.5 + 10 + 5 + 10/2)d, TY = (2+35+21+1+10 +5+10/2)s, BX = 10d, BY = 10d, SA = 0, Sw = -90
            // TX = (O - 2.5 + 10 + 5 + 5/2)d, TY = (2 + 35 + 21 + 1 + 10)s, BX = 0, BY = 5d;
            // BOTTOM RECT 
            // TX = (O - 2.5 + 10 + 5/2)d, TY = (2+35+21 + 1 + 10)s, BX = 10d, BY = 5d

            Arc cir = new Arc(new Rectangle2D(TC.X - 2.5 * d, TC.Y + 10 * s, 20 * d, 20 * d), 180, 90);
            rsp.AddToTail(cir);

            P1.X = TC.X - 2.5 * d + 10 * d;
            P1.Y = TC.Y + 10 * s;
            P2.X = P1.X;
            P2.Y = P1.Y + 5 * d;
            line = new Line(P1, P2);
            rsp.AddToTail(line);


            Arc cir2 = new Arc(new Rectangle2D(TC.X - 2.5 * d + 5 * d, TC.Y + 10 * s + 5 * d, 10 * d, 10 * d), 270, -90);
            rsp.AddToTail(cir2);

            //strait line 
            P1.X = TC.X - 2.5 * d + 5 * d;
            P1.Y = TC.Y + 10 * s + 10 * d;
            P2.X = P1.X - 5 * d;
            P2.Y = P1.Y;
            line = new Line(P1,P2);
            rsp.AddToTail(line);
        
            rsp.CloseFigure ();

            Rendering.FillGeometryPrimitive(engine, rsp.Transform(myQueue));
            Rendering.DrawGeometryPrimitive(engine, rsp.Transform(myQueue)); 


            // bottom rectangle (the little bottom rect)
            // TX = (O - 2.5 + 10)d, TY = (2 + 35 + 21 + 1 + 10)s, BX = 10d, BY = 5d

            Rectangle2D r3 = new Rectangle2D(TC.X - 2.5 * d + d * 10, TC.Y + 10 * s, 10 * d, 5 *d); 
            Rendering.FillGeometryPrimitive(engine, r3.Transform(myQueue));
            Rendering.DrawGeometryPrimitive(engine, r3.Transform(myQueue));


            //another polyspine
            Polyspline dysplan = new Polyspline();

            //SEMICIRCLE big circle  
            //  TX =( O - 2.5 + 10)d, TY = (2 + 35 + 21 + 1)s, BX = 20d, BY = 20d, SA = 270, Sw = 90  
            //  TX = (O - 2.5 + 10 + 10/2)d, TY = (2 + 35 + 21 + 1)s, BX = 10d, BY = 0
            //  ARC ;  TX = (O - 2.5+10 + 10/2)d, TY = (2 + 35 + 21 + 1 + 10/2)s, BX = 10d, BY = 10d, SA = 0, Sw = -90
            // TX = (O - 2.5 + 10 + 10 + 5/2)d, TY =  (2 + 35 + 21 + 1 + 10 + 5/2)d, BX = 5d, BY = 0
            // ARC ;TX = (O -2.5+10+10+5+5/2)d, TY = (2 + 35 + 21 + 1 + 10)s, BX = 5d, BY = 5d, SA = 90, Sw = -90
            // TX = (O -2.5 +15 + 20 + 5/2)d, TY = (2+35+21+1+10)d, BX = 10d, BY = 10d
            // TX = (O -2.5+10+10+5/2)d, TY = (2+35+21+1+10)s, BX = 10d, BY = 0

            //semicircle big circle draw
            //TX = (O-2.5+10)d, Ty = (2+35+21+1)s, BX =0, BY = 20d, SA = 270, Sw = 90
            Arc circle = new Arc(new Rectangle2D(TC.X - 2.5 * d + d * 10, TC.Y + 10 * s, 20 * d, 20 * d), 270, 90);
            dysplan.AddToTail(circle);

            P1.X = TC.X - 2.5 * d + 30 * d;
            P1.Y = TC.Y + 10 * s + 10 * d;
            P2.X = P1.X - 5 * d;
            P2.Y = P1.Y;
            line = new Line(P1,P2);
            dysplan.AddToTail(line);

            // from the semicircle to the bottom line
            // TX ( see line above) = (O 2.5+10+10+10 + 5/2)d, TY = (2+35+29+1+10+5/2)s, BX = 0, BY = - 5d
            Arc circle2 = new Arc(new Rectangle2D(TC.X - 2.5 * d + 15 * d, TC.Y + 10 * s + 5 * d, 10 * d, 10 * d), 0, -90);
            dysplan.AddToTail(circle2);

            P1.X = TC.X - 2.5 * d + 20 * d;
            P1.Y = TC.Y + 10 * s + 5 * d;
            P2.X = P1.X;
            P2.Y = P1.Y - 5 * d;
            line = new Line(P1, P2);
            dysplan.AddToTail(line);

			dysplan.CloseFigure ();

			Rendering.FillGeometryPrimitive(engine, dysplan.Transform(myQueue));
			Rendering.DrawGeometryPrimitive(engine, dysplan.Transform(myQueue));

			P1.X = TC.X - 2.5 * d + 30 * d;
			P1.Y = TC.Y + 10 * s + 10 * d;

			Rectangle2D r4 = new Rectangle2D(TC.X - 2.5 * d + d * 25, TC.Y + 10 * s + 10 * d, 5 * d, 30* d);
			Rendering.FillGeometryPrimitive(engine, r4.Transform(myQueue));
			Rendering.DrawGeometryPrimitive(engine, r4.Transform(myQueue));

			// TX = (O + 3)d TY = (2 + 33 + 28)d, BX = [O + 3 - (O + 37))]d, BY = [2 + 33 + 28 - (2 + 33 + 28)]d
			Rectangle2D r5 = new Rectangle2D(TC.X + 3 * d, TC.Y + 28 * s, 42 * d, 5 * d);
			Rendering.FillGeometryPrimitive(engine, r5.Transform(myQueue));

			// TX = (O + 3)d, TY = 2 + 33 + 28, BX = (O + 3 + 42)d, BY = ((2+33+28) - (2+33+28 ))d
			P1.X = TC.X + 3 * d;
			P1.Y = TC.Y + 28 * s;
			P2.X = P1.X + 42 * d;
			P2.Y = P1.Y;
			line = new Line(P1, P2);
			Rendering.DrawGeometryPrimitive(engine, line.Transform(myQueue));
		
		
			// TX = (O + 3)d, TY = (2 + 33 + 28 + 5)s, BX = ( O + 3 + 42)d, BY = (2 + 33+ 28 + 5-(2 + 33 + 28 + 5) )
			P1.X = TC.X + 3 * d;
			P1.Y = TC.Y + 28 * s + 5 * d;
			P2.X = P1.X + 42 * d;
			P2.Y = P1.Y;
			line = new Line(P1, P2);
			Rendering.DrawGeometryPrimitive(engine, line.Transform(myQueue));

		}
		#endregion
		#endregion
		#region Properties

		[Browsable(false)]
		public override string FriendlyProcessName
		{
			get { return "Hydrocyclone Cluster"; }
		}

		[Browsable(false)]
		public override string FriendlyFullProcessName
		{
			get { return "Hydrocyclone Cluster"; }
		}

		[Browsable(false)]
		public override string EquipmentCode
		{
			// This short code identifies the equipment type for this unit.
			get { return "CYC"; }
		}
		#endregion

		#region Connection Point Business
		protected override void PositionConnectionPoints()
		{
			Point2D CP = new Point2D();

			// input left top corner (slurry feed)
			CP.X = new MeasurementUnit (0, MeasurementUnitType.Meter);
			CP.Y = new MeasurementUnit (0, MeasurementUnitType.Meter);

			// When there is no feed point, no feed offset is set. A feed point that does exist is
			// pinned to the top left corner on the left side.
			if (input1 != null)
			{
				CP.Y = new MeasurementUnit (0, MeasurementUnitType.Meter);
				CP.X = new MeasurementUnit (0, MeasurementUnitType.Meter);
				CP.X = CP.X;
				input1.PositionType = ElementPointPositionType.Left;
				input1.Offset = new Point2DExtended (CP);
			}

			// overflow on the left top side
			if ((ConnectionPoints.Contains("Overflow")))
			{
				CP.Y = new MeasurementUnit (0, MeasurementUnitType.Meter);
				CP.X = new MeasurementUnit (0, MeasurementUnitType.Meter);
				// The overflow is 8% of the box height down from the top left corner. For the 2.0
				// m default that is 0.16 m.
				CP.Y += BoundingRectangle.Height/100 * 8;
				CP.X = CP.X;
				output1.PositionType = ElementPointPositionType.Top;
				ConnectionPoints["Overflow"].Offset = (Point2DExtended)(CP);
				ConnectionPoints["Overflow"].PositionType = ElementPointPositionType.Top;
				ConnectionPoints["Overflow"].Product = "Cyclone Overflow";
			}

			// rotate the last point
			if ((ConnectionPoints.Contains("Underflow")))
			{
				// identify the SW point:  TX = (O - 40)d, TY = (49  + 7 - 3  + 27 + 1 + 33+16 )s, BX = 10s, BY = 16s
				CP.X = -1 * (BoundingRectangle.Right - BoundingRectangle.Left)* 0;
				CP.Y = (BoundingRectangle.Bottom - BoundingRectangle.Top) * 0;
				// move this point to the outer bottom right corner of the collection chamber
				CP.X +=  BoundingRectangle.Width/120 * 32;
				ConnectionPoints["Underflow"].Offset = new Point2DExtended(CP);
				ConnectionPoints["Underflow"].PositionType = ElementPointPositionType.Bottom;
				ConnectionPoints["Underflow"].Product = "Cyclone Underflow";
			}

			// The wash ports are removed every time positions are set, not only when the element
			// is added, so they cannot come back after a reposition.
			RemoveConnectionPointName("Wash");
			RemoveConnectionPointName("Wash Water");
		}
		#endregion


		#region XML Business

		/// <summary>
		/// No extra XML is written beyond what the base class writes.
		/// </summary>
		public override void XmlProcessUnit(XmlNode node, XmlDocument doc)
		{
			base.XmlProcessUnit (node, doc);
		}

		#endregion
		

		#region DiagramRules Business
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram (document);

			// The generic outlet names are renamed before positioning, because
			// PositionConnectionPoints finds the overflow and underflow points only by the names
			// "Overflow" and "Underflow".
			ReplaceConnectionPointName ("Outlet", "Overflow");
			ReplaceConnectionPointName("Separated","Underflow");

			RemoveConnectionPointName("Wash");
			RemoveConnectionPointName("Wash Water");

			// Points are positioned first and coloured afterwards, so the colouring applies to the
			// final set of points with the wash ports already gone.
			PositionConnectionPoints();
			ColorAllConnectionPoints();
		}
		#endregion
	}
}
