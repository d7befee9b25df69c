using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using IxdaLio.Utility;
using IxdaLio.DrariRix.Measurement;
using IxdaLio.DrariRix.Geometry2D;
using IxdaLio.Serialization;
using IxdaLio.DrariRix.Design;

namespace IxdaLio.DrariRix
{
	/// <summary>
	/// Represents the base for all diagram elements.
	/// </summary>
	public abstract partial class Element: BaseObject, ITraversableHierarchicalObject
	{
		#region Public methods ------------------------------------------------
 
		/// <summary>
		/// Gets the bounding rectangle of all element points of the specified type in 
		/// logical coordinate system without taking transform queue into account.
		/// </summary>
		/// <param name="elementPointType">Type of element points.</param>
		/// <param name="onlyVisible">true if only visible element points should be taken into account; otherwise, false.</param>
		/// <param name="selected">If true selection network is taken into account; otherwise, normal appearance network is taken into account.</param>
		/// <returns>Combined bounding rectangle of all element points of the specified type.</returns>
		public virtual Rectangle2D GetElementPointsBounds(Type elementPointType, bool onlyVisible, bool selected)
		{			
			if (elementPointType == null)
				throw new ArgumentNullException("elementPointType");

			// When onlyVisible is false the key ends in "All" and ignores selected, so both
			// selection states share one cache entry, which is correct because visibility is not
			// consulted then.
			string key = string.Format("ElementPointsBounds_{0}_{1}", elementPointType.Name, (onlyVisible ? (selected ? "Selected" : "Normal"): "All"));

			if (Cache.Contains(key))
				return (Rectangle2D)Cache[key];
						
			Rectangle2D bounds = Rectangle2D.Empty;

			// If any of element points of this type is visible
			if (!onlyVisible || this.HasVisibleElementPoints(elementPointType, selected))
			{
				bool emptyBounds = false;
				// A request for the base ElementPoint type matches every kind of point below.
				// Otherwise a kind is included when the requested type is that kind, an ancestor
				// of it, or derived from it.
				bool allPoints = elementPointType == typeof(ElementPoint);
				Rectangle2D elOriginRect = this.ElementPointsOriginRectangle;

				// Pin point
				if (allPoints || elementPointType == typeof(ElementPinPoint) || 
					typeof(ElementPinPoint).IsSubclassOf(elementPointType) || elementPointType.IsSubclassOf(typeof(ElementPinPoint)))
				{
					if (!onlyVisible || this.HasVisibleElementPoints(typeof(ElementPinPoint), selected))
					{					
						ElementPinPoint pinPoint = this.PinPoint;

						// Only the concrete pin point's own type is tested here. Asking for an
						// unrelated sibling subtype of ElementPinPoint therefore contributes
						// nothing.
						if (elementPointType == pinPoint.GetType() || pinPoint.GetType().IsSubclassOf(elementPointType))
						{
							// emptyBounds does not mean the result is empty. It means at least one
							// matching point exists, so the handle frame around the origin
							// rectangle must be added at the end.
							emptyBounds = true;
							
							// If pin point is outside element geometry
							if (pinPoint.PositionType == ElementPointPositionType.Custom || 
								!pinPoint.Offset.IsEmpty)
							{
								Point2D pinPointLoc = this.GetInvertedPoint(pinPoint.Location);
							
								// The point is compared in untransformed space against the origin
								// rectangle, but its transformed Bounds are what gets added.
								if (!elOriginRect.Contains(pinPointLoc))
									bounds.Union(pinPoint.Bounds);
							}
						}
					}
				}

				// Rotation point(s)
				if (allPoints || elementPointType == typeof(RotationPoint) || 
					typeof(RotationPoint).IsSubclassOf(elementPointType) || elementPointType.IsSubclassOf(typeof(RotationPoint)))
				{
					if (!onlyVisible || this.HasVisibleElementPoints(typeof(RotationPoint), selected))
					{
						// A matching kind with no rotation points leaves the handle frame off.
						// This assignment overwrites any value set by the pin point block.
						emptyBounds = this.RotationPoints.Count > 0;

						// Rotation points are measured individually unless the shape is fixed with
						// a centred, unoffset pin point.
						if (this.ShapeType != ElementShapeType.Fixed || (this.PinPoint.PositionType != ElementPointPositionType.MiddleCenter ||
							!this.PinPoint.Offset.IsEmpty))
						{
							foreach (RotationPoint p in this.RotationPoints)
							{
								if (elementPointType == p.GetType() || p.GetType().IsSubclassOf(elementPointType))
								{
									if (!onlyVisible || p.Visible)
									{									
										Point2D pLoc = GetInvertedPoint(p.Location);
							
										if (!elOriginRect.Contains(pLoc))
											bounds.Union(p.Bounds);
									}
								}
							}
						}
					}
				}

				// Connection point
				if (allPoints || elementPointType == typeof(ConnectionPoint) || 
					typeof(ConnectionPoint).IsSubclassOf(elementPointType) || elementPointType.IsSubclassOf(typeof(ConnectionPoint)))
				{
					if (!onlyVisible || this.HasVisibleElementPoints(typeof(ConnectionPoint), selected))
					{
						foreach (ConnectionPoint p in this.ConnectionPoints)
						{
							if (elementPointType == p.GetType() || p.GetType().IsSubclassOf(elementPointType))
							{
								if (!onlyVisible || p.Visible)
								{
									emptyBounds = true;
									
									// If connection point outside element geometry
									if (p.PositionType == ElementPointPositionType.Custom || 
										!p.Offset.IsEmpty)
									{
										Point2D pLoc = this.GetInvertedPoint(p.Location);
							
										if (!elOriginRect.Contains(pLoc))
											bounds.Union(p.Bounds);
									}
								}
							}
						}
					}
				}

				// Geometry adjustment point
				if (allPoints || elementPointType == typeof(ControlPoint) || 
					typeof(ControlPoint).IsSubclassOf(elementPointType) || elementPointType.IsSubclassOf(typeof(ControlPoint)))
				{
					if (!onlyVisible || this.HasVisibleElementPoints(typeof(ControlPoint), selected))
					{
						// In visible-only mode, the geometry and custom control point groups are
						// each gated by the behaviour flags for the current state. With
						// onlyVisible false, both groups always count.
						bool setGeometryControlPoints = !onlyVisible || (selected ? 
							(this.Behavior.ShowInSelectedState & ShowElementAttributes.GeometryControlPoints) != 0: 
							(this.Behavior.ShowInNormalState & ShowElementAttributes.GeometryControlPoints) != 0);

						bool setCustomControlPoints = !onlyVisible || (selected ? 
							(this.Behavior.ShowInSelectedState & ShowElementAttributes.CustomControlPoints) != 0: 
							(this.Behavior.ShowInNormalState & ShowElementAttributes.CustomControlPoints) != 0);

						foreach (ControlPoint p in this.ControlPoints)
						{							
							bool isGeometryAdjustmentPoint = p is IGeometryControlPoint;
							
							if ((setGeometryControlPoints && isGeometryAdjustmentPoint) || 
								(setCustomControlPoints && !isGeometryAdjustmentPoint))
							{
								// Any control point in an enabled group turns on the handle frame,
								// even one whose type does not match the request.
								emptyBounds = true;

								if (elementPointType == p.GetType() || p.GetType().IsSubclassOf(elementPointType))
								{
									if (!onlyVisible || p.Visible)
									{
										Point2D pLoc = this.GetInvertedPoint(p.Location);
							
										if (!elOriginRect.Contains(pLoc))
											bounds.Union(p.Bounds);
									}
								}
							}
						}
					}
				}

				// Resize handle
				if (!emptyBounds)
				{
					if (allPoints || elementPointType == typeof(ResizeHandle) || 
						typeof(ResizeHandle).IsSubclassOf(elementPointType) || elementPointType.IsSubclassOf(typeof(ResizeHandle)))
					{
						if (!onlyVisible || this.HasVisibleElementPoints(typeof(ResizeHandle), selected))
							emptyBounds = true;
					}
				}

				// Plug point
				if (!emptyBounds)
				{
					if (allPoints || elementPointType == typeof(PlugPoint) || 
						typeof(PlugPoint).IsSubclassOf(elementPointType) || elementPointType.IsSubclassOf(typeof(PlugPoint)))
					{
						if (!onlyVisible || this.HasVisibleElementPoints(typeof(PlugPoint), selected))
							emptyBounds = true;
					}
				}

				// If we have to set bounds
				if (emptyBounds)
				{
					// Adjust element bounds size according to 15-pixel tangent point handles size
					Size2D boundsSize = elOriginRect.Size;

					// Convert bounds size to output size
					boundsSize = CoordinateConverter.ContainerToPage(this, boundsSize);

					// If not in export mode output size is zoomed size
					if (this.Page != null)
						boundsSize = this.Page.ZoomLevel.OriginalToZoomed(boundsSize);

					// Inflate it according to tangent point
					boundsSize.Width  = boundsSize.Width + Measurement.UnitPixel.FromPixel(15, UnitType);
					// The conversion order must stay container to page, then zoom, then add
					// pixels, then unzoom, then page to container. Adding the pixels before
					// zooming would scale the margin with the zoom.
					boundsSize.Height = boundsSize.Height + Measurement.UnitPixel.FromPixel(15, UnitType);

					// If not in export mode convert it back to original size
					if (this.Page != null)
						boundsSize = this.Page.ZoomLevel.ZoomedToOriginal(boundsSize);

					// Convert local output size to container container size
					boundsSize = CoordinateConverter.PageToContainer(this, boundsSize);

					// Create bounds rectangle by specifying its size and center
					Rectangle2D elHandlesBounds = Rectangle2D.FromCenter(elOriginRect.Center, boundsSize);

					// Transform elementPointsBounds
					elHandlesBounds = this.GetTransformedGeometryPrimitiveBounds(elHandlesBounds);

					// This way of adjusting bounds ensures that it will be properly transformed
					bounds.Union(elHandlesBounds); 
				}

				// Set unit type one last time
				bounds.SetUnitType(this.UnitType);
			}

			// An empty result is cached as well, so repeated queries for absent point types stay
			// cheap.
			Cache.Add(key, bounds, true);

			return bounds;
		}

