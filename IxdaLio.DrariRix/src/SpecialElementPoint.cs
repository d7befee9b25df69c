using System;
using System.Drawing;
using System.Windows.Forms;

using IxdaLio.DrariRix.Design;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Serialization;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Represents a resize handle for an element.
	/// </summary>
	[Serializable]
	public class ResizeHandle : ElementPoint, System.ICloneable
	{
	///<summary>
	///Initializes a new instance of the <see cref="ResizeHandle"/> class.
	///</summary>
		public ResizeHandle( ElementPointPositionType position ) : 
			base( position )
		{
			this.FillColor				= System.Drawing.Color.FromArgb( 240, 240, 240 );
			this.ShapeType				= ElementPointShapeType.Circle;

			this.rarelyModifiedPropertiesNeedSerialization = false;
		}
	
		/// <summary>
		/// Constructor. 
		/// </summary>
		[System.ComponentModel.Description( "Constructor." )]
		protected ResizeHandle( StructuredDeserializationArchive archive ) : base( archive )
		{
		}


	/// <summary>
	/// Empty constructor. 
	/// </summary>
		[System.ComponentModel.Description( "Empty Constructor." )]
		public ResizeHandle( )
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ResizeHandle"/> class.
		/// </summary>
		public ResizeHandle( ElementPointPositionType position, Point2DExtended offset ) :
			base( position, offset )
		{
			this.FillColor				= System.Drawing.Color.FromArgb( 240, 240, 240 );
			this.ShapeType				= ElementPointShapeType.Circle;

			this.rarelyModifiedPropertiesNeedSerialization = false;
		}

		/// <summary>
		/// Computes the owner's frame as it would be after dragging this handle by offset. The edge
		/// or corner opposite the handle stays fixed as the anchor, and the result is in the
		/// owner's untransformed frame coordinates.
		/// </summary>
		private Rectangle2D CalculateScaledFrame( Size2D offset )
		{
			Element owner = this.Owner;

			if( owner == null )
			{
				return Rectangle2D.Empty;
			}

			// The drag offset arrives in document space, so it is mapped back into the owner's
			// untransformed space first. Without this, dragging a rotated element would grow the
			// wrong sides.
			offset = owner.GetInvertedVector( offset );

			Rectangle2D frame = owner.FrameRectangle;

			Size2D newSize = frame.Size;
			Size2D scaledSize = newSize;
			Point2D origin = Point2D.Empty;

			// Aspect ratio is kept for every handle when the owner forbids changing it. Corner
			// handles keep it regardless.
			bool retainAspectRatio = !owner.CanChangeAspectRatio( );

			switch( this.PositionType )
			{
				case ElementPointPositionType.TopLeft:

					// A left or top handle grows the frame when dragged outward, which is a
					// negative offset, so the offset is subtracted. Right and bottom handles add
					// it.
					retainAspectRatio = true;

					scaledSize.Width -= offset.Width;
					scaledSize.Height -= offset.Height;

					// The anchor is the corner opposite the dragged one; the new location is later
					// measured back from it.
					origin = new Point2D( frame.Right, frame.Bottom );

					break;

				case ElementPointPositionType.TopCenter:

					scaledSize.Height -= offset.Height;

					origin = new Point2D( frame.Center.X, frame.Bottom );

					break;

				case ElementPointPositionType.TopRight:
						
					retainAspectRatio = true;

					scaledSize.Width += offset.Width;
					scaledSize.Height -= offset.Height;

					origin = new Point2D( frame.Left, frame.Bottom );

					break;

				case ElementPointPositionType.MiddleLeft:

					scaledSize.Width -= offset.Width;
					
					origin = new Point2D( frame.Right, frame.Center.Y );
					break;

				case ElementPointPositionType.MiddleRight:

					scaledSize.Width += offset.Width;
					
					origin = new Point2D( frame.Left, frame.Center.Y );

					break;

				case ElementPointPositionType.BottomLeft:
						
					retainAspectRatio = true;

					scaledSize.Width -= offset.Width;
					scaledSize.Height += offset.Height;

					origin = new Point2D( frame.Right, frame.Top );

					break;

				case ElementPointPositionType.BottomCenter:

					scaledSize.Height += offset.Height;

					origin = new Point2D( frame.Center.X, frame.Top );

					break;

				case ElementPointPositionType.BottomRight:
						
					retainAspectRatio = true;

					scaledSize.Width += offset.Width;
					scaledSize.Height += offset.Height;

					origin = new Point2D( frame.Left, frame.Top );

					break;

				default:
					throw new NotImplementedException( string.Format( "Support for ElementPointPositionType.{0} not implemented", this.PositionType ) );
			}

			// The ratio of new to old size is taken per axis, then one axis is forced to follow
			// the other. For example, with a 100 x 50 frame, dragging BottomRight by (20, 5) gives
			// 120 x 55. The ratios are 1.2 and 1.1, so the height becomes 50 * 1.2 = 60, giving
			// 120 x 60.
			if( retainAspectRatio ) 
			{
			    double widthRatio	= 0.0;

				// A ratio stays 0 when either size on that axis is empty. This avoids dividing by
				// a zero size.
				if( !newSize.Width.IsEmpty && !scaledSize.Width.IsEmpty ) 
				{
				    widthRatio = ( float ) (new Scale(scaledSize.Width,newSize.Width)).Value;
				}

			    double heightRatio	= 0.0;

				if( !newSize.Height.IsEmpty && !scaledSize.Height.IsEmpty ) 
				{
				    heightRatio = ( float ) (new Scale(scaledSize.Height,newSize.Height)).Value;
				}

				if( widthRatio != heightRatio ) 
				{
					// Center handles on the top and bottom move only the height, so the width
					// follows the height ratio. All other handles let the width ratio drive the
					// height.
					if( ( this.PositionType == ElementPointPositionType.TopCenter ) ||
						( this.PositionType == ElementPointPositionType.BottomCenter ) )
					{
						scaledSize.Width = newSize.Width * heightRatio;
						widthRatio = heightRatio;
					}
					else
					{
						scaledSize.Height = newSize.Height * widthRatio;
						heightRatio = widthRatio;
					}
				}
			}

			// The location is rebuilt from the anchor. Left and top handles subtract the full new
			// size, center handles subtract half on their free axis, and the BottomRight handle
			// keeps the anchor as the location.
			Point2D newLocation = origin;

			switch( this.PositionType )
			{
				case ElementPointPositionType.TopLeft:

					newLocation.X -= scaledSize.Width;
					newLocation.Y -= scaledSize.Height;

					break;

				case ElementPointPositionType.TopCenter:

					newLocation.X -= scaledSize.Width / 2.0;
					newLocation.Y -= scaledSize.Height;

					break;

				case ElementPointPositionType.TopRight:

					newLocation.Y -= scaledSize.Height;

					break;

				case ElementPointPositionType.MiddleLeft:

					newLocation.X -= scaledSize.Width;
					newLocation.Y -= scaledSize.Height / 2.0;

					break;

				case ElementPointPositionType.MiddleRight:

					newLocation.Y -= scaledSize.Height / 2.0;

					break;

				case ElementPointPositionType.BottomLeft:

					newLocation.X -= scaledSize.Width;

					break;

				case ElementPointPositionType.BottomCenter:

					newLocation.X -= scaledSize.Width / 2.0;

					break;

				case ElementPointPositionType.BottomRight:

					break;

				default:
					throw new NotImplementedException( string.Format( "Support for ElementPointPositionType.{0} not implemented", this.PositionType ) );
			}

			// attempt to keep the rectangle width & height positive...

			if( scaledSize.Width < Measurement.MeasurementUnit.Empty )
			{
				// Dragging past the anchor gives a negative size. When the owner may move, the
				// frame is mirrored so its size stays positive and it lies on the other side of
				// the anchor. Otherwise the size is clamped to zero.
				if( owner.CanMoveX( ) )
				{
					scaledSize.Width = -( scaledSize.Width );
					newLocation.X -= scaledSize.Width;
				}
				else
				{
					scaledSize.Width = Measurement.MeasurementUnit.Empty;
				}
			}

			if( scaledSize.Height < Measurement.MeasurementUnit.Empty )
			{
				if( owner.CanMoveY( ) )
				{
					scaledSize.Height = -( scaledSize.Height );
					newLocation.Y -= scaledSize.Height;
				}
				else
				{
					scaledSize.Height = Measurement.MeasurementUnit.Empty;
				}
			}


			// A unit type of -1 leaves the value unconverted. Any other value converts the result
			// into the unit the owner stores that dimension in, so resizing does not change the
			// units the owner keeps.
			if( owner.WidthUnitType != -1 )
			{
				Measurement.MeasurementUnitType unitType = ( Measurement.MeasurementUnitType )owner.WidthUnitType;
				scaledSize.Width = new Measurement.MeasurementUnit( Measurement.MeasurementUnit.ConvertValue( scaledSize.Width, unitType ), unitType );
			}

			if( owner.HeightUnitType != -1 )
			{
				Measurement.MeasurementUnitType unitType = ( Measurement.MeasurementUnitType )owner.HeightUnitType;
				scaledSize.Height = new Measurement.MeasurementUnit( Measurement.MeasurementUnit.ConvertValue( scaledSize.Height, unitType ), unitType );
			}

			if( owner.LocationXUnitType != -1 )
			{
				Measurement.MeasurementUnitType unitType = ( Measurement.MeasurementUnitType )owner.LocationXUnitType;
				newLocation.X = new Measurement.MeasurementUnit( Measurement.MeasurementUnit.ConvertValue( newLocation.X, unitType ), unitType );
			}

			if( owner.LocationYUnitType != -1 )
			{
				Measurement.MeasurementUnitType unitType = ( Measurement.MeasurementUnitType )owner.LocationYUnitType;
				newLocation.Y = new Measurement.MeasurementUnit( Measurement.MeasurementUnit.ConvertValue( newLocation.Y, unitType ), unitType );
			}

			return new Rectangle2D( newLocation, scaledSize );
		}

		/// <summary>
		/// Returns the X and Y scale factors for dragging this handle, and outputs the fixed anchor
		/// in document coordinates. Without an owner it returns 1 on both axes and an empty origin.
		/// </summary>
		private PointF CalculateScaleFactors( Size2D offset, out Point2D origin )
		{
			origin = Point2D.Empty;

			Element owner = this.Owner;

			if( owner == null )
			{
				return new PointF( 1.0F, 1.0F );
			}

			offset = owner.GetInvertedVector( offset );

			// This uses the owner's Size together with OriginRectangle, not FrameRectangle, so the
			// factors are relative to where the drag started.
			Size2D originalSize = owner.Size;
			Size2D newSize = originalSize;

			bool retainAspectRatio = !owner.CanChangeAspectRatio( );

			switch( this.PositionType )
			{
				case ElementPointPositionType.TopLeft:

					retainAspectRatio = true;

					newSize.Width -= offset.Width;
					newSize.Height -= offset.Height;

					origin = new Point2D( this.OriginRectangle.Right, this.OriginRectangle.Bottom );

					break;

				case ElementPointPositionType.TopCenter:

					newSize.Height -= offset.Height;

					origin = new Point2D( this.OriginRectangle.Center.X, this.OriginRectangle.Bottom );

					break;

				case ElementPointPositionType.TopRight:

					retainAspectRatio = true;

					newSize.Width += offset.Width;
					newSize.Height -= offset.Height;

					origin = new Point2D( this.OriginRectangle.Left, this.OriginRectangle.Bottom );

					break;

				case ElementPointPositionType.MiddleLeft:

					newSize.Width -= offset.Width;
					
					origin = new Point2D( this.OriginRectangle.Right, this.OriginRectangle.Center.Y );

					break;

				case ElementPointPositionType.MiddleRight:

					newSize.Width += offset.Width;
					
					origin = new Point2D( this.OriginRectangle.Left, this.OriginRectangle.Center.Y );

					break;

				case ElementPointPositionType.BottomLeft:

					retainAspectRatio = true;

					newSize.Width -= offset.Width;
					newSize.Height += offset.Height;

					origin = new Point2D( this.OriginRectangle.Right, this.OriginRectangle.Top );

					break;

				case ElementPointPositionType.BottomCenter:

					newSize.Height += offset.Height;

					origin = new Point2D( this.OriginRectangle.Center.X, this.OriginRectangle.Top );

					break;

				case ElementPointPositionType.BottomRight:

					retainAspectRatio = true;

					newSize.Width += offset.Width;
					newSize.Height += offset.Height;

					origin = new Point2D( this.OriginRectangle.Left, this.OriginRectangle.Top );

					break;

				default:
					throw new NotImplementedException( string.Format( "Support for ElementPointPositionType.{0} not implemented", this.PositionType ) );
			}

			// transform the origin location into document coordinates!!! (this assumes that this method is called
			// while the owner is not transformed... in other words, while it sits in an aligned frame)

			origin = owner.GetTransformedPoint( origin );

			// A factor stays 0 when either size on that axis is empty.
			float scaleFactorX = 0.0F;
			float scaleFactorY = 0.0F;

			if( ( !originalSize.Width.IsEmpty ) && ( !newSize.Width.IsEmpty ) )
			{
				scaleFactorX = ( float ) (new Scale(newSize.Width,originalSize.Width)).Value;
			}

			if( ( !originalSize.Height.IsEmpty ) && ( !newSize.Height.IsEmpty ) )
			{
				scaleFactorY = ( float ) (new Scale(newSize.Height,originalSize.Height)).Value;
			}

			// When the ratio is kept, X always wins here. This holds even for top and bottom
			// center handles, unlike in CalculateScaledFrame.
			if( retainAspectRatio && ( scaleFactorX != scaleFactorY ) )
			{
				scaleFactorY = scaleFactorX;
			}

			return new PointF( scaleFactorX, scaleFactorY );
		}

		/// <summary>
		/// Computes the index of the cursor that matches the on-screen direction of the handle.
		/// </summary>
		/// <returns>The cursor index.</returns>
		private int ComputeCursorIndex( )
		{
			Size2D direction = Size2D.Empty;
			// This reads Owner.Page without a null check. The cursor properties call it only after
			// Enabled, which is false when there is no owner.
			Measurement.MeasurementUnitType unitType = this.Owner.Page.PageUnitType;

			switch( this.PositionType )
			{
				case ElementPointPositionType.TopLeft:
					direction = new Size2D( -1.0, -1.0, unitType );
					break;

				case ElementPointPositionType.TopCenter:
					direction = new Size2D( 0.0, -1.0, unitType );
					break;

				case ElementPointPositionType.TopRight:
					direction = new Size2D( 1.0, -1.0, unitType );
					break;

				case ElementPointPositionType.MiddleLeft:
					direction = new Size2D( -1.0, 0.0, unitType );
					break;

				case ElementPointPositionType.MiddleRight:
					direction = new Size2D( 1.0, 0.0, unitType );
					break;

				case ElementPointPositionType.BottomLeft:
					direction = new Size2D( -1.0, 1.0, unitType );
					break;

				case ElementPointPositionType.BottomCenter:
					direction = new Size2D( 0.0, 1.0, unitType );
					break;

				case ElementPointPositionType.BottomRight:
					direction = new Size2D( 1.0, 1.0, unitType );
					break;

				default:
					// Handles with no fixed direction, such as Custom ones, use cursor 0.
					return 0;
			}

			direction = CoordinateConverter.ContainerToWorld( this.Owner, this.Owner.GetTransformedVector( direction ) );

			float directionX = ( float )direction.Width.Value;
			float directionY = ( float )direction.Height.Value;

			double sine30 = Math.Sin( Measurement.Angle.Degree30.Radian );

			// mostly horizontal
			if( ( ( directionX >= 0.0F ) && ( Math.Abs( directionY ) < directionX * sine30 ) ) ||
				( ( directionX <= 0.0F ) && ( Math.Abs( directionY ) < -directionX * sine30 ) ) )
			{
				return 3;
			}

			// mostly vertical
			if( ( ( directionY >= 0.0F ) && ( Math.Abs( directionX ) < directionY * sine30 ) ) ||
				( ( directionY <= 0.0F ) && ( Math.Abs( directionX ) < -directionY * sine30 ) ) )
			{
				return 2;
			}

			// Directions with opposite signs, such as up-right or down-left, form one diagonal and
			// give 4. Same signs give 5.
			if( ( ( directionX > 0.0F ) && ( directionY < 0.0F ) ) ||
				( ( directionX < 0.0F ) && ( directionY > 0.0F ) ) )
			{
				return 4;
			}

			return 5;
		}

		#region ICloneable Members

		/// <summary>
		/// Clones the element point.
		/// </summary>
		/// <returns>The cloned element point.</returns>
		public override object Clone()
		{
			// The clone is built without an owner. The appearance settings and the serialization
			// flag are copied by hand, because the constructor resets them to the handle defaults.
			ResizeHandle clone = new ResizeHandle( this.PositionType, this.Offset );

			clone.FillColor = this.FillColor;
			clone.OutlineColor = this.OutlineColor;
			clone.ShapeSize = this.ShapeSize;
			clone.ShapeType = this.ShapeType;
			clone.Locked = this.Locked;

			clone.rarelyModifiedPropertiesNeedSerialization = this.rarelyModifiedPropertiesNeedSerialization;

			return clone;
		}

		#endregion

		#region ElementPoint Members

		/// <summary>
		/// Gets the description of the element point.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		public override string Description
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return "Resize handle";
			}
		}

		/// <summary>
		/// Gets or sets the element the resize handle belongs to.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		[Hookable(false)]
		[Recordable(false)]
		public override Element Owner
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return base.Owner;
			}

			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// The base owner is set before the lists are updated, so that this.Owner already
				// returns the new owner when the handle is added to its list. The handle is
				// removed from the old owner's list and added to the new one only if it is not
				// already there, so it is never listed twice.
				if( base.Owner != value )
				{
					Element originalOwner = this.Owner;
					base.Owner = value;
					if( originalOwner != null )
					{
						originalOwner.ResizeHandles.Remove( this );
					}
					if( this.Owner != null )
					{
						if( this.Owner.ResizeHandles.Contains( this ) == false )
						{
							// no InsertInternal here!
							this.Owner.ResizeHandles.Add( this );
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets whether the element point can be copied during a drag.
		/// </summary>
		[Hookable(false)]
		[System.ComponentModel.Browsable(false)]
		public override bool CanCopyDuringDrag
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return true;
			}
		}
	
		/// <summary>
		/// Gets the cursor shown when the element point is clicked.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		[Hookable(false)]
		public override Cursor ClickedCursor
		{
			get
			{
				if( this.Enabled )
				{
					return ElementPointCursorHelper.GetNormalCursor( this.ComputeCursorIndex( ) );
				}
				else
				{
					return System.Windows.Forms.Cursors.No;
				}
			}
		}
		
		/// <summary>
		/// Gets the cursor shown when the element point is hovered.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		[Hookable(false)]
		public override Cursor HoveredCursor
		{
			get
			{
				if( this.Enabled )
				{
					return ElementPointCursorHelper.GetHoverCursor( this.ComputeCursorIndex( ) );
				}
				else
				{
					return System.Windows.Forms.Cursors.No;
				}
			}
		}

		/// <summary>
		/// Gets the cursor shown when the element point is dragged.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		[Hookable( false )]
		public override Cursor DraggedCursor
		{
			get
			{
				if( this.Enabled )
				{
					return ElementPointCursorHelper.GetNormalCursor( this.ComputeCursorIndex( ) );
				}
				else
				{
					return System.Windows.Forms.Cursors.No;
				}
			}
		}

		/// <summary>
		/// Gets the cursor shown when the element point is dragged in copy mode.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		[Hookable( false )]
		public override Cursor DraggedCopyCursor
		{
			get
			{
				if( this.Enabled )
				{
					return ElementPointCursorHelper.GetCopyCursor( this.ComputeCursorIndex( ) );
				}
				else
				{
					return System.Windows.Forms.Cursors.No;
				}
			}
		}

		/// <summary>
		/// Gets whether or not the element point is enabled.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		public override bool Enabled
		{
			get
			{
				if( this.Owner == null )
				{
					return false;
				}

				ElementCapabilities capabilities;
				Protection protection;

				// Each handle needs the capabilities, and must be free of the protections, for
				// every value it changes. Left and top handles also move the location, so they
				// need the location rights too. MiddleRight only changes the width, because its
				// left edge stays fixed.
				switch( this.PositionType )
				{
					case ElementPointPositionType.TopLeft:
						capabilities = ElementCapabilities.CanChangeHeight | ElementCapabilities.CanChangeLocationX | ElementCapabilities.CanChangeLocationY | ElementCapabilities.CanChangeWidth;
						protection = Protection.Height | Protection.LocationX | Protection.LocationY | Protection.Width;
						break;

					case ElementPointPositionType.TopCenter:
						capabilities = ElementCapabilities.CanChangeHeight | ElementCapabilities.CanChangeLocationY;
						protection = Protection.Height | Protection.LocationY;
						break;

					case ElementPointPositionType.TopRight:
						capabilities = ElementCapabilities.CanChangeHeight | ElementCapabilities.CanChangeLocationY | ElementCapabilities.CanChangeWidth;
						protection = Protection.Height | Protection.LocationY | Protection.Width;
						break;

					case ElementPointPositionType.MiddleLeft:
						capabilities = ElementCapabilities.CanChangeLocationX | ElementCapabilities.CanChangeWidth;
						protection = Protection.LocationX | Protection.Width;
						break;

					case ElementPointPositionType.MiddleRight:
						capabilities = ElementCapabilities.CanChangeWidth;
						protection = Protection.Width;
						break;

					case ElementPointPositionType.BottomLeft:
						capabilities = ElementCapabilities.CanChangeHeight | ElementCapabilities.CanChangeLocationX | ElementCapabilities.CanChangeWidth;
						protection = Protection.Height | Protection.LocationX | Protection.Width;
						break;

					case ElementPointPositionType.BottomCenter:
						capabilities = ElementCapabilities.CanChangeHeight;
						protection = Protection.Height;
						break;

					case ElementPointPositionType.BottomRight:
						capabilities = ElementCapabilities.CanChangeSize;
						protection = Protection.Size;
						break;

					default:
						capabilities = ElementCapabilities.CanChangeSize;
						protection = Protection.Size;
						break;
				}

				if( !this.Owner.CheckCapabilities( capabilities, false ) )
				{
					return false;
				}

				// CheckProtection returning true means the element is protected, which disables
				// the handle.
				if( this.Owner.Behavior.CheckProtection( protection, true ) )
				{
					return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Moves the element point and the element it belongs to by the specified amount.
		/// </summary>
		/// <param name="offset">The offset to move with.</param>
		public override void Move( Size2D offset )
		{
			if( this.Owner != null )
			{
				// Custom handles hand the move to the owner when it supports callbacks. They never
				// reach CalculateScaledFrame, which would throw for Custom.
				if( ( this.PositionType == ElementPointPositionType.Custom ) && this.Owner.GetElementPointCallbackSupported( this ) )
				{
					this.Owner.MoveElementPointCallback( this, offset );
					return;
				}

				Rectangle2D scaledFrame = this.CalculateScaledFrame( offset );

				// The bypass flags let the size and move go through without the owner's usual
				// scale and move checks. They are always reset in finally, so an exception cannot
				// leave them set.
				this.Owner.BypassScaleCheck = true;
				this.Owner.BypassMoveCheck = true;

				try
				{
					Point2D containerLocation = scaledFrame.Location;
					Size2D containerSize = scaledFrame.Size;

					// The size is applied first. The move vector is then measured from the owner's
					// current frame location and mapped into container space by the owner's
					// transform.
					this.Owner.Size = containerSize;

					Point2D moveVector = containerLocation - this.Owner.FrameRectangle.Location;
					moveVector = this.Owner.GetTransformedVector( moveVector );

					this.Owner.Move( moveVector.X, moveVector.Y );
				}
				finally
				{
					this.Owner.BypassMoveCheck = false;
					this.Owner.BypassScaleCheck = false;
				}
			}
		}

		/// <summary>
		/// Draws the tool using the specified render engine.
		/// </summary>
		/// <param name="engine">The render engine to use for drawing the element point tool.</param>
		/// <param name="offset">The current offset of the length intent.</param>
		public override void DrawTool( IRenderEngine engine, Size2D offset )
		{
			if( this.Owner != null )
			{
				IRenderGraphics renderGraphics = engine.Graphics;
				Measurement.MeasurementUnitType outputUnitType = renderGraphics.UnitType;

				// The graphics state is saved before the outline and its weight are changed. It is
				// restored on every path, so later drawing is not affected.
				IRenderGraphicsState originalState = renderGraphics.SaveState( );
				IGeometryPrimitive frame = this.CalculateScaledFrame( offset );

				// CalculateScaledFrame returns an empty frame only when there is no owner; in that
				// case nothing is drawn.
				if( !frame.IsEmpty )
				{
					// NOTE: this tool is assumed to be drawn while the element it editst (and therefore does not
					// appear aligned to the page. this is why we transform the frame into 'page' coordinates. ONLY then can the user
					// have nice alignment on the frame.

					frame = this.Owner.GetTransformedGeometryPrimitive( frame );
					// The frame is mapped into page coordinates so the preview lines up with the
					// page.
					frame = CoordinateConverter.ContainerToPage( this.Owner, frame );

					renderGraphics.OutlineProperties = Element.FrameOutlineProperties;
					renderGraphics.OutlineProperties.Color = Element.FrameNormalColor;

					ZoomLevel zoomLevel = ( ZoomLevel )renderGraphics.ZoomLevel;

					// correct for (non)changing line width w.r.t. output/zoom level
					
					if( zoomLevel.Value > 100.0 )
					{
						renderGraphics.OutlineProperties.Weight = new LineWeight( zoomLevel.ZoomedToOriginal( renderGraphics.OutlineProperties.Weight.Weight ) );
					}

					frame.RenderOutline( renderGraphics );


				}
				renderGraphics.RestoreState( originalState );
			}
		}

		/// <summary>
		/// Gets the rectangle that is invalidated whenever the specified element point tool is hovered, clicked or dragged.
		/// </summary>
		/// <param name="boundingRect">The bounding rectangle of the element the element point belongs to.</param>
		/// <param name="offset">The current offset of the element point.</param>
		/// <returns>The invalidation rectangle for the element point tool.</returns>
		public override Rectangle2D GetToolBoundingRectangle( Rectangle2D boundingRect, Size2D offset )
		{
			if( this.Owner == null )
			{
				return base.GetToolBoundingRectangle( boundingRect, offset );
			}

			// NOTE: this tool is assumed to be drawn while the element it editst (and therefore does not
			// appear aligned to the page. this is why we transform the frame into 'page' coordinates. ONLY then can the user
			// have nice alignment on the frame.

			IGeometryPrimitive frame = this.CalculateScaledFrame( offset );

			frame = this.Owner.GetTransformedGeometryPrimitive( frame );
			// The invalidated area is the page-space bounds of the preview frame, inflated by the
			// outline weight so the stroke's edges are also redrawn.
			boundingRect = CoordinateConverter.ContainerToPage( this.Owner, frame ).Bounds;
			Measurement.MeasurementUnit strokeWidth = Element.FrameOutlineProperties.Weight.Weight;

			Size2D strokeSize = new Size2D( strokeWidth, strokeWidth );

			boundingRect.Inflate( strokeSize );
			
			return boundingRect;
		}

		#endregion
		
		/// <summary>
		/// Gets whether or not the element point is visible.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		public override bool Visible
		{
			get
			{
				if( this.Owner == null )
				{
					return false;
				}

				bool visible = true;

				// When the owner is less than three handle frames wide or high, the corner handles
				// are hidden so they do not overlap. The side handles then show only if they are
				// enabled. On a large enough owner every handle is visible, even when disabled.
				if( ( this.OriginRectangle.Width < ( this.FrameRectangle.Width * 3.0 ) ) ||
					( this.OriginRectangle.Height < ( this.FrameRectangle.Height * 3.0 ) ) )
				{
					if( ( this.PositionType == ElementPointPositionType.TopLeft ) ||
						( this.PositionType == ElementPointPositionType.BottomLeft ) ||
						( this.PositionType == ElementPointPositionType.TopRight ) ||
						( this.PositionType == ElementPointPositionType.BottomRight ) )
					{
						return false;
					}

					return this.Enabled;
				}

				return visible;
			}
		}
	}


	/// <summary>
	///	Represents a control point that is specific for ElementPolyspline objects.
	/// </summary>
	[Serializable]
	public sealed class PolysplineControlPoint : GeometryControlPoint, System.ICloneable
	{
		#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="PolysplineControlPoint"/> class.
		/// </summary>
		public PolysplineControlPoint( Polyspline geometry, int polysplinePointIndex ) :
			base( geometry )
		{
			// A closed polyspline has no fixed start or end, so any index from 0 to Count - 1 is
			// allowed. An open one excludes index 0, its start point.
			if( geometry.Closed )
			{
				if( ( polysplinePointIndex < 0 ) || ( polysplinePointIndex > ( geometry.Elements.Count - 1 ) ) )
				{
					throw new System.ArgumentException( "Specified polyspline point index must be greater or equal than 0 and less or equal than the number of polyspline points in the owner element", "polysplinePointIndex" );
				}
			}

			if( !geometry.Closed )
			{
				if( ( polysplinePointIndex < 1 ) || ( polysplinePointIndex > ( geometry.Elements.Count - 1 ) ) )
				{
					throw new System.ArgumentException( "Specified polyspline point index must be greater or equal than 1 and less than the number of polyspline points in the owner element (to exclude the start and end points of the ElementPolyspline object)", "polysplinePointIndex" );
				}
			}



			this.polysplinePointIndex = polysplinePointIndex;
		}
		#endregion

		/// <summary>
		/// Applies an offset to the specified geometry.
		/// </summary>
		/// <param name="geometry">The geometry to apply the offset to.</param>
		/// <param name="offset">The offset to apply.</param>
		protected override void ApplyOffset( IGeometryPrimitive geometry, Size2D offset )
		{
			Size2D invertedOffset = offset;
			if( this.Owner != null )
			{
				// The offset is mapped into the owner's untransformed space, because the points
				// are stored untransformed. Without an owner it is applied as given.
				invertedOffset = this.Owner.GetInvertedVector( invertedOffset );
			}

			Polyspline polyspline = geometry as Polyspline;
			// Assumes geometry is a Polyspline; any other type makes the cast yield null and the
			// access fail.
			Point2D point = polyspline.Points[ this.PolysplinePointIndex ];
			point.Offset( invertedOffset );
			// The moved point is written back so the change reaches the list even if the indexer
			// returns a copy.
			polyspline.Points[ this.PolysplinePointIndex ] = point;
		}

		#region GeometryControlPoint Members

		/// <summary>
		/// Clones the control point.
		/// </summary>
		/// <returns>The clone.</returns>
		public override object Clone()
		{
			// The clone shares this control point's geometry and goes through the same index
			// checks as the constructor.
			PolysplineControlPoint clone = new PolysplineControlPoint( this.Geometry, this.PolysplinePointIndex );

			clone.FillColor = this.FillColor;
			clone.OutlineColor = this.OutlineColor;
			clone.ShapeSize = this.ShapeSize;
			clone.ShapeType = this.ShapeType;
			clone.Locked = this.Locked;

			clone.rarelyModifiedPropertiesNeedSerialization = this.rarelyModifiedPropertiesNeedSerialization;

			return clone;
		}

		/// <summary>
		/// Gets the current location of the custom element point.
		/// </summary>
		/// <returns>The current location of the custom element point.</returns>
		protected override Point2D GetCustomElementPointLocation()
		{
			Point2D location = this.Geometry.Points[ this.PolysplinePointIndex ];

			if( this.Owner != null )
			{
				// The point is stored untransformed, so the owner's transform is applied to place
				// the control point on the drawn shape.
				location = this.Owner.GetTransformedPoint( location );
			}

			return location;
		}

		/// <summary>
		/// Gets the description of the control point.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		public override string Description
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return string.Format( "Polyspline shared point {0}", this.PolysplinePointIndex );
			}
		}


		#endregion

		#region Accessors
		/// <summary>
		/// Accesses the geometry that the control point moves.
		/// </summary>
		[Hookable( false ), Recordable( false ), System.ComponentModel.Browsable( false )]
		internal new Polyspline Geometry
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return base.Geometry as Polyspline;
			}

			[System.Diagnostics.DebuggerStepThrough]
			set
			{
				// A null geometry is rejected here. The getter returns null when the base geometry
				// is not a Polyspline.
				if( value == null )
				{
					throw new System.ArgumentNullException( "Geometry" );
				}

				base.Geometry = value;
			}
		}

		/// <summary>
		/// Gets the polyspline point index that the control point points to.
		/// </summary>
		[System.ComponentModel.Browsable( false )]
		public int PolysplinePointIndex
		{
			[System.Diagnostics.DebuggerStepThrough]
			get
			{
				return this.polysplinePointIndex;
			}
		}
		#endregion

		#region Member variables.
		/// <summary>
		/// Holds the index of the polyspline point that is represented by the control point.
		/// </summary>
		private int polysplinePointIndex;
		#endregion
	}
}
