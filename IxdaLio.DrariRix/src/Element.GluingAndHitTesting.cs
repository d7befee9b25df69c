namespace IxdaLio.DrariRix
{
   using System;
   using System.ComponentModel;
   using System.Drawing;
   using System.Drawing.Drawing2D;
   using IxdaLio.DrariRix.Measurement;
   using IxdaLio.DrariRix.Geometry2D;

   using IxdaLio.Utility;
   using IxdaLio.Serialization;
   using IxdaLio.ToolBox;
   using IxdaLio.DrariRix.Design;

   /// <summary>
   ///		An element is one of the principal components of the inheritance model.
   /// </summary>
   /// <remarks>
   ///		Every element will inherit from Element as the base class. An element locates
   ///		itself within a parent container and coordinates are specified relative to 
   ///		their parent container.
   /// </remarks>
   public abstract partial class Element : BaseObject, ITraversableHierarchicalObject
   {
      /// <summary>
      /// Retrieves the z-order of this element within to the container. The z-order is
      /// equivalent to the index of the element within the parent container.
      /// </summary>
      /// <param name="container">
      /// The container relative to which the z-order will be defined
      /// </param>
      /// <returns>
      /// Zero-based value indicating the level of this element relative to the parent container
      /// </returns>
      public virtual int GetZOrder(IElementContainer container)
      {
         if (container == null)
            throw new ArgumentNullException("container");

         if (this.Container == null)
            throw new Exception("This object must be defined within the scope of an element container object");

         // The z-order is the index in the container's Elements. If the element is nested deeper,
         // the nearest enclosing element under the requested container supplies the index.
         if (this.Container == container)
            return this.Container.Elements.IndexOf(this);
         else
         {
            // Walking stops with an exception when the chain reaches a container that is not an
            // element before it reaches the requested one.
            if (!(this.Container is Element))
               throw new Exception("This element is outside of the scope of the specified container");
            return (this.Container as Element).GetZOrder(container);
         }
      }

      /// <summary>
      ///		Use this method to glue a plug point to a connection point. Provided the connection
      ///		point can be connected to the plug point, the plug point will be connected to the
      ///		connection point.
      /// </summary>
      /// <param name="plugPoint"></param>
      /// <param name="connectionPoint"></param>
      /// <returns>True if gluing succeeded</returns>
      public virtual bool Glue(ElementPoint plugPoint, ElementPoint connectionPoint)
      {
         // All three checks are required. A point that passes CanGlue but is not a
         // PlugPoint/ConnectionPoint pair is refused.
         if (this.CanGlue(plugPoint, connectionPoint) && plugPoint is PlugPoint && connectionPoint is ConnectionPoint)
         {
            (plugPoint as PlugPoint).ConnectedTo = connectionPoint as ConnectionPoint;
            return true;
         }
         return false;
      }

      /// <summary>
      /// Gluse the specified plug point dynamically
      /// </summary>
      /// <param name="plugPoint">The plug point to glue dynamically</param>
      /// <returns>Returns the connection point to which the plug point is glued</returns>
      public virtual ElementPoint GlueDynamically(ElementPoint plugPoint)
      {
         if (!this.CanGlueDynamically(plugPoint))
            return null;

         // The calculations are done in world space, because it is possible
         // that the plug point could be in a different container than flow connector
         Point2D center = plugPoint.Location;
         // Going through world space lets the plug point belong to a different container than this
         // element.
         center = CoordinateConverter.ContainerToWorld(plugPoint.Owner, center);
         center = CoordinateConverter.WorldToContainer(this, center);

         // let the element create a new connection point
         ConnectionPoint connectionPoint = this.CreateDynamicConnectionPoint(center);
         if (connectionPoint == null)
            return null;

         // The new point is added before gluing because Glue may need it in ConnectionPoints. On
         // failure it is removed again, so a failed call leaves the collection as it was.
         this.ConnectionPoints.Add (connectionPoint);

         if (!this.Glue(plugPoint, connectionPoint))
         {
            this.ConnectionPoints.Remove(connectionPoint);
            return null;
         }

         return connectionPoint;
      }

      private static void HandleChangeInElementPointsConnectivity(PlugPoint plugPoint, ConnectionPoint connectionPoint, bool connecting, bool beforeFact)
      {
         Element plugElement = plugPoint.Owner;
         Element connectionElement = connectionPoint.Owner;

         // calculate connections once and then handle the event for both connected and flow target elements
         if (plugElement.IsConnector)
         {
            // A male plug on a connector makes the flow run outward from the connection element. A
            // female plug makes it run inward. The other connector in a connector-to-connector
            // join uses the opposite direction.
            ConnectionFlow flowType = plugPoint.Type == PlugPointType.Start ? ConnectionFlow.Outgoing : ConnectionFlow.Incoming;
            SimpleElementCollection connectedElements = connectionElement.GetConnectedElements(
               plugElement, flowType, false);

            SimpleElementCollection connectorFlowTargets = null;
            // When both ends are connectors, events are forwarded through the connection element
            // in one call per connected element. Otherwise the plain connection element raises the
            // events itself.
            if (connectionElement.IsConnector)
            {
               ConnectionFlow otherFlowType = plugPoint.Type == PlugPointType.Start ? ConnectionFlow.Incoming : ConnectionFlow.Outgoing;
               connectorFlowTargets = plugElement.GetConnectedElements(connectionElement, otherFlowType, false);

               foreach (Element connectedElement in connectedElements)
               {
                  // the propagation must be done in one shot, because we could potentially make multiple
                  // pseudo-connections between the provided connectors, and in the event args
                  // a whole collection of connections will be enclosed
                  connectionElement.PropagateConnectivityEventHandling(
                     connectedElement,
                     otherFlowType, plugPoint, connectionPoint, connecting, beforeFact);
               }
            }
            else
            {
               // For a plain shape, the shape itself is the only flow target, so the final loop
               // propagates along the plug connector toward that shape.
               connectorFlowTargets = new SimpleElementCollection (connectionElement);
               foreach (Element connectedElement in connectedElements)
               {
                  // connecting chooses connect or disconnect events, and beforeFact chooses the
                  // "-ing" event over the "-ed" one. This gives four events from one routine.
                  if (connecting)
                  {
                     if (beforeFact)
                        connectionElement.RaiseConnectingEvent(connectedElement, connectionPoint, plugPoint, plugPoint);
                     else
                        connectionElement.RaiseConnectedEvent(connectedElement, connectionPoint, plugPoint, plugPoint);
                  }
                  else
                  {
                     if (beforeFact)
                        connectionElement.RaiseDisconnectingEvent(connectedElement,
                           connectionPoint, plugPoint, plugPoint);
                     else
                        connectionElement.RaiseDisconnectedEvent(connectedElement, connectionPoint, plugPoint, plugPoint);
                  }
               }
            }

            foreach (Element flowTarget in connectorFlowTargets)
            {
               plugElement.PropagateConnectivityEventHandling(
                  flowTarget,
                  flowType, plugPoint, connectionPoint, connecting, beforeFact);
            }
         }
      }

      /// <summary>
      /// Returns true if the element has open shape geometry.
      /// </summary>
      protected internal virtual bool HasOpenShapeGeometry()
      {
         bool isOneDimensional = this.ShapeType == ElementShapeType.OneDimensional;

         // Two-dimensional shapes count as open if any one-dimensional primitive in their geometry
         // is not closed. One-dimensional shapes are always open.
         if (!isOneDimensional)
         {
            foreach (IGeometryPrimitive primitive in this.GetGeometry(false))
            {
               // for a geometry 1d primitive, if the primitve is closed, this element is considered
               // to be a closed shape.

               if (primitive is IGeometry1DPrimitive && !(primitive as IGeometry1DPrimitive).Closed)
                  return true;
            }
         }
         return isOneDimensional;
      }

      /// <summary>
      /// Returns true if the element has some element points that are visible.
      /// </summary>
      public bool HasVisibleElementPoints()
      {
         return this.HasVisibleElementPoints(typeof(ElementPoint));
      }

      /// <summary>
      /// Returns true if the element has some element points that are visible.
      /// </summary>
      public bool HasVisibleElementPoints(Type elementPointType)
      {
         return this.HasVisibleElementPoints(elementPointType, this.Selected);
      }

      /// <summary>
      /// Returns true if the element has some element points that are visible.
      /// </summary>
      public virtual bool HasVisibleElementPoints(Type elementPointType, bool selected)
      {
         if (elementPointType == null)
            throw new ArgumentNullException("elementPointType");
         // The cache key combines the point type name and the selection state, so each type and
         // state pair is computed once until the cache is cleared. Types with the same Name in
         // different namespaces share an entry.
         string key = "HasVisibleElementPoints_" + elementPointType.Name + (selected ? "_Selected" : "_Normal");
         if (Cache.Contains(key))
            return (bool) Cache[key];
         // If no point kind is enabled at all in the current state, the negative answer is cached
         // and the per-collection scans are skipped.
         bool visible = selected ? 
            (Behavior.ShowInSelectedState & ShowElementAttributes.AllPoints) != 0 : 
            (Behavior.ShowInNormalState & ShowElementAttributes.AllPoints) != 0;
         if (!visible)
         {
            Cache.Add(key, visible, true);
            return visible;
         }
         // Passing ElementPoint itself means any kind of point. Otherwise a kind is checked only
         // when its type is the requested type, a base of it, or derived from it.
         bool all = elementPointType == typeof(ElementPoint);

         visible = false;
         if (selected ?
            (Behavior.ShowInSelectedState & ShowElementAttributes.ConnectionPoints) != 0 :
            (Behavior.ShowInNormalState & ShowElementAttributes.ConnectionPoints) != 0)
         {
            if (all || elementPointType == typeof(ConnectionPoint) || typeof(ConnectionPoint).IsSubclassOf(elementPointType) 
               || elementPointType.IsSubclassOf(typeof(ConnectionPoint)))
            {
               foreach (ConnectionPoint connectionPoint in this.ConnectionPoints)
               {
                  if (connectionPoint.Visible)
                  {
                     visible = true;
                     break;
                  }
               }
            }
         }
         // Each later kind is checked only while nothing visible has been found yet. The order
         // affects only cost, not the result.
         if (!visible)
         {
            if (selected ?
               (Behavior.ShowInSelectedState & ShowElementAttributes.ResizeHandles) != 0 :
               (Behavior.ShowInNormalState & ShowElementAttributes.ResizeHandles) != 0)
            {
               if (all || elementPointType == typeof(ResizeHandle) || typeof(ResizeHandle).IsSubclassOf(elementPointType) 
                  || elementPointType.IsSubclassOf(typeof(ResizeHandle)))
               {
                  foreach (ResizeHandle resizeHandle in this.ResizeHandles)
                  {
                     if (resizeHandle.Visible)
                     {
                        visible = true;
                        break;
                     }
                  }
               }
            }
         }
         if (!visible)
         {
            if (selected ?
               (Behavior.ShowInSelectedState & ShowElementAttributes.RotationPoints) != 0 :
               (Behavior.ShowInNormalState & ShowElementAttributes.RotationPoints) != 0)
            {
               if (all || elementPointType == typeof(RotationPoint) || typeof(RotationPoint).IsSubclassOf(elementPointType) 
                  || elementPointType.IsSubclassOf(typeof(RotationPoint)))
               {
                  foreach (RotationPoint rotationPoint in this.RotationPoints)
                  {
                     if (rotationPoint.Visible)
                     {
                        visible = true;
                        break;
                     }
                  }
               }
            }
         }
         if (!visible)
         {
            if (selected ? 
               (Behavior.ShowInSelectedState & ShowElementAttributes.PinPoint) != 0 :
               (Behavior.ShowInNormalState & ShowElementAttributes.PinPoint) != 0)
            {
               if (all || elementPointType == typeof(ElementPinPoint) || typeof(ElementPinPoint).IsSubclassOf(elementPointType) 
                  || elementPointType.IsSubclassOf(typeof(ElementPinPoint)))
               {
                  if (this.PinPoint.Visible)
                  {
                     visible = true;
                  }
               }
            }
         }
         if (!visible)
         {
            if (selected ?
               (Behavior.ShowInSelectedState & ShowElementAttributes.PlugPoints) != 0 :
               (Behavior.ShowInNormalState & ShowElementAttributes.PlugPoints) != 0)
            {
               if (all || elementPointType == typeof(PlugPoint) || typeof(PlugPoint).IsSubclassOf(elementPointType) 
                  || elementPointType.IsSubclassOf(typeof(PlugPoint)))
               {
                  foreach (PlugPoint plugPoint in this.PlugPoints)
                  {
                     if (plugPoint.Visible)
                     {
                        visible = true;
                        break;
                     }
                  }
               }
            }
         }
         if (!visible)
         {
            if (selected ? 
               ((Behavior.ShowInSelectedState & ShowElementAttributes.AllControlPoints) != 0) : 
               ((Behavior.ShowInNormalState & ShowElementAttributes.AllControlPoints) != 0))
            {
               if (all || elementPointType == typeof(ControlPoint) || typeof(ControlPoint).IsSubclassOf(elementPointType) 
                  || elementPointType.IsSubclassOf(typeof(ControlPoint)))
               {
                  bool showCustomControlPoints = selected ? 
                     ((Behavior.ShowInSelectedState & ShowElementAttributes.CustomControlPoints) != 0) : 
                     ((Behavior.ShowInNormalState & ShowElementAttributes.CustomControlPoints) != 0);

                  bool showGeometryControlPoints = selected ? 
                     ((Behavior.ShowInSelectedState & ShowElementAttributes.GeometryControlPoints) != 0) : 
                     ((Behavior.ShowInNormalState & ShowElementAttributes.GeometryControlPoints) != 0);

                  foreach (ControlPoint controlPoint in this.ControlPoints)
                  {
                     bool isGeometryControlPoint = controlPoint is IGeometryControlPoint;

                     // Geometry control points and custom control points have separate show flags.
                     // A control point counts only when the flag for its own kind is set.
                     if (((showGeometryControlPoints && isGeometryControlPoint) || (showCustomControlPoints && 
                        !isGeometryControlPoint)))
                     {
                        if (controlPoint.Visible)
                        {
                           visible = true;
                           break;
                        }
                     }
                  }
               }
            }
         }
         // The result is cached even when false, so the next call with the same key returns
         // without scanning.
         Cache.Add(key, visible, true);
         return visible;
      }

      /// <summary>
      /// Returns true if the element's frame is visible.
      /// </summary>
      public bool HasVisibleFrame()
      {
         return this.HasVisibleFrame(this.Selected);
      }

      /// <summary>
      /// Returns true if the element's frame is visible.
      /// </summary>
      public virtual bool HasVisibleFrame(bool selected)
      {
         if (!selected)
            return (this.Behavior.ShowInNormalState & ShowElementAttributes.Frame) == ShowElementAttributes.Frame;
         else
            return (this.Behavior.ShowInSelectedState & ShowElementAttributes.Frame) == ShowElementAttributes.Frame;
      }

      /// <summary>
      /// Performs a hit test on the specified point.
      /// </summary>
      /// <param name="point">
      ///		The point on which the hit-test will be performed. The 
      ///		assumption here is that the origin is specified in container
      ///		space.
      /// </param>
      /// <returns>
      ///		True if the point was in the bounds of this element or its children
      ///		after performing the test.
      /// </returns>
      public bool HitTest(Point2D point)
      {
         return this.HitTest(point, MeasurementUnit.Empty);
      }

      /// <summary>
      /// Performs a hit test on the specified point.
      /// </summary>
      /// <param name="point">
      ///		The point on which the hit-test will be performed. The 
      ///		assumption here is that the origin is specified in container
      ///		space.
      /// </param>
      /// <param name="padWidth">
      ///		Optional value to increase the effective size the element to increase
      ///		the ease with which hit tests to detect the element succeed.
      ///	</param>
      /// <returns>
      ///		True if the point was in the bounds of this or its children
      ///		after performing the test.
      /// </returns>
      public virtual bool HitTest(Point2D point, IMeasurementUnit padWidth)
      {
         if (!this.Visible)
            return false;

         // the true hit test area is the border of this element
         // padded with the pad width and then the document border width
         MeasurementUnit totalPadWidth = 2.0 * (MeasurementUnit) padWidth;
         // The outline weight is added once, unpadded, after the caller's pad is doubled; a pad of
         // 3 with an outline of 1 gives a total of 7 points.
         MeasurementUnit outlineWeight = this.GetOutlineWeight();
         totalPadWidth += outlineWeight;

         MeasurementUnitType unitType = MeasurementUnitType.Point;
         GraphicsPath hitTestArea = this.GetHitTestArea(unitType, totalPadWidth, true);

         // calculate the bounds of the graphics path and get a specific sense of its size.
         RectangleF bounds = hitTestArea.GetBounds();
         float graphicsPathSize = Math.Max(bounds.Width, bounds.Height);
         
         // figure out the scaling factor - this is necessary since we need a circle of influence
         // around the target point
         float scalingFactor = 1;

         Scale scale;
         Matrix matrix;

         // reduce the size of the path down to something that the framework can handle. This is needed
         // because certain configurations can cause the framework to think that the graphics path is
         // invisible even when it isn't. Scaling the infinite bounds were the main culprit here.
         if (graphicsPathSize > 4000)
         {
            // normalize graphics path size to some sort of pre-set number (in this case 4000) so that
            // framework methods like GraphicsPath.IsVisible work properly - so scale the graphics path to
            // approximately a size of 4000
            scale = new Scale(4000, graphicsPathSize);
            scalingFactor = (float)scale.Value;
            point = scale.OriginalToScaled(point);

            matrix = new Matrix();
            using (matrix)
            {
               matrix.Scale(scalingFactor, scalingFactor);
               hitTestArea.Transform(matrix);
               bounds = hitTestArea.GetBounds();
            }
         }

         // measure the points to the unit of measurement that the graphics path is defined in
         PointF pt = point.ToPointF(unitType);
         bool visible = false;

         // check whether the point is present within the effective bounds of this element.
         if (bounds.Contains(pt))
         {
            // hit test using a marker for sub paths

            // the reason we use the method GetMarker is to see if the point passed in matches any of the subpaths.
            GraphicsPathIterator iterator = new GraphicsPathIterator(hitTestArea);
            using (iterator)
            {
               // With several subpaths, each marker-delimited subpath is tested on its own. The
               // first one that contains the point ends the loop, so overlapping subpaths cannot
               // cancel each other out under Alternate fill.
               if (iterator.SubpathCount > 1)
               {
                  GraphicsPath subpath = new GraphicsPath();
                  using (subpath)
                  {
                     // set the fill mode of the graphics path again (this is critically important since the GraphicsPathIterator
                     // resets it internally
                     while (iterator.NextMarker(subpath) > 0)
                     {
                        // the alternate mode is what we *usually* want while doing a hit-test
                        subpath.FillMode = FillMode.Alternate;
                        visible = subpath.IsVisible(pt);

                        // Alternate fill leaves holes where figures overlap. Winding is tried only
                        // after Alternate misses, so a point inside such a hole still counts as a
                        // hit.
                        if (!visible)
                        {
                           // in cases where alternating fails, go with winding as a fallback
                           subpath.FillMode = FillMode.Winding;
                           visible = subpath.IsVisible(pt);
                        }

                        // if after trying both hit test modes, we still have not achieved a positive test
                        // then we will clear the subpath and try again
                        // otherwise we will exit
                        if (visible)
                           break;

                        // clears the graphics path and the figures in the path
                        subpath.Reset();
                     }
                  }
               }
               else
               {
                  // the alternate mode is what we *usually* want while doing a hit-test
                  hitTestArea.FillMode = FillMode.Alternate;
                  visible = hitTestArea.IsVisible(pt);

                  if (!visible)
                  {
                     // in cases where alternating fails, go with winding as a fallback
                     hitTestArea.FillMode = FillMode.Winding;
                     visible = hitTestArea.IsVisible(pt);
                  }
               }
            }
         }

         // The scaled transform was applied to the path itself, so the inverse factor is applied
         // before returning to put it back at its original size.
         if (scalingFactor != 1)
         {
            Matrix originalMatrix = new Matrix();
            using (originalMatrix)
            {
               // restore the border path back to the original factor
               originalMatrix.Scale(1/scalingFactor, 1/scalingFactor);
               hitTestArea.Transform(originalMatrix);
            }
         }
         return visible;
      }

      public ElementPoint HitTestElementPoint(Type type, Point2D point, bool onlyVisible)
      {
         return this.HitTestElementPoint(type, point, MeasurementUnit.Empty, onlyVisible);
      }

      public ElementPoint HitTestElementPoint(Type elementPointType, Point2D point, IMeasurementUnit padWidth, bool onlyVisible)
      {
         if (elementPointType == null)
            throw new ArgumentNullException("elementPointType");
         // if we are not hit-testing for element points at all, and the element does not
         // have any visible element points, then quit - this is a performance optimization
         // which is essential in drag-drop tests to minimize the number of calls to invalidate
         if (elementPointType != typeof(ElementPoint) || !onlyVisible || this.HasVisibleElementPoints(elementPointType))
         {
            // if there are a lot of selected elements, one approach to maintaining good performance
            // is to to not recalculate the visibility of element points. this approach causes the
            // current visibility of the element points to be returned back - it is accomplished by 
            // setting the value of this local variable
            bool usingCachedVisibility = false;
            // Above 20 selected elements, and only if the page enables the threshold, the
            // visibility pre-checks for control, pin, rotation and resize points are skipped. Plug
            // and connection points are still checked.
            if (this.Selected && this.Page != null && this.Page.UseSelectedElementThreshold 
               && this.Page.SelectedElements.Count > 20)
            {
               usingCachedVisibility = true;
            }

            IGeometryPrimitive bounds = this.GetElementPointsBounds(elementPointType, onlyVisible);
            bounds = CoordinateConverter.ContainerToPage(this, bounds);
            // With a positive pad, a square of side 2×pad centred on the point only has to touch
            // the points' bounds. With no pad, the point itself must lie inside them.
            if (padWidth.Value > 0)
            {
               Rectangle2D boundsVsPoint = Rectangle2D.FromCenter(point,
                  new Size2D(padWidth.MultiplyValue(2), padWidth.MultiplyValue(2)));
               if (!bounds.Bounds.IntersectsWith(boundsVsPoint))
               {
                  return null;
               }
            }
            else
            {
               if (!bounds.Contains(point))
                  return null;
            }

            // bounds check
            if (elementPointType == typeof(ControlPoint) || typeof(ControlPoint).IsSubclassOf(
               elementPointType) || elementPointType.IsSubclassOf(typeof(ControlPoint)))
            {
               // Operator precedence makes this !onlyVisible || (!usingCachedVisibility &&
               // visible). So in cached-visibility mode, visible-only control point tests are
               // skipped entirely.
               if (!onlyVisible || !usingCachedVisibility && this.HasVisibleElementPoints(typeof(ControlPoint)))
               {
                  bool includeCustomControlPoints = true;
                  bool includeGeometryControlPoints = true;

                  if (onlyVisible)
                  {

                     includeCustomControlPoints = this.Selected ?
                        ((this.Behavior.ShowInSelectedState & ShowElementAttributes.CustomControlPoints) != 0) :
                        ((this.Behavior.ShowInNormalState & ShowElementAttributes.CustomControlPoints) != 0);

                     includeGeometryControlPoints = this.Selected ?
                        ((this.Behavior.ShowInSelectedState & ShowElementAttributes.GeometryControlPoints) != 0) :
                        ((this.Behavior.ShowInNormalState & ShowElementAttributes.GeometryControlPoints) != 0);
                  }

                  foreach (ControlPoint controlPoint in this.ControlPoints)
                  {
                     bool include = true;
                     if (onlyVisible)
                     {
                        bool isGeometryControlPoint = controlPoint is IGeometryControlPoint;

                        // the condition is:
                        // ((geom exists) || (!geom && custom))
                        if (includeGeometryControlPoints && isGeometryControlPoint
                           || includeCustomControlPoints && !isGeometryControlPoint)
                        {
                           // takes recursive visiblity into account
                           include = controlPoint.Visible;
                        }
                        else
                           include = false;
                     }

                     if (include)
                     {
                        // Matching is by exact runtime type or a subclass of the requested type. A
                        // point whose type is a base of the requested type is not returned.
                        if (elementPointType == controlPoint.GetType() || controlPoint.GetType().IsSubclassOf(elementPointType))
                        {
                           if (this.HitTestElementPointBounds(controlPoint, point, padWidth))
                              return controlPoint;
                        }
                     }
                  }
               }
            }

            // The point kinds are tried in a fixed order: control, plug, pin, rotation, resize,
            // connection. The first hit wins, so overlapping handles resolve in that order.
            if (elementPointType == typeof(PlugPoint) || typeof(PlugPoint).IsSubclassOf(
               elementPointType) || elementPointType.IsSubclassOf(typeof(PlugPoint)))
            {
               if (!onlyVisible || this.HasVisibleElementPoints(typeof(PlugPoint)))
               {
                  foreach (PlugPoint elementPoint in this.PlugPoints)
                  {
                     if (!onlyVisible || elementPoint.Visible)
                     {
                        if (elementPointType == elementPoint.GetType() || elementPoint.GetType().IsSubclassOf(elementPointType))
                        {
                           if (this.HitTestElementPointBounds(elementPoint, point, padWidth))
                              return elementPoint;
                        }
                     }
                  }
               }
            }

            if (elementPointType == typeof(ElementPinPoint) || typeof(ElementPinPoint).IsSubclassOf(
               elementPointType) || elementPointType.IsSubclassOf(typeof(ElementPinPoint)))
            {
               if (!onlyVisible || !usingCachedVisibility && this.HasVisibleElementPoints(typeof(ElementPinPoint)))
               {
                  if (elementPointType == this.PinPoint.GetType() || this.PinPoint.GetType().IsSubclassOf(elementPointType))
                  {
                     if (!onlyVisible || this.PinPoint.Visible)
                     {
                        if (this.HitTestElementPointBounds(this.PinPoint, point, padWidth))
                           return this.PinPoint;
                     }
                  }
               }
            }

            if (elementPointType == typeof(RotationPoint) || typeof(RotationPoint).IsSubclassOf(
               elementPointType) || elementPointType.IsSubclassOf(typeof(RotationPoint)))
            {
               if (!onlyVisible || !usingCachedVisibility && this.HasVisibleElementPoints(typeof(RotationPoint)))
               {
                  foreach (RotationPoint elementPoint in this.RotationPoints)
                  {
                     if (!onlyVisible || elementPoint.Visible)
                     {
                        if (elementPointType == elementPoint.GetType() || elementPoint.GetType().IsSubclassOf(elementPointType))
                        {
                           if (this.HitTestElementPointBounds(elementPoint, point, padWidth))
                           {
                              this.HitTestElementPointBounds(elementPoint, point, padWidth);
                              return elementPoint;
                           }
                        }
                     }
                  }
               }
            }

            if (elementPointType == typeof(ResizeHandle) || typeof(ResizeHandle).IsSubclassOf(
               elementPointType) || elementPointType.IsSubclassOf(typeof(ResizeHandle)))
            {
               if (!onlyVisible || !usingCachedVisibility && this.HasVisibleElementPoints(typeof(ResizeHandle)))
               {
                  foreach (ResizeHandle elementPoint in this.ResizeHandles)
                  {
                     if (!onlyVisible || elementPoint.Visible)
                     {
                        if (elementPointType == elementPoint.GetType() || elementPoint.GetType().IsSubclassOf(elementPointType))
                        {
                           if (this.HitTestElementPointBounds(elementPoint, point, padWidth))
                              return elementPoint;
                        }
                     }
                  }
               }
            }

            if (elementPointType == typeof(ConnectionPoint) || typeof(ConnectionPoint).IsSubclassOf(
               elementPointType) || elementPointType.IsSubclassOf(typeof(ConnectionPoint)))
            {
               if (!onlyVisible || this.HasVisibleElementPoints(typeof(ConnectionPoint)))
               {
                  foreach (ConnectionPoint elementPoint in this.ConnectionPoints)
                  {
                     if (!onlyVisible || elementPoint.Visible)
                     {
                        if (elementPointType == elementPoint.GetType() || elementPoint.GetType().IsSubclassOf(elementPointType))
                        {
                           if (this.HitTestElementPointBounds(elementPoint, point, padWidth))
                              return elementPoint;
                        }
                     }
                  }
               }
            }
         }
         return null;
      }

      /// <summary>
      ///		Helper method for performing a hit test against element points.
      /// </summary>
      /// <param name="elementPoint">
      ///		The element point whose bounds must be tested for hit test.
      ///	</param>
      /// <param name="point">
      ///		The point against which hit test detection must be performed.
      /// </param>
      /// <param name="padWidth">
      ///		Optional width by which to inflate the bounds of the element point,
      ///		so that the hit test detection can be negotiated virtually.
      /// </param>
      /// <returns>
      ///		True if the point is contained within the bounds of the element
      ///		point or within the specified offset.
      /// </returns>
      protected bool HitTestElementPointBounds(ElementPoint elementPoint, Point2D point, 
         IMeasurementUnit padWidth)
      {
         if (elementPoint == null)
            throw new ArgumentNullException("elementPoint");

         Rectangle2D boundsWithinPage = elementPoint.Bounds;
         boundsWithinPage = CoordinateConverter.ContainerToPage(this, boundsWithinPage).Bounds;
         // The pad square has side 2×pad, centred on the point; a pad of 4 gives an 8×8 square.
         // With a zero pad, the test only needs the point to touch the bounds.
         Rectangle2D boundsVsPoint = Rectangle2D.FromCenter(point,
            new Size2D(padWidth.MultiplyValue(2), padWidth.MultiplyValue(2)));

         return boundsWithinPage.IntersectsWith(boundsVsPoint);
      }

      protected internal bool HitTestGeometryPrimitive(IGeometryPrimitive primitive, Point2D point, 
         IMeasurementUnit padWidth)
      {
         if (primitive == null)
            throw new ArgumentNullException("primitive");

         bool visible = false;

         IGeometryPrimitive originalPrimitive = primitive;
         // The primitive is converted to page space, which may produce a new object. The copy is
         // disposed at the end only when it differs from the caller's primitive.
         primitive = CoordinateConverter.ContainerToPage(this, primitive);

         Rectangle2D bounds = primitive.Bounds;

         // first do a check to see if the padded point is inside the bounds of the primitive itself
         if (bounds.Width / 2.0 < padWidth || bounds.Height / 2.0 < padWidth)
         {
            Rectangle2D boundsVsPoint = Rectangle2D.FromCenter(point,
               new Size2D(padWidth.MultiplyValue(2), padWidth.MultiplyValue(2)));
            visible = bounds.IntersectsWith(boundsVsPoint);
         }
         else
         {
            GraphicsPath path = new GraphicsPath(FillMode.Winding);
            using (path)
            {
               MeasurementUnitType unitType = MeasurementUnitType.Point;
               primitive.AddToGraphicsPath(path, unitType, false);
               RectangleF graphicsPathBounds = path.GetBounds();

               float graphicsPathSize = Math.Max(graphicsPathBounds.Width, graphicsPathBounds.Height);
               
               // reduce the size of the path down to something that the framework can handle. This is needed
               // because certain configurations can cause the framework to think that the graphics path is
               // invisible even when it isn't. Scaling the infinite bounds were the main culprit here.
               if (graphicsPathSize > 4000)
               {
                  // normalize graphics path size to some sort of pre-set number (in this case 4000) so that
                  // framework methods like GraphicsPath.IsVisible work properly - so scale the graphics path to
                  // approximately a size of 4000
                  Scale scale = new Scale(4000, graphicsPathSize);
                  point = scale.OriginalToScaled(point);
                  // The pad is scaled along with the point and the path, so the fattening below
                  // stays proportional to the shrunken path.
                  padWidth = scale.OriginalToScaled(padWidth);

                  Matrix matrix = new Matrix();
                  using (matrix)
                  {
                     matrix.Scale((float)scale.Value, (float)scale.Value);
                     path.Transform(matrix);
                     graphicsPathBounds = path.GetBounds();
                  }
               }

               // add one pixel around the padding, to allow for some flexibility based on the world to
               // the pixel conversion process performed by the framework
               float fattening = 2 * (float)MeasurementUnit.ConvertValue(padWidth, unitType);
               // A zero pad still gets 2 units of tolerance so that hairline paths can be hit.
               if (fattening == 0)
                  fattening = 2;

               graphicsPathBounds.Inflate(fattening, fattening);

               PointF pointF = point.ToPointF(unitType);
               if (graphicsPathBounds.Contains(pointF))
               {
                  // by default do a hit test by treating the primitve as open and avoid checking
                  // when an open primitive is also a 2d primitive (and thereby can't be open!)
                  // or when an 1d primitive is not closed, since it can't be closed at all!
                  bool checkWideHit = !(primitive is IGeometry2DPrimitive)
                     && !(primitive is IGeometry1DPrimitive && ((IGeometry1DPrimitive) primitive).Closed);
                  visible = GenericGeometry2D.HitTestGraphicsPath(path, pointF, fattening, checkWideHit);
               }
            }
         }

         if (primitive is IDisposable && primitive != originalPrimitive)
            (primitive as IDisposable).Dispose();
         
         return visible;
      }

      /// <summary>
      ///		Helper method to hook the behavior events of this element.
      /// </summary>
      protected virtual void HookBehaviorEvents()
      {
         // Each hook is skipped when its field is null, so these may be called before the objects
         // exist.
         if (this.behavior != null)
         {
            this.behavior.PropertyChanging += new PropertyChangedEventHandler(this.OnBehaviorPropertyChanging);
            this.behavior.PropertyChanged += new PropertyChangedEventHandler(this.OnBehaviorPropertyChanged);
         }
      }

      /// <summary>
      ///		Helper method to hook the connection point events of this element.
      /// </summary>
      protected virtual void HookConnectionPointsEvents()
      {
         if (this.connectionPoints != null)
         {
            this.connectionPoints.CollectionChanging += new CollectionChangeEventHandler(this.OnConnectionPointsCollectionChanging);
            this.connectionPoints.CollectionChanged += new CollectionChangeEventHandler(this.OnConnectionPointsCollectionChanged);
            this.connectionPoints.PropertyChanging += new PropertyChangedEventHandler(this.OnConnectionPointsPropertyChanging);
            this.connectionPoints.PropertyChanged += new PropertyChangedEventHandler(this.OnConnectionPointsPropertyChanged);
         }
      }

      /// <summary>
      ///		Helper method to hook the control point events of this element.
      /// </summary>
      protected virtual void HookControlPointsEvents()
      {
         if (this.controlPoints != null)
         {
            this.controlPoints.CollectionChanging += new CollectionChangeEventHandler(this.OnControlPointsCollectionChanging);
            this.controlPoints.CollectionChanged += new CollectionChangeEventHandler(this.OnControlPointsCollectionChanged);
         }
      }

      /// <summary>
      ///		Helper method to hook the events pertaining to the element's collection of layers.
      /// </summary>
      protected virtual void HookLayersEvents()
      {
         if (this.layers != null)
         {
            this.layers.CollectionChanging += new CollectionChangeEventHandler(this.OnLayersCollectionChanging);
            this.layers.CollectionChanged += new CollectionChangeEventHandler(this.OnLayersCollectionChanged);
         }
      }

      /// <summary>
      ///		Helper method to hook the element pin point events of this element.
      /// </summary>
      protected virtual void HookPinPointEvents()
      {
         if (this.pinPoint != null)
         {
            this.pinPoint.PropertyChanging += new PropertyChangedEventHandler(this.OnPinPointPropertyChanging);
            this.pinPoint.PropertyChanged += new PropertyChangedEventHandler(this.OnPinPointPropertyChanged);
         }
      }

      /// <summary>
      ///		Helper method to hook the plug point events of this element.
      /// </summary>
      protected virtual void HookPlugPointsEvents()
      {
         if (this.plugPoints != null)
         {
            this.plugPoints.CollectionChanging += new CollectionChangeEventHandler(this.OnPlugPointsCollectionChanging);
            this.plugPoints.CollectionChanged += new CollectionChangeEventHandler(this.OnPlugPointsCollectionChanged);
         }
      }

	   /// <summary>
	   ///		Helper method to hook the resize handle events of this element.
	   /// </summary>
	   protected virtual void HookResizeHandlesEvents()
	   {
         if (this.resizeHandles != null)
         {
            this.resizeHandles.CollectionChanging += new CollectionChangeEventHandler(this.OnResizeHandlesCollectionChanging);
            this.resizeHandles.CollectionChanged += new CollectionChangeEventHandler(this.OnResizeHandlesCollectionChanged);
         }
	   }

      /// <summary>
      ///		Helper method to hook the rotation point events of this element.
      /// </summary>
      protected virtual void HookRotationPointsEvents()
      {
         if (this.rotationPoints != null)
         {
            this.rotationPoints.CollectionChanging += new CollectionChangeEventHandler(this.OnRotationPointsCollectionChanging);
            this.rotationPoints.CollectionChanged += new CollectionChangeEventHandler(this.OnRotationPointsCollectionChanged);
         }
      }

      /// <summary>
      ///		Helper method to hook the style events of this element.
      /// </summary>
      protected virtual void HookStyleEvents()
      {
         if (this.style != null)
         {
            this.style.ValueChanging += new StylePropertyValueChangedEventHandler(this.OnStyleChanging);
            this.style.ValueChanged += new StylePropertyValueChangedEventHandler(this.OnStyleChanged);
         }
      }

      /// <summary>
      ///		Helper method to hook the transform queue events of this element.
      /// </summary>
      protected virtual void HookTransformQueueEvents()
      {
         if (this.transformQueue != null)
         {
            this.transformQueue.CollectionChanging += new System.ComponentModel.CollectionChangeEventHandler(
               this.OnTransformQueueCollectionChanging);
            this.transformQueue.CollectionChanged += new System.ComponentModel.CollectionChangeEventHandler(
               this.OnTransformQueueCollectionChanged);
         }
      }

      /// <summary>
      /// Initializes the geometry of the element. This method is called by the IxdaLio.DrariRix.Serializer
      /// class when it attempts to deserialize the element and finds that the element has no 
      /// geometry. By default the element is given an initial size, so that it is large enough
      /// to be visible.
      /// </summary>
      protected virtual void InitializeCoordinates()
      {
         IxdaLio.DrariRix.Geometry2D.Size2D elementSize = this.GetDefaultElementSizeToInitializeCoordinates();
         // One-dimensional shapes get the default width as a horizontal run from the start point.
         // Other shapes take the full default size.
         if (this.ShapeType == ElementShapeType.OneDimensional)
         {
            // one dimensional shapes only have a start and end point
            this.EndPoint = new Point2D(this.StartPoint.X + elementSize.Width, this.StartPoint.Y);
         }
         else
         {
            this.Size = elementSize;
         }
      }

      /// <summary>
      /// Indicates that the element has been modified and you want it re-rendered.
      /// </summary>
      public override void Invalidate()
      {
         // Redraw requests are suppressed while the container is deserializing or delaying
         // collection-changed events. An element with no container always raises the event.
         if (this.Container == null || (!this.Container.Object.Deserializing && 
            !this.Container.Elements.IsCollectionChangedEventDelayed))
         {
            this.RaiseInvalidatedEvent();
         }
      }

      /// <summary>
      ///		Returns true if this element is visible for any render engine device.
      /// </summary>
      public virtual bool IsVisible(IRenderEngine engine)
      {
         // The device check comes first. The page-bounds check against the engine's Graphics runs
         // only for elements placed on a page.
         if (!this.IsVisible(engine.DeviceName))
            return false;

         // also perform a check wherein the bounds of the element are either
         // not visible in the graphics object.
         if (this.Page != null)
         {
            // The render area includes element points, so an element whose handles stick into the
            // view still counts as visible.
            Rectangle2D bounds = GetRenderArea(typeof(ElementPoint));
            bounds = CoordinateConverter.ContainerToPage(this, bounds).Bounds;
            return engine.Graphics.IsVisible(bounds.ToRectangleF(engine.Graphics.UnitType));
         }
         return true;
      }
      
      /// <summary>
      ///		Returns true if this element is visible for the provided device.
      /// </summary>
      public bool IsVisible(string deviceName)
      {
         if (!this.visible)
            return false;

         // A master layer overrides the element's own layers. Without one, every layer must be
         // visible on the device, and an element with no layers is visible.
         if (this.MasterLayer != null)
         {
            if (!this.MasterLayer.RenderVisibility[deviceName])
               return false;
         }
         else
         {
            foreach (Layer layer in this.Layers)
            {
               if (!layer.RenderVisibility[deviceName])
                  return false;
            }
         }
         return true;
      }

      /// <summary>
      /// Use this function to perform post-processing when the visibility of the element changes.
      /// </summary>
      internal void LayerVisibilityChanged(Layer layer)
      {
         // Notifications are sent only when the layer governs this element: either it has no
         // master layer, or the layer is its master layer.
         if(this.MasterLayer == null || this.MasterLayer == layer)
         {
            if (this.ProxyOwner == null && this.Container != null && this.FinalizedForContainer)
            {
               this.Container.ElementVisibilityChanged(this);
            }
            Document document = this.Document;
            // Action recording is paused around the Visible notification so that layer-driven
            // visibility changes are not recorded as actions, then turned back on.
            bool recording = false;
            if (document != null && document.RecordingActions)
            {
               recording = true;
               document.RecordingActions = false;
            }
            this.RaisePropertyChangedEvent("Visible");
            if (recording)
               document.RecordingActions = true;
         }
         OnLayerVisibilityChanged(layer);
      }

      /// <summary>
      /// Use this method to perform pre-processing when the visibility of the
      /// element changes.
      /// </summary>
      internal void LayerVisibilityChanging(Layer layer)
      {
         // The subclass hook runs before the changing notifications here. In
         // LayerVisibilityChanged it runs after them, so overrides are called outside the base
         // handling in both cases.
         OnLayerVisibilityChanging(layer);
         if(this.MasterLayer == null || this.MasterLayer == layer)
         {
            Document document = this.Document;
            bool recording = false;
            if (document != null && document.RecordingActions)
            {
               recording = true;
               document.RecordingActions = false;
            }
            this.RaisePropertyChangingEvent("Visible");
            if (recording)
               document.RecordingActions = true;
            // Proxies and elements not yet finalized for their container do not report to the
            // container.
            if (this.ProxyOwner == null && this.Container != null && this.FinalizedForContainer)
            {
               this.Container.ElementVisibilityChanging(this);
            }
         }
      }

      /// <summary>
      ///		Merges the given element and returns a new element whose geometry
      ///		is a visual union of the shapes of two elements.
      /// </summary>
      /// <param name="element">
      ///		The element whose shape is to be merged with this element. The shape of the
      ///		provided element will be placed within the coordinate system of this element
      ///		before merging it.
      ///	</param>
      /// <remarks>
      ///		This method will not merge the element to *this* element. It will
      ///		return an entirely new element.
      /// </remarks>
      public virtual Element Merge(Element element)
      {
         throw new NotSupportedException("Merging with this element is not supported");
      }

      /// <summary>
      /// Move an element by the specified distance.
      /// </summary>
      /// <param name="offsetX">
      ///		IMeasurementUnit - Offset byXPosition
      /// </param>
      /// <param name="offsetY">
      ///		IMeasurementUnit - Offset by Y Position
      ///	</param>
      /// <returns>
      /// bool - True if the element could be moved by the offset specified. For example,
      /// if the element is the child of another element, and the owner parent element
      /// cannot also be moved, the move operation by a child will fail.
      /// </returns>
      public virtual bool Move(IMeasurementUnit offsetX, IMeasurementUnit offsetY)
      {
         // execute this test, so that we don't perform an enque nop - 
         // trading performance for a small loss of precision here
         if (offsetX.Value == 0 && offsetY.Value == 0)
            return true;

         if (!this.CanMove(offsetX, offsetY))
         {
            return false;
         }

         bool rtn = true;
         // The flag marks this enqueue as made by Move, for the duration of the queue change only.
         // It is cleared in finally even if Enqueue throws.
         this.modifyingTransformQueue = true;

         try
         {
            this.TransformQueue.Enqueue(new TransformTranslate(offsetX, offsetY));
         }
         catch
         {
            rtn = false;
            throw;
         }
         finally
         {
            this.modifyingTransformQueue = false;
         }
         return rtn;
      }
   }
}