		/// <summary>
		/// Gets the bounding rectangle of this element frame rectangle in parent coordinate system of logical 
		/// size with stroke weight taken into account without taking transform queue into account.
		/// </summary>
		/// <returns>Bounding rectangle of this element frame rectangle.</returns>
		public Rectangle2D GetFrameRectangleBounds()
		{
			if (Cache.Contains("FrameRectangleBounds"))
				return (Rectangle2D)Cache["FrameRectangleBounds"];
			
			Rectangle2D bounds = this.FrameRectangle;
			
			// If frame rectangle is not empty
			if (!bounds.Width.IsEmpty || !bounds.Height.IsEmpty)
			{
				// If frame rectangle is degenerated to a line
				if (bounds.Width.IsEmpty || bounds.Height.IsEmpty)
				{
					// Create line element geometry
					Line line = new Line(bounds.Location,
						new Point2D(bounds.Right, bounds.Bottom));

					// And define bounds accordingly
					bounds = this.GetTransformedGeometryPrimitiveBounds(line);
				}
				else
					bounds = this.GetTransformedGeometryPrimitiveBounds(bounds);
			}

			bounds.SetUnitType(this.UnitType);

			Cache.Add("FrameRectangleBounds", bounds, true);

			return bounds;
		}

		/// <summary>
		/// Gets the bounding rectangle of this element frame rectangle in parent coordinate system of logical 
		/// size with stroke weight taken into account taking transform queue into account.
		/// </summary>
		/// <returns>Render area of this element frame rectangle.</returns>
		protected internal Rectangle2D GetFrameRectangleRenderArea()
		{
			return GetFrameRectangleRenderArea(Selected);
		}
		 
