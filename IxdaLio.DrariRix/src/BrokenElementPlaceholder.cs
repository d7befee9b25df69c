using System;
using System.ComponentModel;
using IxdaLio.DrariRix.Geometry2D;
using System.Drawing;
using IxdaLio.DrariRix.Measurement;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Serves as a placeholder for broken elements, which couldn't be deserialized.
	/// </summary>
	/// <remarks>
	/// When <see cref="IxdaLio.Serialization.DeserializationArchive"/> fails to instantiate an element from a BLOB, then it automatically
	/// creates an element defined by this class and tries to initialize it with the same BLOB. This placeholder element tries to restore
	/// frame location and size from a stored cache.
	/// </remarks>	
	[Serializable]	
	internal class BrokenElementPlaceholder : Element
	{
		private Rectangle2D boundingRect;

		#region Construction and Destruction

		public BrokenElementPlaceholder()
		{
			boundingRect = Rectangle2D.Empty;
		}

		public BrokenElementPlaceholder(Rectangle2D boundingRect)
		{
			this.boundingRect = boundingRect;
		}

		/// <summary>
		/// Deserializes a placeholder element from the current archive.
		/// </summary>
		/// <param name="archive">Archive to read from.</param>
		[Description("Constructor.")]
		protected BrokenElementPlaceholder(IxdaLio.Serialization.StructuredDeserializationArchive archive) : base(archive) {}

		#endregion
		#region Cloneable Overrides

		/// <summary>
		/// Shallow copies this object to the specified object.
		/// </summary>
		/// <param name="shallowCopy">The object receiving the copy.</param>
		/// <param name="resetNontransferableData">if set to <c>true</c> all data that shouldn't be copied between objects will be reset. Applications shouldn't use <b>false</b> for this parameter.</param>
		protected override void CloneInternals(BaseObject shallowCopy, bool resetNontransferableData)
		{
			base.CloneInternals(shallowCopy, resetNontransferableData);

			if (shallowCopy is BrokenElementPlaceholder)
			{
				BrokenElementPlaceholder placeholder = (BrokenElementPlaceholder) shallowCopy;
				// Only the rectangle is copied here. The setter raises change events on the copy.
				placeholder.BoundingRectangle = BoundingRectangle;
			}
		}

		#endregion
		#region Serialization and Deserialization

		/// <summary>
		/// Deserializes the object info part for the placeholder.
		/// </summary>
		/// <param name="archive">Deserialization archive.</param>
		[Description("Deserializes the object info part for the element.")]
		protected override void DeserializeObjectInfo(IxdaLio.Serialization.StructuredDeserializationArchive archive)
		{
			base.DeserializeObjectInfo (archive);

			// The cache keys are tried in a fixed order. FrameRectangle is already local, while
			// the later keys hold transformed rectangles and are inverted back to local
			// coordinates first.
			if (Cache.Contains("FrameRectangle"))
			{
				boundingRect = (Rectangle2D) Cache["FrameRectangle"];
			}
			else if (Cache.Contains("FrameRectangleBounds"))
			{
				boundingRect = GetInvertedGeometryPrimitive((Rectangle2D) Cache["FrameRectangleBounds"]).Bounds;
			}
			else if (Cache.Contains("Bounds"))
			{
				boundingRect = GetInvertedGeometryPrimitive((Rectangle2D) Cache["Bounds"]).Bounds;
			}
			else if (Cache.Contains("RenderArea_None"))
			{
				boundingRect = GetInvertedGeometryPrimitive((Rectangle2D) Cache["RenderArea_None"]).Bounds;
			}
			else
			{
				// If no geometry was cached, the default size is placed at the origin, so the
				// placeholder still has a visible, selectable area.
				boundingRect = new Rectangle2D(Point2D.Empty, GetDefaultElementSizeToInitializeCoordinates());
			}

			// Only the frame is drawn when selected, and nothing extra is drawn in the normal
			// state, since DrawShape already draws the box.
			Behavior.ShowInNormalState = ShowElementAttributes.None;
			Behavior.ShowInSelectedState = ShowElementAttributes.Frame;
		}

		#endregion
		#region Element Overrides

		/// <summary>
		/// Draws a placeholder shape on the provided rendering engine.
		/// </summary>
		/// <param name="engine">Rendering engine.</param>
		protected internal override void DrawShape(IRenderEngine engine)
		{
			Rectangle2D renderRect = BoundingRectangle;

			engine.Graphics.OutlineProperties.Color = Color.Red;
			engine.Graphics.OutlineProperties.Weight = LineWeight.Thick;
			Rendering.DrawRectangle(engine, renderRect);

			Rendering.DrawLine(engine, new Point2D(renderRect.Left, renderRect.Top), new Point2D(renderRect.Right, renderRect.Bottom));
			Rendering.DrawLine(engine, new Point2D(renderRect.Right, renderRect.Top), new Point2D(renderRect.Left, renderRect.Bottom));
		}

		/// <summary>
		/// Gets a read-only collection of view properties needed to display an object in a Cycad hosting environment (such as a property browser).
		/// </summary>
		/// <param name="context">Describes a context of the attribute, i.e. its parent component.</param>
		/// <param name="filter">Attribute filter array. A property is returned in the view if it's attributes include ALL of the attributes in this list. If null all properties are returned.</param>
		/// <returns>Read-only collection of view properties available for this object.</returns>
		protected internal override System.ComponentModel.PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, Attribute [] filter)
		{
			// Every property is wrapped as read-only, because the original element's data cannot
			// be edited through the placeholder.
			return Utility.ReadOnlyPropertyDescriptor.ConvertToReadOnly(base.GetProperties (context, filter));
		}

		/// <summary>
		/// Moves the placeholder around to the specified relative position.
		/// </summary>
		/// <param name="offsetX">X coordinate of movement vector.</param>
		/// <param name="offsetY">Y coordinate of movement vector.</param>
		/// <returns><b>True</b> if the move was successful.</returns>
		public override bool Move(IMeasurementUnit offsetX, IMeasurementUnit offsetY)
		{
			// A zero offset returns true without calling CanMove and without raising any events.
			if (offsetX.Value != 0 || offsetY.Value != 0)
			{
				if (!CanMove(offsetX, offsetY))
				{
					return false;
				}

				// The offset arrives in transformed space and is inverted into the local space of
				// BoundingRectangle before it is applied.
				Point2D vector = GetInvertedVector(
					new Point2D(offsetX, offsetY));

				Rectangle2D rect = BoundingRectangle;
				rect.Offset(vector);

				// The flag is set only around the setter so other cached geometry survives a pure
				// move. The finally block clears it even if a handler throws.
				KeepCachedGeometryOnMove = true;
				try
				{
					BoundingRectangle = rect;
				}
				finally
				{
					KeepCachedGeometryOnMove = false;
				}
			}

			return true;
		}

		/// <summary>
		/// Invalidates the cached information on this placeholder.
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected override void OnInvalidated(EventArgs e)
		{
			// The render area events bracket the cache removal and base call, so listeners see the
			// old area before and the new one after.
			RaiseRenderAreaChangingEvent();

			// these are not valid after invalidation
			Cache.Remove("ElementGeometry", true);
			// Bounds is removed with a different flag than the other entries.
			Cache.Remove("Bounds", false);
			Cache.Remove("HitTestArea", true);
			Cache.Remove("RenderArea", true);

			base.OnInvalidated (e);

			RaiseRenderAreaChangedEvent();
		}

		/// <summary>
		/// Scales the placeholder by the given factors relative to the given point.
		/// </summary>
		/// <param name="scaleX">Horizontal scale.</param>
		/// <param name="scaleY">Vertical scale.</param>
		/// <param name="point">Point defining the location of the scale.</param>
		/// <returns><b>True</b> if scaling was succesful.</returns>
		public override bool Scale(float scaleX, float scaleY, Point2D point)
		{
			// An identity scale returns true without calling CanScale and without any change.
			if (scaleX != 1 || scaleY != 1)
			{
				if(!CanScale(scaleX, scaleY, point))
				{
					return false;
				}

				// The scale origin is turned into local coordinates so it matches
				// BoundingRectangle.
				point = GetInvertedPoint(point);

				Rectangle2D boundingRect = BoundingRectangle;
				boundingRect.Scale(scaleX, scaleY, point);
				BoundingRectangle = boundingRect;
			}

			return true;
		}

		/// <summary>
		/// Transforms the bouding rectangle.
		/// </summary>
		/// <param name="operation">Operation to transform.</param>
		protected virtual void TransformBoundingRectangle(ITransformOperation operation)
		{
			// An empty operation is skipped without allocating a queue.
			if (!operation.IsEmpty)
			{
				// The queue uses the element's unit type, so the rectangle is transformed in the
				// same units that it stores.
				TransformOperationQueue queue = new TransformOperationQueue(UnitType);
				using (queue)
				{
					queue.Enqueue(operation);
					BoundingRectangle = BoundingRectangle.Transform(queue).Bounds;
				}
			}
		}

		#endregion
		#region Public Properties

		/// <summary>
		/// The element's bounding rectangle.
		/// </summary>
		[Description("The element's bounding rectangle."), Browsable(false), Recordable(true)]
		protected Rectangle2D BoundingRectangle
		{
			get
			{
				return boundingRect;
			}
			set
			{
				// Events fire only on a real change, and Changing is raised before the field is
				// written, so handlers can still read the old rectangle.
				if (boundingRect != value)
				{
					RaisePropertyChangingEvent("BoundingRectangle");
					RaiseSizePositionChangingEvent();

					this.boundingRect = value;

					RaiseSizePositionChangedEvent();
					RaisePropertyChangedEvent("BoundingRectangle");
				}
			}
		}

		/// <summary>
		/// Gets bounds of the placeholder in local coordinates.
		/// </summary>
		/// <value>Bounding rectangle of placeholder.</value>
		[Browsable(false), Recordable(false), Hookable(false)]
		public override Rectangle2D Bounds
		{
			get
			{
				// A disposed or disposing element reports empty bounds instead of reaching its
				// cache.
				if (Disposed || Disposing)
				{
					return Rectangle2D.Empty;
				}
				
				if (Cache.Contains("Bounds"))
				{
					return (Rectangle2D) Cache["Bounds"];
				}
		        
				Rectangle2D bounds = GetTransformedGeometryPrimitiveBounds(BoundingRectangle);

				// When text with margins is present, the bounds grow to include the text's minimum
				// rectangle. This keeps text outside the box inside the reported bounds.
				if (this.Text.Length > 0 && !this.Style.TextProperties.Margins.IsEmpty)
				{
					using (ElementParagraphText paragraph = new ElementParagraphText(this.Text, BoundingRectangle))
					{
						paragraph.ProxyOwner = this;
						ParagraphText pt = paragraph.GetGeometry(true)[0] as ParagraphText;
				        bounds.Union(GetTransformedGeometryPrimitiveBounds(pt.MinBoundingRectangle));
					}
				}
				// The result is cached until OnInvalidated removes the Bounds entry.
				Cache.Add("Bounds", bounds, true);
				return bounds;
			}
		}

		/// <summary>
		/// Gets read-only ElementCapabilities describing the behavioral capabilities of this element type.
		/// </summary>
		[Description("The read-only set of flags that define built-in capabilities of this element."),
		Category("Behavior"), ReadOnly(true)]
		public override ElementCapabilities Capabilities
		{
			// Only selection and the context menu are declared as capabilities. Moving, scaling
			// and resizing go through the overrides in this class.
			get { return ElementCapabilities.CanSelect | ElementCapabilities.CanShowContextMenu; }
		}

		/// <summary>
		/// Gets the bounding rectangle of the frame.
		/// </summary>
		[Browsable(false)]
		protected internal override Rectangle2D FrameRectangle
		{
			get
			{
				return BoundingRectangle;
			}
		}

		/// <summary>
		/// Gets the Element shape type.
		/// </summary>
		[Description("The element's shape type."), Category("Behavior"), Browsable(false)]
		public override ElementShapeType ShapeType
		{
			get { return ElementShapeType.TwoDimensional; }
		}

		/// <summary>
		/// The size, or domain of this element.
		/// </summary>
		/// <remarks>
		/// Used primarily to create resizeable elements.
		/// </remarks>
		public override Size2D Size
		{
			get { return base.Size; }
			set
			{
				// Negative sizes are refused before any event fires, so no PropertyChanging is
				// raised for a rejected value.
				if (value.Width < MeasurementUnit.Empty || value.Height < MeasurementUnit.Empty)
				{
					throw new ArgumentException("Element width and height must be non-negative.", "value");
				}

				RaisePropertyChangingEvent("Size");
				bool successful = true;
				if (Size != value) 
				{
					// Scale ratio per axis: both sides non-empty gives new/old, one empty gives 0,
					// both empty gives 1. For example 20 over 10 gives 2, while a change from
					// empty to 5 gives 0.
					float scaleX = (float)(
						!value.Width.IsEmpty && !Width.IsEmpty ?
						new Scale(value.Width, Width).Value :
						(!value.Width.IsEmpty || !Width.IsEmpty ? 0f : 1f));

					float scaleY = (float)(
						!value.Height.IsEmpty && !Height.IsEmpty ?
						new Scale(value.Height, Height).Value :
						(!value.Height.IsEmpty || !Height.IsEmpty ? 0f : 1f));
				
					// The center is tested in transformed coordinates, but the new rectangle below
					// is built around the untransformed center, so the element keeps its center
					// while it resizes.
					Point2D point = GetTransformedPoint(BoundingRectangle.Center);
					if (CanScale(scaleX, scaleY, point))
					{
						Rectangle2D bRect = BoundingRectangle;
						// the rect is initially empty (no location has been speccified)
						if (bRect.IsEmpty)
						{
							BoundingRectangle = new Rectangle2D(Point2D.Empty, value);
						}
						else
						{
							BoundingRectangle = Rectangle2D.FromCenter(
								BoundingRectangle.Center, value);
						}
					}
					else
					{
						successful = false;
					}

					// On a refused resize, Changed is raised here and the block below is skipped,
					// so each Changing still gets exactly one Changed.
					if (!successful)
					{
						RaisePropertyChangedEvent("Size");
					}
				}
				// This also runs when the size is unchanged, which only refreshes the unit types
				// and raises Changed.
				if (successful)
				{
					if (!value.Width.IsEmpty)
					{
						WidthUnitType = (int) value.Width.UnitType;
					}
					if (!value.Height.IsEmpty)
					{
						HeightUnitType = (int) value.Height.UnitType;
					}
					RaisePropertyChangedEvent("Size");
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the UnitType of the element. This controls the base unit system (English or SI) used by the element.
		/// </summary>
		public override MeasurementUnitType UnitType
		{
			// The unit type is read from the rectangle, so UnitType and BoundingRectangle always
			// agree.
			get { return boundingRect.GetUnitType(); }
			set
			{
				RaisePropertyChangingEvent("UnitType");
				base.UnitType = value;
				// base.UnitType is set first, then the rectangle is converted, so both use the new
				// unit.
				boundingRect.SetUnitType(value);
				RaisePropertyChangedEvent("UnitType");
			}
		}

		#endregion
	}
}
