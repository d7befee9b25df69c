/*
 * Draws and edits an inclined belt-conveyor symbol: a low wheel at the bottom-left, a high wheel
 * at the top-right, and a belt that runs flat, bends up through a rounded corner, climbs, then
 * bends flat again. Two stored horizontal offsets fix where the incline starts and ends:
 * leftPoint.X is measured from the left edge, and rightPoint.X is a negative distance from the
 * right edge. wheelSize fixes the wheel diameter. DrawSymbol reads these three values on every
 * render, and two draggable control points change the offsets, with CanMoveElementPointCallback
 * and MoveElementPointCallback keeping the bends between the wheels. The three values are written
 * to and read from the archive in one fixed order and copied on clone, and connection points are
 * re-placed whenever size or position changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using IxdaLio.Serialization;
using IxdaLio.DrariRix;
using IxdaLio.DrariRix.Library;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.DrariRix.Measurement;
using DorvoTec;

namespace ValleDex
{
	/// <summary>
	/// Summary description for BeltConveyor.
	/// </summary>
	[CustomElementType("ConveyorAdj", "Alex Morgan", "Steady State")]
	[TypeConverter(typeof(CycadElementTypeConverter))]
	public class ConveyorAdj : PumpBase, IProcessUnit, IControllerPointContainer, IDataPointContainer, IDesignPointContainer, IProcessUnitResults, IProcessUnitDynamic
	{
		#region Constructor

		/// <summary>
		/// Create a new BeltConveyor element.
		/// </summary>
		public ConveyorAdj()
		{
			// Field initializers have already set wheelSize to 0.35 m, so the offsets become 0.525
			// m and -0.525 m. That puts each bend one and a half wheel diameters in from its edge.
			this.Size = new Size2D(new MeasurementUnit( 5, MeasurementUnitType.Meter), new MeasurementUnit( 0.35, MeasurementUnitType.Meter));
			leftPoint.X = wheelSize*1.5;
			rightPoint.X = -wheelSize*1.5;
		}

		#endregion

		#region Serialization

		/// <summary>
		/// Constructor for deserialization.
		/// </summary>
		/// <param name="archive"></param>
		[Description("Constructor.")]
		protected ConveyorAdj(StructuredDeserializationArchive archive) : base(archive)
		{}

		/// <summary>
		/// Serializes the object info part for the element.
		/// </summary>
		/// <param name="archive"></param>
		[Description("Serializes the object info part for the element.")]
		protected override void SerializeObjectInfo(StructuredSerializationArchive archive)
		{
			base.SerializeObjectInfo (archive);
			// The version tag and the three values after it must keep this order and match
			// DeserializeObjectInfo, since the reader takes them back by position.
			archive.WriteVersion((byte) 2,(byte) 0,(byte) 0,(byte) 7);
			DomSerializationHelper.WritePoint2D(archive,leftPoint);
			DomSerializationHelper.WritePoint2D(archive, rightPoint);
			DomSerializationHelper.WriteMeasurementUnit(archive, wheelSize);
		}

		/// <summary>
		/// Deserializes the object info part for the element.
		/// </summary>
		/// <param name="archive"></param>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo (archive);
			// Reads back in the same order SerializeObjectInfo writes: version, left offset, right
			// offset, wheel size.
			archive.ReadVersion((byte) 2,(byte) 0,(byte) 0,(byte) 7);
			leftPoint = DomSerializationHelper.ReadPoint2D(archive);
			rightPoint = DomSerializationHelper.ReadPoint2D(archive);
			wheelSize = DomSerializationHelper.ReadMeasurementUnit(archive);
		}

		#endregion

		#region Clone

		/// <summary>
		/// Copies the object settings to the target shallow copy.
		/// </summary>
		/// <param name="shallowCopy"></param>
		/// <param name="resetNontransferableData"></param>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals (shallowCopy, resetNontransferableData);
			// Values are assigned through the properties, so a copy whose values differ raises
			// change events and invalidates its page. A target of another type keeps only what the
			// base class copied.
			if ( !(shallowCopy is ConveyorAdj ) )
				return;

			(shallowCopy as ConveyorAdj).LeftPoint = leftPoint;
			(shallowCopy as ConveyorAdj).RightPoint = rightPoint;
			(shallowCopy as ConveyorAdj).WheelSize = wheelSize;
		}

		#endregion

		#region Draw

		protected override void DrawShape(IRenderEngine engine)
		{
			// The conveyor symbol is drawn only in standard drawing mode; the base shape is drawn
			// in every mode, after the symbol.
			if ( DrawingSelection == eDrawingSelection.Standard )
				DrawSymbol(engine);

			base.DrawShape (engine);
		}

		private void DrawSymbol(IRenderEngine engine)
		{
			Point2D topLeft = new Point2D(BoundingRectangle.Left,BoundingRectangle.Top);
			Point2D topRight = new Point2D(BoundingRectangle.Right,BoundingRectangle.Top);
			MeasurementUnit width = BoundingRectangle.Width;
			MeasurementUnit height = BoundingRectangle.Height;

			MeasurementUnit margin = wheelSize;
			MeasurementUnit diameter = height/5.0;

			// The left pivot sits on the lower belt run, leftPoint.X from the left edge. The right
			// pivot sits on the top edge, rightPoint.X from the right edge, which moves it left
			// because that offset is negative.
			Point2D leftPivotPos = new Point2D();
			Point2D rightPivotPos = new Point2D();
			leftPivotPos.X = topLeft.X + leftPoint.X;
			leftPivotPos.Y = topLeft.Y + height - wheelSize;
			rightPivotPos.X = topLeft.X + rightPoint.X + width;
			rightPivotPos.Y = topRight.Y;
			double theta = 0;
			// theta is the incline angle taken from the slope between the two pivots, with π/2 for
			// a vertical run. Example: width 5, height 2, wheelSize 0.35 and offsets ±0.525 give a
			// rise of 1.65 over a run of -3.95, a slope of 0.418 and theta of about 0.396 rad.
			if ( leftPivotPos.X.Value - rightPivotPos.X.Value != 0 )
			{
				theta = -(leftPivotPos.Y.Value-rightPivotPos.Y.Value)/(leftPivotPos.X.Value-rightPivotPos.X.Value);
				theta = System.Math.Atan(theta);
			}
			else
			{
				theta = System.Math.PI/2;
			}

			double alpha = 0;
			alpha = theta/2.0;
			double length = 0;
			// r·tan(θ/2) is the distance from a bend to where a rounding arc of radius diameter
			// (height/5) meets both straight runs, capped at diameter. Example: height 2 gives
			// diameter 0.4, and theta 0.396 gives length ≈ 0.080.
			length = diameter.Value*System.Math.Tan(alpha);
			if ( length > diameter.Value )
				length = diameter.Value;
			// These split that distance along the incline into its cosine and sine parts; xLen
			// receives the cosine part and yLen the sine part. In the example they are ≈ 0.074 and
			// 0.031.
			double y = length*System.Math.Cos(theta);
			double x = length*System.Math.Sin(theta);
			MeasurementUnit xLen = new MeasurementUnit(y,MeasurementUnitType.Meter);
			MeasurementUnit yLen = new MeasurementUnit(x,MeasurementUnitType.Meter);
			MeasurementUnit length2 = new MeasurementUnit(length,MeasurementUnitType.Meter);

			// Each arc's square is 2·diameter wide, so its radius is diameter. The left arc is
			// centred diameter above the lower run at length2 before its pivot; the right arc is
			// centred diameter below the top run at length2 after its pivot. Angles go from
			// radians to degrees by /(2π)·360, and each sweep spans theta so the arcs join the
			// incline smoothly.
			Arc leftBubbleArc = new Arc(new Rectangle2D(leftPivotPos.X-length2-diameter,BoundingRectangle.Bottom-margin-diameter*2,diameter*2,diameter*2),90,(float)(-theta/(2*System.Math.PI)*360));
			Arc rightBubbleArc = new Arc(new Rectangle2D(rightPivotPos.X+length2-diameter,topRight.Y,diameter*2,diameter*2),(float)((3*System.Math.PI/2-theta)/(2*System.Math.PI)*360),(float)(theta/(2*System.Math.PI)*360));
			Point2D startLine = new Point2D();
			Point2D endLine = new Point2D();
			// The bolt circles are 70% of the wheel square, inset 15% on each side; a 0.35 m wheel
			// gives a 0.245 m bolt set 0.0525 m in.
			double beltRatio = 0.7;
			// The wheel squares are one wheelSize across, in the bottom-left and top-right corners
			// of the bounding rectangle.
			Rectangle2D leftWheel = new Rectangle2D(BoundingRectangle.Left,BoundingRectangle.Top+height-margin,margin,margin);
			Rectangle2D rightWheel = new Rectangle2D(BoundingRectangle.Right-margin,BoundingRectangle.Top,margin,margin);
			Arc wheelCurve = new Arc(leftWheel,60,210);
			// Each straight segment starts where the previous piece ends: left wheel centre to
			// left arc, left arc to right arc along the incline, then right arc to right wheel
			// centre.
			startLine.X = topLeft.X + margin/2.0;
			startLine.Y = topLeft.Y + height - margin;
			endLine.X = topLeft.X + leftPoint.X - length2;
			endLine.Y = topLeft.Y + height - margin;
			Line wheelLeftLine = new Line(startLine,endLine);
			startLine.X = topLeft.X + leftPoint.X + xLen;
			startLine.Y = topLeft.Y + height - margin - yLen;
			endLine.X = topLeft.X + width + rightPoint.X - xLen;
			endLine.Y = topLeft.Y + yLen;
			Line beltCenterLine = new Line(startLine,endLine);
			startLine.X = topLeft.X + width + rightPoint.X + length2;
			startLine.Y = topLeft.Y;
			endLine.X = topLeft.X + width -  margin/2.0;
			endLine.Y = topLeft.Y;
			Line wheelRightLine = new Line(startLine,endLine);
			Arc rightWheelCurve = new Arc(rightWheel,270,210);

			// Pieces are appended in path order from the left wheel to the right wheel, so the
			// belt is drawn as one continuous outline.
			Polyspline polyline = new Polyspline();
			polyline.AddToTail(wheelCurve);
			polyline.AddToTail(wheelLeftLine);
			polyline.AddToTail(leftBubbleArc);
			polyline.AddToTail(beltCenterLine);
			polyline.AddToTail(rightBubbleArc);
			polyline.AddToTail(wheelRightLine);
			polyline.AddToTail(rightWheelCurve);


			Rendering.DrawGeometryPrimitive(engine,polyline);

			Rectangle2D leftBolt = new Rectangle2D(BoundingRectangle.Left + margin*(1-beltRatio)/2.0,BoundingRectangle.Bottom-margin + margin*(1-beltRatio)/2.0,margin*beltRatio,margin*beltRatio);
			Arc leftBoltCurve = new Arc(leftBolt,0,360);
			Rectangle2D rightBolt = new Rectangle2D(BoundingRectangle.Right + margin*(1-beltRatio)/2.0 - margin,BoundingRectangle.Top + margin*(1-beltRatio)/2.0,margin*beltRatio,margin*beltRatio);
			Arc rightBoltCurve = new Arc(rightBolt,0,360);
			
			// The inset is taken from the bolt height before either rectangle is deflated.
			MeasurementUnit wheelMargin = leftBolt.Height;
			leftBolt.Deflate(new Size2D(new Point2D(wheelMargin/3.0,wheelMargin/3.0)));
			Arc boltCircleWhite = new Arc(leftBolt,0,360);
			rightBolt.Deflate(new Size2D(new Point2D(wheelMargin/3.0,wheelMargin/3.0)));
			Arc boltCircleWhite2 = new Arc(rightBolt,0,360);


			// Each style block sets its own outline weight, draws, and then puts the element's own
			// Style back on the engine before the base class draws.
			using ( Style boltStyle = new Style() )
			{
				boltStyle.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.4,MeasurementUnitType.Millimeter));
				engine.Graphics.SetStyle(boltStyle);
				Rendering.FillGeometryPrimitive(engine,leftBoltCurve);
				Rendering.DrawGeometryPrimitive(engine,leftBoltCurve);
				Rendering.FillGeometryPrimitive(engine,rightBoltCurve);
				Rendering.DrawGeometryPrimitive(engine,rightBoltCurve);
				engine.Graphics.SetStyle(Style);
			}

			// The black inner circles are filled and outlined after the outer bolt circles, so
			// they sit on top of them.
			using ( Style wheelStyle = new Style() )
			{
				wheelStyle.FillProperties.Color = Color.Black;
				wheelStyle.OutlineProperties.Weight = new LineWeight(new MeasurementUnit(0.3,MeasurementUnitType.Millimeter));
				engine.Graphics.SetStyle(wheelStyle);
				Rendering.FillGeometryPrimitive(engine,boltCircleWhite);
				Rendering.FillGeometryPrimitive(engine,boltCircleWhite2);
				Rendering.DrawGeometryPrimitive(engine,boltCircleWhite);
				Rendering.DrawGeometryPrimitive(engine,boltCircleWhite2);
				engine.Graphics.SetStyle(Style);
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Only X is used by drawing and the handles; MoveElementPointCallback always stores Y as
		/// zero. The setter acts only on a changed value: changing event, store, changed event,
		/// repaint.
		/// </summary>
		private Point2D LeftPoint
		{
			get{return leftPoint;}
			set
			{
				if ( value != leftPoint )
				{
					RaisePropertyChangingEvent("LeftPoint");
					leftPoint = value;
					RaisePropertyChangedEvent("LeftPoint");
					Page.Invalidate();
				}
			}
		}

		/// <summary>
		/// Same pattern as LeftPoint; X here is zero or negative, a distance measured leftward from
		/// the right edge.
		/// </summary>
		private Point2D RightPoint
		{
			get{return rightPoint;}
			set
			{
				if ( value != rightPoint )
				{
					RaisePropertyChangingEvent("RightPoint");
					rightPoint = value;
					RaisePropertyChangedEvent("RightPoint");
					Page.Invalidate();
				}
			}
		}

		#region Data

		/// <summary>
		/// Wheel diameter. DrawSymbol also uses it as the wheel square size, the handles use it for
		/// the 1.5× minimum bend distance, and it sets the connection point offsets.
		/// </summary>
		private MeasurementUnit wheelSize = new MeasurementUnit(0.35,MeasurementUnitType.Meter);

		[Category("Appearance"), Description("Change the size of the ConveyorAdj belt wheels."), CycadElement]
		public MeasurementUnit WheelSize
		{
			get{return wheelSize;}
			set
			{
				// A new wheel size does not move leftPoint or rightPoint; they are held to the new
				// bounds only when a handle is next dragged.
				if ( wheelSize != value )
				{
					RaisePropertyChangingEvent("WheelSize");
					wheelSize = value;
					RaisePropertyChangedEvent("WheelSize");
					Page.Invalidate();
				}
			}
		}

		#endregion

		#region Event Handlers

		/// <summary>
		/// Position the connection points.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnSizePositionChanged(EventArgs e)
		{
			base.OnSizePositionChanged (e);
			// Connection points are anchored to corners with offsets, so they must be re-placed
			// after every size or position change.
			PositionConnectionPoints();
		}

		/// <summary>
		/// Set initial value for the conveyor to a junk size.
		/// </summary>
		/// <param name="document"></param>
		protected override void OnAddToDiagram(Document document)
		{
			base.OnAddToDiagram (document);

			// A size still in display units is replaced by a 2.5 m by 2 m footprint before the
			// connection points are placed against it.
			if ( this.Size.GetUnitType() == MeasurementUnitType.Display )
				this.Size = new Size2D(new MeasurementUnit( 2.5, MeasurementUnitType.Meter), new MeasurementUnit( 2, MeasurementUnitType.Meter));
			PositionConnectionPoints();
			ColorAllConnectionPoints();
			this.EquipmentTagAndPosition.Position = eEquipmentTagPosition.TopCenter;
		}
		#endregion

		#region Process Specific
		[Browsable(false)]
		public override string FriendlyProcessName
		{
			get{return "Conveyor";}
		}

		[Browsable(false)]
		public override string FriendlyFullProcessName
		{
			get{return "Belt Conveyor";}
		}

		[Browsable(false)]
		public override string EquipmentCode
		{
			get{return "BCV";}
		}

		/// <summary>
		/// Position the connection points.
		/// </summary>
		protected override void PositionConnectionPoints()
		{
			// Nothing is positioned unless an "Inlet" point exists; the outlet is handled inside
			// the same guard. Block drawing uses its own layout instead.
			if ( ConnectionPoints.Contains("Inlet") )
			{
				if ( DrawAsBlock )
				{
					PositionConnectionPointsDrawAsABlock();
					return;
				}
				MeasurementUnit xSize = BoundingRectangle.Right - BoundingRectangle.Left;

				Point2D pointOffset = new Point2D();
				// The inlet sits one wheel size from the top-right corner on each axis, with
				// opposite signs. The outlet has a zero X offset (xSize*0) and one wheel size of Y
				// offset from the top-left corner, and it is also given its product name.
				pointOffset.X = wheelSize;
				pointOffset.Y = -wheelSize;
				if ( ConnectionPoints.Contains("Inlet") )
				{
					ConnectionPoints["Inlet"].PositionType = ElementPointPositionType.TopRight;
					ConnectionPoints["Inlet"].Offset = (Point2DExtended)(pointOffset);
				}

				pointOffset.X = xSize*0;
				pointOffset.Y = wheelSize;
				if ( ConnectionPoints.Contains("Outlet") )
				{
					ConnectionPoints["Outlet"].PositionType = ElementPointPositionType.TopLeft;
					ConnectionPoints["Outlet"].Offset = (Point2DExtended)(pointOffset);
					ConnectionPoints["Outlet"].Product = "Conveyor Discharge";
				}
			}
		}
		#endregion
		#endregion

		#region Interactive Methods

		private IxdaLio.DrariRix.ControlPoint leftControlPoint = null;
		private IxdaLio.DrariRix.ControlPoint rightControlPoint = null;

		/// <summary>
		/// Build the control points for user interaction.
		/// </summary>
		/// <returns></returns>
		protected override ControlPointCollection BuildControlPoints()
		{
			ControlPointCollection cps = base.BuildControlPoints ();

			// Both handles are created once and reused on every rebuild. The callbacks below
			// recognise them by reference, so replacing them would make later drags unmatched.
			if ( leftControlPoint == null )
			{
				leftControlPoint = new IxdaLio.DrariRix.ControlPoint( ElementPointPositionType.Custom,Point2DExtended.Empty);
				leftControlPoint.FillColor = Color.Yellow;
			}
			cps.Add(leftControlPoint);

			if ( rightControlPoint == null )
			{
				rightControlPoint = new IxdaLio.DrariRix.ControlPoint(ElementPointPositionType.Custom,Point2DExtended.Empty);
				rightControlPoint.FillColor = Color.Orange;
			}
			cps.Add(rightControlPoint);
			
			return cps;
		}


		#region ElementPointCallback

		public override bool GetElementPointCallbackSupported(ElementPoint elementPoint)
		{
			// Every other point is left to the base class.
			if ( elementPoint == leftControlPoint )
				return true;

			if ( elementPoint == rightControlPoint )
				return true;
		
			return base.GetElementPointCallbackSupported (elementPoint);
		}
		
		public override Point2D GetElementPointLocationCallback(ElementPoint elementPoint)
		{
			// The left handle sits on the bottom edge, leftPoint.X from the bottom-left corner.
			// That distance is converted from page to world size, and the point then goes through
			// the element's transform.
			if ( elementPoint == leftControlPoint )
			{
				// Start from the lower left corner of the bounding rectangle.
				Point2D center = new Point2D( BoundingRectangle.Left, BoundingRectangle.Bottom);
				Size2D size = Size2D.Empty;
				size.Width = leftPoint.X;
				size = this.Page.PageToWorld(size);
				center.Offset(size);
				center = GetTransformedPoint( center );
				return center;
			}

			if ( elementPoint == rightControlPoint )
			{
				// Start from the upper right corner of the bounding rectangle.
				Point2D center = new Point2D( BoundingRectangle.Right, BoundingRectangle.Top);
				Size2D size = Size2D.Empty;
				size.Width = rightPoint.X;
				size = this.Page.PageToWorld(size);
				center.Offset(size);
				center = GetTransformedPoint( center );
				return center;
			}
		
			return base.GetElementPointLocationCallback (elementPoint);
		}
		#endregion

		#region IElementPointHandle

		public override bool CanMoveElementPointCallback(ElementPoint elementPoint, ref Size2D offset, bool allowAdjustingOffset)
		{
			if ( elementPoint == leftControlPoint )
			{
				// The drag is mapped back into the element's own frame. Handles slide horizontally
				// only, so vertical motion is refused, or dropped when adjusting is allowed.
				offset = GetInvertedVector(offset);
				if ( !offset.Height.IsEmpty )
				{
					if ( !allowAdjustingOffset )
						return false;

					offset.Height = MeasurementUnit.Empty;
				}

				MeasurementUnit newLeft = leftPoint.X;
				newLeft += Page.WorldToPage(offset).Width;
				// Bounds run from 1.5 wheel sizes up to the right bend (width + rightPoint.X), so
				// the bends cannot cross. Example: wheelSize 0.35, leftPoint.X 0.6 and a drag of
				// -0.2 give 0.4, below 0.525, so 0.125 is added back.
				MeasurementUnit minLeft = (MeasurementUnit) wheelSize*1.5;
				if ( newLeft < minLeft )
				{
					if ( !allowAdjustingOffset )
						return false;
					offset.Width += Page.PageToWorld(minLeft - newLeft);
				}
				else
				{
					MeasurementUnit maxLeft = BoundingRectangle.Width + rightPoint.X;
					maxLeft = Page.WorldToPage(maxLeft);
					if ( newLeft > maxLeft )
					{
						if ( !allowAdjustingOffset )
							return false;
						offset.Width -= Page.PageToWorld(newLeft - maxLeft);
					}
				}

				offset = GetTransformedVector(offset);
				return true;
			}

			if ( elementPoint == rightControlPoint )
			{
				offset = GetInvertedVector(offset);
				if ( !offset.Height.IsEmpty )
				{
					if ( !allowAdjustingOffset )
						return false;

					offset.Height = MeasurementUnit.Empty;
				}
				
				MeasurementUnit newLeft = rightPoint.X;
				newLeft += Page.WorldToPage(offset).Width;
				// The right offset is bounded below by -(width − leftPoint.X), the left bend, and
				// above by -1.5 wheel sizes. Example: width 5 and leftPoint.X 0.525 give -4.475 to
				// -0.525; from -0.525, a drag of +0.3 is fully taken back.
				MeasurementUnit minLeft = BoundingRectangle.Width - leftPoint.X;
				if ( newLeft < -minLeft )
				{
					if ( !allowAdjustingOffset )
						return false;
					offset.Width -= Page.PageToWorld(newLeft + minLeft);
					if ( offset.Width < -minLeft )
						offset.Width = -minLeft;
				}
				else
				{
					MeasurementUnit maxLeft = -wheelSize*1.5;
					maxLeft = Page.WorldToPage(maxLeft);
					if ( newLeft > maxLeft )
					{
						if ( !allowAdjustingOffset )
							return false;

						offset.Width -= Page.PageToWorld(newLeft - maxLeft);
					}
				}



				// The trimmed vector is mapped back to the transformed frame for the caller.
				offset = GetTransformedVector(offset);
				return true;
			}
		
			// Points other than the two handles are accepted here with their offset unchanged.
			return true;
		}
		
		public override void MoveElementPointCallback(ElementPoint elementPoint, Size2D offset)
		{
			if ( elementPoint == leftControlPoint )
			{
				// Applies the same bounds as CanMoveElementPointCallback, but clamps the result
				// and stores it through LeftPoint with Y at zero.
				offset = GetInvertedVector(offset);
				MeasurementUnit newLeft = leftPoint.X;
				newLeft += Page.WorldToPage( offset).Width;
				
				if ( newLeft < wheelSize*1.5 )
				{
					newLeft = wheelSize*1.5;
				}
				else
				{
					MeasurementUnit maxLeft = BoundingRectangle.Width + rightPoint.X;
					maxLeft = Page.WorldToPage(maxLeft);
					if ( newLeft > maxLeft )
						newLeft = new MeasurementUnit( maxLeft.Value, maxLeft.UnitType);
				}


				LeftPoint = new Point2D(newLeft,new MeasurementUnit(0,MeasurementUnitType.Meter));
				Page.Invalidate();
				return;
			}

			if ( elementPoint == rightControlPoint )
			{
				// Same bounds as the right-handle check above, clamped and stored through
				// RightPoint.
				offset = GetInvertedVector(offset);
				MeasurementUnit newLeft = rightPoint.X;
				newLeft += Page.WorldToPage( offset).Width;
				
				MeasurementUnit minLeft = BoundingRectangle.Width - leftPoint.X;
				if ( newLeft < -minLeft )
				{
					newLeft = -minLeft;
				}
				else
				{
					MeasurementUnit maxLeft = -wheelSize*1.5;
					maxLeft = Page.WorldToPage(maxLeft);
					if ( newLeft > maxLeft )
						newLeft = maxLeft;
				}


				RightPoint = new Point2D(newLeft,new MeasurementUnit(0,MeasurementUnitType.Meter));
				Page.Invalidate();
				return;
			}
		}
		#endregion

		/// <summary>
		/// Initial values only: the parameterless constructor replaces X with ±1.5·wheelSize, and
		/// DeserializeObjectInfo reads both points from the archive.
		/// </summary>
		private Point2D leftPoint = new Point2D( new MeasurementUnit(0.35,MeasurementUnitType.Meter), new MeasurementUnit(0,MeasurementUnitType.Meter));
		private Point2D rightPoint = new Point2D( new MeasurementUnit(0.35,MeasurementUnitType.Meter), new MeasurementUnit(0,MeasurementUnitType.Meter));

		#endregion
	}
}