		/// <summary>
		/// Gets the bounding rectangle of this element frame rectangle in parent coordinate system of logical 
		/// size with stroke weight taken into account taking transform queue into account.
		/// </summary>
		/// <param name="selected">If true selection network is taken into account; otherwise, normal appearance network is taken into account.</param>
		/// <returns>Render area of this element frame rectangle.</returns>
		protected internal virtual Rectangle2D GetFrameRectangleRenderArea(bool selected)
		{		
			string key = string.Format("FrameRectangleBounds_RenderArea_{0}", (selected ? "Selected" : "Normal"));

			if (Cache.Contains(key))
				return (Rectangle2D)Cache[key];
			
			Rectangle2D renderArea = Rectangle2D.Empty;

			if (HasVisibleFrame(selected))
			{
				renderArea = GetFrameRectangleBounds();

				// A visible frame whose bounds are empty is still given an area by inflating it by
				// the outline weight converted to container units, so that it gets redrawn.
				if (renderArea.IsEmpty)
				{
					MeasurementUnit weight = Element.FrameOutlineProperties.Weight.Weight;
					Size2D size = new Size2D(weight, weight);
					size = CoordinateConverter.PageToContainer(this, size);
					renderArea.Inflate(size);
					renderArea.SetUnitType(UnitType);
				}
			}

			Cache.Add(key, renderArea, true);

			return renderArea;
		}

