namespace IxdaLio.DrariRix
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	using IxdaLio.DrariRix.Geometry2D;
	using IxdaLio.DrariRix.Measurement;
	using IxdaLio.Serialization;

	/// <summary>
	/// The RotationPoint class is a ElementPoint-derived class which
	/// represents the points found on elements which are used for element rotation.
	/// </summary>
	public sealed class RotationPoint : ElementPoint, ICloneable
	{
		#region Class Variables
		
		/// <summary>
		/// Represents the geometry primitive that is used when rendering the transformed 
		/// element indicating that the element is about to be rotated.
		/// NOTE: This is an interaction variable, it is valid only during interactive rotate.
		/// </summary>
		private IGeometryPrimitive frameRotatedElement = null;

		/// <summary>
		/// Represents the property used to display rotation hint lines.
		/// </summary>
		public static OutlineProperties HintOutlineProperties;
		
		/// <summary>
		/// Represents the last origin rectangle size that was saved before the 
		/// owning element size positions were changing.
		/// </summary>
		private Size2D lastSavedOriginRectangleSize = Size2D.Empty;
		
		/// <summary>
		/// This is a temporary element which holds the moved points so that it can
		/// be transformed in the rendering when the user is dragging around the point.
		/// </summary>
		private Shape shapeRotatedElement = null;

		#endregion
		
		#region Class Constructors
		
		/// <summary>
		/// Static constructor.
		/// </summary>
		static RotationPoint()
		{
			// Rotation hint outline properties.
			RotationPoint.HintOutlineProperties = new OutlineProperties();
			// Static defaults shared by every rotation point; DrawTool writes into this same
			// instance, so its dash style and weight change while drawing.
			RotationPoint.HintOutlineProperties.Localize(false);
			RotationPoint.HintOutlineProperties.Color = 
				Color.FromArgb(((int)(((byte)(192)))), Color.Black);
			RotationPoint.HintOutlineProperties.DashStyle = LineDashStyle.Dash;
			RotationPoint.HintOutlineProperties.JoinStyle = LineJoinStyle.Square;
			RotationPoint.HintOutlineProperties.EnableAntialiasing = true;
		}
		
		#endregion
		
		#region Constructors
		
		/// <summary>
		/// Default constructor.
		/// </summary>
		public RotationPoint()
			: base()
		{
			
		}
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public RotationPoint(ElementPointPositionType position)
			: base(position)
		{
			
			this.FillColor = Color.LightGreen;
			this.ShapeType = ElementPointShapeType.Circle;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		[Description("Constructor.")]
		private RotationPoint(StructuredDeserializationArchive archive)
			: base (archive)
		{
			// Starting from an empty saved size means the first size change compares against zero.
			this.lastSavedOriginRectangleSize = Size2D.Empty;
		}
		
		/// <summary>
		/// Constructor.
		/// </summary>
		public RotationPoint(ElementPointPositionType position, Point2DExtended offset)
			: base (position, offset)
		{
			this.FillColor = Color.LightGreen;
			this.ShapeType = ElementPointShapeType.Circle;
		}

		#endregion

		#region Class Properties
		
		/// <summary>
		/// Gets or sets whether the element points is copied rather than moved on 
		/// element drag and drop operations.
		/// </summary>
		[Hookable(false)]
		[Browsable(false)]
		public override bool CanCopyDuringDrag
		{
			get
			{
				return true;
			}
		}
		
		/// <summary>
		/// Gets the cursor that is used when the element point is clicked.
		/// </summary>
		[Hookable(false)]
		[Browsable(false)]
		public override Cursor ClickedCursor
		{
			get
			{
				if (this.Enabled)
					return(ElementPointCursorHelper.Rotate);
				else
					return(Cursors.No);
			}
		}

		/// <summary>
		/// Gets a string that represents the type of element point.
		/// </summary>
		[Browsable(false)]
		public override string Description
		{
			get
			{
				return("Rotation point");
			}
		}

		/// <summary>
		/// Gets the cursor that is used when element points are being dragged with 
		/// the Alt key pressed (for copying the element).
		/// </summary>
		[Browsable(false)]
		[Hookable(false)]
		public override Cursor DraggedCopyCursor
		{
			get
			{
				if (this.Enabled)
					return(ElementPointCursorHelper.RotateCopy);
				else
					return(Cursors.No);
			}
		}

		/// <summary>
		/// Gets the cursor that is used when element points are dragged.
		/// </summary>
		[Browsable(false)]
		[Hookable(false)]
		public override Cursor DraggedCursor
		{
			get
			{
				if (this.Enabled)
					return(ElementPointCursorHelper.Rotate);
				else
					return(Cursors.No);
			}
		}
		
		/// <summary>
		/// Gets whether the element can be transformed
		/// and whether points can be moved.
		/// </summary>
		[Browsable(false)]
		public override bool Enabled
		{
			get
			{
				// A point without an owner, or whose owner refuses rotation, is disabled and shows
				// the No cursor everywhere.
				if (this.Owner == null) return(false);
				if (!this.Owner.CanRotate()) return(false);
				return(true);
			}
		}

		/// <summary>
		/// Gets the cursor that is used when the point is being hovered.
		/// </summary>
		[Browsable(false)]
		[Hookable(false)]
		public override Cursor HoveredCursor
		{
			get
			{
				if (this.Enabled)
					return(ElementPointCursorHelper.RotateHover);
				else
					return(Cursors.No);
			}
		}

		/// <summary>
		/// Gets or sets the element this point belongs to.
		/// </summary>
		[Recordable(false)]
		[Hookable(false)]
		[Browsable(false)]
		public override Element Owner
		{
			get
			{
				return(base.Owner);
			}
			set
			{
				// Moving to a new owner removes the point from the old owner's RotationPoints and
				// adds it to the new one once; the Contains check stops a second add.
				if (base.Owner != value)
				{
					// Captured before base.Owner changes so the old owner can still be found for
					// removal.
					Element oldOwner = this.Owner;
					base.Owner = value;
					// Remove this point from the old owner.
					if (oldOwner != null)
						oldOwner.RotationPoints.Remove(this);
					// Add to the new owner.
					if (this.Owner != null && !this.Owner.RotationPoints.Contains(this))
						this.Owner.RotationPoints.Add(this);
				}
			}
		}

		/// <summary>
		/// Gets whether the element point is visible.
		/// </summary>
		[Browsable(false)]
		public override bool Visible
		{
			get
			{
				if (this.Owner == null || this.Owner.Page == null) return(false);
				
				bool visible = true;
				
				// When the owner shows no resize handles the rotation point is always visible;
				// otherwise it needs room next to them.
				if (!this.Owner.HasVisibleElementPoints(typeof(ResizeHandle))) return(visible);
				
				Rectangle2D rect = this.OriginRectangle;
				Rectangle2D frameRect = this.FrameRectangle;
				
				// Visible only when the owner is at least four frames wide and two frames high,
				// e.g. a 10 wide frame needs a width of 40 and a height of 20.
				if (rect.Width >= frameRect.Width * 4 && 
					rect.Height >= frameRect.Height * 2) return(visible);
				else return(false);
			}
		}

		#endregion
		
		#region Public Methods
		
		/// <summary>
		/// Clones the element point and returns a reference to the cloned object.
		/// </summary>
		public override object Clone()
		{
			// Owner and interaction state are not copied; the clone starts unowned.
			RotationPoint clonedElementPoint = new RotationPoint(this.PositionType, this.Offset);
			clonedElementPoint.FillColor    = this.FillColor;
			clonedElementPoint.OutlineColor = this.OutlineColor;
			clonedElementPoint.ShapeSize    = this.ShapeSize;
			clonedElementPoint.ShapeType    = this.ShapeType;
			clonedElementPoint.Locked       = this.Locked;
			clonedElementPoint.rarelyModifiedPropertiesNeedSerialization = this.rarelyModifiedPropertiesNeedSerialization;

			return(clonedElementPoint);
		}

		/// <summary>
		/// Deserializes the object using the given archive.
		/// </summary>
		[Description("Deserializes the object using the given archive.")]
		public override void Deserialize(StructuredDeserializationArchive archive)
		{
			base.Deserialize(archive);
			
			// Events are hooked here because the deserializing constructor does not go through
			// SetOwner.
			this.HookOwnerEvents();
		}

		/// <summary>
		/// Disposes of internal resources associated with the object.
		/// </summary>
		/// <remarks>When deriving this method, call the base class method after the
		/// deriving method finishes its work.</remarks>
		public override void Dispose()
		{
			try
			{
				if (!this.Disposed)
				{
					// Unhooked first so a disposed point no longer reacts to owner size changes.
					this.UnhookOwnerEvents();
				
					if (this.shapeRotatedElement != null)
					{
						this.shapeRotatedElement.Dispose();
						this.shapeRotatedElement = null;
					}
					
					if (this.frameRotatedElement != null)
					{
						if (this.frameRotatedElement is IDisposable)
							(this.frameRotatedElement as IDisposable).Dispose();
						this.frameRotatedElement = null;
					}
				}
			}
			finally
			{
				// Base disposal runs even if releasing the previews throws.
				base.Dispose();
			}
		}
		
		/// <summary>
		/// Draws an editor tool that is used for editing the transformed element point.
		/// </summary>
		public override void DrawTool(IRenderEngine engine, Size2D offset)
		{
			if (this.Owner == null) return;
			
			// Value of offset passed can be an empty size
			Point2D locationCurr = this.Location;
			Point2D locationNewCurr = locationCurr;
			locationNewCurr.Offset((Point2D)offset);			
			Point2D transformOrigin = this.Owner.PinPoint.Location;
			
			IRenderGraphics graphics = engine.Graphics;
			MeasurementUnitType unitType = graphics.UnitType;
			IRenderGraphicsState curState = graphics.SaveState();
			
			// Angle between where the point was and where the drag has moved it, measured around
			// the owner's pin point.
			Angle angleMoved = GenericGeometry2D.CalculateAngle(transformOrigin, locationCurr, locationNewCurr);
			Angle newElementAngle = this.Owner.Angle + angleMoved;
			
			// With no movement the preview is skipped and only the hint lines are drawn.
			if (!angleMoved.IsEmpty)
			{
				if (this.shapeRotatedElement != null)
				{
					// Transforms are cleared before and after so each frame rotates the preview
					// from its unrotated state rather than piling up turns.
					this.shapeRotatedElement.ClearTransforms();
					this.shapeRotatedElement.Rotate(angleMoved, 
					                                CoordinateConverter.ContainerToPage(this.Owner, this.Owner.Location));
					this.shapeRotatedElement.Render(engine);
					this.shapeRotatedElement.ClearTransforms();
					
				}
				else if (this.frameRotatedElement != null)
				{
					
					using (TransformOperationQueue transform = 
					       new TransformOperationQueue(unitType))
					{
						transform.Enqueue(new
						                  TransformRotate(angleMoved, 
						                                  CoordinateConverter.ContainerToPage(
						                                  	this.Owner, 
						                                  	this.Owner.Location)));
						graphics.Transform = transform.GetCompositeMatrix(unitType);
					}

					graphics.OutlineProperties = Element.FrameOutlineProperties;
					graphics.OutlineProperties.Color = Element.FrameNormalColor;
					this.frameRotatedElement.RenderOutline(graphics);

				}
			}

			// Above 100% zoom the line weight is converted back to original size so hint lines
			// keep their thickness as the view enlarges.
			ZoomLevel zoom = (ZoomLevel)Convert.ToDouble(graphics.ZoomLevel);
			
			graphics.Transform = null;
			graphics.OutlineProperties = RotationPoint.HintOutlineProperties; // Reset to default
			if (zoom.Value > 100) graphics.OutlineProperties.Weight = new LineWeight(zoom.ZoomedToOriginal(LineWeight.Normal.Weight));
			
			graphics.OutlineProperties.DashStyle = LineDashStyle.Solid;
			
			// Hint geometry is drawn in page coordinates, so all three points are converted before
			// use.
			locationCurr = CoordinateConverter.ContainerToPage(this.Owner, locationCurr);
			locationNewCurr = CoordinateConverter.ContainerToPage(this.Owner, locationNewCurr);
			transformOrigin = CoordinateConverter.ContainerToPage(this.Owner, transformOrigin);
			
			// Draw the line for the rotation hint
			graphics.DrawLine(transformOrigin.ToPointF(unitType), 
			                  locationNewCurr.ToPointF(unitType));
			
			// Initialize ellipse with center in the container this container and radius the 
			// same as between these points.
			MeasurementUnit lineDistance = new Line(locationCurr, transformOrigin).Length;
			graphics.OutlineProperties.DashStyle = LineDashStyle.Dash;					
			
			// Draw the ellipse for the rotation hint
			Rectangle2D ellipseBounds = Rectangle2D.FromLTRB((transformOrigin.X - lineDistance),
			                                                 (transformOrigin.Y - lineDistance),
			                                                 (transformOrigin.X + lineDistance),
			                                                 (transformOrigin.Y + lineDistance));
			graphics.DrawEllipse(ellipseBounds.ToRectangleF(unitType));		
			
			// Handle rotation hint intersecting lines.
			Element containerElement = this.Owner.Container as Element;
			Angle containerElementAngle = Angle.Degree0;
			// Sums the angles of every enclosing element so the cross lines follow the rotated
			// frame of the container chain.
			while (containerElement != null)
			{
				containerElementAngle += containerElement.Angle;
				containerElement = containerElement.Container as Element;
			}
			
			if (!containerElementAngle.IsEmpty)
			{
				using (Matrix intersectRotation = new Matrix())
				{
					intersectRotation.RotateAt((float)containerElementAngle.Degree, 
					                           transformOrigin.ToPointF(unitType), 
					                           MatrixOrder.Append);
					graphics.Transform = intersectRotation;
				}
			}
			
			// Draw the intersecting horizontal line
			if (Math.Round(newElementAngle.Degree) == 0 || 
			    Math.Round(newElementAngle.Degree) == 180)
			{
				graphics.OutlineProperties.DashStyle = LineDashStyle.Solid;
				graphics.OutlineProperties.Weight = new LineWeight(LineWeightType.Thick);
			}
			else
			{
				graphics.OutlineProperties.DashStyle = LineDashStyle.Dash;
				graphics.OutlineProperties.Weight = new LineWeight(LineWeightType.Normal);
			}

			if (zoom.Value > 100) graphics.OutlineProperties.Weight = 
				new LineWeight(zoom.ZoomedToOriginal(graphics.OutlineProperties.Weight.Weight));
			// Cross lines run to twice the radius on each side, reaching past the hint circle.
			Point2D horizontalLineStart = new Point2D(transformOrigin.X - lineDistance * 2, transformOrigin.Y);
			Point2D horizontalLineEnd = new Point2D(transformOrigin.X + lineDistance * 2, transformOrigin.Y);
			graphics.DrawLine(horizontalLineStart.ToPointF(unitType), 
			                  horizontalLineEnd.ToPointF(unitType));
			
			// Draw the intersecting vertical line 					
			if (Math.Round(newElementAngle.Degree) == 90 || 
			    Math.Round(newElementAngle.Degree) == 270)
			{
				graphics.OutlineProperties.DashStyle = LineDashStyle.Solid;
				graphics.OutlineProperties.Weight = new LineWeight(LineWeightType.Thick);
			}
			else
			{
				graphics.OutlineProperties.DashStyle = LineDashStyle.Dash;
				graphics.OutlineProperties.Weight = new LineWeight(LineWeightType.Normal);
			}
			if (zoom.Value > 100) graphics.OutlineProperties.Weight = 
				new LineWeight(zoom.ZoomedToOriginal(graphics.OutlineProperties.Weight.Weight));
			Point2D verticalLineStart = new Point2D(transformOrigin.X, transformOrigin.Y - lineDistance * 2);
			Point2D verticalLineEnd = new Point2D(transformOrigin.X, transformOrigin.Y + lineDistance * 2);
			graphics.DrawLine(verticalLineStart.ToPointF(unitType), 
			                  verticalLineEnd.ToPointF(unitType));
			
			// Restore state
			graphics.RestoreState(curState);
		}

		/// <summary>
		/// Ends an interactive move operation.
		/// </summary>
		public override void EndInteractiveMove()
		{
			// Discard the rotated element.
			if (this.shapeRotatedElement != null)
			{
				this.shapeRotatedElement.Dispose();
				this.shapeRotatedElement = null;
			}
			if (this.frameRotatedElement != null)
			{
				if (this.frameRotatedElement is IDisposable)
					(this.frameRotatedElement as IDisposable).Dispose();
				this.frameRotatedElement = null;
			}
			base.EndInteractiveMove();
		}
		
		/// <summary>
		/// Returns the element point location for the custom location.
		/// </summary>
		protected override Point2D GetCustomElementPointLocation()
		{
			if (this.Owner == null) return(Point2D.Empty);
			
			Point2D origin = this.Owner.PinPoint.Location;

			Rectangle2D originRect = this.OriginRectangle;
			MeasurementUnit radius;
			
			// An origin rectangle with both sides empty places the point on the pin point itself.
			if (!originRect.Width.IsEmpty || !originRect.Height.IsEmpty)
				radius = originRect.Width * (3.0 / 8d);
			else
				return(origin);
			
			Size2D frameSize = this.CalculateFrameSize((this.Owner != null && this.Owner.Page != null) ? 
			                                           this.Owner.Page.ZoomLevel : 
			                                           new ZoomLevel(100));
			// The radius is kept at least two frame widths so the point never sits on top of the
			// pin point.
			if (radius < frameSize.Width * 2) radius = frameSize.Width * 2;
			
			// The arc starts at 0 and sweeps by the owner's angle, so its end point follows the
			// element as it turns.
			Arc arc = new
				Arc(
					Rectangle2D.FromCenter(origin, new
					                       Size2D(radius * 2, radius * 2)),
					           0,
					           (float)this.Owner.Angle.Degree);
			
			return(arc.EndPoint);
		}

		/// <summary>
		/// Gets the tool bounding rectangle in container coordinates.
		/// </summary>
		public override Rectangle2D GetToolBoundingRectangle(Rectangle2D boundingRect, Size2D offset)
		{
			// Without an owner or an active preview, the base bounds are used.
			if (this.Owner == null ||
			    (this.shapeRotatedElement == null && this.frameRotatedElement == null))
				return base.GetToolBoundingRectangle(boundingRect, offset);

			IGeometryPrimitive renderArea;
			if (this.shapeRotatedElement != null)
			{
				renderArea = (IGeometryPrimitive)this.shapeRotatedElement.GetRenderArea(typeof(ElementPoint));
			}
			else
			{
				renderArea = this.frameRotatedElement.Bounds;
			}

			// Calculate tool bounding box both for the current and the original location.
			boundingRect = CoordinateConverter.ContainerToPage(
				(this.shapeRotatedElement != null)? this.shapeRotatedElement : this.Owner,
				renderArea).Bounds;

			// Calculate bounding box
			Point2D transformOrigin = this.Owner.PinPoint.Location;
			Point2D locationOrig = this.Location;
			Point2D locationCurr = this.Location;
			locationCurr.Offset((Point2D)offset);

			Angle angle = GenericGeometry2D.CalculateAngle(transformOrigin, locationOrig, locationCurr);

			transformOrigin = CoordinateConverter.ContainerToPage(this.Owner, transformOrigin);
			locationOrig = CoordinateConverter.ContainerToPage(this.Owner, locationOrig);
			locationCurr = CoordinateConverter.ContainerToPage(this.Owner, locationCurr);

			using (TransformOperationQueue transformQueue = new TransformOperationQueue())
			{
				TransformRotate rotation = new
					TransformRotate(angle,
					                CoordinateConverter.ContainerToPage(this.Owner, this.Owner.Location));
				transformQueue.Enqueue(rotation);
				boundingRect = boundingRect.Transform(transformQueue).Bounds;
			}
			
			// Union bounding rectangles with corresponding rotation hint area
			MeasurementUnit lineDistance = new Line(locationOrig, transformOrigin).Length * 4.0;
			Rectangle2D ellipseBounds = Rectangle2D.FromCenter(transformOrigin,
			                                                   new Size2D(lineDistance, lineDistance));
			Rectangle2D lineBounds = Rectangle2D.NormalizeRectangle(Rectangle2D.FromLTRB(transformOrigin.X,
			                                                                             transformOrigin.Y,
			                                                                             locationCurr.X,
			                                                                             locationCurr.Y));
			Rectangle2D hintBounds = Rectangle2D.Union(ellipseBounds,
			                                           lineBounds,
			                                           boundingRect.GetUnitType());
			
			boundingRect.Union(hintBounds);
			
			return (boundingRect);
		}
		
		private void HookOwnerEvents()
		{
			if (this.Owner != null)
			{
				this.Owner.SizePositionChanging += new
					EventHandler(OnOwnerSizePositionChanging);
				this.Owner.SizePositionChanged += new
					EventHandler(OnOwnerSizePositionChanged);
			}
		}
		
		/// <summary>
		/// Moves the element point relative to its current position, by the
		/// indicated offset.
		/// </summary>
		/// <param name="offset">The offset (in container coordinates), by which the elment point is
		/// moved.</param>
		public override void Move(Size2D offset)
		{
			if (this.Owner != null)
			{
				// Custom-positioned points whose owner supports the callback let the owner handle
				// the move entirely.
				if (this.PositionType == ElementPointPositionType.Custom &&
				    this.Owner.GetElementPointCallbackSupported(this))
				{
					this.Owner.MoveElementPointCallback(this, offset);
					return;
				}
				
				Point2D locationOrig = this.Location;
				Point2D locationCurr = locationOrig;
				locationCurr.Offset((Point2D)offset);
				
				Angle angle = GenericGeometry2D.CalculateAngle(this.Owner.PinPoint.Location,
				                                               locationOrig,
				                                               locationCurr);
				// For degree-based angles the result is snapped to a whole degree: e.g. 30 plus a
				// 12.6 drag gives 43, so the applied turn is 13.
				if (this.Owner.Angle.UnitType == AngleUnitType.Degree)
				{
					double originalAngleDegree      = this.Owner.Angle.Degree;
					double deltaAngleDegree         = Angle.ConvertValue(angle, AngleUnitType.Degree);
					
					double newAngleDegree           = Math.Round(originalAngleDegree + deltaAngleDegree);
					// The difference is taken in decimal to avoid leaving a binary fraction such
					// as 12.999999 on the snapped angle.
					angle = new Angle((double)((decimal)newAngleDegree - (decimal)originalAngleDegree), AngleUnitType.Degree);
				}
				
				// A drag that rounds back to the original angle applies no rotation.
				if (!angle.IsEmpty)
				{
					this.Owner.Rotate(angle);
				}
			}
		}

		private void OnOwnerSizePositionChanged(object sender, EventArgs e)
		{
			Size2D currRectSize = this.OriginRectangle.Size;
			// Visibility is re-announced only when the size crosses the four-frame-wide,
			// two-frame-high threshold in either direction.
			if (currRectSize != this.lastSavedOriginRectangleSize)
			{
				Rectangle2D frameRect = this.FrameRectangle;
				if (((currRectSize.Width < frameRect.Width * 4 ||
				      currRectSize.Height < frameRect.Height * 2) &&
				     (this.lastSavedOriginRectangleSize.Width >= frameRect.Width * 4 &&
				      this.lastSavedOriginRectangleSize.Height >= frameRect.Width * 2)) ||
				    ((this.lastSavedOriginRectangleSize.Width < frameRect.Width * 4 ||
				      this.lastSavedOriginRectangleSize.Height < frameRect.Height * 2) &&
				     (currRectSize.Width >= frameRect.Width * 4 &&
				      currRectSize.Height >= frameRect.Width * 2)))
				{
					this.Owner.ElementPointsChanging(this.Owner,
					                                 typeof(RotationPoint),
					                                 new PropertyChangedEventArgs("Visible"));
					this.Owner.ElementPointsChanged(this.Owner,
					                                typeof(RotationPoint),
					                                new PropertyChangedEventArgs("Visible"));
				}
			}
		}
		
		private void OnOwnerSizePositionChanging(object sender, EventArgs e)
		{
			// Stores the size before the change so the handler after it can detect a threshold
			// crossing.
			this.lastSavedOriginRectangleSize = this.OriginRectangle.Size;
		}

		/// <summary>
		/// Sets the element this point belongs to.
		/// </summary>
		/// <param name="owner">The owner of the element point.</param>
		/// <remarks>Does not add "ownedElement" to the owner's collection.</remarks>
		protected internal override void SetOwner(Element owner)
		{
			// Events are moved from the old owner to the new one, so the point never listens to
			// both.
			this.UnhookOwnerEvents();
			base.SetOwner(owner);
			this.HookOwnerEvents();
		}

		/// <summary>
		/// Starts an interactive move operation.
		/// </summary>
		public override void StartInteractiveMove()
		{
			base.StartInteractiveMove();

			// Pictures and owners whose geometry has more than seven entries preview only a
			// rotated frame outline instead of a cloned shape.
			if (this.Owner is ElementPicture || this.Owner.GetGeometry(false).Length > 7)
			{
				this.frameRotatedElement = Owner.GetTransformedGeometryPrimitive(this.Owner.FrameRectangle);
				this.frameRotatedElement = CoordinateConverter.ContainerToPage(this.Owner, this.frameRotatedElement);

				return;
			}
			
			// Clone the element, will be used for preview on user rotation.
			this.shapeRotatedElement = new Shape();
			// The preview is a combined copy of the owner, so styling it below leaves the owner
			// untouched.
			this.shapeRotatedElement.Combine(new SimpleElementCollection(this.Owner), false, false);
			
			// Style the clone to high-light the preview effect.
			foreach (ShapePrimitive primitive in this.shapeRotatedElement.Primitives)
			{
				// Primitives without a style get a copy of the shape style so the changes below
				// apply to that primitive alone.
				if (primitive.Style == null)
					primitive.Style = this.shapeRotatedElement.Style.Clone() as Style;

				primitive.Style.OutlineProperties.DashStyle = LineDashStyle.Dash;
				Color locColor = Element.FrameNormalColor;
				primitive.Style.OutlineProperties.Color = locColor;
				locColor = primitive.Style.FillProperties.Color;
				// Fill, end color and text are set to alpha 128, about half transparent, to mark
				// the preview.
				primitive.Style.FillProperties.Color = Color.FromArgb(128,
				                                                      (int)locColor.R,
				                                                      (int)locColor.G,
				                                                      (int)locColor.B);
				locColor = primitive.Style.FillProperties.EndColor;
				primitive.Style.FillProperties.EndColor = Color.FromArgb(128,
				                                                         (int)locColor.R,
				                                                         (int)locColor.G,
				                                                         (int)locColor.B);
				locColor = primitive.Style.TextProperties.Color;
				primitive.Style.TextProperties.Color = Color.FromArgb(128,
				                                                      (int)locColor.R,
				                                                      (int)locColor.G,
				                                                      (int)locColor.B);
			}
			
			// Scale to size on page.
			float scale = (float)this.Owner.Page.PageSize.Scale.Value;
			// Scaled by the page scale so the preview matches the owner's size on the page.
			this.shapeRotatedElement.Scale(scale, scale, Point2D.Empty);
			
		}

		private void UnhookOwnerEvents()
		{
			if (this.Owner != null)
			{
				this.Owner.SizePositionChanging -= new
					EventHandler(OnOwnerSizePositionChanging);
				this.Owner.SizePositionChanged -= new
					EventHandler(OnOwnerSizePositionChanged);
			}
		}

		#endregion
	}
}