		/// <summary>
		/// Gets the geometry of this element.
		/// </summary>
		/// <param name="includeElementText">true if the geometry returned has to include geometry of this <see cref="Element"/> ElementText; otherwise false.</param>
		/// <returns>Array of elements of type <see cref="IGeometryPrimitive"/> describing geometry of this element.</returns>
		protected internal virtual IGeometryPrimitive[] GetGeometry(bool includeElementText)
		{
			string key = string.Format("ElementGeometry{0}", (includeElementText ? "_WithText" : ""));

			if (Cache.Contains(key))
				return ((IGeometryPrimitive[])Cache[key]).Clone() as IGeometryPrimitive[];

			ElementGeometryGenerator generator = null;

			// The generator pool is shared, so fetching and releasing are locked. The finally
			// block returns the generator even when GetGeometry throws.
			lock (ElementGeometryGeneratorPool)
			{
				generator = ElementGeometryGeneratorPool.GetObject();
			}

			try
			{
				IGeometryPrimitive[] geometry = generator.GetGeometry(this, includeElementText);

				// Geometry is cached before the clone, so the stored array is never the one handed
				// out.
				Cache.Add(key, geometry, false);

				return geometry.Clone() as IGeometryPrimitive[];
			}
			finally
			{
				lock (ElementGeometryGeneratorPool)
				{
					ElementGeometryGeneratorPool.ReleaseObject(generator, true);
				}
			}
		}

		/// <summary>
		/// Gets the path representing area with which this element <see cref="Element"/> can receive HitTest
		/// with stroke weight taken into account in selection network.
		/// </summary>
		/// <param name="unitType">Measurement unit of the new path.</param>
		/// <param name="penWidth">Weight of pen used to render this element <see cref="Element"/> outline.</param>
		/// <param name="flatten">True if result path should be flattened; false otherwise.</param>
		/// <returns>Path representing area with which this element <see cref="Element"/> can receive HitTest.</returns>
		public GraphicsPath GetHitTestArea(MeasurementUnitType unitType, IMeasurementUnit penWidth, bool flatten)
		{
			string key = string.Format("HitTestArea_{0}_{1}{2}", unitType, penWidth, (flatten ? "_F" : ""));
			if (Cache.Contains(key))
				return (GraphicsPath)Cache[key];

			GraphicsPath path = CalculateHitTestArea(unitType, penWidth, flatten);

			Cache.Add(key, path, false);

			return path;
		}

		/// <summary>
		/// Inverts primitive geometry according to this element transformation queue. 
		/// </summary>
		/// <param name="primitive">Primitive to invert.</param>
		/// <returns>Inverted geometry.</returns>
		public IGeometryPrimitive GetInvertedGeometryPrimitive(IGeometryPrimitive primitive)
		{
			if (primitive == null) 
				throw new ArgumentNullException("primitive");
			
			// With an empty queue, the same primitive instance is returned.
			if (!IsTransformQueueEmpty)
				primitive = primitive.Invert(TransformQueue);

			return primitive;
		}

		/// <summary>
		/// Inverts point according to internal point transformation list. 
		/// If point can't be inverted returns original point.
		/// </summary>
		/// <param name="point">Point to invert.</param>
		/// <returns>Inverted point.</returns>
		public Point2D GetInvertedPoint(Point2D point)
		{
			if (!IsTransformQueueEmpty)
			{
				bool invertible;
				// The invertible flag is not consulted here.
				point = this.TransformQueue.InvertPoint(point, out invertible);
			}

			return point;
		}

		/// <summary>
		/// Inverts vector according to internal point transformation list.
		/// </summary>
		/// <param name="point">Vector to invert.</param>
		/// <returns>Inverted vector.</returns>
		public Point2D GetInvertedVector(Point2D point)
		{
			if (!IsTransformQueueEmpty)
			{
				bool invertible;
				point = this.TransformQueue.InvertVector(point, out invertible);
			}

			return point;
		}

		/// <summary>
		/// Inverts vector according to internal point transformation list.
		/// </summary>
		/// <param name="vector">Vector to invert.</param>
		/// <returns>Inverted vector.</returns>
		public Size2D GetInvertedVector(Size2D vector)
		{
			return (Size2D)this.GetInvertedVector((Point2D)vector);
		}

		/// <summary>
		/// Gets the outline weight of this element with respect to zoom adjustment.
		/// </summary>
		/// <returns>The outline weight of this element multiplied by zoom factor.</returns>
		public MeasurementUnit GetOutlineWeight()
		{
			if (Cache.Contains("OutlineWeight"))
				return (MeasurementUnit)Cache["OutlineWeight"];

			MeasurementUnit weight = Style.OutlineProperties.Weight.Weight;

			Cache.Add("OutlineWeight", weight, true);

			return weight;
		}

		/// <summary>
		/// Returns a collection of custom <see cref="PropertyDescriptor"/>s based on specified types, using the specified context and attributes as a filter.
		/// </summary>
		/// <param name="context">Type descriptor context.</param>
		/// <param name="filter">Attributes used as a filter.</param>
		/// <remarks> 
		/// Amount of properties shown in a property grid depends on current behavior of element.
		/// </remarks>
		/// <returns> 
		/// A collection of property descriptors.
		/// </returns>
		
		protected internal override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, Attribute[] filter)
		{
			PropertyDescriptorCollection properties = base.GetProperties(context, filter);
			ArrayList props = new ArrayList();
			props.AddRange(properties);

			// Take into account element behavior
			for (int i = props.Count-1; i >= 0; i--)
			{
				PropertyDescriptor p = props[i] as PropertyDescriptor;

				// Don't process readonly property descriptors
				if (p is ReadOnlyPropertyDescriptor) 
					continue;

				bool readOnlyPropertyDescriptor = false;

				switch(p.Name)
				{
					case "Text":
						if (!this.CanEditText())
							readOnlyPropertyDescriptor = true;
						break;

					case "Location":
						// Location and Size become read-only only when both axes are locked. If
						// just one axis is free, the property stays editable.
						if (!this.CanMoveX() && !this.CanMoveY())
							readOnlyPropertyDescriptor = true;
						break;

					case "Angle":
						if (!this.CanRotate())
							readOnlyPropertyDescriptor = true;
						break;

					case "Size":
						if (!this.CanScaleX() && !this.CanScaleY())
							readOnlyPropertyDescriptor = true;
						break;
				}

				// If property descriptor is to be changed to be readonly
				if (readOnlyPropertyDescriptor)
					props[i] = new ReadOnlyPropertyDescriptor(p);
			}

			PropertyDescriptor[] prop = new PropertyDescriptor[props.Count];
			props.CopyTo(prop,0);

			return new PropertyDescriptorCollection(prop);
		}

		/// <summary>
		/// Gets the bounding rectangle of element rendering graphical stroke expanded area 
		/// in parent coordinate system of logical size without taking transform queue into account.
		/// </summary>
		/// <returns>Render area of this element.</returns>
		public Rectangle2D GetRenderArea()
		{
			return GetRenderArea(null);
		}

		/// <summary>
		/// Gets the bounding rectangle of element rendering graphical stroke expanded area 
		/// in parent coordinate system of logical size without taking transform queue into account.
		/// </summary>
		/// <param name="elementPointType">Element point type whose presence has to be taken into account.</param>
		/// <returns>Render area of this element.</returns>
		public Rectangle2D GetRenderArea(Type elementPointType)
		{
			return GetRenderArea(elementPointType, Selected);
		}

		/// <summary>
		/// Gets the bounding rectangle of element rendering graphical stroke expanded area 
		/// in parent coordinate system of logical size without taking transform queue into account.
		/// </summary>
		/// <param name="elementPointType">Element point type whose presence has to be taken into account.</param>
		/// <param name="selected">If true selection network is taken into account; otherwise, normal appearance network is taken into account.</param>
		/// <returns>Render area of this element.</returns>
		public virtual Rectangle2D GetRenderArea(Type elementPointType, bool selected)
		{
			string key;

			if (elementPointType == null) 
				key = "RenderArea_None";
			else
				key = string.Format("RenderArea_{0}_{1}", elementPointType.Name, (selected ? "Selected" : "Normal"));
			 
			if (Cache.Contains(key))
				return (Rectangle2D)Cache[key];
			
			Rectangle2D renderArea = Rectangle2D.Empty;

			// The part that does not depend on point type or selection is computed once and stored
			// under RenderArea_None. Keyed requests reuse it and then add only the frame and point
			// indicators.
			if (key != "RenderArea_None" && Cache.Contains("RenderArea_None"))
			{
				renderArea = (Rectangle2D)Cache["RenderArea_None"];
			}
			else
			{
				MeasurementUnitType penUnitType = MeasurementUnitType.Point;
				MeasurementUnit outlineWeight = GetOutlineWeight();
				// Without a page, the caps are sized at 100 percent zoom.
				ZoomLevel pageZoomLevel = Page != null ? Page.ZoomLevel : new ZoomLevel(100);

				// Only dash size is taken into account because custom line caps are perfomed in world coordinates
				using (Pen averagePen = new Pen(Color.Black, (float)MeasurementUnit.ConvertValue(outlineWeight, penUnitType)))				
				{
					if (Style.OutlineProperties.StartCap.Style != LineCapStyle.Flat)
						averagePen.CustomStartCap = Style.OutlineProperties.StartCap.GetCustomLineCap(
							pageZoomLevel, outlineWeight);
	
					if (Style.OutlineProperties.EndCap.Style != LineCapStyle.Flat)
						averagePen.CustomEndCap = Style.OutlineProperties.EndCap.GetCustomLineCap(
							pageZoomLevel, outlineWeight);

					// Gets path with average line width and line caps 
					using (GraphicsPath path = this.CalculateOutlineArea(penUnitType, averagePen, true))
					using (Path sA = new Path(path, penUnitType, true))
					{
						// PageToContainer may return the same instance or a new one. Only a new
						// copy is disposed here, because sA is disposed by its own using block.
						Path tsA = CoordinateConverter.PageToContainer(this, sA) as Path;

						renderArea.Union(tsA.Bounds);

						if (tsA != sA) // Dispose local container coordinates copy
							tsA.Dispose();
					}

					if (Style.OutlineProperties.StartCap.Style != LineCapStyle.Flat)
					{
						SizeF lineCapSize = Style.OutlineProperties.StartCap.CalculateRelativeSize(pageZoomLevel, outlineWeight);
						double comparisonSize = Math.Max(lineCapSize.Width, lineCapSize.Height);
						// The cap extent is a square centred on the end point, with a side of
						// weight x largest relative cap dimension x 2. For example, a weight of 2
						// with a cap of 3 x 1.5 gives a 12 x 12 square.
						Size2D rangeSize = new Size2D(outlineWeight * comparisonSize * 2, outlineWeight * comparisonSize * 2);
						rangeSize = CoordinateConverter.PageToContainer(this, rangeSize);
						Rectangle2D startCapRange = Rectangle2D.FromCenter(StartPoint, rangeSize);
						renderArea.Union(startCapRange);
					}

					if (Style.OutlineProperties.EndCap.Style != LineCapStyle.Flat)
					{
						SizeF lineCapSize = Style.OutlineProperties.EndCap.CalculateRelativeSize(pageZoomLevel, outlineWeight);
						double comparisonSize = Math.Max(lineCapSize.Width, lineCapSize.Height);
						Size2D rangeSize = new Size2D(outlineWeight * comparisonSize * 2, outlineWeight * comparisonSize * 2);
						rangeSize = CoordinateConverter.PageToContainer(this, rangeSize);
						Rectangle2D endCapRange = Rectangle2D.FromCenter(EndPoint, rangeSize);
						renderArea.Union(endCapRange);
					}
				}

				Rectangle2D elBounds = Bounds;

				renderArea.Union(elBounds);

				// If shadow is present and needs to be rendered
				if (Page != null)
				{
					// The shadow extends the area only on the side it is cast toward. An offset of
					// (-5, 3) moves Left by -5 and Bottom by +3.
					if (!Page.ShadowOffset.IsEmpty && NeedRenderShadow)
					{
						Size2D shadowOffset = Page.ShadowOffset;
						shadowOffset = CoordinateConverter.PageToContainer(this, shadowOffset);

						if (shadowOffset.Width < MeasurementUnit.Empty)
							renderArea = Rectangle2D.FromLTRB(renderArea.Left + shadowOffset.Width, renderArea.Top,
								renderArea.Right, renderArea.Bottom);
						else
							renderArea = Rectangle2D.FromLTRB(renderArea.Left, renderArea.Top,
								renderArea.Right + shadowOffset.Width, renderArea.Bottom);
					
						if (shadowOffset.Height < MeasurementUnit.Empty)
							renderArea = Rectangle2D.FromLTRB(renderArea.Left, renderArea.Top + shadowOffset.Height,
								renderArea.Right, renderArea.Bottom);
						else
							renderArea = Rectangle2D.FromLTRB(renderArea.Left, renderArea.Top,
								renderArea.Right, renderArea.Bottom + shadowOffset.Height);
					}
				}

				renderArea.SetUnitType(UnitType);

				// The shared type-independent area is cached only when this call is keyed by a
				// point type, because the unkeyed call caches itself at the end under the same
				// key.
				if (key != "RenderArea_None")
					Cache.Add("RenderArea_None", renderArea, true);
			}

			// Provide correct render area for elements with element points indicators which may stretch 
			// beyond object outline and frame rectangle if they are not combined with elements outline and frame rectangle bounds
			if (elementPointType != null)
			{
				Rectangle2D frameRectBounds = this.GetFrameRectangleRenderArea(selected);
				renderArea.Union(frameRectBounds);

				// Adjust render area by the area of element point indicators
				Rectangle2D elementPointsBounds = GetElementPointsBounds(elementPointType, true, selected);
				renderArea.Union(elementPointsBounds);
			}

			Cache.Add(key, renderArea, true);

			return renderArea;
		}

		/// <summary>
		/// Gets the type of the supported child by type and index. If there is no valid 
		/// type for the specific index <b>null</b> should be returned.
		/// </summary>
		/// <param name="index">The zero based index.</param>
		/// <returns>The supported type of the child.</returns>
		public override Type GetSupportedChildType(int index)
		{
			// This element declares zero supported child types, so any index is out of range.
			throw new NotSupportedException("No children");
		}

		/// <summary>
		/// Gets the type of the supported child by type and index. If there is no valid 
		/// type for the specific index <b>null</b> should be returned.
		/// </summary>
		/// <returns>Number of supported types of the children.</returns>
		public override int GetSupportedChildTypeCount()
		{
			return 0;
		}

		/// <summary>
		/// Gets first object in the hierarchy chain in case if hierarchy traversal is implemented by GetParent.
		/// </summary>
		/// <returns>Topmost object.</returns>
		protected IElementContainer GetTopContainer()
		{
			IElementContainer top = null;

			Element p = this;
			// The walk climbs through element containers and stops at the first container that is
			// not an Element, which is returned. If an element has no container, the result is
			// null.
			while (p != null)
			{
				top = p.Container;
				p = top as Element;
			}

			return top;
		}

		/// <summary>
		/// Transforms primitive in parent coordinate system of logical size according to this element transform queue. 
		/// </summary>
		/// <param name="primitive">Primitive to transform.</param>
		/// <returns>Transformed primitive.</returns>
		public IGeometryPrimitive GetTransformedGeometryPrimitive(IGeometryPrimitive primitive)
		{
			if (primitive == null) 
				throw new ArgumentNullException("primitive");
			
			if (!IsTransformQueueEmpty)
				primitive = primitive.Transform(this.TransformQueue);

			return primitive;
		}

		/// <summary>
		/// Transforms primitive in parent coordinate system of logical size according to this element transform queue 
		/// and gets its bounds. 
		/// </summary>
		/// <param name="primitive">Primitive to transform.</param>
		/// <returns>Bounds of transformed primitive.</returns>
		protected Rectangle2D GetTransformedGeometryPrimitiveBounds(IGeometryPrimitive primitive)
		{
			if (primitive == null)
				throw new ArgumentNullException("primitive");

			IGeometryPrimitive transformed = GetTransformedGeometryPrimitive(primitive);

			Rectangle2D bounds = transformed.Bounds;

			// Dispose transformed instances
			if (transformed is IDisposable && transformed != primitive)
				(transformed as IDisposable).Dispose();

			return bounds;
		}

		/// <summary>
		/// Transforms primitives in parent coordinate system of logical size according to this element transform queue 
		/// and gets its bounds. 
		/// </summary>
		/// <param name="primitives">Primitives to transform.</param>
		/// <returns>Bounds of transformed primitives.</returns>
		protected internal Rectangle2D GetTransformedGeometryPrimitivesBounds(IGeometryPrimitive[] primitives)
		{
			if (primitives == null) 
				throw new ArgumentNullException("primitives");
			
			if (primitives.Length == 0)
				return Rectangle2D.Empty;
			
			// A single primitive skips the path and flattening step.
			if (primitives.Length == 1)
				return GetTransformedGeometryPrimitiveBounds(primitives[0]);
					
			Rectangle2D bounds;
			
			// Create a graphics path object to add all primitives to it
			using (GraphicsPath gp = new GraphicsPath(System.Drawing.Drawing2D.FillMode.Winding))
			using (Path path = new Path(gp, this.UnitType, true))
			{
				foreach (IGeometryPrimitive p in primitives)
					path.Add(p);

				// Transform primitives
				Path transformed = this.GetTransformedGeometryPrimitive(path) as Path;
				Path flattened = transformed.Flatten();

				// The transformed path is disposed only when it is a separate instance. The
				// original path is disposed by its using block.
				if (transformed != path)
					transformed.Dispose();

				// Calculate bounds
				using (flattened)
				{
					bounds = flattened.Bounds;
					bounds.SetUnitType(UnitType);
				}
			}

			return bounds;
		}
		
		/// <summary>
		/// Transforms point according to internal point transformation list.
		/// </summary>
		/// <param name="point">Point to transform.</param>
		/// <returns>Transformed point.</returns>
		public Point2D GetTransformedPoint(Point2D point)
		{
			if (!IsTransformQueueEmpty)
				point = this.TransformQueue.TransformPoint(point);

			return point;
		}

		/// <summary>
		/// Transforms vector according to internal point transformation list.
		/// </summary>
		/// <param name="point">Vector to invert.</param>
		/// <returns>Transformed vector.</returns>
		public Point2D GetTransformedVector(Point2D point)
		{
			if (!IsTransformQueueEmpty)
				point = this.TransformQueue.TransformVector(point);

			return point;
		}

		/// <summary>
		/// Transforms vector according to internal point transformation list.
		/// </summary>
		/// <param name="vector">Vector to invert.</param>
		/// <returns>Transformed vector.</returns>
		public Size2D GetTransformedVector(Size2D vector)
		{
			return (Size2D)this.GetTransformedVector((Point2D)vector);
		}

		/// <summary>
		/// Gets the composite <see cref="Matrix"/> that represents all current transformations with this element 
		/// relative to its parent.
		/// </summary>
		/// <param name="unitType">Measurement unit type to use in transformation matrix measurements.</param>
		/// <returns>Composite transformation matrix.</returns>
		/// <remarks>
		/// Caller is responsible for disposing the returned matrix object.
		/// </remarks>
		public Matrix GetTransformMatrix(MeasurementUnitType unitType)
		{
			string key = string.Format("TransformMatrix_{0}", unitType);
			// The cache owns the stored matrix. Callers always receive a clone, which they must
			// dispose.
			if (Cache.Contains(key))
				return ((Matrix)Cache[key]).Clone();

			Matrix matrix = null;

			if (IsTransformQueueEmpty)
				matrix = new Matrix();
			else
				matrix = this.TransformQueue.GetCompositeMatrix(unitType).Clone();

			// The element's own transforms come first, then a translation by the parent frame
			// location, so the result is expressed in the parent's parent space.
			if (this.Container is Element)
			{
				Element container = this.Container as Element;
				PointF parentRectLoc = container.FrameRectangle.Location.ToPointF(unitType);
				matrix.Translate(parentRectLoc.X, parentRectLoc.Y, MatrixOrder.Append);
			}

			// Optimize rotation in page diagram mode
			// If we in page diagram mode and there is some transformation then perform optimization
			if (this.Page != null)
			{
				// The page may adjust the translation part. When it changes the offset, the matrix
				// is rebuilt with the same linear part and the old matrix is disposed.
				Size2D offsetPoint = new Size2D((double)matrix.OffsetX, (double)matrix.OffsetY, unitType);
				Size2D optimizedOffsetPoint = this.Page.WorldToPage(offsetPoint);

				// If optimization changes offset point
				if (optimizedOffsetPoint != offsetPoint)
				{
					Matrix optimized = matrix;
					matrix = new Matrix(matrix.Elements[0], matrix.Elements[1], matrix.Elements[2], matrix.Elements[3], 
						(float)optimizedOffsetPoint.Width.Value, (float)optimizedOffsetPoint.Height.Value);
					optimized.Dispose();
				}
			}

			// The container matrix is appended last and recursively, so the chain of element
			// containers is applied from the inside out. Any page adjustment above affects only
			// this level's offset.
			if (this.Container is Element)
			{
				// Calculate container matrix and prepend it to composite element matrix
				using (Matrix cm = (Container as Element).GetTransformMatrix(unitType))
					matrix.Multiply(cm, MatrixOrder.Append);
			}

			Cache.Add(key, matrix, false);

			// A clone is returned here too, so the cached instance is never disposed by a caller.
			return matrix.Clone();
		}

		/// <summary>
		/// Gets the z-order of this element. The higher the value the higher the z-order in a parent container.
		/// </summary>
		/// <returns>Z-order of this element.</returns>
		public int GetZOrder()
		{
			return GetZOrder((IElementContainer)this.Page);
		}
		#endregion
	}
}
